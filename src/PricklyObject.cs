/*
 * A spiked level object that damages enemies and Johnny when they overlap its hitbox, with an
 * optional health bar. One constructor builds it from a two-frame texture, whose collision boxes
 * then follow its position on each Update. The other uses a MySprite sheet, which can play a
 * destroyed animation and revive to full HP after a set delay. Update handles death and revival
 * first, then enemy damage under a shared one-second cooldown, then Johnny's damage, and finally
 * the health bar.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

namespace JohnnyOutlaw
{
    class PricklyObject : HitObjects
    {
        public Player Johnny;
        public HealthBar healthBar;
        public SpriteHolder Sprites;
        /// <summary>
        /// Damage per prick, applied to enemies and Johnny alike.
        /// </summary>
        public int prickleDamage = 1;
        public List<Enemies> theEnemies;
        /// <summary>
        /// Shared by all enemies: the game time before which no enemy can be pricked again.
        /// </summary>
        public double PrickleTimer;
        /// <summary>
        /// Set only by the MySprite constructor; revival restores HP to this value.
        /// </summary>
        public int maxHP;
        /// <summary>
        /// reviveTimer is the game time of revival, and revivetime is the delay, where zero means
        /// the object never revives.
        /// </summary>
        private double reviveTimer;
        private double revivetime;
        private bool revivetimerset;
        /// <summary>
        /// True if Johnny's foot box touched the hitbox on the previous Update; damage only happens
        /// while it is set.
        /// </summary>
        private bool PrickedJohnny;
        /// <summary>
        /// Set only on the sprite-sheet death path. While it is set, neither enemies nor Johnny are
        /// pricked.
        /// </summary>
        private bool destroyed;

        /// <summary>
        /// The texture holds two frames side by side, so a 160 by 80 texture gives 80 by 80 frames.
        /// </summary>
        public PricklyObject(Texture2D objectSprite, int health, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref List<Enemies> enemies, ref Player thePlayer, ref MyGameTime GTime, bool hasCollision)
        {
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            Sprites = sprites;
            theEnemies = enemies;
            collision = hasCollision;
            isKickable = false;
            HP = health;
            holdsItems = false;
            sprite = objectSprite;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = false;
            alive = true;
            spriteSheetScaleX = 2;
            spriteSheetScaleY = 1;
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            // The health bar exists only when starting health is positive; Update and Draw both
            // check it for null.
            if (HP > 0)
            {
                healthBar = new HealthBar(health, spriteWidth, 15, Sprites);
            }
            origin = new Vector2(0, 0);
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Depth = .98f;
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;
            objectRect.Width = spriteWidth;
            // The collision rect is half a frame tall. Update places it over the lower half of the
            // frame unless the object is modded or undrawable.
            objectRect.Height = (spriteHeight / 2);
            originalMovementTrack = Vector2.Zero;

            Hitbox.X = (int)position.X;
            Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);
            Hitbox.Width = (int)(spriteWidth * .9);
            Hitbox.Height = (int)(spriteHeight * .9);
            // Applies offsets of a tenth of the frame and a box 80% wide and 90% tall. For an 80
            // by 80 frame that is (8, 8, 64, 72).
            ModHitBox((int)(.1 * spriteWidth), (int)(.1 * spriteHeight), (int)(spriteWidth * .8), (int)(.9 * spriteHeight));
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
        }

        /// <summary>
        /// Revival is enabled, and alive set here, only when health is above zero and Revivetime is
        /// nonzero.
        /// </summary>
        public PricklyObject(MySprite objectSprite, int health, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref List<Enemies> enemies, ref Player thePlayer, ref MyGameTime GTime, bool hasCollision, double Revivetime)
        {
            if (health > 0 && Revivetime != 0)
            {
                revivetime = Revivetime;
                alive = true;
            }
            SpriteSheet = new MySprite(objectSprite);
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            Sprites = sprites;
            theEnemies = enemies;
            collision = hasCollision;
            isKickable = false;
            HP = health;
            maxHP = health;
            holdsItems = false;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = false;
            origin = new Vector2(0, 0);
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = .99999f;
            originalMovementTrack = Vector2.Zero;
            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
            if (HP > 0)
            {
                healthBar = new HealthBar(health, spriteWidth, 10, Sprites);
            }
        }
        public override void Update(Vector2 movementTrack)
        {
            if (alive)
            {
            }
            else { }
            lastposition = position;
            // Only texture-based objects reposition their boxes here. The FboxMod and HboxMod
            // offsets replace the default ones when the object is undrawable or modded.
            if (SpriteSheet == null)
            {
                if (undrawable == false && modded == false)
                {
                    objectRect.X = (int)position.X;
                    objectRect.Y = (int)position.Y + (spriteHeight / 2);
                    Hitbox.X = (int)position.X;
                    Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);
                }
                else
                {
                    objectRect.X = (int)position.X + FboxModX;
                    objectRect.Y = (int)position.Y + FboxModY;
                    Hitbox.X = (int)position.X + HboxModX;
                    Hitbox.Y = (int)position.Y + HboxModY;
                }
            }

            if (alive)
            {
                // Death is handled once, on the first Update that finds HP at or below zero while
                // the object is still alive.
                if (HP <= 0)
                {
                    if (SpriteSheet == null)
                    {
                        // Moves the source rectangle past the first frame.
                        spriteRect.X = spriteWidth + 1;
                    }
                    else
                    {
                        SpriteSheet.Animate(1, false);
                        SpriteSheet.SetDefaultImage(4, 2);
                        // destroyed is set only here, so a texture-based object at zero HP keeps
                        // pricking through the checks below.
                        destroyed = true;
                        if (revivetime != 0)
                        {
                            revivetimerset = true;
                            // For example, dying at 12.0 with revivetime 5 schedules revival at
                            // 17.0.
                            reviveTimer = gameTime.totalSeconds + revivetime;
                        }
                    }
                    collision = false;
                    alive = false;
                }
            }
            else
            {
                // Revival only follows the sprite-sheet death path, since that path alone sets
                // revivetimerset.
                if (revivetimerset)
                {
                    if (reviveTimer <= gameTime.totalSeconds)
                    {
                        revivetimerset = false;
                        alive = true;
                        collision = true;
                        destroyed = false;
                        HP = maxHP;
                        SpriteSheet.ReverseAnimate(1, false);
                        SpriteSheet.SetDefaultImage(1, 1);
                    }
                }
            }
            // The cooldown is shared: every enemy overlapping in one call takes damage, and then
            // nobody is pricked for one second. Two enemies hit at 10.0 both lose 1, and the next
            // prick is possible from 11.0.
            if (!destroyed && PrickleTimer <= gameTime.totalSeconds)
            {
                foreach (Enemies theEnemy in theEnemies)
                {
                    // Dead, jumping, boosted (non-zero BonusVelocity) and prickle-resistant
                    // enemies are skipped.
                    if (theEnemy.HP > 0 && !theEnemy.isJumping && theEnemy.BonusVelocity == Vector2.Zero && !theEnemy.prickleResistant && theEnemy.CollisionRect.Intersects(Hitbox))
                    {
                        // Hostages lose tempHP instead of HP.
                        if (theEnemy.isHostage) theEnemy.tempHP -= prickleDamage;
                        else theEnemy.HP -= prickleDamage;
                        PrickleTimer = gameTime.totalSeconds + 1;
                        theEnemy.prickled = true;
                        Events.SpikeDamage = true;
                    }
                }
            }
            // Johnny is pricked only after contact on two consecutive Updates; the first call with
            // contact just sets PrickedJohnny. Damage starts his invincibility, which fails this
            // test, so PrickedJohnny is cleared. A fresh two-call contact is needed once the
            // invincibility ends.
            if (!destroyed && !Johnny.invincible && !Johnny.isJumping && Johnny.FootCollision.Intersects(Hitbox) && Johnny.HP > 0 && !Johnny.onPlatform)
            {
                if (PrickedJohnny)
                {
                    Events.SpikeDamage = true;
                    Johnny.HP -= prickleDamage;
                    Johnny.InvincibilityStart(Johnny.invincibilityLength, gameTime.totalSeconds);
                }
                PrickedJohnny = true;
            }
            else
            {
                PrickedJohnny = false;
            }
            if (healthBar != null)
            {
                // Passes the current HP so the bar follows both damage and revival.
                healthBar.Update(position, gameTime.totalSeconds, Depth, HP);
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The health bar is drawn after the object itself.
            base.Draw(spriteBatch);
            if (healthBar != null)
            {
                healthBar.Draw(spriteBatch);
            }
        }
        /// <summary>
        /// Sets nothing, so every field keeps its default value.
        /// </summary>
        public PricklyObject() { }
    }
}
