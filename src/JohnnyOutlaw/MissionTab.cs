/*
 * Draws a clickable mission tab that shows a label and, when selected, an alternate image with the
 * mission instruction text. CheckClick is meant to run each frame with the current mouse state.
 * Hovering dims the tab, pressing inside sets Selected, and releasing the button while still
 * Selected reports one click and clears the selection. Select and Reset force the highlighted or
 * plain state from outside, and Draw picks the image by Selected.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    public class MissionTab: Button
    {
        public string MissionInstruction;
        Texture2D subImage;

        public MissionTab(Texture2D Image, Texture2D SubImage, SpriteFont Font, Vector2 Position, Color TxtColor)
        {
            active = true;

            TextColor = TxtColor;
            image = Image;
            subImage = SubImage;

            label = "";
            
            font = Font;
            position = Position;

            selectionRect = new Rectangle((int)position.X,
                (int)position.Y,
                image.Width,
                image.Height);

            // The label sits 79 right and 26 down from the tab's top-left corner, and the
            // instruction text is drawn a further 6 right and 42 down from the label.
            labelpos = new Vector2((int)(selectionRect.X + 79),
                (int)(selectionRect.Y + 26));
           
            alpha = 255;
        }

        public override bool CheckClick(MouseState mouseState)
        {
            if (active == true)
            {
                Vector2 MousePoint = new Vector2((float)mouseState.X, (float)mouseState.Y);

                // Hovering sets alpha to 150, and pressing inside restores it to 255 and marks the
                // tab Selected.
                if (selectionRect.Contains((int)MousePoint.X, (int)MousePoint.Y) == true)
                {
                    alpha = 150;

                    if (mouseState.LeftButton == ButtonState.Pressed)
                    {
                        Selected = true;
                        alpha = 255;
                    }
                }
                else
                {
                    // Leaving the rectangle clears Selected, so a press dragged off the tab never
                    // reports a click.
                    alpha = 255;
                    Selected = false;
                }

                if (Selected == true)
                {
                    // The press and the release are seen in different calls: a later frame with
                    // the button up while still Selected returns true once. A tab put in that
                    // state by Select also reports a click if the mouse is inside and released.
                    if (mouseState.LeftButton == ButtonState.Released)
                    {
                        Selected = false;
                        return true;
                    }
                }
            }

            // FadeUpdate runs only when no click is reported, including when the tab is inactive.
            FadeUpdate();
            return false;
        }

        public void Select()
        {
            Selected = true;
            alpha = 170;
        }

        public void Reset()
        {
            Selected = false;
            alpha = 255;
        }

        public bool isSelected()
        {
            return Selected;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (Selected == true)
            {
                // A selected tab draws subImage at its natural size from the corner, while an
                // unselected one draws image into selectionRect, which was sized from image.
                spriteBatch.Draw(subImage, new Vector2(selectionRect.X, selectionRect.Y), null, new Color(255, 255, 255, (int)alpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0109f);
                spriteBatch.DrawString(font, MissionInstruction, new Vector2(labelpos.X + 6, labelpos.Y + 42), new Color(255, 255, 255, (int)alpha), 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.01f);
            }
            else
                spriteBatch.Draw(image, selectionRect, null, new Color(255, 255, 255, (int)alpha), 0.0f, Vector2.Zero, SpriteEffects.None, 0.011f);

            // The label fades with the tab, so hovering draws it at alpha 150.
            TextColor.A = alpha;
            spriteBatch.DrawString(font, label, labelpos, TextColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.01f);
        }

    }
}
