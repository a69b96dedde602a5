/*
 * LocUtils turns an English language name, in any letter case, into that language's own name, and
 * returns an empty string for names it does not list. Options keeps the sound level and language
 * in PlayerPrefs and applies them to the audio listener volume and the localization manager; Save
 * writes PlayerPrefs to disk.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;

public static class LocUtils
{
    public static string LanguageNameFromEnglish(string name)
    {
        name = name.ToLower();

        if (name.Equals("english"))
        {
            return "English";
        }

        if (name.Equals("french"))
        {
            return "Français";
        }

        if (name.Equals("german"))
        {
            return "Deutsch";
        }

        if (name.Equals("spanish"))
        {
            return "Español";
        }

        if (name.Equals("italian"))
        {
            return "Italiano";
        }

        if (name.Equals("russian"))
        {
            return "Pусский";
        }

        if (name.Equals("korean"))
        {
            return "한국어";
        }

        if (name.Equals("japanese"))
        {
            return "日本語";
        }

        if (name.Equals("chinese"))
        {
            return "简体中文";
        }

        return "";
    }
}

public class Options
{
    public const string PlayerPref_Options_Sound = "Options_Sound";
    public const string PlayerPref_Options_Lang = "Options_Lang";

    public int savedSoundLevel
    {
        // Stored on a 0 to 10 scale, defaulting to 10 when nothing is saved.
        get { return PlayerPrefs.GetInt(PlayerPref_Options_Sound, 10); }
        set { PlayerPrefs.SetInt(PlayerPref_Options_Sound, value); }
    }

    public void ApplySoundLevel()
    {
        // A level of 7 maps to a volume of 0.7.
        AudioListener.volume = Map(savedSoundLevel, 0, 10, 0f, 1f);
    }

    public void ApplyAll()
    {
        ApplySoundLevel();
        ApplyLanguage();
    }

    public string savedLanguage
    {
        get
        {
            // Without a saved choice, the device language reported by the localization library is
            // used.
            var langDefault = LocalizationManager.GetCurrentDeviceLanguage();
            return PlayerPrefs.GetString(PlayerPref_Options_Lang, langDefault);
        }
        set { PlayerPrefs.SetString(PlayerPref_Options_Lang, value); }
    }

    public void ApplyLanguage()
    {
        LocalizationManager.CurrentLanguage = savedLanguage;
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    public static float Map(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        // fromMin - value is negative for values above fromMin, so Abs restores the sign; 7 on
        // 0..10 gives |-0.7| = 0.7. Values are not clamped: 15 gives 1.5, and -5 mirrors to 0.5.
        var valueZeroToOne = Mathf.Abs((fromMin - value) / (fromMax - fromMin));

        return toMin + valueZeroToOne * (toMax - toMin);
    }
}
