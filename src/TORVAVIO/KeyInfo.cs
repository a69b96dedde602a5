/*
 * Holds one input binding across keyboard, mouse and gamepad. The constructor starts the keyboard
 * list with a single key, stores the mouse button as given, and converts the pad button name into
 * a joystick KeyCode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVAVIO
{
    public class KeyInfo
    {
        public List<KeyCode> keyboardKeyList;
        public KeyCode padKey;

        public MouseButton mouseButton;


        public KeyInfo(KeyCode keyboardKey, MouseButton mouseButton, PadKeyCode padKey)
        {
            this.keyboardKeyList = new List<KeyCode>();
            this.keyboardKeyList.Add(keyboardKey);
            this.padKey = GetCrossPlatformPadButton(padKey);
            this.mouseButton = mouseButton;
        }

        /// <summary>
        /// Maps each named pad button to a fixed joystick button, for example A to JoystickButton0
        /// and Y to JoystickButton3.
        /// </summary>
        private KeyCode GetCrossPlatformPadButton(PadKeyCode padButton)
        {
            switch (padButton)
            {
                case PadKeyCode.Y:
                    return KeyCode.JoystickButton3;
                case PadKeyCode.B:
                    return KeyCode.JoystickButton1;
                case PadKeyCode.X:
                    return KeyCode.JoystickButton2;
                case PadKeyCode.A:
                    return KeyCode.JoystickButton0;
                case PadKeyCode.Back:
                    return KeyCode.JoystickButton6;
                case PadKeyCode.Start:
                    return KeyCode.JoystickButton7;
                case PadKeyCode.LB:
                    return KeyCode.JoystickButton4;
                case PadKeyCode.RB:
                    return KeyCode.JoystickButton5;
            }
            // Pad values with no case here fall through to KeyCode.None, so such a binding has no
            // pad key.
            return KeyCode.None;
        }
    }
}
