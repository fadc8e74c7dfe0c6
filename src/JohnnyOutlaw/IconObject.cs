/*
 * Places a red arrow icon in the world as a hit object that cannot be hurt, does not collide and
 * is not cover. The constructor fixes its position, depth and elevation. Each Update resets the
 * arrow icon while alive, recomputes draw depth from the current Y, and then lifts Y by the
 * elevation. Draw renders the icon at that position and depth.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    class IconObject : HitObjects
    {

        Icon theIcon;

        public IconObject(SpriteHolder sprites, Vector2 Position, int Height, MyGameTime gametime, EventHolder events)
        {
            theIcon = new Icon(ref sprites);
            // The icon is given the current total seconds, which Draw also passes on each frame.
            theIcon.SetIcon(IconType.RedArrow, gametime.totalSeconds);

            Events = events;

            HP = 0;
            MaxHP = HP;

            position = Position;
            lastposition = position;
            FixedPosition = Position;

            invincible = true;
            reflective = false;

            alive = true;

            isCover = false;

            collision = false;

            gameTime = gametime;

            Depth = Events.FindDepth(position.Y);

            originalMovementTrack = Vector2.Zero;

            Elevation = Height;
        }

        public override void Update(Vector2 movementTrack)
        {
            if (alive == true)
            {
                theIcon.SetIcon(IconType.RedArrow, gameTime.totalSeconds);
            }

            // Depth is found before the lift below, so layering follows the unlifted Y while the
            // arrow is drawn Elevation units higher.
            Depth = Events.FindDepth(position.Y);

            position.Y -= (float)Elevation;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            theIcon.Draw(spriteBatch, gameTime.totalSeconds, Depth, position);
        }
    }
}
