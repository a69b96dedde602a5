// Stand-in for the Unity player (host), not the product: the Map scene, laid out as the small world.
using System.Collections.Generic;
using TMPro;
using TORVAVIO;
using TypewriterTextEffectExtendedNamespace;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class MapScene
    {
        const float Spacing = 1.2f;

        public static void Build()
        {
            var map = Make.Go("ViewMap");
            var view = map.AddComponent<ViewMap>();
            view.onActiveWaypointChanged = new ActiveWaypointChangedEvent();

            var player = Make.Go("Player", map);
            view.player = player.AddComponent<ViewMapPlayer>();
            Make.Child<Animator>("Sprite", player);

            var root = Make.Go("Waypoints", map);
            view.waypointsRoot = root.transform;
            var links = new List<WaypointLinks>
            {
                Waypoint(root, WaypointTypeID.Teleporter, BiomeID.Village, ""),
                Level(root, "village01", BiomeID.Village, null, Resources.Load<DialogData>("Dialogs/village01_intro")),
                Level(root, "village02", BiomeID.Village, null, null),
                Waypoint(root, WaypointTypeID.Shop, BiomeID.Village, ""),
                Level(root, "village03", BiomeID.Village, Resources.Load<Quest>("Quests/village03"), null),
                Waypoint(root, WaypointTypeID.Teleporter, BiomeID.Plain, ""),
                Level(root, "plain01", BiomeID.Plain, null, null),
            };

            // The direction links as the editor serializes them: a left/right chain.
            for (int i = 0; i < links.Count; i++)
            {
                Make.Position(links[i].gameObject, i * Spacing, 0f);
                var neighbours = new List<WaypointLinks>();
                if (i > 0)
                {
                    links[i].leftLink = links[i - 1];
                    neighbours.Add(links[i - 1]);
                }
                if (i < links.Count - 1)
                {
                    links[i].rightLink = links[i + 1];
                    neighbours.Add(links[i + 1]);
                }
                links[i].links = neighbours.ToArray();
            }

            var canvas = Make.Ui("MapCanvas", null);
            canvas.AddComponent<Canvas>();

            view.mapBannerView = Banner(canvas);

            var completion = Make.Ui("MapCompletionView", canvas).AddComponent<MapCompletionView>();
            view.completionText = Make.Text("CompletionText", completion.gameObject);

            MapUI(canvas);
            Teleport(canvas);
            Shop(canvas);
            QuestPopup(canvas);
            Dialog(canvas);

            var gold = Make.Ui("GoldCounter", canvas).AddComponent<GoldCounter>();
            gold.goldCounterText = Make.UiChild<TextMeshProUGUI>("GoldText", gold.gameObject);
        }

        static WaypointLinks Level(GameObject root, string levelName, BiomeID biome, Quest quest, DialogData dialog)
        {
            var links = Waypoint(root, WaypointTypeID.Level, biome, levelName);
            var waypoint = links.GetComponent<Waypoint>();
            waypoint.quest = quest;
            waypoint.dialog = dialog;
            return links;
        }

        static WaypointLinks Waypoint(GameObject root, WaypointTypeID type, BiomeID biome, string levelName)
        {
            var go = Make.Go(type == WaypointTypeID.Level ? levelName : type + "_" + biome, root);
            var waypoint = go.AddComponent<Waypoint>();
            waypoint.typeID = type;
            waypoint.biome = biome;
            waypoint.levelName = levelName;

            var picross = Make.Go("PicrossAnim", go);
            waypoint.picrossAnimator = picross.AddComponent<Animator>();
            waypoint.picrossImageAnimationHack = picross.AddComponent<Image>();

            waypoint.bubbleRoot5x5 = Bubble("Bubble5x5", go, 1f, 1f, out waypoint.sprite5x5);
            waypoint.bubbleRoot10x10 = Bubble("Bubble10x10", go, 1.5f, 1.5f, out waypoint.sprite10x10);
            waypoint.bubbleRoot15x15 = Bubble("Bubble15x15", go, 2f, 2f, out waypoint.sprite15x15);
            waypoint.bubbleRoot20x15 = Bubble("Bubble20x15", go, 2.5f, 2f, out waypoint.sprite20x15);
            waypoint.bubbleRoot20x20 = Bubble("Bubble20x20", go, 2.5f, 2.5f, out waypoint.sprite20x20);

            waypoint.dotLevel = Make.Go("DotLevel", go);
            waypoint.dotTeleporter = Make.Go("DotTeleporter", go);
            waypoint.dotShop = Make.Go("DotShop", go);
            waypoint.dotQuestDone = Make.Go("DotQuestDone", go);
            waypoint.dotQuest = Make.Go("DotQuest", go);

            if (type == WaypointTypeID.Teleporter)
            {
                waypoint.linkedProps = Make.Go("TeleporterProps", go);
                Make.Child<Animator>("Anim", waypoint.linkedProps);
            }

            return go.AddComponent<WaypointLinks>();
        }

        static Transform Bubble(string name, GameObject parent, float width, float height, out SpriteRenderer sprite)
        {
            var bubble = Make.Go(name, parent);
            Make.Position(bubble, 0f, 1f);
            bubble.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            sprite = Make.Child<SpriteRenderer>("Picture", bubble);
            return bubble.transform;
        }

        static MapBannerView Banner(GameObject canvas)
        {
            var go = Make.Ui("MapBannerView", canvas);
            var banner = go.AddComponent<MapBannerView>();
            banner.canvasGroup = go.AddComponent<CanvasGroup>();
            banner.anim = go.AddComponent<Animator>();
            banner.fadeAnim = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            banner.textLevelName = Make.Text("TextLevelName", go);
            banner.textLevelDetails = Make.Text("TextLevelDetails", go);
            banner.textName = Make.Text("TextName", go);
            return banner;
        }

        static void MapUI(GameObject canvas)
        {
            var ui = Make.Ui("ViewMapUI", canvas).AddComponent<ViewMapUI>();
            var select = Make.MenuButton("WaypointSelectButton", ui.gameObject, ButtonID.PLAY);
            Make.Set(ui, "_waypointSelectButton", select.gameObject.AddComponent<CanvasGroup>());
            Make.Set(ui, "_textWaypointSelectButton", Make.Text("Label", select.gameObject));
            Make.Set(ui, "_buttonSelect", Make.MenuButton("ButtonSelect", ui.gameObject, ButtonID.PLAY).gameObject);
            Make.Set(ui, "_buttonCancel", Make.MenuButton("ButtonCancel", ui.gameObject, ButtonID.BACK).gameObject);
        }

        /// <summary>
        /// One button per biome in use, indexed by BiomeID; button i sends "tp" + i, the teleporter
        /// of that biome in the waypoint list.
        /// </summary>
        static void Teleport(GameObject canvas)
        {
            var popup = Make.Ui("PopupTeleport", canvas).AddComponent<PopupTeleport>();
            // The popup's navigation sound, like every Make.Audio event, plays one blank clip
            // named after the event.
            popup.navigationSound = Make.Audio("teleport_navigation");
            popup.buttonsRoot = Make.Ui("Buttons", popup.gameObject);
            foreach (var biome in new[] { BiomeID.Village, BiomeID.Plain })
            {
                var button = Make.EventButton("Teleport" + biome, popup.buttonsRoot, "tp" + (int)biome);
                Make.Position(button.gameObject, 0f, -(int)biome);
                button.interactable = false;
                button.gameObject.AddComponent<SelectionNotifier>();
                button.gameObject.AddComponent<SelectedTextColor>();
                Make.Text("Label", button.gameObject).text = "???";
            }
        }

        static void Shop(GameObject canvas)
        {
            var shop = Make.Ui("ShopView", canvas).AddComponent<ShopView>();
            var go = shop.gameObject;
            Make.Set(shop, "_coinsText", Make.UiChild<TextMeshProUGUI>("CoinsText", go));
            Make.Set(shop, "_descriptionText", Make.Text("DescriptionText", go));
            var buttonAndPrice = Make.Ui("ButtonAndPrice", go);
            Make.Set(shop, "_buttonAndPriceRoot", buttonAndPrice);
            Make.Set(shop, "_priceText", Make.UiChild<TextMeshProUGUI>("PriceText", buttonAndPrice));
            var buySell = Make.Ui("ButtonBuySell", buttonAndPrice);
            buySell.AddComponent<Animator>();
            Make.Set(shop, "_buttonBuySell", buySell);
            Make.Set(shop, "_audioEventBuy", Make.Audio("shop_buy"));
            Make.Set(shop, "_audioEventSell", Make.Audio("shop_sell"));
            Make.Set(shop, "_audioEventNope", Make.Audio("shop_nope"));
            Make.Set(shop, "_buttonExit", Make.UiChild<UnselectableButton>("ButtonExit", go));

            var buyRoot = Make.Ui("ItemsBuy", go);
            Make.Set(shop, "_itemsBuyRoot", buyRoot.transform);
            var buy = new Button[8];
            for (int i = 0; i < buy.Length; i++)
            {
                buy[i] = ShopSlot("Buy" + i, buyRoot, i, 0f);
            }

            var sellRoot = Make.Ui("ItemsSell", go);
            Make.Set(shop, "_itemsSellRoot", sellRoot.transform);
            var sell = new Button[5];
            for (int i = 0; i < sell.Length; i++)
            {
                sell[i] = ShopSlot("Sell" + i, sellRoot, i, -1f);
            }

            // Two rows: the items to buy above, the inventory to sell below.
            for (int i = 0; i < buy.Length; i++)
            {
                Make.Link(buy[i], null, sell[Mathf.Min(i, sell.Length - 1)], i > 0 ? buy[i - 1] : null, i < buy.Length - 1 ? buy[i + 1] : null);
            }
            for (int i = 0; i < sell.Length; i++)
            {
                Make.Link(sell[i], buy[i], null, i > 0 ? sell[i - 1] : null, i < sell.Length - 1 ? sell[i + 1] : null);
            }
        }

        static Button ShopSlot(string name, GameObject parent, float x, float y)
        {
            var button = Make.Button(name, parent);
            Make.Position(button.gameObject, x, y);
            button.gameObject.AddComponent<SelectionNotifier>();
            var item = button.gameObject.AddComponent<ShopViewItem>();
            item.button = button;
            item.imageBackground = button.GetComponent<Image>();
            item.imageItem = Make.UiChild<Image>("Item", button.gameObject);
            item.imageFree = Make.UiChild<Image>("Free", button.gameObject);
            item.textCount = Make.UiChild<TextMeshProUGUI>("Count", button.gameObject);
            // The active and inactive slot backgrounds are blank named sprites.
            item.spriteActiveBackground = Make.Sprite("shop_slot_active");
            item.spriteInactiveBackground = Make.Sprite("shop_slot_inactive");
            return button;
        }

        static void QuestPopup(GameObject canvas)
        {
            var popup = Make.Ui("PopupQuest", canvas).AddComponent<PopupQuest>();
            popup.levelNameText = Make.Text("LevelNameText", popup.gameObject);
            popup.conditionText = Make.Text("ConditionText", popup.gameObject);
            popup.acceptButton = Make.Button("AcceptButton", popup.gameObject);
            Make.Position(popup.acceptButton.gameObject, -1f, -1f);
            popup.refuseButton = Make.Button("RefuseButton", popup.gameObject);
            Make.Position(popup.refuseButton.gameObject, 1f, -1f);
            Make.Link(popup.acceptButton, null, null, null, popup.refuseButton);
            Make.Link(popup.refuseButton, null, null, popup.acceptButton, null);
        }

        static void Dialog(GameObject canvas)
        {
            var dialog = Make.Ui("DialogView", canvas).AddComponent<DialogView>();
            var go = dialog.gameObject;
            Make.Set(dialog, "characterNameText", Make.Text("CharacterNameText", go));
            // A new UI text holds "New Text" until the game sets its line.
            var content = Make.Text("ContentText", go);
            content.text = "New Text";
            Make.Set(dialog, "contentText", content);
            // The line types out at once, 30 characters a second, with no cursor; the game skips it
            // itself (DialogView.SkipTextAnim), so no key of its own interrupts it.
            var typewriter = content.gameObject.AddComponent<TypewriterTextEffectExtended>();
            Make.Set(typewriter, "StartDelay", 0f);
            Make.Set(typewriter, "Speed", 1800);
            Make.Set(typewriter, "Cursor", false);
            Make.Set(typewriter, "InterruptPrinting", false);
            var left = Make.Ui("LeftPortrait", go);
            Make.Set(dialog, "leftPortraitRoot", left);
            Make.Set(dialog, "leftPortraitImage", Make.UiChild<Image>("Image", left));
            var right = Make.Ui("RightPortrait", go);
            Make.Set(dialog, "rightPortraitRoot", right);
            Make.Set(dialog, "rightPortraitImage", Make.UiChild<Image>("Image", right));
        }
    }
}
