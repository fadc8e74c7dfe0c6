/*
 * Represents one selectable point on the overworld map. Each point picks its textures from the
 * level it leads to and keeps a center and selection rectangle sized to its icon. Update reports
 * whether the selector rectangle overlaps the point, but only while the point is available. Draw
 * picks one icon from the optional, completed and checkpoint flags. Moving a point should go
 * through SetPosition so the center and rectangle stay in step with position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace JohnnyOutlaw
{
    class MapLocation
    {
        /// <summary>
        /// When set on a non-optional location, Draw adds the checkpoint icon beside the main icon.
        /// </summary>
        public bool CPd = false;
        public Vector2 position;
        public Vector2 center;
        Texture2D locationIcon;
        Texture2D completedIcon;
        Texture2D optionalIcon;
        Texture2D CPicon;
        public bool available;
        bool highlighted;
        public bool completed;
        Rectangle selectionRect;
        public Screens selectedLevel;

        public string LevelName;

        public bool optional = false;

        /// <summary>
        /// Leaves optionalIcon unset; this is consistent because optional stays false here and Draw
        /// only reads optionalIcon when optional is true.
        /// </summary>
        public MapLocation(ref SpriteHolder Sprite, Vector2 Pos, string LocationName, Screens Level)
        {
            locationIcon = Sprite.CactusPatch;
            completedIcon = Sprite.LonesomeCactusJunction;
            if (Level == Screens.TradingPost || Level == Screens.Town)
            {
                locationIcon = Sprite.TownIcon;
                completedIcon = Sprite.TownIcon;
            }
            CPicon = Sprite.CPIcon;
            position = Pos;
            // Integer halving of the icon size: a 65-by-48 icon at (100, 200) gives a center of
            // (132, 224).
            center = new Vector2(position.X + locationIcon.Width / 2, position.Y + locationIcon.Height / 2);
            LevelName = LocationName;
            selectedLevel = Level;
            // The position is truncated to whole pixels, and the hit area matches the location
            // icon's size.
            selectionRect = new Rectangle((int)position.X, (int)position.Y, locationIcon.Width, locationIcon.Height);
            available = false;
            highlighted = false;
            completed = false;
        }
        /// <summary>
        /// Town and TradingPost use the town icon for every state. Bountyhunt uses the bounty icon
        /// for every state.
        /// </summary>
        public MapLocation(ref SpriteHolder Sprite, Vector2 Pos, string LocationName, Screens Level, bool Optional)
        {
            optional = Optional;
            optionalIcon = Sprite.OptionalIcon;
            locationIcon = Sprite.CactusPatch;
            completedIcon = Sprite.LonesomeCactusJunction;
            if (Level == Screens.TradingPost || Level == Screens.Town)
            {
                optionalIcon = Sprite.TownIcon;
                locationIcon = Sprite.TownIcon;
                completedIcon = Sprite.TownIcon;
            }
            if (Level == Screens.Bountyhunt)
            {
                optionalIcon = Sprite.BountyIcon;
                locationIcon = Sprite.BountyIcon;
                completedIcon = Sprite.BountyIcon;
            }
            
            CPicon = Sprite.CPIcon;
            position = Pos;
            center = new Vector2(position.X + locationIcon.Width / 2, position.Y + locationIcon.Height / 2);
            LevelName = LocationName;
            selectedLevel = Level;
            selectionRect = new Rectangle((int)position.X, (int)position.Y, locationIcon.Width, locationIcon.Height);
            available = false;
            highlighted = false;
            completed = false;
        }

        /// <summary>
        /// Assigning position directly would leave center and selectionRect at the old spot; this
        /// recomputes both.
        /// </summary>
        public void SetPosition(Vector2 Position)
        {
            position = Position;
            center = new Vector2(position.X + locationIcon.Width / 2, position.Y + locationIcon.Height / 2);
            selectionRect = new Rectangle((int)position.X, (int)position.Y, locationIcon.Width, locationIcon.Height);
           
        }

        /// <summary>
        /// Returns true only for an available location under the selector. An unavailable location
        /// returns false and leaves highlighted unchanged.
        /// </summary>
        public bool Update(Rectangle selectorRect)
        {
            if (available)
            {
                if (selectorRect.Intersects(selectionRect))
                {
                    highlighted = true;
                    return true;
                }
                else
                    highlighted = false;
            }
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (available)
            {
                // Optional locations show only their optional icon; the completed and checkpoint
                // flags are not drawn for them.
                if (optional)
                {
                    spriteBatch.Draw(optionalIcon, position, null, Color.White, 0, Vector2.Zero, 1, 0, 0.399f);
                }
                else
                {
                    if(CPd)
                    {
                        // Sits 6 pixels in, with its bottom edge at half the completed icon's
                        // height. With y 200, a 40-high checkpoint icon and a 48-high completed
                        // icon, it is drawn at y 184.
                        spriteBatch.Draw(CPicon, new Vector2(position.X + 6, position.Y - CPicon.Height + completedIcon.Height/2), null, Color.White, 0, Vector2.Zero, 1, 0, 0.398f);
                    }
                    if (completed)
                    {
                        spriteBatch.Draw(completedIcon, position, null, Color.White, 0, Vector2.Zero, 1, 0, 0.399f);
                    }
                    else
                    {
                        spriteBatch.Draw(locationIcon, position, null, Color.White, 0, Vector2.Zero, 1, 0, 0.399f);
                    }
                }
            }
        }
    }
}
