// Stand-in for the Unity engine (UnityEngine.SceneManagement), not the product: scenes built by the host's registered builders.

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name { get { return m_Data?.name; } }

        public bool isLoaded { get { return m_Data != null && m_Data.isLoaded; } }

        public GameObject[] GetRootGameObjects()
        {
            if (m_Data == null || !m_Data.isLoaded)
                throw new System.ArgumentException("The scene is not loaded.");
            return m_Data.roots.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Data == rhs.m_Data; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Data != rhs.m_Data; }
        public override bool Equals(object other) { return other is Scene s && s.m_Data == m_Data; }
        public override int GetHashCode() { return m_Data != null ? m_Data.handle : 0; }
    }

    public static class SceneManager
    {

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                throw new System.ArgumentException("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
            Engine.s_activeScene = scene.m_Data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var scene in Engine.s_scenes)
                if (scene.name == name)
                    return new Scene(scene);
            return new Scene(null);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Host.TryGetSceneBuilder(sceneName, out var build))
            {
                NotInBuild(sceneName);
                return;
            }
            // The scene is built and its objects woken at once, inside this call, whereas Unity
            // completes a LoadScene call only in the next frame.
            Load(sceneName, build, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Host.TryGetSceneBuilder(sceneName, out var build))
            {
                NotInBuild(sceneName);
                return null;
            }
            var op = new AsyncOperation { _isSceneLoad = true };
            return AsyncOperations.Queue(op, () => Load(sceneName, build, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded)
                throw new System.ArgumentException("Scene to unload is invalid");
            var data = scene.m_Data;
            // Unloading the only loaded scene is queued like any other here, unlike Unity, which
            // refuses to unload the last loaded scene and returns null.
            return AsyncOperations.Queue(new AsyncOperation(), () =>
            {
                if (data.isLoaded)
                    Engine.UnloadScene(data);
            });
        }

        private static void NotInBuild(string sceneName)
        {
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        /// <summary>Runs the scene's builder (no lifecycle calls meanwhile), then Awake and OnEnable for its active objects.</summary>
        private static void Load(string sceneName, System.Action build, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var loaded in Engine.s_scenes.ToArray())
                    Engine.UnloadScene(loaded);
            }
            var scene = Engine.NewScene(sceneName);
            Engine.RunBuilder(scene, build);
            foreach (var root in scene.roots.ToArray())
                Engine.FillNulls(root);
            if (mode == LoadSceneMode.Single)
                Engine.s_activeScene = scene;
            foreach (var root in scene.roots.ToArray())
                if (root && root._scene == scene && root.activeInHierarchy)
                    Engine.Activate(root);
        }
    }
}
