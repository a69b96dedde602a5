using UnityEngine;

/// <summary>
/// Short hit shake: this object swings sideways around its local position, fading out, and ends
/// back where it started.
/// </summary>
public class AnimMonsterHit : AnimBase
{
    public float amplitude = 10f;
    public int shakes = 3;

    Vector3 _startPosition;

    protected override void OnPlay()
    {
        // A hit during a shake keeps the rest position of the first one.
        if (!IsPlaying)
        {
            _startPosition = transform.localPosition;
        }
    }

    protected override void Apply(float k)
    {
        float offset = Mathf.Sin(k * shakes * 2f * Mathf.PI) * amplitude * (1f - k);
        transform.localPosition = _startPosition + new Vector3(offset, 0f, 0f);
    }
}
