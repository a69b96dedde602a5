// Stand-in for the Unity player (host), not the product: the clips of an animator's states.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The clips of an animator's states are art: nothing plays them here. This does what they do
    /// when the animator enters a state: the state's clip shows its object (and hides those of the
    /// other clips), and fires its animation events at their times, by name, on the scripts of the
    /// animator's object, as Unity's animation events do.
    /// </summary>
    public class AnimatorClips : MonoBehaviour
    {
        [Serializable]
        public class Event
        {
            public float time;
            public string function;
            /// <summary>Handed to a function that takes a float.</summary>
            public float floatParameter;
        }

        [Serializable]
        public class Clip
        {
            public string state;
            public GameObject shown;
            public List<Event> events = new List<Event>();
        }

        public Animator animator;
        public List<Clip> clips = new List<Clip>();

        bool _started;
        Clip _clip;
        float _time;
        int _next;

        /// <summary>
        /// The clip of a state: the object it shows (or null) and its events as (time, function,
        /// float handed to a function that takes one).
        /// </summary>
        public void Add(string state, GameObject shown, params (float time, string function, float parameter)[] events)
        {
            clips.Add(new Clip
            {
                state = state,
                shown = shown,
                events = events.Select(e => new Event { time = e.time, function = e.function, floatParameter = e.parameter }).ToList(),
            });
        }

        void Update()
        {
            var info = animator.GetCurrentAnimatorStateInfo(0);
            var clip = clips.Find(c => info.IsName(c.state));
            if (!_started || clip != _clip)
            {
                _started = true;
                _clip = clip;
                _time = 0f;
                _next = 0;
                foreach (var c in clips.Where(c => c.shown != null))
                {
                    c.shown.SetActive(c == clip);
                }
            }
            else
            {
                _time += Time.unscaledDeltaTime;
            }

            while (clip != null && _next < clip.events.Count && clip.events[_next].time <= _time)
            {
                Fire(clip.events[_next++]);
            }
        }

        void Fire(Event e)
        {
            foreach (var script in animator.gameObject.GetComponents<MonoBehaviour>())
            {
                var method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == e.function && (m.GetParameters().Length == 0
                        || (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(float))));
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new object[] { e.floatParameter });
            }
        }
    }
}
