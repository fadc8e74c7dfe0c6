/*
 * Plain data record for a group of tiles: where it sits, its width and height, the tile types it
 * uses and whether it fades, with no behavior of its own.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class TileGroup
    {
        public Vector2 Position;
        public int Width;
        public int Height;
        public List<int> TileTypeList;
        public bool Fades;

        public TileGroup(Vector2 position, int width, int height, List<int> TileList, bool Fade)
        {
            this.Position = position;
            this.Width = width;
            this.Height = height;
            this.TileTypeList = TileList;
            this.Fades = Fade;
        }
    }
}
