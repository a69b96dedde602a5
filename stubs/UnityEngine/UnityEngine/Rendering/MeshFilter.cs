// Stand-in for the Unity engine (UnityEngine), not the product: MeshFilter, the mesh of an object.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

    }
}
