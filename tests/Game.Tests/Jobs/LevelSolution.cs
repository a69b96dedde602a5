using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>A level's solution, read by the game's own loader from the level's design.</summary>
public static class LevelSolution
{
    public static GridData Of(string levelName)
    {
        return GridDataLoader.Load(Resources.Load<LevelContent>("Levels/" + levelName + "/content").levelDesign);
    }

    /// <summary>The cells that are (or are not) part of the picture.</summary>
    public static IEnumerable<Vector2Int> Cells(GridData solution, bool filled)
    {
        for (int y = 0; y < solution.height; y++)
        {
            for (int x = 0; x < solution.width; x++)
            {
                if (solution.cells[x, y] == filled)
                {
                    yield return new Vector2Int(x, y);
                }
            }
        }
    }

    /// <summary>Fills, at once, every cell of the picture still blank, as the selector does.</summary>
    public static GridData Fill(string levelName)
    {
        var solution = Of(levelName);
        foreach (var cell in Cells(solution, true).Where(c => Game.Get().levelState.GetStatus(c.x, c.y) == CellStatus.Blank))
        {
            Game.Get().levelState.SelectCell(cell, SelectorInteraction.OK, true);
        }
        return solution;
    }
}
