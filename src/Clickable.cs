/*
 * Turns a pointer click on this UI element into the onClick event for code subscribers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Clickable : UIBehaviour, IPointerClickHandler
{
    public delegate void OnClick();

    public event OnClick onClick;
    public void OnPointerClick(PointerEventData eventData)
    {
        onClick();
    }
}
