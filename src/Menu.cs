using System.Collections.Generic;
using TORVAVIO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A vertical menu: buttons[i] sends MenuButtonEvent(buttonIDs[i]) when clicked or submitted.
/// Up/down navigation loops over the buttons.
/// </summary>
public class Menu : MonoBehaviour
{
    public List<Button> buttons = new List<Button>();
    public List<ButtonID> buttonIDs = new List<ButtonID>();

    void Awake()
    {
        for (int i = 0; i < buttons.Count; ++i)
        {
            ButtonID id = buttonIDs[i];
            buttons[i].onClick.AddListener(() => EventDispatcher.global.Send(new MenuButtonEvent(id)));
        }

        MenuNavigation.LoopVertical(buttons);
    }

    public void Select(int index)
    {
        EventSystem.current.SetSelectedGameObject(buttons[index].gameObject);
    }
}
