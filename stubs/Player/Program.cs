// Stand-in for the Unity player (host), not the product: the start. Boots the game, turns typed lines into key presses and taps, prints what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using TypewriterTextEffectExtendedNamespace;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const float FrameTime = 1f / 60f;

        static object _state;
        static string _music;
        static string _page;
        static GameObject _selected;

        public static int Main(string[] args)
        {
            string dataPath = args.Length > 0
                ? args[0]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".picross-data");
            Directory.CreateDirectory(dataPath);

            Host.dataPath = dataPath;
            Host.isDebugBuild = true;
            Host.log = Console.WriteLine;
            Host.textChanged = (obj, text) =>
            {
                // A line that types out is printed once whole; after each line typed, [typing] shows the part typed so far.
                var typewriter = ((Component)obj).GetComponent<TypewriterTextEffectExtended>();
                if (typewriter == null || (typewriter.IsFinished() && text.Length > 0))
                {
                    Console.WriteLine($"[text] {obj.name}: {text}");
                }
            };

            Console.WriteLine("[help] One line per key: Return, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, " +
                "X (fill), C (cross), I (inventory), D/S (rotate monsters), N (next music), M (mute); tap X Y (a touch at a point of the screen, in fractions of it from the bottom left); or wait N (seconds).");

            Scenes.Register();
            Scenes.CreateBoot();

            // Boot loads its scenes one after another, then the first state shows; the title
            // menu takes input a few seconds after it appears.
            for (int i = 0; i < 600 && _state == null && !Host.quitRequested; i++)
            {
                Frame();
            }
            Run(3f);
            LevelHud.Print();
            PrintPage();
            PrintViews();

            string line;
            while (!Host.quitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);

                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float seconds;
                KeyCode key;
                if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Run(seconds);
                }
                else if (words.Length == 3 && words[0] == "tap" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                {
                    Tap(x, y);
                }
                else if (words.Length == 1 && char.IsLetter(words[0][0]) && Enum.TryParse(words[0], true, out key))
                {
                    Press(key);
                }
                else
                {
                    Console.WriteLine("[?] a key name (Return, Escape, LeftArrow, X, ...), tap X Y or wait N");
                    continue;
                }
                LevelHud.Print();
                PrintPage();
                PrintTyping();
                PrintViews();
            }

            if (Host.quitRequested)
            {
                Console.WriteLine("[quit]");
            }

            // As the Unity player does when the application quits.
            PlayerPrefs.Save();
            return 0;
        }

        /// <summary>
        /// A touch at a point of the screen, given in fractions of its width and height from the
        /// bottom-left corner: the mouse moves there and its left button is pressed.
        /// </summary>
        static void Tap(float x, float y)
        {
            Host.mousePosition = new Vector3(x * Screen.width, y * Screen.height, 0f);
            Press(KeyCode.Mouse0);
        }

        /// <summary>
        /// A key pressed for one frame, then half a second.
        /// </summary>
        static void Press(KeyCode key)
        {
            Host.PressKey(key);
            Frame();
            Host.ReleaseKey(key);
            Run(0.5f);
        }

        static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !Host.quitRequested; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            Host.Frame(FrameTime);
            PrintState();
            PrintMusic();
            PrintSelected();
        }

        /// <summary>
        /// Prints the UI object that takes the keys when the selection moves: what the highlight shows.
        /// </summary>
        static void PrintSelected()
        {
            var eventSystem = UnityEngine.EventSystems.EventSystem.current;
            var selected = eventSystem != null ? eventSystem.currentSelectedGameObject : null;
            if (selected != null && !selected.activeInHierarchy)
            {
                selected = null;
            }
            if (selected != _selected)
            {
                _selected = selected;
                if (selected != null)
                {
                    Console.WriteLine("[selected] " + selected.name);
                }
            }
        }

        /// <summary>
        /// Prints the music when a track starts or is muted or unmuted: what the speakers would play.
        /// </summary>
        static void PrintMusic()
        {
            var manager = MusicManager.Get();
            var source = manager != null ? manager.GetComponent<AudioSource>() : null;
            if (source == null || !source.isPlaying || source.clip == null)
            {
                return;
            }

            string music = source.clip.name + (source.mute ? " (muted)" : "");
            if (music != _music)
            {
                _music = music;
                Console.WriteLine("[music] " + music);
            }
        }

        /// <summary>
        /// Prints the game state when it changes; GameFSM keeps it in a private field.
        /// </summary>
        static void PrintState()
        {
            var game = Game.Get();
            if (game == null)
            {
                return;
            }

            var field = typeof(GameFSM<Game.StateID>).GetField("_currentState", BindingFlags.Instance | BindingFlags.NonPublic);
            var state = field.GetValue(game.states);
            if (state != null && state != _state)
            {
                _state = state;
                foreach (Game.StateID id in Enum.GetValues(typeof(Game.StateID)))
                {
                    if (game.states.GetState(id) == state)
                    {
                        Console.WriteLine("[state] " + id);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the page that a tutorial or the story shows when it changes: their pages are the
        /// children of a PageNavigation or StorySequence, one active at a time.
        /// </summary>
        static void PrintPage()
        {
            string page = null;
            foreach (var go in Host.AllGameObjects())
            {
                if (go.activeInHierarchy && (go.GetComponent<PageNavigation>() != null || go.GetComponent<StorySequence>() != null))
                {
                    foreach (Transform child in go.transform)
                    {
                        if (child.gameObject.activeSelf)
                        {
                            var text = child.GetComponentInChildren<UnityEngine.UI.Text>();
                            page = child.name + (text != null ? ": " + text.text : "");
                        }
                    }
                }
            }
            if (page != _page)
            {
                _page = page;
                if (page != null)
                {
                    Console.WriteLine("[page] " + page);
                }
            }
        }

        /// <summary>
        /// The part of a line typed so far, while it types out.
        /// </summary>
        static void PrintTyping()
        {
            foreach (var go in Host.AllGameObjects())
            {
                var typewriter = go.GetComponent<TypewriterTextEffectExtended>();
                if (typewriter != null && typewriter.isActiveAndEnabled && !typewriter.IsFinished())
                {
                    Console.WriteLine($"[typing] {go.name}: {go.GetComponent<UnityEngine.UI.Text>().text}");
                }
            }
        }

        /// <summary>
        /// The Views now visible, on active objects of the loaded scenes.
        /// </summary>
        static void PrintViews()
        {
            var names = new List<string>();
            foreach (var go in Host.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var view in go.GetComponents<View>())
                {
                    if (view.IsVisible)
                    {
                        names.Add(view.GetType().Name);
                    }
                }
            }
            Console.WriteLine("[views] " + string.Join(" ", names));
        }
    }
}
