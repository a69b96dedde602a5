// Stand-in for the Unity engine (UnityEngine), not the product: RuntimeAnimatorController, an animator's state machine asset (no states here).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
