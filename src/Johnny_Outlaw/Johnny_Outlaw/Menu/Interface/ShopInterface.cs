/*
 * Modal shop screen that shows a fixed set of items for the shop type, lets the player select one
 * with the mouse and buy it. Update handles both input and drawing each frame, so it must run
 * between SpriteBatch.Begin and End. It handles a Buy click first, then Exit, and only when Exit
 * was not clicked draws the items, the details of the selected item, the background, the
 * shopkeeper and the buttons. Trading-post purchases spend Johnny.previousMoney and copy the
 * result into Masteries.Money; other shops spend Johnny.Money.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    /// <summary>
    /// None adds no items and assigns no shopkeeper texture.
    /// </summary>
    enum ShopType
    {
        None,
        TradingPost,
        Gunsmith
    }

    class ShopInterface
    {
        ShopType ThisShop;

        public bool isOpen = false;

        List<ShopItem> Inventory;

        ShopItem SelectedItem;

        Texture2D ShopBG;
        Texture2D Shopkeeper;

        MySprite Starburst;

        SpriteFont theFont;
        /// <summary>
        /// Set only for the trading post; it chooses which money field a purchase spends and which
        /// one the items are drawn against.
        /// </summary>
        bool UsesBank;

        Button BuyButton;
        Button ExitButton;

        Rectangle ItemRect;

        /// <summary>
        /// Base layer depth. Items and the starburst are drawn slightly below it and the background
        /// slightly above it.
        /// </summary>
        float depth = 0.007f;
        float starrotation = 0;

        public ShopInterface(ShopType thisShopType, ItemDatabase ShopItems, ref SpriteHolder sprites)
        {
            Starburst = sprites.Starburst;
            BuyButton = new Button("Buy", sprites.Button, sprites.spriteFont, new Vector2(250, 460), Color.White);
            ExitButton = new Button("Exit Shop", sprites.Button, sprites.spriteFont, new Vector2(500, 460), Color.White);
            ShopBG = sprites.ShopInterface;
            ThisShop = thisShopType;
            Inventory = new List<ShopItem>();
            // Each shop type fills the inventory in a fixed order, which is also its on-screen
            // order.
            switch (ThisShop)
            {
                case ShopType.Gunsmith:
                    {
                        Inventory.Add(ShopItems.NewBoots);
                        Shopkeeper = sprites.StoreGunsmith;
                    } break;
                case ShopType.TradingPost:
                    {
                        Inventory.Add(ShopItems.DoubleGun);
                        Inventory.Add(ShopItems.Sarsaparilla);
                        Inventory.Add(ShopItems.Badge);
                        Shopkeeper = sprites.PepeTalkbox;
                        UsesBank = true;
                    } break;
            }

        }
        public void Update(SpriteBatch spriteBatch, MouseState mouseState, ref Player Johnny, ref Controls theControls, double gameTime)
        {


            if (BuyButton.CheckClick(mouseState))
            {
                if (SelectedItem != null && UsesBank)
                {
                    // The purchase works on previousMoney, and Masteries.Money is updated only
                    // when Buy reports success.
                    if(SelectedItem.Buy(ref Johnny.previousMoney, ref theControls))
                    {
                        Johnny.Masteries.Money = Johnny.previousMoney;
                    }

                }
                else if (SelectedItem != null)
                {
                    // Here the result of Buy is not checked; the money change happens through the
                    // ref argument.
                    SelectedItem.Buy(ref Johnny.Money, ref theControls);

                }
            }
            if (ExitButton.CheckClick(mouseState))
            {
                // On the frame Exit is clicked, nothing is drawn.
                isOpen = false;
            }
            else
            {
                ItemRect = new Rectangle(240, 150, 120, 100);
                int c = 0;
                // Items are laid out 120 pixels apart from X 240. c counts the sold items seen so
                // far, so the item after a sold one takes the same column. From column index 4 on,
                // Y is 260 instead of 150.
                for (int i = 0; i < Inventory.Count(); i++)
                {
                    if (i - c == 4)
                    {
                        ItemRect.X = 240;
                        ItemRect.Y = 260;
                    }
                    ItemRect.X = 240 + (120 * (i - c));
                    if (Inventory[i] == SelectedItem)
                    {
                        spriteBatch.DrawString(SelectedItem.Sprites.spriteFont, SelectedItem.ItemName, new Vector2(280, 280), SelectedItem.fontColor, 0, new Vector2(0, 0), 1, SpriteEffects.None, depth);
                        string messageString = SelectedItem.ItemDescription;
                        string messageString1 = "";
                        string messageString2 = "";
                        var messageList = new List<string>() { messageString, messageString1, messageString2 };
                        var lrTextSplitter = new TextSplitter();
                        // The description and two empty strings go to the splitter with a width of
                        // 430, and the three entries are drawn at Y 305, 320 and 335.
                        lrTextSplitter.StringSplitter(ref messageList, SelectedItem.Sprites.spriteFont, 430);
                        spriteBatch.DrawString(SelectedItem.Sprites.spriteFont, messageList[0], new Vector2(320, 305), Color.PaleGoldenrod, 0, new Vector2(0, 0), 1, SpriteEffects.None, depth);
                        spriteBatch.DrawString(SelectedItem.Sprites.spriteFont, messageList[1], new Vector2(320, 320), Color.PaleGoldenrod, 0, new Vector2(0, 0), 1, SpriteEffects.None, depth);
                        spriteBatch.DrawString(SelectedItem.Sprites.spriteFont, messageList[2], new Vector2(320, 335), Color.PaleGoldenrod, 0, new Vector2(0, 0), 1, SpriteEffects.None, depth);
                        // The rotation grows by 0.1 on each Update while an item is selected, and
                        // it resets to 0 when a new item is clicked.
                        starrotation += 0.1f;
                        Starburst.Draw(new Vector2(ItemRect.X, ItemRect.Y), depth - 0.000009f,starrotation, new Vector2(Starburst.spriteWidth/2, Starburst.spriteHeight/2), spriteBatch, gameTime);
                    }
                    if (UsesBank)
                    {
                        Inventory[i].Draw(ref spriteBatch, ItemRect, Johnny.previousMoney, depth - 0.00001f);
                    }
                    else
                    {
                        Inventory[i].Draw(ref spriteBatch, ItemRect, Johnny.Money, depth - 0.00001f);
                    }
                    if (Inventory[i].Sold)
                    {
                        c++;
                    }
                    // The item is selected when the left button is held down over it, on any
                    // frame, not just on release.
                    if (ItemRect.Contains(new Point(mouseState.X, mouseState.Y)) && mouseState.LeftButton == ButtonState.Pressed)
                    {
                        starrotation = 0;
                        SelectedItem = Inventory[i];
                    }
                }
                spriteBatch.Draw(ShopBG, new Vector2(220, 25), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, depth + 0.000001f);
                spriteBatch.Draw(Shopkeeper, new Vector2(0, 600 - Shopkeeper.Height), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, depth);
                BuyButton.Draw(spriteBatch);
                ExitButton.Draw(spriteBatch);
            }

        }
    }
}
