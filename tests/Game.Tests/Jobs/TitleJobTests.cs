/*
 * Boots the game and walks the title menu with presses and taps, asserting the state, visible
 * views, music and selection. The menu runs Play, Tutorial, Options, Credits, Quit. Closing a
 * sub-view leaves the selection on the item that opened it, so one more DownArrow reaches the next
 * item. The last tests start a new game and continue a saved one.
 */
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
        // The config text sets the level key, so boot lands straight in that level instead of the
        // title.
        GameRun.Boot(config: "level=village01\n");
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
    }

    [Fact]
    public void TitleMenu_SubViewsOpenAndReturn_QuitAsksToQuit()
    {
        GameRun.Boot();
        // Each DownArrow here moves one item further, because the selection stayed on the sub-view
        // just closed.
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
        // Quit is checked through Host.quitRequested.
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void Tutorial_ShowsOnePage_TapsTurnThePages_PastTheLastTheTitleMenuTakesOver()
    {
        var game = GameRun.Boot();
        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.Equal(new[] { "Page1" }, GameRun.ShownPages<TutorialView>());
        // Opening the tutorial switches to the tuto music. Closing it must restore the title
        // music.
        Assert.Equal(game.musics.tuto, MusicManager.Get().CurrentMusic);

        // A tap on the right half of the screen turns a page forward, one on the left half back.
        GameRun.Tap(0.75f, 0.5f);
        Assert.Equal(new[] { "Page2" }, GameRun.ShownPages<TutorialView>());
        GameRun.Tap(0.25f, 0.5f);
        Assert.Equal(new[] { "Page1" }, GameRun.ShownPages<TutorialView>());

        // Past the last page the tutorial closes as its back button does.
        GameRun.Tap(0.75f, 0.5f);
        // From Page1, the first tap reached Page2 and this one goes past it, so the tutorial shown
        // here has two pages.
        GameRun.Tap(0.75f, 0.5f);
        Assert.False(GameRun.Visible<TutorialView>());
        Assert.Equal(game.musics.title, MusicManager.Get().CurrentMusic);
        Assert.Equal("Tutorial", GameRun.Selected());
        GameRun.Press(KeyCode.UpArrow);
        // Play sits directly above Tutorial.
        Assert.Equal("Play", GameRun.Selected());

        // Opened again, it starts at the first page.
        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.Equal(new[] { "Page1" }, GameRun.ShownPages<TutorialView>());
    }

    [Fact]
    public void NewGame_GoesThroughTheIntro_TheHeroChoiceSavesGenderAndGold()
    {
        var game = GameRun.Boot();
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        Assert.Equal(Game.StateID.INTRO, GameRun.State());

        // Two Returns pass the intro, RightArrow picks the second hero (Woman), and Return
        // confirms and saves.
        GameRun.Press(KeyCode.Return, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return);
        Assert.Equal(Game.StateID.MAP, GameRun.State());
        var saved = JsonUtility.FromJson<Save>(GameRun.SavedJson());
        Assert.Equal(Gender.Woman, saved.GetGender());
        Assert.Equal(CVarList.Get().initialGold, saved.Gold);
    }

    [Fact]
    public void Continue_WithASavedHero_PlayGoesToTheMapAtTheSavedWaypoint()
    {
        // The save has village01 done and waypoint 2 stored. Play continues it, so the map opens
        // on that waypoint.
        GameRun.Boot(save: GameRun.SaveJson(new[] { "village01" }, waypoint: 2));
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        Assert.Equal(Game.StateID.MAP, GameRun.State());
        Assert.Equal(2, GameRun.Find<ViewMap>().CurrentWaypointIndex);
    }
}
