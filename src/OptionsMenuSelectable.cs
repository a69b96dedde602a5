/*
 * Lets a selectable report each selection change to a handler, passing the new state and its
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public interface IFTKSelectable
{
    void SetSelectionChangeHandler(SelectionChangeHandler handler);
    Selectable GetSelectable();
}
public delegate void SelectionChangeHandler(bool isSelected, RectTransform tr);
