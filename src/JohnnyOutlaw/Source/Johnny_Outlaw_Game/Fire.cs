/*
 * Builds a decorative fire object: it ignores bullets, cannot be kicked, has no HP and holds no
 * items. It takes the background size and its starting depth from the shared EventHolder, so
 * setBGHeight must already have run. Update never moves the fire: it only recomputes depth and
 * stores the last position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
namespace JohnnyOutlaw
{
    //Fire is a PricklyObject that ignores bullets and only exists to decorate the level. It is either modular or
    // directly placed in the object factory
    class Fire : PricklyObject
    {
        public Fire(MySprite Sprite, ref SpriteHolder sprites, Vector2 pos, ref EventHolder events, ref List<Enemies> enemies,
            ref Player thePlayer, ref MyGameTime GTime, bool Collision)
        {
            ignoreBullets = true;
            SpriteSheet = new MySprite(Sprite);
            Sprites = sprites;
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            
            theEnemies = enemies;

            collision = Collision;
            isKickable = false;
            HP = 0;
            maxHP = 0;
            holdsItems = false;
            position = pos;
            lastposition = position;
            // The fire keeps its given position as FixedPosition, and nothing in this class moves
            // it afterwards.
            FixedPosition = pos;
            reflective = false;
            alive = true;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();

            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
           
            // Depth is taken from the sprite's bottom edge, position.Y + height, which matches how
            // FindDepth measures the lowest point.
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = new Vector2(0, 0);

            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);

            SpriteSheet.Animate(0, true);
        }

        public override void Update(Vector2 movementTrack)
        {
            // Colliding fires re-sort by their bottom edge each frame, offset by depthMod.
            // Non-colliding fires use a fixed 0.99 wherever they are placed.
            if (collision)
            {
                Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
            }
            else
            {
                Depth = 0.99f;
            }

            lastposition = position;
        }
    }
}
