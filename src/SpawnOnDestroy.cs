/*
 * Spawns the prefab at this object's position, under the same parent, when this object is
 * destroyed.
 */
using UnityEngine;

public class SpawnOnDestroy : MonoBehaviour
{
    public GameObject prefab;

    private void OnDestroy()
    {
        Instantiate(prefab, transform.position, Quaternion.identity, transform.parent);
    }
}
