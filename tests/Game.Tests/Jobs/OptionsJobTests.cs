using I2.Loc;
using UnityEngine;
using Xunit;

/// <summary>Job 14: the options of the title menu.</summary>
public class OptionsJobTests
{
    [Fact]
    public void Options_SoundLevelAndLanguage_ApplyAtOnceAndAreSaved()
    {
        GameRun.Boot();
        GameRun.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        Assert.True(GameRun.Visible<OptionsView>());

        // The sound list is selected first: left lowers it a step; the language list is below.
        GameRun.Press(KeyCode.LeftArrow);
        Assert.Equal(0.9f, AudioListener.volume, 3);
        GameRun.Press(KeyCode.DownArrow, KeyCode.RightArrow);
        Assert.Equal("French", LocalizationManager.CurrentLanguage);

        GameRun.Press(KeyCode.Return);
        Assert.False(GameRun.Visible<OptionsView>());

        // Started again with the engine's defaults, the game applies the saved options.
        AudioListener.volume = 1f;
        LocalizationManager.CurrentLanguage = "English";
        GameRun.Restart();
        Assert.Equal(9, PlayerPrefs.GetInt(Options.PlayerPref_Options_Sound));
        Assert.Equal(0.9f, AudioListener.volume, 3);
        Assert.Equal("French", LocalizationManager.CurrentLanguage);
    }
}
