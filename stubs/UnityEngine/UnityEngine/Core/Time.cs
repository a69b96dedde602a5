// Stand-in for the Unity engine (UnityEngine), not the product: Time, advanced by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        internal static bool s_inFrame;
        private static float s_timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        internal static void BeginFrame(float dt)
        {
            s_inFrame = true;
            unscaledDeltaTime = dt;
            // deltaTime is the frame time times timeScale with no upper cap, unlike Unity, which
            // limits it by Time.maximumDeltaTime.
            deltaTime = dt * s_timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void EndFrame()
        {
            frameCount++;
            s_inFrame = false;
        }

        internal static void Reset()
        {
            s_inFrame = false;
            s_timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
        }
    }
}
