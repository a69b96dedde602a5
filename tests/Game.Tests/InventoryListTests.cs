/*
 * Tests InventoryList, a list with a fixed capacity. Add returns false once the list is full, and
 * RemoveAt shifts later items down and leaves ItemID.None in the freed last slot, which Add can
 * fill again.
 */
using Xunit;

public class InventoryListTests
{
    [Fact]
    public void Add_IsRefusedOnceTheListIsFull()
    {
        var inventory = new InventoryList(2);

        Assert.True(inventory.Add(ItemID.Heart));
        Assert.True(inventory.Add(ItemID.Ice));
        Assert.True(inventory.IsFull);
        Assert.False(inventory.Add(ItemID.Fire));

        Assert.Equal(2, inventory.ItemCount);
        Assert.Equal(ItemID.Ice, inventory.GetAt(1));
    }

    [Fact]
    public void Removing_AnItemShiftsTheLaterOnesDownAndFreesASlot()
    {
        var inventory = new InventoryList(3);
        inventory.Add(ItemID.Heart);
        inventory.Add(ItemID.Ice);
        inventory.Add(ItemID.Fire);

        inventory.RemoveAt(0);

        Assert.Equal(ItemID.Ice, inventory.GetAt(0));
        Assert.Equal(ItemID.Fire, inventory.GetAt(1));
        Assert.Equal(ItemID.None, inventory.GetAt(2));
        Assert.True(inventory.Add(ItemID.Thunder));
    }
}
