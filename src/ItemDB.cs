/*
 * Holds the item catalogue as a ScriptableObject asset loaded from Resources, with a static
 * accessor. Each entry pairs an ItemID with sprites, localization keys and prices. The text
 * properties translate their key each time they are read. Find scans the list in order.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

[CreateAssetMenu( fileName = "ItemDB", menuName = "GAME/ItemDB" )]
public class ItemDB : ScriptableObject
{
    [System.Serializable]
    public struct Item
    {
        public ItemID id;
        public Sprite icon;
        public Sprite pictogram;
        public string nameID;
        public string descriptionID;
        public string shopDescriptionID;

        public int price;
        public int sellPrice;

        public string Name => LocalizationManager.GetTranslation( nameID );
        public string Description => LocalizationManager.GetTranslation( descriptionID );
        public string ShopDescription => LocalizationManager.GetTranslation( shopDescriptionID );
        /// <summary>
        /// Every item reads the same fixed key here, whatever its own fields hold.
        /// </summary>
        public string ShopSellDescription => LocalizationManager.GetTranslation( "shop_sell_description" );
    }

	private static ItemDB _instance;
	public static ItemDB Get()
	{
		if( _instance == null )
		{
			// The return value is not kept: _instance is set by the constructor when the asset is
			// created during this load.
			Resources.Load<ItemDB>( "Items/ItemDB" );
		}
		return _instance;
	}

	public List<Item> itemList = new List<Item>();

	public ItemDB()
    {
        _instance = this;
    }

    public Item Find( ItemID id )
    {
        foreach( var item in itemList )
        {
            if( item.id == id )
            {
                return item;
            }
        }

        // An unknown id yields a default Item, with null sprites and keys, zero prices and a
        // default-valued id.
        return new Item();
    }
}
