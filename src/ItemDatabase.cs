/*
 * Builds the shop's list of four items, each also reachable through its own field, and restores
 * their Locked and Sold flags from save data by matching item type.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class ItemDatabase
    {
        public List <ShopItem> TheShopItems;
        public ShopItem DoubleGun, NewBoots, Badge, Sarsaparilla;


        public ItemDatabase(ref SpriteHolder Sprites, ref Player Johnny, ref Controls controls)
        {
            TheShopItems = new List<ShopItem>();
            TheShopItems.Add(DoubleGun = new ShopItem(ShopItemType.SecondGun, false, false, ref Sprites, ref Johnny, ref controls));
            TheShopItems.Add(NewBoots = new ShopItem(ShopItemType.NewBoots, false, false, ref Sprites, ref Johnny, ref controls));
            TheShopItems.Add(Badge = new ShopItem(ShopItemType.Badge, false, false, ref Sprites, ref Johnny, ref controls));
            TheShopItems.Add(Sarsaparilla = new ShopItem(ShopItemType.Sarsaparilla, false, false, ref Sprites, ref Johnny, ref controls));
        }

        /// <summary>
        /// A null ItemData leaves every item as built. Each saved entry updates only the first shop
        /// item with the same ThisItem, and entries with no match are skipped.
        /// </summary>
        public void LoadItems(SaveData saveData)
        {
            if (saveData.ItemData != null)
            {
                foreach (ItemSaveData itemD in saveData.ItemData)
                {
                    foreach (ShopItem I in TheShopItems)
                        if (itemD.ThisItem == I.ThisItem)
                        {
                            I.Locked = itemD.Locked;
                            I.Sold = itemD.Sold;
                            break;
                        }
                }
            }
        }//End LoadItem
    }//end class
}
