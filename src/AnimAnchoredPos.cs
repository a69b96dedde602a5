using UnityEngine;

/// <summary>
/// Moves this RectTransform's anchoredPosition from startPos to endPos.
/// </summary>
public class AnimAnchoredPos : AnimBase
{
    public Vector2 startPos;
    public Vector2 endPos;

    RectTransform _rectTransform;

    protected override void OnPlay()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    protected override void Apply(float k)
    {
        _rectTransform.anchoredPosition = Vector2.Lerp(startPos, endPos, k);
    }
}
