// Stand-in for the Unity engine (UnityEngine), not the product: Application, the paths and quitting as the host sets them.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { return Host.dataPath; } }

        /// <summary>The StreamingAssets folder beside the game's Resources folder (beside the game assembly).</summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>The player saves PlayerPrefs on quitting; the host sees quitRequested and stops.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.s_quitRequested = true;
        }
    }
}
