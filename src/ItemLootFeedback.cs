/*
 * Plays a loot pickup effect. It puts the item's pictogram on whichever Image or SpriteRenderer is
 * present, then runs move, scale and alpha animations for the same duration. When the move reaches
 * its target it sends a global GiveItemEvent for the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLootFeedback : MonoBehaviour
{
    public float duration = 0.4f;

    void Awake()
    {
        animMove = GetComponent<AnimMoveTo>();
        animScale = GetComponent<AnimScale>();
        animAlpha = GetComponent<AnimAlpha>();
    }

    public void PlayAnim(Transform moveTarget, ItemID itemID)
    {
        // Stored so that the finish callback knows which item to give.
        this.itemID = itemID;
        var pictogram = ItemDB.Get().Find(itemID).pictogram;

        var image = GetComponent<Image>();
        if (image != null)
        {
            image.sprite = pictogram;
        }

        var spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = pictogram;
        }


        animMove.duration = duration;
        animMove.target = moveTarget;
        // Only the move animation's completion sends the event; the scale and alpha animations
        // have no callback.
        animMove.onFinished = AnimFinished;
        animMove.Play();

        animScale.duration = duration;
        animScale.Play();

        animAlpha.duration = duration;
        animAlpha.Play();
    }

    private void AnimFinished(AnimBase anim)
    {
        TORVAVIO.EventDispatcher.global.Send(new GiveItemEvent(itemID));
    }

    private AnimMoveTo  animMove;
    private AnimScale   animScale;
    private AnimAlpha   animAlpha;
    private ItemID      itemID;
}
