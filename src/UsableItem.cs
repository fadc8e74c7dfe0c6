/*
 * Tracks how many of one usable item the player holds, capped at a maximum, along with its sprite
 * and shop text. CheckBuy only tests the cap, and Use spends one unit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class UsableItem
    {
        private int MaxAmount;
        public int CurrentAmount = 0;
        public UsableType Type;
        public MySprite Sprite;

        public string ItemDescription;
        public string ItemName;

        /// <summary>
        /// Builds a new MySprite from the given one. Bear traps and other types leave ItemName and
        /// ItemDescription null.
        /// </summary>
        public UsableItem(int maxamount, UsableType thisType, ref MySprite sprite)
        {
            Type = thisType;
            MaxAmount = maxamount;
            Sprite = new MySprite(sprite);
            switch (Type)
            {
                case UsableType.doublegun:
                    ItemName = "Second Gun";
                    ItemDescription = "Johnny shoots twice as many bullets for a duration.";
                    break;
                case UsableType.sarsaparilla:
                    ItemName = "Sarsaparilla";
                    ItemDescription = "Johnny recovers energy more rapidly and dashes faster for a duration.";
                    break;
                case UsableType.beartrap:
                    
                    break;
                default:
                   
                    break;
            }
        }

        /// <summary>
        /// Tests whether buying count more stays within the cap, without changing the stock. With a
        /// cap of 3 and 2 held, a count of 1 passes and a count of 2 fails.
        /// </summary>
        public bool CheckBuy(int count)
        {
            if (CurrentAmount + count <= MaxAmount)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Spends one unit and returns true, or returns false at zero, so the count never goes
        /// negative.
        /// </summary>
        public bool Use()
        {
            if (CurrentAmount > 0)
            {
                CurrentAmount--;
                return true;
            }
            return false;
        }
    }
}
