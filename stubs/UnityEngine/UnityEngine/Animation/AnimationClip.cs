// Stand-in for the Unity engine (UnityEngine), not the product: AnimationClip, an animation asset (no curves here).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
