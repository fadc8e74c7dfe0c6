/*
 * Draws a fading health bar from a single pixel texture: one coloured block per hit point over a
 * black background. The constructor sizes the blocks from the bar width and the maximum HP. Update
 * is called each frame with the current HP, position and time in seconds; it moves the bar, picks
 * its colour and drives the fade. Draw then renders from that stored state. Any change in HP shows
 * the bar at full opacity, holds it for one second, and then fades it out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class HealthBar
    {
        private int MaxHP;
        private int currentHP;
        private double FadeTime;
        private double FadeTimeConst;
        private Rectangle UnitRectangle;
        private Rectangle BarRectangle;
        public Byte Alpha;
        private float Depth;
        private Color Color;

        private Texture2D Sprite;

        public HealthBar(int maxHP, int HealthbarWidth, int HealthbarHeight, SpriteHolder sprites)
        {
            Sprite = sprites.pixel;
            MaxHP = maxHP;
            currentHP = maxHP;
            FadeTime = 0;
            FadeTimeConst = 1;

            if (maxHP > 0)
            {
                // Block width is the bar width divided by max HP in integer arithmetic, less 2 for
                // spacing: width 60 and maxHP 4 give 15 - 2 = 13. With maxHP 0 or less, both
                // rectangles keep their empty defaults.
                UnitRectangle = new Rectangle(0, 0, (int)(System.Math.Round((Double)(HealthbarWidth / maxHP))) - 2, HealthbarHeight - 4);
                // The outer width fits every block, a 2-pixel gap before each block and 2 more
                // pixels after the last: 13*4 + 2*4 + 2 = 62.
                BarRectangle = new Rectangle(0, 0, (UnitRectangle.Width) * (MaxHP) + (2 * (maxHP)) + 2, HealthbarHeight);
            }
        }

        public void MakeVisible()
        {
            this.Alpha = 255;
        }

        public void MakeInvisible()
        {
            this.Alpha = 1;
        }

        public void Update(Vector2 position, double gameTime, float depth, int CurrentHP)
        {
            if (CurrentHP > 0 || currentHP > 0)
            {
                if (currentHP != CurrentHP)
                {
                    this.Alpha = 255;
                }
                currentHP = CurrentHP;
                Depth = depth;
                BarRectangle.X = (int)position.X;
                BarRectangle.Y = (int)position.Y;
                // The deadline is set only when Alpha is exactly 255, and Alpha then drops to 254.
                // This keeps the one-second hold from restarting on every update.
                if (Alpha == 255)
                {
                    FadeTime = gameTime + FadeTimeConst;
                    Alpha--;
                }
                if (FadeTime < gameTime)
                {
                    // Past the deadline, Alpha falls by 2 per update, so from 254 it reaches 0. A
                    // value of 1 set by MakeInvisible stays as it is.
                    if (Alpha > 1)
                        Alpha -= 2;
                }
                // With MaxHP 6: 4 to 6 HP is green, 2 or 3 HP is yellow, and 1 or less is red.
                if (currentHP <= MaxHP && currentHP >= (.66) * MaxHP)
                {
                    Color = Color.Green;
                }
                else if (currentHP > (.33) * MaxHP && currentHP < (.66) * MaxHP)
                {
                    Color = Color.Yellow;
                }
                else
                {
                    Color = Color.Red;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Alpha > 1 && currentHP > 0)
            {
                //drawing black background
                spriteBatch.Draw(Sprite, BarRectangle, null, new Color(0, 0, 0, (int)Alpha), 0,
                    Vector2.Zero, SpriteEffects.None, Depth - 0.003f);

                //drawing coloured bars indicating units
                this.UnitRectangle.Y = this.BarRectangle.Y + 2;
                Color.A = Alpha;
                for (int i = 0; i < currentHP; i++)
                {
                    this.UnitRectangle.X = this.BarRectangle.X + 2;
                    // Block i sits 2 pixels inside the bar and steps right by the block width plus
                    // a 2-pixel gap.
                    this.UnitRectangle.X = this.UnitRectangle.X + i * (this.UnitRectangle.Width + 2);
                    spriteBatch.Draw(Sprite, UnitRectangle, null, Color, 0, Vector2.Zero, SpriteEffects.None, Depth - 0.005f);
                }
            }
        }
    }
}
