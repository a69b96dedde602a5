/*
 * An asset listing the game's music clips, with per-biome clips kept in a list. GetNextMusic steps
 * through the biome music in list order, wrapping from the last biome to the first and moving from
 * the boss clip to the first biome.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

[CreateAssetMenu(fileName = "musics", menuName = "GAME/Musics", order = 1)]
public class Musics : ScriptableObject
{
    [Serializable]
    public struct LevelMusic
    {
        public BiomeID      id;
        public AudioClip    clip;
    };

    public AudioClip title;
    public AudioClip storyIntro;
    public AudioClip storyOutro;
    public AudioClip tuto;
    public AudioClip mapA;
    public AudioClip mapB;
    public List<LevelMusic> biomes;
    public AudioClip boss;
    public AudioClip shop;

    public AudioClip FindLevelMusic(BiomeID id)
    {
        var music = biomes.Find(x => x.id == id);
        // List.Find returns a default struct when no biome matches, so the result is then null.
        return music.clip;
    }

    public AudioClip GetNextMusic(AudioClip music)
    {
        if(music == boss)
        {
            return biomes[0].clip;
        }

        for (int i = 0; i < biomes.Count; ++i)
        {
            if(biomes[i].clip == music)
            {
                if (i == biomes.Count -1) // Last one.
                    return biomes[0].clip; // Back to first biome music.
                else
                    return biomes[i+1].clip;
            }
        }

        // A clip that is neither the boss clip nor any biome clip is returned unchanged.
        return music;
    }
}
