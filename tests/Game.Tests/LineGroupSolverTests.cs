using System.Collections.Generic;
using Xunit;

public class LineGroupSolverTests
{
    // line: '#' filled by the player, 'x' known empty, '.' unknown. The group asked about is clue
    // number index, starting at begin.
    [Theory]
    [InlineData("..#..", new[] { 1, 1 }, 0, 2, false)] // either clue could be this cell
    [InlineData("..#.#", new[] { 1, 1 }, 0, 2, true)]  // both clues are placed
    [InlineData("xx#..", new[] { 1, 1 }, 0, 2, true)]  // crossed cells leave no room for a clue before it
    [InlineData("#.#", new[] { 1 }, 0, 0, false)]      // the marks fit no placement of the clues
    public void AGroupIsFinishedOnlyWhenEveryPlacementFittingTheMarksPutsThatClueThere(
        string line, int[] sizes, int index, int begin, bool expected)
    {
        var mask = new PlayerLineMask();
        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == '#')
                mask.SetFilled(i);
            else if (line[i] == 'x')
                mask.SetEmpty(i);
        }

        var solver = new LineGroupSolver();
        bool finished = solver.IsGroupFinished(new LineGroup(begin, sizes[index]), index, line.Length, new List<int>(sizes), mask);

        Assert.Equal(expected, finished);
    }
}
