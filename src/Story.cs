/*
 * Steps through the parts of a dialog one at a time and returns the current part's translated,
 * trimmed text, its sound, portrait and side, and the translated speaker name. Begin selects the
 * first part, or none (-1) when the dialog is null or empty. Next advances up to the last part and
 * then returns false, leaving the last part current. With no current part, the getters return
 * empty strings, null, or a left portrait.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Story
{
    public void Begin( DialogData dialog )
    {
        _dialog = dialog;

        if (_dialog != null && _dialog.parts.Count > 0)
            _currentPart = 0;
        else
            _currentPart = -1;
    }

    public bool Next()
    {
        if (_dialog != null && _currentPart < (_dialog.parts.Count -1))
        {
            ++_currentPart;
            return true;
        }
        return false;
    }

    public string GetText()
    {
        if (_currentPart >= 0)
        {
            var text = LocalizationManager.GetTranslation(_dialog.parts[_currentPart].textID);
            // A missing translation yields an empty string rather than null.
            if (text != null)
            {
                text = text.Trim();
                return text;
            }
            else
                return "";
        }
        else
            return "";
    }

    public AudioClip GetSound()
    {
        if (_currentPart >= 0)
            return _dialog.parts[_currentPart].sound;
        else
            return null;
    }

    public Sprite GetPortrait()
    {
        if (_currentPart >= 0)
            return _dialog.parts[_currentPart].portrait;
        else
            return null;
    }

    public bool IsPortraitLeft()
    {
        if (_currentPart < 0)
            return true;
        else
            return _dialog.parts[_currentPart].IsLeft;
    }

    public string GetName()
    {
        if (_currentPart >= 0)
            return LocalizationManager.GetTranslation(_dialog.parts[_currentPart].charaNameID);
        else
            return "";
    }

    DialogData  _dialog;
    int         _currentPart = -1;
}
