/*
 * A view holding the soil image plus the dust and god-ray animators, with a setter that swaps the
 * soil sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestBoxView : View
{
	public Image soilImage;
    public Animator animDust;
    public Animator animGodRay;

    public void SetSoilSprite( Sprite soilSprite )
    {
		soilImage.sprite = soilSprite;
    }
}
