/*
 * Shop entry that shows a price and an icon. Button searches the children on every read rather
 * than caching the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemView : MonoBehaviour
{
    [SerializeField] private Text priceText;
    [SerializeField] private Image iconImage;

    public Button Button => GetComponentInChildren<Button>();
    
    public void Setup(Sprite icon, int price)
    {
        priceText.text = price.ToString();
        iconImage.sprite = icon;
    }
}
