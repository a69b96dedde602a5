using UnityEngine;
using TMPro;

public class GoldCounter : View
{
    public TMP_Text goldCounterText;

    /// <summary>
    /// While enabled, follows the save's gold change event, and draws the current value immediately
    /// on enable.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        var save = Game.Get().save;
        save.onGoldChanged += OnGoldChanged;
        OnGoldChanged(save.Gold);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        var game = Game.Get();

        // The game may already be gone at teardown, so unsubscribing is skipped then.
        if (game != null)
        {
            game.save.onGoldChanged -= OnGoldChanged;
        }
    }

    void OnGoldChanged(int gold)
    {
        goldCounterText.SetText("" + gold);
    }
}
