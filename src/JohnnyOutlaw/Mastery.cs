/*
 * Represents a single mastery icon on a selection screen. Its type chooses the artwork. A 100 by
 * 90 rectangle at its position is used both for mouse hit tests and for drawing. Draw adds a
 * spinning starburst while Selected and a check mark while Mastered. A new mastery starts Locked
 * and not Mastered.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class Mastery
    {
        public enum MasteryType { Offense, Defense, Utility };
        public MasteryType ThisMastery;
        public enum MasteryDisposition { Good, Neutral, Evil };
        public MasteryDisposition ThisDisposition;
        public string Name;
        public string Description;
        public bool Locked;
        public bool Mastered;
        public bool Selected;
        private Texture2D Background;
        private Texture2D Image;
        private Texture2D CheckMark;
        private MySprite Starburst;
        private float starrotation;
        public Vector2 position;
        private Rectangle SelectRect;
        /// <summary>
        /// Opacity of the check mark, fixed at fully opaque by the constructor.
        /// </summary>
        private float alpha;

        public Mastery(string name, string descrip, Vector2 Position, ref SpriteHolder sprites, MasteryType thisMastery, MasteryDisposition thisDisposition)
        {
            ThisMastery = thisMastery;
            ThisDisposition = thisDisposition;
            this.Name = name;
            this.Description = descrip;
            this.position = Position;
            this.Locked = true;
            this.Mastered = false;
            this.alpha = 255;
            this.Background = sprites.MasteryIcon;
            Starburst = sprites.Starburst;
            this.CheckMark = sprites.MasteryCheck;
            // Fixed 100 by 90 box; both CheckClick and Draw move it to the current position first.
            SelectRect = new Rectangle((int)position.X, (int)position.Y, 100, 90);
            // Each of the three types maps to one icon; no other value is defined for the enum.
            switch (ThisMastery)
            {
                case MasteryType.Offense: this.Image = sprites.GunMastery; break;
                case MasteryType.Defense: this.Image = sprites.FistMastery; break;
                case MasteryType.Utility: this.Image = sprites.SpeedMastery; break;
            }

        }
        public bool CheckClick(Point MousePos)
        {
            // position is public and may change, so the box is re-synced before every hit test.
            SelectRect.X = (int)position.X;
            SelectRect.Y = (int)position.Y;
            if (SelectRect.Contains(MousePos))
            {
                return true;
            }
            return false;
        }
        public void Draw(SpriteBatch spriteBatch, float depth)
        {
            SelectRect.X = (int)position.X;
            SelectRect.Y = (int)position.Y;
            if (Selected)
            {
                // The starburst turns 0.05 radians per Draw call, so its speed follows the frame
                // rate.
                starrotation += 0.05f;
                Starburst.Draw(new Vector2(SelectRect.X - Starburst.spriteWidth / 4, SelectRect.Y - Starburst.spriteHeight / 4), depth + 0.000009f, starrotation,
                            new Vector2(Starburst.spriteWidth / 2, Starburst.spriteHeight / 2), spriteBatch, 0);
            }
            // The background, icon, check mark and starburst get small depth offsets from the same
            // base depth, which fixes their layering against each other.
            spriteBatch.Draw(Background, SelectRect, null, Color.White, (float)(0.0 * Math.PI / 180.0f), new Vector2(0, 0), SpriteEffects.None, depth);
            spriteBatch.Draw(Image, SelectRect, null, Color.White, (float)(0.0 * Math.PI / 180.0f), new Vector2(0, 0), SpriteEffects.None, depth-0.00009f);
            if (Mastered)
            {
                // The check mark is pinned to the box's bottom-right corner using its own texture
                // size.
                spriteBatch.Draw(CheckMark, new Vector2(SelectRect.Right - CheckMark.Width, SelectRect.Bottom - CheckMark.Height), null, new Color(255, 255, 255, alpha)
                                    , (float)(0.0 * Math.PI / 180.0f), new Vector2(0, 0), 1, SpriteEffects.None, depth-0.0000011f);
            }
        }

    }

}
