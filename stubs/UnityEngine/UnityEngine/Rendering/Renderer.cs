// Stand-in for the Unity engine (UnityEngine), not the product: Renderer, the state of something drawn (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [SerializeField] int m_SortingOrder;
        bool _materialIsInstance;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                _materialIsInstance = false;
            }
        }

        /// <summary>This renderer's own material: the first read makes a copy of the shared one (Unity).</summary>
        public Material material
        {
            get
            {
                if (!_materialIsInstance && m_Material != null)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    _materialIsInstance = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                _materialIsInstance = true;
            }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }    }
}
