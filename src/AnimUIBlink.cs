using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the UI Graphic or SpriteRenderer on this object: visible for the first half of each
/// period, transparent for the second, on scaled time. Stop restores the alpha it had at Play.
/// </summary>
public class AnimUIBlink : MonoBehaviour
{
    public float period = 0.5f;

    public bool IsPlaying { get; private set; }

    Graphic _graphic;
    SpriteRenderer _spriteRenderer;
    float _alpha;
    float _time;

    /// <summary>
    /// Restarts the period; while already blinking, the alpha to restore stays the first one.
    /// </summary>
    public void Play()
    {
        if (!IsPlaying)
        {
            _graphic = GetComponent<Graphic>();
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _alpha = _graphic != null ? _graphic.color.a : _spriteRenderer.color.a;
        }
        _time = 0f;
        IsPlaying = true;
    }

    public void Stop()
    {
        if (IsPlaying)
        {
            IsPlaying = false;
            SetAlpha(_alpha);
        }
    }

    void Update()
    {
        if (IsPlaying)
        {
            _time = (_time + Time.deltaTime) % period;
            SetAlpha(_time < period * 0.5f ? _alpha : 0f);
        }
    }

    void SetAlpha(float alpha)
    {
        if (_graphic != null)
        {
            Color color = _graphic.color;
            color.a = alpha;
            _graphic.color = color;
        }
        else
        {
            Color color = _spriteRenderer.color;
            color.a = alpha;
            _spriteRenderer.color = color;
        }
    }
}
