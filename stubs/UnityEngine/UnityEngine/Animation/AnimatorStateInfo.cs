// Stand-in for the Unity engine (UnityEngine), not the product: AnimatorStateInfo, the state an Animator is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly int _nameHash;
        readonly float _normalizedTime;

        internal AnimatorStateInfo(int nameHash, float normalizedTime)
        {
            _nameHash = nameHash;
            _normalizedTime = normalizedTime;
        }

        /// <summary>The hash the state was played with (no layer paths are known here).</summary>
        public int fullPathHash => _nameHash;

        /// <summary>No state carries a tag here.</summary>
        public int tagHash => 0;

        public float normalizedTime => _normalizedTime;

        /// <summary>No clip data here: states have no duration.</summary>
        public float length => 0f;

        /// <summary>"Win" or "Base Layer.Win" both name a state played as "Win".</summary>
        public bool IsName(string name)
        {
            if (Animator.StringToHash(name) == _nameHash) return true;
            int dot = name.LastIndexOf('.');
            return dot >= 0 && Animator.StringToHash(name.Substring(dot + 1)) == _nameHash;
        }
    }
}
