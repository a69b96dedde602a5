/*
 * Defines how a caller supplies each position's cost and fills a given list with that position's
 * neighbors.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pathfind
{
	public interface IPathfindDelegate
	{
		int GetCost(Position position);
		void GetNeighbors(Position position, List<Position> neighbors);
	}
}
