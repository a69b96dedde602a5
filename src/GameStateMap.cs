/*
 * Runs the world map screen as one game state. Loading labels the waypoints and works out unlocks
 * from the save. Enter places the player, starts music and builds the shop transition timelines.
 * Update drives an inner mode machine for navigation, teleporting, the shop, quest dialogs and
 * level intro dialogs. SetState only records the wanted mode, and UpdateStateTransition applies it
 * at the start of the next Update by running the old mode's exit actions and the new mode's enter
 * actions. Choosing a level ends in Exit, which writes the current waypoint to the save, followed
 * by a delayed switch of the game FSM to the level state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

using TORVAVIO;
using I2.Loc;

public class GameStateMap : GameState
{
    /// <summary>
    /// Inner map mode only; the game-wide state machine is separate and is switched through
    /// Game.Get().states.
    /// </summary>
    private enum State
    {
        None,
        Navigation,
        Teleportation,
        Shop,
        QuestPopup,
        QuestIntro,
        QuestOutro,
        LevelIntroDialog
    }

    /// <summary>
    /// Filled by View.binder.InjectAll during SceneLoaded, so these views are null until Load has
    /// run.
    /// </summary>
    [Inject]
    public ViewMap view = null;

    [Inject]
    public MapBannerView bannerView = null;

    [Inject]
    public MapCompletionView completionView = null;

    [Inject]
    public ViewMapUI viewUI = null;

    [Inject]
    public PopupTeleport popupTeleport = null;

    [Inject]
    public ShopView popupShop = null;

    [Inject]
    public PopupQuest popupQuest = null;

    [Inject]
    public DialogView dialogView = null;

    [Inject]
    public GoldCounter goldCounterView = null;

    private ViewMapPlayer _mapPlayer = null;
    private int _startWaypointIndex = -1;
    /// <summary>
    /// Reported by GetLoadState. Load sets Loading, and because SceneLoaded runs synchronously, it
    /// is Loaded again before Load returns.
    /// </summary>
    private LoadState _loadState = LoadState.NotLoaded;
    /// <summary>
    /// Set by the PlayerWonEvent listener and consumed once by the next Enter to play the win
    /// animation.
    /// </summary>
    private bool _hasWon = false;
    /// <summary>
    /// True only between Enter and Exit; Update ignores all input while it is false.
    /// </summary>
    private bool _interactable = false;
    private const string GO_BUTTON_TEXT_ID = "lets_go";
    /// <summary>
    /// _state is the mode whose enter actions have run; _nextState is the requested one, applied by
    /// UpdateStateTransition.
    /// </summary>
    private State _state = State.None;
    private State _nextState = State.None;
    /// <summary>
    /// Biomes with at least one walkable level, shop or teleporter waypoint. UnlockLevels fills it
    /// and nothing clears it, so entries from earlier loads remain; InitializePopupTeleport unlocks
    /// teleport destinations from it.
    /// </summary>
    private List<BiomeID> _accessibleBiomes = new List<BiomeID>();

    /// <summary>
    /// Built anew in each Enter and read by NoTransitionPlaying and Exit, so they are null before
    /// the first Enter.
    /// </summary>
    private Timeline animShopToMap = null;
    private Timeline animTeleport = null;
    private Timeline animMapToShop = null;

    /// <summary>
    /// Dialog cursor shared by the quest intro, quest outro and level intro modes.
    /// </summary>
    private Story _story = new Story();

    public GameStateMap(Game game) : base(game, "Map")
    {
        // Registered for the life of this object, so a win sent while another game state is active
        // is still seen by the next Enter.
        EventDispatcher.global.AddListener<PlayerWonEvent>(OnPlayerWon);
    }

    void OnPlayerWon(PlayerWonEvent e)
    {
        _hasWon = true;
    }

    public override void Load()
    {
        _loadState = LoadState.Loading;
        // No asynchronous scene load happens here; SceneLoaded is called directly with a null
        // operation.
        SceneLoaded(null);
    }

    void SceneLoaded(AsyncOperation asyncOp)
    {
        ShowRootGameObjects(true);
        View.binder.InjectAll(this);
        // Order matters here: UnlockLevels fills _accessibleBiomes, which InitializePopupTeleport
        // reads next.
        UnlockLevels();

        InitializePopupTeleport();

        LevelDescriptionRegistry registry = Game.Get().levelDescriptions;

        // Init waypoints
        int waypointCount = view.GetWaypointCount();
        for (int i = 0; i < waypointCount; ++i)
        {
            Waypoint wp = view.GetWaypoint(i);
            string levelName = wp.levelName;
            string biomeKey = wp.biome.ToString();

            // Level waypoints get their level description and translated biome name, teleporters
            // and shops get a translated label, and any other type gets an empty label. Every
            // waypoint starts with Rank.None.
            switch (wp.typeID)
            {
                case WaypointTypeID.Level:
                    LevelDescription desc = registry.Find(levelName);
                    string biome = LocalizationManager.GetTranslation(biomeKey);
                    view.GetWaypoint(i).Setup(desc, Rank.None, biome);
                    break;

                case WaypointTypeID.Teleporter:
                    string teleporter = LocalizationManager.GetTranslation("teleporter");
                    view.GetWaypoint(i).Setup(null, Rank.None, teleporter);
                    break;

                case WaypointTypeID.Shop:
                    string shop = LocalizationManager.GetTranslation("shop");
                    view.GetWaypoint(i).Setup(null, Rank.None, shop);
                    break;

                default:
                    view.GetWaypoint(i).Setup(null, Rank.None, "");
                    break;
            }
        }

        // Put player on nearest level
        view.RefreshNearestWaypoint();

        // Done
        _loadState = LoadState.Loaded;
    }

    public override GameState.LoadState GetLoadState()
    {
        return _loadState;
    }

    public override void Unload()
    {
        ShowRootGameObjects(false);
        _loadState = LoadState.NotLoaded;
    }

    /// <summary>
    /// Marks the save entry of every waypoint under waypointsRoot as done and writes the save once.
    /// Walkability is only recomputed by UnlockLevels on the next load.
    /// </summary>
    public void UnlockAllLevels()
    {
        Save save = Game.Get().save;
        Waypoint[] wps = view.waypointsRoot.GetComponentsInChildren<Waypoint>();
        foreach (Waypoint wp in wps)
        {
            Save.LevelSave level = save.GetLevel(wp.levelName);
            level.done = true;
        }
        save.Write();
    }

    public override void Enter()
    {
        Scene scene = SceneManager.GetSceneByName("Map");
        SceneManager.SetActiveScene(scene);

        MusicManager musicManager = MusicManager.Get();
        if (musicManager != null)
        {
            musicManager.UseDefaultMusicMix(false);
        }

        // Resetting to None first makes the next transition run Navigation's enter actions even if
        // the mode was left as Navigation. The exit switch has no None case, so nothing is torn
        // down.
        _state = State.None;
        SetState(State.Navigation);
        Time.timeScale = 1.0f;

        view.onActiveWaypointChanged.AddListener(OnActiveWaypointChanged);

        // Picks one of the two map tracks with roughly equal odds.
        AudioClip musicAB = Random.Range(0.0f, 1.0f) > 0.5f ? _game.musics.mapA : _game.musics.mapB;
        MusicManager.Get().PlayMusic(musicAB);

        _mapPlayer = view.GetPlayer();

        int wpidx = _game.save.map.currentWaypointIndex;
        // A saved waypoint that is not walkable under the current unlocks falls back to waypoint
        // 0.
        if (!view.GetWaypointLinks(wpidx).Walkable)
        {
            wpidx = 0;
        }
        view.TeleportOnWaypoint(wpidx);

        if (_hasWon == true)
        {
            float winAnimDelay = CVarList.Get().winAnimDelay;
            _mapPlayer.PlayWin(winAnimDelay);
        }
        _hasWon = false;

        EventDispatcher.global.AddListener<MenuButtonEvent>(OnMenuButton);
        EventDispatcher.global.AddListener<ButtonEvent>(OnButton);

        _interactable = true;

        UpdateMapCompletion();

        // Set state quest outro if a quest has been completed
        QuestStateModel questModel = Game.models.Find<QuestStateModel>();
        // A quest still set when the map is entered again has been played. Its reward and gold are
        // granted and saved only on success, and the outro runs either way. This SetState replaces
        // the Navigation request above, because only the last request before the next Update is
        // applied.
        if (questModel.currentQuest != null)
        {
            if (!questModel.hasFailed)
            {
                ItemID reward = questModel.currentQuest.rewardItem;
                if (reward != ItemID.None)
                {
                    _game.save.AddReward(reward);
                }

                _game.save.Gold += questModel.currentQuest.rewardGold;
                _game.save.Write();
            }

            SetState(State.QuestOutro);
        }


        // Recreated on every Enter. The shop panel changes visibility one second into each
        // transition, between the two camera effects.
        animShopToMap = new Timeline();
        animShopToMap.Call(0.00f, () => CameraEffects.Get().PlayFadeOut());
        animShopToMap.Call(1.00f, popupShop.SetVisible, false);
        animShopToMap.Call(1.00f, () => CameraEffects.Get().PlayShopExitAnim());


        // Left empty here; TeleportTo clears and fills it for each jump.
        animTeleport = new Timeline();


        animMapToShop = new Timeline();
        animMapToShop.Call(0.00f, () => CameraEffects.Get().PlayShopOpenAnim());
        animMapToShop.Call(1.00f, popupShop.SetVisible, true);
        animMapToShop.Call(1.00f, () => CameraEffects.Get().PlayFadeIn());
    }

    private void OnLanguageChanged()
    {
    }

    private void UpdateMapCompletion()
    {
        int percent = _game.save.GetCompletionPercent();
        view.SetCompletionPercent(percent);
    }

    /// <summary>
    /// Also called directly by StartCurrentLevel before a level starts. It removes listeners, stops
    /// music, saves the position, disables input and kills the running timelines.
    /// </summary>
    public override void Exit()
    {
        view.onActiveWaypointChanged.RemoveListener(OnActiveWaypointChanged);
        EventDispatcher.global.RemoveListener<MenuButtonEvent>(OnMenuButton);
        EventDispatcher.global.RemoveListener<ButtonEvent>(OnButton);

        MusicManager.Get().StopMusic();

        // Persisting the index lets the next Enter put the player back on the same waypoint.
        _game.save.map.currentWaypointIndex = view.CurrentWaypointIndex;
        _game.save.Write();

        _interactable = false;

        _game.taskRunner.Kill(animTeleport);
        _game.taskRunner.Kill(animShopToMap);
        _game.taskRunner.Kill(animMapToShop);
    }

    /// <summary>
    /// A null waypoint hides the select button. Level, shop and teleporter waypoints all show it
    /// with the same translated label, and any other type leaves the button as it was.
    /// </summary>
    private void OnActiveWaypointChanged(Waypoint wp)
    {
        if (wp != null)
        {
            switch (wp.typeID)
            {
                case WaypointTypeID.Level:
                    viewUI.SetWaypointSelectText(LocalizationManager.GetTranslation(GO_BUTTON_TEXT_ID));
                    viewUI.ShowWaypointSelectButton(true);
                    break;

                case WaypointTypeID.Shop:
                    viewUI.SetWaypointSelectText(LocalizationManager.GetTranslation(GO_BUTTON_TEXT_ID));
                    viewUI.ShowWaypointSelectButton(true);
                    break;

                case WaypointTypeID.Teleporter:
                    viewUI.SetWaypointSelectText(LocalizationManager.GetTranslation(GO_BUTTON_TEXT_ID));
                    viewUI.ShowWaypointSelectButton(true);
                    break;
            }
        }
        else
        {
            viewUI.ShowWaypointSelectButton(false);
        }
    }

    /// <summary>
    /// Walks the waypoints in index order and carries one unlock flag from the last regular level.
    /// For example, with levels A done, B not done and C not done: A is walkable because it is
    /// done, B is walkable because A was done, and C is not because B was not. Shops, teleporters
    /// and quest levels are walkable if done or if the flag is set, but they never change it. Any
    /// other waypoint type is always walkable and unlocked.
    /// </summary>
    private void UnlockLevels()
    {
        bool prevLevelUnlocked = true;

        for (int i = 0; i < view.GetWaypointCount(); ++i)
        {
            WaypointLinks links = view.GetWaypointLinks(i);
            Waypoint wp = view.GetWaypoint(i);

            if (wp.typeID == WaypointTypeID.Level || wp.typeID == WaypointTypeID.Shop ||
                wp.typeID == WaypointTypeID.Teleporter)
            {
                Save.LevelSave save = _game.save.GetLevel(wp.levelName);
                bool done = save != null && save.done;
                links.Walkable = done || prevLevelUnlocked;
                // IsUnlocked reflects only the saved done flag, while walkability also admits the
                // level right after a done one.
                wp.IsUnlocked = done;

                // Register non special level and non bonus level
                // Used to know if the next level is unlocked
                if (wp.typeID == WaypointTypeID.Level && !wp.IsQuest)
                {
                    prevLevelUnlocked = done;
                }

                if (links.Walkable && !_accessibleBiomes.Contains(wp.biome))
                {
                    _accessibleBiomes.Add(wp.biome);
                }
            }
            else
            {
                links.Walkable = true;
                wp.IsUnlocked = true;
            }
        }
    }

    /// <summary>
    /// keepName lets the quest modes keep the quest's localized character name, which is set once
    /// on entry, while the level intro dialog takes the name from each story line.
    /// </summary>
    private void RefreshDialogView(bool keepName = false)
    {
        dialogView.SetText(_story.GetText());
        AudioClip sound = _story.GetSound();

        AudioEventManager.Get().Play(sound);

        Sprite portrait = _story.GetPortrait();
        dialogView.SetPortrait(_story.IsPortraitLeft(), portrait);

        if (!keepName)
        {
            dialogView.SetCharacterName(_story.GetName());
        }
    }

    // ---------------------------------------------------------------------------
    // Update
    // ---------------------------------------------------------------------------
    public override void Update(float dt)
    {
        // The transition is applied before input handling, so a mode requested during the previous
        // frame, or by Enter, is entered before any of its input is read.
        UpdateStateTransition();

        if (_interactable)
        {
            switch (_state)
            {
                case State.Navigation:
                    Update_Navigation(dt);
                    break;

                case State.Teleportation:
                    Update_Teleportation(dt);
                    break;

                case State.Shop:
                    Update_Shop(dt);
                    break;

                case State.QuestIntro:
                    // Each dialog mode works the same way: a first click or OK finishes the typing
                    // animation, and the next one advances the story.
                    if (Input.GetMouseButtonDown(0) || _game.inputs.GetActionStart(InputAction.UI_OK))
                    {
                        if (!dialogView.IsTextAnimFinished())
                        {
                            dialogView.SkipTextAnim();
                            break;
                        }

                        if (_story.Next())
                        {
                            RefreshDialogView(true);
                        }
                        else
                        {
                            // At the end of the intro, a quest already done returns to navigation
                            // without being offered. Otherwise QuestPopup shows the accept or
                            // refuse popup; that mode has no per-frame case and waits for the
                            // popup's callbacks.
                            QuestStateModel questModel = Game.models.Find<QuestStateModel>();
                            if (questModel.IsAlreadyDone)
                            {
                                SetState(State.Navigation);
                                break;
                            }

                            SetState(State.QuestPopup);
                        }
                    }
                    break;

                case State.QuestOutro:
                    if (Input.GetMouseButtonDown(0) || _game.inputs.GetActionStart(InputAction.UI_OK))
                    {
                        if (!dialogView.IsTextAnimFinished())
                        {
                            dialogView.SkipTextAnim();
                            break;
                        }

                        if (_story.Next())
                        {
                            RefreshDialogView(true);
                        }
                        else
                        {
                            // Clearing the quest stops the next Enter from running the outro again
                            // or granting the reward a second time.
                            QuestStateModel questModel = Game.models.Find<QuestStateModel>();
                            questModel.Reset(null, false);

                            SetState(State.Navigation);
                        }
                    }
                    break;

                case State.LevelIntroDialog:
                    if (Input.GetMouseButtonDown(0) || _game.inputs.GetActionStart(InputAction.UI_OK))
                    {
                        if (!dialogView.IsTextAnimFinished())
                        {
                            dialogView.SkipTextAnim();
                            break;
                        }

                        if (_story.Next())
                        {
                            RefreshDialogView();
                        }
                        else
                        {
                            // StartCurrentLevel calls Exit, which clears _interactable, so no
                            // further input reaches this dialog.
                            StartCurrentLevel();
                        }
                    }
                    break;
            }
        }
    }

    // ---------------------------------------------------------------------------
    // Late Update
    // ---------------------------------------------------------------------------
    public override void LateUpdate(float dt)
    {
        // This runs whether or not input is enabled. The camera follows the player only in
        // navigation and the quest dialogs; during teleportation, TeleportPlayer recenters it
        // itself.
        switch (_state)
        {
            case State.Navigation:
            case State.QuestIntro:
            case State.QuestOutro:
                CenterCameraOnPlayer();
                break;
        }
    }

    /// <summary>
    /// Needs Enter to have built the timelines. It is true only when both shop transitions are
    /// finished and no camera effect is playing.
    /// </summary>
    private bool NoTransitionPlaying()
    {
        return animShopToMap.IsFinished && animMapToShop.IsFinished && !CameraEffects.Get().IsPlaying();
    }

    // ---------------------------------------------------------------------------
    // Internal - State
    // ---------------------------------------------------------------------------
    private void Update_Navigation(float dt)
    {
        GameFSM<Game.StateID> gameFSM = Game.Get().states;
        IInputManager<InputAction> inputs = Game.Get().inputs;

        // Going back to the title is blocked while a shop transition or camera effect is playing.
        if (NoTransitionPlaying() && inputs.GetActionStart(InputAction.UI_CANCEL))
        {
            gameFSM.Play(Game.StateID.TITLE);
        }

        Vector3 touch;
        if (inputs.GetTouchDown(out touch))
        {
            // Touches that land on UI elements are left to the UI and do not move the player.
            var isOverUI = EventSystem.current.IsPointerOverGameObject();

            if(!isOverUI)
            {
                Vector3 worldTouch = Camera.main.ScreenToWorldPoint(touch);
                view.Touch(worldTouch);
            }
        }

        Vector2 analogInput = inputs.GetMove();
        if (analogInput.sqrMagnitude != 0)
        {
            Direction4 analog4 = Geo.AnalogTo4Direction(analogInput);
            view.Move(analog4);
        }

        // Digital directions are read in priority order left, right, up, down. Move is called even
        // with None, after any analog move this frame.
        Direction4 action4 = Direction4.None;

        if (inputs.GetAction(InputAction.LEFT))
            action4 = Direction4.Left;

        else if (inputs.GetAction(InputAction.RIGHT))
            action4 = Direction4.Right;

        else if (inputs.GetAction(InputAction.UP))
            action4 = Direction4.Up;

        else if (inputs.GetAction(InputAction.DOWN))
            action4 = Direction4.Down;

        view.Move(action4);

        if (inputs.GetActionStart(InputAction.UI_OK))
        {
            UseCurrentWaypoint();
        }
    }

    private void Update_Teleportation(float dt)
    {
        if (_game.inputs.GetActionStart(InputAction.UI_CANCEL))
        {
            SetState(State.Navigation);
        }
    }

    private void Update_Shop(float dt)
    {
        // Cancel closes the shop only after the opening animation has finished, while the popup
        // can request closing at any time.
        if ((_game.inputs.GetActionStart(InputAction.UI_CANCEL) && animMapToShop.IsFinished) || popupShop.MustClose)
        {
            SetState(State.Navigation);
        }
    }

    // ---------------------------------------------------------------------------
    // Internal
    // ---------------------------------------------------------------------------
    private void CenterCameraOnPlayer()
    {
        // Keeps the camera's depth and copies only the player's x and y.
        if (_mapPlayer != null)
        {
            Camera camera = Camera.main;
            Vector3 tcam = camera.transform.position;
            Vector3 pos = _mapPlayer.transform.position;
            camera.transform.position = new Vector3(pos.x, pos.y, tcam.z);
        }
        else
        {
            Debug.LogWarning("No player");
        }
    }

    private void OnMenuButton(MenuButtonEvent e)
    {
        switch (e.id)
        {
            case ButtonID.PLAY:
                UseCurrentWaypoint();
                break;

            // Back leaves the map from navigation and closes the teleport or shop mode. It is
            // ignored in the dialog and popup modes.
            case ButtonID.BACK:
                if (_state == State.Navigation)
                {
                    Game.Get().states.Play(Game.StateID.TITLE);
                }
                else if (_state == State.Teleportation || _state == State.Shop)
                {
                    SetState(State.Navigation);
                }
                break;
        }
    }

    private void OnButton(ButtonEvent e)
    {
        // Button ids tp0 through tp10 map to teleporter indexes 0 through 10; other ids are
        // ignored.
        if (e.id.Equals("tp0"))
        {
            TeleportTo(0);
        }
        else if (e.id.Equals("tp1"))
        {
            TeleportTo(1);
        }
        else if (e.id.Equals("tp2"))
        {
            TeleportTo(2);
        }
        else if (e.id.Equals("tp3"))
        {
            TeleportTo(3);
        }
        else if (e.id.Equals("tp4"))
        {
            TeleportTo(4);
        }
        else if (e.id.Equals("tp5"))
        {
            TeleportTo(5);
        }
        else if (e.id.Equals("tp6"))
        {
            TeleportTo(6);
        }
        else if (e.id.Equals("tp7"))
        {
            TeleportTo(7);
        }
        else if (e.id.Equals("tp8"))
        {
            TeleportTo(8);
        }
        else if (e.id.Equals("tp9"))
        {
            TeleportTo(9);
        }
        else if (e.id.Equals("tp10"))
        {
            TeleportTo(10);
        }
    }

    /// <summary>
    /// Clears the shared timeline first so a new jump does not replay old calls. The current
    /// teleporter animates from 0s, and the first screen fade and teleport-start effects begin at
    /// 0.5s. At 1.0s the player moves with the reversed fade and the end effect, and navigation is
    /// requested at 1.5s.
    /// </summary>
    private void TeleportTo(int teleporterIndex)
    {
        popupTeleport.SetVisible(false);

        animTeleport.Clear();
        animTeleport.Call(0.00f, AnimateCurrentTeleporter, true);
        animTeleport.Call(0.50f, Effects.FadeScreen, 0.49f, 0.0f, 1.0f);
        animTeleport.Call(0.50f, () => CameraEffects.Get().PlayTeleportStartAnim());
        animTeleport.Call(0.50f, () => AudioEventManager.Get().Play("TELEPORT"));
        animTeleport.Call(1.00f, AnimateCurrentTeleporter, false);
        animTeleport.Call(1.00f, TeleportPlayer, teleporterIndex);
        animTeleport.Call(1.00f, Effects.FadeScreen, 0.50f, 1.0f, 0.0f);
        animTeleport.Call(1.00f, () => CameraEffects.Get().PlayTeleportEndAnim());
        animTeleport.Call(1.50f, SetState, State.Navigation);

        _game.taskRunner.Run(animTeleport);
    }

    void TeleportPlayer(int teleporterIndex)
    {
        // The index counts teleporters only. It is converted to the teleporter's position in the
        // full waypoint list, matched by transform, before the player is moved.
        Waypoint target = view._waypointsTeleporters[teleporterIndex];
        view.TeleportOnWaypoint(view._waypoints.IndexOf(target.transform));

        // Recentering here is needed because LateUpdate does not follow the player in
        // Teleportation mode.
        CenterCameraOnPlayer();

        EventDispatcher.global.Send(new GameEvent("TELEPORT_DONE"));
    }

    void AnimateCurrentTeleporter(bool animate)
    {
        // Animates the props linked to the active waypoint. A waypoint without props logs an error
        // and is skipped, and the props' Animator must have states named active and idle.
        GameObject go = view.ActiveWaypoint.linkedProps;
        if (go == null)
        {
            Debug.LogError("Missing teleporter to animate");
            return;
        }

        string state = animate ? "active" : "idle";

        Animator anim = go.GetComponentInChildren<Animator>();
        anim.Play(state);
    }

    /// <summary>
    /// Exit runs at once so the map stops reacting, and the game FSM switch follows 0.4s later
    /// through a coroutine started on the game object.
    /// </summary>
    private void StartCurrentLevel()
    {
        AudioEventManager.Get().Play("START_LEVEL");

        Exit();

        _game.StartCoroutine(PlayDelayed(0.4f));
    }

    /// <summary>
    /// The quest model is reset before the requested QuestIntro is applied on the next Update, so
    /// its enter actions read this quest. The popup gets its callbacks now but is shown only in
    /// QuestPopup.
    /// </summary>
    private void StartQuest(Quest quest, bool alreadyDone)
    {
        SetState(State.QuestIntro);

        QuestStateModel stateModel = Game.models.Find<QuestStateModel>();
        stateModel.Reset(quest, alreadyDone);

        string waypointName = LocalizationManager.GetTranslation(view.ActiveWaypoint.levelName);
        string conditionText = quest.ConditionText;

        popupQuest.Setup(waypointName, conditionText, OnAcceptQuest, OnRefuseQuest);
    }

    private void OnAcceptQuest()
    {
        StartCurrentLevel();
    }

    private void OnRefuseQuest()
    {
        // Clearing the quest means the next Enter does not treat a refused quest as one to finish
        // with an outro.
        QuestStateModel stateModel = Game.models.Find<QuestStateModel>();
        stateModel.Reset(null, false);

        SetState(State.Navigation);
    }

    /// <summary>
    /// Shared by OK input and the PLAY menu button. In navigation, a level without a quest clears
    /// any quest and then shows its intro dialog if it has one, or starts it at once. A level with
    /// a quest goes through StartQuest with its saved done flag. In teleportation this confirms the
    /// popup's selection; other modes ignore it.
    /// </summary>
    private void UseCurrentWaypoint()
    {
        if (_state == State.Navigation)
        {
            if (view.ActiveWaypoint != null)
            {
                switch (view.ActiveWaypoint.typeID)
                {
                    case WaypointTypeID.Level:
                        Quest quest = view.ActiveWaypoint.quest;

                        if (quest == null)
                        {
                            QuestStateModel qmodel = Game.models.Find<QuestStateModel>();
                            qmodel.Reset(null, false);

                            var dialog = view.ActiveWaypoint.dialog;
                            if (dialog != null)
                            {
                                _story.Begin(dialog);
                                SetState(State.LevelIntroDialog);
                            }
                            else
                            {
                                StartCurrentLevel();
                            }

                            break;
                        }

                        bool done = _game.save.IsLevelDone(view.ActiveWaypoint.levelName);
                        StartQuest(quest, done);
                        break;

                    case WaypointTypeID.Teleporter:
                        SetState(State.Teleportation);
                        break;

                    case WaypointTypeID.Shop:
                        // Entering the shop waits until earlier shop transitions and camera
                        // effects have finished.
                        if (NoTransitionPlaying())
                        {
                            SetState(State.Shop);
                        }
                        break;
                }
            }
        }
        else if (_state == State.Teleportation)
        {
            popupTeleport.SubmitCurrentSelection();
        }
    }

    /// <summary>
    /// Reads the active waypoint after the delay. lastLevel compares against the count of all
    /// waypoints, not only levels, so it is true only when the chosen waypoint is the final entry
    /// in the list.
    /// </summary>
    private IEnumerator PlayDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        GameFSM<Game.StateID> gameFSM = Game.Get().states;

        string levelName = view.ActiveWaypoint.levelName;

        int levelIndex = view.CurrentWaypointIndex;
        bool lastLevel = levelIndex == (view.GetWaypointCount() - 1);

        _startWaypointIndex = levelIndex;

        gameFSM.Play(Game.StateID.LEVEL, new GameStateLevelInputs(levelIndex, levelName, lastLevel, view.ActiveWaypoint.biome, view.ActiveWaypoint.quest));
    }

    // ---------------------------------------------------------------------------
    // Internal - States handling
    // ---------------------------------------------------------------------------
    private void SetState(State state)
    {
        // Only records the request; when this is called several times before the next Update, the
        // last call wins.
        _nextState = state;
    }

    private void UpdateStateTransition()
    {
        // The old mode's exit actions run before _state changes, then the new mode's enter
        // actions. LevelIntroDialog and QuestPopup have no exit case, so leaving them relies on
        // the next mode's enter actions to hide the dialog and popup.
        if (_nextState != _state)
        {
            #region Exit state
            switch (_state)
            {
                case State.Navigation:
                    view.Interactable = false;
                    bannerView.SetVisible(false);
                    completionView.SetVisible(false);
                    goldCounterView.SetVisible(false);
                    break;

                case State.Teleportation:
                    popupTeleport.SetVisible(false);
                    break;

                case State.Shop:
                    // Leaving the shop writes the save and plays the shop-to-map transition.
                    _game.save.Write();
                    _game.taskRunner.Run(animShopToMap);
                    break;

                case State.QuestIntro:
                    dialogView.SetVisible(false);
                    break;

                case State.QuestOutro:
                    dialogView.SetVisible(false);
                    break;
            }
            #endregion

            _state = _nextState;

            #region Enter state
            switch (_state)
            {
                case State.Navigation:
                    dialogView.SetVisible(false);
                    popupQuest.SetVisible(false);
                    viewUI.SetButtonsVisible(true);
                    view.Interactable = true;
                    bannerView.SetVisible(true);
                    goldCounterView.SetVisible(true);
                    completionView.SetVisible(true);
                    // Re-evaluates the select button for the waypoint the player already stands
                    // on.
                    OnActiveWaypointChanged(view.ActiveWaypoint);
                    break;

                case State.Teleportation:
                    popupTeleport.SetVisible(true);
                    // Preselects the teleporter the player stands on; IndexOf gives -1 if the
                    // active waypoint is not in the teleporter list.
                    int idx = view._waypointsTeleporters.IndexOf(view.ActiveWaypoint);
                    popupTeleport.Select(idx);

                    viewUI.SetWaypointSelectText(LocalizationManager.GetTranslation(GO_BUTTON_TEXT_ID));
                    break;

                case State.Shop:
                    view.Interactable = false;
                    bannerView.SetVisible(false);
                    goldCounterView.SetVisible(false);
                    completionView.SetVisible(false);
                    viewUI.SetButtonsVisible(false);
                    _game.taskRunner.Run(animMapToShop);

                    viewUI.SetWaypointSelectText(LocalizationManager.GetTranslation(GO_BUTTON_TEXT_ID));
                    break;

                case State.QuestIntro:
                    QuestStateModel qIntroModel = Game.models.Find<QuestStateModel>();

                    dialogView.SetVisible(true);
                    bannerView.SetVisible(false);

                    viewUI.SetButtonsVisible(false);

                    // An already done quest plays its done story instead of the intro.
                    if (!qIntroModel.IsAlreadyDone)
                        _story.Begin(qIntroModel.currentQuest.intro);
                    else
                        _story.Begin(qIntroModel.currentQuest.done);

                    RefreshDialogView();
                    dialogView.SetCharacterName(qIntroModel.currentQuest.LocalizedCharacterName);
                    break;

                // The story was already started by UseCurrentWaypoint before this mode was
                // requested.
                case State.LevelIntroDialog:
                    dialogView.SetVisible(true);
                    bannerView.SetVisible(false);
                    viewUI.SetButtonsVisible(false);

                    RefreshDialogView();
                    dialogView.SetCharacterName(_story.GetName());

                    break;

                case State.QuestOutro:
                    QuestStateModel qOutroModel = Game.models.Find<QuestStateModel>();
                    // A failed quest plays its fail story, and a successful one plays its outro.
                    if (qOutroModel.hasFailed)
                        _story.Begin(qOutroModel.currentQuest.fail);
                    else
                        _story.Begin(qOutroModel.currentQuest.outro);

                    dialogView.SetVisible(true);
                    RefreshDialogView();
                    dialogView.SetCharacterName(qOutroModel.currentQuest.LocalizedCharacterName);
                    bannerView.SetVisible(false);

                    viewUI.SetButtonsVisible(false);
                    goldCounterView.SetVisible(false);

                    popupQuest.SetVisible(false);
                    break;

                case State.QuestPopup:
                    popupQuest.SetVisible(true);
                    break;
            }
            #endregion
        }
    }

    // ---------------------------------------------------------------------------
    // Teleport List
    // ---------------------------------------------------------------------------
    void InitializePopupTeleport()
    {
        // Popup entries are keyed by the biome's enum value. Only teleporters in biomes found
        // reachable by UnlockLevels are unlocked.
        foreach (Waypoint waypoint in view._waypointsTeleporters)
        {
            if (_accessibleBiomes.Contains(waypoint.biome))
            {
                string biomeKey = waypoint.biome.ToString();
                string localizedBiome = LocalizationManager.GetTranslation(biomeKey);
                popupTeleport.Unlock((int)waypoint.biome, localizedBiome);
            }
        }
    }
}
