using UnityEngine;

namespace Pathfind
{
	public interface IPathfinderDelegate
	{
		int GetNeighborCount(int nodeUID);
		/// <summary>
		/// Takes no node id, so the index alone must identify which neighbor is meant.
		/// </summary>
		int GetNeighbor(int index);
	}
}
