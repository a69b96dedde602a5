using UnityEngine;

/// <summary>
/// Moves this object from where it is at Play to the target's position, following the target if it
/// moves meanwhile.
/// </summary>
public class AnimMoveTo : AnimBase
{
    public Transform target;

    Vector3 _startPosition;

    protected override void OnPlay()
    {
        _startPosition = transform.position;
    }

    protected override void Apply(float k)
    {
        transform.position = Vector3.Lerp(_startPosition, target.position, k);
    }
}
