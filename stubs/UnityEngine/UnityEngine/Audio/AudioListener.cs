// Stand-in for the Unity engine (UnityEngine), not the product: AudioListener, the global volume.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
