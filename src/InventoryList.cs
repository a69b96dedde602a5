/*
 * A serializable list of item IDs with a fixed capacity. Add refuses items once the count equals
 * the capacity, and the copy constructor builds a new list, so the two inventories do not share
 * storage.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InventoryList
{
    public InventoryList( int capacity )
    {
        Capacity = capacity;
        _items = new List<ItemID>();
    }

    public InventoryList( InventoryList other )
    {
        Capacity = other.Capacity;
        _items = new List<ItemID>(other._items);
    }

    public int Capacity { get { return _capacity; } private set { _capacity = value; } }
    public int ItemCount { get { return _items.Count; } }
    public bool IsFull { get { return ItemCount == Capacity; } }

    public bool Add(ItemID item)
    {
        // Returns false and leaves the list unchanged when it is full.
        var isSuccessful = !IsFull;
        if (isSuccessful)
            _items.Add(item);
        return isSuccessful;
    }

    public void RemoveAt( int index )
    {
        _items.RemoveAt(index);
    }

    public ItemID GetAt( int index )
    {
        // Indices past the end give ItemID.None instead of throwing; a negative index still throws
        // from the list.
        if (index >= _items.Count)
            return ItemID.None;
        
        return _items[index];
    }

    public void RemoveAll()
    {
        _items.Clear();
    }


    [SerializeField] private List<ItemID> _items;
    [SerializeField] private int _capacity;
}
