using System.Collections.Generic;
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

    /// <summary>Fills every cell of the picture, as the grid selector does, a game second apart.</summary>
    public static void Solve(string levelName)
    {
        foreach (var cell in Cells(Of(levelName), true))
        {
            Game.Get().levelState.SelectCell(cell, SelectorInteraction.OK, true);
            GameRun.Run(1f);
        }
    }
}
