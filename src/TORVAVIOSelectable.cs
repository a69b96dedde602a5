/*
 * Reports its own selection and deselection, with its RectTransform, to a handler set through
 * SetSelectionChangeHandler, and selects itself when the pointer enters it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TORVAVIOSelectable : Selectable, IPointerEnterHandler, IFTKSelectable
{
    public bool SelectOnHover = true;

    SelectionChangeHandler _selectionChangedHandler;

    public void SetSelectionChangeHandler(SelectionChangeHandler handler)
    {
        _selectionChangedHandler = handler;
    }

    public Selectable GetSelectable()
    {
        return this;
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        // With no handler set, selection changes are simply not reported.
        _selectionChangedHandler?.Invoke(true, GetComponent<RectTransform>());
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        _selectionChangedHandler?.Invoke(false, GetComponent<RectTransform>());
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (SelectOnHover)
        {
            // Hovering moves the selection, so pointer and gamepad navigation share one selected
            // element.
            Select();
        }
    }
}
