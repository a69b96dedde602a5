using UnityEngine;

/// <summary>
/// SpriteRenderer version of ItemThumbnail. It needs a SpriteRenderer on the same object and keeps
/// the renderer's size when the sprite changes.
/// </summary>
public class SpriteItemThumbnail : MonoBehaviour
{
    public void Awake()
    {
        _renderer = gameObject.GetComponent<SpriteRenderer>();

        _blinkAnim = gameObject.AddComponent<AnimUIBlink>();
        _blinkAnim.period = 0.4f;
    }

    public void Reset( ItemID itemID )
    {
        ItemID = itemID;
        _timeSinceReset = 0.0f;
        _blinkAnim.Stop();

        // The renderer is fetched again here, so Reset still works when it is called before Awake.
        _renderer = gameObject.GetComponent<SpriteRenderer>();

        if (itemID == ItemID.None)
        {
            _renderer.enabled = false;
        }
        else
        {
            var item = ItemDB.Get().Find(itemID);

            // The new sprite will not stretch, so we remember _renderer size
            // and we use it after setting the new item sprite.
            var sizeCache = _renderer.size;
            _renderer.sprite = item.pictogram;
            _renderer.size = sizeCache;

            _renderer.enabled = true;
        }
    }

    public void Update()
    {
        // We want to start blinking the item as soon as the base CVar blink time has been exceeded.
        // The CVar may be changed during current level, so we have to track the time that elapses after a inventory reset.
        if (ItemID != ItemID.None)
        {
            _timeSinceReset += Time.deltaTime;
            var blinkTime = CVarList.Get().dropBlinkTime;
            if (_renderer.enabled && _timeSinceReset >= blinkTime && !_blinkAnim.IsPlaying)
            {
                _blinkAnim.Play();
            }
        }
    }

    public ItemID ItemID { get; private set; }

    private SpriteRenderer  _renderer;
    private float           _timeSinceReset; 
    private AnimUIBlink     _blinkAnim;
}
