/*
 * Runs one puzzle level as a game state: it loads level content, biome data and the item database
 * asynchronously, builds the grid and the enemy box (up to three monsters, a boss, or a chest),
 * then drives play each frame. SelectCell, called by the grid selector, fills or crosses cells;
 * each row or column it completes counts as one damage to the front monster at list index 0, and a
 * wrong fill triggers an attack or a chest gold penalty. Monster timers also attack, with
 * FreezeAction toggling grid input and timers together. Expected order: Setup, Load, wait for
 * Loaded, Enter, Update per frame, Exit, Unload.
 */
using TORVAVIO;
using SimpleTween.Private;
using I2.Loc;
using SimpleTween;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Implements the selector, inventory view and drop system callback interfaces itself, so the grid
/// selector, the inventory view and the drop system all call straight back into this state; they
/// are handed `this` in UpdateLoadingState and ShowInventory.
/// </summary>
public class GameStateLevel : GameState, IGridSelectorHandler, IInventoryViewDataSource, IInventoryViewHandler, IDropSystemHandler
{
    /// <summary>
    /// Play is the only state in which Update reads grid, pause, inventory and music input; Won
    /// waits for a confirm input to leave; Lost leaves the level frozen.
    /// </summary>
    enum State
    {
        Play,
        Won,
        Lost
    }

    /// <summary>
    /// Injected fields stay null until View.binder.InjectAll runs in UpdateLoadingState, so nothing
    /// that touches them may run before loading completes.
    /// </summary>
    [Inject] public ViewPause pauseView;
    [Inject] public GameTutorialView tutorialView;

    [Inject] public EnemyBoxes enemyBoxes;
    [Inject] public SpriteGridView gridView;
    [Inject] public PlayerLifeView playerLifeView;
    [Inject] public BackgroundView background;
    [Inject] public AnimWinEvents winAnimView;
    [Inject] public InventoryView inventoryView;
    [Inject] public InventoryFullFeedback inventoryFullFeedback;
    [Inject] public LevelNameView levelNameView;
    [Inject] public GridInputLabels gridInputLabels;
    [Inject] public QuestReminderView questReminderView;
    [Inject] public QuestLoseReminderView questLooseReminderView;

    /// <summary>
    /// True only when a quest exists and its condition is NoItem; UseItem then fails the quest on
    /// any use, and CanItemBeUsed refuses every item.
    /// </summary>
    public bool DoLooseOnItemUse()
    {
        Quest quest = _levelDescription.quest;
        return quest != null && quest.condition == Quest.Condition.NoItem;
    }

    public bool DoLooseBecauseOfTime()
    {
        Quest quest = _levelDescription.quest;
        // Compares the accumulated _gameTimer against timeLimit strictly, e.g. limit 60 with timer
        // 60.01 gives true. Update checks it every frame, and LooseQuest only sets visibility and
        // a flag, so repeating it is harmless.
        return quest != null && quest.condition == Quest.Condition.Timer && _gameTimer > quest.timeLimit;
    }

    /// <summary>
    /// The cast truncates toward zero: limit 60 and timer 12.7 give 47.3, shown as 47; past the
    /// limit, timer 61.5 gives -1.5, shown as -1. Returns 0 when there is no quest.
    /// </summary>
    int GetQuestRemainingTime()
    {
        Quest quest = _levelDescription.quest;
        if (quest != null)
        {
            return (int)(quest.timeLimit - _gameTimer);
        }

        return 0;
    }

    /// <summary>
    /// With the Perfect condition, the first wrong fill in SelectCell fails the quest.
    /// </summary>
    public bool DoLooseOnError()
    {
        Quest quest = _levelDescription.quest;
        return quest != null && quest.condition == Quest.Condition.Perfect;
    }

    /// <summary>
    /// Swaps the two list entries, then tweens each root to the placement of its new index.
    /// Position tweens on both objects are killed first so an unfinished earlier move cannot pull
    /// them elsewhere; the shared tag lets the rotate methods see that a switch is still running.
    /// </summary>
    void SwapMonsters(int index1, int index2)
    {
        MonsterInstance a = _monsters[index1];
        MonsterInstance b = _monsters[index2];

        _monsters[index2] = a;
        _monsters[index1] = b;

        _game.tweener.Kill(a.root.gameObject, Tween.TypeID.Position);
        _game.tweener.Kill(b.root.gameObject, Tween.TypeID.Position);
        _game.tweener.Position(a.root.gameObject, _monsterPlacement[index2].position, MONSTER_SWITCH_DURATION, MONSTER_SWITCH_TWEEN_TAG);
        _game.tweener.Position(b.root.gameObject, _monsterPlacement[index1].position, MONSTER_SWITCH_DURATION, MONSTER_SWITCH_TWEEN_TAG);
    }

    /// <summary>
    /// Moves the last monster to the front, e.g. [A, B, C] becomes [C, A, B], except for the
    /// shortcuts below that only guarantee an alive monster ends up at index 0.
    /// </summary>
    public void RotateMonstersClockwise()
    {
        // No monster on chest. Avoid animation.
        if (_content.IsChest)
            return;

        // Don't rotate while rotation is still in progress
        if (_game.tweener.IsTagActive(MONSTER_SWITCH_TWEEN_TAG))
            return;

        // Pooled list; it is handed back through ListPool.Dispose at the end, and the early
        // returns above happen before it is taken.
        List<int> aliveMonsterIndices = ListPool<int>.Use();
        int aliveMonsters = GetAliveMonsters(aliveMonsterIndices);
        
        // Example: [dead A, dead B, alive C] gives one alive index, 2, so SwapMonsters(0, 2)
        // yields [C, B, A] instead of a full rotation.
        if (aliveMonsters == 1)
        {
            // If at least one monster is left, always make it 
            // the primary one (invert the two monsters).
            // Otherwise, any rotation would cause the attack timers to be reset
            // on both monsters, which is not appropriate at this stage.
            if (_monsters[0].IsDead)
            {
                // The alive monster moves from its index to 0 and the dead front monster takes its
                // old slot.
                SwapMonsters(0, aliveMonsterIndices[0]);
            }
        }
        else if (aliveMonsters == 2 && _monsters[0].IsDead == false)
        {
            // If 2 monsters are alive, a simple switch will do,
            // as long as the primary monster (index 0) is always an alive one.
            SwapMonsters(aliveMonsterIndices[0], aliveMonsterIndices[1]);
        }
        else
        {
            // Perform a full rotation
            int lastMonsterIndex = _monsters.Count - 1;
            // With three monsters all alive, or a dead front monster and two alive, the whole list
            // rotates by one position.
            MonsterInstance lastMonster = _monsters[lastMonsterIndex];
            _monsters.RemoveAt(lastMonsterIndex);
            _monsters.Insert(0, lastMonster);

            // Animate all monster, even de dead ones.
            // No life bar for dead monsters, but the position matters for rendering order.
            for (int i = 0; i < _monsters.Count; i++)
            {
                _game.tweener.Kill(_monsters[i].root.gameObject, Tween.TypeID.Position);
                _game.tweener.Position(_monsters[i].root.gameObject, _monsterPlacement[i].position, MONSTER_SWITCH_DURATION, MONSTER_SWITCH_TWEEN_TAG);
            }     
        }

        ListPool.Dispose(aliveMonsterIndices);
        // Run after the reorder so the new index 0 gets the front scale and colour and each bar
        // slot shows the monster now at that index.
        RefreshMonstersScaleAndColor();
        RefreshMonsterBars();
    }

    /// <summary>
    /// Mirror of the clockwise rotation: the first monster moves to the end, e.g. [A, B, C] becomes
    /// [B, C, A], with the same alive-monster shortcuts.
    /// </summary>
    public void RotateMonstersCounterClockwise()
    {
        // No monster on chest. Avoid animation.
        if (_content.IsChest)
            return;

        // Don't rotate while rotation is still in progress
        if (_game.tweener.IsTagActive(MONSTER_SWITCH_TWEEN_TAG))
            return;

        // Pooled list returned through ListPool.Dispose at the end of the method.
        List<int> aliveMonsterIndices = ListPool<int>.Use();
        int aliveMonsters = GetAliveMonsters(aliveMonsterIndices);

        // Same single-survivor rule as the clockwise rotation: a dead front monster is swapped
        // with the only alive one.
        if (aliveMonsters == 1)
        {
            // If at least one monster is left, always make it 
            // the primary one (invert the two monsters).
            // Otherwise, any rotation would cause the attack timers to be reset
            // on both monsters, which is not appropriate at this stage.
            if (_monsters[0].IsDead)
            {
                // Example: [dead A, alive B, dead C] gives SwapMonsters(0, 1), producing [B, A,
                // C].
                SwapMonsters(0, aliveMonsterIndices[0]);
            }
        }
        else if (aliveMonsters == 2 && _monsters[0].IsDead == false)
        {
            // If 2 monsters are alive, a simple switch will do,
            // as long as the primary monster (index 0) is always an alive one.
            SwapMonsters(aliveMonsterIndices[0], aliveMonsterIndices[1]);
        }
        else
        {
            // Perform a full rotation
            MonsterInstance firstMonster = _monsters[0];
            // Removing index 0 and appending keeps the relative order of the others, so every
            // monster shifts one slot toward the front.
            _monsters.RemoveAt(0);
            _monsters.Add(firstMonster);

            // Animate all monster, even de dead ones.
            // No life bar for dead monsters, but the position matters for rendering order.
            for (int i = 0; i < _monsters.Count; i++)
            {
                // Each monster, dead ones included, is tweened to the placement matching its new
                // index.
                _game.tweener.Kill(_monsters[i].root.gameObject, Tween.TypeID.Position);
                _game.tweener.Position(_monsters[i].root.gameObject, _monsterPlacement[i].position, MONSTER_SWITCH_DURATION, MONSTER_SWITCH_TWEEN_TAG);
            }
        }

        // Scale, colour and bars are refreshed from the new order.
        ListPool.Dispose(aliveMonsterIndices);
        RefreshMonstersScaleAndColor();
        RefreshMonsterBars();
    }

    /// <summary>
    /// Every Animator found under the monster prefabs created by CreateMonster; FreezeMonster sets
    /// their speed.
    /// </summary>
    List<Animator>      _monsterAnimatorList = new List<Animator>();

    /// <summary>
    /// Set by Pause and cleared by Resume; while true Update skips all play logic.
    /// </summary>
    bool                _isPaused;
    /// <summary>
    /// Set by HidePauseMenu; Update consumes it after the play block, so resuming happens in the
    /// next Update call rather than inside the button handler.
    /// </summary>
    bool                _mustResume;
    LoadState           _loadState = LoadState.NotLoaded;

    /// <summary>
    /// Supplied by Setup, and read by Load, so Setup must run first.
    /// </summary>
    GameStateLevelInputs _levelDescription;

    LevelContent        _content;
    ResourceRequest     _levelRequest;
    ResourceRequest     _biomeRequest;
    ResourceRequest     _itemsRequest;

    /// <summary>
    /// Created in UpdateLoadingState once the grid view exists; its Interactable flag is switched
    /// by FreezeAction.
    /// </summary>
    GridSelector_PC     _gridSelector;
    GridData            _gridData;
    /// <summary>
    /// Player-visible state of each cell, indexed [x, y] and sized width by height.
    /// </summary>
    CellStatus[,]       _cellsStatus;
    /// <summary>
    /// Cells lying in any finished row or column; the group checks treat them as known empty when
    /// not filled. Entries are only ever set to true.
    /// </summary>
    bool[,]             _knownCells;

