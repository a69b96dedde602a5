// Stand-in for the Unity engine (UnityEngine), not the product: Collider2D, a 2D shape (no physics is simulated).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        /// <summary>The world-space box around the shape.</summary>
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(m_Offset), Vector3.zero);

        /// <summary>Whether the point lies in the shape (its box); z is ignored.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max;
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }
}
