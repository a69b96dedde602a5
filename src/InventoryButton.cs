/*
 * A UI button that takes event-system selection on hover, but only in mouse-and-keyboard mode and
 * when SelectOnHover is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryButton : UnityEngine.UI.Button, IPointerEnterHandler
{
    public bool SelectOnHover = true;

    public override void OnPointerEnter( PointerEventData eventData )
    {
        base.OnPointerEnter( eventData );
        if( Game.Get().inputs.IsMouseAndKeyboardMode() && SelectOnHover )
        {
            Select();
        }
    }

    public bool IsSelected()
    {
        // Selected means the event system's current selection is this button's own object.
        return EventSystem.current.currentSelectedGameObject == gameObject;
    }
}
