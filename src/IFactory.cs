/*
 * Generic factory that takes a GameObject prefab through SetPrefab and produces T instances
 * through Create.
 */
using UnityEngine;

public interface IFactory<T>
{
    void SetPrefab(GameObject prefab);
    T Create();
}
