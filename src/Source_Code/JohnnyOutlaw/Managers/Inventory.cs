/*
 * Holds the player's three usable items and which one is selected. It applies an item's buff when
 * it is used, and copies counts to and from save data in two forms. A full save keeps counts only
 * and clears buffs on load. A checkpoint save also keeps the active buff and its remaining time.
 * Whenever the selected item runs out, selection moves to the first item in list order that still
 * has stock. Draw shows the in-stock items in the shop grid and lets a mouse click change the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    /// <summary>
    /// ItemsList order (bear trap, double gun, sarsaparilla) is the order used for save data,
    /// fallback selection and grid layout.
    /// </summary>
    class Inventory
    {
        public UsableItem SelectedItem;
        public List<UsableItem> ItemsList = new List<UsableItem>();
        public UsableItem BearTrap;
        public UsableItem DoubleGun;
        public UsableItem Sarsaparilla;
        private SpriteFont spriteFont;
        private Texture2D ShopBG;
        private MySprite Starburst;
        /// <summary>
        /// Grows while an item is selected and is reset to zero by a click.
        /// </summary>
        private float starrotation;
        private float depth = 0.007f;

        public Inventory(ref SpriteHolder Sprites)
        {
            spriteFont = Sprites.spriteFont;
            ShopBG = Sprites.ShopInterface;
            Starburst = Sprites.Starburst;

            // Items are added in a fixed order that Load depends on when it pads older save data.
            ItemsList.Add(BearTrap = new UsableItem(3, UsableType.beartrap, ref Sprites.Beartrap));
            ItemsList.Add(DoubleGun = new UsableItem(1, UsableType.doublegun, ref Sprites.SecondGun));
            ItemsList.Add(Sarsaparilla = new UsableItem(3, UsableType.sarsaparilla, ref Sprites.Sarsaparilla));

            // The double gun starts selected even though it is second in the list.
            SelectedItem = DoubleGun;

        }

        /// <summary>
        /// Nothing happens unless the item's Use() succeeds. The double gun and sarsaparilla share
        /// the player's buffStartTime and buffDuration, so each one clears the other's flag and
        /// restarts the timer (20 or 30). The bear trap only spends a use here.
        /// </summary>
        public void UseItem(ref Player Johnny, double gameTime, ref EventHolder events)
        {
            if (SelectedItem.Use())
            {
                if (SelectedItem == DoubleGun)
                {
                    events.HPrecovery = true;
                    Johnny.hasDoubleGun = true;
                    Johnny.hasSarsaparilla = false;
                    Johnny.buffDuration = 20;
                    Johnny.buffStartTime = gameTime;
                }

                if (SelectedItem == Sarsaparilla)
                {
                    events.EnergyRecovery.Trigger(Vector2.Zero, EnemyType.LongRange);
                    Johnny.hasSarsaparilla = true;
                    Johnny.hasDoubleGun = false;
                    Johnny.buffDuration = 30;
                    Johnny.buffStartTime = gameTime;
                }

                // If the selection runs out, the first item in list order with stock takes over;
                // if none has stock, the empty item stays selected.
                if (SelectedItem.CurrentAmount == 0)
                {
                    foreach (UsableItem item in ItemsList)
                    {
                        if (item.CurrentAmount > 0)
                        {
                            SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores counts and any active buff from a checkpoint. Buff flags are only set here,
        /// never cleared.
        /// </summary>
        public void CPLoad(ref SaveData Data, ref Player Johnny, double gameTime)
        {
            foreach (InventorySaveData item in Data.CPInventory)
            {
                if (item.Type == UsableType.beartrap)
                {
                    BearTrap.CurrentAmount = item.Count;
                }
                else if (item.Type == UsableType.doublegun)
                {
                    DoubleGun.CurrentAmount = item.Count;
                    if (item.CurrentlyUsed)
                    {
                        Johnny.hasDoubleGun = true;
                        // The start time is moved back so that the same time is left: with 5
                        // remaining at gameTime 100, the start becomes 100 - (20 - 5) = 85 and the
                        // buff ends at 105.
                        Johnny.buffStartTime = gameTime - (20 - item.durationRemaining);
                        Johnny.buffDuration = 20;
                    }
                }
                else if (item.Type == UsableType.sarsaparilla)
                {
                    Sarsaparilla.CurrentAmount = item.Count;
                    if (item.CurrentlyUsed)
                    {
                        Johnny.hasSarsaparilla = true;
                        Johnny.buffStartTime = gameTime - (30 - item.durationRemaining);
                        Johnny.buffDuration = 30;
                    }
                }
            }
            if (SelectedItem.CurrentAmount == 0)
            {
                foreach (UsableItem item in ItemsList)
                {
                    if (item.CurrentAmount > 0)
                    {
                        SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A full load restores counts only and always turns both buffs off.
        /// </summary>
        public void Load(ref SaveData Data, Player Johnny)
        {
            // Older save data with fewer entries is padded with zero-count entries for the newer
            // items.
            if (Data.Inventory.Count < ItemsList.Count) //if an item has been added to the inventory, initialize that item in the save data
            {
                // The start index works out to Data.Inventory.Count; with 2 saved entries and 3
                // items, only index 2 (sarsaparilla) is appended.
                for (int i = ItemsList.Count - (ItemsList.Count - Data.Inventory.Count); i < ItemsList.Count; i++)
                {
                    Data.Inventory.Add(new InventorySaveData(ItemsList[i].Type, 0, false, 0));
                }
            }

            foreach (InventorySaveData item in Data.Inventory)
            {
                if (item.Type == UsableType.beartrap)
                {
                    BearTrap.CurrentAmount = item.Count;
                }
                else if (item.Type == UsableType.doublegun)
                {
                    DoubleGun.CurrentAmount = item.Count;
                    Johnny.hasDoubleGun = false;
                }
                else if (item.Type == UsableType.sarsaparilla)
                {
                    Sarsaparilla.CurrentAmount = item.Count;
                    Johnny.hasSarsaparilla = false;
                }
            }
            if (SelectedItem.CurrentAmount == 0)
            {
                foreach (UsableItem item in ItemsList)
                {
                    if (item.CurrentAmount > 0)
                    {
                        SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the checkpoint list in ItemsList order, adding the remaining buff time for
        /// whichever buff is active.
        /// </summary>
        public void CPSave(ref SaveData Data, ref Player Johnny, double gameTime)
        {
            Data.CPInventory.Clear();
            foreach (UsableItem item in ItemsList)
            {
                bool CurrentItem = false;
                double durationRemaining = 0;
                
                // The bear trap has no buff, so it is saved as not in use with 0 remaining.
                if (item == BearTrap)
                {
                }
                else if (item == DoubleGun)
                {
                    if (Johnny.hasDoubleGun)
                    {
                        CurrentItem = true;
                        // Remaining time is the end time minus now; a start of 85 with duration 20
                        // at gameTime 100 leaves 5.
                        durationRemaining = (Johnny.buffStartTime + Johnny.buffDuration) - gameTime;
                    }
                }
                else if (item == Sarsaparilla)
                {
                    if (Johnny.hasSarsaparilla)
                    {
                        CurrentItem = true;
                        durationRemaining = (Johnny.buffStartTime + Johnny.buffDuration) - gameTime;
                    }
                }
                Data.CPInventory.Add(new InventorySaveData(item.Type, item.CurrentAmount, CurrentItem, durationRemaining));
            }
        }

        /// <summary>
        /// A full save writes counts only, with every buff stored as unused.
        /// </summary>
        public void Save(ref SaveData Data)
        {
            Data.Inventory.Clear();
            foreach (UsableItem item in ItemsList)
            {
                Data.Inventory.Add(new InventorySaveData(item.Type, item.CurrentAmount, false, 0));
            }
        }

        /// <summary>
        /// Only the three known item instances are accepted, and any other item returns false. A
        /// successful buy may also become the selection through CheckCurrentItem.
        /// </summary>
        public bool AddItem(UsableItem Item, int Count)
        {
            if (Item == BearTrap)
            {
                if (BearTrap.CheckBuy(Count))
                {
                    CheckCurrentItem(BearTrap);
                    return true;
                }
                
            }
            else if (Item == DoubleGun)
            {
                if (DoubleGun.CheckBuy(Count))
                {
                    CheckCurrentItem(DoubleGun);
                    return true;
                }
            }
            else if (Item == Sarsaparilla)
            {
                if (Sarsaparilla.CheckBuy(Count))
                {
                    CheckCurrentItem(Sarsaparilla);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The new item replaces the selection only when the selected item has none left.
        /// </summary>
        public void CheckCurrentItem(UsableItem newItem)
        {
            if (SelectedItem.CurrentAmount == 0)
            {
                SelectedItem = newItem;
            }
        }

        /// <summary>
        /// Works like AddItem but for any item instance.
        /// </summary>
        public bool CheckBuy(UsableItem newItem, int Count)
        {
            if (newItem.CheckBuy(Count))
            {
                CheckCurrentItem(newItem);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Lays out in-stock items 120 pixels apart starting at (240, 150). Empty items are skipped
        /// and counted so the rest close up: with the bear trap empty, the double gun (i = 1) goes
        /// to visible slot 0 at X = 240.
        /// </summary>
        public void Draw(MouseState mouseState, SpriteBatch spriteBatch)
        {
            Rectangle itemRect = new Rectangle(240, 150, 120, 100);
            int itemsEmpty = 0;

            for (int i = 0; i < ItemsList.Count(); i++)
            {
                if (ItemsList[i].CurrentAmount <= 0) //if there are nonequipped items, removes the gaps
                {
                    itemsEmpty++;
                    continue;
                }

                // At the fifth visible item Y drops to 260 and stays there; X is recomputed on the
                // next line anyway.
                if (i - itemsEmpty == 4) //if the row is filled, start a new row
                {
                    itemRect.X = 240;
                    itemRect.Y = 260;
                }

                itemRect.X = 240 + (120 * (i - itemsEmpty)); //moves to the current item
                

                if (ItemsList[i] == SelectedItem) //draws the detail screen and the lineup
                {
                    spriteBatch.DrawString(spriteFont, SelectedItem.ItemName, new Vector2(280, 280), Color.NavajoWhite, 0, Vector2.Zero,
                            1f, SpriteEffects.None, depth);

                    string desc = SelectedItem.ItemDescription;
                    string part2 = "";
                    string part3 = "";
                    List<string> descript = new List<String>() {desc, part2, part3};
                    // The description is wrapped at 430 pixels into the three strings that are
                    // drawn below.
                    new TextSplitter().StringSplitter(ref descript, spriteFont, 430); //splits the description into 3 parts to fit

                    spriteBatch.DrawString(spriteFont, descript[0], new Vector2(320, 305), Color.PaleGoldenrod, 0, Vector2.Zero,
                                1f, SpriteEffects.None, depth);
                    spriteBatch.DrawString(spriteFont, descript[1], new Vector2(320, 320), Color.PaleGoldenrod, 0, Vector2.Zero,
                                1f, SpriteEffects.None, depth);
                    spriteBatch.DrawString(spriteFont, descript[2], new Vector2(320, 335), Color.PaleGoldenrod, 0, Vector2.Zero,
                                1f, SpriteEffects.None, depth);

                    starrotation += 0.05f;
                    // The starburst rotates about its own centre, which sits on the top-left
                    // corner of the selected item's box.
                    Starburst.Draw(new Vector2(itemRect.X, itemRect.Y), depth - 0.000009f, starrotation, new Vector2(Starburst.spriteWidth / 2, Starburst.spriteHeight / 2), spriteBatch, 0);
                }

                // A held button re-selects on every frame, keeping the rotation at zero.
                if (itemRect.Contains(new Point(mouseState.X, mouseState.Y)) && mouseState.LeftButton == ButtonState.Pressed)
                {
                    starrotation = 0;
                    SelectedItem = ItemsList[i];
                }

                spriteBatch.DrawString(spriteFont, "x" + ItemsList[i].CurrentAmount.ToString(), new Vector2(itemRect.Right - 10, itemRect.Bottom - 10), Color.NavajoWhite, 0, Vector2.Zero,
                            1f, SpriteEffects.None, depth);

                // The small depth offsets order the sprite, starburst, text and shop background
                // relative to each other.
                spriteBatch.Draw(ItemsList[i].Sprite.SpriteSheet, itemRect, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, depth - 0.00001f);
            }

            spriteBatch.Draw(ShopBG, new Vector2(220, 25), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, depth + 0.000001f);
        }
    }
}
