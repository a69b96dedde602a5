using System.Collections.Generic;

namespace Pathfind
{
    /// <summary>
    /// Depth-first search that returns the first path it reaches, not the shortest one.
    /// </summary>
    public class PathfinderBrute
    {
        private List<int> _path;

        private List<int> _steppedUIDs;

        private IPathfinderDelegate _delegate;

        ////

        public PathfinderBrute(int initialCapacity = 128)
        {
            // stepped UIDs (nodes) on requested path
            _steppedUIDs = new List<int>(initialCapacity);
        }

        public bool FindPath(IPathfinderDelegate pathfindDelegate, int startUID, int endUID, List<int> result)
        {
            _path = result;
            _delegate = pathfindDelegate;

            _steppedUIDs.Clear();
            // The start is marked as visited but never added, so result holds the nodes after
            // start up to end. Result is not cleared here, so the path is added after anything the
            // caller's list already holds.
            _steppedUIDs.Add(startUID);

            return FindEndRecursive(startUID, endUID);
        }

        private bool FindEndRecursive(int currentUID, int endUID)
        {
            // The count is asked again each time, since a deeper search selects other nodes and
            // GetNeighbor answers for the node last counted.
            for (int i = 0; i < _delegate.GetNeighborCount(currentUID); i++)
            {
                int neighborUID = _delegate.GetNeighbor(i);

                // if node is already been selected on path, then skip
                if (_steppedUIDs.Contains(neighborUID))
                {
                    // Nodes stay marked after backtracking, so each node is entered at most once
                    // per search.
                    continue;
                }

                // select node ------>

                _steppedUIDs.Add(neighborUID);
                _path.Add(neighborUID);

                // check if end has been reached ------>

                if (neighborUID == endUID)
                {
                    return true;
                }

                // then find in depth from selected node ------>

                if (FindEndRecursive(neighborUID, endUID))
                {
                    return true;
                }

                // remove last node from path, if target has not been found from this node ------>

                _path.RemoveAt(_path.Count - 1);
            }

            // if everything has been skipped - end is not found, so return false
            return false;
        }
    }
}
