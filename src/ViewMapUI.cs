using TORVAVIO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map overlay with the waypoint select button and the select/cancel buttons.
/// </summary>
public class ViewMapUI : View
{
	[SerializeField] private CanvasGroup _waypointSelectButton;

	
	[SerializeField] private Text _textWaypointSelectButton;
        
	[SerializeField] private GameObject _buttonSelect;
	
	[SerializeField] private GameObject _buttonCancel;

	public void ShowWaypointSelectButton(bool visible)
	{
		// The alpha, not the object, is changed, so the hidden button keeps its place in the layout;
		// hidden, it takes no click or selection.
		_waypointSelectButton.alpha = visible ? 1f : 0f;
		_waypointSelectButton.interactable = visible;
		_waypointSelectButton.blocksRaycasts = visible;
	}

	public void SetWaypointSelectText(string text)
	{
		_textWaypointSelectButton.text = text;
	}

	public void SetButtonsVisible(bool visible)
	{
		_buttonCancel.SetActive(visible);
		_buttonSelect.SetActive(visible);
	}
}
