/*
 * Holds one shop entry whose type fixes its name, description, price, icon and whether it can be
 * bought repeatedly. Buy checks the player's money, then ApplyItem grants the effect and deducts
 * the price through the ref money argument, so money changes only when a grant succeeds. Sold and
 * TempSold decide how Draw presents the item, and Unbuy clears both.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class ShopItem
    {
        Texture2D ItemSprite;

        /// <summary>
        /// Selects every per-type value in the constructor and the effect granted in ApplyItem.
        /// </summary>
        public ShopItemType ThisItem;

        public string ItemName;
        public string ItemDescription;

        /// <summary>
        /// Price, in the same units as the money passed to Buy and Draw.
        /// </summary>
        int Cost;

        public bool Locked;
        /// <summary>
        /// Sold hides the item in Draw; TempSold, set by Buy for one-time items, shows it dimmed
        /// with no price.
        /// </summary>
        public bool Sold;
        public bool TempSold;

        Color color;
        public Color fontColor;

        public SpriteHolder Sprites;

        Player Johnny;

        /// <summary>
        /// Repeatable items never set TempSold, so they stay on display after a purchase.
        /// </summary>
        public bool MultiBuyable;

        public ShopItem(ShopItemType DesiredType, bool isLocked, bool isSold, ref SpriteHolder sprites, ref Player thePlayer,
            ref Controls controls)
        {
            Johnny = thePlayer;

            ThisItem = DesiredType;

            Locked = isLocked;
            Sold = isSold;

            Sprites = sprites;
            // A type without a case keeps default values: no name or sprite, Cost 0, MultiBuyable
            // false.
            switch (ThisItem)
            {   
                case ShopItemType.SecondGun:
                    ItemName = "Second Gun";
                    ItemDescription = "Johnny shoots twice as many bullets for a duration.";
                    Cost = 2;
                    ItemSprite = sprites.secondgun;
                        MultiBuyable = true;
                    break;

                case ShopItemType.NewBoots:
                    ItemName = "New Boots";
                    ItemDescription = "Fancy new boots. Unlocks Unarmed Secondary Fire.";
                    Cost = 10;
                    ItemSprite = sprites.newboots;
                    break;

                case ShopItemType.Badge:
                    ItemName = "Badge";
                    ItemDescription = "Use to heal one heart.";
                    Cost = 1;
                    ItemSprite = sprites.badge;
                        MultiBuyable = true;
                    break;

                case ShopItemType.Sarsaparilla:
                    ItemName = "Sarsaparilla";
                    ItemDescription = "Gives Johnny rapid energy recovery and a faster dash for a duration. A good vintage.";
                    Cost = 1;
                    ItemSprite = sprites.sarsaparilla;
                    MultiBuyable = true;
                    break;
            }

            // A one-time item that is already sold when the shop is built has its effect applied
            // again; New Boots is the only such type listed here. A throwaway money variable
            // absorbs the deduction, so the player's money is not touched.
            if (isSold && !MultiBuyable)
            {
                int Blah = 0;
                ApplyItem(ref controls, ref Blah);
            }
        }

        public bool Buy(ref int JohnnysMoney, ref Controls controls)
        {
            // Example: a Badge costing 1, with money 3 and room for another badge, raises Badges
            // and leaves money at 2. With money 0 the purchase is refused and Events.Wrong is
            // raised.
            if (JohnnysMoney >= Cost)
            {
                if (!MultiBuyable)
                {
                    // TempSold is set before ApplyItem runs; New Boots, the only one-time type
                    // listed, always succeeds, so TempSold is never left set after a failed grant.
                    TempSold = true;
                }

                if (ApplyItem(ref controls, ref JohnnysMoney))
                {
                    return true;
                }
            }
            else
            {
                Johnny.Events.Wrong = true;
                return false;
            }

            return false;
        }

        public void Refund(int JohnnysMoney)
        {
            // Only raises the error event: ApplyItem deducts money only after a grant succeeds, so
            // there is nothing to return.
            Johnny.Events.Wrong = true;
        }

        public bool ApplyItem(ref Controls controls, ref int JohnnysMoney)
        {
            switch (ThisItem)
            {
                case ShopItemType.SecondGun:
                    // The inventory checks capacity before one is added; on success the gold event
                    // fires and Cost is taken from the ref money.
                    if (Johnny.Inventory.DoubleGun.CheckBuy(1))
                    {
                        Johnny.Inventory.DoubleGun.CurrentAmount += 1;
                        Johnny.Events.GoldGoldGold = true;
                        JohnnysMoney -= Cost;
                        return true;
                    }
                    else
                    {
                        Refund(JohnnysMoney);
                    }
                    break;
                case ShopItemType.Sarsaparilla:
                    if (Johnny.Inventory.CheckBuy(Johnny.Inventory.Sarsaparilla, 1))
                    {
                        Johnny.Inventory.Sarsaparilla.CurrentAmount += 1;
                        Johnny.Events.GoldGoldGold = true;
                        JohnnysMoney -= Cost;
                        return true;
                    }
                    else
                    {
                        Refund(JohnnysMoney);
                    }
                    break;

                case ShopItemType.NewBoots:
                    // New Boots have no capacity check and always succeed, enabling secondary fire
                    // on the entry at index 1 of the organized inventory.
                    JohnnysMoney -= Cost;
                    controls.OrganizedInventory[1].isSecondaryActive = true;
                    return true;

                case ShopItemType.Badge:
                    // Badges are capped at BadgesMax; at the cap the purchase is refused and
                    // nothing is charged.
                    if (Johnny.Badges < Johnny.BadgesMax)
                    {
                        Johnny.Badges++;
                        JohnnysMoney -= Cost;
                        return true;
                    }
                    else
                    {
                        Refund(JohnnysMoney);
                    }
                    break;
            }

            return false;
        }

        public void Unbuy()
        {
            // Clearing both purchase flags makes Draw show the item as buyable again.
            Sold = false;
            TempSold = false;
        }

        public void Draw(ref SpriteBatch spriteBatch, Rectangle DrawRect, int JohnnyMoney, float depth)
        {
            // Sold items draw nothing.
            if (!Sold)
            {
                // The colour shows the state: dark and translucent for a pending purchase, grey
                // with a red price when unaffordable, otherwise full colour with a pale gold
                // price.
                if (TempSold)
                {
                    color = new Color(0,0,0, 50);
                }
                else if (JohnnyMoney < Cost)
                {
                    color = new Color(128,128,128,150);
                    fontColor = Color.Red;
                }
                else
                {
                    color = new Color(255, 255, 255, 255);
                    fontColor = Color.PaleGoldenrod;
                }

                spriteBatch.Draw(ItemSprite, DrawRect, null, color, 0f, Vector2.Zero, SpriteEffects.None, depth);

                // The price label sits directly under the icon rectangle and is left out for a
                // pending purchase, the one branch that does not set fontColor.
                if (!TempSold)
                {
                    string drawString = "$" + Cost;
                    spriteBatch.DrawString(Sprites.spriteFont, drawString, new Vector2(DrawRect.X, DrawRect.Y + DrawRect.Height), fontColor, 
                        0f, Vector2.Zero, 1f, SpriteEffects.None, depth);
                }
            }
        }
    }
}
