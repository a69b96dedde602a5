// Stand-in for the Unity engine (UnityEngine), not the product: coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs coroutines and Invoke calls by hand: Start steps a routine to its first yield at once,
    /// and StepAll then resumes each routine whose wait is over, running any yielded IEnumerator in
    /// place on a stack. Any yielded value other than WaitForSeconds, Coroutine or AsyncOperation,
    /// including WaitForEndOfFrame or WaitForFixedUpdate, only waits for the first StepAll of a
    /// later frame. In Unity, WaitForEndOfFrame resumes at the end of the same frame and
    /// WaitForFixedUpdate resumes after the next physics step.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal int _waitFrame;
        internal float _waitUntil;
        internal bool _done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = owner, _routine = routine };
            co._stack.Push(routine);
            s_running.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield: nested enumerators run at once, in place.</summary>
        private static void Step(Coroutine co)
        {
            while (!co._done)
            {
                if (co._stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                var top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co._owner);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co._stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._wait = current;
                co._waitFrame = Time.s_inFrame ? Time.frameCount : Time.frameCount - 1;
                if (current is WaitForSeconds seconds)
                    co._waitUntil = Time.time + seconds.m_Seconds;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co._done = true;
            co._stack.Clear();
            s_running.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co._waitFrame)
                return false;
            switch (co._wait)
            {
                case WaitForSeconds _:
                    return Time.time >= co._waitUntil;
                case Coroutine other:
                    return other._done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        /// <summary>Steps every coroutine whose wait is over (after Update).</summary>
        public static void StepAll()
        {
            foreach (var co in s_running.ToArray())
            {
                if (co._done)
                    continue;
                if (!co._owner || !co._owner._gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co))
                    Step(co);
            }
        }

        public static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine._owner == owner && !routine._done)
                Finish(routine);
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_running.ToArray())
                if (co._owner == owner && co._routine == routine)
                    Finish(co);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_running.ToArray())
                if (co._owner == owner)
                    Finish(co);
        }

        public static void Clear()
        {
            foreach (var co in s_running.ToArray())
                Finish(co);
        }
    }

    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
            public float repeatRate;
        }

        private static readonly List<Entry> s_entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            if (repeatRate >= 0f && repeatRate <= 0.00001f)
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            s_entries.Add(new Entry { owner = owner, methodName = methodName, time = Time.time + delay, repeatRate = repeatRate });
        }

        public static void Cancel(MonoBehaviour owner, string methodName)
        {
            s_entries.RemoveAll(e => e.owner == owner && (methodName == null || e.methodName == methodName));
        }

        /// <summary>Calls the invokes that are due (scaled time).</summary>
        public static void StepAll()
        {
            foreach (var entry in s_entries.ToArray())
            {
                if (!s_entries.Contains(entry))
                    continue;
                if (!entry.owner)
                {
                    s_entries.Remove(entry);
                    continue;
                }
                if (Time.time < entry.time)
                    continue;
                if (entry.repeatRate < 0f)
                    s_entries.Remove(entry);
                else
                    entry.time += entry.repeatRate;
                try
                {
                    Lifecycle.CallByName(entry.owner, entry.methodName);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, entry.owner);
                }
            }
        }

        public static void Clear()
        {
            s_entries.Clear();
        }
    }
}
