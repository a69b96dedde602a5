/*
 * Does the same atlas lookup as CharImage, but for a SpriteRenderer: Awake caches the renderer,
 * and Set assigns the sprite for a key, or null when the key is missing.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class CharSprite : MonoBehaviour
{
    public CharImageAtlas atlas;
    SpriteRenderer _renderer;

    public Color color
    {
        get { return _renderer.color; }
        set { _renderer.color = value; }
    }

    public SpriteRenderer GetRenderer()
    {
        return _renderer;
    }

    private void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    public void Set(string key)
    {
        _renderer.sprite = atlas.GetSprite(key);
        
    }
}
