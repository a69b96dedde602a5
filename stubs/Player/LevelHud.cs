// Stand-in for the Unity player (host), not the product: draws the level's grid and HUD as text, since nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What the level screen shows, read off its views: the clues (the number sprites of the
    /// grid's sides), the cells, the cursor, the player's hearts, the monsters' bars, the drops on
    /// the lines (rows counted from the top, columns from the left). Cells: . blank, # filled,
    /// x crossed, X locked cross, * a fire hint on a blank cell; [ ] the cursor, { } the cursor
    /// aiming an item.
    /// </summary>
    public static class LevelHud
    {
        public static void Print()
        {
            var game = Game.Get();
            SpriteGridView grid = Find<SpriteGridView>();
            if (game == null || grid == null || grid.rootSides.childCount == 0)
            {
                return;
            }

            int width = grid.Size.x;
            int height = grid.Size.y;
            var rows = new List<string>();
            var columns = new List<List<string>>();
            var drops = new List<string>();
            for (int i = 0; i < grid.rootSides.childCount; i++)
            {
                var side = grid.rootSides.GetChild(i);
                var clues = Clues(side);
                var item = side.GetComponentInChildren<SpriteItemThumbnail>();
                bool isRow = i < height;
                if (isRow)
                {
                    rows.Add(string.Join(" ", clues));
                }
                else
                {
                    // A column's groups come bottom first, the one nearest the grid: printed from the top down.
                    clues.Reverse();
                    columns.Add(clues);
                }
                if (item != null && item.ItemID != ItemID.None)
                {
                    drops.Add(isRow ? $"{item.ItemID} on row {height - i}" : $"{item.ItemID} on column {i - height + 1}");
                }
            }

            int rowWidth = rows.Max(r => r.Length);
            int columnHeight = columns.Max(c => c.Count);
            for (int line = 0; line < columnHeight; line++)
            {
                var text = new string(' ', rowWidth + 1);
                foreach (var clues in columns)
                {
                    int index = line - (columnHeight - clues.Count);
                    text += (index >= 0 ? clues[index] : "").PadLeft(2) + " ";
                }
                Console.WriteLine("[grid] " + text.TrimEnd());
            }

            var hints = FireHints(grid);

            var selector = grid.GetSelectorView();
            Vector2Int cursor = selector.gameObject.activeInHierarchy ? selector.SelectedCell : new Vector2Int(-1, -1);
            bool aiming = selector.itemSelector.enabled;
            for (int y = height - 1; y >= 0; y--)
            {
                var text = rows[y].PadLeft(rowWidth) + " ";
                for (int x = 0; x < width; x++)
                {
                    char cell = Symbol(game.levelState.GetStatus(x, y));
                    if (cell == '.' && hints[x, y])
                    {
                        cell = '*';
                    }
                    bool selected = cursor.x == x && cursor.y == y;
                    text += selected ? (aiming ? "{" + cell + "}" : "[" + cell + "]") : " " + cell + " ";
                }
                Console.WriteLine("[grid] " + text.TrimEnd());
            }

            string hud = Hud();
            if (drops.Count > 0)
            {
                hud += (hud.Length > 0 ? ", " : "") + "drops: " + string.Join(", ", drops);
            }
            Console.WriteLine("[hud] " + hud);
        }

        /// <summary>
        /// The cells the fire hint effects play on.
        /// </summary>
        public static bool[,] FireHints(SpriteGridView grid)
        {
            var hints = new bool[grid.Size.x, grid.Size.y];
            foreach (Transform fx in grid.rootFx)
            {
                if (fx.name.StartsWith(grid.fireHintAnimPrefab.name))
                {
                    for (int x = 0; x < grid.Size.x; x++)
                    {
                        for (int y = 0; y < grid.Size.y; y++)
                        {
                            hints[x, y] |= Vector2.Distance(grid.GetCellCenter(x, y), fx.position) < 0.01f;
                        }
                    }
                }
            }
            return hints;
        }

        /// <summary>
        /// The group numbers of a side.
        /// </summary>
        static List<string> Clues(Transform side)
        {
            var clues = new List<string>();
            foreach (var number in side.GetComponentsInChildren<CharSprite>())
            {
                clues.Add(number.GetRenderer().sprite.name.Replace("number_", ""));
            }
            return clues;
        }

        static char Symbol(CellStatus status)
        {
            switch (status)
            {
                case CellStatus.Filled: return '#';
                case CellStatus.Crossed: return 'x';
                case CellStatus.CrossedLocked: return 'X';
                default: return '.';
            }
        }

        static string Hud()
        {
            var parts = new List<string>();

            var player = Find<PlayerLifeView>();
            if (player != null && player.charaElements.activeSelf)
            {
                int life = 0;
                int max = 0;
                foreach (var heart in player.lifeBar.GetComponentsInChildren<Image>())
                {
                    max += 2;
                    life += heart.sprite == player.lifeBar.fullHeart ? 2 : heart.sprite == player.lifeBar.halfHeart ? 1 : 0;
                }
                parts.Add($"life {life}/{max}");
            }
            if (player != null && player.goldElements.activeSelf)
            {
                parts.Add("gold " + player.goldText.text);
            }

            foreach (var box in Finds<MonsterBoxView>())
            {
                var bars = new[] { (box.bars1, box.hpFill1, box.atkFill1), (box.bars2, box.hpFill2, box.atkFill2), (box.bars3, box.hpFill3, box.atkFill3) };
                for (int i = 0; i < bars.Length; i++)
                {
                    if (bars[i].Item1.activeInHierarchy)
                    {
                        // A frozen monster's animation stands still.
                        var animator = box.monsterPrefabPivots[i].GetComponentInChildren<Animator>();
                        string frozen = animator != null && animator.speed == 0f ? " frozen" : "";
                        parts.Add($"monster {i + 1}: life {Percent(bars[i].Item2)} attack {Percent(bars[i].Item3)}{frozen}");
                    }
                }
            }

            var chest = Find<ChestBoxView>();
            if (chest != null && chest.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("open"))
            {
                parts.Add("chest open");
            }

            var win = Find<MessageWinView>();
            if (win != null)
            {
                var events = win.GetComponentInParent<AnimWinEvents>();
                parts.Add(events.allowContinue ? "won (Return: continue)" : "won");
            }
            if (Find<MessageLooseView>() != null)
            {
                parts.Add("lost (Return: retry, Escape: map)");
            }

            return string.Join(", ", parts);
        }

        static string Percent(Image fill)
        {
            return Mathf.RoundToInt(fill.fillAmount * 100f) + "%";
        }

        static T Find<T>() where T : Component
        {
            return Finds<T>().FirstOrDefault();
        }

        static IEnumerable<T> Finds<T>() where T : Component
        {
            foreach (var go in Host.AllGameObjects())
            {
                if (go.activeInHierarchy)
                {
                    var component = go.GetComponent<T>();
                    if (component != null)
                    {
                        yield return component;
                    }
                }
            }
        }
    }
}
