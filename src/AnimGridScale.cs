using UnityEngine;

/// <summary>
/// Win sequence: scales this object, which holds the SpriteGridView (itself or a child), by the
/// grid's ScaleBeforeReveal, so the grid reaches its reveal height.
/// </summary>
public class AnimGridScale : AnimBase
{
    Vector3 _startScale;
    Vector3 _endScale;

    protected override void OnPlay()
    {
        SpriteGridView gridView = GetComponentInChildren<SpriteGridView>(true);
        _startScale = transform.localScale;
        _endScale = _startScale * gridView.ScaleBeforeReveal;
    }

    protected override void Apply(float k)
    {
        transform.localScale = Vector3.Lerp(_startScale, _endScale, k);
    }
}
