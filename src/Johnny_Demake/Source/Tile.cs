/*
 * Holds one map tile (a texture or solid color, a collision code, and flip, tint and vertical
 * auto-scroll settings) and draws it through three Draw overloads. The constructors decide which
 * fields are set, and Draw branches on them. An auto-scrolling tile wraps its texture vertically
 * and advances a per-instance counter on every call. Otherwise, an all-black tile with no sprite
 * is skipped, a pure-white tile draws its texture (or one tileset cell), and any other color is
 * drawn scaled by the 80-pixel tile size. Two overloads shrink and shift positions for a secondary
 * view; the third draws unscaled at the given position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class Tile
    {
        public Texture2D TileSprite;

        /// <summary>
        /// Holds one of the codes below, NONE through CANYONBACKGROUND; nothing in this class reads
        /// it, it is only stored for callers.
        /// </summary>
        public int collision = 0;

        /// <summary>
        /// Collision codes kept in collision; they are mutable static ints rather than const, so
        /// they cannot serve as switch case labels.
        /// </summary>
        public static int NONE       = 0;
        public static int FULL       = 1;
        public static int BACKGROUND = 2;
        public static int FOREGROUND = 3;
        public static int FADER      = 4;
        public static int HORIZWALL  = 5;

        public static int CAVEFOREGROUND = 6;
        public static int CANYONBACKGROUND = 7;

        /// <summary>
        /// When true, the texture is drawn with SpriteEffects.FlipHorizontally; only the flipped
        /// constructors set it.
        /// </summary>
        public bool reflected = false;

        /// <summary>
        /// Tint and path selector for Draw: pure white (R, G and B all 255) draws the texture as
        /// is, anything else takes the solid-color branch. Tile(int) leaves it at the all-zero
        /// default, which Draw then skips.
        /// </summary>
        public Color color;

        /// <summary>
        /// Side length of one tile in pixels; also the scale for solid-color tiles and the cell
        /// size for tileset source rectangles.
        /// </summary>
        private int defaultTileSize = 80;
        private int SpriteHeight;
        private int SpriteWidth;

        /// <summary>
        /// 1-based column and row of a cell in a tileset texture; Vector2.Zero means no cell, so
        /// the whole texture is drawn.
        /// </summary>
        private Vector2 SubImage;

        /// <summary>
        /// Pixels the scroll counter advances on each Draw call of an auto-scrolling tile.
        /// </summary>
        public int scrollspeed = 2;
        /// <summary>
        /// Current scroll offset in texture rows, reset to 0 once it exceeds the texture height. It
        /// lives on the instance, so one tile object drawn from several places advances once per
        /// call.
        /// </summary>
        public double scrollNum = 0;
        public bool autoscrolling = false;

        public Tile(Texture2D sprite, int col)
        {
            // sprite must be non-null because its size is read; spriteWidth and spriteHeight then
            // report the real texture dimensions.
            TileSprite = sprite;
            SpriteHeight = sprite.Height;
            SpriteWidth = sprite.Width;
            collision = col;
            color = Color.White;
        }
        public Tile(Texture2D sprite, int col, bool flipped)
        {
            TileSprite = sprite;
            SpriteHeight = sprite.Height;
            SpriteWidth = sprite.Width;
            collision = col;
            color = Color.White;
            reflected = flipped;
        }
        /// <summary>
        /// With scrolling true, every Draw overload takes the wrapping scroll path instead of the
        /// color and fade checks.
        /// </summary>
        public Tile(Texture2D sprite, int col, bool flipped, bool scrolling)
        {
            TileSprite     = sprite;
            SpriteHeight   = sprite.Height;
            SpriteWidth    = sprite.Width;
            collision      = col;
            color          = Color.White;
            reflected      = flipped;
            autoscrolling  = scrolling;
        }
        /** This is for the tileset subimage class. **/
        public Tile(Texture2D sprite, int col, Vector2 subImage)
        {
            // Size is fixed at one 80-pixel cell rather than the texture size, since SubImage
            // picks one cell from a larger sheet; reflected stays false.
            TileSprite = sprite;
            SpriteHeight = 80;
            SpriteWidth = 80;
            collision = col;
            color = Color.White;
            SubImage = subImage;
        }
        /// <summary>
        /// For the sprite-only constructors these return the texture size; for the others they
        /// return 80.
        /// </summary>
        public int spriteWidth { get { return SpriteWidth; } }
        public int spriteHeight { get { return SpriteHeight; } }

        public Tile(int col)
        {
            // No sprite and an all-zero color, so every non-scrolling Draw returns at once: an
            // invisible tile that still carries a collision code.
            collision = col;
            SpriteHeight = defaultTileSize;
            SpriteWidth = defaultTileSize;
        }

        //blank tile with color
        public Tile(Texture2D sprite, Color solidColor, int col)
        {
            // A non-white color sends this tile to Draw's solid-color branch, where the texture is
            // scaled by the tile size, so a one-texel texture fills an 80-pixel cell; a pure white
            // solidColor would instead draw the texture at its own size.
            color         = solidColor;
            TileSprite    = sprite;
            collision     = col;
            SpriteHeight  = defaultTileSize;
            SpriteWidth   = defaultTileSize;
        }

        //Auto-scaling seconds screen draw function.
        public void Draw(SpriteBatch spriteBatch, Vector2 tilePos, byte blackfade, byte alpha, float depth, Vector2 backgroundDimensions, Vector2 secoffset)
        {
            // Shrink factor for this view; positions, offsets and sprite scale are all multiplied
            // by it.
            float tileScale = 0.618034f;

            // Centers the scaled grid horizontally, then moves it one scaled tile left, and pushes
            // it down so the scaled area ends at the bottom edge. For an 800 by 800 background: X
            // = 800*0.382/2 - 80*0.618 ≈ 152.8 - 49.4 = 103.4, Y ≈ 305.6, and 305.6 + 800*0.618 =
            // 800.
            Vector2 offset = new Vector2(backgroundDimensions.X * (1 - tileScale) / 2 - defaultTileSize * tileScale, backgroundDimensions.Y * (1 - tileScale));
            // The extra offset is scaled too, so it moves in proportion with the tiles.
            Vector2 secoff = secoffset * tileScale;

            if (autoscrolling)
            {
                // The test uses >, so a counter equal to the height still draws (the whole texture
                // as the bottom strip) before resetting. With height 80 and speed 2 the counter
                // runs 0, 2, ..., 80, then 82 resets to 0.
                if (scrollNum > TileSprite.Height)
                    scrollNum = 0;

                // Upper rows shortened by scrollNum and drawn scrollNum lower; with height 80 and
                // scrollNum 30 this is rows 0-49 drawn 30 rows down, scaled by tileScale here.
                Rectangle TopRectangle = new Rectangle(0, 0, TileSprite.Width, (int)(TileSprite.Height - scrollNum)); //rect #1

                Vector2 pos = tilePos * tileScale + offset + secoff;
                // The last scrollNum rows, drawn at the tile's top, so the image moves down and
                // wraps; with scrollNum 30 this is rows 50-79.
                Rectangle NewRectangle = new Rectangle(0, (int)(TileSprite.Height - scrollNum), TileSprite.Width, (int)(scrollNum)); //rect#2
                // Only an unreflected tile is split; a reflected one draws the whole flipped
                // texture unshifted, though the counter still advances.
                if(!reflected)
                {
                    spriteBatch.Draw(TileSprite, new Vector2(pos.X, pos.Y + (int)scrollNum * tileScale), TopRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth);
                    spriteBatch.Draw(TileSprite, pos, NewRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth);
                }
                else if(reflected)
                    spriteBatch.Draw(TileSprite, pos, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.FlipHorizontally, depth);
                // Advances after drawing; this path ignores blackfade and never hides the tile
                // because of alpha.
                scrollNum += scrollspeed;
            }
            else
            {
                // An all-black tile without a sprite, such as one from Tile(int), draws nothing;
                // alpha is not checked.
                if ((TileSprite == null) && (color.R == 0) && (color.B == 0) && (color.G == 0))
                    return;
            // Alpha is ignored here. Pure white draws the texture at its own size, while any other
            // color, even on a sprite tile, falls to the solid-color branch.
            if (color.R == 255 && color.B == 255 && color.G == 255 && TileSprite != null) //this changes the sprite if its white
                {
                    // Reduces to blackfade == 1 || alpha == 255: a blackfade of 1 means no fade
                    // and draws at any alpha, while any other blackfade draws only when alpha is
                    // 255.
                    if (blackfade == 1 || (alpha == 255 && blackfade != 1))//This is the default, for tiles.
                    {
                        if(!reflected)
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth);
                        else if(reflected)
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.FlipHorizontally, depth);
                        //if two textures overlay, draw darker texture on top instead of over or under.
                        if (!(blackfade == 1))
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color(0, 0, 0, (int)blackfade), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth - 0.001f);
                    }
                }else //this is if there is no sprite, basic transparency here
                {
                    // Same visibility rule; the texture is scaled by the tile size times
                    // tileScale, about 49.4, and tinted with color.
                    if (blackfade == 1 || (alpha == 255 && blackfade != 1))
                    {
                        spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), defaultTileSize * tileScale, SpriteEffects.None, depth);
                        // Any blackfade other than 1 adds a black copy with that alpha at depth
                        // 0.001 lower, so it sorts apart from the tile instead of tying with it.
                        if (!(blackfade == 1))
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color(0, 0, 0, (int)blackfade), 0, new Vector2(0f, 0f), defaultTileSize * tileScale, SpriteEffects.None, depth - 0.001f);
                    }
                }
            }
        }
        //2nd seconds screen draw - no auto-scale.
        public void Draw(SpriteBatch spriteBatch, Vector2 tilePos, byte blackfade, byte alpha, float depth, Vector2 secoffset)
        {
            // Immediately overwritten with 1, so this view draws at full size while the formulas
            // keep the shape of the scaled overload.
            float tileScale = 0.618034f;
            tileScale = 1f;

            // With tileScale 1 this reduces to (-80, 0): every tile shifts one tile left. tilePos
            // (160, 240) with a zero extra offset lands at (80, 240).
            Vector2 offset = new Vector2(800f * (1 - tileScale) / 2 - defaultTileSize * tileScale, 800f * (1 - tileScale));
            Vector2 secoff = secoffset * tileScale;

            if (autoscrolling)
            {
                // Same wrap and split as the scaled overload; at scale 1 the upper part's downward
                // shift is scrollNum unscaled.
                if (scrollNum > TileSprite.Height)
                    scrollNum = 0;

                Rectangle TopRectangle = new Rectangle(0, 0, TileSprite.Width, (int)(TileSprite.Height - scrollNum)); //rect #1

                Vector2 pos = tilePos * tileScale + offset + secoff;
                Rectangle NewRectangle = new Rectangle(0, (int)(TileSprite.Height - scrollNum), TileSprite.Width, (int)(scrollNum)); //rect#2
                if (!reflected)
                {
                    spriteBatch.Draw(TileSprite, new Vector2(pos.X, pos.Y + (int)scrollNum), TopRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth);
                    spriteBatch.Draw(TileSprite, pos, NewRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth);
                }
                else if (reflected)
                    spriteBatch.Draw(TileSprite, pos, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.FlipHorizontally, depth);
                scrollNum += scrollspeed;
            }
            else
            {
                if ((TileSprite == null) && (color.R == 0) && (color.B == 0) && (color.G == 0))
                    return;
                // Same color, visibility and fade rules as the scaled overload, with a sprite
                // scale of 1.
                if (color.R == 255 && color.B == 255 && color.G == 255 && TileSprite != null) //this changes the sprite if its white
                {
                    if (blackfade == 1 || (alpha == 255 && blackfade != 1))//This is the default, for tiles.
                    {
                        if (!reflected)
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth);
                        else if (reflected)
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.FlipHorizontally, depth);
                        //if two textures overlay, draw darker texture on top instead of over or under.
                        if (!(blackfade == 1))
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color(0, 0, 0, (int)blackfade), 0, new Vector2(0f, 0f), tileScale, SpriteEffects.None, depth - 0.001f);
                    }
                }
                else //this is if there is no sprite, basic transparency here
                {
                    if (blackfade == 1 || (alpha == 255 && blackfade != 1))
                    {
                        // Solid-color scale here is the full 80.
                        spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), defaultTileSize * tileScale, SpriteEffects.None, depth);
                        if (!(blackfade == 1))
                            spriteBatch.Draw(TileSprite, tilePos * tileScale + offset + secoff, null, new Color(0, 0, 0, (int)blackfade), 0, new Vector2(0f, 0f), defaultTileSize * tileScale, SpriteEffects.None, depth - 0.001f);
                    }
                }
            }
        }
        //Draws a tile to the screen with the location specified, if it has a sprite,
        //or, draws a blank tile if color has been set, but no sprite.
        public void Draw(SpriteBatch spriteBatch, Vector2 tilePos, byte blackfade, byte alpha, float depth)
        {
            // Draws at tilePos with no scaling or offset; of the three overloads, only this one
            // reads SubImage.
            if (autoscrolling)
            {
                if (scrollNum > TileSprite.Height)
                    scrollNum = 0;

                Rectangle TopRectangle = new Rectangle(0, 0, TileSprite.Width, (int)(TileSprite.Height - scrollNum)); //rect #1
                Rectangle NewRectangle = new Rectangle(0, (int)(TileSprite.Height - scrollNum), TileSprite.Width, (int)(scrollNum)); //rect#2
                
                Vector2 pos = tilePos;
                // Unlike the other overloads, a reflected tile here still scrolls, with both parts
                // drawn flipped.
                if(!reflected)
                {
                    spriteBatch.Draw(TileSprite, new Vector2(pos.X, pos.Y + (int)scrollNum), TopRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), 1, SpriteEffects.None, depth);
                    spriteBatch.Draw(TileSprite, pos, NewRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), 1, SpriteEffects.None, depth);
                }
                else if(reflected)
                {
                    spriteBatch.Draw(TileSprite, new Vector2(pos.X, pos.Y + (int)scrollNum), TopRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), 1, SpriteEffects.FlipHorizontally, depth);
                    spriteBatch.Draw(TileSprite, pos, NewRectangle, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), 1, SpriteEffects.FlipHorizontally, depth);
                }
                scrollNum += scrollspeed;
            }
            else
            {
            if ((TileSprite == null) && (color.R == 0) && (color.B == 0) && (color.G == 0))
                return;
            if (color.R == 255 && color.B == 255 && color.G == 255 && TileSprite != null) //this changes the sprite if its white
            {
                    if (blackfade == 1 || (alpha == 255 && blackfade != 1))//This is the default, for tiles.
                    {
                        //two special cases for support code, the other cases apply to the config stuff
                        if (SubImage != Vector2.Zero) // if subimage not empty, meaning supportcode
                        {
                            // Source rectangle for a 1-based cell: SubImage (3, 2) selects x =
                            // (3-1)*80 = 160, y = (2-1)*80 = 80, size 80 by 80.
                            spriteBatch.Draw(TileSprite, tilePos, new Rectangle((int)((SubImage.X - 1) * (float)defaultTileSize), (int)((SubImage.Y - 1) * (float)defaultTileSize), spriteWidth, spriteHeight), new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), 1f, SpriteEffects.None, depth);  
                        }
                        else if (!reflected)
                            spriteBatch.Draw(TileSprite, tilePos, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), 1f, SpriteEffects.None, depth);
                        else if (reflected)
                            spriteBatch.Draw(TileSprite, tilePos, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), 1f, SpriteEffects.FlipHorizontally, depth);

                        //if two textures overlay, draw darker texture on top instead of over or under.
                        if (!(blackfade == 1))
                            if (SubImage != Vector2.Zero) // if subimage not empty, meaning supportcode
                            {
                                // The fade overlay uses the same cell, so the darkening covers
                                // exactly the drawn region.
                                spriteBatch.Draw(TileSprite, tilePos, new Rectangle((int)((SubImage.X - 1) * (float)defaultTileSize), (int)((SubImage.Y - 1) * (float)defaultTileSize), spriteWidth, spriteHeight), new Color((int)0, (int)0, (int)0, (int)blackfade), 0, new Vector2(0f, 0f), 1f, SpriteEffects.None, depth - 0.001f);
                            }
                            else if(reflected)
                                spriteBatch.Draw(TileSprite, tilePos, null, new Color(0, 0, 0, (int)blackfade), 0, new Vector2(0f, 0f), 1f, SpriteEffects.FlipHorizontally, depth - 0.001f);
                            else
                                spriteBatch.Draw(TileSprite, tilePos, null, new Color(0, 0, 0, (int)blackfade), 0, new Vector2(0f, 0f), 1f, SpriteEffects.None, depth - 0.001f);
                    }
                }else //this is if there is no sprite, basic transparency here
                {
                    if (blackfade == 1 || (alpha == 255 && blackfade != 1))
                    {
                        // Scale 80, so the tint fills a full tile when the texture is one texel; a
                        // non-white sprite tile is stretched the same way.
                        spriteBatch.Draw(TileSprite, tilePos, null, new Color((int)color.R, (int)color.G, (int)color.B, (int)alpha), 0, new Vector2(0f, 0f), (float)defaultTileSize, SpriteEffects.None, depth);
                        if (!(blackfade == 1))
                            spriteBatch.Draw(TileSprite, tilePos, null, new Color((int)0, (int)0, (int)0, (int)blackfade), 0, new Vector2(0f, 0f), (float)defaultTileSize, SpriteEffects.None, depth - 0.001f);
                    }
                }
            }
        } //TileDraw()
    }
}
