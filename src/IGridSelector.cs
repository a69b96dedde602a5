public interface IGridSelector
{
    /// <summary>
    /// Lets callers turn selection input off without changing the grid.
    /// </summary>
    void SetInteractable(bool interactable);

    /// <summary>Change grid selection</summary>
    /// <param name="x">Horizontal coord</param>
    /// <param name="y">Vertical coord</param>
    void Select(int x, int y);
}
