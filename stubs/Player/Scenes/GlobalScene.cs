// Stand-in for the Unity player (host), not the product: the GLOBAL scene, resident for the whole game.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

namespace Player
{
    public static class GlobalScene
    {
        public static void Build()
        {
            // Game first: it reads the inputs each frame before the other objects update.
            var game = Make.Go("Game").AddComponent<Game>();
            game.musics = Resources.Load<Musics>("Musics");
            game.dropRates = Resources.Load<DropRates>("DropRates");

            var camera = Make.Go("Main Camera");
            camera.tag = "MainCamera";
            var lens = camera.AddComponent<Camera>();
            lens.orthographic = true;
            lens.orthographicSize = 5.4f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Animator>();
            camera.AddComponent<CameraEffects>();

            Make.Go("EventSystem").AddComponent<EventSystem>();

            Make.Go("FadeView").AddComponent<FadeView>();
            Make.Go("QuadFade").AddComponent<QuadFade>();

            // Unlike Unity, where AudioMixer has no public constructor or AddSnapshot and a
            // group's audioMixer is read-only, this stub builds the mixer and the group in code.
            var mixer = new AudioMixer();
            mixer.AddSnapshot("Default");
            mixer.AddSnapshot("Dialog");
            var music = Make.Go("MusicManager").AddComponent<MusicManager>();
            music.mixerGroup = new AudioMixerGroup { audioMixer = mixer, name = "Music" };

            var audio = Make.Go("AudioEventManager").AddComponent<AudioEventManager>();
            foreach (var name in new[] { "DRAW_BLOCK", "DRAW_CROSS", "LOOT_ITEM", "MONSTER_DIE", "SPAWN_ITEM", "START_LEVEL", "TELEPORT" })
            {
                audio.events.Add(new AudioEventManager.NamedEvent { name = name, audioEvent = Make.Audio(name) });
            }
        }
    }
}
