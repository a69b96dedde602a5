// Stand-in for the Unity engine (UnityEngine), not the product: Canvas, the root of a UI (nothing is drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_ScaleFactor = 1f;

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        /// <summary>The UI scale (a CanvasScaler sets it).</summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }

        /// <summary>No Canvas above this one.</summary>
        public bool isRootCanvas
        {
            get
            {
                var parent = transform.parent;
                return parent == null || parent.GetComponentInParent<Canvas>(true) == null;
            }
        }

        /// <summary>The topmost Canvas of this one's parents, or this one.</summary>
        public Canvas rootCanvas
        {
            get
            {
                var canvases = GetComponentsInParent<Canvas>(true);
                return canvases.Length > 0 ? canvases[canvases.Length - 1] : this;
            }
        }
    }
}
