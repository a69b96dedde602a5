// Stand-in for the Unity player (host), not the product: the clips of the level's win animator.
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The Wait, Win and Loose clips of the win animator are art: nothing plays them here. This
    /// does what they do: each state shows its message, and the Win clip ends with the event that
    /// lets the player continue.
    /// </summary>
    public class WinAnimatorClips : MonoBehaviour
    {
        public Animator animator;
        public AnimWinEvents events;
        public GameObject win;
        public GameObject loose;
        public float winDuration = 1.5f;

        string _state;
        float _time;

        void Start()
        {
            Apply();
        }

        void Update()
        {
            _time += Time.unscaledDeltaTime;
            Apply();
        }

        void Apply()
        {
            var info = animator.GetCurrentAnimatorStateInfo(0);
            string state = info.IsName("Win") ? "Win" : info.IsName("Loose") ? "Loose" : "Wait";
            if (state != _state)
            {
                _state = state;
                _time = 0f;
                win.SetActive(state == "Win");
                loose.SetActive(state == "Loose");
            }
            else if (state == "Win" && !events.allowContinue && _time >= winDuration)
            {
                events.EventAllowContinue();
            }
        }
    }
}
