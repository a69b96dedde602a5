using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One state of the game FSM, bound to the additive scene named _sceneName. The base state loads
/// nothing: its scene is loaded by Boot, so it reports Loaded. States that load their own scene
/// override Load, Unload and GetLoadState.
/// </summary>
public class GameState
{
    public enum LoadState
    {
        NotLoaded,
        Loading,
        Loaded
    }

    protected Game _game;
    protected string _sceneName;

    public GameState(Game game, string sceneName)
    {
        _game = game;
        _sceneName = sceneName;
    }

    public virtual void Setup(object arg1)
    {
    }

    public virtual void Setup(object arg1, object arg2)
    {
    }

    public virtual void Load()
    {
    }

    public virtual void Unload()
    {
    }

    public virtual LoadState GetLoadState()
    {
        return LoadState.Loaded;
    }

    public virtual void Enter()
    {
    }

    public virtual void Exit()
    {
    }

    public virtual void Update(float dt)
    {
    }

    public virtual void LateUpdate(float dt)
    {
    }

    /// <summary>
    /// Activates or deactivates every root object of this state's scene.
    /// </summary>
    public void ShowRootGameObjects(bool show)
    {
        Scene scene = SceneManager.GetSceneByName(_sceneName);
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            root.SetActive(show);
        }
    }
}
