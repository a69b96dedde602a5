/*
 * Drives the look of one grid cell: Reveal records a CellStatus and shows the matching fill or
 * cross feedback, SetFX switches between the thunder and fire effects, and SetSprites swaps the
 * fill and cross art. The visuals come from serialized Feedback and Image references, and the cell
 * keeps only its last revealed status.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridCell : MonoBehaviour {

    /// <summary>
    /// Set before the switch in Reveal, so it holds the passed value even for a status the switch
    /// has no case for.
    /// </summary>
    public CellStatus Status { get; private set; }
    
    public Feedback cross;
    public Image crossImage;
    public Color crossImageDefaultColor;
    public Color crossImageLockedColor;
    public Feedback fill;
    public Image fillImage;
    public Feedback fxThunder;
    public Feedback fxFire;

    private Image _image;

    private void Awake() {
        _image = GetComponentInChildren<Image>();
    }

    public void Reveal(CellStatus status) {
        Status = status;
        switch (status) {
            // Blank only hides the cross; the fill feedback is not touched here.
            case CellStatus.Blank:
                cross.Hide();
                return;
            case CellStatus.Filled:
                fill.Show();
                return;
            // Both crossed states use the same cross feedback and differ only in the tint applied
            // before it is shown.
            case CellStatus.CrossedLocked:
                crossImage.color = crossImageLockedColor;
                cross.Show();
                return;
            case CellStatus.Crossed:
                crossImage.color = crossImageDefaultColor;
                cross.Show();
                return;
        }
    }

    public void SetFX(CellFX fx) {
        
        switch (fx) {
            case CellFX.Thunder:

                fxThunder.Show();
                fxFire.Hide();

                var thunderAnimator = fxThunder.GetComponentInChildren<Animator>();
                if (thunderAnimator != null) {
                    // One loop lasts 50/80 = 0.625 s. Starting at the global clock's phase keeps
                    // every cell showing this effect in step, however late it was switched on. For
                    // example, Time.time 1.0 gives 0.375 s, which normalizes to 0.6.
                    float animSpeed = 80f;
                    float animDuration = 50f / animSpeed;
                    var animTime = Time.time % animDuration;
                    animTime /= animDuration;
                    thunderAnimator.Play("feedback", -1, animTime);
                }
                break;
            case CellFX.Fire:
                fxThunder.Hide();
                fxFire.Show();
                var fireAnimator = fxFire.GetComponentInChildren<Animator>();
                if (fireAnimator != null) {
                    float animSpeed = 80f;
                    float animDuration = 50f / animSpeed;
                    var animTime = Time.time % animDuration;
                    animTime /= animDuration;
                    fireAnimator.Play("feedback", -1, animTime);
                }
                break;
            default:
                fxThunder.Hide();
                fxFire.Hide();
                break;
                
        }
        
    }

    public void SetSprites(Sprite filled, Sprite crossed) {

        // The sprites are only replaced when both images are assigned; otherwise neither changes.
        if (fillImage != null && crossImage != null) {
            fillImage.sprite = filled;
            crossImage.sprite = crossed;
        }
        
    }
}
