/// <summary>
/// Holds what the player knows about one cell: it can be marked known empty, known filled, or both,
/// and the marks stay set until Clear resets both.
/// </summary>
public struct PlayerCellMask
{
    public bool IsKnown { get { return IsKnownAsEmpty || IsKnownAsFilled; } }
    public bool IsKnownAsEmpty { get; private set; }
    public bool IsKnownAsFilled { get; private set; }

    public void Clear()
    {
        IsKnownAsEmpty = false;
        IsKnownAsFilled = false;
    }

    public void SetKnownAsEmpty()
    {
        IsKnownAsEmpty = true;
    }

    public void SetKnownAsFilled()
    {
        IsKnownAsFilled = true;
    }
}
