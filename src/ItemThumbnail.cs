using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI thumbnail for a single item slot that starts blinking once the item has waited longer than
/// the configured drop blink time.
/// </summary>
public class ItemThumbnail : MonoBehaviour
{
    public void Awake()
    {
        _image = gameObject.AddComponent<Image>();

        _blinkAnim = gameObject.AddComponent<AnimUIBlink>();
        _blinkAnim.period = 0.4f;
    }

    /// <summary>
    /// Restarts the blink timer and stops any blink. ItemID.None hides the image instead of showing
    /// a sprite.
    /// </summary>
    public void Reset( ItemID itemID )
    {
        ItemID = itemID;
        _timeSinceReset = 0.0f;
        _blinkAnim.Stop();

        if (itemID == ItemID.None)
        {
            _image.enabled = false;
        }
        else
        {
            var item = ItemDB.Get().Find(itemID);
            _image.sprite = item.pictogram;
            _image.enabled = true;
        }
    }

    /// <summary>
    /// Awake adds a new Image, so this script must not sit on an object that already has a Graphic.
    /// </summary>
    public void Update()
    {
        // We want to start blinking the item as soon as the base CVar blink time has been exceeded.
        // The CVar may be changed during current level, so we have to track the time that elapses after a inventory reset.
        if (ItemID != ItemID.None)
        {
            // Time.deltaTime is scaled, so the blink delay stretches or stops along with the time
            // scale.
            _timeSinceReset += Time.deltaTime;
            var blinkTime = CVarList.Get().dropBlinkTime;
            if (_image.enabled && _timeSinceReset >= blinkTime && !_blinkAnim.IsPlaying)
            {
                _blinkAnim.Play();
            }
        }
    }

    public ItemID ItemID { get; private set; }

    private Image       _image;
    private float       _timeSinceReset; 
    private AnimUIBlink _blinkAnim;
}