    /// <summary>
    /// Recreated empty on each Enter.
    /// </summary>
    List<int>           _finishedHorizontalLines;
    List<int>           _finishedVerticalLines;
    /// <summary>
    /// Counts completed lines; a chest level is won when it equals _numLineToFind.
    /// </summary>
    int                 _nLineFound;

    /// <summary>
    /// Gates monster attacks and the timer updates in Update; FreezeAction sets it false on freeze
    /// and true on unfreeze.
    /// </summary>
    bool                _isAttackTimerActive;
    
    AudioClip           _currentMusic;

    /// <summary>
    /// Inventory slot of the armed Fire or Thunder item, -1 when none is armed.
    /// </summary>
    int                 _itemInUseIndex = -1;
    int                 _currentLife;
    /// <summary>
    /// Gold lost on the next chest error; starts at 1 on each Enter and grows by one per error up
    /// to chestMaxPenalty.
    /// </summary>
    int                 _chestErrorPenality = 1;

    State               _state = State.Play;
    BiomeData           _biomeData;

    MonsterBoxView      _monsterBox;

    ItemDB              _itemDB;
    /// <summary>
    /// Placeholder until UpdateLoadingState replaces it with a copy of the saved inventory; every
    /// change is written back through _game.save.SetInventory.
    /// </summary>
    InventoryList       _inventory = new InventoryList(0);

    /// <summary>
    /// Set by the Ice item; the next attack is consumed to unfreeze instead of hitting.
    /// </summary>
    bool                _isMonsterFrozen;
    ItemID              _itemInUse = ItemID.None;

    /// <summary>
    /// Seconds of play, counted only after the first grid or item input and only while unpaused and
    /// playing.
    /// </summary>
    float               _gameTimer;

    GameObject          _mainPrefabInstance;

    /// <summary>
    /// Rows and columns that contain at least one good cell and are not yet completed; built by
    /// CacheLinesToComplete, shrunk by CheckFinishedLines, and used by DropItem to pick a line for
    /// a drop.
    /// </summary>
    List<int>           _rowsToComplete = new List<int>();
    List<int>           _columnToComplete = new List<int>();

    LineGroupSolver      _lineGroupSolver = new LineGroupSolver();

    /// <summary>
    /// Registered in Enter and unregistered in Exit; carries rewardGold for the level.
    /// </summary>
    LevelStateModel     _model = new LevelStateModel();

    DropSystem          _dropSystem;
    /// <summary>
    /// Starts the quest timer and is set by SelectCell and UseItem.
    /// </summary>
    bool                _userMadeFirstInput;
    /// <summary>
    /// Number of lines to complete, taken from the grid data; also the total monster life split
    /// across monsters.
    /// </summary>
    int                 _numLineToFind;

    #region Monsters


    /// <summary>
    /// Duration in seconds of each monster swap and front-scale tween.
    /// </summary>
    const float         MONSTER_SWITCH_DURATION     = 0.2f;
    /// <summary>
    /// One tag shared by swap and scale tweens, so IsTagActive blocks a new rotation while any of
    /// them runs.
    /// </summary>
    const int           MONSTER_SWITCH_TWEEN_TAG    = 777;

    /// <summary>
    /// Filled in Enter with a freeze at 0 s and an unfreeze at 0.6 s (selector kept visible);
    /// AttackPlayer runs it after each chest error.
    /// </summary>
    Timeline            _goldLossPause              = new Timeline();

    /// <summary>
    /// Index 0 is the front monster that takes damage first and is refreshed at front scale;
    /// rotation reorders the list.
    /// </summary>
    List<MonsterInstance>   _monsters               = new List<MonsterInstance>();
    /// <summary>
    /// Positions aligned with _monsters indices: after any reorder, monster i is tweened to
    /// _monsterPlacement[i].
    /// </summary>
    List<Transform>         _monsterPlacement       = new List<Transform>();

    #endregion

    /// <summary>
    /// PlayerPrefs key enableLevelMusic defaults to 1, meaning not muted; a stored 0 means muted.
    /// ToggleMuteMusic writes the same key.
    /// </summary>
    public GameStateLevel(Game game) : base(game, "Level")
    {
        // Hot repair. Load runtime setting from storage.
        s_isLevelMusicMuted.value = PlayerPrefs.GetInt("enableLevelMusic", 1) == 0;
    }

    /// <summary>
    /// Hard cast: an argument of another type throws InvalidCastException.
    /// </summary>
    public override void Setup(object arg1)
    {
        _levelDescription = (GameStateLevelInputs)arg1;
    }

