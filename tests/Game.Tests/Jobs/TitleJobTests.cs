using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 4: boot, the title menu, a new game and continuing one.</summary>
public class TitleJobTests
{
    [Fact]
    public void Boot_ReachesTheTitle()
    {
        GameRun.Boot();
        Assert.Equal(Game.StateID.TITLE, GameRun.State());
        Assert.True(GameRun.Visible<ViewTitle>());
    }

    [Fact]
    public void Boot_InADevelopmentBuild_TheConfigLevelKeyJumpsIntoThatLevel()
    {
        GameRun.Boot(config: "level=village01\n");
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
    }

    [Fact]
    public void TitleMenu_SubViewsOpenAndReturn_QuitAsksToQuit()
    {
        GameRun.Boot();
        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.True(GameRun.Visible<TutorialView>());
        GameRun.Press(KeyCode.Return);
        Assert.False(GameRun.Visible<TutorialView>());

        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.True(GameRun.Visible<OptionsView>());
        GameRun.Press(KeyCode.Return);
        Assert.False(GameRun.Visible<OptionsView>());

        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.True(GameRun.Visible<CreditsView>());
        GameRun.Press(KeyCode.Return);
        Assert.False(GameRun.Visible<CreditsView>());
        Assert.True(GameRun.Visible<ViewTitle>());

        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void NewGame_GoesThroughTheIntro_TheHeroChoiceSavesGenderAndGold()
    {
        var game = GameRun.Boot();
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        Assert.Equal(Game.StateID.INTRO, GameRun.State());

        GameRun.Press(KeyCode.Return, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return);
        Assert.Equal(Game.StateID.MAP, GameRun.State());
        var saved = JsonUtility.FromJson<Save>(GameRun.SavedJson());
        Assert.Equal(Gender.Woman, saved.GetGender());
        Assert.Equal(CVarList.Get().initialGold, saved.Gold);
    }

    [Fact]
    public void Continue_WithASavedHero_PlayGoesToTheMapAtTheSavedWaypoint()
    {
        GameRun.Boot(save: GameRun.SaveJson(new[] { "village01" }, waypoint: 2));
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        Assert.Equal(Game.StateID.MAP, GameRun.State());
        Assert.Equal(2, GameRun.Find<ViewMap>().CurrentWaypointIndex);
    }
}
