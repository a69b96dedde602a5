/*
 * Serializable set of colors for drawing a grid: plain and strong cell separators, cell sides, and
 * two pairs of cell colors.
 */
using UnityEngine;

[System.Serializable]
public class GridViewStyle {
        public Color cellSeparatorColor;
        public Color cellSeparatorStrongColor;

        public Color cellSideColor1;
        public Color cellSideColor2;

        public Color cellColor1A;
        public Color cellColor1B;
        public Color cellColor2A;
        public Color cellColor2B;
}
