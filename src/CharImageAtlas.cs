/*
 * Stores key-to-sprite pairs as a serialized list and resolves a key by a linear scan with ordinal
 * string comparison, so the first of duplicate keys wins and a missing key returns null.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "CharImageAtlas", menuName = "GAME/CharImageAtlas")]
public class CharImageAtlas : ScriptableObject
{
    [System.Serializable]
    public struct Item
    {
        public string Key;
        public Sprite Value;
    }

    public List<Item> atlas;

    public Sprite GetSprite(string key)
    {
        foreach(var a in atlas)
        {
            if (a.Key.Equals(key))
                return a.Value;            
        }
        return null;
    }

}
