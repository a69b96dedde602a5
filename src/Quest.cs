/*
 * Editor asset for a character quest: its completion condition, time limit, item and gold rewards,
 * and its intro and outro dialogs. The condition text and the character name are looked up through
 * the I2 localization manager.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(fileName = "Quest", menuName = "GAME/Quest")]
public class Quest : ScriptableObject {
    public enum Condition {
        None,
        Timer,
        NoItem,
        Perfect,
        Troll
    }

    public Condition condition = Condition.None;
    public int timeLimit = 0;
    public ItemID rewardItem;
    public int rewardGold = 0;

    public string characterName;
    public DialogData intro; // When starts the quest
    public DialogData outro; // When done without failure

    [HideInInspector]
    public DialogData fail; // When done with failure
    [HideInInspector]
    public DialogData done; // When already did the quest

    /// <summary>
    /// The fail and already-done dialogs are rebuilt in code each time the asset is enabled,
    /// replacing any value they held.
    /// </summary>
    public void OnEnable() {
        fail = CreateInstance<DialogData>();
        fail.AddPart("pnj_outro_fail");

        done = CreateInstance<DialogData>();
        done.AddPart("pnj_intro_already_done");
    }

    public string ConditionText {
        get {
            var loc_id = ""; //default
            // Each condition maps to a localization key. None, and any value not listed, fall back
            // to the default key.
            switch (condition) {
                case Condition.Timer:
                    loc_id = "quest_condition_timer";
                    break;
                case Condition.NoItem:
                    loc_id = "quest_condition_noitem";
                    break;
                case Condition.Perfect:
                    loc_id = "quest_condition_perfect";
                    break;
                case Condition.Troll:
                    loc_id = "quest_condition_troll";
                    break;
                default:
                    loc_id = "quest_condition_default";
                    break;

            }

            return LocalizationManager.GetTranslation(loc_id);
        }
    }

    /// <summary>
    /// characterName is used as the localization term itself, not as display text.
    /// </summary>
    public string LocalizedCharacterName {
        get {
            return LocalizationManager.GetTranslation(characterName);
        }
    }

}
