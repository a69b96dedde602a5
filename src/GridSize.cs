/*
 * Maps a grid's dimensions to its layout sizes, offsets and sprites, kept as a serializable list
 * so entries can be edited as data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GridSize {

    [Serializable]
    public struct Value {
        public Vector2Int size;
        public float xOffsetFromCenter;
        public float yOffsetFromCenter;
        public float gridWidth;
        public float gridHeight;
        public float gridHeightOnReveal;
        public float leftSideSize;
        public float topSideSize;
        public float separatorSize;
        public float numberTextOffset;
        public Sprite frameSprite;
        public Sprite selectorSprite;
        public Sprite selectorBlockedSprite;
        public Sprite crossSprite;
        public Sprite filledSprite;
    }
    
    public List<Value> values = new List<Value>();
    
    /// <summary>
    /// Searches linearly and returns the first entry whose size matches exactly, so of any
    /// duplicates the earlier one wins. With no match it returns a default Value, with zero sizes
    /// and null sprites.
    /// </summary>
    public Value GetSizeValues(Vector2Int size) {
        foreach (var v in values) {
            if (v.size == size) return v;
        }
        return default;
    }
}
