using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen fade used as the transition between game states. Show fades in over duration and
/// Hide fades out, then hides the view. It runs on unscaled time, so it also fades while the game
/// is paused. The alpha goes to the CanvasGroup and the UI Graphic on this object, if present.
/// </summary>
public class FadeView : View, TORVAVIO.ITransition
{
    public float duration = 0.3f;

    private CanvasGroup _canvasGroup;
    private Graphic _graphic;
    private float _alpha;
    private bool _isShowing;

    protected override void Awake()
    {
        base.Awake();

        _canvasGroup = GetComponent<CanvasGroup>();
        _graphic = GetComponent<Graphic>();

        // Starts hidden and fully transparent.
        ApplyAlpha();
        SetVisible(false);
    }

    public void Show()
    {
        _isShowing = true;
        SetVisible(true);
    }

    public bool FinishedShow()
    {
        return _isShowing && _alpha >= 1.0f;
    }

    public void Hide()
    {
        _isShowing = false;
    }

    public bool FinishedHide()
    {
        return !_isShowing && _alpha <= 0.0f;
    }

    void Update()
    {
        float step = UnityEngine.Time.unscaledDeltaTime / duration;

        if (_isShowing)
        {
            _alpha = Mathf.Min(1.0f, _alpha + step);
            ApplyAlpha();
        }
        else
        {
            _alpha = Mathf.Max(0.0f, _alpha - step);
            ApplyAlpha();

            if (_alpha <= 0.0f)
            {
                SetVisible(false);
            }
        }
    }

    private void ApplyAlpha()
    {
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = _alpha;
        }

        if (_graphic != null)
        {
            Color color = _graphic.color;
            color.a = _alpha;
            _graphic.color = color;
        }
    }
}
