using UnityEngine;

/// <summary>
/// The game's tuning values, kept in one asset so they can be changed without touching code.
/// </summary>
[CreateAssetMenu(fileName = "CVarList", menuName = "GAME/CVarList")]
public class CVarList : ScriptableObject
{
    private static CVarList _instance;
    /// <summary>
    /// Loading the asset runs its constructor, which sets _instance; the return value of Load is
    /// not used.
    /// </summary>
    public static CVarList Get()
    {
        if (_instance == null)
        {
            Resources.Load<CVarList>("CVarList");
        }
        return _instance;
    }

    public CVarList()
    {
        _instance = this;
    }

    [Header("Economy")]
    public int initialGold;
    public int chestMaxPenalty;

    [Header("Monsters")]
    public int monsterDamage;
    public float defaultMissChance;
    public float defaultCriticalChance;
    public float fontMonsterScale; // Scale of the front monster when there are several
    public float backgroundMonstersScale;
    public Color backgroundMonstersColor;

    [Header("Boss")]
    public float bossSpecialAttackChance;
    public float bossPercentAttackLostOnHit; // Fraction of the attack period pushed back by a hit
    public float specialProjectileDuration;

    [Header("Drops")]
    public int maxDropPerLevel;
    public float dropPeriod;
    public float dropChanceEachPeriod; // 0 to 1
    public float dropLifeTimePerColumn;
    public float noDropBeforeTimePerColumn;
    public float dropBlinkTime; // A drop starts blinking after this many seconds

    [Header("Grid")]
    public Color gridSideColorSelected;
    public Color gridNumberColor;
    public Color gridNumberColorSelected;
    public Color gridNumberColorDone;
    public Color gridNumberColorDoneSelected;

    [Header("Win")]
    public float winAnimDelay;
    public Color winAnimGridLineColor;

    /// <summary>
    /// How long a dropped item stays on the grid side; wider grids take longer to solve, so drops
    /// last longer.
    /// </summary>
    public float GetDropLifeTime(int gridWidth)
    {
        return dropLifeTimePerColumn * gridWidth;
    }

    /// <summary>
    /// Grace time at the start of a level before the first drop roll.
    /// </summary>
    public float GetNoDropBeforeTime(int gridWidth)
    {
        return noDropBeforeTimePerColumn * gridWidth;
    }
}
