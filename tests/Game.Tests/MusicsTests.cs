using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MusicsTests
{
    [Theory]
    [InlineData("boss", "village")]    // the boss music goes on with the first biome
    [InlineData("village", "plain")]   // a biome goes on with the next one
    [InlineData("plain", "village")]   // the last biome wraps to the first
    [InlineData("title", "title")]     // a music outside the biomes stays
    public void TheNextLevelMusicFollowsTheBiomeList(string current, string expected)
    {
        var clips = new Dictionary<string, AudioClip>();
        foreach (var name in new[] { "boss", "village", "plain", "title" })
        {
            clips[name] = new AudioClip { name = name };
        }
        var musics = ScriptableObject.CreateInstance<Musics>();
        musics.title = clips["title"];
        musics.boss = clips["boss"];
        musics.biomes = new List<Musics.LevelMusic>
        {
            new Musics.LevelMusic { id = BiomeID.Village, clip = clips["village"] },
            new Musics.LevelMusic { id = BiomeID.Plain, clip = clips["plain"] },
        };

        Assert.Same(clips[expected], musics.GetNextMusic(clips[current]));
    }
}
