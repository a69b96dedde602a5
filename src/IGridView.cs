using UnityEngine;

public interface IGridView
{
    /// <summary>Change grid selection</summary>
    /// <param name="x">Horizontal coord</param>
    /// <param name="y">Vertical coord</param>
    void Select(int x, int y);

    /// <returns>True if cursor is in grid and outputs the cell coords</returns>
    bool GetCellCoords(Vector2 cursorPos, out Vector2Int coords);

    /// <summary>
    /// x pairs with the horizontal count and y with the vertical count.
    /// </summary>
    int GetHorizontalCellCount();
    int GetVerticalCellCount();

    bool IsCoordInside(Vector2Int coords);
}
