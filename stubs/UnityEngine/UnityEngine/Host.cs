// Stand-in for the Unity engine (UnityEngine), not the product: the host's side of the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Host-only members: the Unity player's side, not Unity's API.
    public static class Host
    {
        private static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        internal static bool s_quitRequested;

        /// <summary>LoadScene(name) runs it; the objects it creates are that scene's roots.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_sceneBuilders[name] = build;
        }

        /// <summary>Resources.Load(path) gives this prefab, built once on first use.</summary>
        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build)
        {
            s_prefabBuilders[resourcesPath] = build;
            s_prefabs.Remove(resourcesPath);
        }

        /// <summary>Builds a prefab asset: in no scene, no lifecycle calls; Instantiate clones it.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            return Engine.RunPrefabBuilder(build);
        }

        /// <summary>Runs one frame of dt seconds (before timeScale).</summary>
        public static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            AsyncOperations.CompleteDue();
            StartPass();
            CallAll("Update");
            Coroutines.StepAll();
            Invokes.StepAll();
            CallAll("LateUpdate");
            Engine.ProcessPendingDestroy();
            Time.EndFrame();
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb && mb._awoken && mb._enabled && mb._gameObject.activeInHierarchy && !mb._gameObject._isAsset;
        }

        /// <summary>Start for every enabled, active script that has not started (and for those that those Starts create).</summary>
        private static void StartPass()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (var mb in Engine.s_behaviours.ToArray())
                {
                    if (mb._started || !Runs(mb))
                        continue;
                    mb._started = true;
                    any = true;
                    Lifecycle.CallStart(mb);
                }
                if (!any)
                    return;
            }
        }

        /// <summary>The scripts running when the pass begins: one enabled during it waits for the next frame.</summary>
        private static void CallAll(string message)
        {
            foreach (var mb in Engine.s_behaviours.FindAll(mb => mb._started && Runs(mb) && Lifecycle.Has(mb, message)))
                if (Runs(mb))
                    Lifecycle.Call(mb, message);
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }

        public static Vector3 mousePosition { get; set; }

        /// <summary>Application.persistentDataPath.</summary>
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>Debug.isDebugBuild.</summary>
        public static bool isDebugBuild { get; set; }

        /// <summary>Each Debug.Log/LogWarning/LogError line (null: silent).</summary>
        public static Action<string> log;

        /// <summary>Raised by UI.Text and TMP_Text when their text changes.</summary>
        public static Action<Object, string> textChanged;

        /// <summary>Set by Application.Quit().</summary>
        public static bool quitRequested { get { return s_quitRequested; } }

        /// <summary>Every live object of the loaded scenes, parents before children.</summary>
        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var go in Engine.AllGameObjects())
                if (go)
                    yield return go;
        }

        /// <summary>
        /// For tests: destroys all objects and scenes; clears input, time, pending operations, coroutines, invokes,
        /// the PlayerPrefs cache, the loaded assets and built prefabs, and EventSystem.current. Registrations stay.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            Coroutines.Clear();
            Invokes.Clear();
            AsyncOperations.Clear();
            Input.Reset();
            mousePosition = Vector3.zero;
            Time.Reset();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            s_prefabs.Clear();
            s_quitRequested = false;
            EventSystems.EventSystem.ResetCurrent();
        }

        internal static bool TryGetSceneBuilder(string name, out Action build)
        {
            return s_sceneBuilders.TryGetValue(name, out build);
        }

        internal static bool TryGetPrefab(string path, out GameObject prefab)
        {
            if (s_prefabs.TryGetValue(path, out prefab) && prefab)
                return true;
            if (!s_prefabBuilders.TryGetValue(path, out var build))
                return false;
            prefab = Prefab(build);
            s_prefabs[path] = prefab;
            return true;
        }
    }
}
