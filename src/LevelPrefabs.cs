/*
 * Scene singleton that instantiates the root prefab and points the Canvas on each direct child at
 * the level camera; Awake registers the instance, so Get returns null until it has run.
 */
using TORVAVIO;


using UnityEngine;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class LevelPrefabs : MonoBehaviour {
    public Camera levelCamera;
    public GameObject rootPrefab;

    private static LevelPrefabs _instance;
    public static LevelPrefabs Get() { return _instance; }

    public GameObject InstantiateMainPrefab() {
        var rootGo = GameObject.Instantiate(Get().rootPrefab);
        var tr = rootGo.transform;

        // Only the prefab's direct children are scanned, not deeper descendants.
        for(var i = 0; i < tr.childCount; ++i) {
            var canvas = tr.GetChild(i).GetComponent<Canvas>();
            if (canvas != null) { canvas.worldCamera = levelCamera; }
        }

        return rootGo;
    }

    public void Awake() {
        _instance = this;
    }
}
