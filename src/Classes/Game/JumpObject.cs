/*
 * An invincible, bullet-ignoring, non-kickable collider that a jump can carry the player across.
 * The constructors build it either from a sprite, taking its boxes from the sprite's foot and hit
 * boxes, or from a bare rectangle that draws nothing. Both fix JumpSize as the object's extent
 * plus the player's foot box along one axis. Each Update re-derives the boxes from position and
 * sets the player's JumpOverride whenever his feet touch it. While he jumps along the object's
 * axis, Update turns off its own collision and his cliff and enemy checks if the rest of the jump
 * covers JumpSize; once he is no longer jumping, they come back on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class JumpObject : HitObjects
    {
        public Player Johnny;
        public SpriteHolder Sprites;
        private bool Horizontal;
        private int JumpSize;
        public JumpObject(MySprite objectSprite, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref Player thePlayer, ref MyGameTime GTime, bool isHorizontal)
        {
            Events = events; //for JohnnyPos value for some reason.  Shouldn't be Global.
            Johnny = thePlayer;
            gameTime = GTime;
            Sprites = sprites;
            collision = true;
            isKickable = false;
            HP = 0; // can't take damage, so who cares?  yay for hitting people!
            holdsItems = false;
            invincible = true;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = false;
            alive = true;
            ignoreBullets = true; //if it is False anywhere in the collision calculations it disables those; you don't want that?
            SpriteSheet = new MySprite(objectSprite);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            origin = Vector2.Zero; //the default is for it to be zero anyway
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Depth = 0.98f;
            objectRect = SpriteSheet.FootBox(position);
            Hitbox = SpriteSheet.HitBox(position);
            if (isHorizontal)
            {
                // For a 64-wide object and a 20-wide foot box, JumpSize is 84, and Update then
                // needs a remaining jump distance of at least 89.
                JumpSize = objectRect.Width + Johnny.FootCollision.Width;
            }
            else
            {
                JumpSize = objectRect.Height + Johnny.FootCollision.Height;
            }
            Horizontal = isHorizontal;
            originalMovementTrack = Vector2.Zero;
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
        }

        public JumpObject(Vector2 pos, int Width, int Height, ref SpriteHolder sprites, ref EventHolder events, ref Player thePlayer, ref MyGameTime GTime, bool isHorizontal)
        {
            Events = events; //for JohnnyPos value for some reason.  Shouldn't be Global.
            Johnny = thePlayer;
            gameTime = GTime;
            Sprites = sprites;
            collision = true;
            isKickable = false;
            HP = 0; // can't take damage, so who cares?  yay for hitting people!
            holdsItems = false;
            invincible = true;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = false;
            alive = true;
            ignoreBullets = true; //if it is False anywhere in the collision calculations it disables those; you don't want that?
            origin = Vector2.Zero; //the default is for it to be zero anyway
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Depth = 0.98f;
            objectRect = new Rectangle( (int)pos.X, (int)pos.Y, Width, Height);
            // The hitbox is 2 larger than objectRect in each dimension. From the first Update on
            // it is shifted up and left by one, so it overhangs the footprint by a pixel on every
            // side.
            Hitbox = new Rectangle((int)pos.X, (int)pos.Y, Width + 2, Height + 2);
            if (isHorizontal)
            {
                JumpSize = objectRect.Width + Johnny.FootCollision.Width;
            }
            else
            {
                JumpSize = objectRect.Height + Johnny.FootCollision.Height;
            }
            Horizontal = isHorizontal;
            originalMovementTrack = Vector2.Zero;
        }
        public override void Update(Vector2 movementTrack)
        {
            lastposition = position;
            // Objects from the rectangle constructor have no SpriteSheet, so their boxes are moved
            // to the current position and keep their sizes.
            if (SpriteSheet == null)
            {
                objectRect = new Rectangle((int)position.X, (int)position.Y, objectRect.Width, objectRect.Height);
                Hitbox = new Rectangle((int)position.X - 1, (int)position.Y - 1, Hitbox.Width, Hitbox.Height);
            }
            else
            {
                objectRect = SpriteSheet.FootBox(position);
                Hitbox = SpriteSheet.HitBox(position);
            }
            // Contact alone sets JumpOverride, even when the player is not jumping; nothing in
            // this class clears it.
            if (Johnny.FootCollision.Intersects(Hitbox))
            {
                Johnny.JumpOverride = true;
            }
            if (Johnny.isJumping && Johnny.FootCollision.Intersects(Hitbox))
            {
                // A horizontal object only reacts when the player faces left or right, and a
                // vertical one only when he faces up or down.
                if (Horizontal ? (Johnny.FacingLeft || Johnny.FacingRight) : (Johnny.FacingUp || Johnny.FacingDown))
                {
                        // The collision test means clearance is granted only once per jump.
                        // Collision stays off until the not-jumping branch restores it.
                        if (collision && JohnnyRemainingJumpDistance(ref Johnny, gameTime.totalSeconds) >= JumpSize + 5)
                        {
                            collision = false;
                            Johnny.KnockedBack = true;
                            // The player's cliff and enemy checks stay suspended until he is no
                            // longer jumping.
                            Johnny.CheckCliffs = false;
                            Johnny.CheckEnemies = false;
                            
                        }
                        else if (collision && JohnnyRemainingJumpDistance(ref Johnny, gameTime.totalSeconds - 0.1) >= JumpSize + 5)
                        {
                            // This is the fallback case. The jump would clear the object if 0.1 s
                            // more remained, so JumpTime is pushed back by 0.1 s to make that
                            // true.
                            Johnny.JumpTime += 0.1;
                            collision = false;
                            Johnny.KnockedBack = true;
                            Johnny.CheckCliffs = false;
                            Johnny.CheckEnemies = false;

                        }
                }
            }
            else if (!Johnny.isJumping)
            {
                    // Runs every frame the player isn't jumping, wherever he is, so any JumpObject
                    // restores these checks on landing.
                    Johnny.CheckEnemies = true;
                    Johnny.CheckCliffs = true;
                    collision = true;
            }

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (SpriteSheet != null)
            {
                // Objects built from a bare rectangle draw nothing.
                base.Draw(spriteBatch);
            }
        }

        public int JohnnyRemainingJumpDistance(ref Player Johnny, double gameTime)
        {
	        // Treats speed as units per frame at 60 frames a second: speed 4 with 0.5 s left gives
	        // 4 × 0.5 × 60 = 120, truncated to int. The result is negative once JumpTime has
	        // passed.
	        double timeRemaining = ((double) Johnny.JumpTime - gameTime);
	        double DimensionDistance = Johnny.speed * timeRemaining * 60;
	        return (int)DimensionDistance;
        }
    }
}
