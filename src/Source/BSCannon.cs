/*
 * A scenery object that cannot be hurt, blocked, used or kicked, and plays a firing animation only
 * when asked. The constructor places it once and builds its footbox. Each Update then refreshes
 * its layer depth and center and runs the inherited fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class BSCannon : HitObjects
    {
        public BSCannon(MySprite objectSprite, Vector2 pos,
            ref EventHolder events,
            ref MyGameTime GameTime)
        {
            SpriteSheet = new MySprite(objectSprite);
            gameTime = GameTime;
            invincible = true;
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
            collision = false;
            isUsable = false;
            isKickable = false;
            origin = Vector2.Zero;

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            // Depth comes from the sprite's bottom edge (position.Y plus its height), the same
            // value Update recomputes.
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = Vector2.Zero;
            objectRect = SpriteSheet.FootBox(position);
            center.X = objectRect.Center.X;
            center.Y = objectRect.Center.Y;
        }

        public override void Update(Vector2 movementTrack)
        {
            if (!undrawable)
                Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            lastposition = position;
            // objectRect is set only in the constructor, so the center recomputed here stays where
            // the cannon was placed.
            center.X = objectRect.Center.X;
            center.Y = objectRect.Center.Y;
            FadeOut();
        }

        /// <summary>
        /// Starts animation 0 of the sprite with false as its flag; nothing in this class calls it.
        /// </summary>
        public void FireAnimation() { SpriteSheet.Animate(0, false); }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
