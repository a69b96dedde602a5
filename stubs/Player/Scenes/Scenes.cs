// Stand-in for the Unity player (host), not the product: the scenes and prefabs the game loads by name, and the boot scene.
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        /// <summary>
        /// Registers the builder of every scene and prefab the game loads by name.
        /// </summary>
        public static void Register()
        {
            Host.RegisterScene("GLOBAL", GlobalScene.Build);
            Host.RegisterScene("Title", TitleScene.Build);
            Host.RegisterScene("Intro", IntroScene.Build);
            Host.RegisterScene("Map", MapScene.Build);
            Host.RegisterScene("Level", LevelScene.Build);
            Host.RegisterScene("Ending", EndingScene.Build);
            Prefabs.Register();
        }

        /// <summary>
        /// The boot scene: Boot, with the loading canvas and camera it removes once loading is done.
        /// </summary>
        public static Boot CreateBoot()
        {
            var canvas = Make.Ui("LoadingCanvas", null).AddComponent<Canvas>();
            var camera = Make.Go("LoadingCamera").AddComponent<Camera>();
            var boot = Make.Go("Boot").AddComponent<Boot>();
            boot._loadingCanvas = canvas;
            boot._loadingCamera = camera;
            return boot;
        }
    }
}
