/*
 * Loads the game at startup as a chain of asynchronous steps. The GLOBAL, Title, Map and Level
 * scenes are added one after another, then the level description registry is loaded from
 * Resources, and finally the loading canvas and camera are destroyed and the game is run. Each
 * step starts only from the completion callback of the previous one, so the order is fixed. One
 * stopwatch times the whole chain, and _lastWatchTime marks the end of the previous step so each
 * log shows that step's own duration.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boot : MonoBehaviour {
    public Canvas _loadingCanvas;
    public Camera _loadingCamera;
    Stopwatch _loadingWatch = new Stopwatch();
    long _lastWatchTime;

    void Start() {
        _loadingWatch.Start();

        LoadGlobalScene();
    }

    void LoadGlobalScene() {
        // Game is initialised only once GLOBAL has finished loading, and before Title loads,
        // because the title callback already reads Game's states.
        SceneManager.LoadSceneAsync("GLOBAL", LoadSceneMode.Additive).completed += _ => {
            UnityEngine.Debug.Log($"Loaded global scene ({_loadingWatch.ElapsedMilliseconds} ms).");
            _lastWatchTime = _loadingWatch.ElapsedMilliseconds;

            Game.Get().Init();

            LoadTitleScene();
        };
    }

    void LoadTitleScene() {
        SceneManager.LoadSceneAsync("Title", LoadSceneMode.Additive).completed += _ => {
            // The title scene's root objects are hidden as soon as the scene has loaded.
            Game.Get().states.GetState(Game.StateID.TITLE).ShowRootGameObjects(false);

            UnityEngine.Debug.Log($"Loaded title scene ({_loadingWatch.ElapsedMilliseconds - _lastWatchTime} ms).");
            _lastWatchTime = _loadingWatch.ElapsedMilliseconds;

            LoadMapScene();
        };
    }

    void LoadMapScene() {
        SceneManager.LoadSceneAsync("Map", LoadSceneMode.Additive).completed += _ => {
            UnityEngine.Debug.Log($"Loaded map scene ({_loadingWatch.ElapsedMilliseconds - _lastWatchTime} ms).");
            _lastWatchTime = _loadingWatch.ElapsedMilliseconds;

            LoadLevelScene();
        };
    }

    void LoadLevelScene() {
        SceneManager.LoadSceneAsync("Level", LoadSceneMode.Additive).completed += _ => {
            UnityEngine.Debug.Log($"Loaded level scene ({_loadingWatch.ElapsedMilliseconds - _lastWatchTime} ms).");
            _lastWatchTime = _loadingWatch.ElapsedMilliseconds;

            LoadLevelDescriptions();
        };
    }

    /// <summary>
    /// The asset must be named descriptionRegistry in a Resources folder, and Init has to build its
    /// lookup map before the registry is handed to Game.
    /// </summary>
    void LoadLevelDescriptions() {
        var op = Resources.LoadAsync("descriptionRegistry");
        op.completed += _ => {
            UnityEngine.Debug.Log($"Loaded level descriptions ({_loadingWatch.ElapsedMilliseconds - _lastWatchTime} ms).");
            _lastWatchTime = _loadingWatch.ElapsedMilliseconds;

            var descriptionRegistry = op.asset as LevelDescriptionRegistry;
            descriptionRegistry.Init();
            Game.Get().levelDescriptions = descriptionRegistry;

            RunGame();
        };
    }

    void RunGame() {
        _loadingWatch.Stop();
        UnityEngine.Debug.Log($"Loading took {_loadingWatch.ElapsedMilliseconds} ms.");

        Destroy(_loadingCanvas.gameObject);
        Destroy(_loadingCamera.gameObject);

        Game.Get().Run();
    }
}
