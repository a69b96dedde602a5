using UnityEngine;

namespace TORVAVIO
{
    public static class GridUtils
    {
        /// <summary>
        /// The cells within radius of cell, clamped to a grid of gridSize cells; min and max are
        /// both inclusive.
        /// </summary>
        public static void ExpandFromCell(Vector2Int cell, int radius, Vector2Int gridSize, out Vector2Int min, out Vector2Int max)
        {
            min = new Vector2Int(Mathf.Max(0, cell.x - radius), Mathf.Max(0, cell.y - radius));
            max = new Vector2Int(Mathf.Min(gridSize.x - 1, cell.x + radius), Mathf.Min(gridSize.y - 1, cell.y + radius));
        }
    }
}
