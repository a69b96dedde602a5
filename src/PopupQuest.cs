/*
 * Quest popup. Setup fills the level name and condition and stores accept and refuse callbacks,
 * which the buttons wired in Awake run. Accept fires at most once per showing, because _accepted
 * resets only when the popup becomes visible. Refuse hides the popup before running its callback.
 * Both clear pending inputs after the callback.
 */
using TORVAVIO;

using System;

using UnityEngine;
using UnityEngine.UI;

public class PopupQuest : View
{
    public Button acceptButton;
    public Button refuseButton;

    public Text levelNameText;
    public Text conditionText;

    Action _onAccept;
    Action _onRefuse;

    bool _accepted = false;
    
    protected override void Awake()
    {
        base.Awake();
        acceptButton.onClick.AddListener(OnAccept);
        refuseButton.onClick.AddListener(OnRefuse);
    }

    public void Setup(string levelName, string condition, Action onAccept, Action onRefuse)
    {
        levelNameText.text = levelName;
        conditionText.text = condition;

        _onAccept  = onAccept;
        _onRefuse = onRefuse;
    }

    void OnAccept()
    {
        if(!_accepted) {
            _accepted = true;

            _onAccept?.Invoke();

            Game.Get().inputs.ClearInputs();
        }
    }

    void OnRefuse()
    {
        SetVisible(false);

        _onRefuse?.Invoke();

        Game.Get().inputs.ClearInputs();
    }

    /// <summary>
    /// Showing selects the accept button and switches to the dialog music mix; hiding restores the
    /// default mix even when MusicManager.Get returns null.
    /// </summary>
    protected override void OnSetVisible(bool visible)
    {
        base.OnSetVisible(visible);

        if(visible) {
            _accepted = false;

            acceptButton.Select();

            MusicManager.Get().UseDialogMusicMix();
        }
        else {
            MusicManager.Get()?.UseDefaultMusicMix(false);
        }
    }
}
