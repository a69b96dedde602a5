/*
 * Builds a GridData either from a texture, where dark pixels are filled cells, or from a text file
 * in the streaming assets folder. The text reader expects the size as width and height, separated
 * by a space, on the third line. Rows follow from the fifth line on, one per line, as
 * space-separated tokens where # marks a filled cell.
 */
using System.IO;
using UnityEngine;

public static class GridDataLoader {
    public static GridData Load(Texture2D levelTexture) {
        var grid = new GridData();

        grid.Alloc(levelTexture.width, levelTexture.height);

        // GetPixels lays rows out from the bottom up, so grid row 0 is the texture's bottom row.
        var pixels = levelTexture.GetPixels();
        for (int iy = 0; iy < grid.height; iy++) {
            for (int ix = 0; ix < grid.width; ix++) {
                var color = pixels[iy * grid.width + ix];
                // Only the red channel is tested: any pixel with red below 0.5 is filled, whatever
                // its other channels are.
                bool isBlack = color.r < 0.5f;
                grid.cells[ix, iy] = isBlack;
            }
        }

        return grid;
    }

    public static GridData Load(string path) {
        var fullPath = Application.streamingAssetsPath + "/" + path;

        var grid = new GridData();

        int counter = 0;
        int width = 0;
        int height = 0;
        // Rows start on the fifth line (index 4). lineEnd stays 0 until the size line is read, so
        // no row line is taken before that.
        int lineStart = 4;
        int lineEnd = 0;
        foreach (var line in File.ReadLines(fullPath)) {
            if (counter == 2) {
                var sizes = line.Split(' ');
                var success = sizes.Length == 2;
                if (success) {
                    success &= int.TryParse(sizes[0], out width);
                    success &= int.TryParse(sizes[1], out height);
                    lineEnd = lineStart + height;
                    grid.Alloc(width, height);
                }

                if (!success) {
                    Debug.LogError("Invalid format");
                    break;
                }
            } else if (counter >= lineStart && counter < lineEnd) {
                var pieces = line.Trim(' ').Split(' ');
                int ix = 0;
                foreach (var piece in pieces) {
                    bool isBlack = piece.Equals("#");
                    // Tokens past the width are only counted, so the length check reports them.
                    if (ix < width) {
                        grid.cells[ix, counter - lineStart] = isBlack;
                    }
                    ix++;
                }

                // A row whose token count differs from the width stops reading. Rows already read
                // are kept, and later rows stay empty.
                if (ix != width) {
                    Debug.LogError("Invalid format");
                    break;
                }
            }
            counter++;
        }

        return grid;
    }
}
