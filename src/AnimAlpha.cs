/*
 * OnPlay caches whichever of the three components the object has. Each Apply(k) then computes one
 * alpha from k and writes it into all of them, leaving their colour channels as they are. A
 * component missing at OnPlay is skipped until OnPlay runs again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades from startAlpha to endAlpha the SpriteRenderer, UI Graphic and CanvasGroup found on this
/// object, whichever are present.
/// </summary>
public class AnimAlpha : AnimBase
{
    public float startAlpha = 1f;
    public float endAlpha = 0f;

    SpriteRenderer _spriteRenderer;
    Graphic _graphic;
    CanvasGroup _canvasGroup;

    protected override void OnPlay()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _graphic = GetComponent<Graphic>();
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    protected override void Apply(float k)
    {
        // Lerp clamps k to 0..1, so fading from 1 to 0 with k 0.25 gives 0.75.
        float alpha = Mathf.Lerp(startAlpha, endAlpha, k);

        if (_spriteRenderer != null)
        {
            // Color is a struct, so it is copied, changed and written back.
            Color color = _spriteRenderer.color;
            color.a = alpha;
            _spriteRenderer.color = color;
        }

        if (_graphic != null)
        {
            Color color = _graphic.color;
            color.a = alpha;
            _graphic.color = color;
        }

        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = alpha;
        }
    }
}
