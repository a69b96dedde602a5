/*
 * Editor asset holding a biome's background sprite, chest soil sprite and level style.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBiome", menuName = "GAME/Biome", order = 1)]
public class BiomeData : ScriptableObject {
    public Sprite background;
    public Sprite chestSoil;
    public LevelStyle style;
}
