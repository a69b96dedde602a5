/*
 * Two prefab factories that need SetPrefab before Create: the generic one instantiates the prefab
 * and returns its component of type T, and the plain one instantiates it as a child placed at the
 * parent's position.
 */
using UnityEngine;

public class GOFactory<T> : IFactory<T> {
    private GameObject _prefab;


    public void SetPrefab(GameObject prefab) {
        _prefab = prefab;
    }


    public T Create() {
        return GameObject.Instantiate(_prefab).GetComponent<T>();
    }
}

public class GOFactory {
    private GameObject _prefab;


    public void SetPrefab(GameObject prefab) {
        _prefab = prefab;
    }


    public GameObject Create(Transform parent) {
        _prefab.transform.localPosition = Vector3.zero;
        return GameObject.Instantiate(_prefab, parent.position, Quaternion.identity, parent);
    }
}
