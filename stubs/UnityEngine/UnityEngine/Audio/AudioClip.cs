// Stand-in for the Unity engine (UnityEngine), not the product: AudioClip, a sound asset (no samples here).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>No samples here: every clip lasts 0 seconds.</summary>
        public float length => 0f;
    }
}
