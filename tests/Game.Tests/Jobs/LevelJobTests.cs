using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 7 to 13: a level played, from the grid to the win, the loss, the items, the pause and the music.</summary>
public class LevelJobTests
{
    const string MonsterLevel = "level=village01\n";

    int _life;

    [Fact]
    public void MonsterLevel_FillAndCross_AnErrorHurts_LinesDamageTheMonsters_TheWinIsSaved()
    {
        var game = GameRun.Boot(config: MonsterLevel);
        HitsAlwaysLand("village01", critical: false);
        var level = game.levelState;
        int gold = game.save.Gold;

        // The cursor starts on the bottom-left cell, which stays empty: C crosses it, C again clears it.
        GameRun.Press(KeyCode.C);
        Assert.Equal(CellStatus.Crossed, level.GetStatus(0, 0));
        GameRun.Press(KeyCode.C);
        Assert.Equal(CellStatus.Blank, level.GetStatus(0, 0));

        // Filling it is an error: the cell locks as a cross and the monster hits the player.
        GameRun.Press(KeyCode.X);
        GameRun.Run(1f);
        Assert.Equal(CellStatus.CrossedLocked, level.GetStatus(0, 0));
        Assert.Equal(game.save.MaxLife - CVarList.Get().monsterDamage, _life);

        // The bottom row's one cell finishes that row: one hit on the monsters, one coin.
        GameRun.Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.X);
        Assert.Equal(CellStatus.Filled, level.GetStatus(2, 0));
        Assert.Equal(gold + 1, game.save.Gold);

