using UnityEngine;

/// <summary>
/// Sets up a projectile with the Unity Transform it targets.
/// </summary>
public interface IProjectile
{
    void Setup(Transform target);
}
