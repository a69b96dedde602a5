using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button for the pointer only: it is not a Selectable, so clicking it leaves the keyboard or
/// gamepad selection where it is.
/// </summary>
public class UnselectableButton : MonoBehaviour, IPointerClickHandler
{
    public delegate void OnClick();

    public event OnClick onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke();
    }
}
