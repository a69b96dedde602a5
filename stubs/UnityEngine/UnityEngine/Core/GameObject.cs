// Stand-in for the Unity engine (UnityEngine), not the product: GameObject, a holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A GameObject made here joins the creation scene unless it is a prefab asset, and it gets an
    /// active component's Awake and OnEnable at once. The tag setter accepts any string, while
    /// Unity throws a UnityException for a tag that is not defined. AddComponent reads only the
    /// first type of each RequireComponent, while Unity adds all three. It also does not check
    /// DisallowMultipleComponent, which Unity enforces by refusing a second copy of the component.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal SceneData _scene;
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            _name = name;
            _isAsset = Engine.BuildingAsset;
            bool rect = false;
            if (components != null)
                foreach (var type in components)
                    if (type == typeof(RectTransform))
                        rect = true;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (!_isAsset)
                Engine.AddRoot(this, Engine.CreationScene());
            if (components != null)
                foreach (var type in components)
                    if (!typeof(Transform).IsAssignableFrom(type))
                        AddComponent(type);
        }

        /// <summary>Makes an object without a scene and without components (used by Instantiate).</summary>
        internal GameObject(string name, Transform transform, bool isAsset)
        {
            _name = name;
            _isAsset = isAsset;
            _transform = transform;
            _transform._gameObject = this;
            _components.Add(_transform);
        }

        public Transform transform { get { return _transform; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed)
                    return false;
                var parent = _transform._parent;
                return _activeSelf && (parent == null || parent._gameObject.activeInHierarchy);
            }
        }

        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive)
                Engine.Activate(this);
            else if (wasActive && !isActive)
                Engine.Deactivate(this);
        }

        // Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
                    _transform.ReplaceWith(new RectTransform());
                return _transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                    AddComponent(require.m_Type0);
            }
            var component = (Component)Engine.CreateInstance(componentType);
            component._gameObject = this;
            _components.Add(component);
            if (activeInHierarchy)
                Engine.AwakeAndEnable(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var component in _components)
                if (!component._destroyed && type.IsInstanceOfType(component))
                    return component;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var component in _components)
                if (!component._destroyed && component is T match)
                    results.Add(match);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            var own = GetComponent(type);
            if (own != null)
                return own;
            foreach (var child in _transform._children.ToArray())
            {
                var found = child._gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                    return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(includeInactive, results);
        }

        private void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (var component in _components)
                if (!component._destroyed && component is T match)
                    results.Add(match);
            foreach (var child in _transform._children.ToArray())
                child._gameObject.CollectInChildren(includeInactive, results);
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t._gameObject.activeInHierarchy)
                    continue;
                var found = t._gameObject.GetComponent(type);
                if (found != null)
                    return found;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (var t = _transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t._gameObject.activeInHierarchy)
                    continue;
                foreach (var component in t._gameObject._components)
                    if (!component._destroyed && component is T match)
                        list.Add(match);
            }
            return list.ToArray();
        }
    }
}
