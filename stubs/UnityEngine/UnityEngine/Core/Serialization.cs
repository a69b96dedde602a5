// Stand-in for the Unity engine (UnityEngine), not the product: Unity's rules for which fields are serialized.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class FieldRules
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();
        private static readonly Assembly s_engine = typeof(Object).Assembly;

        /// <summary>Whether a type is one of the stand-in's own (engine) types.</summary>
        public static bool IsEngineType(Type type)
        {
            return type.Assembly == s_engine;
        }

        /// <summary>
        /// The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized],
        /// of a serializable type; base classes first. Fields of the engine's own base classes are left out.
        /// </summary>
        public static List<FieldInfo> Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out var list))
                return list;
            list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(Flags))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (field.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) && !field.IsDefined(typeof(SerializeField), false))
                        continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                        continue;
                    if (!IsSerializableType(field.FieldType))
                        continue;
                    list.Add(field);
                }
            }
            s_fields[type] = list;
            return list;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        private static bool IsSystemType(Type type)
        {
            var name = type.Assembly.GetName().Name;
            return name.StartsWith("System") || name.StartsWith("Microsoft") || name == "mscorlib" || name == "netstandard";
        }

        /// <summary>
        /// What Unity's deserializer gives for serialized fields left null (a scene, prefab or asset never holds null there):
        /// "" for strings, empty arrays and lists, new instances of [Serializable] classes and UnityEvents (to a depth of 10).
        /// Fields of the engine's own types are left as they are.
        /// </summary>
        public static void FillNulls(object obj)
        {
            FillNulls(obj, 0);
        }

        private static void FillNulls(object obj, int depth)
        {
            if (obj == null || depth > 10 || IsEngineType(obj.GetType()))
                return;
            foreach (var field in Fields(obj.GetType()))
            {
                if (field.FieldType.IsValueType || IsEngineType(field.DeclaringType))
                    continue;
                var value = field.GetValue(obj);
                if (value == null)
                {
                    value = Blank(field.FieldType, depth);
                    if (value == null)
                        continue;
                    field.SetValue(obj, value);
                }
                FillInside(value, depth);
            }
        }

        private static void FillInside(object value, int depth)
        {
            var type = value.GetType();
            if (value is Object || value is string || IsEngineType(type))
                return;
            if (value is System.Collections.IList list)
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                for (int i = 0; i < list.Count; i++)
                {
                    var item = list[i] ?? Blank(elementType, depth);
                    if (item == null)
                        continue;
                    if (list[i] == null)
                        list[i] = item;
                    FillInside(item, depth);
                }
                return;
            }
            FillNulls(value, depth + 1);
        }

        private static object Blank(Type type, int depth)
        {
            if (type == typeof(string))
                return "";
            if (typeof(Object).IsAssignableFrom(type))
                return null;
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type) || (depth < 10 && type.IsClass && !IsEngineType(type)))
                return Engine.CreateInstance(type);
            return null;
        }

        public static bool IsSerializableType(Type type)
        {
            if (type.IsArray)
                return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableElement(type.GetGenericArguments()[0]);
            return IsSerializableElement(type);
        }

        private static bool IsSerializableElement(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return type != typeof(IntPtr) && type != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(type))
                return true;
            // A field marked [SerializeReference] gets no special case here, so one of an
            // interface or abstract type is left out, unlike Unity, which serializes such a field
            // by reference.
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsPointer)
                return false;
            if (IsEngineType(type))
                return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), true) || typeof(Events.UnityEventBase).IsAssignableFrom(type);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                return false;
            return type.IsDefined(typeof(SerializableAttribute), false) && !IsSystemType(type);
        }
    }
}
