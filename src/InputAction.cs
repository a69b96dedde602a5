/*
 * Names the game's input actions, from UI and movement to grid and menu controls.
 */
using TORVAVIO;

public enum InputAction
{
    UI_OK,
    UI_CANCEL,
    LEFT,
    RIGHT,
    UP,
    DOWN,
    PAUSE,
    INVENTORY,
    GRID_FILL,
    GRID_CROSS,
    TOGGLE_MUSIC,
    NEXT_MUSIC,
    NAVIGATION_PREVIOUS,
    NAVIGATION_NEXT,
    SELECT_NEXT_ENEMY,
    SELECT_PREVIOUS_ENEMY,
    /// <summary>
    /// NONE is the last value, so default(InputAction) is UI_OK and not NONE.
    /// </summary>
    NONE,
}
