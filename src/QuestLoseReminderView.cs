/*
 * View that hides itself in Awake and shows a quest condition text, skipping the write when no
 * label is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestLoseReminderView : View
{
    public Text conditionText;

    protected override void Awake() {
        base.Awake();

        SetVisible(false);
    }

    public void SetText(string text) {
        if (conditionText != null) {
            conditionText.text = text;
        }
    }
}
