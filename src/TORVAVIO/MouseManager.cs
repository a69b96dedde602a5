/*
 * Declares the TORVAVIO input enums for mouse buttons, two- and four-way directions, pad key codes
 * and menu button identifiers.
 */
using UnityEngine;

namespace TORVAVIO
{
    public enum MouseButton
    {
        None,
        Left
    }

    public enum Direction2 { None, Horizontal, Vertical }
    /// <summary>
    /// None stands for no direction and is the zero value of each direction enum.
    /// </summary>
    public enum Direction4 { None, Up, Down, Left, Right }

    public enum PadKeyCode
    {
        None,
        A,
        B,
        X,
        Y,
        Back,
        Start,
        LB,
        RB,
    }

    public enum ButtonID
    {
        /// <summary>
        /// NONE is the zero value, so an unset ButtonID reads as NONE.
        /// </summary>
        NONE,
        PLAY,
        OPTIONS,
        TUTORIAL,
        CREDITS,
        QUIT,
        BACK,
        NEXT_LEVEL,
        RESUME,
        BACK_TO_MAP,
        NEXT_MUSIC,
        RETRY,
        LOOSE,
        INVENTORY,
        PAUSE,
        TOGGLE_MUTE_MUSIC
    }
}
