// Stand-in for the Unity engine (UnityEngine.Audio), not the product: AudioMixerSnapshot, a state of a mixer.
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>A snapshot of no mixer (the data loader's placeholder).</summary>
        public AudioMixerSnapshot()
        {
        }

        internal AudioMixerSnapshot(AudioMixer mixer)
        {
            audioMixer = mixer;
        }

        public AudioMixer audioMixer { get; }

        /// <summary>Makes this the mixer's current snapshot (the blend over timeToReach is not modelled).</summary>
        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null) audioMixer.currentSnapshot = this;
        }
    }
}
