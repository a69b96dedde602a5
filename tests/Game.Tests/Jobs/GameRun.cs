using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Boots the game the way the start does (the Player's scene builders, Boot, frames of 1/60 s) and
/// presses keys into it. Each boot gets a new data folder; the previous one is removed.
/// </summary>
public static class GameRun
{
    const float FrameTime = 1f / 60f;
    public static string DataPath { get; private set; }

    public static Game Boot(string config = null, string save = null)
    {
        Host.Reset();
        if (DataPath != null)
        {
            Directory.Delete(DataPath, true);
        }
        DataPath = Directory.CreateTempSubdirectory("picross-tests-").FullName;
        if (config != null)
        {
            File.WriteAllText(Path.Combine(DataPath, "config.txt"), config);
        }
        if (save != null)
        {
            File.WriteAllText(Path.Combine(DataPath, "save.json"), save);
        }
        return Restart();
    }

    /// <summary>Boots the game again on the same data folder, as starting it again does.</summary>
    public static Game Restart()
    {
        Host.Reset();
        TORVAVIO.EventDispatcher.global = new TORVAVIO.EventDispatcher();
        View.binder = new Binder();
        Game.models = new Binder();
        // A new start: Save takes the data folder at its first Init of the process.
        typeof(Save).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Host.dataPath = DataPath;
        Host.isDebugBuild = true;
        Host.log = null;
        Player.Scenes.Register();
        Player.Scenes.CreateBoot();
        for (int i = 0; i < 600 && State() == null; i++)
        {
            Host.Frame(FrameTime);
        }
        Run(3f);
        return Game.Get();
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && !Host.quitRequested; i++)
        {
            Host.Frame(FrameTime);
        }
    }

    /// <summary>Presses a key for one frame, then runs half a second, as a typed line does.</summary>
    public static void Press(params KeyCode[] keys)
    {
        foreach (var key in keys)
        {
            Host.PressKey(key);
            Host.Frame(FrameTime);
            Host.ReleaseKey(key);
            Run(0.5f);
        }
    }

    /// <summary>A touch at a point of the screen (fractions of it), then half a second, as the start's tap line does.</summary>
    public static void Tap(float x, float y)
    {
        Host.mousePosition = new Vector3(x * Screen.width, y * Screen.height, 0f);
        Press(KeyCode.Mouse0);
    }

    public static void Send<T>(T e, float seconds = 1f)
    {
        TORVAVIO.EventDispatcher.global.Send(e);
        Run(seconds);
    }

    /// <summary>The state the game's FSM is in (GameFSM keeps it private).</summary>
    public static Game.StateID? State()
    {
        var game = Game.Get();
        if (game == null)
        {
            return null;
        }
        var current = typeof(GameFSM<Game.StateID>).GetField("_currentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.states);
        return Enum.GetValues<Game.StateID>().Where(id => game.states.GetState(id) == current).Select(id => (Game.StateID?)id).FirstOrDefault();
    }

    public static T Find<T>() where T : Component
    {
        return Host.AllGameObjects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault();
    }

    public static bool Visible<T>() where T : View
    {
        var view = Find<T>();
        return view != null && view.gameObject.activeInHierarchy && view.IsVisible;
    }

    /// <summary>The pages a tutorial view shows now.</summary>
    public static string[] ShownPages<T>() where T : TutorialView
    {
        var pages = Find<T>().GetComponentInChildren<PageNavigation>().transform;
        return Enumerable.Range(0, pages.childCount).Select(pages.GetChild).Where(p => p.gameObject.activeInHierarchy).Select(p => p.name).ToArray();
    }

    /// <summary>The name of the UI object that takes the keys.</summary>
    public static string Selected()
    {
        return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
    }

    public static string SavedJson()
    {
        var path = Path.Combine(DataPath, "save.json");
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    /// <summary>A save as the game writes it: a hero, the levels done, the inventory, the waypoint, rewards, gold.</summary>
    public static string SaveJson(string[] done = null, ItemID[] items = null, int waypoint = 0, ItemID[] rewards = null, int gold = 10)
    {
        var levels = (done ?? new string[0]).Select(id => "{\"id\":\"" + id + "\",\"done\":true,\"rank\":0}");
        var itemIds = (items ?? new ItemID[0]).Select(i => ((int)i).ToString());
        var rewardIds = (rewards ?? new ItemID[0]).Select(i => ((int)i).ToString());
        return "{\"version\":2,\"gender\":1,\"levels\":[" + string.Join(",", levels) + "],\"items\":{\"_items\":[" + string.Join(",", itemIds) +
            "],\"_capacity\":5},\"numMaxLifeItems\":0,\"rewards\":[" + string.Join(",", rewardIds) + "],\"map\":{\"currentWaypointIndex\":" + waypoint + "},\"gold\":" + gold + "}";
    }
}
