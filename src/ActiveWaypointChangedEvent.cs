/*
 * Serializable UnityEvent carrying the newly active Waypoint, so its listeners can be set in the
 * Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ActiveWaypointChangedEvent : UnityEvent<Waypoint>
{
}
