using UnityEngine;

/// <summary>
/// Thumbnail and grid animation for one level.
/// </summary>
[CreateAssetMenu(fileName = "description", menuName = "GAME/LevelDescription", order = 0)]
public class LevelDescription : ScriptableObject {
    public Sprite thumbnail;

    [Header("Grid anim")]
    public RuntimeAnimatorController animation; // Animation for the grid when boss is dead
    public AnimationClip animationClip; // For animation duration
}
