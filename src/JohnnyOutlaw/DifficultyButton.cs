/*
 * A clickable, fading panel: a 350 by 500 rectangle drawn as a background sprite and a picture,
 * with a centred caption underneath. CheckClick is meant to run once per frame; it tracks hover
 * and press state and reports a click when the left button is released over the panel. Fade hides
 * the panel and blocks input. FadeUpdate, run from CheckClick, then raises alpha in steps of 4
 * until it reaches the target, and input is allowed again.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class DifficultyButton
    {
        public Texture2D image;
        public SpriteFont font;
        public Vector2 labelpos;
        public Vector2 position;
        public Rectangle selectionRect;
        public string label;
        public Color TextColor;
        public bool active;
        public bool Selected;
        public Texture2D BGimage;
        /// <summary>
        /// Shared opacity for the background, the picture and the caption. It is 255 when idle, 100
        /// while hovered, 170 after Select and 0 when a fade starts.
        /// </summary>
        public byte alpha;
        private byte targetAlpha;
        public bool wasHighlighted;
        public bool highlighted;

        public DifficultyButton(string Label, Texture2D Image, SpriteHolder sprites, SpriteFont Font, Vector2 Position, Color TxtColor)
        {
            active = true;
            TextColor = TxtColor;
            image = Image;
            label = Label;
            font = Font;
            position = Position;
            BGimage = sprites.SaveFile;
            selectionRect = new Rectangle((int)position.X, (int)position.Y, 350, 500);
            // The caption's x is the panel centre minus half the text width. Its y is half a text
            // height below the panel's bottom edge.
            labelpos = new Vector2((selectionRect.Center.X - font.MeasureString(label).X / 2), selectionRect.Y + selectionRect.Height + font.MeasureString(label).Y / 2);
            alpha = 255;

        }
        public virtual bool CheckClick(MouseState mouseState)
        {
            if (active)
            {
                Vector2 MousePosition = new Vector2(mouseState.X, mouseState.Y);
                if (selectionRect.Contains((int)MousePosition.X, (int)MousePosition.Y))
                {
                    // wasHighlighted is true only when the mouse was already over the panel on the
                    // previous call.
                    if (highlighted) { wasHighlighted = true; }
                    else { wasHighlighted = false; }
                    highlighted = true;
                    alpha = 100;
                    if (mouseState.LeftButton == ButtonState.Pressed) { Selected = true; }
                }
                else
                {
                    wasHighlighted = false;
                    highlighted = false;
                    alpha = 255;
                    Selected = false;
                }
                //if selected AND the mouse is released more than 1 frame after being selected
                if (Selected && mouseState.LeftButton == ButtonState.Released) { Selected = false; return true; }
            }

            FadeUpdate();
            return false;
        }

        public void Select() { Selected = true; alpha = 170; }
        public void Reset() { Selected = false; alpha = 255; }

        public bool isSelected() { return Selected; }
        public void Fade(byte TargetAlph)
        {
            active = false;
            targetAlpha = TargetAlph;
            alpha = 0;
        }
        public void FadeUpdate()
        {
            if(!active)
            {
                if (alpha != targetAlpha)
                {
                    // The sum is computed as an int, so the byte does not wrap. With a target of
                    // 255 the steps run 0, 4, ..., 252; then 256 exceeds 255, so alpha is clamped
                    // to 255 and input is allowed again.
                    if (alpha + 4 > targetAlpha)
                    {
                        alpha = targetAlpha;
                        active = true;
                    }

                    else alpha += 4;
                }
            }
            
        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Background, picture and caption get layer depths 0.013, 0.011 and 0.01, so a
            // depth-sorted batch can order them.
            spriteBatch.Draw(BGimage, selectionRect, null, new Color(255, 255, 255, (int)alpha), 0, Vector2.Zero, SpriteEffects.None, (float)0.013);
            spriteBatch.Draw(image, selectionRect, null, new Color(255, 255, 255, (int)alpha), 0, Vector2.Zero, SpriteEffects.None, (float)0.011);
            // This writes into the stored TextColor, so its alpha keeps the last drawn value.
            TextColor.A = alpha;
            spriteBatch.DrawString(font, label, labelpos, TextColor, 0, Vector2.Zero, 1, SpriteEffects.None, (float)0.01);
        }
    }
}
