/*
 * Scales a UI target up while it is held, either by a pointer press on this object or by a game
 * input action polled each frame, and restores its scale on release. Both sources feed one
 * combined held state, so the scale changes only when that combined state flips.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonEffectScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public RectTransform    target;
    public float            pressLocalScale = 1.2f;
    public InputAction      inputAction = InputAction.NONE;

    Vector3                 _initialLocalScale;
    bool                    _maintainedByPointer;
    bool                    _maintainedByAction;
    bool                    _maintained;

    public void OnPointerDown(PointerEventData eventData)
    {
        _maintainedByPointer = true;
        RefreshVisual(_maintainedByPointer, _maintainedByAction);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _maintainedByPointer = false;
        RefreshVisual(_maintainedByPointer, _maintainedByAction);
    }

    public void Update()
    {
        if (inputAction != InputAction.NONE)
        {
            var game = Game.Get();
            _maintainedByAction = game.inputs.GetAction(inputAction);
            RefreshVisual(_maintainedByPointer, _maintainedByAction);
        }
    }

    void RefreshVisual(bool maintainedByPointer, bool maintainedByAction)
    {
        var maintained = maintainedByPointer || maintainedByAction;
        // With both pointer and action held, releasing one keeps the combined state true, so no
        // change is applied.
        var changed = _maintained != maintained;
        _maintained = maintained;

        if (changed)
        {
            if (maintained)
            {
                // The scale is captured at press time, so release restores exactly that value.
                _initialLocalScale = target.localScale;
                target.localScale *= pressLocalScale;
            }
            else
            {
                target.localScale = _initialLocalScale;
            }
        }
    }
}
