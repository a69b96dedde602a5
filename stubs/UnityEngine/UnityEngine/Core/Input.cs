// Stand-in for the Unity engine (UnityEngine), not the product: Input, keys and mouse as pressed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_pendingPress = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_pendingRelease = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_releaseNextFrame = new HashSet<KeyCode>();
        private static Dictionary<string, KeyCode> s_names;

        public static Vector3 mousePosition { get { return Host.mousePosition; } }

        /// <summary>
        /// Held and down states change only when the host calls BeginFrame, which folds the queued
        /// Press and Release calls into this frame's sets; Unity reads the devices by itself at the
        /// start of every frame.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(MouseKey(button)); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(MouseKey(button)); }

        /// <summary>Axes come from sticks and triggers; the host has none, so every axis rests at 0.</summary>
        public static float GetAxis(string axisName) { return 0f; }

        internal static KeyCode MouseKey(int button)
        {
            if (button < 0 || button > 6)
                throw new ArgumentException("Invalid mouse button index.");
            return KeyCode.Mouse0 + button;
        }

        /// <summary>Unity's key names: "a", "1", "up", "left shift", "[1]", "joystick button 0", "mouse 0"...</summary>
        internal static KeyCode KeyFromName(string name)
        {
            if (s_names == null)
            {
                var names = new Dictionary<string, KeyCode>();
                for (int v = 33; v <= 126; v++)
                    if (Enum.IsDefined(typeof(KeyCode), v))
                        names[((char)v).ToString()] = (KeyCode)v;
                names["backspace"] = KeyCode.Backspace;
                names["tab"] = KeyCode.Tab;
                names["clear"] = KeyCode.Clear;
                names["return"] = KeyCode.Return;
                names["pause"] = KeyCode.Pause;
                names["escape"] = KeyCode.Escape;
                names["space"] = KeyCode.Space;
                names["delete"] = KeyCode.Delete;
                for (int i = 0; i <= 9; i++)
                    names["[" + i + "]"] = KeyCode.Keypad0 + i;
                names["[.]"] = KeyCode.KeypadPeriod;
                names["[/]"] = KeyCode.KeypadDivide;
                names["[*]"] = KeyCode.KeypadMultiply;
                names["[-]"] = KeyCode.KeypadMinus;
                names["[+]"] = KeyCode.KeypadPlus;
                names["enter"] = KeyCode.KeypadEnter;
                names["equals"] = KeyCode.KeypadEquals;
                names["up"] = KeyCode.UpArrow;
                names["down"] = KeyCode.DownArrow;
                names["right"] = KeyCode.RightArrow;
                names["left"] = KeyCode.LeftArrow;
                names["insert"] = KeyCode.Insert;
                names["home"] = KeyCode.Home;
                names["end"] = KeyCode.End;
                names["page up"] = KeyCode.PageUp;
                names["page down"] = KeyCode.PageDown;
                for (int i = 1; i <= 15; i++)
                    names["f" + i] = KeyCode.F1 + (i - 1);
                names["numlock"] = KeyCode.Numlock;
                names["caps lock"] = KeyCode.CapsLock;
                names["scroll lock"] = KeyCode.ScrollLock;
                names["right shift"] = KeyCode.RightShift;
                names["left shift"] = KeyCode.LeftShift;
                names["right ctrl"] = KeyCode.RightControl;
                names["left ctrl"] = KeyCode.LeftControl;
                names["right alt"] = KeyCode.RightAlt;
                names["left alt"] = KeyCode.LeftAlt;
                names["right cmd"] = KeyCode.RightCommand;
                names["left cmd"] = KeyCode.LeftCommand;
                names["alt gr"] = KeyCode.AltGr;
                names["help"] = KeyCode.Help;
                names["print screen"] = KeyCode.Print;
                names["sys req"] = KeyCode.SysReq;
                names["break"] = KeyCode.Break;
                names["menu"] = KeyCode.Menu;
                for (int i = 0; i <= 6; i++)
                    names["mouse " + i] = KeyCode.Mouse0 + i;
                for (int i = 0; i <= 19; i++)
                {
                    names["joystick button " + i] = KeyCode.JoystickButton0 + i;
                    for (int j = 1; j <= 4; j++)
                        names["joystick " + j + " button " + i] = KeyCode.Joystick1Button0 + (j - 1) * 20 + i;
                }
                s_names = names;
            }
            if (name != null && s_names.TryGetValue(name, out var key))
                return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // Host side

        internal static void Press(KeyCode key)
        {
            s_pendingPress.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            s_pendingRelease.Add(key);
        }

        /// <summary>Turns the presses and releases since the last frame into this frame's states.</summary>
        internal static void BeginFrame()
        {
            s_down.Clear();
            foreach (var key in s_releaseNextFrame)
                s_held.Remove(key);
            s_releaseNextFrame.Clear();
            foreach (var key in s_pendingPress)
            {
                if (!s_held.Contains(key))
                    s_down.Add(key);
                s_held.Add(key);
            }
            foreach (var key in s_pendingRelease)
            {
                // Pressed and released between two frames: down and held for this frame, released on the next.
                if (s_pendingPress.Contains(key))
                    s_releaseNextFrame.Add(key);
                else
                    s_held.Remove(key);
            }
            s_pendingPress.Clear();
            s_pendingRelease.Clear();
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_down.Clear();
            s_pendingPress.Clear();
            s_pendingRelease.Clear();
            s_releaseNextFrame.Clear();
        }
    }
}
