/*
 * Tests GridData's line logic: finding runs of filled cells (groups) in a row or column, finding
 * the group that holds a cell, marking groups finished line by line, and counting the lines that
 * have groups to find. Grids are built from strings, one string per row, with '#' as a filled
 * cell, and every test uses the same 4×4 sample.
 */
using System.Collections.Generic;
using Xunit;

public class GridDataTests
{
    // Row y of the grid is rows[y]; '#' is a filled cell.
    static GridData Grid(params string[] rows)
    {
        var grid = new GridData();
        // The width comes from the first row's length. cells is indexed [x, y], column first.
        grid.Alloc(rows[0].Length, rows.Length);
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                grid.cells[x, y] = rows[y][x] == '#';
            }
        }
        return grid;
    }

    // Row 1 and column 1 are empty; row 0 and column 0 end with a group that reaches the last cell.
    static GridData Sample()
    {
        return Grid(
            "#.##",
            "....",
            "#..#",
            "#..#");
    }

    [Fact]
    public void Groups_AreRunsOfFilledCellsWithAnExclusiveEnd()
    {
        var grid = Sample();
        var groups = new List<Range>();

        grid.GetHorizontalGroups(0, groups);
        // Row 0, "#.##", has filled cells 0, 2 and 3, which give the runs [0,1) and [2,4).
        Assert.Equal(new[] { new Range(0, 1), new Range(2, 4) }, groups);

        grid.GetVerticalGroups(0, groups);
        // Going down column 0 the cells read '#', '.', '#', '#', which gives the same two runs.
        Assert.Equal(new[] { new Range(0, 1), new Range(2, 4) }, groups);

        grid.GetHorizontalGroups(2, groups);
        Assert.Equal(new[] { new Range(0, 1), new Range(3, 4) }, groups);
    }

    [Fact]
    public void Find_GivesTheIndexOfTheGroupHoldingTheCellOrMinusOne()
    {
        var grid = Sample();

        // Cell x=3 of row 0 lies in the second run, [2,4), so the index is 1.
        Assert.Equal(1, grid.FindHorizontalGroup(3, 0, out Range row));
        Assert.Equal(new Range(2, 4), row);

        Assert.Equal(1, grid.FindVerticalGroup(0, 3, out Range column));
        Assert.Equal(new Range(2, 4), column);

        // Cell (1,0) is empty, so it belongs to no group.
        Assert.Equal(-1, grid.FindHorizontalGroup(1, 0, out _));
    }

    [Fact]
    public void ALineIsFinishedOnceEachOfItsGroupsIsMarkedOnce()
    {
        var grid = Sample();

        grid.SetHorizontalGroupFinished(0, new Range(0, 1));
        // Marking the same group twice still counts it once, so the line stays unfinished.
        grid.SetHorizontalGroupFinished(0, new Range(0, 1));
        Assert.False(grid.IsHorizontalLineFinished(0));

        grid.SetHorizontalGroupFinished(0, new Range(2, 4));
        Assert.True(grid.IsHorizontalLineFinished(0));

        // Rows and columns keep their marks apart: column 0 starts with the same range.
        Assert.False(grid.IsVerticalLineFinished(0));
        grid.SetVerticalGroupFinished(0, new Range(0, 1));
        grid.SetVerticalGroupFinished(0, new Range(2, 4));
        Assert.True(grid.IsVerticalLineFinished(0));
    }

    [Fact]
    public void Empty_LinesAreFinishedFromTheStartAndNotCountedAsLinesToFind()
    {
        var grid = Sample();

        Assert.True(grid.IsHorizontalLineFinished(1));
        Assert.True(grid.IsVerticalLineFinished(1));
        // Rows 0, 2 and 3 and columns 0, 2 and 3 hold groups, so 3 + 3 = 6. The empty row 1 and
        // column 1 are not counted.
        Assert.Equal(6, grid.GetLineToFindCount());
    }
}
