// Stand-in for the Unity engine (UnityEngine), not the product: Texture, the base of textures.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
