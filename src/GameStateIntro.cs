/*
 * Runs the intro state. Load starts an async additive load of the "Intro" scene, and GetLoadState
 * reports NotLoaded, Loading or Loaded from that operation. Enter injects and shows the view and
 * listens for PlayEvent. Play stores the chosen gender and the starting gold, writes the save and
 * moves to the map state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateIntro : GameState
{
    [Inject] public ViewIntro view;
    private AsyncOperation _loadOp;

    public GameStateIntro(Game game) : base(game, "Intro")
    {

    }

    public override void Enter()
    {
        // Injection runs in Enter, after the state machine has seen the load finish, rather than
        // in the constructor.
        View.binder.InjectAll(this);
        view.gameObject.SetActive(true);
        TORVAVIO.EventDispatcher.global.AddListener<PlayEvent>(Play);
    }

    public override void Exit()
    {
        view.gameObject.SetActive(false);
        TORVAVIO.EventDispatcher.global.RemoveListener<PlayEvent>(Play);
    }

    public override void Load()
    {
        base.Load();
        _loadOp = SceneManager.LoadSceneAsync("Intro", LoadSceneMode.Additive);
    }

    public override void Unload()
    {
        base.Unload();
    }

    public override LoadState GetLoadState()
    {
        if (_loadOp == null)
        {
            return LoadState.NotLoaded;
        }

        if (_loadOp.isDone)
        {
            return LoadState.Loaded;
        }
        else
        {
            return LoadState.Loading;
        }
    }

    void Play(PlayEvent e)
    {
        Game game = Game.Get();
        Save save = game.save;

        save.SetGender(e.gender);
        // Gold is reset to the configured initial amount, and the save is written before the state
        // change starts.
        save.Gold = CVarList.Get().initialGold;
        save.Write();

        game.states.Play(Game.StateID.MAP);
    }
}
