using UnityEngine;

namespace TORVAVIO
{
    /// <summary>
    /// A simple cross fader. Can fade from one channel to another.
    /// </summary>
    public class CrossFader
    {
        /// <summary>
        /// Channel1 and Channel2 always sum to 1; m_Mix runs from 0 (all channel 1) to 1 (all
        /// channel 2).
        /// </summary>
        public float Channel1 => (1.0f - m_Mix);

        public float Channel2 => (m_Mix); 
        public bool IsFullChannel1 => Channel2 < float.Epsilon;
        public bool IsFullChannel2 => Channel1 < float.Epsilon;
        private float m_Mix;
        private float m_FadeSpeedSign;
        private float m_FadeDuration;

        /// <summary>
        /// Fades to channel 1 over the given duration.
        /// </summary>
        public void FadeToChannel1(float duration)
        {
            // A zero duration jumps straight to the target mix and stops fading, avoiding a divide
            // by zero in Update.
            if (duration == 0)
            {
                m_FadeSpeedSign = 0.0f;
                m_Mix = 0.0f;
                return;
            }
            m_FadeSpeedSign = -1;
            // Update divides by the duration, so 2 seconds moves the mix by 0.5 per second.
            m_FadeDuration = Mathf.Max(0.0001f, duration);
        }

        /// <summary>
        /// Fades to channel 2 over the given duration.
        /// </summary>
        public void FadeToChannel2(float duration)
        {
            if (duration == 0)
            {
                m_FadeSpeedSign = 0.0f;
                m_Mix = 1.0f;
                return;
            }
            m_FadeSpeedSign = 1;
            m_FadeDuration = Mathf.Max(0.0001f, duration);
        }

        /// <summary>
        /// Update and progress the cross fade.
        /// </summary>
        public void Update(float dt)
        {
            if (m_FadeSpeedSign != 0.0f)
            {
                m_Mix += dt / m_FadeDuration * m_FadeSpeedSign;
                // The clamp stops the mix at the target, where the fade ends.
                m_Mix = Mathf.Clamp(m_Mix, 0f, 1f);
                if (m_Mix == (m_FadeSpeedSign > 0f ? 1f : 0f))
                {
                    m_FadeSpeedSign = 0f;
                }
            }
        }

        public bool IsFading()
        {
            return m_FadeSpeedSign != 0f;
        }
    }
}
