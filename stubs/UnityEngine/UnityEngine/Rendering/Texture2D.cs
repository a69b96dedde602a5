// Stand-in for the Unity engine (UnityEngine), not the product: Texture2D, a pixel array in memory (row 0 at the bottom).
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] _pixels;

        /// <summary>A blank 0x0 texture (the data loader's placeholder).</summary>
        public Texture2D() : this(0, 0)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        /// <summary>All pixels, row by row from the bottom row up.</summary>
        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < _pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, _pixels, _pixels.Length);
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length < _pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < _pixels.Length; i++) _pixels[i] = colors[i];
        }

        /// <summary>Nothing to upload: the pixels set are already the texture's.</summary>
        public void Apply()
        {
        }
    }
}
