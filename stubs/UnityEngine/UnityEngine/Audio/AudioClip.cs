// Stand-in for the Unity engine (UnityEngine), not the product: AudioClip, a sound asset (no samples here).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
