/*
 * Turns pointer and directional input into a selected grid cell and passes each fill or cross
 * action to an IGridSelectorHandler. Update runs once per frame while Interactable is true. In
 * mouse-and-keyboard mode, a press on the grid picks the start cell and the OK or Cancel
 * interaction, a held drag then locks to one row or column, and after that the directional actions
 * can still move the selection. In the other mode, only the combined four-way move and the fill
 * and cross actions are read. The selection is kept in _selection and mirrored to the view through
 * IGridView.Select.
 */
using TORVAVIO;
using UnityEngine;
using UnityEngine.UI;


public class GridSelector_PC : IInteractable, IGridSelector {

    public bool Interactable {
        get => _interactable;
        set => _interactable = value;
    }

    private bool _interactable;
    private IGridView _gridView;
    private IGridSelectorHandler _interactionHandler;

    private Vector2Int _selection;
    /// <summary>
    /// Holds the OK or Cancel interaction chosen by the last press and is sent with each SelectCell
    /// call; the mouse path resets it to None once the handler returns true.
    /// </summary>
    private SelectorInteraction _currentInteraction;
    /// <summary>
    /// The cell under the pointer when the tracked button went down. Drag targets are measured from
    /// it, and it only counts while _hasInitialSelection is true.
    /// </summary>
    private Vector2Int _mouseInitialSelection;
    private bool _hasInitialSelection;
    /// <summary>
    /// The axis a drag is locked to. It stays None until the pointer first leaves the start cell
    /// and is reset when the tracked button is released.
    /// </summary>
    private Direction2 _mouseInteractionDirection;
    /// <summary>
    /// Index of the mouse button being tracked (0 left, 1 right), or -1 when no drag is active.
    /// </summary>
    private int _currentMouseButton = -1;

    /// <summary>
    /// Pointer position from the previous mouse-mode frame, used only to tell whether the pointer
    /// moved.
    /// </summary>
    private Vector3 _lastTouchPos = Vector3.zero;
    
    public GridSelector_PC(IGridView gridView, IGridSelectorHandler interactionHandler) {
        _gridView = gridView;
        _interactionHandler = interactionHandler;
    }
    
    public void Select(int x, int y) {
        _selection = new Vector2Int(x, y);
        _gridView.Select(x, y);
    }

    public void SetInteractable(bool interactable) {
        Interactable = interactable;
    }

    /// <summary>
    /// Steps the selection one cell inside 0..count-1 on the chosen axis, with Up and Right
    /// incrementing. A fresh press uses the Loop helpers and auto-repeats use the Clamp helpers, so
    /// the first press and held repeats can treat the edge differently.
    /// </summary>
    private void MoveSelection(Direction4 moveDirection, bool isFirstInput) {
        int maxX = _gridView.GetHorizontalCellCount() - 1;
        int maxY = _gridView.GetVerticalCellCount() - 1;
        switch (moveDirection) {
            case Direction4.Up:
                int indexY_Up = isFirstInput ? IndexUtils.IncrementLoop(_selection.y, maxY) : IndexUtils.IncrementClamp(_selection.y, maxY); 
                _selection = new Vector2Int(_selection.x, indexY_Up);
                break;
            case Direction4.Down:
                int indexY_Down = isFirstInput ? IndexUtils.DecrementLoop(_selection.y, maxY) : IndexUtils.DecrementClamp(_selection.y, maxY);
                _selection = new Vector2Int(_selection.x, indexY_Down);
                break;
            case Direction4.Left:
                int indexX_Left = isFirstInput ? IndexUtils.DecrementLoop(_selection.x, maxX) : IndexUtils.DecrementClamp(_selection.x, maxX);
                _selection = new Vector2Int(indexX_Left, _selection.y);
                break;
            case Direction4.Right:
                int indexX_Right = isFirstInput ? IndexUtils.IncrementLoop(_selection.x, maxX) : IndexUtils.IncrementClamp(_selection.x, maxX);
                _selection = new Vector2Int(indexX_Right, _selection.y);
                break;
            case Direction4.None:
                break;
        }
        
        // Direction4.None leaves the selection alone and skips the view update.
        if (moveDirection != Direction4.None)
            _gridView.Select(_selection.x, _selection.y);
    }
    
