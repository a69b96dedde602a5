/*
 * Tests two searches through small delegates. Grid supplies digit costs and four-way neighbours to
 * Pathfinder, which returns the total cost and fills a path list. Graph supplies adjacency lists
 * to PathfinderBrute, which reports whether a path exists and fills the nodes it took.
 */
using System.Collections.Generic;
using Pathfind;
using Xunit;

public class PathfinderTests
{
    // A 3x3 grid with 4-way moves. Entering a cell costs its digit; '#' cells cannot be entered.
    // rows[0] is y = 0.
    class Grid : IPathfindDelegate
    {
        readonly string[] _rows;

        public Grid(params string[] rows)
        {
            _rows = rows;
        }

        char At(Position p)
        {
            bool inside = p.y >= 0 && p.y < _rows.Length && p.x >= 0 && p.x < _rows[p.y].Length;
            // Cells outside the rows count as '#', so GetNeighbors never offers an off-grid
            // position.
            return inside ? _rows[p.y][p.x] : '#';
        }

        public int GetCost(Position position)
        {
            // Subtracting '0' turns the digit into its value, so '9' gives 9.
            return At(position) - '0';
        }

        public void GetNeighbors(Position position, List<Position> neighbors)
        {
            foreach (var next in new[] { position.North(), position.East(), position.South(), position.West() })
            {
                if (At(next) != '#')
                    neighbors.Add(next);
            }
        }
    }

    [Fact]
    public void TheCheapestPathIsFoundFromStartToEndWithItsTotalCost()
    {
        var grid = new Grid(
            "191",
            "111",
            "111");
        var path = new List<Position>();

        // The straight route through (1,0) costs 9 + 1 = 10. The detour enters (0,1), (1,1), (2,1)
        // and (2,0) at 1 each, so 4. The start cell is not charged, yet it appears in the path.
        int cost = new Pathfinder().FindPath(grid, new Position(0, 0), new Position(2, 0), path);

        Assert.Equal(4, cost);
        Assert.Equal(new[] { new Position(0, 0), new Position(0, 1), new Position(1, 1), new Position(2, 1), new Position(2, 0) }, path);
    }

    [Fact]
    public void AnUnreachableEndGivesNoPathAndAZeroCost()
    {
        var grid = new Grid(
            "1#1",
            "1#1",
            "1#1");
        // The path starts with a stray entry, so Assert.Empty shows FindPath clears it rather than
        // merely adding nothing.
        var path = new List<Position> { new Position(9, 9) };

        int cost = new Pathfinder().FindPath(grid, new Position(0, 0), new Position(2, 0), path);

        Assert.Equal(0, cost);
        Assert.Empty(path);
    }

    // Nodes with their neighbors; GetNeighbor answers for the node last counted.
    class Graph : IPathfinderDelegate
    {
        readonly int[][] _neighbors;
        int _node;

        public Graph(params int[][] neighbors)
        {
            _neighbors = neighbors;
        }

        public int GetNeighborCount(int nodeUID)
        {
            // Records the node, so GetNeighbor must follow a GetNeighborCount call for the same
            // node.
            _node = nodeUID;
            return _neighbors[nodeUID].Length;
        }

        public int GetNeighbor(int index)
        {
            return _neighbors[_node][index];
        }
    }

    [Fact]
    public void TheBruteSearchBacksOutOfADeadEndAndGoesOnFromTheNodeItLeft()
    {
        // 0 leads to the dead end 1 -> 3 and to 2 -> 4.
        var graph = new Graph(new[] { 1, 2 }, new[] { 3 }, new[] { 4 }, new int[0], new int[0]);
        var path = new List<int>();

        Assert.True(new PathfinderBrute().FindPath(graph, 0, 4, path));
        // The path holds neither the start node 0 nor the dead end 1, only the nodes from 0 to 4.
        Assert.Equal(new[] { 2, 4 }, path);
    }
}
