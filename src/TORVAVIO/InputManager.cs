/*
 * Update is the only place that samples devices. It walks every bound action and ORs its keys, its
 * pad button and the registered sources into held and start flags. It then reads the move, look
 * and trigger axes and the mouse, and last settles the device mode. The getters only return what
 * that Update stored, so Update has to run each frame before them. ClearInputs wipes the one-frame
 * press flags for readers later in the same frame. Repeats come from a pair of helpers:
 * UpdateRepeat runs a timer down during Update, and ReadRepeat fires it and reloads it when a
 * getter asks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVAVIO
{
    /// <summary>
    /// Maps game actions to keyboard keys and a pad button (KeyInfo), and reads the pointer from the
    /// mouse. UnityEngine.Input and the registered input sources are sampled once
    /// per Update, so every reader sees the same state during a frame.
    /// Starts in mouse-and-keyboard mode: a bound pad button switches to pad mode, a bound key, a
    /// mouse button or a mouse move switches back.
    /// </summary>
    public class InputManager<T_GameActionEnum> : IInputManager<T_GameActionEnum>
    {
        /// <summary>
        /// A held action or move repeats after REPEAT_DELAY seconds, then every REPEAT_PERIOD.
        /// </summary>
        private const float REPEAT_DELAY = 0.4f;
        private const float REPEAT_PERIOD = 0.1f;
        /// <summary>
        /// Stick values below this count as centred.
        /// </summary>
        private const float STICK_DEAD_ZONE = 0.3f;
        /// <summary>
        /// A trigger axis at or above this value counts as down, and a press is only the frame it
        /// crosses up from below.
        /// </summary>
        private const float TRIGGER_THRESHOLD = 0.5f;
        /// <summary>
        /// Mouse buttons 0, 1 and 2 are sampled, which in Unity's numbering are left, right and
        /// middle.
        /// </summary>
        private const int MOUSE_BUTTON_COUNT = 3;

        /// <summary>
        /// This is a class, not a struct. Update changes the states while enumerating the
        /// dictionary and passes their fields by ref, which only reaches the stored values because
        /// each entry is a shared reference.
        /// </summary>
        private class ActionState
        {
            public KeyInfo keyInfo;
            public bool isHeld;
            public bool isStart;
            /// <summary>
            /// isRepeating is set on a press and cleared on release or by StopRepetition.
            /// repeatTimer counts down in Update and is reloaded by ReadRepeat each time it fires.
            /// </summary>
            public bool isRepeating;
            public float repeatTimer;
        }

        /// <summary>
        /// Holds one entry per action, created by its first AddKey. Actions never bound are absent,
        /// so every getter for them reads false.
        /// </summary>
        private Dictionary<T_GameActionEnum, ActionState> _actions = new Dictionary<T_GameActionEnum, ActionState>();
        private List<IInputSource<T_GameActionEnum>> _sources = new List<IInputSource<T_GameActionEnum>>();
        private List<InputDeviceChangeHandler> _deviceChangeHandlers = new List<InputDeviceChangeHandler>();

        /// <summary>
        /// Starts true, so device change handlers first hear from this class when a bound pad
        /// button goes down.
        /// </summary>
        private bool _isMouseAndKeyboardMode = true;
        private long _frame;

        private Vector2 _move;
        private Vector2 _look;
        private Direction4 _move4;
        private bool _isMove4Start;
        private bool _isMoveRepeating;
        private float _moveRepeatTimer;

        /// <summary>
        /// The previous frame's trigger axes, kept to find the frame each one crosses the
        /// threshold.
        /// </summary>
        private float _leftTrigger;
        private float _rightTrigger;
        private bool _leftTriggerPressed;
        private bool _rightTriggerPressed;

        /// <summary>
        /// The last sampled pointer position. Init seeds it so that the first Update does not take
        /// the starting position as a move.
        /// </summary>
        private Vector3 _touchPos;
        private bool[] _touch = new bool[MOUSE_BUTTON_COUNT];
        private bool[] _touchDown = new bool[MOUSE_BUTTON_COUNT];

        /// <summary>
        /// Binds a keyboard key, and a pad button unless None, to the action. Binding an action again
        /// adds the key to its keys.
        /// </summary>
        public void AddKey(T_GameActionEnum action, KeyCode key, PadKeyCode padKey = PadKeyCode.None)
        {
            ActionState state;
            if (_actions.TryGetValue(action, out state))
            {
                state.keyInfo.keyboardKeyList.Add(key);
                if (padKey != PadKeyCode.None)
                {
                    // A throwaway KeyInfo converts the PadKeyCode into the KeyCode that padKey
                    // holds. It replaces any earlier pad button, so an action has at most one,
                    // while PadKeyCode.None keeps the old one.
                    state.keyInfo.padKey = new KeyInfo(key, MouseButton.None, padKey).padKey;
                }
            }
            else
            {
                state = new ActionState();
                state.keyInfo = new KeyInfo(key, MouseButton.None, padKey);
                _actions.Add(action, state);
            }
        }

        public void Init()
        {
            _touchPos = Input.mousePosition;
        }

        public void Update(float dt)
        {
            // This counts Update calls, so GetFrame follows how often Update is called rather than
            // rendered frames.
            _frame++;

            bool keyboardUsed = false;
            bool padUsed = false;

            foreach (KeyValuePair<T_GameActionEnum, ActionState> pair in _actions)
            {
                ActionState state = pair.Value;
                KeyInfo keyInfo = state.keyInfo;
                bool held = false;
                bool start = false;

                // Only a key going down marks the keyboard as used; a key that is merely held
                // never switches the mode.
                foreach (KeyCode key in keyInfo.keyboardKeyList)
                {
                    held |= Input.GetKey(key);
                    if (Input.GetKeyDown(key))
                    {
                        start = true;
                        keyboardUsed = true;
                    }
                }

                // KeyCode.None means no pad button was bound to this action.
                if (keyInfo.padKey != KeyCode.None)
                {
                    held |= Input.GetKey(keyInfo.padKey);
                    if (Input.GetKeyDown(keyInfo.padKey))
                    {
                        start = true;
                        padUsed = true;
                    }
                }

                // Sources add to held and start but never mark a device as used, so they cannot
                // change the mode.
                foreach (IInputSource<T_GameActionEnum> source in _sources)
                {
                    held |= source.GetKey(pair.Key);
                    start |= source.GetKeyDown(pair.Key);
                }

                // A start counts as held even when a source reports only a down, so GetAction is
                // true on every frame that GetActionStart is.
                state.isHeld = held || start;
                state.isStart = start;
                UpdateRepeat(start, state.isHeld, ref state.isRepeating, ref state.repeatTimer, dt);
            }

            // Sticks and triggers.
            _move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // Every axis name read here must be defined in Unity's input settings, or GetAxis
            // throws an ArgumentException.
            _look = new Vector2(Input.GetAxis("LookHorizontal"), Input.GetAxis("LookVertical"));

            // The dead zone is tested on the whole vector: (0.2, 0.2) has a magnitude of about
            // 0.28 and gives None, while (0.3, 0) gives a direction.
            Direction4 move4 = _move.magnitude >= STICK_DEAD_ZONE ? Geo.AnalogTo4Direction(_move) : Direction4.None;
            // A new or changed direction starts over, like a new key press.
            _isMove4Start = move4 != Direction4.None && move4 != _move4;
            // This is stored only after the comparison above, which needs the previous frame's
            // direction.
            _move4 = move4;
            // Any direction outside the dead zone counts as held, so letting the stick return to
            // centre ends the repetition.
            UpdateRepeat(_isMove4Start, _move4 != Direction4.None, ref _isMoveRepeating, ref _moveRepeatTimer, dt);

            float leftTrigger = Input.GetAxis("LeftTrigger");
            float rightTrigger = Input.GetAxis("RightTrigger");
            // This is an edge test against the last frame's value: 0.4 then 0.6 is a press, while
            // 0.6 then 0.7 is not. The stored values start at 0, so a trigger already down on the
            // first Update counts as pressed.
            _leftTriggerPressed = leftTrigger >= TRIGGER_THRESHOLD && _leftTrigger < TRIGGER_THRESHOLD;
            _rightTriggerPressed = rightTrigger >= TRIGGER_THRESHOLD && _rightTrigger < TRIGGER_THRESHOLD;
            _leftTrigger = leftTrigger;
            _rightTrigger = rightTrigger;

            // Mouse.
            Vector3 touchPos = Input.mousePosition;
            // Any change in pointer position since the last frame counts as mouse use.
            keyboardUsed |= touchPos != _touchPos;
            _touchPos = touchPos;
            for (int i = 0; i < MOUSE_BUTTON_COUNT; ++i)
            {
                _touch[i] = Input.GetMouseButton(i);
                // Only a button going down this frame counts as mouse use, not a button being
                // held.
                _touchDown[i] = Input.GetMouseButtonDown(i);
                keyboardUsed |= _touchDown[i];
            }

            // Keyboard and mouse win when both they and the pad were used in the same frame, and a
            // frame with neither keeps the current mode.
            if (keyboardUsed)
            {
                SetMouseAndKeyboardMode(true);
            }
            else if (padUsed)
            {
                SetMouseAndKeyboardMode(false);
            }
        }

        /// <summary>
        /// Forgets this frame's presses: starts, touches down and trigger presses read false until
        /// the next press.
        /// </summary>
        public void ClearInputs()
        {
            // Held flags, directions, trigger values and repeat timers are kept, so an action
            // still held repeats again once its timer runs down.
            foreach (ActionState state in _actions.Values)
            {
                state.isStart = false;
            }

            for (int i = 0; i < MOUSE_BUTTON_COUNT; ++i)
            {
                _touchDown[i] = false;
            }

            // _move4 is kept, so GetMove4Direction still reports the stick; only the start of a
            // new direction is forgotten.
            _isMove4Start = false;
            _leftTriggerPressed = false;
            _rightTriggerPressed = false;
        }

        // ---------------------------------------------------------------------------
        // Actions
        // ---------------------------------------------------------------------------
        public bool GetAction(T_GameActionEnum id)
        {
            ActionState state;
            return _actions.TryGetValue(id, out state) && state.isHeld;
        }

        public bool GetActionStart(T_GameActionEnum id)
        {
            ActionState state;
            return _actions.TryGetValue(id, out state) && state.isStart;
        }

        public bool GetActionRepeated(T_GameActionEnum id, out bool isFirstRepeat)
        {
            isFirstRepeat = false;

            ActionState state;
            if (_actions.TryGetValue(id, out state) == false)
            {
                return false;
            }

            // When the timer has run out, the first reader in the frame gets the repeat and
            // reloads the timer, so a second reader in that frame gets false. A start, by
            // contrast, is seen by every reader until ClearInputs.
            return ReadRepeat(state.isStart, ref state.isRepeating, ref state.repeatTimer, out isFirstRepeat);
        }

        public void StopRepetition(T_GameActionEnum id)
        {
            ActionState state;
            if (_actions.TryGetValue(id, out state))
            {
                // Repeats stay off until the key is released and pressed again, because only a
                // start sets isRepeating. isStart is untouched, so the press frame still reads
                // true.
                state.isRepeating = false;
            }
        }

        public bool AnyActionStart(out T_GameActionEnum id)
        {
            // When several actions start in one frame, the one returned follows the dictionary's
            // enumeration order, which Dictionary does not define.
            foreach (KeyValuePair<T_GameActionEnum, ActionState> pair in _actions)
            {
                if (pair.Value.isStart)
                {
                    id = pair.Key;
                    return true;
                }
            }

            id = default(T_GameActionEnum);
            return false;
        }

        // ---------------------------------------------------------------------------
        // Sticks and triggers
        // ---------------------------------------------------------------------------
        public Vector2 GetMove()
        {
            return _move;
        }

        public Direction4 GetMove4Direction()
        {
            return _move4;
        }

        public Direction4 GetMove4DirectionRepeated(out bool isFirstInput)
        {
            // On a fire this gives the direction. Otherwise it gives None, also while the stick is
            // held between repeats.
            if (ReadRepeat(_isMove4Start, ref _isMoveRepeating, ref _moveRepeatTimer, out isFirstInput))
            {
                return _move4;
            }

            return Direction4.None;
        }

        public void StopMoveRepetition()
        {
            // Repeats stay off until the stick leaves the dead zone again or changes direction,
            // either of which counts as a new start.
            _isMoveRepeating = false;
        }

        public Vector2 GetLook()
        {
            return _look;
        }

        /// <summary>
        /// True on the frame the left trigger axis goes past half way.
        /// </summary>
        public bool GetLeftTriggerPressed()
        {
            return _leftTriggerPressed;
        }

        public bool GetRightTriggerPressed()
        {
            return _rightTriggerPressed;
        }

        // ---------------------------------------------------------------------------
        // Touch, read from the mouse: touch id is the mouse button
        // ---------------------------------------------------------------------------
        public Vector3 GetTouchPos()
        {
            return _touchPos;
        }

        public bool GetTouchDown()
        {
            // This reads button 0 only, the left mouse button.
            return _touchDown[0];
        }

        public bool GetTouch(int id)
        {
            // id must be 0 to MOUSE_BUTTON_COUNT - 1; any other value throws an
            // IndexOutOfRangeException.
            return _touch[id];
        }

        public bool GetTouchDown(int id)
        {
            return _touchDown[id];
        }

        public bool GetTouchDown(out Vector3 pos)
        {
            pos = _touchPos;
            return _touchDown[0];
        }

        // ---------------------------------------------------------------------------
        // Sources and devices
        // ---------------------------------------------------------------------------
        public void RegisterInputSource(IInputSource<T_GameActionEnum> source)
        {
            // A source added twice is polled twice, which changes nothing because results are
            // ORed, and each Unregister removes one copy.
            _sources.Add(source);
        }

        public void UnregisterInputSource(IInputSource<T_GameActionEnum> source)
        {
            _sources.Remove(source);
        }

        public bool IsMouseAndKeyboardMode()
        {
            return _isMouseAndKeyboardMode;
        }

        public void AddInputDeviceChangeHandler(InputDeviceChangeHandler handler)
        {
            _deviceChangeHandlers.Add(handler);
        }

        public void RemoveInputDeviceChangeHandler(InputDeviceChangeHandler handler)
        {
            _deviceChangeHandlers.Remove(handler);
        }

        /// <summary>
        /// The number of Updates so far.
        /// </summary>
        public long GetFrame()
        {
            return _frame;
        }

        // ---------------------------------------------------------------------------
        // Internal
        // ---------------------------------------------------------------------------
        private void SetMouseAndKeyboardMode(bool isMouseAndKeyboard)
        {
            // Handlers run only on a real change, and they receive the new mode.
            if (_isMouseAndKeyboardMode != isMouseAndKeyboard)
            {
                _isMouseAndKeyboardMode = isMouseAndKeyboard;
                // A copy, so a handler may remove itself.
                foreach (InputDeviceChangeHandler handler in _deviceChangeHandlers.ToArray())
                {
                    handler(isMouseAndKeyboard);
                }
            }
        }

        /// <summary>
        /// A press starts the repetition; it runs down while held and ends on release.
        /// </summary>
        private static void UpdateRepeat(bool start, bool held, ref bool isRepeating, ref float repeatTimer, float dt)
        {
            // Start is tested first, so a press reloads REPEAT_DELAY even while already repeating,
            // and the press frame itself does not run the timer down.
            if (start)
            {
                isRepeating = true;
                repeatTimer = REPEAT_DELAY;
            }
            else if (held)
            {
                repeatTimer -= dt;
            }
            else
            {
                // A release stops the repetition but leaves the timer as it is, and the next press
                // reloads it.
                isRepeating = false;
            }
        }

        /// <summary>
        /// True on the press, then each time the repeat timer runs out, which sets it again.
        /// </summary>
        private static bool ReadRepeat(bool start, ref bool isRepeating, ref float repeatTimer, out bool isFirst)
        {
            isFirst = false;

            if (start)
            {
                // A start fires without touching the timer, which UpdateRepeat has already set to
                // REPEAT_DELAY.
                isFirst = true;
                return true;
            }

            if (isRepeating && repeatTimer <= 0.0f)
            {
                // The timer is reset, not added to, so any overshoot is dropped. At a dt of 0.03,
                // one period of 0.1 takes four frames, or 0.12 s. After a stretch with no reads,
                // the next read fires once, not once for every period missed.
                repeatTimer = REPEAT_PERIOD;
                return true;
            }

            return false;
        }
    }
}
