// Stand-in for the Unity engine (UnityEngine), not the product: Sprite, a rectangle of a texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>A blank sprite over a blank texture (the data loader's placeholder).</summary>
        public Sprite() : this(new Texture2D(), new Rect(0f, 0f, 0f, 0f), new Vector2(0.5f, 0.5f), 100f)
        {
        }

        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        /// <summary>pivot is relative to the rect (0..1); the sprite's pivot property is in pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }

        public Texture2D texture { get; }
        public Rect rect { get; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }

        /// <summary>Sprites are never packed in an atlas here, so each keeps its own rectangle.</summary>
        public SpritePackingMode packingMode => SpritePackingMode.Rectangle;

        /// <summary>Local bounds in world units, around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }
}
