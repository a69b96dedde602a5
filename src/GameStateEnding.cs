/*
 * Runs the ending state. Load adds the "Ending" scene with the synchronous LoadScene call and sets
 * a flag, so GetLoadState reports Loaded as soon as Load returns. While the state is entered, an
 * EndingFinishedEvent sends the game back to the map state.
 */
using UnityEngine.SceneManagement;

public class GameStateEnding : GameState
{
    private bool _loaded;

    public GameStateEnding(Game game) : base(game, "Ending")
    {
    }

    public override void Enter()
    {
        base.Enter();
        // The listener is removed in Exit, so the handler is live only while this state is
        // current.
        TORVAVIO.EventDispatcher.global.AddListener<EndingFinishedEvent>(EndingFinished);
    }

    public override void Exit()
    {
        base.Exit();
        TORVAVIO.EventDispatcher.global.RemoveListener<EndingFinishedEvent>(EndingFinished);
    }

    public override void Load()
    {
        base.Load();
        SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
        _loaded = true;
    }

    public override LoadState GetLoadState()
    {
        if (_loaded == false)
        {
            return LoadState.NotLoaded;
        }

        return LoadState.Loaded;
    }

    public override void Unload()
    {
        // The flag is cleared right away, even though the scene unload runs asynchronously.
        SceneManager.UnloadSceneAsync(_sceneName);
        _loaded = false;
    }

    void EndingFinished(EndingFinishedEvent e)
    {
        _game.states.Play(Game.StateID.MAP);
    }
}
