// Stand-in for the Unity player (host), not the product: the Level scene and the prefab of the level's views.
using System.Collections.Generic;
using TMPro;
using TORVAVIO;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class LevelScene
    {
        /// <summary>
        /// The prefab assets the level's views instantiate.
        /// </summary>
        class Parts
        {
            public SpriteGridCell cell;
            public SpriteRenderer line;
            public SpriteGridSideItem side;
            public CharSprite number;
            public ItemLootFeedback loot;
            public GameObject fireHint;
            public GameObject fireStrike;
            public GameObject thunderStrike;
            public GameObject projectile;
            public GameObject specialProjectile;
        }

        public static void Build()
        {
            var parts = new Parts
            {
                cell = Host.Prefab(Cell).GetComponent<SpriteGridCell>(),
                line = Host.Prefab(() => Make.Go("Line").AddComponent<SpriteRenderer>().gameObject).GetComponent<SpriteRenderer>(),
                side = Host.Prefab(Side).GetComponent<SpriteGridSideItem>(),
                number = Host.Prefab(Number).GetComponent<CharSprite>(),
                loot = Host.Prefab(Loot).GetComponent<ItemLootFeedback>(),
                fireHint = Host.Prefab(() => Fx("FireHint", 2f)),
                fireStrike = Host.Prefab(() => Fx("FireStrike")),
                thunderStrike = Host.Prefab(() => Fx("ThunderStrike")),
                projectile = Host.Prefab(Projectile),
                specialProjectile = Host.Prefab(() => Fx("SpecialProjectile")),
            };

            var levelPrefabs = Make.Go("LevelPrefabs").AddComponent<LevelPrefabs>();
            levelPrefabs.levelCamera = Make.Go("LevelCamera").AddComponent<Camera>();
            levelPrefabs.rootPrefab = Host.Prefab(() => Root(parts));

            var markers = Make.Go("Markers");
            Marker("Monster1", markers, -1.5f, 3f);
            Marker("Monster2", markers, -3f, 3f);
            Marker("Monster3", markers, -4.5f, 3f);
            Marker("Monster1Bis", markers, -2f, 3f);
            Marker("Monster2Bis", markers, -4f, 3f);
            Marker("CoinLoss", markers, -3f, 2f);

            var fx = Make.Go("FxManager").AddComponent<FxManager>();
            fx.prefabs = new List<FxManager.PrefabItem>
            {
                new FxManager.PrefabItem { id = FxID.Coin, prefab = Host.Prefab(() => Fx("Coin")) },
                new FxManager.PrefabItem { id = FxID.CoinLoss, prefab = Host.Prefab(CoinLoss) },
                new FxManager.PrefabItem { id = FxID.BossSpecial, prefab = Host.Prefab(() => Fx("BossSpecial")) },
            };
        }

        static void Marker(string name, GameObject parent, float x, float y)
        {
            var go = Make.Go(name, parent);
            Make.Position(go, x, y);
            go.AddComponent<DummyPos>();
        }

        /// <summary>
        /// A short-lived effect.
        /// </summary>
        static GameObject Fx(string name, float lifetime = 1f)
        {
            var go = Make.Go(name);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<DestroyAfterTime>().lifetime = lifetime;
            return go;
        }

        static GameObject CoinLoss()
        {
            var go = Fx("CoinLoss");
            Make.Child<TextMeshPro>("CoinLossText", go);
            return go;
        }

        static GameObject Cell()
        {
            var go = Make.Go("Cell");
            var cell = go.AddComponent<SpriteGridCell>();
            cell.baseImage = Make.Child<SpriteRenderer>("Base", go);
            cell.fill = Make.Child<Feedback>("Fill", go);
            cell.fillImage = Make.Child<SpriteRenderer>("Image", cell.fill.gameObject);
            cell.fillImage.gameObject.SetActive(false);
            cell.cross = Make.Child<Feedback>("Cross", go);
            cell.crossImage = Make.Child<SpriteRenderer>("Image", cell.cross.gameObject);
            cell.crossImage.gameObject.SetActive(false);
            cell.crossImageDefaultColor = Color.white;
            cell.crossImageLockedColor = Color.red;
            cell.fxThunder = CellFx("FxThunder", go);
            cell.fxFire = CellFx("FxFire", go);
            return go;
        }

        static Feedback CellFx(string name, GameObject parent)
        {
            var fx = Make.Child<Feedback>(name, parent);
            var anim = Make.Child<Animator>("Anim", fx.gameObject);
            anim.gameObject.AddComponent<SpriteRenderer>();
            anim.gameObject.SetActive(false);
            return fx;
        }

        static GameObject Side()
        {
            var go = Make.Go("Side");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<SpriteGridSideItem>();
            return go;
        }

        static GameObject Number()
        {
            var go = Make.Go("Number");
            go.AddComponent<SpriteRenderer>();
            var number = go.AddComponent<CharSprite>();
            number.atlas = ScriptableObject.CreateInstance<CharImageAtlas>();
            number.atlas.atlas = new List<CharImageAtlas.Item>();
            // The atlas maps the keys "0" to "20" (21 entries) to blank sprites named after each
            // number, not drawn digits.
            for (int i = 0; i <= 20; i++)
            {
                number.atlas.atlas.Add(new CharImageAtlas.Item { Key = i.ToString(), Value = Make.Sprite("number_" + i) });
            }
            return go;
        }

        static GameObject Loot()
        {
            var go = Make.Go("LootFeedback");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<AnimMoveTo>();
            go.AddComponent<AnimScale>();
            go.AddComponent<AnimAlpha>();
            go.AddComponent<ItemLootFeedback>();
            go.AddComponent<DestroyAfterTime>().lifetime = 1f;
            return go;
        }

        static GameObject Projectile()
        {
            var go = Make.Go("Projectile");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<AnimMoveTo>().duration = 0.5f;
            go.AddComponent<ProjectileBoss>();
            return go;
        }

        /// <summary>
        /// The root prefab: every view GameStateLevel injects, as children of one root.
        /// </summary>
        static GameObject Root(Parts parts)
        {
            var root = Make.Go("Level");

            var game = Make.Go("Game", root);
            var winEvents = game.AddComponent<AnimWinEvents>();
            winEvents.winAnim = game.AddComponent<Animator>();

            var background = Make.Go("Background", game);
            background.AddComponent<BackgroundView>().spriteRenderer = background.AddComponent<SpriteRenderer>();
            var grid = Grid(game, parts);
            winEvents.picrossAnim = grid.endAnimation;
            winEvents.centerGridAnim = grid.gameObject.AddComponent<AnimMoveTo>();
            winEvents.centerGridAnim.target = Make.Go("GridCenter", game).transform;
            winEvents.scaleGridAnim = grid.gameObject.AddComponent<AnimGridScale>();

            var player = PlayerLife(game);
            Enemies(game, parts, (RectTransform)player.attackDummy);

            var win = Make.Ui("MessageWin", game);
            win.AddComponent<MessageWinView>();
            var loose = Make.Ui("MessageLoose", game).AddComponent<MessageLooseView>();
            loose.retryButton = Make.Button("RetryButton", loose.gameObject);
            loose.quitButton = Make.Button("QuitButton", loose.gameObject);

            winEvents.gainGoldView = GainGold(game);
            winEvents.chestAnim = winEvents.GetComponentInChildren<ChestBoxView>().gameObject.AddComponent<Animator>();

            // The win: the grid shows its picture, centred and grown to its reveal size, the gold
            // gained counts up, a chest opens; then the player may go on.
            var clips = game.AddComponent<AnimatorClips>();
            clips.animator = winEvents.winAnim;
            clips.Add("Win", win,
                (0f, "EventResetPicrossAnimation", 0f),
                (0f, "EventHideHighlightLines", 0f),
                (0.2f, "EventCenterGrid", 0.5f),
                (0.2f, "EventScaleGrid", 0.5f),
                (0.8f, "EventPlayPicrossAnimation", 0f),
                (1f, "EventShowGainedGold", 0f),
                (1.2f, "EventKillMonsterAudio", 0f),
                (1.5f, "EventAllowContinue", 0f));
            clips.Add("Loose", loose.gameObject);

            var ui = Make.Ui("UI", root);
            ui.AddComponent<Canvas>();

            var pause = Make.Ui("ViewPause", ui).AddComponent<ViewPause>();
            Make.Menu(pause.gameObject,
                ("Resume", ButtonID.RESUME),
                ("Tutorial", ButtonID.TUTORIAL),
                ("Retry", ButtonID.RETRY),
                ("BackToMap", ButtonID.BACK_TO_MAP),
                ("Quit", ButtonID.QUIT));

            TitleScene.Tutorial(Make.Ui("GameTutorialView", ui).AddComponent<GameTutorialView>());

            Inventory(ui);
            Make.Ui("InventoryFullFeedback", ui).AddComponent<InventoryFullFeedback>();

            var levelName = Make.Ui("LevelNameView", ui);
            Make.Text("LevelName", levelName);
            levelName.AddComponent<LevelNameView>();

            Make.Ui("GridInputLabels", ui).AddComponent<GridInputLabels>();

            var reminder = Make.Ui("QuestReminderView", ui).AddComponent<QuestReminderView>();
            Make.Set(reminder, "_hintText", Make.Text("HintText", reminder.gameObject));
            var timer = Make.Text("TimerText", reminder.gameObject);
            Make.Set(reminder, "_timerText", timer.gameObject.AddComponent<GarbageFreeText>());

            var lose = Make.Ui("QuestLoseReminderView", ui).AddComponent<QuestLoseReminderView>();
            lose.conditionText = Make.Text("ConditionText", lose.gameObject);

            return root;
        }

        /// <summary>
        /// The counter of the gold a win gains; its play clip starts the count.
        /// </summary>
        static GainGoldView GainGold(GameObject parent)
        {
            var go = Make.Ui("GainGold", parent);
            Make.Position(go, 3f, 2f);
            var animator = go.AddComponent<Animator>();
            var view = go.AddComponent<GainGoldView>();
            view.audioEventCoinCounter = Make.Audio("coin_counter");
            view._gcFreeText = Make.Text("GainGoldText", go).gameObject.AddComponent<GarbageFreeText>();
            var clips = go.AddComponent<AnimatorClips>();
            clips.animator = animator;
            clips.Add("play", null, (0f, "Play", 0f));
            return view;
        }

        static SpriteGridView Grid(GameObject parent, Parts parts)
        {
            var go = Make.Go("Grid", parent);
            var grid = go.AddComponent<SpriteGridView>();
            grid.sizes = new GridSize();
            // Only the 5x5 and 10x10 grid sizes are laid out here; each draws blank named sprites
            // for its frame, selector, cross and fill.
            grid.sizes.values.Add(Size(5, 540f, 720f, 260f));
            grid.sizes.values.Add(Size(10, 760f, 900f, 320f));
            grid.spriteSideMaterial = new Material(Shader.Find("Sprites/Default"));
            grid.cellPrefab = parts.cell;
            grid.linePrefab = parts.line;
            grid.leftSidePrefab = parts.side;
            grid.topSidePrefab = parts.side;
            grid.numberTextPrefab = parts.number;
            grid.lootFeedbackPrefab = parts.loot;
            grid.fireHintAnimPrefab = parts.fireHint;
            grid.fireStrikeAnimPrefab = parts.fireStrike;
            grid.thunderStrikeAnimPrefab = parts.thunderStrike;

            grid.rootCells = Make.Go("Cells", go).transform;
            grid.rootGrid = Make.Go("Lines", go).transform;
            grid.rootSides = Make.Go("Sides", go).transform;
            grid.rootFx = Make.Go("Fx", go).transform;
            grid.rootBanner = Make.Go("Banner", go).transform;
            grid.lootTarget = Make.Go("LootTarget", go).transform;
            Make.Position(grid.lootTarget.gameObject, -6f, -3f);

            grid.frameOuter = Frame("FrameOuter", go);
            grid.frameInner = Frame("FrameInner", go);

            var end = Make.Go("EndAnimation", go);
            grid.endAnimationSprite = end.AddComponent<SpriteRenderer>();
            grid.endAnimation = end.AddComponent<Animator>();

            var selector = Make.Child<SpriteGridSelectorView>("Selector", go);
            selector.gridView = grid;
            selector.defaultSelector = Make.Child<SpriteRenderer>("Default", selector.gameObject);
            selector.itemSelector = Make.Child<SpriteRenderer>("Item", selector.gameObject);
            grid.selector = selector;
            return grid;
        }

        /// <summary>
        /// Layout of one grid size, in pixels of a 1080p screen: right of the centre, the monsters
        /// being on the left; on a win the grid grows to revealSize.
        /// </summary>
        static GridSize.Value Size(int cells, float gridSize, float revealSize, float sideSize)
        {
            return new GridSize.Value
            {
                size = new Vector2Int(cells, cells),
                xOffsetFromCenter = 200f,
                gridWidth = gridSize,
                gridHeight = gridSize,
                gridHeightOnReveal = revealSize,
                leftSideSize = sideSize,
                topSideSize = sideSize,
                separatorSize = 4f,
                numberTextOffset = 10f,
                frameSprite = Make.Sprite("grid_frame"),
                selectorSprite = Make.Sprite("grid_selector"),
                selectorBlockedSprite = Make.Sprite("grid_selector_blocked"),
                crossSprite = Make.Sprite("grid_cross"),
                filledSprite = Make.Sprite("grid_filled"),
            };
        }

        static BorderMesh Frame(string name, GameObject parent)
        {
            var go = Make.Go(name, parent);
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go.AddComponent<BorderMesh>();
        }

        static PlayerLifeView PlayerLife(GameObject parent)
        {
            var view = Make.Ui("PlayerLife", parent).AddComponent<PlayerLifeView>();
            var go = view.gameObject;
            Make.Position(go, 3f, 3f);
            view.charaElements = Make.Ui("CharaElements", go);
            view.lifeBar = Make.UiChild<LifeItemContainer>("LifeBar", view.charaElements);
            // The heart sprites are blank and named only, so the five hearts change sprite without
            // showing any art.
            view.lifeBar.fullHeart = Make.Sprite("heart_full");
            view.lifeBar.halfHeart = Make.Sprite("heart_half");
            view.lifeBar.emptyHeart = Make.Sprite("heart_empty");
            for (int i = 0; i < 5; i++)
            {
                Make.UiChild<Image>("Heart" + i, view.lifeBar.gameObject);
            }
            view.boyAvatar = Make.Ui("BoyAvatar", view.charaElements);
            view.girlAvatar = Make.Ui("GirlAvatar", view.charaElements);
            view.attackDummy = Make.Ui("AttackDummy", go).transform;
            view.goldElements = Make.Ui("GoldElements", go);
            view.goldElements.SetActive(false);
            view.goldText = Make.UiChild<TextMeshProUGUI>("GoldText", view.goldElements);
            return view;
        }

        static void Enemies(GameObject parent, Parts parts, RectTransform attackTarget)
        {
            var boxes = Make.Ui("EnemyBoxes", parent).AddComponent<EnemyBoxes>();
            boxes.monsterView = MonsterBox("MonsterBox", boxes.gameObject, attackTarget);
            boxes.bossView = MonsterBox("BossBox", boxes.gameObject, attackTarget);
            Make.UiChild<WeaponBoss>("Weapon", boxes.bossView.gameObject).projectilePrefab = parts.projectile;
            boxes.bossView.specialProjectilePrefab = parts.specialProjectile;
            boxes.bossView.bars2.SetActive(false);
            boxes.bossView.bars3.SetActive(false);

            boxes.chestView = Make.Ui("ChestBox", boxes.gameObject).AddComponent<ChestBoxView>();
            boxes.chestView.soilImage = Make.UiChild<Image>("Soil", boxes.chestView.gameObject);
            boxes.chestView.animDust = Make.UiChild<Animator>("Dust", boxes.chestView.gameObject);
            boxes.chestView.animGodRay = Make.UiChild<Animator>("GodRay", boxes.chestView.gameObject);
        }

        /// <summary>
        /// Three monster slots: root (hit shake and hit effect) > attack move > pivot the monster
        /// prefab goes under; one life and attack bar each; the rotation buttons.
        /// </summary>
        static MonsterBoxView MonsterBox(string name, GameObject parent, RectTransform attackTarget)
        {
            var box = Make.Ui(name, parent).AddComponent<MonsterBoxView>();
            var go = box.gameObject;
            Make.Position(go, -3f, 3f);
            box.monsterRoots = new Transform[3];
            box.monsterPrefabPivots = new Transform[3];
            var attacks = new MonsterAttack[3];
            var bars = new GameObject[3];
            var hp = new Image[3];
            var atk = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                var root = Make.Ui("Root" + (i + 1), go);
                box.monsterRoots[i] = root.transform;
                var hit = root.AddComponent<AnimMonsterHit>();
                hit.duration = 0.3f;
                hit.amplitude = 0.1f;
                root.AddComponent<FXHit>();
                attacks[i] = Make.UiChild<MonsterAttack>("Attack", root);
                attacks[i].duration = 0.6f;
                attacks[i].target = attackTarget;
                box.monsterPrefabPivots[i] = Make.Ui("Pivot", attacks[i].gameObject).transform;

                bars[i] = Make.Ui("Bars" + (i + 1), go);
                hp[i] = Make.UiChild<Image>("Life", bars[i]);
                atk[i] = Make.UiChild<Image>("Attack", bars[i]);
            }
            box.animAttack = attacks[0];
            box.animAttack2 = attacks[1];
            box.animAttack3 = attacks[2];
            box.bars1 = bars[0];
            box.bars2 = bars[1];
            box.bars3 = bars[2];
            box.hpFill1 = hp[0];
            box.hpFill2 = hp[1];
            box.hpFill3 = hp[2];
            box.atkFill1 = atk[0];
            box.atkFill2 = atk[1];
            box.atkFill3 = atk[2];

            box.monsterLootDummy = Make.Ui("LootDummy", go).transform;
            box.monsterLootDummy2 = Make.Ui("LootDummy2", go).transform;
            box.monsterLootDummy3 = Make.Ui("LootDummy3", go).transform;
            box.monsterLootDummyBis = Make.Ui("LootDummyBis", go).transform;
            box.monsterLootDummy2Bis = Make.Ui("LootDummy2Bis", go).transform;

            box.buttonRotateClockwise = Make.EventButton("RotateClockwise", go, "ROTATE_MONSTER_CLOCKWISE").gameObject;
            box.buttonRotateCounterClockwise = Make.EventButton("RotateCounterClockwise", go, "ROTATE_MONSTER_COUNTERCLOCKWISE").gameObject;
            return box;
        }

        static void Inventory(GameObject parent)
        {
            var view = Make.Ui("InventoryView", parent).AddComponent<InventoryView>();
            var go = view.gameObject;
            for (int i = 0; i < 5; i++)
            {
                var button = Make.UiChild<InventoryButton>("Item" + i, go);
                button.gameObject.AddComponent<Image>();
                button.navigation = new Navigation { mode = Navigation.Mode.None };
                Make.Position(button.gameObject, 0f, -i);
                view.buttons.Add(button);
            }
            var selector = Make.Ui("Selector", go);
            selector.AddComponent<Image>();
            selector.AddComponent<Animator>();
            view.selector = selector.AddComponent<InventoryButtonSelector>();
            view.itemName = Make.Text("ItemName", go);
            view.itemDescription = Make.Text("ItemDescription", go);
        }
    }
}
