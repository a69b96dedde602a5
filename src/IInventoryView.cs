/*
 * Splits an inventory view into a data source and a handler. The data source supplies the item
 * count, sprites, texts and usability by index, and the handler is told which index gets used.
 */
using UnityEngine;

public interface IInventoryViewDataSource
{
    int GetItemCount();
    Sprite GetItemSprite(int index);
    void GetItemTexts(int index, out string name, out string description);
    bool CanItemBeUsed(int index);
}

public interface IInventoryViewHandler
{
    void UseItem(int index);
}
