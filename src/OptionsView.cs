/*
 * Runs a settings screen with two list pickers, sound level and language, each made of a
 * ListValueView bound to a controller and a string model. Enabling the view loads the saved
 * choices into the pickers and then subscribes to their changes; each change writes the option and
 * applies it at once. UI_OK or the OK button saves the options, hides the view and notifies the
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using UIListValue = UI.ListValueView;
using UIListValueController = UI.ListValueController;
using TORVAVIO;

using I2.Loc;

public class OptionsView : View
{
    public Button okButton;
    
    // Sound
    public UIListValue soundList;
    UIListValueController _soundListController;
    StringListModel _soundListModel;
    // Language
    public UIListValue langList;
    UIListValueController _langListController;
    StringListModel _langListModel;

    protected override void Awake()
    {
        base.Awake();

        // Sound
        _soundListModel = new StringListModel();
        // The eleven labels make the list index equal to tenths of full volume, so index 3 is
        // "30%"; that index is what gets saved and applied.
        _soundListModel.Add("0%");
        _soundListModel.Add("10%");
        _soundListModel.Add("20%");
        _soundListModel.Add("30%");
        _soundListModel.Add("40%");
        _soundListModel.Add("50%");
        _soundListModel.Add("60%");
        _soundListModel.Add("70%");
        _soundListModel.Add("80%");
        _soundListModel.Add("90%");
        _soundListModel.Add("100%");

        _soundListController = new UIListValueController();
        _soundListController.SetView(soundList);
        _soundListController.SetModel(_soundListModel);

        // Languages
        _langListModel = new StringListModel();
        // Display names are added in the order GetAllLanguages returns, so a list index maps
        // straight back to a language name in ChangedLang and GetLanguageIndex.
        foreach (var lang in LocalizationManager.GetAllLanguages())
        {
            _langListModel.Add(LocUtils.LanguageNameFromEnglish(lang));
        }

        _langListController = new UIListValueController();
        _langListController.SetView(langList);
        _langListController.SetModel(_langListModel);

        okButton.onClick.AddListener(Back);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        var options = Game.Get().options;
        var savedLanguageIndex = GetLanguageIndex(options.savedLanguage);
        Debug.Log("savedLanguageIndex : "+savedLanguageIndex);
        _langListController.SetIndex(savedLanguageIndex);

        var soundIndex = options.savedSoundLevel;
        Debug.Log("soundIndex : "+soundIndex);
        // savedSoundLevel is used directly as a list index, so it must lie between 0 and 10 to
        // match the model.
        _soundListController.SetIndex(soundIndex);

        // Handlers are attached only after the saved indices are applied, so those SetIndex calls
        // cannot reach ChangedSoundLevel or ChangedLang. OnDisable removes the handlers again, so
        // re-enabling the view does not add duplicates.
        _soundListController.onIndexChanged += ChangedSoundLevel;
        _langListController.onIndexChanged += ChangedLang;
    }

    int GetLanguageIndex(string searchedLang)
    {
        int defaultIndex = 0;
        var langs = LocalizationManager.GetAllLanguages();
        for(int i = 0; i < langs.Count; ++i)
        {
            // The comparison ignores case: a saved "english" matches "English" at index 1 of
            // ["French", "English"], and a language not in the list gives index 0.
            var lang = langs[i].ToLower();
            var search = searchedLang.ToLower();
            if(lang.Equals(search))
            {
                return i;
            }
        }
        return defaultIndex;
    }

    void ChangedSoundLevel(int index)
    {
        Options options = Game.Get().options;    
        options.savedSoundLevel = index;
        options.ApplySoundLevel();
    }

    void ChangedLang(int index)
    {
        Options options = Game.Get().options;    
        options.savedLanguage = LocalizationManager.GetAllLanguages()[index];
        options.ApplyLanguage();
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();

        _soundListController.onIndexChanged -= ChangedSoundLevel;
        _langListController.onIndexChanged -= ChangedLang;
    }

    void ChangeResolution(int index)
    {
    }

    void ChangeWindow(int index)
    {
    }

    /// <summary>
    /// The last object the EventSystem had selected, used to restore the selection when it is lost,
    /// so a gamepad always has a focused control.
    /// </summary>
    GameObject _lastSelectedGameObject;

    public void Update()
    {
        if (IsInteractable) // if not interactable, there is probably an animation playing
        {   
            var inputs = Game.Get().inputs;
            if(inputs.GetActionStart(InputAction.UI_OK))
            {
                Back();
            }
            else
            {
                // force selection of an object
                var curSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (curSelected == null)
                {
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(_lastSelectedGameObject);
                }
                else
                {
                    _lastSelectedGameObject = curSelected;
                }
            }
        }
    }

    public void Back()
    {
        // Options are saved before hiding, and the parent may be absent, hence the
        // null-conditional call.
        Game.Get().options.Save();
        SetVisible(false);
        _parent?.ChildFinished(this);
    }

    protected override void OnSetVisible(bool visible)
    {
        if (visible)
        {
            // clear inputs, otherwise if you press the back key in settings, it would close Settings and go back to the cinematic
            Game.Get().inputs.ClearInputs();

            // force selection to work well with gamepads
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(soundList.gameObject);
            // Seeds the remembered selection so that Update can restore it right away if it is
            // lost.
            _lastSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        }
        else
        {
            // clear inputs, otherwise if you press the back key in Settings, it would close Settings and go back to the cinematic
            Game.Get().inputs.ClearInputs();
        }
    }

    class StringListModel : IListModel
    {
        /// <summary>
        /// Labels are kept in insertion order; GetName throws for an index outside 0 to GetCount()
        /// - 1.
        /// </summary>
        List<string> _values = new List<string>();

        public int GetCount()
        {
            return _values.Count;
        }

        public string GetName(int index)
        {
            return _values[index];
        }

        public void Add(string value)
        {
            _values.Add(value);
        }
    }
}
