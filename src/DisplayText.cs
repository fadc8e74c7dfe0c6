/*
 * A line of text with an optional underline, an offset colored copy added by AddColorBack, and a
 * second string right-aligned to the underline's end. Transparency is driven entirely from Draw.
 * FadeText records a start, a target and a per-frame step, each Draw call before the end time adds
 * one step, and afterwards alpha snaps to the target. AddTimer sets an absolute expiry, after
 * which Draw starts a fade to zero. Durations and gameTime must share one unit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class DisplayText
    {
        private SpriteFont spriteFont;
        private String theText, EndText;
        private Boolean underlineThis;
        private Texture2D underline;
        private Rectangle underlineRect;
        private Vector2 TextPos;
        private Color TextColor; //alpha controls transparency
        private float Depth;

        //read only pls, use fadeText()
        private double fadingInterval;
        /// <summary>
        /// fadingPerFrame is the alpha change per Draw call, and cumulativeFading is the total
        /// applied since the fade began.
        /// </summary>
        private double fadingPerFrame;
        private double cumulativeFading;
        private byte alpha;

        private byte originalAlpha, TargetAlpha;

        private Boolean ColorBacked = false;
        private Color BackColor;
        private int xOffset = 0, yOffset = 0;

        private double Duration = 0;
        private bool DurationSet;

        public DisplayText(String text, ref SpriteFont theFont, ref SpriteHolder sprites, Vector2 Position, Color theColor , Boolean Underline, float depth)
        {
            theText = text;
            spriteFont = theFont;
            underline = sprites.pixel;
            underlineThis = Underline;
            TextPos = Position;
            TextColor = theColor;
            alpha = TextColor.A;
            TargetAlpha = alpha;
            Depth = depth;
            if(underlineThis)
            {
                underlineRect.X = (int)TextPos.X;
                underlineRect.Y = (int)TextPos.Y + (int)theFont.MeasureString(theText).Y;
                underlineRect.Width = (int)theFont.MeasureString(theText).X;
                // The underline is sized only here, 4 pixels tall just under the text, so
                // ChangeText does not resize it.
                underlineRect.Height = 4;
            }
        }

        public DisplayText(String text, string theNumber, ref SpriteFont theFont, ref SpriteHolder sprites, Vector2 Position, Color theColor, int UnderlineLength, float depth)
        {
            theText = text;
            EndText = theNumber;
            spriteFont = theFont;
            underline = sprites.pixel;
            underlineThis = true;
            TextPos = Position;
            TextColor = theColor;
            alpha = TextColor.A;
            originalAlpha = alpha;
            TargetAlpha = alpha;
            Depth = depth;
            if (underlineThis)
            {
                underlineRect.X = (int)TextPos.X;
                // This variant always underlines, with a 1-pixel line of the given length, raised
                // 5 pixels into the text's measured height.
                underlineRect.Y = (int)TextPos.Y + (int)theFont.MeasureString(theText).Y - 5;
                underlineRect.Width = UnderlineLength;
                underlineRect.Height = 1;
            }
        }

        public void AddColorBack(int X, int Y, Color color)
        {
            xOffset = X;
            yOffset = Y;
            BackColor = color;
            ColorBacked = true;
        }

        public void AddTimer(double duration, double gameTime)
        {
            Duration = gameTime + duration;
            DurationSet = true;
        }

        public void FadeText(byte targetAlpha, double duration, double gameTime)
        {
            cumulativeFading = 0;
            fadingInterval = (duration) + gameTime;
            // Assumes 60 Draw calls per unit of duration. Fading from 255 to 0 over 1 gives -4.25
            // per frame, reaching -255 after 60 frames.
            fadingPerFrame = ((targetAlpha-alpha) / duration / 60);
            originalAlpha = alpha;
            TargetAlpha = targetAlpha;
        }

        public void ChangeText(string newText)
        {
            theText = newText;
        }

        public void Draw(double gameTime, SpriteBatch spriteBatch)
        {
            if (DurationSet)
                if (gameTime >= Duration)
                {
                    DurationSet = false;
                    // Clearing DurationSet first keeps the one-unit fade to transparent from
                    // restarting on every frame.
                    FadeText(0, 1, gameTime);
                }

            // With no fade started, fadingInterval is 0, so for any positive gameTime the else
            // branch holds alpha at TargetAlpha.
            if (fadingInterval >= gameTime)
            {
                cumulativeFading += fadingPerFrame;
                // The range checks test one step against the current alpha, while the value
                // assigned is the summed steps added to the starting alpha.
                if ((int)fadingPerFrame + alpha > Byte.MaxValue)
                {
                    alpha = 0xff;
                }
                else if ((int)fadingPerFrame + alpha < Byte.MinValue)
                {
                    alpha = 0x00;
                }
                else
                    alpha = (byte)((int)cumulativeFading + originalAlpha);

                TextColor.A = alpha;
            }
            else{
                alpha = TargetAlpha;
                TextColor.A = alpha;
            }

            if (ColorBacked)
            {
                BackColor.A = alpha;
                spriteBatch.DrawString(spriteFont, theText, new Vector2(TextPos.X + xOffset, TextPos.Y + yOffset), BackColor, 0, Vector2.Zero, 1, SpriteEffects.None, Depth + .0001f);
            }
            spriteBatch.DrawString(spriteFont, theText, TextPos, TextColor, 0, Vector2.Zero, 1, SpriteEffects.None, Depth);
            
            if(EndText != null && EndText.Length > 0)
            {
                // Right-aligns EndText to the underline's end. An underline from x 100 that is 200
                // wide and a 30-wide number put the number at x 270.
                Vector2 EndPos = new Vector2(underlineRect.X + underlineRect.Width - spriteFont.MeasureString(EndText).X, TextPos.Y);
                spriteBatch.DrawString(spriteFont, EndText, EndPos, TextColor, 0, Vector2.Zero, 1, SpriteEffects.None, Depth);
            }

            if (underlineThis)
            {
                spriteBatch.Draw(underline, underlineRect, null, TextColor, 0, Vector2.Zero, SpriteEffects.None, Depth);
                if (ColorBacked)
                {
                    spriteBatch.Draw(underline, new Rectangle(underlineRect.X + xOffset, underlineRect.Y + yOffset, underlineRect.Width, underlineRect.Height), null, BackColor, 0, Vector2.Zero, SpriteEffects.None, Depth + .0001f);
                }
            }
        }
    }
}
