/// <summary>
/// Names the four states a grid cell can be in; Blank is the zero value.
/// </summary>
public enum CellStatus
{
    Blank,
    Crossed,
    Filled,
    CrossedLocked
}
