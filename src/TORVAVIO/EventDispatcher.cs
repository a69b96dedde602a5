using System;
using System.Collections.Generic;

namespace TORVAVIO
{
    /// <summary>
    /// Sends events to the listeners registered for the event's type. A send calls the listeners
    /// registered when it starts, so a listener may add or remove listeners, itself included, while
    /// it runs.
    /// </summary>
    public class EventDispatcher
    {
        public static EventDispatcher global = new EventDispatcher();

        private Dictionary<Type, Delegate> _listeners = new Dictionary<Type, Delegate>();

        public void AddListener<T>(Action<T> listener)
        {
            Delegate current;
            _listeners.TryGetValue(typeof(T), out current);
            _listeners[typeof(T)] = Delegate.Combine(current, listener);
        }

        public void RemoveListener<T>(Action<T> listener)
        {
            Delegate current;
            if (_listeners.TryGetValue(typeof(T), out current))
            {
                _listeners[typeof(T)] = Delegate.Remove(current, listener);
            }
        }

        public void Send<T>(T e)
        {
            Delegate current;
            if (_listeners.TryGetValue(typeof(T), out current) && current != null)
            {
                ((Action<T>)current)(e);
            }
        }
    }
}
