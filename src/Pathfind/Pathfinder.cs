/*
 * Finds a cheapest path with A* search: the delegate supplies each position's neighbors and the
 * cost of entering them, and a Manhattan-distance estimate orders the search. _frontier holds
 * positions still to expand, keyed by cost so far plus estimate, and _nodes keeps the best known
 * cost and predecessor of every position reached. When the end is popped, the path is rebuilt by
 * walking predecessors back to the start. The buffers are kept between calls and cleared at the
 * start of each FindPath.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pathfind
{
    public class Pathfinder
    {
        /// <summary>
        /// Best route found so far to one position: the position it was reached from and the summed
        /// entry costs from the start.
        /// </summary>
        private class NodeData
        {
            public Position previousPosition;
            
            public int totalCost;

            public NodeData(Position previousPosition, int totalCost)
            {
                this.previousPosition = previousPosition;
                this.totalCost = totalCost;
            }
        }

        ////

        private List<Position> _neighborsBuffer;

        /// <summary>
        /// Min-heap of positions to expand; a position may sit in it more than once if a cheaper
        /// route was found after it was pushed.
        /// </summary>
        private PriorityQueue<Position> _frontier;

        /// <summary>
        /// Cleared per call; a key present here means the position has been reached at least once.
        /// </summary>
        private Dictionary<Position, NodeData> _nodes;

        ////

        public Pathfinder()
        {
            _neighborsBuffer = new List<Position>();

            _frontier = new PriorityQueue<Position>();

            _nodes = new Dictionary<Position, NodeData>();
        }

        /// <summary>
        /// Finds path between selected positions and returns total cost of the path.
        /// </summary>
        public int FindPath(IPathfindDelegate pathfindDelegate, Position start, Position end, List<Position> result)
        {
            result.Clear();

            // total cost of the path, zero means that path is not found
            int totalCost = 0;

            _frontier.Clear();
            
            _nodes.Clear();

            _frontier.Push(start, 0);

            // data of origin path node
            _nodes[start] = new NodeData(Position.none, 0);

            while (_frontier.Count > 0)
            {
                Position currentPosition = _frontier.Pop();

                // Reads the current best data, which may be cheaper than what the popped entry's
                // priority was built from.
                var currentData = _nodes[currentPosition];

                // Start equal to end gives a total of 0, so it is reported as not found and result
                // stays empty.
                if (currentPosition.Equals(end))
                {
                    totalCost = currentData.totalCost;

                    break;
                }

                _neighborsBuffer.Clear();

                pathfindDelegate.GetNeighbors(currentPosition, _neighborsBuffer);

                for (int i = 0, count = _neighborsBuffer.Count; i < count; i++)
                {
                    var neighborPosition = _neighborsBuffer[i];

                    // Cost is paid on entering a position, so the start's own cost is never
                    // counted.
                    int cost = currentData.totalCost + pathfindDelegate.GetCost(neighborPosition);

                    // Only a first visit or a strictly cheaper route overwrites the record and
                    // queues the position again.
                    if (!_nodes.ContainsKey(neighborPosition) || cost < _nodes[neighborPosition].totalCost)
                    {
                        _nodes[neighborPosition] = new NodeData(currentPosition, cost);

                        // Example: cost 4 at (1,2) with end (4,0) gives priority 4 + 3 + 2 = 9.
                        int priority = cost + Heuristic(neighborPosition, end);

                        _frontier.Push(neighborPosition, priority);
                    }
                }
            }

            if (totalCost > 0)
            {
                var position = end;
                // The end is present in _nodes because it was popped from the frontier.
                var data = _nodes[position];

                while (true)
                {
                    result.Add(position);

                    position = data.previousPosition;

                    if (position.Equals(Position.none))
                    {
                        break;
                    }

                    data = _nodes[position];
                }

                // The walk collected end back to start; reversing gives start first, end last,
                // both included.
                result.Reverse();
            }

            return totalCost;
        }

        private static int Heuristic(Position current, Position end)
        {
            return Mathf.Abs(end.x - current.x) + Mathf.Abs(end.y - current.y);
        }
    }
}
