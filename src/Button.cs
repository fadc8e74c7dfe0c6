/*
 * Clickable screen elements. A Button hit-tests its rectangle against the mouse each frame, dims
 * while hovered, reports a click, and draws its image with a centered label at the current alpha.
 * Fade hides a button, and FadeUpdate, called from CheckClick, raises its alpha in steps until it
 * is clickable again. LoadButton fills the shared fields through the empty constructor and shows a
 * save slot with either a character icon or a new-save icon. It reports a click as soon as the
 * button is pressed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// This Button Class basically controls a -lot- of user interface elements
    /// Anywhere where you can click on something and it moves and performs an action, 
    /// uses this class
    /// </summary>
    public class Button
    {
        public Texture2D image;
        public SpriteFont font;
        public Vector2 labelpos;
        public Vector2 position;
        public Rectangle selectionRect;
        public String label;
        public Color TextColor;
        public bool active, Selected = false;
        public string SaveFile;
        public byte alpha, targetAlpha;

        /// <summary>
        /// When true, CheckClick returns true on every call while the button is held over, and
        /// moving off the rectangle no longer clears the selection or the hover alpha.
        /// </summary>
        public bool StaySelected = false; // For levers------------

        /// <summary>
        /// SWITCH Constructor -- This Button is a type of switch for allowing user to select
        /// scrolls or fake buttons to start things off
        /// </summary>
        /// <param name="Label">Text that will appear over the button</param>
        /// <param name="Image">Background image of the button</param>
        /// <param name="Font">Font used to display and format label</param>
        /// <param name="Position">Position of the Button in Screen Coordinates</param>
        public Button(String Label, Texture2D Image, SpriteFont Font, Vector2 Position, Color TxtColor)
        {
            active = true;
            TextColor = TxtColor;
            image = Image;
            label = Label;
            font = Font;
            position = Position;
            selectionRect = new Rectangle((int)(position.X), (int)(position.Y), image.Width, image.Height);
            // Centers the label in the rectangle: a 100-wide rectangle at x 0 and a 40-wide label
            // give labelpos.X = 50 - 20 = 30.
            labelpos = new Vector2(selectionRect.Center.X - font.MeasureString(label).X / 2, selectionRect.Center.Y - font.MeasureString(label).Y / 2);
            alpha = 0xff;
        }

        public Button()
        {
        }

        //returns whether or not the button was pressed
        public virtual bool CheckClick(MouseState mouseState)
        {
            // While inactive, which is the case during a fade, the mouse is ignored and only the
            // fade advances.
            if(active){
                Vector2 M = new Vector2((float)(mouseState.X), (float)(mouseState.Y));
                if (selectionRect.Contains((int)M.X, (int)M.Y))
                {
                    alpha = 100;

                    if (mouseState.LeftButton == ButtonState.Pressed)
                    {
                        Selected = true;
                        if (StaySelected)
                            return true;
                    }
                }
                else if(!StaySelected){
                    alpha = 0xff;
                    Selected = false;
                }

                // A normal button fires on release, not on press. Moving off the button clears
                // Selected, so pressing and then dragging away does not count as a click.
                if (Selected && mouseState.LeftButton == ButtonState.Released && !StaySelected)
                {
                    Selected = false;
                    return true;
                }
            }

            // Reached on every call that does not report a click, so a fade advances once per
            // frame while the button is polled.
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
            alpha = 0xFF;
        }

        public Boolean isSelected()
        {
            return Selected;
        }

        /// <summary>
        /// Hides the button at once and disables it until FadeUpdate brings alpha up to the target.
        /// </summary>
        public void Fade(byte TargetAlph)
        {
            active = false;
            targetAlpha = TargetAlph;
            alpha = 0x00;
        }

        public void FadeUpdate()
        {
            if (!active)
            {
                if (alpha == targetAlpha)
                    return;
                else
                {
                    // The sum is computed as an int, so it cannot wrap the byte. With target 255,
                    // alpha climbs 0, 4, ... 252, then snaps to 255 and the button is re-enabled
                    // on that call.
                    if(alpha + 4 > targetAlpha)
                    {
                        alpha = targetAlpha;
                        active = true;
                    }
                    else
                        alpha += 4;
                }
            }  
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            //background image
            spriteBatch.Draw(image, selectionRect, null, new Color(255, 255, 255, (int)alpha), 0, Vector2.Zero, SpriteEffects.None, .011f);
            // Writes alpha into the stored text color so the label fades with the image. The image
            // and the label use different layer depths.
            TextColor.A = alpha;
            spriteBatch.DrawString(font, label, labelpos, TextColor, 0, Vector2.Zero, 1, SpriteEffects.None, .01f);
        }
    }

    /// <summary>
    /// Has its own Active flag, separate from the base active, which chooses which icon to draw.
    /// </summary>
    class LoadButton : Button
    {
        int FileNumber;
        Texture2D FileIcon, NewIcon;
        public bool Active;
        Vector2 IconPos;

        public LoadButton(String saveFile, int fileNumber, ref SpriteHolder Sprites, Vector2 Position, Color TxtColor)
        {
            SaveFile = saveFile;
            FileNumber = fileNumber;
            TextColor = TxtColor;
            image = Sprites.SaveFile;
            NewIcon = Sprites.NewSave;
            // Only file numbers 1 to 3 assign an icon; any other number leaves FileIcon unset.
            switch (FileNumber)
            {
                case 1: FileIcon = Sprites.JohnnySelectIcon;
                    break;
                case 2: FileIcon = Sprites.GeorgeSelectIcon;
                    break;
                case 3: FileIcon = Sprites.LucySelectIcon;
                    break;
            }
            font = Sprites.spriteFont;
            position = Position;
            selectionRect = new Rectangle((int)(position.X), (int)(position.Y), 200, 340);
            alpha = 0xff;
            IconPos = new Vector2(selectionRect.Center.X, selectionRect.Center.Y);
        }

        /// <summary>
        /// Unlike the base version, this ignores active and fading and returns true on every call
        /// while the left button is held over the slot.
        /// </summary>
        public override bool CheckClick(MouseState mouseState)
        {
            Vector2 M = new Vector2((float)(mouseState.X), (float)(mouseState.Y));

            if (selectionRect.Contains((int)M.X, (int)M.Y))
            {
                alpha = 100;

                if (mouseState.LeftButton == ButtonState.Pressed)
                {
                    Selected = true;
                    return true;
                }
            }
            else
            {
                alpha = 0xff;
                Selected = false;
            }

            return false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Color curColor = new Color(255, 255, 255, (int)alpha);
            spriteBatch.Draw(image, selectionRect, null, curColor, 0, Vector2.Zero, SpriteEffects.None, .011f);
            // When Active, the character icon is centered at its natural size. Otherwise the
            // new-save icon is stretched to the slot's width and centered vertically.
            if (Active)
                spriteBatch.Draw(FileIcon, new Vector2(IconPos.X - (FileIcon.Width / 2), IconPos.Y - FileIcon.Height / 2), null, curColor, 0, Vector2.Zero, 1, SpriteEffects.None, .01f);
            else
                spriteBatch.Draw(NewIcon, new Rectangle((int)IconPos.X - selectionRect.Width / 2, (int)IconPos.Y - NewIcon.Height / 2, selectionRect.Width, NewIcon.Height), null, curColor, 0, Vector2.Zero, SpriteEffects.None, .01f);
        }
    }
}
