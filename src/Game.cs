/*
 * Holds the central game singleton, which owns the state machine, inputs, save, options, tweens,
 * tasks and vibrations. Init must run before Run: it injects scene references, binds keys and pad
 * buttons, reads the save and registers one state per StateID. Run starts the input manager,
 * applies options and plays the first state. Until Run sets _isRunning, Update and LateUpdate do
 * nothing. After that, each frame they drive every subsystem with the same unscaled delta.
 */
using TORVAVIO;
using SimpleTween;
using UnityEngine;

public class Game : SingletonBehaviour<Game>
{
    public enum StateID
    {
        TITLE,
        INTRO,
        MAP,
        LEVEL,
        ENDING
    }

    public GameFSM<StateID> states = new GameFSM<StateID>();
    public TaskRunner taskRunner = new TaskRunner();
    public TweenSystem tweener = new TweenSystem();
    public InputHistory inputHistory = new InputHistory(16);
    public Save save;
    public TORVAVIO.IInputManager<InputAction> inputs;
    public Options options = new Options();
    public IVibrationManager vibrations;
    [UnityEngine.HideInInspector][Inject]public FadeView fadeTransition;
    [FromScene] public DropRates dropRates;
    [FromScene] public Musics musics; 
    /// <summary>
    /// Static, so the model registry is shared beyond this instance; Init registers the
    /// QuestStateModel here.
    /// </summary>
    public static Binder models = new Binder();
    /// <summary>
    /// Kept as a field so code can reach the level state directly, not only through the state
    /// machine.
    /// </summary>
    public GameStateLevel levelState;
    private bool _isRunning;
    public LevelDescriptionRegistry levelDescriptions;

    public void Init()
    {
        // Injection must happen first, because fadeTransition is needed below as the default state
        // transition.
        View.binder.InjectAll(this);

        /** Setup inputs.
         */
        TORVAVIO.InputManager<InputAction> inputs = new TORVAVIO.InputManager<InputAction>();
        this.inputs = inputs;
        inputs.AddKey(InputAction.UI_OK, KeyCode.Return, TORVAVIO.PadKeyCode.A);
        inputs.AddKey(InputAction.UI_CANCEL, KeyCode.Escape, TORVAVIO.PadKeyCode.B);
        inputs.AddKey(InputAction.LEFT, KeyCode.LeftArrow, PadKeyCode.None);
        inputs.AddKey(InputAction.RIGHT, KeyCode.RightArrow, PadKeyCode.None);
        inputs.AddKey(InputAction.UP, KeyCode.UpArrow, PadKeyCode.None);
        inputs.AddKey(InputAction.DOWN, KeyCode.DownArrow, PadKeyCode.None);
        inputs.AddKey(InputAction.SELECT_NEXT_ENEMY, KeyCode.D, PadKeyCode.LB);
        inputs.AddKey(InputAction.SELECT_PREVIOUS_ENEMY, KeyCode.S, PadKeyCode.RB);
        // Escape is bound to both UI_CANCEL and PAUSE, and pad A/B also serve
        // GRID_FILL/GRID_CROSS, so the meaning of these keys depends on which state reads them.
        inputs.AddKey(InputAction.PAUSE, KeyCode.Escape, PadKeyCode.Start);
        inputs.AddKey(InputAction.INVENTORY, KeyCode.I, PadKeyCode.Y);
        inputs.AddKey(InputAction.GRID_FILL, KeyCode.X, PadKeyCode.A);
        inputs.AddKey(InputAction.GRID_CROSS, KeyCode.C, PadKeyCode.B);
        // These two actions use the overload without a pad button and have keyboard bindings only.
        inputs.AddKey(InputAction.TOGGLE_MUSIC, KeyCode.M);
        inputs.AddKey(InputAction.NEXT_MUSIC, KeyCode.N);

        this.vibrations = new VibrationManager_Dummy();
        
        /** Save initialization.
         */
        Save.Init();
        save = Save.Read();
        
        /** Setup states and event messages.
         */
        states.defaultTransition = fadeTransition;
        // Created before registration so that the same instance is stored both in levelState and
        // in the state machine.
        levelState = new GameStateLevel(this);
        states.Add(new GameStateTitle(this), StateID.TITLE);
        states.Add(new GameStateIntro(this), StateID.INTRO);
        states.Add(new GameStateMap(this), StateID.MAP);
        states.Add(levelState, StateID.LEVEL);
        states.Add(new GameStateEnding(this), StateID.ENDING);
        models.RegisterUnique(new QuestStateModel());

        /** Vibration manager
         */
        vibrations.Load();
    }

    public void Run()
    {
        _isRunning = true;
        inputs.Init();
        options.ApplyAll();

        // In debug builds, a non-empty "level" config value skips the title. The level state opens
        // directly with index -1, not the last level, the Desert biome and no quest.
        if (UnityEngine.Debug.isDebugBuild)
        {
            Config config;

            config = new Config();
            config.Load();
            
            string level;

            level = config.GetString("level", "");
            if (!string.IsNullOrEmpty(level))
            {
                states.Play<GameStateLevelInputs>(StateID.LEVEL, new GameStateLevelInputs(-1, level, false, BiomeID.Desert, null));
            }
            else
            {
                states.Play(StateID.TITLE);
            }
        }
        else
        {
            states.Play(StateID.TITLE);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    void Update()
    {
        if (_isRunning)
        {
            float dt;
            
            // Uses unscaledDeltaTime, so changing Time.timeScale does not slow or stop the states,
            // tweens or tasks.
            dt = UnityEngine.Time.unscaledDeltaTime;
            // Inputs update before states, so states read input captured this frame.
            inputs.Update(dt);
            vibrations.Update(dt);
            states.Update(dt);
            Effects.Update(dt);
            tweener.Update(dt);
            taskRunner.Update(dt);

        }
    }

    void LateUpdate()
    {
        if (_isRunning)
        {
            float dt;
            
            dt = UnityEngine.Time.unscaledDeltaTime;
            // The state machine runs its pending state change after the current state's
            // LateUpdate.
            states.LateUpdate(dt);
        }
    }
}
