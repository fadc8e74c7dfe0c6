/*
 * A menu button for one key binding. It shows the binding's name with the current key further
 * along the same row, refreshes both from the binding on each draw, and reports a click when the
 * left mouse button is pressed over it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

//Button for editing keyboard settings

namespace JohnnyOutlaw
{
    public class KeyButton : Button
    {
        public KeyBinding thisKey;

        public Vector2 KeyLabelPos;

        public KeyButton(KeyBinding Key, Texture2D Image, SpriteFont Font, Vector2 Position, int width, int height, Color TxtColor)
        {
            thisKey = Key;

            StaySelected = true;
            active = true;
            TextColor = TxtColor;

            image = Image;

            label = thisKey.KeyName;

            font = Font;

            position = Position;

            // The hit area is as wide as the name measured at construction plus 10 pixels, and as
            // tall as height; the width argument is used only as the x of the key text.
            selectionRect = new Rectangle((int)position.X, (int)position.Y, (int)Font.MeasureString(label).X + 10, height);

            labelpos = new Vector2(selectionRect.X + 6, selectionRect.Y + 3);
            KeyLabelPos = new Vector2(width, labelpos.Y);

            alpha = 255;
        }

        public override bool CheckClick(MouseState mouseState)
        {
            if (active == true)
            {
                Vector2 mousepos = new Vector2(mouseState.X, mouseState.Y);

                // Alpha is reset on each call and drops to 100 only while the cursor is over the
                // button, so the name dims on hover.
                alpha = 255;

                if (selectionRect.Contains((int)mousepos.X, (int)mousepos.Y))
                {
                    alpha = 100;

                    if (mouseState.LeftButton == ButtonState.Pressed)
                    {
                        Selected = true;

                        // With StaySelected set, as the constructor does, a press inside returns
                        // true on every call while the button is held, before FadeUpdate runs.
                        if (StaySelected == true)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Pressing anywhere outside the button clears the selection.
                    if (mouseState.LeftButton == ButtonState.Pressed)
                        Selected = false;
                }

                // Only a button without StaySelected reports on release instead of on press.
                if (Selected == true && mouseState.LeftButton == ButtonState.Released && StaySelected == false)
                {
                    Selected = false;

                    return true;
                }
            }
        
            FadeUpdate();

            return false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            label = thisKey.KeyName;

            if (Selected == true)
            {
                // The translucent highlight is drawn at depth .011, just off the .01 used by both
                // texts.
                spriteBatch.Draw(image, selectionRect, null, new Color(255, 255, 255, 150), 0f, Vector2.Zero, SpriteEffects.None, .011f);
            }

            TextColor.A = alpha;

            spriteBatch.DrawString(font, label, labelpos, TextColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, .01f);

            spriteBatch.DrawString(font, thisKey.Key.ToString(), KeyLabelPos, new Color(255, 255, 255, 255), 0f, Vector2.Zero, 1f, SpriteEffects.None, .01f);
        }
    }
}
