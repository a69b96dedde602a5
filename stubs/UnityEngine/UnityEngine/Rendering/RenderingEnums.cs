// Stand-in for the Unity engine (UnityEngine), not the product: rendering enums.
namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2,
    }

    public enum SpritePackingMode
    {
        Tight = 0,
        Rectangle = 1,
    }
}
