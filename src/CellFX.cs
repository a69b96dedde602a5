/// <summary>
/// Names the visual effect a grid cell can show; None is the zero value.
/// </summary>
public enum CellFX
{
	None,
	Thunder,
	Fire
}
