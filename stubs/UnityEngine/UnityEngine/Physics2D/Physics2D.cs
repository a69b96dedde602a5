// Stand-in for the Unity engine (UnityEngine), not the product: Physics2D queries over the colliders' boxes.
namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>The first enabled collider of an active object whose shape holds the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (var go in Host.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var collider in go.GetComponents<Collider2D>())
                {
                    if (collider.enabled && collider.OverlapPoint(point)) return collider;
                }
            }
            return null;
        }
    }
}
