/*
 * Sets a UI Image's sprite by looking up a key in a CharImageAtlas and exposes the Image tint; an
 * unknown key leaves the Image with no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CharImage : MonoBehaviour
{
    public CharImageAtlas atlas;
    Image _image;

    public Color color
    {
        get { return _image.color; }
        set { _image.color = value; }
    }

    private void Awake()
    {
        _image = GetComponent<Image>();

    }
    
    public void Set(string key)
    {
        _image.sprite = atlas.GetSprite(key);
    }
}
