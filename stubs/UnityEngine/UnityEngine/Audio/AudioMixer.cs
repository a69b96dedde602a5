// Stand-in for the Unity engine (UnityEngine.Audio), not the product: AudioMixer, its groups and snapshots (nothing is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly List<AudioMixerSnapshot> _snapshots = new List<AudioMixerSnapshot>();

        /// <summary>The snapshot of that name, or null.</summary>
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            foreach (var snapshot in _snapshots)
            {
                if (snapshot.name == name) return snapshot;
            }
            return null;
        }

        // Host-only members: the host builds mixers, as Unity's editor does.

        /// <summary>Host-only: adds a snapshot of that name to this mixer.</summary>
        public AudioMixerSnapshot AddSnapshot(string name)
        {
            var snapshot = new AudioMixerSnapshot(this) { name = name };
            _snapshots.Add(snapshot);
            return snapshot;
        }

        /// <summary>Host-only: the last snapshot transitioned to (null before any).</summary>
        public AudioMixerSnapshot currentSnapshot { get; internal set; }
    }
}
