/*
 * Drives the look of one grid cell. Reveal records a CellStatus and shows or hides its fill and
 * cross Feedback objects, and SetFX switches between thunder and fire effects. SetSprites swaps
 * the fill and cross sprites and resizes the cell's renderers to a square size. The shown methods
 * do not depend on each other's call order; Reveal and SetFX each change only their own Feedback
 * objects.
 */
using UnityEngine;

public class SpriteGridCell : MonoBehaviour
{
    public Feedback cross;
    public SpriteRenderer crossImage;
    public Color crossImageDefaultColor;
    public Color crossImageLockedColor;

    public Feedback fill;
    public SpriteRenderer fillImage;

    public SpriteRenderer baseImage;

    public Feedback fxThunder;
    public Feedback fxFire;

    public GameObject debugFlag;

    Sprite _image;

    public CellStatus Status { get; private set; }

    void Awake()
    {
        // Takes the sprite of the first SpriteRenderer found on this object or its children.
        _image = GetComponentInChildren<SpriteRenderer>().sprite;
    }

    public void Reveal(CellStatus status)
    {
        // Status is stored before the visuals change, so a status not listed below still updates
        // Status but leaves the visuals as they were.
        Status = status;

        switch (status)
        {
            // Blank hides only the cross; the fill is left as it was.
            case CellStatus.Blank:
                cross.Hide();
                break;
            case CellStatus.Filled:
                fill.Show();
                break;
            case CellStatus.CrossedLocked:
                crossImage.color = crossImageLockedColor;
                cross.Show();
                break;
            case CellStatus.Crossed:
                crossImage.color = crossImageDefaultColor;
                cross.Show();
                break;
        }
    }

    public void SetFX(CellFX fx)
    {
        switch (fx)
        {
            case CellFX.None:
            default:
                fxThunder.Hide();
                fxFire.Hide();
                break;
            case CellFX.Thunder:
                {
                    fxThunder.Show();
                    fxFire.Hide();
                    Animator fxAnimator = fxThunder.GetComponentInChildren<Animator>();
                    if (fxAnimator)
                    {
                        // The phase comes from the global clock, not from when Show was called, so
                        // every cell playing this effect stays in step. Trace: the period is 50 /
                        // 80 = 0.625 s; at Time.time = 1.0, 1.0 % 0.625 = 0.375, and the
                        // normalized start is 0.6.
                        float feedbackStartDelay = 80f;
                        float feedbackDur = 50f / feedbackStartDelay;
                        float fxOffset = (Time.time % feedbackDur) / feedbackDur;
                        fxAnimator.Play("feedback", -1, fxOffset);
                    }
                }
                break;
            case CellFX.Fire:
                {
                    fxThunder.Hide();
                    fxFire.Show();
                    Animator fxAnimator = fxFire.GetComponentInChildren<Animator>();
                    if (fxAnimator)
                    {
                        float feedbackStartDelay = 80f;
                        float feedbackDur = 50f / feedbackStartDelay;
                        float fxOffset = (Time.time % feedbackDur) / feedbackDur;
                        fxAnimator.Play("feedback", -1, fxOffset);
                    }
                }
                break;
        }
    }

    public void SetSprites(Sprite filled, Sprite crossed, float size)
    {
        // Nothing changes unless both fillImage and crossImage are assigned.
        if (fillImage != null && crossImage != null)
        {
            fillImage.sprite = filled;
            crossImage.sprite = crossed;

            // Fix size
            var renderers = SimpleTween.Private.ListPool<SpriteRenderer>.Use();
            // The true argument includes inactive children, so hidden cross and fill renderers are
            // resized too.
            GetComponentsInChildren(true, renderers);
            foreach (var renderer in renderers)
            {
                // Unity applies SpriteRenderer.size only in Sliced or Tiled mode, so the mode is
                // set first. For example, size 1.5 gives (1.5, 1.5).
                renderer.drawMode = SpriteDrawMode.Sliced;
                renderer.size = size * Vector2.one;
            }
            // Returns the pooled list once the loop is done with it.
            SimpleTween.Private.ListPool.Dispose<SpriteRenderer>(renderers);
        }
    }

    /// <summary>
    /// Calls to this method are removed from builds that don't define DEBUG.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public void ShowDebugFlag(bool visible)
    {
        debugFlag?.SetActive(visible);
    }
}
