/*
 * Keeps a scene-wide registry that maps each FxID to a prefab and spawns effects from it. OnEnable
 * publishes the instance and OnDisable clears it, so Get returns null while no manager is enabled.
 * Spawn looks up the prefab, instantiates it under the given parent and moves it to the world
 * position. If the clone has an IFx component, Spawn starts it toward the optional target.
 */
using UnityEngine;

public class FxManager : MonoBehaviour
{
    [System.Serializable]
    public struct PrefabItem
    {
        public FxID id;
        public GameObject prefab;
    }

    static FxManager _instance;

    public System.Collections.Generic.List<PrefabItem> prefabs;

    public static FxManager Get()
    {
        return _instance;
    }

    public void OnEnable()
    {
        _instance = this;
    }

    public void OnDisable()
    {
        _instance = null;
    }

    public GameObject Spawn(FxID id, Vector3 spawnPosition, Transform target = null, Transform parent = null)
    {
        GameObject clone;
        GameObject prefab;
                
        prefab = FindPrefab(id);
        
        clone = Object.Instantiate(prefab, parent);
        clone.transform.position = spawnPosition;
        
        IFx fx = clone.GetComponent<IFx>();
        if (fx != null)
        {
            fx.Play(target);
        }

        return clone;
    }

    /// <summary>
    /// Scans the list in order and returns the first matching entry, so later duplicates are
    /// ignored; returns null when no id matches.
    /// </summary>
    GameObject FindPrefab(FxID id)
    {
        foreach (var item in prefabs)
        {
            if (item.id == id)
            {
                return item.prefab;
            }
        }

        return null;
    }
}
