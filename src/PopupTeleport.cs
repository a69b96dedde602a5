/*
 * Teleport menu whose buttons, texts and SelectedTextColor components are gathered from
 * buttonsRoot in Awake and matched by their position in those lists, so entry i of each list must
 * belong to the same item. Unlock makes an entry interactable with new text and color. The current
 * selection is tracked through SelectionNotifier callbacks, which also play a navigation sound.
 * Select sets the selection from code with that sound suppressed, and SubmitCurrentSelection
 * clicks the selected button.
 */
using TORVAVIO;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class PopupTeleport : View
{
    public GameObject buttonsRoot;
    public Color unlockedColor = Color.white;

    public AudioEvent navigationSound;

    private List<Text> _texts = new List<Text>();
    private List<Button> _buttons = new List<Button>();
    private List<SelectedTextColor> _textColors = new List<SelectedTextColor>();

    private int _currentSelection;
    private bool _muteNavigationSound;

    protected override void Awake()
    {
        base.Awake();

        buttonsRoot.GetComponentsInChildren(_texts);
        buttonsRoot.GetComponentsInChildren(_buttons);
        buttonsRoot.GetComponentsInChildren(_textColors);

        foreach(var b in _buttons) {
            b.GetComponent<SelectionNotifier>().onSelected += OnItemSelected;
        }
    }

    public void Unlock(int index, string text)
    {
        var t = _texts[index];
        t.color = unlockedColor;
        t.text = text;

        _textColors[index].notSelectedColor = unlockedColor;
        _buttons[index].interactable = true;
    }

    public void Select(int index)
    {
        // OnItemSelected checks this flag, so a selection made here plays no sound as long as the
        // notification arrives during the Select call.
        _muteNavigationSound = true;

        _buttons[index].Select();
        _currentSelection = index;

        _muteNavigationSound = false;
    }

    public void SubmitCurrentSelection()
    {
        _buttons[_currentSelection].onClick?.Invoke();
    }

    protected override void OnSetVisible(bool visible)
    {
        if(visible) {
            // Vertical looping navigation is set on the buttons before the base class shows the
            // view.
            MenuNavigation.LoopVertical(_buttons);
        }

        base.OnSetVisible(visible);

        if (visible)
        {
            MusicManager.Get().UseDialogMusicMix();
        }
        else
        {
            MusicManager.Get()?.UseDefaultMusicMix(false);
        }
    }

    void OnItemSelected(GameObject go)
    {
        var b = go.GetComponent<Button>();
        // IndexOf returns -1 if the selected object's Button is not in the gathered list.
        _currentSelection = _buttons.IndexOf(b);

        if(!_muteNavigationSound) {
            AudioEventManager.Get().Play(navigationSound);
        }
    }
}
