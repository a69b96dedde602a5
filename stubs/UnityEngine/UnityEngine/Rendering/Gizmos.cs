// Stand-in for the Unity engine (UnityEngine), not the product: Gizmos, editor drawing (draws nothing).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
