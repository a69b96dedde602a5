/*
 * Raises onClick for both pointer clicks and keyboard or gamepad submit events, but only while the
 * inherited Interactable flag is set.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PButton : PInteractable, IPointerClickHandler, ISubmitHandler 
{
    [System.Serializable]
    public class ButtonEvent : UnityEvent {}

    public ButtonEvent onClick = new ButtonEvent();
 
    public void OnPointerClick(PointerEventData eventData)
    {
        if(Interactable)
        {
            onClick.Invoke();
        }
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if(Interactable)
        {
            onClick.Invoke();
        }
    }
}
