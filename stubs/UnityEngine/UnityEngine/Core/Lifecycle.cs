// Stand-in for the Unity engine (UnityEngine), not the product: finds and calls the message methods (Awake, Update...) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The parameterless method of that name, at any access level, in the type or its bases.</summary>
        public static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            if (s_methods.TryGetValue(key, out var method))
                return method;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(Flags))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length == 0 && !candidate.IsGenericMethodDefinition)
                    {
                        method = candidate;
                        break;
                    }
                }
                if (method != null)
                    break;
            }
            s_methods[key] = method;
            return method;
        }

        public static bool Has(Object target, string name)
        {
            return Find(target.GetType(), name) != null;
        }

        /// <summary>Calls a message method if the object has it; an exception is logged, as Unity does. Returns its result.</summary>
        public static object Call(Object target, string name)
        {
            var method = Find(target.GetType(), name);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, target);
            }
            return null;
        }

        /// <summary>Start: an IEnumerator Start runs as a coroutine.</summary>
        public static void CallStart(MonoBehaviour mb)
        {
            var result = Call(mb, "Start");
            if (result is IEnumerator routine)
                Coroutines.Start(mb, routine);
        }

        /// <summary>Calls a parameterless method by name, at any access level (Invoke); throws if it is missing.</summary>
        public static object CallByName(Object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var method in t.GetMethods(Flags))
                {
                    if (method.Name != name)
                        continue;
                    if (method.GetParameters().Length == 0)
                        return Invoke(method, target, null);
                }
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        private static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>A ScriptableObject's Awake then OnEnable, once it is created (and filled).</summary>
        public static void AwakeAndEnableAsset(ScriptableObject so)
        {
            Call(so, "Awake");
            Call(so, "OnEnable");
        }
    }
}
