// Stand-in for the Unity engine (UnityEngine), not the product: Animation (legacy), the clip played (nothing moves).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Animation;

        public AnimationClip clip
        {
            get { return m_Animation; }
            set { m_Animation = value; }
        }

        /// <summary>True once Play has started a clip (no clip ends here).</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            if (m_Animation == null) return false;
            isPlaying = true;
            return true;
        }
    }
}
