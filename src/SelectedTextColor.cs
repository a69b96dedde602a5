using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Colours the Text under this selectable object: selectedColor while it is selected,
/// notSelectedColor otherwise.
/// </summary>
public class SelectedTextColor : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public Color selectedColor = Color.yellow;
    public Color notSelectedColor = Color.white;

    public void OnSelect(BaseEventData eventData)
    {
        GetComponentInChildren<Text>().color = selectedColor;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        GetComponentInChildren<Text>().color = notSelectedColor;
    }
}
