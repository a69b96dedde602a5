/// <summary>
/// Names the actions a player can take on a grid cell or with an item.
/// </summary>
public enum GridInteraction
{
	None,
	FillBlank,
	CrossBlank,
	ClearCross,
	UseItem,
	CancelItem
}
