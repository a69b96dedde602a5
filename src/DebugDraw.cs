using UnityEngine;

/// <summary>
/// Gizmo helpers, for OnDrawGizmos (editor only), in the current Gizmos.color.
/// </summary>
public static class DebugDraw
{
    /// <summary>
    /// A line from to to with an arrow head at each end; the heads lie in the plane normal to axis.
    /// </summary>
    public static void DrawArrowDouble(Vector3 from, Vector3 to, Vector3 axis)
    {
        Gizmos.DrawLine(from, to);
        DrawArrowHead(from, to, axis);
        DrawArrowHead(to, from, axis);
    }

    static void DrawArrowHead(Vector3 tail, Vector3 tip, Vector3 axis)
    {
        Vector3 back = (tail - tip) * 0.2f;
        Vector3 side = Vector3.Cross(axis, back) * 0.5f;
        Gizmos.DrawLine(tip, tip + back + side);
        Gizmos.DrawLine(tip, tip + back - side);
    }
}
