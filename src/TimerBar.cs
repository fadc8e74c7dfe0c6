/*
 * Tracks a refillable time budget and draws it as a shrinking bar over a black background. Update
 * is called each frame with the current time in seconds and uses StartTime as the time of the
 * previous step. It drains the remaining time while active, refills it at the same rate while
 * inactive, and returns true when the budget is used up. Draw scales the fill width by the
 * fraction left. The bar fades after use in the same way as the health bar.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class TimerBar
    {
        private double TimeUp;
        private double MaxTime;
        private double StartTime;
        private Boolean timerSet;
        private double TimeConst;
        private double FadeTime;
        private double FadeTimeConst;
        private Rectangle UnitRectangle;
        private Rectangle BarRectangle;
        private Byte Alpha;
        private float Depth;

        private Texture2D Sprite;

        public TimerBar(double Time, int barWidth, int barHeight, SpriteHolder sprites)
        {
            Sprite = sprites.pixel;
            TimeConst = Time;
            MaxTime = Time;
            TimeUp = Time;
            FadeTime = 0;
            FadeTimeConst = 1;
            UnitRectangle = new Rectangle(0, 0, barWidth, barHeight - 4);
            BarRectangle = new Rectangle(0, 0, barWidth, barHeight);
        }

        public void MakeVisible()
        {
            this.Alpha = 255;
        }

        public void MakeInvisible()
        {
            this.Alpha = 1;
        }

        public Boolean Update(Boolean isActive, Vector2 position, double gameTime, float depth)
        {
            if (isActive)
            {
                this.Alpha = 255;
                // The first active update only records the start time, so the gap before
                // activation is not drained.
                if (!timerSet)
                {
                    StartTime = gameTime;
                    timerSet = true;
                }
                TimeUp = TimeUp - (gameTime - StartTime);
                StartTime = gameTime;
                // StartTime was just set to gameTime, so the left side is zero and this returns
                // true once TimeUp reaches zero or below. With 3 seconds and activation at second
                // 10, it returns true from second 13.
                if (gameTime - StartTime >= TimeUp)
                {
                    return true;
                }
            }
            else
            {
                // On the first inactive update, the time since the last active step still counts
                // as used before refilling begins.
                if (timerSet)
                {
                    timerSet = false;
                    TimeUp = TimeUp - (gameTime - StartTime);

                    StartTime = gameTime;
                }
                if (TimeUp < MaxTime)
                {
                    // The bar refills by the time since the previous step, so a bar drained for 2
                    // seconds needs about 2 inactive seconds to return to full.
                    TimeUp =  TimeUp + (gameTime - StartTime);

                    StartTime = gameTime;
                }
            }
            
            Depth = depth;
            BarRectangle.X = (int)position.X;
            BarRectangle.Y = (int)position.Y; 


            if (!isActive)
            {
                // An Alpha of exactly 255 starts a one-second hold, after which Alpha drops by 2
                // per update.
                if (Alpha == 255)
                {
                    FadeTime = gameTime + FadeTimeConst;
                    Alpha--;
                }
            }
            if (FadeTime < gameTime)
            {
                if (Alpha > 1)
                    Alpha -= 2;
            }
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Alpha > 1)
            {
                //drawing black background
                spriteBatch.Draw(Sprite, BarRectangle, null, new Color(0, 0, 0, (int)Alpha), 0,
                    Vector2.Zero, SpriteEffects.None, Depth - 0.003f);

                //drawing bar indicating remaining time
                this.UnitRectangle.X = this.BarRectangle.X;
                this.UnitRectangle.Y = this.BarRectangle.Y + 2;
                // Fill width is the bar width times the fraction of time left: width 100 with 1.5
                // of 3 seconds left gives 50.
                this.UnitRectangle.Width = (int)(this.BarRectangle.Width * (TimeUp/ MaxTime));
                spriteBatch.Draw(Sprite, UnitRectangle, null, new Color(127, 255, 200,
                    (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, Depth - 0.005f);
            }
        }
    }
}
