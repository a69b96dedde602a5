/*
 * Creates a projectile from the prefab under a parent, moves it to the origin, and starts its
 * IProjectile toward the target.
 */
using UnityEngine;

public class WeaponBoss : MonoBehaviour, IWeapon {
    public GameObject       projectilePrefab;

    private GOFactory       _factory            = new GOFactory();


    void Awake () {
        // The factory keeps whatever prefab is assigned at Awake.
        _factory.SetPrefab(projectilePrefab);
    }


    public void Shoot (Transform target, Transform origin, Transform parent) {
        var projectile      = _factory.Create(parent);
        projectile.transform.position = origin.position;

        var projectileComponent = projectile.GetComponent<IProjectile>();

        projectileComponent.Setup(target);
    }
}
