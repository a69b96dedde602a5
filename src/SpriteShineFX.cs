/*
 * On start, takes the sprite and material from a SpriteRenderer or, failing that, a UI Image. It
 * passes the sprite's rectangle inside its texture to the material as _UVRect (xMin, yMin, xMax,
 * yMax), normalized to 0–1. Only rectangle-packed sprites are handled; any other packing mode logs
 * an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteShineFX : MonoBehaviour {
    private SpriteRenderer      _renderer;
    private Image               _image;

    void Start () {
        _renderer   = GetComponent<SpriteRenderer>();
        _image      = GetComponent<Image>();

        Sprite sprite   = null;
        Material mat      = null;
        
        if (_renderer != null) {
            sprite  = _renderer.sprite;
            // Reading renderer.material gives this renderer its own material instance, so _UVRect
            // is set only for this object.
            mat     = _renderer.material;
        } else if (_image != null) {
            sprite  = _image.sprite;
            mat     = _image.material;
        }

        if (sprite != null && mat != null) {
        
            if (sprite.packingMode == SpritePackingMode.Rectangle) {
                var texture     = sprite.texture;
                var rect        = sprite.textureRect;

                // Example: a 64x32 rect at (128,0) in a 256x256 texture gives (0.5, 0, 0.75,
                // 0.125).
                var uvmin_x     = rect.xMin / texture.width;
                var uvmin_y     = rect.yMin / texture.height;

                var uvmax_x     = rect.xMax / texture.width;
                var uvmax_y     = rect.yMax / texture.height;

                mat.SetVector("_UVRect", new Vector4(uvmin_x, uvmin_y, uvmax_x, uvmax_y));
            }  else {
                Debug.LogError("Sprite packing mode is not supported");
            }
        }
    }
}
