// Stand-in for the Unity engine (UnityEngine), not the product: ScriptableObject, data assets.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Engine.CreateInstance(type);
            Lifecycle.AwakeAndEnableAsset(instance);
            return instance;
        }
    }

    public class UnityException : SystemException
    {
        public UnityException(string message) : base(message) { }
    }
}
