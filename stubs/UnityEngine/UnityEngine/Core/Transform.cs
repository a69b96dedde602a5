// Stand-in for the Unity engine (UnityEngine), not the product: Transform, the object hierarchy with local and world values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform() { }

        // Local values

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        internal virtual Vector3 GetLocalPosition() { return _localPosition; }
        internal virtual void SetLocalPosition(Vector3 value) { _localPosition = value; }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        // World values

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // Parent and child scales are multiplied per axis and rotation is ignored, unlike
            // Unity, whose lossyScale takes rotation into account when a rotated child sits under
            // a non-uniformly scaled parent.
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            var inParent = localPosition + _localRotation * Vector3.Scale(_localScale, position);
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var inParent = _parent == null ? position : _parent.InverseTransformPoint(position);
            var local = Quaternion.Inverse(_localRotation) * (inParent - localPosition);
            return Divide(local, _localScale);
        }

        private static Vector3 Divide(Vector3 v, Vector3 scale)
        {
            return new Vector3(scale.x == 0f ? 0f : v.x / scale.x, scale.y == 0f ? 0f : v.y / scale.y, scale.z == 0f ? 0f : v.z / scale.z);
        }

        // Hierarchy

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= _children.Count)
                throw new UnityException("Transform child out of bounds");
            return _children[index];
        }

        public IEnumerator GetEnumerator()
        {
            // Iteration runs over a copy taken when the loop starts, so children added or removed
            // in the loop don't show, unlike Unity's enumerator, which reads the live child list
            // by index.
            return _children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
                return;
            for (var t = parent; t != null; t = t._parent)
                if (t == this)
                    return;
            var go = _gameObject;
            bool wasActive = go.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;

            if (_parent != null)
                _parent._children.Remove(this);
            else
                Engine.RemoveRoot(go);
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
                Engine.SetSceneRecursive(go, parent._gameObject._scene, parent._gameObject._isAsset);
            }
            else
            {
                Engine.AddRoot(go, go._scene);
            }

            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = Divide(worldScale, parentScale);
            }

            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive)
                Engine.Activate(go);
            else if (wasActive && !isActive)
                Engine.Deactivate(go);
        }

        public int GetSiblingIndex()
        {
            if (_parent != null)
                return _parent._children.IndexOf(this);
            return _gameObject._scene != null ? _gameObject._scene.roots.IndexOf(_gameObject) : 0;
        }

        public void SetSiblingIndex(int index)
        {
            var list = _parent != null ? _parent._children : null;
            if (list == null)
            {
                if (_gameObject._scene == null)
                    return;
                var roots = _gameObject._scene.roots;
                roots.Remove(_gameObject);
                roots.Insert(Mathf.Clamp(index, 0, roots.Count), _gameObject);
                return;
            }
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }
        /// <summary>Replaces this transform by another (a RectTransform added to the object), keeping place and values.</summary>
        internal void ReplaceWith(Transform other)
        {
            var go = _gameObject;
            other._gameObject = go;
            other._parent = _parent;
            other.SetLocalPosition(_localPosition);
            other._localRotation = _localRotation;
            other._localScale = _localScale;
            other._children.AddRange(_children);
            foreach (var child in _children)
                child._parent = other;
            if (_parent != null)
                _parent._children[_parent._children.IndexOf(this)] = other;
            go._components[go._components.IndexOf(this)] = other;
            go._transform = other;
            _children.Clear();
            _destroyed = true;
        }

        /// <summary>Copies the serialized values of another transform (Instantiate).</summary>
        internal virtual void CopyValuesFrom(Transform other)
        {
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
        }
    }
}
