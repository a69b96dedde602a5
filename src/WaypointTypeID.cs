/// <summary>
/// Names the map waypoint kinds: none, level, shop or teleporter.
/// </summary>
public enum WaypointTypeID
{
    None,
    Level,
    Shop,
    Teleporter
}
