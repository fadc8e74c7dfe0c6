/*
 * Draws a full-screen weather overlay for an 800 by 600 view. SetLayer arms the layer with a type,
 * a tint and a starting movement track; until then Draw does nothing. For None, Draw stretches the
 * one-pixel texture over the screen in LayerColor. For Mist, Draw paints that wash and then a mist
 * texture, tiled 2 by 2 around an offset. The offset follows the change in movement track since
 * the last Draw, plus a fixed drift.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace JohnnyOutlaw
{
    class WeatherLayer
    {
        public WeatherType CurrentWeather;
        public Texture2D LayerImage;
        public byte LayerAlpha;
        public Color LayerColor;
        bool Scrolling;
        /// <summary>
        /// Shared sprite store that supplies the pixel texture and the Mist texture.
        /// </summary>
        private SpriteHolder Sprites;
        private bool DrawThis;
        private Vector2 ImagePos;
        private Vector2 LowerImagePos;
        private double lowerscrollSpeed;
        private double scrollSpeed;
        /// <summary>
        /// Movement track seen at the previous Draw, or passed to SetLayer, so each Draw shifts the
        /// mist only by the difference.
        /// </summary>
        private Vector2 previousMT;

        public WeatherLayer(ref SpriteHolder sprites)
        {
            Sprites = sprites;
            LayerImage = Sprites.pixel;
            DrawThis = false;
        }

        /// <summary>
        /// Resets the mist offset to the origin and records OMT as the baseline, so the first Draw
        /// moves the mist by movementTrack minus OMT.
        /// </summary>
        public void SetLayer(WeatherType Type, Color theColor, Vector2 OMT)
        {
            CurrentWeather = Type;
            LayerColor = theColor;
            LayerAlpha = theColor.A;
            ImagePos = new Vector2(0,0);
            DrawThis = true;
            previousMT = OMT;
        }

        public void Draw(SpriteBatch spriteBatch, double gameTime, float depth, Vector2 movementTrack)
        {
            if (DrawThis)
            {
                if (CurrentWeather == WeatherType.None)
                {
                    // Stretching the one-pixel texture over the 800 by 600 rectangle and tinting
                    // it with LayerColor gives a flat colour wash.
                    spriteBatch.Draw(LayerImage, new Rectangle(0, 0, 800, 600), null, LayerColor, 0, Vector2.Zero, SpriteEffects.None, depth);
                }

                if (CurrentWeather == WeatherType.Mist)
                {
                    Scrolling = true;
                    scrollSpeed = 2;
                    lowerscrollSpeed = 1;
                    // Following the track delta makes the mist move with the scene. For example, a
                    // track going from (100,0) to (110,0) adds 10 to X before the 2-pixel drift.
                    ImagePos.X += movementTrack.X - previousMT.X;
                    ImagePos.Y += movementTrack.Y - previousMT.Y;
                    // C# % keeps the sign of the dividend, so Y stays strictly between -600 and
                    // 600; -700 becomes -100 and 650 becomes 50.
                    ImagePos.Y %= 600;
                    previousMT = movementTrack;

                    // Only an X at or past 800 wraps to 0, and that frame adds no drift; a
                    // negative X is left as it is.
                    if (ImagePos.X >= 800)
                    {
                        ImagePos.X = 0;
                    }
                    else
                        ImagePos.X += (float)scrollSpeed;

                    // The lower offset advances 1 pixel per Draw and wraps at 800 in the same way.
                    if (LowerImagePos.X >= 800)
                    {
                        LowerImagePos.X = 0;
                    }
                    else
                        LowerImagePos.X += (float)lowerscrollSpeed;

                    // The LayerColor wash is drawn first, then the mist tiles at the same depth.
                    spriteBatch.Draw(LayerImage, new Rectangle(0, 0, 800, 600), null, LayerColor, 0, Vector2.Zero, SpriteEffects.None, depth);
                    spriteBatch.Draw(Sprites.Mist,
                        new Rectangle((int)ImagePos.X, (int)ImagePos.Y, 800, 600),
                        null,
                        new Color(49, 79, 79, 80),
                        0,
                        Vector2.Zero,
                        SpriteEffects.None,
                        depth);
                    // A second tile sits one screen width toward the side the offset leaves
                    // uncovered: to the right when X is negative, to the left otherwise.
                    if (ImagePos.X < 0)
                    {
                        spriteBatch.Draw(Sprites.Mist,
                        new Rectangle((int)ImagePos.X + 800, (int)ImagePos.Y, 800, 600),
                        null,
                        new Color(49, 79, 79, 80),
                        0,
                        Vector2.Zero,
                        SpriteEffects.None,
                        depth);
                    }
                    else
                    {
                        spriteBatch.Draw(Sprites.Mist,
                        new Rectangle((int)ImagePos.X - 800, (int)ImagePos.Y, 800, 600),
                        null,
                        new Color(49, 79, 79, 80),
                        0,
                        Vector2.Zero,
                        SpriteEffects.None,
                        depth);
                    }

                    // Vertical neighbours follow the same rule, each with its own horizontal
                    // neighbour, giving four tiles. For example, an offset of (300,-100) draws
                    // tiles at (300,-100), (-500,-100), (300,500) and (-500,500).
                    if (ImagePos.Y < 0)
                    {
                        spriteBatch.Draw(Sprites.Mist,
                        new Rectangle((int)ImagePos.X, (int)ImagePos.Y + 600, 800, 600),
                        null,
                        new Color(49, 79, 79, 80),
                        0,
                        Vector2.Zero,
                        SpriteEffects.None,
                        depth);
                        if (ImagePos.X < 0)
                        {
                            spriteBatch.Draw(Sprites.Mist,
                            new Rectangle((int)ImagePos.X + 800, (int)ImagePos.Y + 600, 800, 600),
                            null,
                            new Color(49, 79, 79, 80),
                            0,
                            Vector2.Zero,
                            SpriteEffects.None,
                            depth);
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.Mist,
                            new Rectangle((int)ImagePos.X - 800, (int)ImagePos.Y + 600, 800, 600),
                            null,
                            new Color(49, 79, 79, 80),
                            0,
                            Vector2.Zero,
                            SpriteEffects.None,
                            depth);
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(Sprites.Mist,
                        new Rectangle((int)ImagePos.X, (int)ImagePos.Y - 600, 800, 600),
                        null,
                        new Color(49, 79, 79, 80),
                        0,
                        Vector2.Zero,
                        SpriteEffects.None,
                        depth);
                        if (ImagePos.X < 0)
                        {
                            spriteBatch.Draw(Sprites.Mist,
                            new Rectangle((int)ImagePos.X + 800, (int)ImagePos.Y - 600, 800, 600),
                            null,
                            new Color(49, 79, 79, 80),
                            0,
                            Vector2.Zero,
                            SpriteEffects.None,
                            depth);
                        }
                        else
                        {
                            spriteBatch.Draw(Sprites.Mist,
                            new Rectangle((int)ImagePos.X - 800, (int)ImagePos.Y - 600, 800, 600),
                            null,
                            new Color(49, 79, 79, 80),
                            0,
                            Vector2.Zero,
                            SpriteEffects.None,
                            depth);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Selects the Draw branch: None gives the flat wash, and Mist gives the wash plus the
        /// moving mist.
        /// </summary>
        public enum WeatherType
        {
            Rain,
            Mist,
            None
        }
    }
}
