// Stand-in for the Unity engine (UnityEngine), not the product: SpriteRenderer, the state of a drawn sprite.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        static Material s_defaultMaterial;

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] SpriteDrawMode m_DrawMode;
        [SerializeField] Vector2 m_Size;

        public SpriteRenderer()
        {
            if (s_defaultMaterial == null) s_defaultMaterial = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
            sharedMaterial = s_defaultMaterial;
        }

        /// <summary>In Simple draw mode the size follows the sprite; in Sliced or Tiled mode it stays as set.</summary>
        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                if (m_DrawMode == SpriteDrawMode.Simple && value != null) m_Size = value.bounds.size;
            }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public SpriteDrawMode drawMode
        {
            get { return m_DrawMode; }
            set { m_DrawMode = value; }
        }

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
