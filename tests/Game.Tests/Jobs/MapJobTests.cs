/*
 * Drives the game from a chosen save through the map screen with key presses and taps, then checks
 * the result. Each test boots with JSON from GameRun.SaveJson and continues from the title through
 * ContinueToMap. It then asserts the waypoint index, the dialogue text, the game state, or the
 * save values in memory (Game.Get().save) and on disk (Saved). AcceptQuest is a shared setup for
 * both quest tests. The order of presses matters, because each press either moves the selection by
 * one or advances one step of a dialogue.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5, 6, 15, 16 and 17: walking the map, launching a level, quests, teleporters, the shop.</summary>
public class MapJobTests
{
    /// <summary>
    /// Return on the title continues the given save. Asserting MAP here makes a bad save fail in
    /// the setup, not later in a confusing assert.
    /// </summary>
    static void ContinueToMap(string save)
    {
        GameRun.Boot(save: save);
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        Assert.Equal(Game.StateID.MAP, GameRun.State());
    }

    /// <summary>
    /// Parses the JSON written to disk, not the in-memory Game.Get().save, so a test can check that
    /// a value was persisted.
    /// </summary>
    static Save Saved()
    {
        return JsonUtility.FromJson<Save>(GameRun.SavedJson());
    }

    [Fact]
    public void Walk_ArrowsFollowTheLinksToAWalkableWaypoint_ALockedOneIsNotReached()
    {
        // With the default save, one RightArrow follows the link to waypoint 1, whose banner shows
        // level number 1.
        ContinueToMap(GameRun.SaveJson());
        var map = GameRun.Find<ViewMap>();
        GameRun.Press(KeyCode.RightArrow);
        GameRun.Run(2f);
        Assert.Equal(1, map.CurrentWaypointIndex);
        // The banner numbers the first level of the first biome 1.
        Assert.Equal("N°1 - 5x5", GameRun.Find<MapBannerView>().textLevelDetails.text);

        // The next linked waypoint is locked in this save, so the second press leaves the index at
        // 1.
        GameRun.Press(KeyCode.RightArrow);
        GameRun.Run(2f);
        Assert.Equal(1, map.CurrentWaypointIndex);
    }

    [Fact]
    public void Walk_ATapOnAWaypointBeyondALockedOneIsNotReached()
    {
        // plain01 is done, but the shop, village03 and the plain's teleporter before it are locked.
        ContinueToMap(GameRun.SaveJson(new[] { "village01", "plain01" }, waypoint: 1));
        var map = GameRun.Find<ViewMap>();
        // Projects waypoint 6 into viewport coordinates, because Tap takes screen fractions from 0
        // to 1.
        var plain01 = Camera.main.WorldToViewportPoint(map.GetWaypoint(6).transform.position);
        GameRun.Tap(plain01.x, plain01.y);
        // Five seconds is time enough to walk. The index is still 1 afterwards, so the hero never
        // left for the tapped waypoint.
        GameRun.Run(5f);
        Assert.Equal(1, map.CurrentWaypointIndex);
    }

    [Fact]
    public void LaunchLevel_PlaysItsIntroDialogueThenStartsTheLevel()
    {
        ContinueToMap(GameRun.SaveJson(waypoint: 1));
        // Return on waypoint 1 opens the intro dialogue first. The level itself is not entered
        // yet.
        GameRun.Press(KeyCode.Return);
        Assert.True(GameRun.Visible<DialogView>());
        Assert.NotEqual(Game.StateID.LEVEL, GameRun.State());

        // Each line types out: the first Return shows it whole, the next one goes on.
        var content = GameRun.Find<TypewriterTextEffectExtendedNamespace.TypewriterTextEffectExtended>().GetComponent<UnityEngine.UI.Text>();
        var line1 = I2.Loc.LocalizationManager.GetTranslation("village01_intro_1");
        var line2 = I2.Loc.LocalizationManager.GetTranslation("village01_intro_2");
        Assert.InRange(content.text.Length, 1, line1.Length - 1);
        Assert.StartsWith(content.text, line1);
        GameRun.Press(KeyCode.Return);
        Assert.Equal(line1, content.text);
        GameRun.Press(KeyCode.Return);
        Assert.InRange(content.text.Length, 1, line2.Length - 1);
        Assert.StartsWith(content.text, line2);
        GameRun.Press(KeyCode.Return);
        Assert.Equal(line2, content.text);
        Assert.NotEqual(Game.StateID.LEVEL, GameRun.State());

        // Both lines have now been shown in full, so this Return closes the dialogue and launches
        // the level.
        GameRun.Press(KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
        // The level name view shows the localized name of village01, which proves waypoint 1
        // launched that level.
        Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("village01"), GameRun.Find<LevelNameView>().GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    /// <summary>
    /// Starts from waypoint 4 with village01 and village02 done, enters, reads the two-line
    /// dialogue and accepts the quest popup. The level that follows is village03.
    /// </summary>
    static void AcceptQuest()
    {
        ContinueToMap(GameRun.SaveJson(new[] { "village01", "village02" }, waypoint: 4));
        // Enter, then for each of the two lines: show it whole, go on.
        GameRun.Press(KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return);
        Assert.True(GameRun.Visible<PopupQuest>());
        GameRun.Press(KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
    }

    [Fact]
    public void Quest_AWrongFillBreaksAPerfectQuest()
    {
        AcceptQuest();
        var solution = LevelSolution.Of("village03");
        // The first cell the solution leaves empty. Filling it is a wrong fill.
        var empty = LevelSolution.Cells(solution, false).First();
        // Selecting with OK fills the cell. The quest model must then record the failure and show
        // the reminder.
        Game.Get().levelState.SelectCell(empty, SelectorInteraction.OK, true);
        GameRun.Run(1f);
        Assert.True(Game.models.Find<QuestStateModel>().hasFailed);
        Assert.True(GameRun.Visible<QuestLoseReminderView>());
    }

    [Fact]
    public void Quest_SolvedWithoutErrors_PaysTheRewardBackOnTheMap()
    {
        AcceptQuest();
        // Fills every solution cell, so the quest is solved without a single error.
        LevelSolution.Fill("village03");
        GameRun.Run(3f);
        // Gold is read before returning to the map, so the expected total is this value plus the
        // reward paid on the map.
        int goldBefore = Game.Get().save.Gold;
        // Presses Return through the end screens at most 20 times. A stuck screen then fails the
        // assert below instead of looping forever.
        for (int i = 0; i < 20 && GameRun.State() != Game.StateID.MAP; i++)
        {
            GameRun.Press(KeyCode.Return);
        }
        Assert.Equal(Game.StateID.MAP, GameRun.State());
        // Expected values come from the quest asset itself, so the test follows any change to
        // rewardGold or rewardItem.
        var quest = Resources.Load<Quest>("Quests/village03");
        Assert.Equal(goldBefore + quest.rewardGold, Game.Get().save.Gold);
        Assert.True(Game.Get().save.HasReward(quest.rewardItem));
        Assert.True(Game.Get().save.IsLevelDone("village03"));
    }

    [Fact]
    public void Teleport_FromTheVillageToThePlain()
    {
        ContinueToMap(GameRun.SaveJson(new[] { "village01", "village02" }));
        GameRun.Press(KeyCode.Return);
        Assert.True(GameRun.Visible<PopupTeleport>());
        // Return opened the teleporter popup. DownArrow then picks its second destination, which
        // puts the hero on waypoint 5.
        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        GameRun.Run(3f);
        Assert.Equal(5, GameRun.Find<ViewMap>().CurrentWaypointIndex);
    }

    [Fact]
    public void Shop_BuySellRewardAndExtraHeart_RefusedWhenFullOrPoor()
    {
        // The save holds four hearts in an inventory of five slots, an Ice reward not yet taken,
        // and 35 gold.
        ContinueToMap(GameRun.SaveJson(new[] { "village01", "village02" }, new[] { ItemID.Heart, ItemID.Heart, ItemID.Heart, ItemID.Heart }, 3, new[] { ItemID.Ice }, 35));
        GameRun.Press(KeyCode.Return);
        GameRun.Run(1f);
        Assert.True(GameRun.Visible<ShopView>());
        var save = Game.Get().save;

        // The half heart costs 5, so gold goes from 35 to 30 and the item count from 4 to 5.
        GameRun.Press(KeyCode.Return);                              // half heart, 5
        Assert.Equal(30, save.Gold);
        Assert.Equal(5, save.GetInventoryCopy().ItemCount);

        // The inventory is now full at 5 items, so the purchase is refused and gold stays at 30.
        GameRun.Press(KeyCode.RightArrow, KeyCode.Return);          // heart: the inventory is full
        Assert.Equal(30, save.Gold);

        // Selling the heart in the second slot returns 5 gold: 30 becomes 35 and the item count
        // drops back to 4.
        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);           // sell the second item, a heart
        Assert.Equal(35, save.Gold);
        Assert.Equal(4, save.GetInventoryCopy().ItemCount);

        // The extra heart costs 30, so gold goes from 35 to 5. It raises numMaxLifeItems and takes
        // no inventory slot.
        GameRun.Press(KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return); // the extra heart, 30
        Assert.Equal(5, save.Gold);
        Assert.Equal(1, save.numMaxLifeItems);

        GameRun.Press(KeyCode.LeftArrow, KeyCode.Return);           // thunder, 12: too little gold
        Assert.Equal(5, save.Gold);
        Assert.Equal(4, save.GetInventoryCopy().ItemCount);

        // Taking the Ice reward costs nothing. It leaves the rewards and lands in slot 4, the
        // fifth slot, after the four items.
        GameRun.Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return); // the free Ice
        Assert.Equal(5, save.Gold);
        Assert.False(save.HasReward(ItemID.Ice));
        Assert.Equal(ItemID.Ice, save.GetInventoryCopy().GetAt(4));

        // Escape leaves the shop. Saved() then confirms the spent gold was written to disk.
        GameRun.Press(KeyCode.Escape);
        GameRun.Run(2f);
        Assert.Equal(5, Saved().Gold);
    }
}
