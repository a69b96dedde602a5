using UnityEngine;

/// <summary>
/// Visual style of a biome's levels.
/// </summary>
[CreateAssetMenu(fileName = "LevelStyle", menuName = "GAME/LevelStyle")]
public class LevelStyle : ScriptableObject
{
    public GridViewStyle gridStyle = new GridViewStyle();
}
