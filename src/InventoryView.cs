using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Inventory popup: buttons[i] shows the data source's item i (extra buttons are hidden), the
/// selector marks the selected one and the texts tell its name and description. Choosing an item
/// (click or submit) hands its index to the handler if it can be used; cancel or the inventory key
/// hands -1 (no item). The handler is called in LateUpdate, after the frame's Updates, so the key
/// that closed the view is not read again by the level in the same frame.
/// </summary>
public class InventoryView : View
{
    public List<InventoryButton> buttons = new List<InventoryButton>();
    public InventoryButtonSelector selector;
    public Text itemName;
    public Text itemDescription;

    IInventoryViewDataSource _dataSource;
    IInventoryViewHandler _handler;
    int _selectedIndex = -1;
    int _shownFrame;
    bool _hasChoice;
    int _choice;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < buttons.Count; ++i)
        {
            int index = i;
            buttons[i].onClick.AddListener(() => Choose(index));
        }
    }

    public void Init(IInventoryViewDataSource dataSource, IInventoryViewHandler handler)
    {
        _dataSource = dataSource;
        _handler = handler;
    }

    protected override void OnSetVisible(bool visible)
    {
        base.OnSetVisible(visible);

        if (visible)
        {
            _shownFrame = Time.frameCount;
            _hasChoice = false;
            Refresh();
        }
    }

    void Refresh()
    {
        int count = _dataSource.GetItemCount();
        var shown = new List<Button>();
        for (int i = 0; i < buttons.Count; ++i)
        {
            bool hasItem = i < count;
            buttons[i].gameObject.SetActive(hasItem);
            if (hasItem)
            {
                buttons[i].GetComponent<Image>().sprite = _dataSource.GetItemSprite(i);
                shown.Add(buttons[i]);
            }
        }
        MenuNavigation.LoopVertical(shown);

        _selectedIndex = -1;
        if (count > 0)
        {
            EventSystem.current.SetSelectedGameObject(buttons[0].gameObject);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
        RefreshSelection();
    }

    void RefreshSelection()
    {
        int selected = buttons.FindIndex(button => button.gameObject.activeInHierarchy && button.IsSelected());
        if (selected == _selectedIndex)
        {
            return;
        }

        _selectedIndex = selected;
        if (selected >= 0)
        {
            string name, description;
            _dataSource.GetItemTexts(selected, out name, out description);
            itemName.text = name;
            itemDescription.text = description;
            selector.SelectedButtonChanged(true, buttons[selected].GetComponent<RectTransform>(), true);
        }
        else
        {
            itemName.text = "";
            itemDescription.text = "";
            selector.SelectedButtonChanged(false, null, false);
        }
    }

    void Choose(int index)
    {
        // An item that cannot be used now stays in the list and the view stays open.
        if (_dataSource.CanItemBeUsed(index))
        {
            _hasChoice = true;
            _choice = index;
        }
    }

    void Update()
    {
        if (IsVisible)
        {
            RefreshSelection();
        }
    }

    void LateUpdate()
    {
        if (!IsVisible)
        {
            return;
        }

        // The frame that opened the view may hold the inventory key that opened it.
        TORVAVIO.IInputManager<InputAction> inputs = Game.Get().inputs;
        if (!_hasChoice && Time.frameCount != _shownFrame &&
            (inputs.GetActionStart(InputAction.UI_CANCEL) || inputs.GetActionStart(InputAction.INVENTORY)))
        {
            _hasChoice = true;
            _choice = -1;
        }

        if (_hasChoice)
        {
            _hasChoice = false;
            _handler.UseItem(_choice);
        }
    }
}
