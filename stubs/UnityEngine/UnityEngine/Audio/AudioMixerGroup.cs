// Stand-in for the Unity engine (UnityEngine.Audio), not the product: AudioMixerGroup, a group of a mixer.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        /// <summary>The mixer the group belongs to. The setter is host-only: the host builds mixers, as Unity's editor does.</summary>
        public AudioMixer audioMixer { get; set; }
    }
}
