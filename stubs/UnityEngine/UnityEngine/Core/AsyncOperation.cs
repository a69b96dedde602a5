// Stand-in for the Unity engine (UnityEngine), not the product: AsyncOperation and ResourceRequest, completed on the host's next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;
        internal Action _work;
        internal bool _isSceneLoad;
        internal bool _isDone;

        public bool isDone { get { return _isDone; } }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Raised when the operation completes; a handler added after that is called at once (as in Unity).</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_isDone)
                    value(this);
                else
                    _completed += value;
            }
            remove { _completed -= value; }
        }

        internal void Complete()
        {
            _work?.Invoke();
            _isDone = true;
            try
            {
                _completed?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal string _path;
        internal Type _type;
        internal Object _asset;

        public Object asset { get { return _asset; } }
    }

    internal static class AsyncOperations
    {
        private static readonly List<AsyncOperation> s_pending = new List<AsyncOperation>();

        public static T Queue<T>(T op, Action work) where T : AsyncOperation
        {
            op._work = work;
            s_pending.Add(op);
            return op;
        }

        /// <summary>Completes, in order, the operations requested before this frame began (a scene load waits for allowSceneActivation).</summary>
        public static void CompleteDue()
        {
            var due = s_pending.ToArray();
            foreach (var op in due)
            {
                if (op._isSceneLoad && !op.allowSceneActivation)
                    continue;
                s_pending.Remove(op);
                op.Complete();
            }
        }

        public static void Clear()
        {
            s_pending.Clear();
        }
    }
}
