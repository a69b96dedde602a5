/*
 * Fires a weapon at a target from an origin, under a parent Transform.
 */
using UnityEngine;

public interface IWeapon
{
    void Shoot(Transform target, Transform origin, Transform parent);
}
