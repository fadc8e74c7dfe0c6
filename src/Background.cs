using System;
using System.Linq;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Grid of 80x80 px tiles stored as TileMap[row, column] and drawn from a shared tile set.
    /// Public map-grid coordinates are 1-based: cell (1, 1) is the top-left tile at pixel (0, 0).
    /// TileMap indices are 0-based, so every conversion below subtracts 1.
    /// </summary>
    class Background
    {

        //Fields
        private const int TileWidth = 80;
        private const int TileHeight = 80;

        private int TileSpriteWidth;
        private int TileSpriteHeight;

        public Vector2 TilePos;

        private Tile[] TileList;
        private int[,] TileMap;

        private float Depth;
        private float OriginalDepth;

        /// <summary>
        /// BLACKFIX is the only BlackFade value for which Draw steps currentAlpha toward alphaSet.
        /// Any other value freezes the transition.
        /// </summary>
        private static byte ALPHAMAX = 255;
        private static byte BLACKFIX = 1;

        private byte BlackFade;     //Tile fade in with alpha value = 1
        private byte Alpha;         //Tile alpha value for transparency
        private byte alphaSet;      //Alpha goal for transition Alpha Values
        private byte currentAlpha;  //Current alpha value for transition

        private int VPHeight;
        private int VPWidth;

        private List<Vector2> TransparentList;      //Contains Tiles to Change Alpha Value of

        public Background TheForeground;
        public Rectangle BackgroundRect;
        //Defualt Constructor
        public Background()
        {

        }

        private List<Vector2> HighlightedList;
        private byte HighlightAlpha;
        private bool fade;
        private EventHolder Events;

        /// <summary>
        /// Completely fills a map initially with black squares
        /// </summary>
        /// <param name="Width">Width of Grid</param>
        /// <param name="Height">Height of Grid</param>
        /// <returns></returns>
        public int[,] BlankMap(int Width, int Height)
        {
            // The array is sized [Height, Width], rows first, to match how every other method
            // indexes TileMap[row, column]. Tile index 0 fills every cell.
            TileMap = new int[Height, Width];
            for (int i = 0; i < Width; i++)
                for (int j = 0; j < Height; j++)
                {
                    TileMap[j, i] = 0;
                }

            return TileMap;
        }

        //Old BG Constructor
        public int XMod = 0;
        /// <summary>
        /// This constructor fixes the viewport at 800x600 and sets Depth to 1. With Depth at 1 the
        /// per-tile depth sorting in Draw is bypassed and every tile draws at 1. BlackFade stays 0,
        /// so this map's alpha transition never advances.
        /// </summary>
        public Background(TileLoader theTiles, int[,] Map, ref List<HitObjects> HitObjects, GraphicsDeviceManager graphics, EventHolder Events)
        {
            this.Events = Events;
            VPHeight = 600;
            VPWidth = 800;
            Alpha = ALPHAMAX;
            currentAlpha = ALPHAMAX;
            alphaSet = ALPHAMAX;

            Depth = 1f;
            OriginalDepth = Depth;

            TileList = theTiles.Tiles;
            TileMap = Map;

            BackgroundRect = new Rectangle(0, 0, GetWidth(), GetHeight());
            fade = true;
            HighlightAlpha = 255;
            
        }

        //Dialog Scene Constructor
        public Background(TileLoader theTiles, int[,] Map, GraphicsDeviceManager graphics, 
                    ref List<Trigger> TriggerList, ref Background TheRealBackground, EventHolder Events)
        {
            this.Events = Events;
            VPHeight = graphics.GraphicsDevice.Viewport.Height;
            VPWidth = graphics.GraphicsDevice.Viewport.Width;
            Alpha = ALPHAMAX;
            currentAlpha = ALPHAMAX;
            alphaSet = ALPHAMAX;
            BlackFade = BLACKFIX;

            // .0312 sits just above the foreground's .0311. Draw recognises the foreground by
            // OriginalDepth == .0311, so neither value can change on its own.
            Depth = 0.0312f;
            OriginalDepth = Depth;

            TileList = theTiles.Tiles;
            TileMap = Map;

            // Scans column by column, and each FADER tile registers a fade trigger. The pixel
            // rectangle starts one tile (80 px) below the tile's top. The second rectangle is the
            // tile's 1-based grid cell: TileMap[2, 4] gives (5, 3, 1, 1).
            for (int j = 0; j < TileMap.GetLength(1); j++)
                for (int y = 0; y < TileMap.GetLength(0); y++)
                {
                    TilePos = new Vector2(j * 80, y * 80);
                    if (TileList[TileMap[y, j]].collision == Tile.FADER)
                    {
                        TriggerList.Add(new Trigger(new Rectangle((int)TilePos.X, (int)TilePos.Y + 80, TileList[TileMap[y, j]].spriteWidth,
                            TileList[TileMap[y, j]].spriteHeight), true, this, new Rectangle(j + 1, y + 1, 1, 1)));
                    }
                }

            BackgroundRect = new Rectangle(0, 0, GetWidth(), GetHeight());
            // IntersectsBG reads TheForeground.TileMap for cells whose own collision is 0. This
            // link must exist before collision checks run on TheRealBackground.
            TheRealBackground.TheForeground = this;
        }

        //Dialog Scene Foreground Constructor
        public Background(TileLoader theTiles, int[,] Map, List<TileGroup> TileGroups, GraphicsDeviceManager graphics,
                    ref List<Trigger> TriggerList, EventHolder Events)
        {
            this.Events = Events;
            VPHeight = graphics.GraphicsDevice.Viewport.Height;
            VPWidth = graphics.GraphicsDevice.Viewport.Width;
            Alpha = ALPHAMAX;
            currentAlpha = ALPHAMAX;
            alphaSet = ALPHAMAX;
            BlackFade = BLACKFIX;

            // .0311 marks this map as the foreground, and Draw then keeps OriginalDepth for every
            // tile.
            Depth = 0.0311f;
            OriginalDepth = Depth;

            TileList = theTiles.Tiles;
            TileMap = Map;

            // TileGroup positions count rows up from the bottom of the map. With 10 rows and
            // Position.Y = 3, the group's top row is index 10 - 3 - 1 = 6. Its fade trigger starts
            // one tile lower, at pixel y (10 - 3) * 80 = 560.
            foreach (TileGroup Tiles in TileGroups)
            {
                int Count = 0;
                if (Tiles.Fades)
                {
                    TriggerList.Add(new Trigger(new Rectangle((int)Tiles.Position.X * 80, (int)((TileMap.GetLength(0) - Tiles.Position.Y) * 80),
                        Tiles.Width * 80, Tiles.Height * 80), true, this, new Rectangle((int)(Tiles.Position.X + 1),
                        (int)(TileMap.GetLength(0) - Tiles.Position.Y), Tiles.Width, Tiles.Height)));
                }
                // TileTypeList is read column by column (all rows of column 0, then column 1), so
                // it needs at least Width * Height entries. Count restarts at 0 for each group.
                // Map is not copied, so these writes change the caller's array.
                for (int j = 0; j < Tiles.Width; j++)
                {
                    for (int y = 0; y < Tiles.Height; y++)
                    {
                        TileMap[TileMap.GetLength(0) - (int)Tiles.Position.Y + y - 1, (int)Tiles.Position.X + j] = Tiles.TileTypeList[Count];
                        Count++;
                    }
                }
            }
            BackgroundRect = new Rectangle(0, 0, GetWidth(), GetHeight());
        }

        /// <summary>
        /// Returns width of the map
        /// </summary>
        /// <returns></returns>
        public int GetWidth()
        {
            return TileWidth * TileMap.GetLength(1);
        }
        /// <summary>
        /// Returns height of the map
        /// </summary>
        /// <returns></returns>
        public int GetHeight()
        {
            return TileHeight * TileMap.GetLength(0);
        }
        /// <summary>
        /// Returns number of rows in the map
        /// </summary>
        /// <returns></returns>
        public int GetRows()
        {
            return TileMap.GetLength(0);
        }
        /// <summary>
        /// Returns number of columns in the map
        /// </summary>
        /// <returns></returns>
        public int GetColumns()
        {
            return TileMap.GetLength(1);
        }

        /// <summary>
        /// Sets the BlackFade value
        /// </summary>
        /// <param name="shift"></param>
        public void SetBlackShift(byte shift)
        {
            // Only a value of 1 lets Draw advance currentAlpha toward alphaSet.
            BlackFade = shift;

        }
        
        public void resetBlackShift()
        {
            BlackFade = BLACKFIX;
        }

        /// <summary>
        /// Sets the Alpha value for the whole map
        /// </summary>
        /// <param name="alpha"></param>
        public void SetAlpha(byte alpha)
        {
            Alpha = alpha;
        }
        /// <summary>
        /// Sets the Alpha value for the tiles in the list
        /// </summary>
        /// <param name="AlphList">List of tiles to change</param>
        /// <param name="alpha">Alpha value for tiles changed</param>
        public void AlphaList(List<Vector2> AlphList, byte alpha)
        {
            // The caller's list is stored, not copied. Draw clears it once the fade is back at
            // full opacity, so the caller sees it emptied. Positions are 1-based grid cells.
            TransparentList = AlphList;
            alphaSet = alpha;
        }
        /// <summary>
        /// Builds a width x height block of 1-based cells, row by row. For example, startPos (2, 3)
        /// with width 2 and height 1 gives (2, 3) and (3, 3). A zero or negative width or height
        /// gives an empty list.
        /// </summary>
        public void AlphaList(Vector2 startPos, int width, int height, byte alpha)
        {
            TransparentList = new List<Vector2>();
            for(int i = 0; i < height; i++)
            {
                for(int j = 0; j < width; j++)
                {
                    TransparentList.Add(new Vector2(startPos.X + j, startPos.Y + i));
                }
            }
            alphaSet = alpha;
        }
        //Sets the alpha value back to max, or full opacity
        public void ClearAlpha()
        {
            // Only the target changes. currentAlpha climbs back by 5 per Draw call while BlackFade
            // is 1, and the list is cleared once both reach 255.
            alphaSet = ALPHAMAX;
        }

        //Changes tiles (X, Y, Z) (X,Y are map coordinate values. Z = New Tile Type)
        public void ChangeTiles(List<Vector3> ChangeTiles)
        {
            // Entries are (column, row, tile type) in 1-based cells, and Z is truncated to a tile
            // index. A 0 or out-of-range coordinate throws IndexOutOfRangeException, and entries
            // before it stay applied.
            for (int i = 0; i < ChangeTiles.Count(); i++)
            {
                TileMap[(int)ChangeTiles[i].Y - 1, (int)ChangeTiles[i].X - 1] = (int)ChangeTiles[i].Z;
            }
        }
        public void ChangeTile(Vector3 ChangeTiles)
        {
            TileMap[(int)ChangeTiles.Y - 1, (int)ChangeTiles.X - 1] = (int)ChangeTiles.Z;
        }

        //Returns Vector2(X & Y) from map-grid coordinates
        public Vector2 GetCoordinate(double x, double y)
        {
            // Converts a 1-based cell to its top-left pixel: (1, 1) gives (0, 0) and (3, 2) gives
            // (160, 80). Fractional cells land inside a tile.
            return new Vector2((float)(TileWidth * (x - 1)), (float)(TileHeight * (y - 1)));
        }
        //Returns X coordinate from map-grid coordinates
        public int GetX(int x)
        {
            return TileWidth * (x - 1);
        }
        public float GetX(double x)
        {
            return (float)(TileWidth * (x - 1));
        }
        //Returns Y coordinate from map-grid coordinates
        public int GetY(int y)
        {
            return TileHeight * (y - 1);
        }
        public float GetY(double y)
        {
            return (float)(TileHeight * (y - 1));
        }

        //Old Draw function. Used before updating screen bounds (Replaced with seamless tile scrolling)
        public void Draw(SpriteBatch spriteBatch, Vector2 movementTrack, Vector2 backgroundDimensions, Vector2 offset)
        {
            BackgroundRect.X = (int)movementTrack.X;
            BackgroundRect.Y = (int)movementTrack.Y;

            // Moves currentAlpha up to 5 units toward alphaSet per call, one unit at a time, so it
            // stops exactly on the target. Going from 255 to 100 takes 31 calls.
            if (BlackFade == 1)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (currentAlpha > alphaSet)
                    {
                        currentAlpha--;
                    }
                    else if (currentAlpha < alphaSet)
                    {
                        currentAlpha++;
                    }
                }
            }

            if (TransparentList != null && currentAlpha == ALPHAMAX && alphaSet == ALPHAMAX)
            {
                TransparentList.Clear();
            }
            for (int i = 0; i < TileMap.GetLength(1); i++)
                for (int j = 0; j < TileMap.GetLength(0); j++)
                {
                    TilePos = new Vector2(i * 80, j * 80);
                    TilePos += movementTrack;

                    TileSpriteHeight = TileList[TileMap[j, i]].spriteHeight;
                    TileSpriteWidth = TileList[TileMap[j, i]].spriteWidth;

                    Alpha = ALPHAMAX;

                    // On a Depth 1 map both branches give 1. On other maps Depth never becomes 1,
                    // so background and horizontal-wall tiles draw at .991 and the rest at
                    // OriginalDepth.
                    if (Depth != 1f && (TileList[TileMap[j, i]].collision == Tile.BACKGROUND || TileList[TileMap[j, i]].collision == Tile.HORIZWALL))
                    {
                        Depth = .991f;
                    }
                    else
                    {
                        Depth = OriginalDepth;
                    }
                    TileList[TileMap[j, i]].Draw(spriteBatch, TilePos, BlackFade, Alpha, Depth, backgroundDimensions, offset);
                }
        }

        //Draws every tile of the map at full depth
        public void Draw(SpriteBatch spriteBatch, Vector2 movementTrack, Vector2 offset)
        {
            for (int i = 0; i < TileMap.GetLength(1); i++)
                for (int j = 0; j < TileMap.GetLength(0); j++)
                {
                    TilePos = new Vector2(i * 80, j * 80);
                    TilePos += movementTrack;

                    TileSpriteHeight = TileList[TileMap[j, i]].spriteHeight;
                    TileSpriteWidth = TileList[TileMap[j, i]].spriteWidth;

                    // Draws every tile, including off-screen ones, with no tint value, depth 1 and
                    // the current Alpha.
                    TileList[TileMap[j, i]].Draw(spriteBatch, TilePos, 0, Alpha, 1f, Vector2.Zero);
                }
        }

        //Draw Function used by the main world-map to draw the screen seamlessly as the character moves around
        public void Draw(SpriteBatch spriteBatch, Vector2 movementTrack)
        {
            BackgroundRect.X = (int)movementTrack.X;
            BackgroundRect.Y = (int)movementTrack.Y;

            // HighlightAlpha pulses between 100 and 255 in steps of 5. Both limits are a multiple
            // of 5 away from 255, so the byte never wraps: 250 + 5 = 255 flips the direction.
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
            
            //Alters the unchanged tiles during transition fades, should be stuck at a certain alpha value
            if (BlackFade == 1)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (currentAlpha > alphaSet)
                    {
                        currentAlpha--;
                    }
                    else if (currentAlpha < alphaSet)
                    {
                        currentAlpha++;
                    }
                }
            }


            //Clears list of alterable Tiles if no fade and fully finished
            if (TransparentList != null && currentAlpha == ALPHAMAX && alphaSet == ALPHAMAX)
            {
                TransparentList.Clear();
            }

            //The positions at which tiles should start drawing from. Does not draw tiles outside of the visible area
            //to enhance preformance
            int StartX = 0 - (int)(movementTrack.X / 80f);
            // Only an 11 x 9 block of tiles is visited, starting at the tile under the top-left
            // corner. That covers 880 x 720 px, so a partly scrolled edge tile still draws.
            // movementTrack.X = -250 gives StartX = 3 (3.125 truncated). The bounds checks below
            // skip cells outside the map.
            int StartY = 0 - (int)(movementTrack.Y / 80f);
            for (int i = StartX; i < StartX + 11; i++)
            {
                if (i < TileMap.GetLength(1) && i >= 0)
                    for (int j = StartY; j < StartY + 9; j++)
                    {
                        if (j < TileMap.GetLength(0) && j >= 0)
                        {
                            TilePos = new Vector2(i * 80, j * 80);
                            TilePos += movementTrack;

                            TileSpriteHeight = TileList[TileMap[j, i]].spriteHeight;
                            TileSpriteWidth = TileList[TileMap[j, i]].spriteWidth;

                                //Goes through List of Transparent tiles to alter
                                if (TransparentList != null)
                                {
                                    // Alpha is a field that is assigned only inside this loop.
                                    // With a null or empty list, each tile keeps whatever Alpha
                                    // already holds. Cells in the list are 1-based.
                                    foreach (Vector2 tpos in TransparentList)
                                    {
                                        Vector2 alphaPos = tpos;
                                        if (i == alphaPos.X - 1 && j == alphaPos.Y - 1)
                                        {
                                            Alpha = currentAlpha;
                                            break;
                                        }
                                        else
                                            Alpha = ALPHAMAX;
                                    }
                                }

                                // Skipped for a Depth 1 map and for the foreground (.0311), which
                                // both keep a fixed depth. Every other tile gets its depth from
                                // FindDepth at the y of its bottom edge.
                                if (Depth != 1f && OriginalDepth != 0.0311f)
                                {
                                    //Background tiles should be worth more than most non-background tiles in draw order
                                    if ((TileList[TileMap[j, i]].TileSprite != null && TileList[TileMap[j, i]].TileSprite.Height > 1))
                                    {              
                                         if(TileList[TileMap[j, i]].collision == Tile.BACKGROUND || TileList[TileMap[j, i]].collision == Tile.HORIZWALL)
                                         {
                                             // Background and horizontal-wall tiles add .00001 to
                                             // the depth at their sprite bottom. This keeps them
                                             // one small step away from an object whose bottom is
                                             // at the same y.
                                             Depth = (Events.FindDepth((TilePos.Y + TileSpriteHeight)) + .00001f);
                                         }
                                         else if(TileList[TileMap[j,i]].collision == Tile.NONE)
                                         {
                                             Depth = 0.9999f;
                                         }
                                         else if (TileList[TileMap[j, i]].collision == Tile.CAVEFOREGROUND)
                                         {
                                             Depth = OriginalDepth;
                                         }
                                         else
                                        {
                                            // Other collidable tiles sort as if their bottom were
                                            // one tile (80 px) lower than the sprite's.
                                            Depth = (Events.FindDepth((TilePos.Y + (TileSpriteHeight) + 80)));
                                        }
                                    }
                                    else
                                    {
                                        // Tiles with no sprite, or a sprite 1 px high, use a fixed
                                        // drop of two tiles (160 px) from the tile's top.
                                        Depth = (Events.FindDepth((float)(TilePos.Y + (1 * 80) + (1 * 80))) + .00001f);
                                    }
                                }
                                else
                                {
                                    Depth = OriginalDepth;
                                }
                            byte Colorize = BlackFade;
                            if (Depth == .99999f)
                            {
                                Colorize = 0;
                            }
                            TileList[TileMap[j, i]].Draw(spriteBatch, TilePos, Colorize, Alpha, Depth);
                            if (HighlightedList != null)
                            {
                                foreach (Vector2 hpos in HighlightedList)
                                {
                                    Vector2 HighlightPos = hpos;
                                    if (i == HighlightPos.X - 1 && j == HighlightPos.Y - 1)
                                    {
                                        // The tile's own sprite marks the cell, tinted green with
                                        // the pulsing HighlightAlpha and scaled to 80 px tall (a
                                        // 160 px sprite gives scale .5). Its depth is offset by
                                        // .0001 from the tile so the two don't share a layer.
                                        Microsoft.Xna.Framework.Graphics.Texture2D HighlightSquare = TileList[TileMap[j, i]].TileSprite;
                                        float scale = 80f / HighlightSquare.Height;
                                        spriteBatch.Draw(HighlightSquare, TilePos, null, new Color(50, 205, 50, (int)HighlightAlpha), 0f, new Vector2(0, 0), scale, SpriteEffects.None, Depth-.0001f);
                                    }
                                }
                            }
                        } 
                    }
            }
        }

        //Converts Size integer to pixel value
        public double GetTileWidth(double Number)
        {
            return Number * TileWidth;
        }
        //Converts Size integer to pixel value
        public double GetTileHeight(double Number)
        {
            return Number * TileHeight;
        }

        /// <summary>
        /// Returns a rectangle of the tile areas given from the map.
        /// </summary>
        /// <param name="X">X coordinate for map-grid coordinates</param>
        /// <param name="Y">Y coordinate for map-grid coordinates</param>
        /// <param name="Width">Width of the tile area (1 tile wide = 1)</param>
        /// <param name="Height">Height of the tile area (1 tile tall = 1)</param>
        /// <returns>Rectangle area of the tiles given</returns>
        public Rectangle GetRectangle(double X, double Y, double Width, double Height)
        {
            //Row -> X & Y components, Height, count down from the bottom to the top;
            Rectangle Rect = new Rectangle((int)GetX(X),
                (int)(GetHeight() - GetY(Y)), (int)GetTileWidth(Width), (int)GetTileHeight(Height));
            // Y is measured up from the bottom of the map. With 10 rows (800 px), X = 2, Y = 3,
            // Width = 1, Height = 2 gives (80, 640, 80, 160).
            return Rect;
        }
        //List of "Highlighted" tiles. Usually after entering it can be nice to display which squares
        //the player is able to move to.
        public void HighLightSquare(int x, int y)
        {
            // Duplicates are kept and draw the highlight twice. Cells are 1-based, and Dehighlight
            // drops the whole list.
            if (HighlightedList == null)
                HighlightedList = new List<Vector2>();
            HighlightedList.Add(new Vector2(x, y));
        }
        public void Dehighlight()
        {
            HighlightedList = null;
        }

        //Intersection with tiles to test whether they are collidable tiles (False) or background tiles (True)
        //Cliffs is set true to allow for simple passing over the canyon background tiles (Canyon void)
        public bool IntersectsBG(Rectangle CollisionRectangle, Vector2 movementTrack, bool CheckCliffs)
        {
            // Converts the rectangle to a range of map cells relative to movementTrack. Both ends
            // are inclusive, so a rectangle whose right edge lands exactly on a tile boundary also
            // tests the next cell: an offset of 160 with width 80 covers columns 2 and 3. The int
            // cast truncates toward zero, so an offset of -40 maps to column 0, not -1.
            float width = CollisionRectangle.X - movementTrack.X;
            float hei = CollisionRectangle.Y - movementTrack.Y;

            width = width / TileWidth;
            hei = hei / TileHeight;

            float width2 = CollisionRectangle.Width / (float)TileWidth;
            width2 = width + width2;

            float hei2 = CollisionRectangle.Height / (float)TileHeight;
            hei2 = hei + hei2;
            // Cells are scanned column by column. With CheckCliffs false, the first
            // canyon-background cell reached returns false at once, even if a later cell would
            // intersect. An intersecting cell scanned before it has already returned true.
            for (int i = (int)width; i <= (int)width2; i++)
                for (int j = (int)hei; j <= (int)hei2; j++)
                {

                    Vector2 CheckingRectPos = new Vector2(i * 80 + movementTrack.X, j * 80 + movementTrack.Y);

                    //Have to sort through rectangles that are not the background, because no need to check those
                    if (j < TileMap.GetLength(0) && j >= 0 && i < TileMap.GetLength(1) && i >= 0 && TileList[TileMap[j, i]].collision != 0)
                    {
                        //Checks collidable tiles in the background
                        Rectangle CheckingRec = new Rectangle((int)CheckingRectPos.X, (int)CheckingRectPos.Y, TileWidth, TileHeight);
                        // FOREGROUND tiles collide only on their lower 48 px (from y + 32 to the
                        // bottom), so the upper part is passable.
                        if (TileList[TileMap[j, i]].collision == Tile.FOREGROUND)//Object tiles collided with differently than foreground
                        {                                                       //The lower half is the background, there is foreground all the way up (for rendering)
                            CheckingRec.Y += 32;
                            CheckingRec.Height -= 32;
                        }
                        //Optional ability to go off ledges and fall (Graycoon Forest wandering), assirted by INC files returning false to
                        //say they aren't touching anything so you couldn't push yourself off the background
                        if (!CheckCliffs && TileList[TileMap[j, i]].collision == Tile.CANYONBACKGROUND)
                            return false;

                        //Checks if character touched a tile to the tiles tested by "IntersectsBG"
                        if (CollisionRectangle.Intersects(CheckingRec))
                        {
                            return true;
                        }
                    }
                    //Has to test independent collision tiles, since background boundaries are different since they do split states
                    else if (j < TileMap.GetLength(0) && j >= 0 && i < TileMap.GetLength(1) && i >= 0 && TileList[TileMap[j, i]].collision == Tile.NONE)
                    {
                        //Checks world gird tiles to the husk-like tiles (Foregrounds)
                        if (TileList[TheForeground.TileMap[j, i]].collision != 0 && TileList[TheForeground.TileMap[j, i]].collision != 4 && TileList[TheForeground.TileMap[j, i]].collision != Tile.CAVEFOREGROUND)
                        {
                            //Checks collidable tiles in the background
                            Rectangle CheckingRec = new Rectangle((int)CheckingRectPos.X, (int)CheckingRectPos.Y, TileWidth, TileHeight);
                            // This branch is reached only for cells whose own collision is 0. The
                            // foreground's tile at the same cell is looked up in this map's
                            // TileList, so both maps must share one tile set, and TheForeground
                            // must be set. Foreground types 0, 4 and CAVEFOREGROUND never block.
                            // FOREGROUND uses a band starting 56 px down and HORIZWALL one
                            // starting 64 px down.
                            if (TileList[TheForeground.TileMap[j, i]].collision == Tile.FOREGROUND)//Object tiles collided with differently than foreground
                            {                                                       //The lower half is the background, there is foreground all the way up (for rendering)
                                CheckingRec.Y += 56;
                                CheckingRec.Height -= 24;
                            }
                            else if (TileList[TheForeground.TileMap[j, i]].collision == Tile.HORIZWALL)
                            {
                                CheckingRec.Y += 64;
                                CheckingRec.Height -= 16;
                            }
                            //Optional ability to go off ledges and fall (Graycoon Forest wandering), assirted by INC files returning false to
                            //say they aren't touching anything so you couldn't push yourself off the background
                            if (!CheckCliffs && TileList[TheForeground.TileMap[j, i]].collision == Tile.CANYONBACKGROUND)
                                return false;

                            //Checks if character touched a tile to the tiles tested by "IntersectsBG"
                            if (CollisionRectangle.Intersects(CheckingRec))
                            {
                                return true;
                            }
                        }
                    }
                }
            return false;
        }

        //Same as Intersects but returns the middle of a Background tile (edge of a cliff) for the player to interact with
        public Vector2 IntersectsCliff(Rectangle CollisionRectangle, Vector2 movementTrack)
        {
            // Uses the same cell range and column-by-column scan as IntersectsBG. The first
            // canyon-background cell in range wins, and no rectangle intersection test is made.
            float width = CollisionRectangle.X - movementTrack.X;
            float hei = CollisionRectangle.Y - movementTrack.Y;

            width = width / TileWidth;
            hei = hei / TileHeight;

            float width2 = CollisionRectangle.Width / (float)TileWidth;
            width2 = width + width2;

            float hei2 = CollisionRectangle.Height / (float)TileHeight;
            hei2 = hei + hei2;
            for (int i = (int)width; i <= (int)width2; i++)
                for (int j = (int)hei; j <= (int)hei2; j++)
                {

                    Vector2 CheckingRectPos = new Vector2(i * 80 + movementTrack.X, j * 80 + movementTrack.Y);

                    if (j < TileMap.GetLength(0) && j >= 0 && i < TileMap.GetLength(1) && i >= 0)
                    {
                        if (TileList[TileMap[j, i]].collision == Tile.CANYONBACKGROUND)
                        {
                            Rectangle CheckingRec = new Rectangle((int)CheckingRectPos.X, (int)CheckingRectPos.Y, TileWidth, TileHeight);
                            return new Vector2(CheckingRec.Center.X, CheckingRec.Center.Y);
                        }
                    }
                }
            // Vector2.Zero means no canyon-background cell was in range.
            return Vector2.Zero;
        }

    }
}
