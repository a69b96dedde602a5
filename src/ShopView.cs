/*
 * Runs the shop screen: it builds a priced list of things to buy, maps it and the player's
 * inventory onto two fixed sets of slot buttons, and updates gold, inventory and rewards in the
 * save when a slot is clicked. Start wires each slot's selection and click events once.
 * RefreshView then redraws every slot from the save and runs again after each purchase or sale, so
 * buy slot i always matches entry i of itemsForSale and sell slot i matches inventory position i.
 * OnSelectionChanged fills in the price and description for whichever slot gets focus. Showing the
 * view swaps in the shop music, and the exit button only raises MustClose for the caller to read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TORVAVIO;
using TMPro;

using static ItemDB;

public class ShopView : View
{
    [SerializeField]
    private TMP_Text           _coinsText;
    [SerializeField]
    private Text               _descriptionText;
    [SerializeField]
    private TMP_Text           _priceText;
    [SerializeField]
    private Transform          _itemsBuyRoot;
    [SerializeField]
    private Transform          _itemsSellRoot;
    [SerializeField]
    private AudioEvent         _audioEventBuy;
    [SerializeField]
    private AudioEvent         _audioEventSell;
    [SerializeField]
    private AudioEvent         _audioEventNope;
    [SerializeField]
    private GameObject         _buttonBuySell;
    [SerializeField]
    private GameObject         _buttonAndPriceRoot;
    [SerializeField]
    private UnselectableButton _buttonExit;

    /// <summary>
    /// Set by the exit button and cleared when the view is hidden, so reopening the shop doesn't
    /// close it at once.
    /// </summary>
    public bool MustClose { get; private set; }

    /// <summary>
    /// Slot components in hierarchy order; a slot's position in these lists is the index used for
    /// buying and selling.
    /// </summary>
    private List<ShopViewItem> _itemsToBuy = new List<ShopViewItem>();
    private List<ShopViewItem> _itemsToSell = new List<ShopViewItem>();

    private void OnSelectionChanged(GameObject sender)
    {
        // Stays true for sell slots and empty slots, so the buy/sell button only hides when a buy
        // slot costs more gold than the player has.
        bool canBuy = true;

        ShopViewItem selectedItem = sender.GetComponent<ShopViewItem>();

        int indexToBuy = _itemsToBuy.IndexOf(selectedItem);
        // A buy slot past the end of itemsForSale is empty and has no price to show.
        bool isValidToBuy = indexToBuy >= 0 && indexToBuy < itemsForSale.Count;

        if (isValidToBuy)
        {
            ShopItem shopItem = itemsForSale[indexToBuy];

            // Reward entries cost nothing, so they pass the gold check whatever the balance.
            int price = shopItem.free ? 0 : shopItem.item.price;

            canBuy = price <= Game.Get().save.Gold;

            _priceText.SetText(price.ToString());
            if (canBuy)
            {
                if (!shopItem.free)
                    _descriptionText.text = shopItem.item.ShopDescription;
                else
                    _descriptionText.text = I2.Loc.LocalizationManager.GetTranslation("shop_free");
            }
            else
                _descriptionText.text = I2.Loc.LocalizationManager.GetTranslation("shop_no_money");

            // Overrides the text chosen above. The extra heart skips this because BuyItem accepts
            // it even with a full inventory. Whether the button shows still depends on gold only.
            if (shopItem.item.id != ItemID.AdditionalHeart && Game.Get().save.GetInventoryCopy().IsFull)
                    _descriptionText.text = I2.Loc.LocalizationManager.GetTranslation("shop_inventory_full");
        }

        int indexToSell = _itemsToSell.IndexOf(selectedItem);
        bool isValidToSell = indexToSell >= 0 && indexToSell < GetSellItemCount();
        if (isValidToSell)
        {
            Item itemToSell = GetSellItemAt(indexToSell);

            _priceText.SetText(itemToSell.sellPrice.ToString());

            _descriptionText.text = itemToSell.ShopSellDescription;
        }

        _buttonBuySell.SetActive(canBuy);

        // Replays the bump animation from its start (layer -1, time 0) on every selection, but
        // only when the button is still shown after the SetActive above.
        Animator animator = _buttonBuySell.GetComponent<Animator>();
        if (animator != null && animator.gameObject.activeInHierarchy)
            animator.Play("bump", -1, 0.0f);

        // Selecting an empty slot hides the price and button group.
        _buttonAndPriceRoot.SetActive(isValidToBuy || isValidToSell);
    }

    private int GetSellItemCount()
    {
        return Game.Get().save.GetInventoryCopy().ItemCount;
    }

    /// <summary>
    /// Sell slot i stands for inventory position i. Each call reads a fresh copy of the inventory
    /// from the save.
    /// </summary>
    private Item GetSellItemAt(int index)
    {
        InventoryList inventoryCopy = Game.Get().save.GetInventoryCopy();

        ItemID id = inventoryCopy.GetAt(index);

        ItemDB itemDB = ItemDB.Get();

        Item item = itemDB.Find(id);

        return item;
    }

    protected override void Start()
    {
        base.Start();

        // Includes inactive children; the order found here fixes every slot's index.
        _itemsBuyRoot.GetComponentsInChildren(true, _itemsToBuy);

        for (int i = 0; i < _itemsToBuy.Count; i++)
        {
            _itemsToBuy[i].GetComponent<SelectionNotifier>().onSelected += OnSelectionChanged;

            Button button = _itemsToBuy[i].button;

            // The for-loop variable is shared by all iterations. Without this copy, every button
            // would call BuyItem with the final count, e.g. 8 for eight slots.
            int localItemIndex = i;
            button.onClick.AddListener(delegate { BuyItem(localItemIndex); });
        }

        _itemsSellRoot.GetComponentsInChildren(true, _itemsToSell);

        for (int i = 0; i < _itemsToSell.Count; i++)
        {
            _itemsToSell[i].GetComponent<SelectionNotifier>().onSelected += OnSelectionChanged;

            Button button = _itemsToSell[i].button;

            int localItemIndex = i;
            button.onClick.AddListener(delegate { SellItem(localItemIndex); });
        }

        _buttonExit.onClick += OnExitButton;

        RefreshView();
    }

    protected override void OnSetVisible(bool visible)
    {
        if (visible)
        {
            // Redraw before selecting slot 0 so the first description reflects current gold and
            // stock.
            RefreshView();

            Select(0);
        }

        base.OnSetVisible(visible);

        if (visible)
        {
            // Remember what was playing so hiding the view can restore it.
            musicToResume = MusicManager.Get().CurrentMusic;
            MusicManager.Get().PlayMusic(Game.Get().musics.shop);
        }
        else
        {
            // Hiding tolerates MusicManager.Get() returning null.
            MusicManager.Get()?.PlayMusic(musicToResume);
            MustClose = false;
        }
    }

    /// <summary>
    /// Rebuilds itemsForSale from scratch, then redraws both slot sets and the gold counter.
    /// </summary>
    public void RefreshView()
    {
        Save     save      = Game.Get().save;
        ItemDB   itemsDB   = ItemDB.Get();

        // Update items for sale.
        itemsForSale.Clear();

        // Add heart shop items...
        itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.HeartHalf), free: false, count: 1));
        itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Heart), free: false, 1));

        // Add element shop items...
        itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Ice), false, 1));
        itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Fire), false, 1));
        itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Thunder), false, 1));

        // Special additional heart item.
        if (save.numMaxLifeItems < 2)
            itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.AdditionalHeart), free: false, 1));

        // Add rewards...
        if (save.HasReward(ItemID.HeartHalf))
            itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.HeartHalf), free: true, save.CountReward(ItemID.HeartHalf)));
        if (save.HasReward(ItemID.Heart))
            itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Heart), free: true, save.CountReward(ItemID.Heart)));
        if (save.HasReward(ItemID.Ice))
            itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Ice), free: true, save.CountReward(ItemID.Ice)));
        if (save.HasReward(ItemID.Fire))
            itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Fire), free: true, save.CountReward(ItemID.Fire)));
        if (save.HasReward(ItemID.Thunder))
            itemsForSale.Add(new ShopItem(itemsDB.Find(ItemID.Thunder), free: true, save.CountReward(ItemID.Thunder)));

        // The list order is fixed: five paid items, then the extra heart while numMaxLifeItems is
        // below 2, then one free entry per reward type held. E.g. with numMaxLifeItems at 2 and
        // Fire rewards held, entry 5 is the free Fire stack. Slots past the list are blanked and
        // disabled, and entries beyond the slot count are not shown.
        for (int i = 0; i < _itemsToBuy.Count; i++)
        {
            ShopViewItem shopViewItem = _itemsToBuy[i];

            if (i < itemsForSale.Count)
            {
                ShopItem item = itemsForSale[i];

                shopViewItem.SetItem(item.item.icon, item.free, item.count);

                shopViewItem.button.interactable = true;
            }
            else
            {
                shopViewItem.SetItem(null, false, 0);

                shopViewItem.button.interactable = false;
            }
        }

        InventoryList inventoryCopy = Game.Get().save.GetInventoryCopy();

        for (int i = 0; i < _itemsToSell.Count; i++)
        {
            ShopViewItem shopViewItem = _itemsToSell[i];
            // Each inventory position gets its own sell slot, with no count label.
            if (i < inventoryCopy.ItemCount)
            {
                ItemID itemID = inventoryCopy.GetAt(i);

                ItemDB.Item item = itemsDB.Find(itemID);

                shopViewItem.SetItem(item.icon, false, 1);

                shopViewItem.button.interactable = true;
            }
            else
            {
                shopViewItem.SetItem(null, false, 0);

                shopViewItem.button.interactable = false;
            }
        }

        int gold = Game.Get().save.Gold;

        _coinsText.text = gold.ToString();
    }

    public void Select(int itemIndex)
    {
        // Focuses a buy slot; the index must lie within _itemsToBuy.
        _itemsToBuy[itemIndex].button.Select();
    }

    /// <summary>
    /// Checks gold first, then inventory space (the extra heart needs none), and writes the result
    /// to the save.
    /// </summary>
    private void BuyItem(int index)
    {
        ItemDB itemsDB       = ItemDB.Get();
        ItemDB.Item item     = itemsForSale[index].item;
        Save   save          = Game.Get().save;
        bool   free          = itemsForSale[index].free;
        int price            = free ? 0 : itemsForSale[index].item.price;

        if (price <= save.Gold)
        {
            bool isHeartCage = item.id == ItemID.AdditionalHeart;

            // The inventory is a copy, so changes only stick once passed back through
            // SetInventory.
            InventoryList inv = save.GetInventoryCopy();
            if (!inv.IsFull || isHeartCage)
            {
                save.Gold -= price;

                // Taking a reward entry removes that reward from the save.
                if (free) save.RemoveReward(item.id);

                // The extra heart raises max life through the save instead of taking an inventory
                // place.
                if (item.id == ItemID.AdditionalHeart)
                    save.AddMaxLifeItem();
                else
                {
                    inv.Add(item.id);
                    save.SetInventory(inv);
                }

                AudioEventManager.Get().Play(_audioEventBuy);
                RefreshView();

                // RefreshView may shorten the list, e.g. when the last reward of a kind is taken
                // or the extra heart stops being offered. If this slot still holds an entry, its
                // details are redrawn for the new contents.
                if (index < itemsForSale.Count)
                    OnSelectionChanged(_itemsToBuy[index].gameObject);
                else
                {
                    while (index >= itemsForSale.Count) index -= 1;

                    // The loop leaves index at the last remaining entry, or at -1 when nothing is
                    // for sale, which falls back to slot 0.
                    if (index >= 0)
                        _itemsToBuy[index].button.Select();
                    else
                        Select(0);
                }
            }
            else
            {
                AudioEventManager.Get().Play(_audioEventNope);

                Debug.Log("Inventory is full");
            }
        }
        else
        {
            AudioEventManager.Get().Play(_audioEventNope);

            Debug.Log("not enough gold");
        }
    }

    /// <summary>
    /// Has no bounds check; only filled sell slots are interactable, so index is a valid inventory
    /// position.
    /// </summary>
    private void SellItem(int index)
    {
        AudioEventManager.Get().Play(_audioEventSell);

        Save save = Game.Get().save;
        InventoryList inv = save.GetInventoryCopy();

        ItemID itemID = inv.GetAt(index);
        // Later items shift down one place, so the same slot then shows the next item.
        inv.RemoveAt(index);
        save.SetInventory(inv);

        ItemDB.Item soldItem = ItemDB.Get().Find(itemID);
        int sellPrice = soldItem.sellPrice;
        save.Gold += sellPrice;

        RefreshView();

        // If the last item was sold, selection steps back to the new last one. An empty inventory
        // sends focus to the first buy slot.
        if (index < inv.ItemCount)
            OnSelectionChanged(_itemsToSell[index].gameObject);
        else
        {
            while (index >= inv.ItemCount) index -= 1;
            if (index >= 0)
                _itemsToSell[index].button.Select();
            else
                Select(0);
        }
    }

    private void OnExitButton()
    {
        // Only raises the flag; nothing here hides the view.
        MustClose = true;
    }

    /// <summary>
    /// One entry of the buy list. count is the stack size shown on the slot: 1 for each paid entry
    /// and the reward count for free ones.
    /// </summary>
    private struct ShopItem
    {
        public ShopItem(ItemDB.Item item, bool free, int count)
        {
            this.item  = item;
            this.free  = free;
            this.count = count;
        }

        public ItemDB.Item item;
        public bool        free;
        public int         count;
    }

    private List<ShopItem>   itemsForSale = new List<ShopItem>();
    /// <summary>
    /// Music playing when the shop opened, restored when it is hidden.
    /// </summary>
    private AudioClip        musicToResume;
}
