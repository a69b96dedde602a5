/*
 * Editor asset that lists weighted item drops for each biome and picks one of them at random.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Drops", menuName = "GAME/Drops", order = 1)]
public class DropRates : ScriptableObject {
    [System.Serializable]
    public struct ItemDrop {
        public ItemID itemID;
        public float weight;
    }

    [System.Serializable]
    public struct BiomeDrops {
        public BiomeID biomeID;
        public List<ItemDrop> items;

        /// <summary>
        /// Each item's chance is proportional to its weight. For example, with weights 1 and 3 the
        /// total is 4; a roll of 2.5 is above 1, so it becomes 1.5, which is at most 3 and picks
        /// the second item.
        /// </summary>
        public ItemID GetRandomItem() {
            float allWeigths = 0;
            foreach (var itemDrop in items) {
                allWeigths += itemDrop.weight;
            }

            float rand = Random.Range(0, allWeigths);
            int itemIndex = 0;
            for (; itemIndex < items.Count; itemIndex++) {
                ItemDrop itemDrop = items[itemIndex];
                if (rand <= itemDrop.weight)
                    break;
                rand -= itemDrop.weight;
            }
            return items[itemIndex].itemID;
        }
    }

    public List<BiomeDrops> biomeDrops;

    /// <summary>
    /// Uses the first entry whose biome matches and returns ItemID.None when no entry matches.
    /// </summary>
    public ItemID GetRandomItem(BiomeID biomeID) {
        foreach (var biomeDrops in this.biomeDrops) {
            if (biomeDrops.biomeID == biomeID)
                return biomeDrops.GetRandomItem();
        }

        return ItemID.None;
    }
}
