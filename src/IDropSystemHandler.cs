/// <summary>
/// Asks a handler to drop an item that lasts for a given lifetime.
/// </summary>
public interface IDropSystemHandler
{
    void DropItem(ItemID itemID, float dropLifeTime);
}
