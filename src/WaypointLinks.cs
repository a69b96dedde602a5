/*
 * Sorts a waypoint's inspector-assigned links into up, down, left and right neighbours, using the
 * direction between their positions. Each link is written both ways, so the other waypoint points
 * back. Direction lookups return the Waypoint component that the neighbour cached in Awake.
 */
using TORVAVIO;
using UnityEngine;

public class WaypointLinks : MonoBehaviour {
	[HideInInspector]
	public int UID = -1;

	[Header("Link")]
	public WaypointLinks[] links;

	[HideInInspector]
	public WaypointLinks upLink;

	[HideInInspector]
	public WaypointLinks downLink;

	[HideInInspector]
	public WaypointLinks leftLink;

	[HideInInspector]
	public WaypointLinks rightLink;

	public bool Walkable {
		get;
		set;
	}

	private Waypoint _waypoint;

	public void ClearLinks() {
		upLink = null;
		downLink = null;
		leftLink = null;
		rightLink = null;
	}

	public void ResolveLinkPerDirection() {
		// Unlike OnDrawGizmos, this does not check whether links is null. When two links fall in
		// the same direction, the later one wins.
		foreach (var link in links) {
			if (link != null) {
				var direction				= Geo.AnalogTo4Direction(link.transform.position - transform.position);
				var oppositeDirection		= Geo.OppositeDirection(direction);

				SetLinkedWaypoint(direction, link);
				// Writing the reverse slot means a link listed on only one side still connects
				// both waypoints.
				link.SetLinkedWaypoint(oppositeDirection, this);
			}
		}
	}

	public void SetLinkedWaypoint(Direction4 direction, WaypointLinks linkedWaypoint) {
		switch (direction) {
			case Direction4.Left:
				leftLink  = linkedWaypoint;
				break;
			case Direction4.Right:
				rightLink = linkedWaypoint;
				break;
			case Direction4.Up:
				upLink    = linkedWaypoint;
				break;
			case Direction4.Down:
				downLink  = linkedWaypoint;
				break;
		}
	}

	public Waypoint GetWaypointByDirection(Direction4 direction) {
		switch(direction) {
			case Direction4.Left:
				// Gives null if the slot is empty or if the neighbour has no Waypoint component.
				return leftLink?._waypoint;

			case Direction4.Right:
				return rightLink?._waypoint;

			case Direction4.Up:
				return upLink?._waypoint;

			case Direction4.Down:
				return downLink?._waypoint;

			default: return null;
		}
	}

	void Awake () {
        _waypoint = GetComponent<Waypoint>();
	}

	void OnDrawGizmos () {
		if (links != null) {
			Gizmos.color = Color.red;
			foreach(var link in links) {
				if (link != null) {
					DebugDraw.DrawArrowDouble(transform.position, link.transform.position,
						Vector3.forward);
				}
			}
		}
	}
}
