/*
 * Shows a localized level name: Awake finds the first child Text label, and SetLevelName writes
 * the translation for a text ID into it, leaving the label unchanged when the lookup returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNameView : View
{
    private Text _levelNameText;
    protected override void Awake()
    {
        base.Awake();

        _levelNameText = GetComponentInChildren<Text>();
        Debug.Assert(_levelNameText != null, "Missing the level name text label.");
    }

    public void SetLevelName(string textID)
    {
        string levelName = I2.Loc.LocalizationManager.GetTranslation(textID);
        if(levelName == null) { return; }

        if(_levelNameText != null)
        {
            _levelNameText.text = levelName;
        }
        else
        {
            Debug.LogError("Missing leveNameText");
        }
    }
}
