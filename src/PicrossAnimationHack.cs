/*
 * Each frame, after animation updates, copies the UI Image's sprite onto the SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PicrossAnimationHack : MonoBehaviour {
    public SpriteRenderer       targetRenderer;
    public Image                sourceImage;

    public void LateUpdate () {
        // The size is saved first and then restored, so changing the sprite leaves the drawn size
        // as it was.
        var size                                = targetRenderer.size;
        targetRenderer.sprite                   = sourceImage.sprite;
        targetRenderer.size                     = size;
    }
}
