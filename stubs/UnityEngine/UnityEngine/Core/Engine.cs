// Stand-in for the Unity engine (UnityEngine), not the product: the engine's inner state (objects, scenes, lifecycle calls, destruction).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>A loaded scene: its name and root objects.</summary>
    internal sealed class SceneData
    {
        /// <summary>
        /// Keeps the engine's state in static fields: scenes, building, the Awake, OnEnable and
        /// OnDisable calls, and delayed and immediate destruction.
        /// </summary>
        private static int s_nextHandle;

        public readonly int handle = ++s_nextHandle;
        public readonly string name;
        public readonly List<GameObject> roots = new List<GameObject>();
        public bool isLoaded;

        public SceneData(string name)
        {
            this.name = name;
        }
    }

    internal static class Engine
    {
        private static int s_building;
        private static bool s_buildingAsset;
        private static SceneData s_buildingScene;
        internal static readonly List<SceneData> s_scenes = new List<SceneData>();
        internal static SceneData s_activeScene;
        private static bool s_bootCreated;
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();

        public static bool IsBuilding { get { return s_building > 0; } }

        public static bool BuildingAsset { get { return s_building > 0 && s_buildingAsset; } }

        // Instances

        /// <summary>Makes an object through its parameterless constructor (at any access level), or uninitialised if it has none.</summary>
        public static object CreateInstance(Type type)
        {
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    return ctor.Invoke(null);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Builders

        public static void RunBuilder(SceneData scene, Action build)
        {
            var previousScene = s_buildingScene;
            var previousAsset = s_buildingAsset;
            s_building++;
            s_buildingScene = scene;
            s_buildingAsset = false;
            try
            {
                build();
            }
            finally
            {
                s_building--;
                s_buildingScene = previousScene;
                s_buildingAsset = previousAsset;
            }
        }

        /// <summary>The serialized fields of the hierarchy's components as a loaded scene or prefab has them (no nulls).</summary>
        public static void FillNulls(GameObject root)
        {
            foreach (var go in Subtree(root))
                foreach (var component in go._components)
                    if (!(component is Transform))
                        FieldRules.FillNulls(component);
        }

        public static GameObject RunPrefabBuilder(Func<GameObject> build)
        {
            var previousScene = s_buildingScene;
            var previousAsset = s_buildingAsset;
            s_building++;
            s_buildingScene = null;
            s_buildingAsset = true;
            try
            {
                var prefab = build();
                if (prefab != null)
                    FillNulls(prefab);
                return prefab;
            }
            finally
            {
                s_building--;
                s_buildingScene = previousScene;
                s_buildingAsset = previousAsset;
            }
        }

        // Scenes

        public static SceneData ActiveScene
        {
            get
            {
                EnsureBootScene();
                if (s_activeScene == null || !s_activeScene.isLoaded)
                {
                    s_activeScene = null;
                    foreach (var scene in s_scenes)
                        if (scene.isLoaded)
                        {
                            s_activeScene = scene;
                            break;
                        }
                    if (s_activeScene == null)
                        s_activeScene = NewScene("Boot");
                }
                return s_activeScene;
            }
        }

        /// <summary>The scene the player starts in, before any load: made on first need.</summary>
        private static void EnsureBootScene()
        {
            if (s_bootCreated)
                return;
            s_bootCreated = true;
            s_activeScene = new SceneData("Boot") { isLoaded = true };
            s_scenes.Insert(0, s_activeScene);
        }

        public static SceneData NewScene(string name)
        {
            EnsureBootScene();
            var scene = new SceneData(name) { isLoaded = true };
            s_scenes.Add(scene);
            return scene;
        }

        /// <summary>The scene a new object goes to: the one being built, else the active one.</summary>
        public static SceneData CreationScene()
        {
            return s_buildingScene ?? ActiveScene;
        }

        public static void AddRoot(GameObject go, SceneData scene)
        {
            if (go._isAsset || scene == null)
            {
                go._scene = null;
                return;
            }
            SetSceneRecursive(go, scene, false);
            scene.roots.Add(go);
        }

        public static void RemoveRoot(GameObject go)
        {
            if (go._scene != null)
                go._scene.roots.Remove(go);
        }

        public static void SetSceneRecursive(GameObject go, SceneData scene, bool isAsset)
        {
            go._scene = scene;
            go._isAsset = isAsset;
            foreach (var child in go._transform._children)
                SetSceneRecursive(child._gameObject, scene, isAsset);
        }

        /// <summary>Destroys a scene's objects and removes it from the loaded scenes.</summary>
        public static void UnloadScene(SceneData scene)
        {
            foreach (var root in scene.roots.ToArray())
                DestroyNow(root);
            scene.isLoaded = false;
            s_scenes.Remove(scene);
            if (s_activeScene == scene)
                s_activeScene = null;
        }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var scene in s_scenes.ToArray())
                foreach (var root in scene.roots.ToArray())
                    foreach (var go in Subtree(root))
                        yield return go;
        }

        /// <summary>The object and all its descendants, parents first.</summary>
        public static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        private static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go._transform._children)
                AddSubtree(child._gameObject, list);
        }

        // Lifecycle

        /// <summary>Whether lifecycle calls wait: prefab assets, and objects of the scene being built.</summary>
        private static bool Suspended(GameObject go)
        {
            return go._isAsset || (s_building > 0 && (s_buildingAsset || go._scene == s_buildingScene));
        }

        /// <summary>Awake then OnEnable for the active components of an object that became active, and of its children.</summary>
        public static void Activate(GameObject root)
        {
            if (Suspended(root))
                return;
            foreach (var go in Subtree(root))
            {
                foreach (var component in go._components.ToArray())
                {
                    if (!go.activeInHierarchy)
                        break;
                    if (!component._destroyed)
                        AwakeAndEnable(component);
                }
            }
        }

        public static void AwakeAndEnable(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb == null || Suspended(mb._gameObject) || mb._destroyed)
                return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                s_behaviours.Add(mb);
                Lifecycle.Call(mb, "Awake");
            }
            if (mb._enabled && !mb._enableCalled && !mb._destroyed && mb._gameObject.activeInHierarchy)
            {
                mb._enableCalled = true;
                Lifecycle.Call(mb, "OnEnable");
            }
        }

        /// <summary>OnDisable for the enabled components of an object that became inactive, and of its children; their coroutines stop.</summary>
        public static void Deactivate(GameObject root)
        {
            foreach (var go in Subtree(root))
            {
                foreach (var component in go._components.ToArray())
                {
                    if (component is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        Disable(mb);
                    }
                }
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb._enableCalled)
                return;
            mb._enableCalled = false;
            Lifecycle.Call(mb, "OnDisable");
        }

        public static void EnabledChanged(Behaviour behaviour)
        {
            var mb = behaviour as MonoBehaviour;
            if (mb == null || mb._gameObject == null)
                return;
            if (mb._enabled)
            {
                if (mb._gameObject.activeInHierarchy)
                    AwakeAndEnable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        // Destruction

        public static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>Destroys the objects whose Destroy is due (end of frame).</summary>
        public static void ProcessPendingDestroy()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = new List<Object>();
                for (int i = s_pendingDestroy.Count - 1; i >= 0; i--)
                {
                    if (s_pendingDestroy[i].Value <= Time.time)
                    {
                        due.Insert(0, s_pendingDestroy[i].Key);
                        s_pendingDestroy.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                    return;
                foreach (var obj in due)
                    if (obj)
                        DestroyNow(obj);
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
                return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                case ScriptableObject so:
                    Lifecycle.Call(so, "OnDisable");
                    Lifecycle.Call(so, "OnDestroy");
                    so._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var all = Subtree(root);
            foreach (var go in all)
                foreach (var component in go._components.ToArray())
                    if (component is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        Disable(mb);
                    }
            foreach (var go in all)
                foreach (var component in go._components.ToArray())
                    if (component is MonoBehaviour mb && mb._awoken && !mb._destroyed)
                        Lifecycle.Call(mb, "OnDestroy");
            var parent = root._transform._parent;
            if (parent != null)
                parent._children.Remove(root._transform);
            else
                RemoveRoot(root);
            foreach (var go in all)
            {
                foreach (var component in go._components)
                {
                    component._destroyed = true;
                    if (component is MonoBehaviour mb)
                    {
                        Invokes.Cancel(mb, null);
                        s_behaviours.Remove(mb);
                    }
                }
                go._destroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            // Unity refuses to destroy a component that another component on the object requires
            // through RequireComponent, and it logs an error when it does. This stub makes no such
            // check and always removes the component.
            if (component is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Disable(mb);
                if (mb._awoken)
                    Lifecycle.Call(mb, "OnDestroy");
                Invokes.Cancel(mb, null);
                s_behaviours.Remove(mb);
            }
            component._destroyed = true;
            if (component._gameObject != null)
                component._gameObject._components.Remove(component);
        }

        // Reset

        public static void Reset()
        {
            s_building = 0;
            s_buildingScene = null;
            s_buildingAsset = false;
            foreach (var scene in s_scenes.ToArray())
            {
                try
                {
                    UnloadScene(scene);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            s_scenes.Clear();
            s_activeScene = null;
            s_bootCreated = false;
            s_behaviours.Clear();
            s_pendingDestroy.Clear();
        }
    }
}
