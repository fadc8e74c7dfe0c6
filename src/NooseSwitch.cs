/*
 * A switch object with a noose target. While alive, it draws a target icon over a small square
 * near its base. Each frame it checks whether the player is carrying a skeleton hostage into that
 * square. When that happens, the hostage is released and removed, and the switch plays its sprite
 * animation and settles on a fixed frame. After that it stops checking and no longer draws the
 * icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace JohnnyOutlaw
{
    class NooseSwitch : DoorTarget
    {
        Rectangle NooseRect;
        Vector2 originalNoosePos;
        Player Johnny;
        Texture2D TargetSprite;
        public NooseSwitch(MySprite objectSprite, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, ref Player theJohnny, ref SpriteHolder sprites)
        {            
            TargetSprite = sprites.TargettedIcon;
            // A 30x30 square at the sprite's left edge, starting 20 pixels above its bottom; its
            // starting corner is kept so Update can add movementTrack to it each frame.
            NooseRect = new Rectangle((int)pos.X, (int)pos.Y + (objectSprite.spriteHeight - 20), 30, 30);
            originalNoosePos = new Vector2(NooseRect.X, NooseRect.Y);
            Johnny = theJohnny;
            SpriteSheet = new MySprite(objectSprite);
            gameTime = GameTime;
            HP = 1;
            MaxHP = HP;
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

            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);

            originalMovementTrack = new Vector2(0, 0);
            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
        }
        public override void Update(Vector2 movementTrack)
        {
            Depth = Events.FindDepth(position.Y + spriteHeight);

            lastposition = position;
            if (alive)
            {
                NooseRect.X = (int)(originalNoosePos.X + movementTrack.X);
                NooseRect.Y = (int)(originalNoosePos.Y + movementTrack.Y);
                Rectangle RopeHitbox = NooseRect;

                if (Johnny.hasHostage)
                {
                    if (Johnny.JohnnysHostage.ThisEnemy == EnemyType.Skeleton)
                    {
                        // Shrinking a copy by 10 on each side leaves a 10x10 square at the noose's
                        // center, so the hostage must reach the middle; NooseRect itself stays
                        // 30x30.
                        RopeHitbox.Inflate(-10, -10);
                        if (Johnny.JohnnysHostage.objectRect.Intersects(RopeHitbox))
                        {
                            // Takes the hostage from the player and flags it dead and for removal;
                            // alive = false ends any further checks.
                            Johnny.hasHostage = false;

                            Johnny.JohnnysHostage.RemoveThis = true;
                            Johnny.JohnnysHostage.alive = false;
                            Johnny.JohnnysHostage.isHostage = false;
                            SpriteSheet.Animate(1, false);
                            SpriteSheet.SetDefaultImage(4, 1);
                            alive = false;
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive)
            {
                // The icon is drawn at a fixed depth of 0.9887 with alpha 155, before the switch's
                // own sprite.
                spriteBatch.Draw(TargetSprite, NooseRect, null, new Color(255, 255, 255, 155), 0.0f, Vector2.Zero, SpriteEffects.None, 0.9887f);
            }
            base.Draw(spriteBatch);
        }
    }
}