    private void SetSelection(Vector2Int newSelection) {
        _gridView.Select(newSelection.x, newSelection.y);
        _selection = newSelection;
    }

    private void UseOKInteraction() {
        _currentInteraction = SelectorInteraction.OK;
    }
    
    private void UseCancelInteraction() {
        _currentInteraction = SelectorInteraction.Cancel;
    }

    public void Update() {
        
        // Returns before any input is read, so drag state such as the tracked button is left as it
        // was while input is disabled.
        if (!Interactable) return;

        var inputs = Game.Get().inputs;
        var isMouseAndKeyboardMode = inputs.IsMouseAndKeyboardMode();
        
        if (isMouseAndKeyboardMode) {

            bool isFirstInteraction = false;
            bool mouseLeftDown = inputs.GetTouchDown(0);
            bool mouseRightDown = inputs.GetTouchDown(1);
            bool mouseLeft = inputs.GetTouch(0);
            bool mouseRight = inputs.GetTouch(1);
            var mousePos = inputs.GetTouchPos();
            // Hover selection only happens when this is true, so a pointer resting over the grid
            // does not keep overriding keyboard moves.
            bool mouseHasMoved = !Mathf.Approximately((mousePos - _lastTouchPos).magnitude, 0);
            _lastTouchPos = mousePos;
            
            bool isPointerOnGrid = _gridView.GetCellCoords(inputs.GetTouchPos(), out var gridCoords);

            if (isPointerOnGrid) {
                // A new press is only accepted while the other button is not held, so pressing the
                // second button cannot swap OK and Cancel mid-drag. isFirstInteraction marks this
                // frame for the handler.
                if (mouseLeftDown && !mouseRight) {
                    isFirstInteraction = true;
                    _currentMouseButton = 0;
                    _mouseInitialSelection = gridCoords;
                    _hasInitialSelection = true;
                    _selection = gridCoords;
                    UseOKInteraction();
                    _gridView.Select(_selection.x, _selection.y);
                }
                else if (mouseRightDown && !mouseLeft) {
                    isFirstInteraction = true;
                    _currentMouseButton = 1;
                    _mouseInitialSelection = gridCoords;
                    _hasInitialSelection = true;
                    _selection = gridCoords;
                    UseCancelInteraction();
                    _gridView.Select(_selection.x, _selection.y);
                }
                
                // Once a held drag leaves its start cell, the axis stays fixed until release. Any
                // change in y makes it vertical, so a diagonal first step from (2,3) to (3,4)
                // locks the drag to column x = 2.
                if ((mouseLeft || mouseRight) && _mouseInteractionDirection == Direction2.None 
                    && gridCoords != _mouseInitialSelection) {
                
                    var diff = (gridCoords - _mouseInitialSelection);
                    if (diff.y != 0) _mouseInteractionDirection = Direction2.Vertical; 
                    else _mouseInteractionDirection = Direction2.Horizontal;
                }
            } else if (!isPointerOnGrid && (mouseLeftDown || mouseRightDown)) {
                _hasInitialSelection = false;
            }

            // While the tracked button is held, the target is the pointer's cell projected onto
            // the locked row or column, or the start cell before an axis is chosen. IsCoordInside
            // keeps out-of-range targets from being selected, and SelectCell is still called each
            // frame with the current selection.
            if (_currentMouseButton >= 0) {
                if (!inputs.GetTouch(_currentMouseButton)) {
                    _mouseInteractionDirection = Direction2.None;
                    _currentMouseButton = -1;
                }
                else if (_hasInitialSelection) {
                    Vector2Int targetSelection;
                    if (_mouseInteractionDirection == Direction2.Horizontal)
                        targetSelection = new Vector2Int(gridCoords.x, _mouseInitialSelection.y);
                    else if (_mouseInteractionDirection == Direction2.Vertical)
                        targetSelection = new Vector2Int(_mouseInitialSelection.x, gridCoords.y);
                    else targetSelection = _mouseInitialSelection;

                    if (_gridView.IsCoordInside(targetSelection)) {
                        SetSelection(targetSelection);
                    }

                    // A true result clears the interaction, so later frames of the same drag pass
                    // SelectorInteraction.None.
                    if (_interactionHandler?.SelectCell(_selection, _currentInteraction, isFirstInteraction) == true) {
                        _currentInteraction = SelectorInteraction.None;
                    }
                }
            }
            else if (isPointerOnGrid && mouseHasMoved) {
                SetSelection(gridCoords);
            }
            
            // -- Keyboard only from here --
            
            bool fillStart = inputs.GetActionStart(InputAction.GRID_FILL);
            bool crossStart = inputs.GetActionStart(InputAction.GRID_CROSS);
            bool fill = inputs.GetAction(InputAction.GRID_FILL);
            bool cross = inputs.GetAction(InputAction.GRID_CROSS);

            bool firstPress = false;
            var moveDirection = Direction4.None;
            // Only one direction is taken per frame, checked in the order Up, Down, Left, Right.
            // firstPress tells MoveSelection whether this is the initial press or a repeat.
            if (inputs.GetActionRepeated(InputAction.UP, out firstPress)) moveDirection = Direction4.Up;
            else if (inputs.GetActionRepeated(InputAction.DOWN, out firstPress)) moveDirection = Direction4.Down;
            else if (inputs.GetActionRepeated(InputAction.LEFT, out firstPress)) moveDirection = Direction4.Left;
            else if (inputs.GetActionRepeated(InputAction.RIGHT, out firstPress)) moveDirection = Direction4.Right;

            MoveSelection(moveDirection, firstPress);

            // When both actions start in the same frame, fill wins the choice of interaction.
            if (fillStart) {
                UseOKInteraction();
            }
            else if (crossStart) {
                UseCancelInteraction();
            }

            // The handler is called on a new press, or on a move while fill or cross is held, so a
            // held action is applied to each cell moved onto. When it returns true, direction
            // repetition is stopped and the frame ends.
            if (fillStart || (moveDirection != Direction4.None && fill)) {
                if (_interactionHandler?.SelectCell(_selection, _currentInteraction, fillStart) == true) {
                    inputs.StopRepetition(InputAction.UP);
                    inputs.StopRepetition(InputAction.DOWN);
                    inputs.StopRepetition(InputAction.LEFT);
                    inputs.StopRepetition(InputAction.RIGHT);
                    return;
                }
            } else if (crossStart || (moveDirection != Direction4.None && cross)) {
                if (_interactionHandler?.SelectCell(_selection, _currentInteraction, crossStart) == true) {
                    inputs.StopRepetition(InputAction.UP);
                    inputs.StopRepetition(InputAction.DOWN);
                    inputs.StopRepetition(InputAction.LEFT);
                    inputs.StopRepetition(InputAction.RIGHT);
                    return;
                }
            }
        }

        // -- Keyboard input From here--
        else {

            // Non-mouse mode reads one combined four-way move instead of the separate direction
            // actions. When the handler returns true, it also stops that combined repetition.
            bool fillStart = inputs.GetActionStart(InputAction.GRID_FILL);
            bool crossStart = inputs.GetActionStart(InputAction.GRID_CROSS);
            bool fill = inputs.GetAction(InputAction.GRID_FILL);
            bool cross = inputs.GetAction(InputAction.GRID_CROSS);

            bool firstPress = false;
            var moveDirection = inputs.GetMove4DirectionRepeated(out firstPress);
            
            MoveSelection(moveDirection, firstPress);
        
            if (fillStart) {
                UseOKInteraction();
            }
            else if (crossStart) {
                UseCancelInteraction();
            }
            
            
            if (fillStart || (moveDirection != Direction4.None && fill)) {
                if (_interactionHandler?.SelectCell(_selection, _currentInteraction, fillStart) == true) {
                    inputs.StopRepetition(InputAction.UP);
                    inputs.StopRepetition(InputAction.DOWN);
                    inputs.StopRepetition(InputAction.LEFT);
                    inputs.StopRepetition(InputAction.RIGHT);
                    inputs.StopMoveRepetition();
                    return;
                }
            } else if (crossStart || (moveDirection != Direction4.None && cross)) {
                if (_interactionHandler?.SelectCell(_selection, _currentInteraction, crossStart) == true) {
                    inputs.StopRepetition(InputAction.UP);
                    inputs.StopRepetition(InputAction.DOWN);
                    inputs.StopRepetition(InputAction.LEFT);
                    inputs.StopRepetition(InputAction.RIGHT);
                    inputs.StopMoveRepetition();
                }
            }
        }
        
    }
}
