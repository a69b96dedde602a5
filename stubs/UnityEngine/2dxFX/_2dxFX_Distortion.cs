// Stand-in for the 2DxFX sprite shader effects, not the product: the distortion component (its shader is not run here).
using UnityEngine;

public class _2dxFX_Distortion : MonoBehaviour
{
    /// <summary>
    /// Whether the effect animates its distortion each frame.
    /// </summary>
    public bool ActiveUpdate = true;
}
