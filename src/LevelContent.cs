/*
 * Editor asset describing one level: up to three monster prefabs, each with a life weight and
 * attack timer, plus a boss flag, the level design texture, the grid animation and a chest gold
 * range. Its properties class the level as boss, monster or chest. They also pick the hit chances,
 * using the global defaults from CVarList unless custom chances are chosen.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "content", menuName = "GAME/LevelContent", order = 0)]
public class LevelContent : ScriptableObject {
    /// <summary>
    /// Keeps values that were saved under the field's former name when the asset loads.
    /// </summary>
    [FormerlySerializedAs("levelNameID")]
    public string monsterName;

    [Header("Monster 1")]
    public GameObject monsterPrefab;

    [Header("Monster 2")]
    public GameObject monsterPrefab2;

    [Header("Monster 3")]
    public GameObject monsterPrefab3;

    [Header("Boss")]
    public bool isBoss;

    [Header("LD file")]
    public Texture2D levelDesign; // LD texture

    [Header("Grid anim")]
    public RuntimeAnimatorController animation; // Animation for the grid when boss is dead
    public AnimationClip animationClip; // For animation duration

    [Header("Gold (if chest)")] // These fields are used if it is a chest level
    public int chestGoldMin;
    public int chestGoldMax;

    [Range(0f, 1f)]
    public float missChance;

    [Range(0f, 1f)]
    public float criticalChance;

    /// <summary>
    /// Wether there is a monster to kill or not.
    /// </summary>
    public bool IsMonster {
        get {
            // A boss level is never a monster level, even when a prefab is set.
            return monsterPrefab != null && !IsBoss;
        }
    }

    public bool IsBoss {
        get {
            return isBoss;
        }
    }

    /// <summary>
    /// Wether it is a chest level or not.
    /// </summary>
    public bool IsChest {
        get {
            // Anything that is neither monster nor boss is a chest, including a level with no
            // prefab at all.
            return !IsMonster && !IsBoss;
        }
    }

    public bool HasAttackTimer {
        get {
            // A timer of 0 or below means no attack timer. Only the first monster's timer is
            // checked here.
            return (IsMonster || IsBoss) && attackTimer > 0;
        }
    }

    public int monsterLifeWeigth = 1;
    public float attackTimer = 10f;

    public int monsterLifeWeigth2 = 1;
    public float attackTimer2 = 10f;

    public int monsterLifeWeigth3 = 1;
    public float attackTimer3 = 10f;

    [Header("Miss/Hit/Critical")]
    public bool useDefaultHitChances = true;

    public float MissChance {
        get {
            // Bosses get a miss chance of 0 here and a critical chance of 1 below, whatever the
            // settings say.
            if (IsBoss)
                return 0f;
            return useDefaultHitChances ? CVarList.Get().defaultMissChance : missChance;
        }
    }
    public float CriticalChance {
        get {
            if (IsBoss)
                return 1f;
            return useDefaultHitChances ? CVarList.Get().defaultCriticalChance : criticalChance;
        }
    }

    /// <summary>
    /// Each slot is counted on its own, so a level with only the second prefab set still counts 1.
    /// </summary>
    public int MonsterCount {
        get {
            int count = 0;
            if (monsterPrefab != null)
                count += 1;
            if (monsterPrefab2 != null)
                count += 1;
            if (monsterPrefab3 != null)
                count += 1;

            return count;
        }
    }
}
