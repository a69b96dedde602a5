/*
 * Tests GridDataLoader building a grid from a texture and from a text file under
 * Application.streamingAssetsPath. The text cases write a file with a unique name, load it by that
 * name, and in finally delete the file, and the folder too if the test created it. Errors are
 * captured by pointing Host.log at a list.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GridDataLoaderTests
{
    [Fact]
    public void ATextureGivesAGridOfItsSizeWhereRedUnderHalfIsFilledAndRow0IsTheBottom()
    {
        var white = Color.white;
        var texture = new Texture2D(3, 2);
        // SetPixels reads the array left to right, starting from the bottom row, so the first
        // three colours are row 0.
        texture.SetPixels(new[]
        {
            Color.black, white, white,                                    // bottom row
            white, new Color(0.4f, 1f, 1f), new Color(0.6f, 0f, 0f),      // top row
        });

        var grid = GridDataLoader.Load(texture);

        Assert.Equal(new Vector2Int(3, 2), grid.Size);
        // cells is indexed [x, y], so each inner pair is one column, bottom row first. Black (red
        // 0) and the pixel with red 0.4 are filled; the pixel with red 0.6 is not, whatever its
        // other channels.
        bool[,] expected = { { true, false }, { false, true }, { false, false } };
        Assert.Equal(expected, grid.cells);
    }

    [Fact]
    public void ATextFileGivesItsSizeOnLine2AndItsRowsFromLine4()
    {
        // Cells are separated by single spaces, '#' is filled and '.' is empty: row 0, "# . #",
        // fills cells[0,0] and cells[2,0].
        var grid = LoadText("picross", "size", "3 2", "cells", "# . #", ". # .");

        Assert.Equal(new Vector2Int(3, 2), grid.Size);
        bool[,] expected = { { true, false }, { false, true }, { true, false } };
        Assert.Equal(expected, grid.cells);
    }

    [Fact]
    public void AShortRowInATextFileIsAnErrorAndStopsTheReading()
    {
        var errors = new List<string>();
        var previousLog = Host.log;
        Host.log = errors.Add;
        try
        {
            // The second cell row has one cell where two are needed. Row 0 is still read, but the
            // third row is not, so cells[1,1] stays false.
            var grid = LoadText("picross", "size", "2 2", "cells", "# #", "#", "# #");

            Assert.Contains(errors, line => line.Contains("Invalid format"));
            Assert.True(grid.cells[0, 0] && grid.cells[1, 0]);
            Assert.False(grid.cells[1, 1]);
        }
        finally
        {
            Host.log = previousLog;
        }
    }

    static GridData LoadText(params string[] lines)
    {
        // A GUID in the name keeps this run from colliding with a file left by another run.
        var name = "h8-grid-" + System.Guid.NewGuid().ToString("N") + ".txt";
        var folder = Application.streamingAssetsPath;
        bool madeFolder = !Directory.Exists(folder);
        Directory.CreateDirectory(folder);
        var path = folder + "/" + name;
        File.WriteAllLines(path, lines);
        try
        {
            return GridDataLoader.Load(name);
        }
        finally
        {
            File.Delete(path);
            if (madeFolder)
                Directory.Delete(folder);
        }
    }
}
