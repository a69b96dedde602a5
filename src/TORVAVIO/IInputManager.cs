using UnityEngine;

namespace TORVAVIO
{
    /// <summary>
    /// The flag says whether mouse and keyboard is now the active input.
    /// </summary>
    public delegate void InputDeviceChangeHandler(bool isMouseAndKeyboard);

    /// <summary>
    /// Generic over the game's action enum, so one manager serves any action set.
    /// </summary>
    public interface IInputManager<T_GameActionEnum>
    {
        bool GetAction(T_GameActionEnum id);
        bool GetActionStart(T_GameActionEnum id);

        /// <remarks>Beware: this method modifies the internal state and doesn't necessarily returns always the same values</remarks>
        /// <returns>Returns true when there is a keypress or a repetition (StartRepeat() to stop repeating)</returns>
        bool GetActionRepeated(T_GameActionEnum id, out bool isFirstRepeat);
        /// <summary>
        /// Pairs with GetActionRepeated, which keeps repeat state for each action.
        /// </summary>
        void StopRepetition(T_GameActionEnum id);

        bool AnyActionStart(out T_GameActionEnum id);

        Vector2 GetMove();

        /// <remarks>
        /// Analog movemement supports continuous events between N-S-E-W while the keyboard input only returns single events N-S or E-W.
        /// This method combines inputs to return 4-dir even for continous analog movements.
        /// </remarks>
        Direction4 GetMove4Direction();

        /// <param name="isFirstInput">If true: has just started repetition or direction changed. If false: continuing same direction.</param>
        Direction4 GetMove4DirectionRepeated(out bool isFirstInput);

        Vector2 GetLook();
        /// <summary>
        /// Move counterpart of StopRepetition, used with GetMove4DirectionRepeated.
        /// </summary>
        void StopMoveRepetition();
        Vector3 GetTouchPos();
        bool GetTouchDown();
        bool GetTouch(int id);
        bool GetTouchDown(int id);
        bool GetTouchDown(out Vector3 pos);
        void Init();
        /// <summary>
        /// Takes the frame's delta time.
        /// </summary>
        void Update(float dt);
        void ClearInputs();
        /// <summary>
        /// Sources must use the same action enum type as this manager.
        /// </summary>
        void RegisterInputSource(IInputSource<T_GameActionEnum> source);
        void UnregisterInputSource(IInputSource<T_GameActionEnum> source);
        bool IsMouseAndKeyboardMode();
        void AddInputDeviceChangeHandler(InputDeviceChangeHandler handler);
        void RemoveInputDeviceChangeHandler(InputDeviceChangeHandler handler);
        long GetFrame();
    }
}
