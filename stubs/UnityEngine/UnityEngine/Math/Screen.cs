// Stand-in for the Unity engine (UnityEngine), not the product: Screen, a fixed 1920x1080 display.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;

        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        /// <summary>The sizes the display offers, smallest first (1920x1080 at two refresh rates).</summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
        };
    }
}
