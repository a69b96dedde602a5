// Stand-in for the Unity engine (UnityEngine.Events), not the product: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners added while a host scene or prefab builder runs stand for the ones a scene file wires:
    /// they are persistent (kept by Instantiate). Others are runtime listeners.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> _persistent = new List<Delegate>();
        internal List<Delegate> _runtime = new List<Delegate>();

        protected void AddDelegate(Delegate call)
        {
            if (call == null)
                return;
            if (Engine.IsBuilding)
                _persistent.Add(call);
            else
                _runtime.Add(call);
        }

        protected void RemoveDelegate(Delegate call)
        {
            _runtime.Remove(call);
            // Unlike Unity, whose RemoveListener removes only runtime listeners, this stub also
            // removes a matching persistent listener.
            _persistent.Remove(call);
        }

        protected Delegate[] Calls()
        {
            var calls = new Delegate[_persistent.Count + _runtime.Count];
            _persistent.CopyTo(calls, 0);
            _runtime.CopyTo(calls, _persistent.Count);
            return calls;
        }

        internal UnityEventBase CloneWithPersistent()
        {
            var copy = (UnityEventBase)Engine.CreateInstance(GetType());
            copy._persistent = new List<Delegate>(_persistent);
            copy._runtime = new List<Delegate>();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }

        public void Invoke()
        {
            foreach (var call in Calls())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in Calls())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
