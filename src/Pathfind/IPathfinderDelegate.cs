using UnityEngine;

namespace Pathfind
{
	public interface IPathfinderDelegate
	{
		int GetNeighborCount(int nodeUID);
		/// <summary>
		/// Takes no node id: the index is that of a neighbor of the node last passed to
		/// GetNeighborCount.
		/// </summary>
		int GetNeighbor(int index);
	}
}
