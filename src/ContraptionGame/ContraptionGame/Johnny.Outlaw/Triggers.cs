/*
 * Trigger is a rectangle that fires once the player's point falls inside it, or, when built from a
 * HitObjects, once that object's Used flag is set. Rectangle triggers are moved each Update by
 * adding the scroll offset to their starting position. A caller consumes a firing with
 * CheckTrigger, which also removes the trigger from the list it was given. A trigger may also fade
 * a block of foreground tiles while the player is inside, and can draw a pulsing highlight over
 * its rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JohnnyOutlaw
{
    class Trigger
    {
        public bool triggered;
        public bool triggeredOnce;
        public bool finished;
        public bool repeatable;
        public bool alreadyTriggered;
        public bool wasTriggered;
        public Rectangle TriggerRect;
        /// <summary>
        /// Position of the rectangle at construction; Update adds movementTrack to it, so the
        /// trigger scrolls with the level.
        /// </summary>
        Vector2 FixedPosition;
        HitObjects Object;
        Rectangle AlphaTiles;
        Background Foreground;
        public byte HighlightAlpha = 255;
        public bool DrawMe;
        public Color DrawColor;
        public Texture2D sprite;
        public bool fade = true;

        public Trigger(Rectangle triggerRect, bool repeat = false)
        {
            TriggerRect = triggerRect;
            repeatable = repeat;
            FixedPosition = new Vector2(TriggerRect.X, TriggerRect.Y);
        }

        public Trigger(Rectangle triggerRect, bool repeat, Background foreground, Rectangle alphaTiles)
        {
            TriggerRect = triggerRect;
            repeatable = repeat;
            FixedPosition = new Vector2(TriggerRect.X, TriggerRect.Y);
            AlphaTiles = alphaTiles;
            Foreground = foreground;
        }

        public Trigger(HitObjects theObject, bool repeat)
        {
            Object = theObject;
            repeatable = repeat;
        }

        public Trigger()
        {
            
        }

        public Vector2 GetCenter()
        {
            return new Vector2(TriggerRect.Center.X, TriggerRect.Center.Y);
        }

        /// <summary>
        /// Returns true at most once per firing: it clears the flag and removes this trigger from
        /// TriggerList, so it must not be called while a foreach is walking that same list.
        /// </summary>
        public bool CheckTrigger(List<Trigger> TriggerList)
        {
            if (triggered)
            {
                triggered = false;
                TriggerList.Remove(this);
                return true;
            }
            else return false;
        }

        public void Update(Vector2 movementTrack, Point Johnnypos)
        {
            if (Object == null)
            {
                // A non-repeatable trigger that is still flagged is neither moved nor tested until
                // CheckTrigger clears the flag.
                if (!triggered || repeatable)
                {
                    TriggerRect.X = (int)(movementTrack.X + FixedPosition.X);
                    TriggerRect.Y = (int)(movementTrack.Y + FixedPosition.Y);

                    // alreadyTriggered marks the first entry; a non-repeatable trigger never
                    // clears it, so it fires only once.
                    if (TriggerRect.Contains(Johnnypos.X, Johnnypos.Y) && !alreadyTriggered)
                    {
                        triggered = true;
                        wasTriggered = false;
                        alreadyTriggered = true;
                        triggeredOnce = true;

                    }
                    else if (repeatable && TriggerRect.Contains(Johnnypos.X, Johnnypos.Y))
                    {
                        triggered = true;

                    }
                    else
                    {
                        triggered = false;
                    }

                    // wasTriggered is true on frames where the player has been inside before and
                    // is now outside.
                    if (alreadyTriggered && !TriggerRect.Contains(Johnnypos.X, Johnnypos.Y))
                    {
                        wasTriggered = true;
                    }
                    else
                    {
                        wasTriggered = false;
                    }

                    if (repeatable && !TriggerRect.Contains(Johnnypos.X, Johnnypos.Y))
                    {
                        alreadyTriggered = false;
                    }
                }

                // Foreground tiles get alpha while the player is inside and are cleared once the
                // player has left.
                if (Foreground != null)
                {
                    if (triggered && alreadyTriggered)
                    {
                        Foreground.AlphaList(new Vector2(AlphaTiles.X, AlphaTiles.Y), AlphaTiles.Width, AlphaTiles.Height, 30);
                    }
                    else if (wasTriggered)
                    {
                        Foreground.ClearAlpha();
                    }
                }
            }

            else
            {
                // Object triggers copy the object's Used flag; a non-repeatable one stays flagged
                // until CheckTrigger consumes it.
                if (!triggered || repeatable)
                {
                    triggered = false;

                    if (Object.Used)
                    {
                        triggered = true;
                    }
                }
            }


          }

        public void HighlightTrigger(Color Color, Texture2D Sprite)
        {
            sprite = Sprite;
            DrawColor = Color;
            DrawMe = true;
        }

        public void stopDraw()
        {
            DrawMe = false;
        }
        /// <summary>
        /// The highlight alpha drops by 5 per call from 255 to 100, then climbs by 5 back to 255,
        /// and repeats; the bounds keep the byte from wrapping.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, double gametime)
        {
            if (DrawMe)
            {
                if (fade)
                {
                    if (HighlightAlpha > 100)
                        HighlightAlpha -= 5;
                    else
                        fade = false;
                }
                else
                {
                    if (HighlightAlpha <= 250)
                        HighlightAlpha += 5;
                    else
                        fade = true;
                }
                DrawColor.A = HighlightAlpha;
                spriteBatch.Draw(sprite, TriggerRect, null, DrawColor, 0f, Vector2.Zero, SpriteEffects.None, 0.999f);
            }
        }
    }
}
