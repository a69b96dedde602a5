// Stand-in for the Unity engine (UnityEngine), not the product: Instantiate, the copy of an object or a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original._destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject sourceRoot = original as GameObject ?? (original as Component)?._gameObject;
            if (sourceRoot == null)
                return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            var cloneRoot = CloneHierarchy(sourceRoot, null, map);
            cloneRoot._name = sourceRoot._name + "(Clone)";
            foreach (var pair in map)
                CopyFields(pair.Key, pair.Value, map);
            Engine.FillNulls(cloneRoot);

            // Place the clone: in the parent, or as a root of the scene objects are now created in.
            bool asset = Engine.BuildingAsset;
            var source = sourceRoot._transform;
            var t = cloneRoot._transform;
            if (parent != null)
            {
                t._parent = parent;
                parent._children.Add(t);
                Engine.SetSceneRecursive(cloneRoot, parent._gameObject._scene, parent._gameObject._isAsset);
            }
            else
            {
                Engine.SetSceneRecursive(cloneRoot, null, asset);
                if (!asset)
                    Engine.AddRoot(cloneRoot, Engine.CreationScene());
            }
            if (position.HasValue)
            {
                t.rotation = rotation.Value;
                t.position = position.Value;
            }
            else if (parent == null || worldSpace)
            {
                t.rotation = source.rotation;
                t.position = source.position;
            }

            if (cloneRoot.activeInHierarchy)
                Engine.Activate(cloneRoot);

            if (original is Component component)
                return map[component];
            return cloneRoot;
        }

        private static GameObject CloneHierarchy(GameObject source, Transform cloneParent, Dictionary<Object, Object> map)
        {
            var transform = source._transform is RectTransform ? new RectTransform() : new Transform();
            var clone = new GameObject(source._name, transform, false);
            clone._activeSelf = source._activeSelf;
            clone.tag = source.tag;
            map[source] = clone;
            map[source._transform] = transform;
            transform.CopyValuesFrom(source._transform);
            if (cloneParent != null)
            {
                transform._parent = cloneParent;
                cloneParent._children.Add(transform);
            }
            foreach (var component in source._components)
            {
                if (component is Transform || component._destroyed)
                    continue;
                var copy = (Component)Engine.CreateInstance(component.GetType());
                copy._gameObject = clone;
                clone._components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source._transform._children)
                CloneHierarchy(child._gameObject, transform, map);
            return clone;
        }

        /// <summary>Copies an asset that is not a hierarchy (a ScriptableObject, a Sprite...).</summary>
        private static Object CloneAsset(Object original)
        {
            var copy = (Object)Engine.CreateInstance(original.GetType());
            var map = new Dictionary<Object, Object> { { original, copy } };
            CopyFields(original, copy, map);
            FieldRules.FillNulls(copy);
            copy._name = original._name + "(Clone)";
            if (copy is ScriptableObject so)
                Lifecycle.AwakeAndEnableAsset(so);
            return copy;
        }

        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            if (source is GameObject || source is Transform)
                return;
            if (source is Behaviour b)
                ((Behaviour)target)._enabled = b._enabled;
            var type = source.GetType();
            // The stand-in's own components keep their whole state (as Unity's built-in components serialize theirs).
            for (var t = type; t != null && FieldRules.IsEngineType(t) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (var field in t.GetFields(AllFields))
                {
                    if (field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false) || !IsEngineStateCopied(field.FieldType))
                        continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), field.FieldType, map, true));
                }
            }
            foreach (var field in FieldRules.Fields(type))
            {
                if (FieldRules.IsEngineType(field.DeclaringType))
                    continue;
                field.SetValue(target, CopyValue(field.GetValue(source), field.FieldType, map, false));
            }
        }

        /// <summary>
        /// Which fields of a stand-in component are its state to copy: values, strings, engine objects, arrays, lists and
        /// UnityEvents. Other references (delegates, dictionaries, helpers) stay the clone's own.
        /// </summary>
        private static bool IsEngineStateCopied(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsArray
                || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                || typeof(UnityEventBase).IsAssignableFrom(type);
        }

        private static object CopyValue(object value, Type fieldType, Dictionary<Object, Object> map, bool engineState)
        {
            if (value == null)
                return null;
            if (value is Object obj)
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
                return value;
            if (value is UnityEventBase unityEvent)
                return unityEvent.CloneWithPersistent();
            if (type.IsArray)
            {
                var array = (Array)value;
                var elementType = type.GetElementType();
                var copy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), elementType, map, engineState), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)value;
                var elementType = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    copy.Add(CopyValue(item, elementType, map, engineState));
                return copy;
            }
            if (type.IsValueType && FieldRules.IsEngineType(type))
            {
                // An engine struct (e.g. navigation links) may hold references into the hierarchy: remap them.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(value) is Object inner && map.TryGetValue(inner, out var innerClone))
                        field.SetValue(value, innerClone);
                return value;
            }
            if (FieldRules.IsEngineType(type) || engineState)
                return value;
            // A [Serializable] class or struct of the game: copied by value, field by field.
            var result = Engine.CreateInstance(type);
            // The copy has the value's runtime type here; Unity's plain serialization, without
            // SerializeReference, rebuilds the field's declared type, so a derived instance comes
            // back as its base type there.
            foreach (var field in FieldRules.Fields(type))
                field.SetValue(result, CopyValue(field.GetValue(value), field.FieldType, map, false));
            return result;
        }
    }
}
