// Stand-in for the Unity engine (UnityEngine), not the product: BoxCollider2D, a box shape.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>Centred on the offset point of the transform; sized by the size and the world scale (rotation is ignored).</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 worldSize = new Vector3(Mathf.Abs(m_Size.x * scale.x), Mathf.Abs(m_Size.y * scale.y), 0f);
                return new Bounds(transform.TransformPoint(offset), worldSize);
            }
        }
    }
}
