/*
 * Draws one shop slot: the item icon, an optional free badge, an active or inactive background and
 * an optional stack count. A null sprite marks the slot as empty. The required SelectionNotifier
 * is the component ShopView subscribes to for focus changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

[RequireComponent(typeof(SelectionNotifier))]
public class ShopViewItem : MonoBehaviour
{
    public Image imageItem;
    public Image imageFree;
    public Image imageBackground;
    public Button button;
    public Sprite spriteActiveBackground;
    public Sprite spriteInactiveBackground;
    public TMP_Text textCount;

    public void SetItem(Sprite sprite, bool isFree, int count)
    {
        var isActive = sprite != null;
        imageItem.enabled = isActive;
        imageItem.sprite = sprite;

        // The free badge is optional and only shows on a filled slot.
        if (imageFree != null)
            imageFree.enabled = isActive && isFree;

        imageBackground.sprite = isActive ? spriteActiveBackground : spriteInactiveBackground;

        SetCount(count);
    }

    public void SetCount(int count)
    {
        if (textCount != null)
        {
            // Counts of 0 or 1 hide the label; a count of 3 shows x3.
            textCount.enabled = count > 1;
            if (textCount.enabled)
                textCount.SetText("x" + count.ToString());
        }
    }
}
