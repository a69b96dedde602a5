using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The full-screen quad of the GLOBAL scene. The blend ratio runs from 0 (clear) to 1 (fully
/// covered) and is the alpha of the SpriteRenderer and the UI Graphic on this object, if present.
/// </summary>
public class QuadFade : MonoBehaviour
{
    private static QuadFade _instance;

    private SpriteRenderer _spriteRenderer;
    private Graphic _graphic;

    /// <summary>
    /// Returns null before the quad's Awake and after it is destroyed.
    /// </summary>
    public static QuadFade Get()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _graphic = GetComponent<Graphic>();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void SetBlendRatio(float ratio)
    {
        if (_spriteRenderer != null)
        {
            Color color = _spriteRenderer.color;
            color.a = ratio;
            _spriteRenderer.color = color;
        }

        if (_graphic != null)
        {
            Color color = _graphic.color;
            color.a = ratio;
            _graphic.color = color;
        }
    }
}
