using UnityEngine;

/// <summary>
/// Scales this object's local scale from startScale to endScale.
/// </summary>
public class AnimScale : AnimBase
{
    public Vector3 startScale = Vector3.one;
    public Vector3 endScale = new Vector3(0.5f, 0.5f, 1f);

    protected override void Apply(float k)
    {
        transform.localScale = Vector3.Lerp(startScale, endScale, k);
    }
}
