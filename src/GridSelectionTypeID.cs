/// <summary>
/// Names the grid selection shapes: default, a 3x3 zone, or crossing lines.
/// </summary>
public enum GridSelectionTypeID
{
    Default,
    Zone3x3,
    CrossLines
}