    /// <summary>
    /// Starts three asynchronous loads; each completion calls UpdateLoadingState, which builds the
    /// level only when all three are done. The main prefab is instantiated synchronously here so
    /// its views exist before injection.
    /// </summary>
    public override void Load()
    {
        _loadState = LoadState.Loading;

        _levelRequest = Resources.LoadAsync<LevelContent>("Levels/" + _levelDescription.levelName + "/content");
        _levelRequest.completed += UpdateLoadingState;
        
        _biomeRequest = Resources.LoadAsync<BiomeData>("Biomes/" + _levelDescription.biome.ToString());
        _biomeRequest.completed += UpdateLoadingState;
        
        _itemsRequest = Resources.LoadAsync<ItemDB>("Items/ItemDB");
        _itemsRequest.completed += UpdateLoadingState;

        // Activating the Level scene first makes Unity place the prefab instance created next into
        // that scene.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Level"));

        _mainPrefabInstance = LevelPrefabs.Get().InstantiateMainPrefab();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Called once per finished request; its setup only runs once all three requests report isDone.
    /// </summary>
    void UpdateLoadingState(AsyncOperation op)
    {
        if (_levelRequest.isDone && _biomeRequest.isDone && _itemsRequest.isDone)
        {
            // Root objects of the level are shown again after Unload hid them.
            ShowRootGameObjects(true);

            _content = _levelRequest.asset as LevelContent;
            _biomeData = _biomeRequest.asset as BiomeData;
            _itemDB = _itemsRequest.asset as ItemDB;

            // Fills every [Inject] field; the background, grid and enemy views used below depend
            // on it.
            View.binder.InjectAll(this);

            background.spriteRenderer.sprite = _biomeData.background;

            // Grid data parsed from the level design, then used to size the status arrays and
            // build the view.
            _gridData = GridDataLoader.Load(_content.levelDesign);

            // Both arrays are indexed [x, y]; all statuses start at the enum default and all cells
            // as unknown.
            _cellsStatus = new CellStatus[_gridData.width, _gridData.height];
            _knownCells = new bool[_gridData.width, _gridData.height];
            gridView.Generate(_biomeData.style, _gridData);

            _gridSelector = new GridSelector_PC(gridView, this);
            // The selector starts on cell (0, 0) and is made interactable.
            _gridSelector.Select(0, 0);
            _gridSelector.Interactable = true;

            gridView.endAnimation.runtimeAnimatorController = _content.animation;
            // Speed 0 keeps the end animation from advancing.
            gridView.endAnimation.speed = 0.0f;

            _dropSystem = new DropSystem();
            // The drop system gets the biome, this state as handler, and the grid width.
            _dropSystem.Init(_levelDescription.biome, this, _gridData.width);

            // Precomputes the rows and columns that can still be completed, used for damage
            // counting and drop placement.
            CacheLinesToComplete(_gridData, _rowsToComplete, _columnToComplete);

            levelNameView.SetLevelName(_levelDescription.levelName.ToLower());

            // Marked Loaded before the enemy and monster setup that follows.
            _loadState = LoadState.Loaded;

            // Exactly one of monster, boss or chest box is left active; chest levels get no
            // _monsterBox, so the monster setup below is skipped for them.
            if (_content.IsBoss)
            {
                _monsterBox = enemyBoxes.bossView;
                enemyBoxes.monsterView.gameObject.SetActive(false);
                enemyBoxes.bossView.gameObject.SetActive(true);
                enemyBoxes.chestView.gameObject.SetActive(false);
            }
            else if (_content.IsMonster)
            {
                _monsterBox = enemyBoxes.monsterView;
                enemyBoxes.monsterView.gameObject.SetActive(true);
                enemyBoxes.bossView.gameObject.SetActive(false);
                enemyBoxes.chestView.gameObject.SetActive(false);

                int monsterCount = _content.MonsterCount;
                enemyBoxes.monsterView.SetMonsterCount(monsterCount);
            }
            else
            {
                enemyBoxes.monsterView.gameObject.SetActive(false);
                enemyBoxes.bossView.gameObject.SetActive(false);
                enemyBoxes.chestView.gameObject.SetActive(true);

                Sprite soilSprite = _biomeData.chestSoil;
                enemyBoxes.chestView.SetSoilSprite(soilSprite);
            }

            // One entry per line to find; monster lives below are split so that they add up to
            // this count.
            _numLineToFind = _gridData.GetLineToFindCount();

            // Monsters 
            _monsterPlacement.Clear();
            // Two-monster levels use the Bis dummies for the first two slots; the third slot
            // always uses Monster3.
            if (_content.IsMonster)
            {
                if (_content.MonsterCount == 2)
                {
                    _monsterPlacement.Add(DummyPos.Find("Monster1Bis"));
                    _monsterPlacement.Add(DummyPos.Find("Monster2Bis"));
                }
                else
                {
                    _monsterPlacement.Add(DummyPos.Find("Monster1"));
                    _monsterPlacement.Add(DummyPos.Find("Monster2"));
                }
                _monsterPlacement.Add(DummyPos.Find("Monster3"));
            }

            _monsters.Clear();
            _monsterAnimatorList.Clear();
            if (_monsterBox != null)
            {
                // Each monster gets 1 life plus a share of the remaining lines proportional to its
                // weight, truncated. Example: 10 lines, two monsters weighted 3 and 1: remaining
                // 8, total weight 4, lives 1+6=7 and 1+2=3, nothing left over.
                int remainingLife = _numLineToFind - _content.MonsterCount;
                int unassignedLife = _numLineToFind;
                int lifeWeigth = _content.monsterLifeWeigth;
                // Weights of the second and third monsters only count when the level has that many
                // monsters.
                if (_content.MonsterCount > 1)
                    lifeWeigth += _content.monsterLifeWeigth2;
                if (_content.MonsterCount > 2)
                    lifeWeigth += _content.monsterLifeWeigth3;

                // Monster:

                if (_content.monsterPrefab != null)
                {
                    if (_content.IsMonster)
                    {
                        // Only plain monster levels move the root to the placement dummy; boss
                        // boxes keep their own layout.
                        _monsterBox.GetMonsterRoot(0).position = _monsterPlacement[0].position;
                    }
                    // Creates the first monster under pivot 0 and wires the slot 0 attack
                    // animation callbacks.
                    GameObject monster = CreateMonster(_content.monsterPrefab, _monsterBox.GetMonsterPivot(0), 0);

                    int monsterLife = 1;
                    // Float division avoids integer truncation of the ratio; only the final
                    // product is truncated, e.g. weight 1 of 3 with 7 remaining gives 2.33, kept
                    // as 2.
                    int monsterRest = (int)((_content.monsterLifeWeigth * 1.0f) / (lifeWeigth * 1.0f) * remainingLife);
                    monsterLife += monsterRest;
                    // Tracks how much of _numLineToFind is still unassigned after truncation.
                    unassignedLife -= monsterLife;

                    _monsters.Add(new MonsterInstance(_monsterBox.GetMonsterRoot(0),
                                                      monster.transform,
                                                      _monsterBox.GetMonsterLootDummy(0, _content.MonsterCount),
                                                      monsterLife,
                                                      _content.attackTimer,
                                                      _monsterBox.animAttack));
                }

                // Monster 2:

                if (_content.monsterPrefab2 != null)
                {
                    if (_content.IsMonster)
                    {
                        _monsterBox.GetMonsterRoot(1).position = _monsterPlacement[1].position;
                    }
                    GameObject monster2 = CreateMonster(_content.monsterPrefab2, _monsterBox.GetMonsterPivot(1), 1);

                    int monsterLife = 1;
                    // Same split for the second monster using its own weight.
                    int monsterRest = (int)((_content.monsterLifeWeigth2 * 1.0f) / (lifeWeigth * 1.0f) * remainingLife);
                    monsterLife += monsterRest;
                    unassignedLife -= monsterLife;

                    _monsters.Add(new MonsterInstance(_monsterBox.GetMonsterRoot(1),
                                                      monster2.transform,
                                                      _monsterBox.GetMonsterLootDummy(1, _content.MonsterCount),
                                                      monsterLife,
                                                      _content.attackTimer2,
                                                      _monsterBox.animAttack2));
                }

                // Monster 3:

                if (_content.monsterPrefab3 != null)
                {
                    if (_content.IsMonster)
                    {
                        _monsterBox.GetMonsterRoot(2).position = _monsterPlacement[2].position;
                    }
                    GameObject monster3 = CreateMonster(_content.monsterPrefab3, _monsterBox.GetMonsterPivot(2), 2);

                    int monsterLife = 1;
                    // Same split for the third monster; e.g. three equal weights with 10 lines
                    // give 3 each and leave 1 unassigned.
                    int monsterRest = (int)((_content.monsterLifeWeigth3 * 1.0f) / (lifeWeigth * 1.0f) * remainingLife);
                    monsterLife += monsterRest;
                    unassignedLife -= monsterLife;

                    _monsters.Add(new MonsterInstance(_monsterBox.GetMonsterRoot(2),
                                                      monster3.transform,
                                                      _monsterBox.GetMonsterLootDummy(2, _content.MonsterCount),
                                                      monsterLife,
                                                      _content.attackTimer3,
                                                      _monsterBox.animAttack3));
                }

                // The truncation leftover goes to the front monster, so with equal weights and 10
                // lines the lives become 4, 3, 3; currentLife is set again to match the raised
                // maxLife.
                _monsters[0].maxLife += unassignedLife;
                _monsters[0].currentLife = _monsters[0].maxLife;

                // Applies front and back visuals and fills the bars once the monster list is
                // complete.
                RefreshMonstersScaleAndColor();
                RefreshMonsterBars();
            }

            // A copy, so changes are only persisted through SetInventory.
            _inventory = _game.save.GetInventoryCopy();

            // The full-inventory marker is shown when the inventory is already full.
            inventoryFullFeedback.gameObject.SetActive(_inventory.IsFull);
        }
    }

    /// <summary>
    /// Applies front or back visuals by list index: index 0 is tweened to fontMonsterScale when
    /// there are several monsters, or to 1 when alone, and its images go white; others snap to
    /// backgroundMonstersScale and take backgroundMonstersColor.
    /// </summary>
    private void RefreshMonstersScaleAndColor()
    {
        for (int i = 0; i < _monsters.Count; i++)
        {
            // The parent of the prefab instance is the pivot passed to CreateMonster, so scale and
            // colour apply to the whole monster.
            Transform monsterRoot = _monsters[i].prefabRoot.parent;

            CVarList cvarList = CVarList.Get();

            // Front monster

            if (i == 0)
            {
                _game.tweener.Kill(monsterRoot.gameObject, Tween.TypeID.Scale);
                if (_content.MonsterCount > 1)
                    _game.tweener.Scale(monsterRoot.gameObject, cvarList.fontMonsterScale, MONSTER_SWITCH_DURATION, MONSTER_SWITCH_TWEEN_TAG);
                else
                    _game.tweener.Scale(monsterRoot.gameObject, 1.0f, MONSTER_SWITCH_DURATION, MONSTER_SWITCH_TWEEN_TAG);

                List<UnityEngine.UI.Image> imgList = ListPool<UnityEngine.UI.Image>.Use();
                monsterRoot.GetComponentsInChildren<UnityEngine.UI.Image>(imgList);
                foreach (UnityEngine.UI.Image img in imgList)
                {
                    Color newColor = Color.white;
                    // Keeping the lower alpha stops a recolour from making a faded image visible
                    // again: an image tweened to alpha 0 on death stays at 0 even though white has
                    // alpha 1.
                    float alpha = Mathf.Min(img.color.a, newColor.a);
                    newColor = new Color(newColor.r, newColor.g, newColor.b, alpha);

                    img.color = newColor;
                }
                ListPool.Dispose(imgList);
            }

            // Back monsters

            else
            {
                // Back monsters snap to their scale without a tween.
                monsterRoot.localScale = cvarList.backgroundMonstersScale * Vector3.one;

                List<UnityEngine.UI.Image> imgList = ListPool<UnityEngine.UI.Image>.Use();
                monsterRoot.GetComponentsInChildren<UnityEngine.UI.Image>(imgList);
                foreach (UnityEngine.UI.Image img in imgList)
                {
                    Color newColor = cvarList.backgroundMonstersColor;
                    // Same alpha rule for back monsters, e.g. a dead monster at alpha 0 stays
                    // hidden when tinted.
                    float alpha = Mathf.Min(img.color.a, newColor.a);
                    newColor = new Color(newColor.r, newColor.g, newColor.b, alpha);

                    img.color = newColor;
                }
                ListPool.Dispose(imgList);
            }
        }
    }

    /// <summary>
    /// Bar slot i shows the monster currently at list index i, so bars follow rotation; the loop
    /// runs over the level's MonsterCount.
    /// </summary>
    private void RefreshMonsterBars()
    {
        int count = _content.MonsterCount;
        for (int i = 0; i < count; i++)
        {
            MonsterInstance monster = _monsters[i];
            _monsterBox.RefreshMonsterBar(i, monster.LifeRatio, monster.AttackRatio);
        }
    }

    /// <summary>
    /// Binds the attack animation callbacks of the given slot (1 and 2 use animAttack2 and
    /// animAttack3, anything else animAttack) to OnAttackAnimTouched and OnAttackAnimFinished, then
    /// instantiates the prefab under the pivot.
    /// </summary>
    GameObject CreateMonster(GameObject prefab, Transform parent, int monsterIndex)
    {
        switch (monsterIndex)
        {
            case 1:
                {
                    _monsterBox.animAttack2.onAttackContact = OnAttackAnimTouched;
                    _monsterBox.animAttack2.onFinished = OnAttackAnimFinished;
                }
                break;
            case 2:
                {
                    _monsterBox.animAttack3.onAttackContact = OnAttackAnimTouched;
                    _monsterBox.animAttack3.onFinished = OnAttackAnimFinished;
                }
                break;
            default:
                {
                    _monsterBox.animAttack.onAttackContact = OnAttackAnimTouched;
                    _monsterBox.animAttack.onFinished = OnAttackAnimFinished;
                }
                break;
        }

        GameObject instance = Object.Instantiate(prefab, parent);

        // Center on parent
        RectTransform rectTransform = instance.GetComponent<RectTransform>();
        // A RectTransform is added when the prefab lacks one, so the zeroed anchoredPosition
        // centres the instance on its parent.
        if (rectTransform == null)
        {
            rectTransform = instance.AddComponent<RectTransform>();
        }

        if (rectTransform != null)
        {
            rectTransform.anchoredPosition = Vector3.zero;
        }
        else
        {
            Debug.LogError("Missing RectTransform in monster prefab. Not an UI.Image?");
        }

        // Find Animator
        List<Animator> components = ListPool<Animator>.Use();
        instance.GetComponentsInChildren<Animator>(components);
        // Every Animator under the instance is added to the list FreezeMonster later pauses.
        _monsterAnimatorList.AddRange(components);

        if (components.Count == 0)
        {
            Debug.LogError("Missing Animator in monster prefab.");
        }
        
        ListPool.Dispose(components);

        return instance;
    }

    /// <summary>
    /// Collects, without duplicates, each row index and column index that holds at least one good
    /// cell. Example: good cells (0, 2) and (1, 2) give rows [2] and columns [0, 1]; lines with no
    /// good cell never count as completed.
    /// </summary>
    void CacheLinesToComplete(GridData gridData, List<int> linesToCompleteHorizontal, List<int> linesToCompleteVertical)
    {
        linesToCompleteHorizontal.Clear();
        linesToCompleteVertical.Clear();

        for (int x = 0; x < gridData.width; x++)
        {
            for (int y = 0; y < gridData.height; y++)
            {
                if (gridData.IsGoodCell(x, y))
                {
                    if (linesToCompleteHorizontal.Contains(y) == false)
                    {
                        linesToCompleteHorizontal.Add(y);
                    }

                    if (linesToCompleteVertical.Contains(x) == false)
                    {
                        linesToCompleteVertical.Add(x);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports NotLoaded, Loading or Loaded, the last set only once all three requests have
    /// finished.
    /// </summary>
    public override LoadState GetLoadState()
    {
        return _loadState;
    }

    /// <summary>
    /// Drops references to loaded assets, resets the win animation and pause view, destroys the
    /// main prefab instance and hides the level roots before unloading unused assets.
    /// </summary>
    public override void Unload()
    {
        _content = null;
        _biomeData = null;
        _itemDB = null;
        _loadState = LoadState.NotLoaded;

        winAnimView.winAnim.Play("Wait");
        pauseView.SetVisible(false);

        Object.Destroy(_mainPrefabInstance);
        _mainPrefabInstance = null;

        ShowRootGameObjects(false);

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Resets per-attempt state, sets up the quest, life, gold, music and reward, and registers
    /// listeners that Exit removes.
    /// </summary>
    public override void Enter()
    { 
        _chestErrorPenality = 1;

        MusicManager.Get().UseDefaultMusicMix(false);

        // Pairs with UnregisterUnique in Exit.
        Game.models.RegisterUnique(_model);

        Save save = Game.Get().save;

        // A fresh attempt clears any quest failure recorded earlier.
        Game.models.Find<QuestStateModel>().hasFailed = false;

        _isMonsterFrozen = false;
        _itemInUse = ItemID.None;
        _itemInUseIndex = -1;
        _gameTimer = 0.0f;

        bool isQuest = _levelDescription.quest != null;
        questReminderView.SetVisible(isQuest);
        if (isQuest)
        {
            string conditionText = _levelDescription.quest.ConditionText;
            bool isTimer = _levelDescription.quest.condition == Quest.Condition.Timer;

            // The timer view only receives a remaining time when the quest condition is Timer.
            questReminderView.Setup(conditionText, isTimer);
            questLooseReminderView.SetText(conditionText);

            if (isTimer)
            {
                questReminderView.SetRemainingTime(GetQuestRemainingTime());
            }
        }

        // Attack
        
        _isAttackTimerActive = _content.HasAttackTimer;

        // A zero delta refreshes each monster's bar without advancing its timer.
        UpdateMonsterAttackTimers(0.0f);

        // Player life

        int maxLife = _game.save.MaxLife;
        playerLifeView.lifeBar.SetMaxLife(maxLife);
        // The player starts every attempt at full life.
        playerLifeView.lifeBar.SetLife(maxLife);
        
        // Gold
        playerLifeView.SetGold(save.Gold);
        if (_content.IsChest)
        {
            // Chest levels show gold in place of the life bar.
            playerLifeView.ShowGoldInsteadOfLife();
        }

        // Pause / Tutorial       

        pauseView.SetVisible(false);
        tutorialView.SetVisible(false);
        // The tutorial view is shown as a child of the pause view.
        tutorialView.SetParent(pauseView);

        // Inventory
        inventoryView.onSetVisible.AddListener(OnInventoryVisible);

        // Each global listener added here has a matching RemoveListener in Exit; OnButtonEvent is
        // overloaded for MenuButtonEvent and ButtonEvent.
        TORVAVIO.EventDispatcher.@global.AddListener<MenuButtonEvent>(OnButtonEvent);
        TORVAVIO.EventDispatcher.@global.AddListener<GiveItemEvent>(OnGiveItem);

        TORVAVIO.EventDispatcher.@global.AddListener<BossAttackFinishedEvent>(OnBossAttackFinished);
        TORVAVIO.EventDispatcher.@global.AddListener<BossSpecialAttackFinishedEvent>(OnBossSpecialAttackFinished);

        TORVAVIO.EventDispatcher.@global.AddListener<GiveCoinEvent>(LootCoin);

        TORVAVIO.EventDispatcher.@global.AddListener<ButtonEvent>(OnButtonEvent);

        // Fresh lists and counter for this attempt.
        _finishedHorizontalLines = new List<int>();
        _finishedVerticalLines = new List<int>();

        _nLineFound = 0;

        _currentLife = maxLife;

        // Music
        if (_content.IsBoss)
        {
            // Boss levels use the boss music; others use the biome's level music.
            _currentMusic = _game.musics.boss;
        }
        else
        {
            _currentMusic = _game.musics.FindLevelMusic(_levelDescription.biome);
        }

        MusicManager musicManager = MusicManager.Get();
        musicManager.PlayMusic(_currentMusic);
        // The mute setting is reapplied after starting the music.
        musicManager.MuteMusic(s_isLevelMusicMuted.value);

        _isPaused = false;
        // Clears a zero timeScale left by a pause.
        Time.timeScale = 1.0f;

        // Unfreezes grid input and shows the selector so play starts interactive.
        FreezeAction(false, false);

        _state = State.Play;
        winAnimView.winAnim.Play("Wait");

        // The win view is told whether this is a chest level.
        winAnimView.isChest = _content.IsChest;

        if (_content.IsChest)
        {
            // A chest replayed after being done gives chestGoldMin, a first clear gives
            // chestGoldMax; Win adds this gold only on chest levels.
            if (_levelDescription.isAlreadyDone)
            {
                _model.rewardGold = _content.chestGoldMin;
            }
            else
            {
                _model.rewardGold = _content.chestGoldMax;
            }
        }
        else
        {
            // Other levels record one gold per line to find.
            _model.rewardGold = _numLineToFind;
        }

        AnalyticsEvents.LevelStart(_levelDescription.levelIndex);

        _userMadeFirstInput = false;

        // Fills the chest error pause timeline; it is run from AttackPlayer after a gold penalty.
        _goldLossPause.Call<bool, bool>(0.0f, FreezeAction, true, true);
        _goldLossPause.Call<bool, bool>(0.6f, FreezeAction, false, true);
    }

    /// <summary>
    /// Unregisters every IView under the main prefab, inactive ones included, removes the listeners
    /// registered in Enter, stops music, restores timeScale and writes the save.
    /// </summary>
    public override void Exit()
    {
        List<IView> views = ListPool<IView>.Use();
        // The true argument includes inactive children.
        _mainPrefabInstance.GetComponentsInChildren<IView>(true, views);
        foreach (IView v in views)
        {
            v.Unregister();
        }
        ListPool.Dispose(views);

        Game.models.UnregisterUnique(_model);

        TORVAVIO.EventDispatcher.@global.RemoveListener<BossAttackFinishedEvent>(OnBossAttackFinished);
        TORVAVIO.EventDispatcher.@global.RemoveListener<BossSpecialAttackFinishedEvent>(OnBossSpecialAttackFinished);
        TORVAVIO.EventDispatcher.@global.RemoveListener<MenuButtonEvent>(OnButtonEvent);
        TORVAVIO.EventDispatcher.@global.RemoveListener<GiveItemEvent>(OnGiveItem);
        TORVAVIO.EventDispatcher.@global.RemoveListener<GiveCoinEvent>(LootCoin);

        TORVAVIO.EventDispatcher.@global.RemoveListener<ButtonEvent>(OnButtonEvent);

        inventoryView.onSetVisible.RemoveListener(OnInventoryVisible);

        MusicManager.Get().StopMusic();
        Time.timeScale = 1.0f;

        // Hot repair. Unmute for next scene.
        MusicManager.Get().MuteMusic(false);

        // Persists gold, inventory and level progress changed during the level.
        Game.Get().save.Write();
    }

    /// <summary>
    /// Example with chestMaxPenalty 3: successive chest errors cost 1, 2, 3, 3, and so on.
    /// </summary>
    void IncreaseChestPenalty()
    {
        int maxPenalty = CVarList.Get().chestMaxPenalty;
        _chestErrorPenality++;
        _chestErrorPenality = Mathf.Min(_chestErrorPenality, maxPenalty);
    }

    /// <summary>
    /// String-identified rotate buttons act only while playing on a non-chest level.
    /// </summary>
    private void OnButtonEvent(ButtonEvent e)
    {
        if (_state == State.Play && !_content.IsChest)
        {
            if (e.id.Equals("ROTATE_MONSTER_CLOCKWISE"))
            {
                RotateMonstersClockwise();
                return;
            }

            if (e.id.Equals("ROTATE_MONSTER_COUNTERCLOCKWISE"))
            {
                RotateMonstersCounterClockwise();
            }
        }
    }

    /// <summary>
    /// The item is added and saved at once; the full marker is updated for the new count.
    /// </summary>
    void OnGiveItem(GiveItemEvent e)
    {
        _inventory.Add(e.itemID);
        _game.save.SetInventory(_inventory);

        inventoryFullFeedback.gameObject.SetActive(_inventory.IsFull);

        AudioEventManager.Get().Play("LOOT_ITEM");
    }

    /// <summary>
    /// A boss projectile ends by applying damage and unfreezing, just as a monster attack animation
    /// does through its callbacks.
    /// </summary>
    private void OnBossAttackFinished(BossAttackFinishedEvent e)
    {
        OnAttackAnimTouched();
        OnAttackAnimFinished(null);
    }

    /// <summary>
    /// Set by AttackPlayer before the special attack is shot, read when its finished event arrives.
    /// </summary>
    Vector2Int _specialAttackTargetCell;

    /// <summary>
    /// Spawns the special attack FX at the target cell, then works on the 3x3 area around it.
    /// </summary>
    private void OnBossSpecialAttackFinished(BossSpecialAttackFinishedEvent e)
    {
        Vector2 pos = gridView.GetCellCenter(_specialAttackTargetCell.x, _specialAttackTargetCell.y);
        FxManager.Get().Spawn(FxID.BossSpecial, pos);

        // In the 3x3 zone around the target cell:
        //   - regular crosses => become blank
        //   - permanent crosses => stay crossed

        for (int x = _specialAttackTargetCell.x - 1; x <= _specialAttackTargetCell.x + 1; x++)
        {
            for (int y = _specialAttackTargetCell.y - 1; y <= _specialAttackTargetCell.y + 1; y++)
            {
                // Neighbours outside the grid are skipped; any cell in the area whose status is
                // Crossed or CrossedLocked is set to Blank in both view and state.
                if (TORVAVIO.IndexUtils.IsInside(x, 0, _gridData.width - 1) && TORVAVIO.IndexUtils.IsInside(y, 0, _gridData.height - 1))
                {
                    if (_cellsStatus[x, y] == CellStatus.Crossed || _cellsStatus[x, y] == CellStatus.CrossedLocked)
                    {
                        gridView.RevealCell(x, y, CellStatus.Blank);
                        _cellsStatus[x, y] = CellStatus.Blank;
                    }
                }
            }
        }

        // Unfreezes play once the special attack has been resolved.
        OnAttackAnimFinished(null);
    }

    /// <summary>
    /// Advances every monster's attack timer, dead ones included, by the same delta.
    /// </summary>
    private void UpdateMonsterAttackTimers(float dt)
    {
        for (int i = 0; i < _monsters.Count; i++)
        {
            IncrementAttackTimer(i, dt);
        }
    }

    /// <summary>
    /// Advances one monster's timer; a negative delta, as passed by DamageMonster, pushes the next
    /// attack back. An attack fires only while timers are active, and the timer is reset afterward.
    /// </summary>
    private void IncrementAttackTimer(int monsterIndex, float dt)
    {
        MonsterInstance monster = _monsters[monsterIndex];

        monster.Update(dt);

        if (monster.ShouldAttack() && _isAttackTimerActive)
        {
            AttackPlayer(monsterIndex, true);
            monster.ResetAttack();
        }

        // The bar is refreshed even when no attack happened.
        _monsterBox.RefreshMonsterBar(monsterIndex, monster.LifeRatio, monster.AttackRatio);
    }

    /// <summary>
    /// Zero timeScale stops scaled game time; grid input labels are hidden while paused.
    /// </summary>
    void Pause()
    {
        _isPaused = true;
        Time.timeScale = 0.0f;
        gridInputLabels.SetVisible(false);
    }

    /// <summary>
    /// Restores normal time and the grid input labels.
    /// </summary>
    void Resume()
    {
        _isPaused = false;
        Time.timeScale = 1.0f;
        gridInputLabels.SetVisible(true);
    }

    /// <summary>
    /// Fails the quest without ending the level: the reminder is swapped for the failure reminder
    /// and the shared quest model records the failure.
    /// </summary>
    void LooseQuest()
    {
        questReminderView.SetVisible(false);
        questLooseReminderView.SetVisible(true);
        Game.models.Find<QuestStateModel>().hasFailed = true;
    }

    /// <summary>
    /// Per frame: while playing and unpaused it advances the quest timer, monster timers and
    /// rotation input, the grid selector, pause or inventory input and drops; then it applies a
    /// pending resume, handles music input, and after a win waits for confirmation.
    /// </summary>
    public override void Update(float dt)
    {
        if (_isPaused == false && _state == State.Play)
        {
            // The quest timer only runs once the player has acted on the grid or used an item.
            if (_userMadeFirstInput)
            {
                _gameTimer += dt;
            }

            if (_levelDescription.quest != null && _levelDescription.quest.condition == Quest.Condition.Timer)
            {
                questReminderView.SetRemainingTime(GetQuestRemainingTime());
            }
            
            // Re-evaluated every frame once past the limit.
            if (DoLooseBecauseOfTime())
            {
                LooseQuest();
            }

            // Monster timers and rotation input run only while attack timers are active, so both
            // stop during attack animations and other freezes.
            if (_isAttackTimerActive)
            {
                UpdateMonsterAttackTimers(dt);
                RefreshMonsterBars();

                if (_game.inputs.GetActionStart(InputAction.SELECT_NEXT_ENEMY))
                {
                    RotateMonstersClockwise();
                }
                else
                if (_game.inputs.GetActionStart(InputAction.SELECT_PREVIOUS_ENEMY))
                {
                    RotateMonstersCounterClockwise();
                }
            }

            // The selector reads input itself and calls back into SelectCell.
            _gridSelector.Update();

            // Pause and inventory open only when neither view is already showing.
            if (!inventoryView.IsVisible && !pauseView.IsVisible)
            {
                if (_game.inputs.GetActionStart(InputAction.PAUSE))
                {
                    ShowPauseMenu();
                }
                else
                if (_game.inputs.GetActionStart(InputAction.INVENTORY))
                {
                    ShowInventory();
                }
            }

            // The second argument tells the drop system whether the inventory has room; expired
            // drops are removed right after.
            _dropSystem.Update(dt, !_inventory.IsFull);
            CleanDrops();
        }

        // Applied after the play block, so the frame in which the pause menu closed still ran
        // nothing from it.
        if (_mustResume)
        {
            _mustResume = false;
            Resume();
        }

        if (!_isPaused && _state == State.Play)
        {
            bool specialLeft = _game.inputs.GetActionStart(InputAction.NEXT_MUSIC);
            bool specialMute = _game.inputs.GetActionStart(InputAction.TOGGLE_MUSIC);

            // Left and right triggers on the concrete input manager also act as next-music and
            // mute-toggle.
            var inputImpl = (_game.inputs as TORVAVIO.InputManager<InputAction>);
            specialLeft |= inputImpl.GetLeftTriggerPressed();
            specialMute |= inputImpl.GetRightTriggerPressed();

            if (specialLeft)
            {
                PlayNextMusic();
            }
            else
            if (specialMute)
            {
                ToggleMuteMusic();
            }
        }

        // After a win, OK or a touch leaves the level once the win animation allows it.
        if (_state == State.Won) 
        {
            if (winAnimView.allowContinue)
            {
                if (_game.inputs.GetActionStart(InputAction.UI_OK) || _game.inputs.GetTouchDown())
                {
                    LeveComplete();
                }
            }
        }
    }

    /// <summary>
    /// Pauses time before showing the menu.
    /// </summary>
    void ShowPauseMenu()
    {
        Pause();
        pauseView.SetVisible(true);
    }

    /// <summary>
    /// The resume itself is deferred to the next Update through _mustResume.
    /// </summary>
    void HidePauseMenu()
    {
        _mustResume = true;
        pauseView.SetVisible(false);
    }

    /// <summary>
    /// Pause and inventory buttons always act; the remaining menu buttons act only while the pause
    /// view is interactable. Leaving via map or quit marks the quest failed, and quit also clears
    /// the current quest.
    /// </summary>
    private void OnButtonEvent(MenuButtonEvent e)
    {
        if (e.id == ButtonID.PAUSE)
        {
            ShowPauseMenu();
        }
        else
        if (e.id == ButtonID.INVENTORY)
        {
            ShowInventory();
        }

        if (pauseView.IsInteractable)
        {
            if (e.id == ButtonID.RESUME)
            {
                HidePauseMenu();
            }
            else
            if (e.id == ButtonID.RETRY)
            {
                // Retry plays the level state again.
                _game.states.Play(Game.StateID.LEVEL);
            }
            else
            if (e.id == ButtonID.TUTORIAL)
            {
                tutorialView.SetVisible(true);
            }
            else
            if (e.id == ButtonID.BACK_TO_MAP)
            {
                Game.models.Find<QuestStateModel>().hasFailed = true;
                _game.states.Play(Game.StateID.MAP);
            }
            else
            if (e.id == ButtonID.QUIT)
            {
                Game.models.Find<QuestStateModel>().hasFailed = true;
                Game.models.Find<QuestStateModel>().currentQuest = null;
                _game.states.Play(Game.StateID.TITLE);
            }
        }
        
        // Music buttons work regardless of the pause view state.
        if (e.id == ButtonID.NEXT_MUSIC)
        {
            PlayNextMusic();
            return;
        }
        else
        if (e.id == ButtonID.TOGGLE_MUTE_MUSIC)
        {
            ToggleMuteMusic();
            return;
        }

    }

    void PlayNextMusic()
    {
        // Cycles to the music that follows the current one.
        _currentMusic = _game.musics.GetNextMusic(_currentMusic);
        MusicManager.Get().PlayMusic(_currentMusic);
    }

    /// <summary>
    /// Flips the shared mute flag and stores its inverse under enableLevelMusic: muted writes 0,
    /// unmuted writes 1.
    /// </summary>
    void ToggleMuteMusic()
    {
        s_isLevelMusicMuted.value = !s_isLevelMusicMuted.value;
        PlayerPrefs.SetInt("enableLevelMusic", s_isLevelMusicMuted.value ? 0 : 1);

        MusicManager.Get().MuteMusic(s_isLevelMusicMuted.value);
    }

    /// <summary>
    /// The last level leads to the ending, any other back to the map.
    /// </summary>
    void LeveComplete()
    {
        if (_levelDescription.isLastLevel)
        {
            _game.states.Play(Game.StateID.ENDING);
        }
        else
        {
            _game.states.Play(Game.StateID.MAP);
        }
    }

    void LevelFailed()
    {
        _game.states.Play(Game.StateID.MAP);
    }

    /// <summary>
    /// A frozen monster spends this attack to unfreeze instead. Otherwise bosses freeze play and
    /// shoot a projectile or special attack, monsters freeze play and play their attack animation,
    /// and chests take gold with no animation.
    /// </summary>
    void AttackPlayer(int monsterIndex, bool fromTimer = false)
    {
        if (_isMonsterFrozen)
        {
            FreezeMonster(false);
            return;
        }

        if (_content.IsBoss)
        {
            FreezeAction(true, true);

            CVarList cvarList = CVarList.Get();
            // Only timer-driven attacks may try the special; a wrong fill calls AttackPlayer(0)
            // with fromTimer false.
            bool attemptBossSpecial = fromTimer && Random.Range(0.0f, 1.0f) <= cvarList.bossSpecialAttackChance;
            bool bossSpecialAttempted = false;

            // Targets are cells the player has crossed, locked or not.
            if (attemptBossSpecial)
            {
                List<Vector2Int> validTargetList = ListPool<Vector2Int>.Use();
                
                for(int x = 0; x < _gridData.width; x++)
                {
                    for (int y = 0; y < _gridData.height; y++)
                    {
                        CellStatus status = _cellsStatus[x, y];
                        if (status == CellStatus.Crossed || status == CellStatus.CrossedLocked)
                        {
                            validTargetList.Add(new Vector2Int(x, y));
                        }
                    }
                }

                // With no crossed cell on the grid the special is abandoned and a normal
                // projectile is shot.
                if (validTargetList.Count > 0)
                {
                    _specialAttackTargetCell = validTargetList[Random.Range(0, validTargetList.Count)];
                    Vector2 targetPos = gridView.GetCellCenter(_specialAttackTargetCell.x, _specialAttackTargetCell.y);
                    _monsterBox.ShootSpecialAttack(targetPos);
                    bossSpecialAttempted = true;
                }

                ListPool.Dispose(validTargetList);
            }

            if (!bossSpecialAttempted)
            {
                _monsterBox.ShootProjectile();
            }
        }
        else
        {
            if (_content.IsMonster)
            {
                FreezeAction(true, true);

                // The animation's callbacks, bound in CreateMonster, apply damage on contact and
                // unfreeze when finished.
                _monsters[monsterIndex].monsterAttack.Play();
            }
            else
            if (_content.IsChest)
            {
                int penality = _chestErrorPenality;

                // Gold never goes below 0: with 2 gold and penalty 3 the player ends at 0, while
                // the event still reports 3.
                _game.save.Gold = Mathf.Max(0, _game.save.Gold - penality);

                playerLifeView.SetGold(_game.save.Gold);

                // Runs the timeline built in Enter: freeze now, unfreeze after 0.6 s.
                Game.Get().taskRunner.Run(_goldLossPause);

                TORVAVIO.EventDispatcher.@global.Send(new EventGoldLost(_game.save.Gold, penality));

                FxManager fxMan = FxManager.Get();
                Vector3 fxPos = DummyPos.FindWorldPos("CoinLoss");
                TMP_Text tmpText = fxMan.Spawn(FxID.CoinLoss, fxPos).GetComponentInChildren<TMP_Text>();
                // The FX text shows the loss as a negative number, e.g. -2.
                if (tmpText != null)
                    tmpText.SetText((-penality).ToString());

                // The next chest error costs one more, up to the maximum.
                IncreaseChestPenalty();
            }
        }

    }

    /// <summary>
    /// Freezing disables the grid, the selector and attack timers and blocks the selector, hiding
    /// its view unless showSelector is true; unfreezing restores all of them and always shows the
    /// selector, whatever showSelector is.
    /// </summary>
    void FreezeAction(bool freeze, bool showSelector = false)
    {
        if (freeze)
        {
            if (!showSelector)
            {
                gridView.GetSelectorView().Hide();
            }

            gridView.SetInteractable(false);
            _gridSelector.Interactable = false;
            _isAttackTimerActive = false;
            gridView.SetSelectorBlocked(true);
        }
        else
        {
            gridView.SetInteractable(true);
            _gridSelector.Interactable = true;
            _isAttackTimerActive = true;
            gridView.SetSelectorBlocked(false);

            gridView.GetSelectorView().Show();
        }
    }

    /// <summary>
    /// Miss and critical are rolled separately, the second only when the first fails. Example:
    /// MissChance 0.2 and CriticalChance 0.1 give 20% miss, 0.8 times 0.1 = 8% critical and 72%
    /// normal hit.
    /// </summary>
    void OnAttackAnimTouched()
    {
        // Separate rolls to avoid being miscategorized by the variable chances.
        bool isMiss = Random.Range(0.0f, 1.0f) < _content.MissChance;
        bool isCritical = !isMiss && Random.Range(0.0f, 1.0f) < _content.CriticalChance;

        // Compute damage
        PlayerHitEvent.Feedback feedback = PlayerHitEvent.Feedback.Hit;
        // A miss deals 0, a critical double the base damage.
        int damage = CVarList.Get().monsterDamage;
        if (isMiss)
        {
            damage = 0;
            feedback = PlayerHitEvent.Feedback.Miss;
        }
        else if (isCritical)
        {
            damage *= 2;
            feedback = PlayerHitEvent.Feedback.Critical;
        }

        // SetPlayerLife clamps and triggers the loss at 0.
        SetPlayerLife(_currentLife - damage);

        TORVAVIO.EventDispatcher.@global.Send(new PlayerHitEvent(feedback));
    }

    /// <summary>
    /// Clamps to 0..MaxLife and acts only on a change: life 1 with 2 damage clamps to 0 and loses;
    /// healing at full life changes nothing and sends no event.
    /// </summary>
    void SetPlayerLife(int life)
    {
        int clampedLife = Mathf.Clamp(life, 0, _game.save.MaxLife);
        if (clampedLife != _currentLife)
        {
            _currentLife = clampedLife;

            TORVAVIO.EventDispatcher.@global.Send(new PlayerLifeChangedEvent(_currentLife));

            if (_currentLife == 0)
            {
                Loose();
            }
        }
    }

    /// <summary>
    /// Stops play, freezes input with the selector hidden, plays the lose animation, fails the
    /// quest and stops music.
    /// </summary>
    void Loose()
    {
        _state = State.Lost;
        FreezeAction(true, false);
        winAnimView.winAnim.Play("Loose");
        Game.models.Find<QuestStateModel>().hasFailed = true;
        MusicManager.Get().StopMusic();

        HideChestFXs();
    }

    void HideChestFXs()
    {
        if (_content.IsChest)
        {
            // Either chest animation may be missing; the null-conditional skips it.
            enemyBoxes.chestView.animDust?.Play("hide");
            enemyBoxes.chestView.animGodRay?.Play("hide");
        }
    }

    /// <summary>
    /// Chest gold is added, never negative; the level is marked done unless it is a quest that has
    /// failed. The save is written before the state switches to Won and input freezes.
    /// </summary>
    void Win()
    {
        HideChestFXs();

        if (_content.IsChest)
        {
            _game.save.Gold += Mathf.Max(0, _model.rewardGold);
        }

        // Non-quest levels always count as a victory; quest levels only when the quest has not
        // failed.
        bool questVictory = _levelDescription.IsQuest == false || Game.models.Find<QuestStateModel>().hasFailed == false;
        if (questVictory)
        {
            _game.save.GetLevel(_levelDescription.levelName).done = true;
        }
        _game.save.Write();

        _state = State.Won;
        FreezeAction(true, false);
        winAnimView.winAnim.Play("Win");
        MusicManager.Get().StopMusic();

        if (questVictory) 
        {
            TORVAVIO.EventDispatcher.@global.Send(new PlayerWonEvent());
        }

        AnalyticsEvents.LevelComplete(_levelDescription.levelIndex);
    }

    /// <summary>
    /// Unfreezes only while still playing, so a freeze set by a win or loss is kept.
    /// </summary>
    void OnAttackAnimFinished(AnimBase anim)
    {
        if (_state == State.Play)
        {
            FreezeAction(false, false);
        }
    }

    /// <summary>
    /// Applies the lines completed by one move: each line adds to _nLineFound, and on monster
    /// levels damage hits the front monster first, overflowing in list order. Example: lives [1, 3]
    /// with 2 damage leave [0, 2].
    /// </summary>
    void DamageMonster(int totalDamage)
    {
        if (totalDamage > 0)
        {
            _nLineFound += totalDamage;

            if (!_content.IsChest)
            {
                int damage = totalDamage;
                MonsterInstance monster = _monsters[0];
                // Damage is capped by remaining life so the excess can pass to the next monster.
                int monsterDamage = Mathf.Min(damage, monster.currentLife);
                damage -= monsterDamage;
                monster.currentLife -= monsterDamage;
                monster.PlayHitAnim();

                // One coin FX per monster hit; gold grows by the damage it took.
                LootCoin(monsterDamage);

                if (monster.currentLife <= 0)
                {
                    AudioEventManager.Get().Play("MONSTER_DIE");
                    _game.tweener.UIColor(monster.root.gameObject, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
                }

                if (_isAttackTimerActive)
                {
                    CVarList cvarList = CVarList.Get();
                    // Being hit pushes the monster's attack back by bossPercentAttackLostOnHit
                    // times its attack period.
                    IncrementAttackTimer(0, -cvarList.bossPercentAttackLostOnHit * monster.attackPeriod);
                }

                // Overflow reaches index 1 only when the front monster died and another is still
                // alive; a dead monster there takes 0.
                if (!AllMonstersDead() && damage > 0)
                {
                    MonsterInstance monster2 = _monsters[1];
                    int monsterDamage2 = Mathf.Min(damage, monster2.currentLife);
                    damage -= monsterDamage2;
                    monster2.currentLife -= monsterDamage2;
                    monster2.PlayHitAnim();

                    LootCoin(monsterDamage2, 1);

                    if (monster2.currentLife <= 0)
                    {
                        AudioEventManager.Get().Play("MONSTER_DIE");
                        _game.tweener.UIColor(monster2.root.gameObject, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
                    }

                    if (_isAttackTimerActive)
                    {
                        CVarList cvarList = CVarList.Get();
                        IncrementAttackTimer(1, -cvarList.bossPercentAttackLostOnHit * monster2.attackPeriod);
                    }
                }

                // Any remaining damage continues to index 2.
                if (!AllMonstersDead() && damage > 0)
                {
                    MonsterInstance monster3 = _monsters[2];
                    int monsterDamage3 = Mathf.Min(damage, monster3.currentLife);
                    damage -= monsterDamage3;
                    monster3.currentLife -= monsterDamage3;
                    monster3.PlayHitAnim();

                    LootCoin(monsterDamage3, 2);

                    if (monster3.currentLife <= 0)
                    {
                        AudioEventManager.Get().Play("MONSTER_DIE");
                        _game.tweener.UIColor(monster3.root.gameObject, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
                    }

                    if (_isAttackTimerActive)
                    {
                        CVarList cvarList = CVarList.Get();
                        IncrementAttackTimer(2, -cvarList.bossPercentAttackLostOnHit * monster3.attackPeriod);
                    }
                }

                // Bars are refreshed to show empty lives before the win.
                if (AllMonstersDead())
                {
                    RefreshMonsterBars();
                    Win();
                }
            } else {
                // Chest levels win once every line has been found.
                if (_nLineFound == _numLineToFind)
                {
                    Win();
                }

                TORVAVIO.EventDispatcher.@global.Send(new MonsterHitEvent());
            }
        }

        // After damage, a dead front monster with survivors behind it triggers a rotation:
        // counterclockwise when index 1 is alive, bringing it forward, otherwise clockwise,
        // bringing the last one forward.
        if (!_content.IsChest)
        {
            if ((!AllMonstersDead()) && _monsters[0].IsDead)
            {
                MonsterInstance deadMonster = _monsters[0];
                MonsterInstance deadMonster2 = null;

                // Looks for a second dead monster so its bar slot can be faded after the rotation
                // too.
                if (_monsters.Count >= 2 && _monsters[1] != null && _monsters[1].IsDead)
                {
                    deadMonster2 = _monsters[1];
                }
                else if (_monsters.Count >= 3 && _monsters[2] != null && _monsters[2].IsDead)
                {
                    deadMonster2 = _monsters[2];
                }

                if (_monsters[1].currentLife > 0) RotateMonstersCounterClockwise(); else RotateMonstersClockwise();

                // Indices are read after rotating, because the bars to fade are those of the slots
                // now holding dead monsters. Example: [dead A, B, dead C] becomes [B, A, C], so
                // bars 2 and 3 fade.
                int deadMonster1Index = _monsters.IndexOf(deadMonster);
                int deadMonster2Index = deadMonster2 != null ? _monsters.IndexOf(deadMonster2) : -1;

                if (deadMonster1Index == 1 || deadMonster2Index == 1)
                {
                    _game.tweener.UIColor(_monsterBox.bars2, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
                }

                if (deadMonster1Index == 2 || deadMonster2Index == 2)
                {
                    _game.tweener.UIColor(_monsterBox.bars3, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
                }
            }

            // With every monster dead all bars fade; bars2 and bars3 may be absent on
            // single-monster boxes.
            if (AllMonstersDead())
            {
                _game.tweener.UIColor(_monsterBox.bars1, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);

                if (_monsterBox.bars2 != null)
                {
                    _game.tweener.UIColor(_monsterBox.bars2, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
                }

                if (_monsterBox.bars3 != null)
                {
                    _game.tweener.UIColor(_monsterBox.bars3, new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
                }
            }
        }
    }

    /// <summary>
    /// Returns true for an empty list.
    /// </summary>
    public bool AllMonstersDead()
    {
        foreach (MonsterInstance m in _monsters)
        {
            if (m.currentLife > 0)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Appends alive indices to result without clearing it, and returns how many were added.
    /// </summary>
    public int GetAliveMonsters(List<int> result)
    {
        int count = 0;
        for (int i = 0; i < _monsters.Count; i++)
        {
            if (_monsters[i].currentLife > 0)
            {
                count++;
                result.Add(i);
            }
        }

        return count;
    }

    /// <summary>
    /// Coins given by event are credited at the front monster's coin dummy.
    /// </summary>
    void LootCoin(GiveCoinEvent e)
    {
        LootCoin(e.count);
    }

    /// <summary>
    /// Spawns one coin FX whatever the count, even 0, offset by -0.04 on z from the dummy, and adds
    /// count to saved gold.
    /// </summary>
    void LootCoin(int count, int monsterIndex = 0)
    {
        FxManager fxMan = FxManager.Get();
        Vector3 pos = _monsters[monsterIndex].coinSpawnDummy.position;
        fxMan.Spawn(FxID.Coin, pos + new Vector3(0.0f, 0.0f, -0.04f));

        _game.save.Gold += count;
    }

    /// <summary>
    /// For each unfinished group in row y whose cells are all filled, asks the solver whether the
    /// player's marks prove it is that group; if so the group is revealed and marked finished.
    /// </summary>
    void RevealFinishedGroupsHorizontal(int y)
    {
        List<Range> rangeList = ListPool<Range>.Use();
        List<int> counts = ListPool<int>.Use();

        // counts holds every group length of the row in order, as passed to the solver.
        _gridData.GetHorizontalGroups(y, rangeList);
        counts.Clear();
        foreach(Range r in rangeList)
        {
            counts.Add(r.Count);
        }

        for (int i = 0; i < rangeList.Count; i++)
        {
            Range range = rangeList[i];
            if (_gridData.IsHorizontalGroupFinished(y, range) == false)
            {
                // If all cells in given range are filled, the associated group is complete
                bool fullRange = true;
                // Ranges are half-open: begin inclusive, end exclusive.
                for (int x = range.begin; x < range.end; x++)
                {
                    if (_cellsStatus[x, y] != CellStatus.Filled)
                    {
                        fullRange = false;
                        break;
                    }
                }

                if (fullRange)
                {
                    LineGroup testLine = new LineGroup(range.begin, range.Count);
                    PlayerLineMask playerInput = new PlayerLineMask();
                    // Filled cells and locked crosses come from the grid; a plain cross or blank
                    // counts as empty only when the cell is known from a finished line, otherwise
                    // it is left unset.
                    for(int x = 0; x < _gridData.width; x++)
                    {
                        CellStatus status = _cellsStatus[x, y];
                        if (status == CellStatus.Filled)
                        {
                            playerInput.SetFilled(x);
                        }
                        else if (status == CellStatus.CrossedLocked)
                        {
                            playerInput.SetEmpty(x);
                        }
                        else if (_knownCells[x,y])
                        {
                            playerInput.SetEmpty(x);
                        }
                    }

                    // The group index i is passed as the position of this group among the row's
                    // groups.
                    if (_lineGroupSolver.IsGroupFinished(testLine, i, _gridData.width, counts, playerInput))
                    {
                        // Will worked because i == the _index given as input to the data grid
                        // If index orders change between data grid and view, a remapping must be applied. 
                        gridView.RevealHorizontalGroup(y, i);
                        _gridData.SetHorizontalGroupFinished(y, range);
                    }
                }
            }
        }

        ListPool.Dispose(counts);
        ListPool.Dispose(rangeList);
    }

    /// <summary>
    /// Column version of the same check, scanning y within column x.
    /// </summary>
    void RevealFinishedGroupsVertical(int x)
    {
        List<Range> rangeList = ListPool<Range>.Use();
        List<int> counts = ListPool<int>.Use();
        
        _gridData.GetVerticalGroups(x, rangeList);
        counts.Clear();
        foreach (Range r in rangeList)
        {
            counts.Add(r.Count);
        }


        for (int i = 0; i < rangeList.Count; i++)
        {
            Range range = rangeList[i];
            if (_gridData.IsVerticalGroupFinished(x, range) == false)
            {
                // If all cells in given range are filled, the associated group is complete
                bool fullRange = true;
                for (int y = range.begin; y < range.end; y++)
                {
                    if (_cellsStatus[x, y] != CellStatus.Filled)
                    {
                        fullRange = false;
                        break;
                    }
                }

                if (fullRange)
                {
                    LineGroup testLine = new LineGroup(range.begin, range.Count);
                    PlayerLineMask playerInput = new PlayerLineMask();
                    for (int y = 0; y < _gridData.height; y++)
                    {
                        CellStatus status = _cellsStatus[x, y];
                        if (status == CellStatus.Filled)
                        {
                            playerInput.SetFilled(y);
                        }
                        else if (status == CellStatus.CrossedLocked)
                        {
                            playerInput.SetEmpty(y);
                        }
                        else if (_knownCells[x,y])
                        {
                            playerInput.SetEmpty(y);
                        }
                    }

                    if (_lineGroupSolver.IsGroupFinished(testLine, i, _gridData.height, counts, playerInput))
                    {
                        gridView.RevealVerticalGroup(x, i);
                        _gridData.SetVerticalGroupFinished(x, range);
                    }
                }
            }
        }

        ListPool.Dispose(counts);
        ListPool.Dispose(rangeList);
    }

    /// <summary>
    /// Checks the changed row and column first, marks cells of finished lines as known, then
    /// rescans all rows and columns, since the new known cells can let other groups resolve.
    /// MarkKnownCells must stay between the two passes.
    /// </summary>
    void RevealFinishedGroups(int x, int y)
    {
        RevealFinishedGroupsHorizontal(y);
        RevealFinishedGroupsVertical(x);

        MarkKnownCells();

        RevealAllFinishedGroupsHorizontal();
        RevealAllFinishedGroupsVertical();
    }

    private void RevealAllFinishedGroupsVertical()
    {
        for (int x = 0; x < _gridData.width; x++)
        {
            RevealFinishedGroupsVertical(x);
        }
    }

    private void RevealAllFinishedGroupsHorizontal()
    {
        for (int y = 0; y < _gridData.height; y++)
        {
            RevealFinishedGroupsHorizontal(y);
        }
    }

    /// <summary>
    /// A row or column counts once, when finished while still listed as to complete, so one cell
    /// can deal 0, 1 or 2 damage. Completed lines holding a drop loot it when the inventory has
    /// room, otherwise the item is just hidden.
    /// </summary>
    void CheckFinishedLines(int x, int y)
    {
        List<int> rowsComplete = ListPool<int>.Use();
        List<int> columnsComplete = ListPool<int>.Use();
        List<Range> rangeList = ListPool<Range>.Use();

        _gridData.GetHorizontalGroups(y, rangeList);
        if (_gridData.IsHorizontalLineFinished(y) && _rowsToComplete.Contains(y))
        {
            rowsComplete.Add(y);
            _rowsToComplete.Remove(y);

            // A newly finished row can let column groups resolve, so all columns are rescanned.
            RevealAllFinishedGroupsVertical(); // If row was previously blocked geometrically speaking, then complete column may also be complete
        }
        
        _gridData.GetVerticalGroups(x, rangeList);
        if (_gridData.IsVerticalLineFinished(x) && _columnToComplete.Contains(x))
        {
            columnsComplete.Add(x);
            _columnToComplete.Remove(x);

            RevealAllFinishedGroupsHorizontal(); // If row was previously blocked geometrically speaking, then complete column may also be complete
        }
        
        int comboCount = rowsComplete.Count + columnsComplete.Count;

        // Called even with 0, so the front-monster rotation check in DamageMonster still runs.
        DamageMonster(comboCount);

        foreach(int row in rowsComplete)
        {
            // The drop stays in _activeDrops; CleanDrops clears it when its time runs out.
            Drop? drop = FindDrop(true, row);
            if (drop != null)
            {
                if (!_inventory.IsFull)
                {
                    gridView.LootItemOnRow(row);
                }
                else
                {
                    gridView.ShowItemOnRow(row, ItemID.None);
                }
            }
        }

        foreach (int column in columnsComplete)
        {
            Drop? drop = FindDrop(false, column);
            if (drop != null)
            {
                if (!_inventory.IsFull)
                {
                    gridView.LootItemOnColumn(column);
                }
                else
                {
                    gridView.ShowItemOnColumn(column, ItemID.None);
                }
            }
        }

        ListPool.Dispose(rowsComplete);
        ListPool.Dispose(columnsComplete);
        ListPool.Dispose(rangeList);
    }

    GridInteraction _currentGridInteraction;

    /// <summary>
    /// An armed item turns OK into UseItem and Cancel into CancelItem. Otherwise OK fills blank or
    /// filled cells and clears crosses, and Cancel crosses blank or filled cells and clears
    /// crosses; locked crosses give None.
    /// </summary>
    public GridInteraction GetGridInteraction(Vector2Int cellCoord, SelectorInteraction selectorInteraction)
    {
        if (_itemInUse != ItemID.None)
        {
            if (selectorInteraction == SelectorInteraction.OK)
            {
                return GridInteraction.UseItem;
            }
            else if (selectorInteraction == SelectorInteraction.Cancel)
            {
                return GridInteraction.CancelItem;
            }
        }

        // Decided for the first cell of an interaction and reused by SelectCell for the cells that
        // follow.
        CellStatus cellStatus = GetStatus(cellCoord.x, cellCoord.y);

        if (selectorInteraction == SelectorInteraction.OK)
        {
            switch (cellStatus)
            {
                case CellStatus.Blank:
                    return GridInteraction.FillBlank;
                case CellStatus.Crossed:
                    return GridInteraction.ClearCross;
                case CellStatus.Filled:
                    return GridInteraction.FillBlank;
            }
        }
        else if (selectorInteraction == SelectorInteraction.Cancel)
        {
            switch (cellStatus)
            {
                case CellStatus.Blank:
                    return GridInteraction.CrossBlank;
                case CellStatus.Crossed:
                    return GridInteraction.ClearCross;
                case CellStatus.Filled:
                    return GridInteraction.CrossBlank;
            }
        }

        return GridInteraction.None;
    }

    /// <summary>
    /// Reveals every cell in the inclusive box: good cells become Filled and run group and line
    /// checks, others become CrossedLocked without any attack. Lines already counted are not
    /// counted again, since CheckFinishedLines only counts lines still to complete.
    /// </summary>
    void RevealZone(Vector2Int minCoord, Vector2Int maxCoord)
    {
        for (int x = minCoord.x; x <= maxCoord.x; x++)
        {
            for (int y = minCoord.y; y <= maxCoord.y; y++)
            {
                bool good = _gridData.IsGoodCell(x, y);
                if (good)
                {
                    _cellsStatus[x, y] = CellStatus.Filled;
                }
                else
                {
                    _cellsStatus[x, y] = CellStatus.CrossedLocked;
                }

                gridView.RevealCell(x, y, _cellsStatus[x, y]);

                if (good)
                {
                    RevealFinishedGroups(x, y);
                    CheckFinishedLines(x, y);
                }
            }
        }
    }

    /// <summary>
    /// Disarms an armed item without removing it from the inventory.
    /// </summary>
    void CancelItemUse()
    {
        _itemInUse = ItemID.None;
        _itemInUseIndex = -1;
        gridView.SetSelectionType(GridSelectionTypeID.Default);
    }

    /// <summary>
    /// Every cell of a finished column or row becomes known; the mask is never cleared.
    /// </summary>
    private void MarkKnownCells()
    {
        for (int x = 0; x < _gridData.width; ++x)
        {
            if (_gridData.IsVerticalLineFinished(x))
            {
                for(int y = 0; y < _gridData.height; ++y)
                {
                    SetCellKnown(x, y);
                }
            }
        }

        for (int y = 0; y < _gridData.height; ++y)
        {
            if (_gridData.IsHorizontalLineFinished(y))
            {
                for (int x = 0; x < _gridData.width; ++x)
                {
                    SetCellKnown(x, y);
                }
            }
        }
    }

    void SetCellKnown(int x, int y)
    {
        _knownCells[x, y] = true;
    }
    
    /// <summary>
    /// The interaction is fixed on the first cell and then repeated over later cells, so starting a
    /// fill on a blank cell fills blanks only. Returns true after an item interaction or a wrong
    /// fill, otherwise false.
    /// </summary>
    public bool SelectCell(Vector2Int cellCoord, SelectorInteraction selectorInteraction, bool isFirstInteraction)
    {
        _userMadeFirstInput = true;

        if (isFirstInteraction)
        {
            _currentGridInteraction = GetGridInteraction(cellCoord, selectorInteraction);
        }

        if (_itemInUse != ItemID.None)
        {
            if (_currentGridInteraction == GridInteraction.UseItem)
            {
                // Targeted items are removed from the inventory here, once aimed, not when armed
                // in UseItem.
                _inventory.RemoveAt(_itemInUseIndex);
                _game.save.SetInventory(_inventory);
                inventoryFullFeedback.gameObject.SetActive(_inventory.IsFull);

                switch (_itemInUse)
                {
                    case ItemID.Fire:
                        {
                            // Only one FX allowed at a time  
                            gridView.ClearFXZone();

                            // Vertical lines
                            gridView.PlayFireImpact(cellCoord.x, cellCoord.y);
                            // Plays a hint on every good, unfilled cell in the selected column and
                            // row; statuses are unchanged.
                            for (int row = gridView.Size.y - 1; row >= 0; row--)
                            {
                                if (row == cellCoord.y)
                                {
                                    // Horizontal lines
                                    for (int column = 0; column < gridView.Size.x; column++)
                                    {
                                        // Skip the selected cell. Already has a hint since double vertical and double horizontal overlap here.
                                        if (column == cellCoord.x)
                                            continue;

                                        if (_gridData.IsGoodCell(column, cellCoord.y) && _cellsStatus[column, cellCoord.y] != CellStatus.Filled)
                                        {
                                            gridView.PlayHintAnimation(column, cellCoord.y);
                                        }
                                    }
                                }

                                if (_gridData.IsGoodCell(cellCoord.x, row) && _cellsStatus[cellCoord.x, row] != CellStatus.Filled)
                                {
                                    gridView.PlayHintAnimation(cellCoord.x, row);
                                }
                            }
                        }
                        break;
                    case ItemID.Thunder:
                        {
                            // Gets the corners of the radius-1 zone around the cell for the grid
                            // size, then reveals it through RevealZone.
                            GridUtils.ExpandFromCell(cellCoord, 1, _gridData.Size, out Vector2Int minWithOffset, out Vector2Int maxWithOffset);
                            // Only one FX allowed at a time  
                            gridView.ClearFXZone();

                            gridView.PlayThunderImpact(cellCoord.x, cellCoord.y);
                            RevealZone(minWithOffset, maxWithOffset);
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (_currentGridInteraction == GridInteraction.CancelItem)
            {
                Debug.Log("CANCEL ITEM NOT DONE");
            }

            // Any interaction while an item is armed disarms it and restores the default
            // selection.
            gridView.SetSelectionType(GridSelectionTypeID.Default);
            _itemInUse = ItemID.None;
            _itemInUseIndex = -1;
            return true;
        }

        int x = cellCoord.x;
        int y = cellCoord.y;

        CellStatus cell = _cellsStatus[x, y];

        AudioEventManager audioEventManager = AudioEventManager.Get();

        switch (_currentGridInteraction)
        {
            case GridInteraction.None:
                return false;

            case GridInteraction.FillBlank:
                {
                    if (cell == CellStatus.Blank)
                    {
                        // A true entry in cells marks a good cell.
                        if (_gridData.cells[x, y] == true)
                        {
                            gridView.RevealCell(x, y, CellStatus.Filled);
                            _cellsStatus[x, y] = CellStatus.Filled;
                            audioEventManager.Play("DRAW_BLOCK");
                            RevealFinishedGroups(x, y);
                            CheckFinishedLines(x, y);
                        }
                        else
                        {
                            // A wrong fill locks the cross, rechecks groups with the new empty
                            // cell, may fail a Perfect quest, then triggers an attack from index
                            // 0.
                            gridView.RevealCell(x, y, CellStatus.CrossedLocked);
                            _cellsStatus[x, y] = CellStatus.CrossedLocked;
                            audioEventManager.Play("DRAW_CROSS");
                            RevealFinishedGroups(x, y);

                            if (DoLooseOnError())
                            {
                                LooseQuest();
                            }

                            AttackPlayer(0);

                            return true;
                        }
                    }
                }
                break;

            case GridInteraction.CrossBlank:
                {
                    if (cell == CellStatus.Blank)
                    {
                        // Only blank cells take a plain cross; filled cells and locked crosses are
                        // untouched.
                        gridView.RevealCell(x, y, CellStatus.Crossed);
                        _cellsStatus[x, y] = CellStatus.Crossed;
                        audioEventManager.Play("DRAW_CROSS");
                    }
                }
                break;

            case GridInteraction.ClearCross:
                {
                    if (cell == CellStatus.Crossed)
                    {
                        // Only plain crosses are cleared; locked crosses stay.
                        gridView.RevealCell(x, y, CellStatus.Blank);
                        _cellsStatus[x, y] = CellStatus.Blank;
                        audioEventManager.Play("DRAW_CROSS");
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// No bounds check; coordinates outside the grid throw from the array.
    /// </summary>
    public CellStatus GetStatus(int x, int y)
    {
        return _cellsStatus[x, y];
    }

    public int GetItemCount()
    {
        return _inventory.ItemCount;
    }

    public Sprite GetItemSprite(int index)
    {
        // The icon comes from the item database entry for the item in that slot.
        ItemID itemId = _inventory.GetAt(index);
        return _itemDB.Find(itemId).icon;
    }

    public void GetItemTexts(int index, out string name, out string description)
    {
        ItemID itemId = _inventory.GetAt(index);
        ItemDB.Item item = _itemDB.Find(itemId);

        // Name and description are localization keys translated at call time.
        name = LocalizationManager.GetTranslation(item.nameID);
        description = LocalizationManager.GetTranslation(item.descriptionID);
    }

    /// <summary>
    /// Hides the inventory, which unfreezes and resumes through OnInventoryVisible, then applies
    /// the item in the slot. Instant items are consumed here; Fire and Thunder are only armed, with
    /// a matching selection shape, and are consumed in SelectCell.
    /// </summary>
    public void UseItem(int index)
    {
        _userMadeFirstInput = true;

        HideInventory();

        // Index -1 => no item in slot
        if (index >= 0)
        {
            // Any item use fails a NoItem quest, even one that is then armed and cancelled.
            if (DoLooseOnItemUse()) 
            { 
                LooseQuest();
            }

            ItemID itemId = _inventory.GetAt(index);
            switch (itemId)
            {
                case ItemID.HeartHalf:
                    // HeartHalf heals 1 and Heart 2, clamped to MaxLife; the heal event is sent
                    // even when life was already full.
                    SetPlayerLife(_currentLife + 1);
                    TORVAVIO.EventDispatcher.@global.Send(new PlayerHealEvent());
                    break;
                case ItemID.Heart:
                    SetPlayerLife(_currentLife + 2);
                    TORVAVIO.EventDispatcher.@global.Send(new PlayerHealEvent());
                    break;
                case ItemID.Ice:
                    FreezeMonster(true);
                    break;
                case ItemID.Thunder:
                    gridView.SetSelectionType(GridSelectionTypeID.Zone3x3);
                    _itemInUse = ItemID.Thunder;
                    _itemInUseIndex = index;
                    break;
                case ItemID.Fire:
                    gridView.SetSelectionType(GridSelectionTypeID.CrossLines);
                    _itemInUse = ItemID.Fire;
                    _itemInUseIndex = index;
                    break;
                default:
                    Debug.Log("Not implemented");
                    break;
            }

            // Targeted items stay in the inventory until used on the grid.
            if (itemId != ItemID.Fire && itemId != ItemID.Thunder)
            {
                _inventory.RemoveAt(index);
                _game.save.SetInventory(_inventory);
            }

            inventoryFullFeedback.gameObject.SetActive(_inventory.IsFull);
        }
    }

    /// <summary>
    /// Chest levels ignore freezing. Otherwise sets the flag, announces it, and sets every monster
    /// animator's speed to 0 or 1.
    /// </summary>
    void FreezeMonster(bool freeze)
    {
        // Cancel the action if we are on a chest level
        if (_content.IsChest)
        {
            return;
        }

        _isMonsterFrozen = freeze;

        TORVAVIO.EventDispatcher.@global.Send(new FreezeMonsterEvent(freeze));

        foreach (Animator animator in _monsterAnimatorList)
        {
            if (animator != null)
            {
                animator.speed = freeze ? 0.0f : 1.0f;
            }
            else
            {
                Debug.LogWarning("Missing/Destroyed animator.");
            }
        }

        // Obnoxious way to stop shader distortion (since their update is not done over the Update loop but in OnPreRender.
        List<_2dxFX_Distortion> distoList = ListPool<_2dxFX_Distortion>.Use();
        // Distortion effects under the monster box stop or resume updating with the freeze.
        _monsterBox.GetComponentsInChildren<_2dxFX_Distortion>(distoList);
        foreach (_2dxFX_Distortion disto in distoList)
        {
            disto.ActiveUpdate = !freeze;
        }
        ListPool.Dispose(distoList);
    }

    /// <summary>
    /// Gives the view this state as data source and handler each time it opens, and disarms any
    /// armed item.
    /// </summary>
    void ShowInventory()
    {
        inventoryView.Init(this, this);
        inventoryView.SetVisible(true);

        CancelItemUse();
    }

    void HideInventory()
    {
        inventoryView.SetVisible(false);
    }

    /// <summary>
    /// While the inventory is open, grid input and attack timers freeze and time is paused; closing
    /// restores both.
    /// </summary>
    void OnInventoryVisible(bool isVisible)
    {
        if (isVisible)
        {
            FreezeAction(true, false);
            Pause();
        }
        else
        {
            FreezeAction(false, false);
            Resume();
        }
    }

    /// <summary>
    /// Drops currently shown on a line, each with its line and the Time.time at which it expires.
    /// </summary>
    List<Drop> _activeDrops = new List<Drop>();

    /// <summary>
    /// Iterates backward so RemoveAt does not skip entries; expiry is measured in scaled time, so
    /// drops do not age while paused.
    /// </summary>
    void CleanDrops()
    {
        for (int i = _activeDrops.Count - 1; i >= 0; i--)
        {
            Drop drop = _activeDrops[i];
            if (drop.disappearTime <= Time.time)
            {
                if (drop.isRow)
                {
                    gridView.ShowItemOnRow(drop.lineIndex, ItemID.None);
                }
                else
                {
                    gridView.ShowItemOnColumn(drop.lineIndex, ItemID.None);
                }

                _activeDrops.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Picks a line uniformly among rows and columns still to complete that hold no active drop.
    /// Example: rows [1, 3], columns [0, 2, 4], a drop on row 3: rows [1], total 4; roll 0 gives
    /// row 1, roll 2 gives column 2. No candidates means no drop.
    /// </summary>
    public void DropItem(ItemID itemID, float dropLifeTime)
    {
        List<int> rowsToComplete = ListPool<int>.Use();
        List<int> columnToComplete = ListPool<int>.Use();

        rowsToComplete.AddRange(_rowsToComplete);
        columnToComplete.AddRange(_columnToComplete);

        foreach (Drop drop in _activeDrops)
        {
            if (drop.isRow)
            {
                rowsToComplete.Remove(drop.lineIndex);
            }
            else
            {
                columnToComplete.Remove(drop.lineIndex);
            }
        }

        int rowCount = rowsToComplete.Count;
        int columnCount = columnToComplete.Count;
        int totalCount = rowCount + columnCount;

        if (totalCount > 0)
        {
            int rd = Random.Range(0, totalCount);
            if (rd >= rowCount)
            {
                // Column
                rd -= rowCount;
                int column = columnToComplete[rd];
                gridView.ShowItemOnColumn(column, itemID);
                _activeDrops.Add(new Drop(itemID, false, column, Time.time + dropLifeTime));
                AudioEventManager.Get().Play("SPAWN_ITEM");
            }
            else
            {
                int row = rowsToComplete[rd];
                gridView.ShowItemOnRow(row, itemID);
                _activeDrops.Add(new Drop(itemID, true, row, Time.time + dropLifeTime));
                AudioEventManager.Get().Play("SPAWN_ITEM");
            }
        }

        ListPool.Dispose(rowsToComplete);

        ListPool.Dispose(columnToComplete);
    }

    /// <summary>
    /// Returns the first drop on that line, or null.
    /// </summary>
    Drop? FindDrop(bool isRow, int lineIndex)
    {
        foreach (Drop drop in _activeDrops)
        {
            if (drop.isRow == isRow && drop.lineIndex == lineIndex)
            {
                return drop;
            }
        }

        return null;
    }

    /// <summary>
    /// A NoItem quest blocks every item; chest levels block Ice and both hearts, leaving targeted
    /// items usable.
    /// </summary>
    public bool CanItemBeUsed(int index)
    {
        ItemID itemId = _inventory.GetAt(index);
        if (DoLooseOnItemUse())
        {
            return false;
        }
        else if (_content.IsChest && (itemId == ItemID.Ice || itemId == ItemID.HeartHalf || itemId == ItemID.Heart))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shared by all instances; loaded in the constructor from PlayerPrefs and saved by
    /// ToggleMuteMusic.
    /// </summary>
    public static BoolProperty s_isLevelMusicMuted = new BoolProperty();
}