        // Every line finished kills the monsters: the level is won, done and saved. The win
        // centres the grid and grows it to its reveal size, plays the picture from its start and
        // counts the gold gained up to the reward. (Unity puts the picture's animator in its
        // controller's state; the stand-in has none, so the test does.)
        var grid = GameRun.Find<SpriteGridView>();
        grid.endAnimation.Play("Picture", 0, 0.5f);
        var solution = LevelSolution.Fill("village01");
        GameRun.Run(3f);
        Assert.Equal(GameRun.Find<AnimWinEvents>().centerGridAnim.target.position, grid.transform.position);
        Assert.Equal(grid.ScaleBeforeReveal, grid.transform.localScale.x, 3);
        var picture = grid.endAnimation.GetCurrentAnimatorStateInfo(0);
        Assert.True(picture.IsName("Picture"));
        Assert.Equal(0f, picture.normalizedTime);
        Assert.Equal(1f, grid.endAnimation.speed);
        Assert.Equal(solution.GetLineToFindCount().ToString(), GainedGoldText());
        GameRun.Press(KeyCode.Return);
        Assert.Equal(Game.StateID.MAP, GameRun.State());
        var saved = JsonUtility.FromJson<Save>(GameRun.SavedJson());
        Assert.True(saved.IsLevelDone("village01"));
        Assert.Equal(gold + solution.GetLineToFindCount(), saved.Gold);
    }

    [Fact]
    public void MonsterLevel_LosingAllLife_OffersRetry()
    {
        var game = GameRun.Boot(config: MonsterLevel);
        HitsAlwaysLand("village01", critical: true);

        foreach (var empty in new[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(3, 0) })
        {
            Select(empty, SelectorInteraction.OK);
            GameRun.Run(1f);
        }
        Assert.Equal(0, _life);
        Assert.True(LooseMessageShown());

        GameRun.Press(KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
        Assert.False(LooseMessageShown());
        Assert.Equal(CellStatus.Blank, game.levelState.GetStatus(0, 0));
    }

    [Fact]
    public void ChestLevel_AnErrorCostsGold_TheWinPaysTheChest()
    {
        var game = GameRun.Boot(config: "level=village02\n");
        int gold = game.save.Gold;

        // (1,1) is empty: the first error costs 1 gold, the next one 2.
        GameRun.Press(KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.X);
        GameRun.Run(1f);
        Assert.Equal(CellStatus.CrossedLocked, game.levelState.GetStatus(1, 1));
        Assert.Equal(gold - 1, game.save.Gold);
        Select(new Vector2Int(3, 1), SelectorInteraction.OK);
        GameRun.Run(1f);
        Assert.Equal(gold - 3, game.save.Gold);

        // The win opens the chest and counts its gold.
        LevelSolution.Fill("village02");
        GameRun.Run(3f);
        var saved = JsonUtility.FromJson<Save>(GameRun.SavedJson());
        Assert.True(saved.IsLevelDone("village02"));
        Assert.Equal(gold - 3 + Content("village02").chestGoldMax, saved.Gold);
        Assert.True(GameRun.Find<AnimWinEvents>().chestAnim.GetCurrentAnimatorStateInfo(0).IsName("open"));
        Assert.Equal(Content("village02").chestGoldMax.ToString(), GainedGoldText());
    }

    [Fact]
    public void LastLevel_TheWinPlaysTheEnding_WhichReturnsToTheMap()
    {
        // Continue to the map at the last waypoint; Return there starts its level.
        GameRun.Boot(save: GameRun.SaveJson(done: new[] { "village01", "village02", "village03" }, waypoint: 6));
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());

        LevelSolution.Fill("plain01");
        GameRun.Run(2f);
        GameRun.Press(KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.ENDING, GameRun.State());

        GameRun.Press(KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.MAP, GameRun.State());
    }

    [Fact]
    public void Monsters_DAndSRotateThem_TheFrontOneTakesTheHits()
    {
        GameRun.Boot(config: MonsterLevel);
        var box = GameRun.Find<EnemyBoxes>().monsterView;

        // The bottom row hurts the front monster.
        Select(new Vector2Int(2, 0), SelectorInteraction.OK);
        GameRun.Run(0.5f);
        float hurt = box.hpFill1.fillAmount;
        Assert.True(hurt < 1f);

        // D: the last monster comes to the front, the hurt one to the second place.
        GameRun.Press(KeyCode.D);
        Assert.Equal(1f, box.hpFill1.fillAmount);
        Assert.Equal(hurt, box.hpFill2.fillAmount);

        // Now the next line hits the new front monster.
        foreach (var x in new[] { 1, 2, 3 })
        {
            Select(new Vector2Int(x, 1), SelectorInteraction.OK);
        }
        GameRun.Run(0.5f);
        Assert.True(box.hpFill1.fillAmount < 1f);
        Assert.Equal(hurt, box.hpFill2.fillAmount);

        // S: the front monster goes to the back, twice brings the hurt one to the back.
        GameRun.Press(KeyCode.S);
        Assert.Equal(hurt, box.hpFill1.fillAmount);
        GameRun.Press(KeyCode.S);
        Assert.Equal(hurt, box.hpFill3.fillAmount);

        // A pad's left bumper (button 4) does what D does.
        GameRun.Press(KeyCode.JoystickButton4);
        Assert.Equal(hurt, box.hpFill1.fillAmount);
    }

    [Fact]
    public void Drop_OnAFinishedLine_GoesIntoTheInventory()
    {
        var game = GameRun.Boot(config: MonsterLevel);
        game.levelState.DropItem(ItemID.Thunder, 60f);

        LevelSolution.Fill("village01");
        GameRun.Run(2f);

        Assert.Equal(new[] { ItemID.Thunder }, Items(game));
    }

    [Fact]
    public void Items_HeartsHeal_IceAbsorbsOneAttack()
    {
        var game = GameRun.Boot(config: MonsterLevel, save: GameRun.SaveJson(items: new[] { ItemID.HeartHalf, ItemID.Heart, ItemID.Ice }));
        HitsAlwaysLand("village01", critical: true);
        int max = game.save.MaxLife;
        int hit = 2 * CVarList.Get().monsterDamage;
        Error(0, 0);
        Error(1, 0);
        Assert.Equal(max - 2 * hit, _life);

        // The first item each time: the half heart heals 1, the heart 2.
        GameRun.Press(KeyCode.I, KeyCode.Return);
        Assert.Equal(max - 2 * hit + 1, _life);
        GameRun.Press(KeyCode.I, KeyCode.Return);
        Assert.Equal(max - 2 * hit + 3, _life);

        // Ice: the next hit is absorbed, the one after lands.
        GameRun.Press(KeyCode.I, KeyCode.Return);
        Assert.Empty(Items(game));
        Error(3, 0);
        Assert.Equal(max - 2 * hit + 3, _life);
        Error(4, 0);
        Assert.Equal(max - 3 * hit + 3, _life);
    }

    [Fact]
    public void Items_FireHintsTheChosenLines_ThunderRevealsTheChosenZone()
    {
        var game = GameRun.Boot(config: MonsterLevel, save: GameRun.SaveJson(items: new[] { ItemID.Fire, ItemID.Thunder }));
        var level = game.levelState;
        var solution = LevelSolution.Of("village01");

        // Fire waits for its target: the cursor's cell, bottom-left. It hints the good cells of
        // that row and column.
        GameRun.Press(KeyCode.I, KeyCode.Return);
        Assert.Equal(new[] { ItemID.Fire, ItemID.Thunder }, Items(game));
        GameRun.Press(KeyCode.X);
        Assert.Equal(new[] { ItemID.Thunder }, Items(game));
        var expected = new List<Vector2Int>();
        for (int i = 0; i < 5; i++)
        {
            if (solution.IsGoodCell(0, i)) expected.Add(new Vector2Int(0, i));
            if (i > 0 && solution.IsGoodCell(i, 0)) expected.Add(new Vector2Int(i, 0));
        }
        Assert.Equal(expected.OrderBy(c => c.x).ThenBy(c => c.y), FireHints().OrderBy(c => c.x).ThenBy(c => c.y));

        // Thunder on (1,1) reveals the 3x3 zone around it.
        GameRun.Press(KeyCode.I, KeyCode.Return, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.X);
        Assert.Empty(Items(game));
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                Assert.Equal(solution.IsGoodCell(x, y) ? CellStatus.Filled : CellStatus.CrossedLocked, level.GetStatus(x, y));
            }
        }
        Assert.Equal(CellStatus.Blank, level.GetStatus(3, 3));
    }

    [Fact]
    public void Pause_ResumeRetryBackToMapAndQuitToTitle()
    {
        // The map waypoint saved is village02's, to start a level from the map.
        var game = GameRun.Boot(config: MonsterLevel, save: GameRun.SaveJson(done: new[] { "village01" }, waypoint: 2));

        // The pause menu: Resume, Tutorial, Retry, Back to map, Quit.
        GameRun.Press(KeyCode.Escape);
        Assert.True(GameRun.Visible<ViewPause>());
        Assert.Equal(0f, Time.timeScale);
        GameRun.Press(KeyCode.Return);
        Assert.False(GameRun.Visible<ViewPause>());
        Assert.Equal(1f, Time.timeScale);

        // Retry starts the level again: the cell filled is blank again.
        Select(new Vector2Int(2, 0), SelectorInteraction.OK);
        GameRun.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
        Assert.Equal(CellStatus.Blank, game.levelState.GetStatus(2, 0));

        GameRun.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.MAP, GameRun.State());

        // Back in a level from the map, Quit goes to the title.
        GameRun.Press(KeyCode.Return);
        GameRun.Run(2f);
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
        GameRun.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        GameRun.Run(1f);
        Assert.Equal(Game.StateID.TITLE, GameRun.State());
    }

    [Fact]
    public void Pause_TutorialShowsItsFirstPage_ClosingItReturnsToThePauseMenu()
    {
        GameRun.Boot(config: MonsterLevel);
        GameRun.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return);
        Assert.True(GameRun.Visible<GameTutorialView>());
        Assert.Equal(new[] { "Page1" }, GameRun.ShownPages<GameTutorialView>());

        GameRun.Tap(0.75f, 0.5f);
        GameRun.Tap(0.75f, 0.5f);
        Assert.False(GameRun.Visible<GameTutorialView>());
        Assert.True(GameRun.Visible<ViewPause>());
        Assert.Equal("Tutorial", GameRun.Selected());
        GameRun.Press(KeyCode.UpArrow, KeyCode.Return);
        Assert.False(GameRun.Visible<ViewPause>());
    }

    [Fact]
    public void Music_NPlaysTheNextTrack_MMutesAndTheMuteIsKept()
    {
        var game = GameRun.Boot(config: MonsterLevel);
        var music = MusicManager.Get();
        var track = music.CurrentMusic;

        GameRun.Press(KeyCode.N);
        Assert.NotEqual(track, music.CurrentMusic);
        Assert.Equal(game.musics.GetNextMusic(track), music.CurrentMusic);

        GameRun.Press(KeyCode.M);
        Assert.True(music.GetComponent<AudioSource>().mute);
        Assert.Equal(0, PlayerPrefs.GetInt("enableLevelMusic", 1));

        // The player saves PlayerPrefs when it quits; started again (unmuted, as a new process
        // starts), the level music is muted.
        PlayerPrefs.Save();
        GameStateLevel.s_isLevelMusicMuted.value = false;
        GameRun.Restart();
        Assert.Equal(Game.StateID.LEVEL, GameRun.State());
        Assert.True(MusicManager.Get().GetComponent<AudioSource>().mute);
    }

    // The level rules these jobs rest on

    [Fact]
    public void Grid_ThickLinesFallEveryFiveCellsInside_EvenWhenTheSizeIsNoMultipleOfFive()
    {
        GameRun.Boot(config: MonsterLevel);
        var grid = GameRun.Find<SpriteGridView>();
        var data = new GridData();
        data.Alloc(8, 12);

        grid.Generate(Resources.Load<BiomeData>("Biomes/Village").style, data);

        // One thick line after the fifth column; two, after rows 5 and 10.
        var thick = grid.rootGrid.GetComponentsInChildren<SpriteRenderer>().Where(line => line.sortingOrder == 1).ToList();
        Assert.Single(thick, line => line.size.x < line.size.y);
        Assert.Equal(2, thick.Count(line => line.size.x > line.size.y));
    }

    [Fact]
    public void Grid_TheFirstCellOfADragPicksTheInteraction_ALockedCrossNeverChanges()
    {
        var level = GameRun.Boot(config: MonsterLevel).levelState;
        var a = new Vector2Int(0, 2);
        var b = new Vector2Int(1, 2);
        var c = new Vector2Int(2, 2);

        // A fill drag that starts on a cross clears crosses and fills nothing.
        Select(a, SelectorInteraction.Cancel);
        Select(b, SelectorInteraction.Cancel, false);
        Select(a, SelectorInteraction.OK);
        Select(b, SelectorInteraction.OK, false);
        Select(c, SelectorInteraction.OK, false);
        Assert.Equal(new[] { CellStatus.Blank, CellStatus.Blank, CellStatus.Blank }, new[] { level.GetStatus(0, 2), level.GetStatus(1, 2), level.GetStatus(2, 2) });

        // A fill drag from a blank cell leaves crosses; a cross drag from a filled cell leaves fills.
        Select(b, SelectorInteraction.Cancel);
        Select(a, SelectorInteraction.OK);
        Select(b, SelectorInteraction.OK, false);
        Select(a, SelectorInteraction.Cancel);
        Select(c, SelectorInteraction.Cancel, false);
        Assert.Equal(new[] { CellStatus.Filled, CellStatus.Crossed, CellStatus.Crossed }, new[] { level.GetStatus(0, 2), level.GetStatus(1, 2), level.GetStatus(2, 2) });

        // An error's locked cross takes no fill, no cross, and no clearing drag passing over it.
        var locked = new Vector2Int(0, 0);
        Error(locked.x, locked.y);
        Select(locked, SelectorInteraction.OK);
        Select(locked, SelectorInteraction.Cancel);
        Select(new Vector2Int(1, 0), SelectorInteraction.Cancel);
        Select(new Vector2Int(1, 0), SelectorInteraction.OK);
        Select(locked, SelectorInteraction.OK, false);
        Assert.Equal(CellStatus.CrossedLocked, level.GetStatus(0, 0));
    }

    [Fact]
    public void Lines_ACellFinishingARowAndAColumnHitsTwice()
    {
        var game = GameRun.Boot(config: MonsterLevel);
        foreach (var y in new[] { 1, 2, 3 })
        {
            Select(new Vector2Int(2, y), SelectorInteraction.OK);
        }
        int gold = game.save.Gold;

        // (2,0) is the bottom row's one cell and the last of its column.
        Select(new Vector2Int(2, 0), SelectorInteraction.OK);
        Assert.Equal(gold + 2, game.save.Gold);
    }

    [Fact]
    public void Monsters_AttackWhenTheirTimerFills()
    {
        var game = GameRun.Boot(config: MonsterLevel);
        HitsAlwaysLand("village01", critical: false);

        GameRun.Run(5f);
        Assert.Equal(game.save.MaxLife, _life);
        GameRun.Run(4f);
        Assert.True(_life < game.save.MaxLife);
    }

    [Fact]
    public void Monsters_WhenTheFrontOneDies_ALivingOneComesToTheFront()
    {
        GameRun.Boot(config: MonsterLevel);
        var box = GameRun.Find<EnemyBoxes>().monsterView;

        // Four lines (the front monster's four lives): rows 0, 1, 4 and 3, which finish no column.
        foreach (var y in new[] { 0, 1, 4, 3 })
        {
            FillRow("village01", y);
        }
        GameRun.Run(0.5f);
        Assert.Equal(1f, box.hpFill1.fillAmount);
        Assert.Contains(0f, new[] { box.hpFill2.fillAmount, box.hpFill3.fillAmount });
    }

    [Fact]
    public void Boss_HitsAreAlwaysCritical()
    {
        var game = GameRun.Boot(config: "level=plain01\n");
        FollowLife();

        // The boss's projectile lands once its flight is over.
        Select(new Vector2Int(0, 0), SelectorInteraction.OK);
        GameRun.Run(1.5f);
        Assert.Equal(game.save.MaxLife - 2 * CVarList.Get().monsterDamage, _life);
    }

    [Fact]
    public void ChestLevel_AlreadyDone_PaysTheSmallerReward()
    {
        var game = GameRun.Boot(config: "level=village02\n", save: GameRun.SaveJson(done: new[] { "village02" }));
        int gold = game.save.Gold;

        LevelSolution.Fill("village02");
        Assert.Equal(gold + Content("village02").chestGoldMin, game.save.Gold);
    }

    [Fact]
    public void ChestLevel_RefusesHeartsAndIce_TakesThunder()
    {
        var game = GameRun.Boot(config: "level=village02\n", save: GameRun.SaveJson(items: new[] { ItemID.Heart, ItemID.Ice, ItemID.Thunder }));

        GameRun.Press(KeyCode.I, KeyCode.Return);
        Assert.True(GameRun.Visible<InventoryView>());
        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.True(GameRun.Visible<InventoryView>());
        GameRun.Press(KeyCode.DownArrow, KeyCode.Return);
        Assert.False(GameRun.Visible<InventoryView>());

        GameRun.Press(KeyCode.X);
        Assert.Equal(new[] { ItemID.Heart, ItemID.Ice }, Items(game));
    }

    [Fact]
    public void Items_CancellingAnAimedItemKeepsIt_ThunderOnACornerStaysInTheGrid()
    {
        var game = GameRun.Boot(config: MonsterLevel, save: GameRun.SaveJson(items: new[] { ItemID.Fire, ItemID.Thunder }));
        var level = game.levelState;

        // The selector takes the cell size; an aimed item shows the item selector instead of the
        // default one.
        var grid = GameRun.Find<SpriteGridView>();
        var selector = grid.GetSelectorView();
        Assert.Equal(grid.GetCellCenter(1, 0).x - grid.GetCellCenter(0, 0).x, selector.defaultSelector.size.x, 3);
        GameRun.Press(KeyCode.I, KeyCode.Return);
        Assert.True(selector.itemSelector.enabled && !selector.defaultSelector.enabled);

        // C cancels the aimed Fire: it stays, the default selector is back, and the next C
        // crosses as usual.
        GameRun.Press(KeyCode.C);
        Assert.True(selector.defaultSelector.enabled && !selector.itemSelector.enabled);
        Assert.Equal(new[] { ItemID.Fire, ItemID.Thunder }, Items(game));
        Assert.Equal(CellStatus.Blank, level.GetStatus(0, 0));
        GameRun.Press(KeyCode.C);
        Assert.Equal(CellStatus.Crossed, level.GetStatus(0, 0));

        // Thunder on the bottom-left corner reveals the 2x2 part of its zone inside the grid.
        GameRun.Press(KeyCode.I, KeyCode.DownArrow, KeyCode.Return, KeyCode.X);
        Assert.Equal(new[] { ItemID.Fire }, Items(game));
        var solution = LevelSolution.Of("village01");
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                var expected = x == 2 || y == 2 ? CellStatus.Blank : solution.IsGoodCell(x, y) ? CellStatus.Filled : CellStatus.CrossedLocked;
                Assert.Equal(expected, level.GetStatus(x, y));
            }
        }
    }

    // Helpers

    /// <summary>The level's data asset, the one the loaded level uses.</summary>
    static LevelContent Content(string level)
    {
        return Resources.Load<LevelContent>("Levels/" + level + "/content");
    }

    /// <summary>Follows the player's life through the game's PlayerLifeChangedEvent.</summary>
    void FollowLife()
    {
        _life = Game.Get().save.MaxLife;
        TORVAVIO.EventDispatcher.global.AddListener<PlayerLifeChangedEvent>(e => _life = e.life);
    }

    /// <summary>
    /// The level's hits never miss, and are all critical or none, so the life a hit takes is known.
    /// </summary>
    void HitsAlwaysLand(string level, bool critical)
    {
        var content = Content(level);
        content.useDefaultHitChances = false;
        content.missChance = 0f;
        content.criticalChance = critical ? 1f : 0f;
        FollowLife();
    }

    static void Select(Vector2Int cell, SelectorInteraction interaction, bool isFirst = true)
    {
        Game.Get().levelState.SelectCell(cell, interaction, isFirst);
    }

    /// <summary>A wrong fill, then the time for the monster's attack to land.</summary>
    static void Error(int x, int y)
    {
        Select(new Vector2Int(x, y), SelectorInteraction.OK);
        GameRun.Run(1f);
    }

    static void FillRow(string level, int y)
    {
        foreach (var cell in LevelSolution.Cells(LevelSolution.Of(level), true).Where(c => c.y == y))
        {
            Select(cell, SelectorInteraction.OK);
        }
    }

    static ItemID[] Items(Game game)
    {
        var inventory = game.save.GetInventoryCopy();
        return Enumerable.Range(0, inventory.ItemCount).Select(inventory.GetAt).ToArray();
    }

    /// <summary>What the counter of the gold a win gains shows.</summary>
    static string GainedGoldText()
    {
        return GameRun.Find<AnimWinEvents>().gainGoldView._gcFreeText.GetComponent<UnityEngine.UI.Text>().text;
    }

    static bool LooseMessageShown()
    {
        var message = GameRun.Find<MessageLooseView>();
        return message != null && message.gameObject.activeInHierarchy;
    }

    /// <summary>The cells the fire hint effects play on, as the start shows them.</summary>
    static List<Vector2Int> FireHints()
    {
        var hints = Player.LevelHud.FireHints(GameRun.Find<SpriteGridView>());
        var cells = new List<Vector2Int>();
        for (int x = 0; x < hints.GetLength(0); x++)
        {
            for (int y = 0; y < hints.GetLength(1); y++)
            {
                if (hints[x, y]) cells.Add(new Vector2Int(x, y));
            }
        }
        return cells;
    }
}
