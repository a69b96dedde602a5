using UnityEngine;

/// <summary>
/// Builds a rectangular frame mesh, centred on this object, into its MeshFilter. The outer border
/// lies outside the width x height rectangle, the inner border inside it, both thickness wide.
/// </summary>
public class BorderMesh : MonoBehaviour
{
    public float width = 1f;
    public float height = 1f;
    public float thickness = 0.1f;
    public bool isInnerBorder;

    public void GenerateMesh()
    {
        float halfWidth = width * 0.5f;
        float halfHeight = height * 0.5f;
        float outerOffset = isInnerBorder ? 0f : thickness;
        float innerOffset = isInnerBorder ? -thickness : 0f;

        float ox = halfWidth + outerOffset;
        float oy = halfHeight + outerOffset;
        float ix = halfWidth + innerOffset;
        float iy = halfHeight + innerOffset;

        // Corners bottom-left, bottom-right, top-right, top-left: outer ones 0-3, inner ones 4-7.
        var vertices = new Vector3[]
        {
            new Vector3(-ox, -oy), new Vector3(ox, -oy), new Vector3(ox, oy), new Vector3(-ox, oy),
            new Vector3(-ix, -iy), new Vector3(ix, -iy), new Vector3(ix, iy), new Vector3(-ix, iy),
        };

        // One quad per side, two clockwise triangles each.
        var triangles = new int[24];
        for (int side = 0; side < 4; ++side)
        {
            int next = (side + 1) % 4;
            int t = side * 6;
            triangles[t + 0] = side;
            triangles[t + 1] = side + 4;
            triangles[t + 2] = next + 4;
            triangles[t + 3] = side;
            triangles[t + 4] = next + 4;
            triangles[t + 5] = next;
        }

        var mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateBounds();
        GetComponent<MeshFilter>().mesh = mesh;
    }
}
