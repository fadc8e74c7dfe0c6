/*
 * A one-hit breakable scene object. It starts invincible with one HP and ties its draw depth to
 * its bottom edge on each update. It becomes a non-colliding wreck once its HP falls to zero or
 * SetDeath is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class ExplodableObject : HitObjects
    {
        public ExplodableObject(MySprite objectSprite, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime)
        {
            SpriteSheet = new MySprite(objectSprite);

            gameTime = GameTime;

            HP = 1;
            MaxHP = HP;
            // Because it is invincible, a ForceBullet stops on it without lowering HP, so its HP
            // has to be lowered by something other than that bullet.
            explodable = true;

            position = pos;
            lastposition = position;
            FixedPosition = pos;

            invincible = true;
            reflective = false;

            alive = true;

            isCover = false;

            holdsItems = false;

            collision = true;

            origin = Vector2.Zero;

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();

            Events = events;

            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;

            // Depth is looked up from the y of the sprite's bottom edge, the same rule Update
            // applies every frame.
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height); 

            originalMovementTrack = Vector2.Zero;

            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
        }

        public override void Update(Vector2 movementTrack)
        {
            if (!undrawable)
            {
                Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
            }
            if (!alive)
            {
                // A dead object gets a fixed depth of .99 whatever its position.
                Depth = .99f;
            }


            lastposition = position;
            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);

            // Testing alive as well as HP makes the change happen once: animation 1 plays a single
            // time, the dead frame is fixed and collision turns off.
            if (alive && HP <= 0)
            {
                alive = false;              

                if (SpriteSheet != null)
                {
                    SpriteSheet.Animate(1, false);
                    SpriteSheet.SetDefaultImage(4, 2);
                }

                collision = false;
            }
        }

        public override void SetDeath()
        {
            // Unlike the path in Update, this sets the dead frame directly without playing the
            // animation.
            HP = 0;
            alive = false;

            if (SpriteSheet != null)
                SpriteSheet.SetDefaultImage(4, 2);

            collision = false;
        }
    }
}
