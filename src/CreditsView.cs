/*
 * Runs a credits screen whose back button hides it and hands control back to its parent view; the
 * static visible flag mirrors its visibility for other code.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVAVIO;

public class CreditsView : View
{
    public static bool visible = false;
    public Button backButton;
    
    protected override void Start()
    {
        base.Start();
        backButton.onClick.AddListener(Back);
    }

    public void Back()
    {
        SetVisible(false);
        _parent.ChildFinished(this);
    }

    protected override void OnSetVisible(bool visible)
    {
        CreditsView.visible = visible;

        if (visible)
        {
            // Selecting the button gives keyboard and gamepad navigation a starting point.
            backButton.Select();
        }
        else
        {
            // clear inputs, otherwise pressing the back key would skip the intro
            Game.Get().inputs.ClearInputs();
        }
    }
}
