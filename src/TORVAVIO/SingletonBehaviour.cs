using UnityEngine;

namespace TORVAVIO
{
    /// <summary>
    /// A MonoBehaviour reachable through Get(). The instance is set on Awake and again on OnEnable,
    /// so a subclass that overrides Awake without calling the base is still found once enabled.
    /// Get() returns null before that and after the instance is destroyed.
    /// </summary>
    public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
    {
        private static T _instance;

        public static T Get()
        {
            return _instance;
        }

        protected virtual void Awake()
        {
            _instance = (T)this;
        }

        protected virtual void OnEnable()
        {
            _instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }
    }
}
