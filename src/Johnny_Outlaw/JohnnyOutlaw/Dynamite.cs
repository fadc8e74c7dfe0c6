/*
 * Models a stick of dynamite that can be thrown in an arc, shot, or carried by an enemy, and that
 * explodes after a short fuse. MoveToDest sets a velocity toward a target, and VelocityUpdate
 * moves the object each frame, growing and then shrinking the scale so Draw can lift the sprite
 * and widen its shadow like a rising and falling throw. Update keeps the rectangles and depth in
 * step with the position and takes damage from player bullets. It arms a 0.5 second fuse once HP
 * reaches zero or the carrying enemy dies, then explodes and flags itself for removal 0.5 seconds
 * later. An instance built around an enemy is undrawable and follows that enemy instead of moving
 * on its own.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class Dynamite : ExplodingObject
    {
        /// <summary>
        /// Legs computed by MoveToDest: adjacent runs from center to a point level with
        /// objectRect's center and in line with the target, and opposite runs from that point to
        /// the target.
        /// </summary>
        float adjacent, opposite;
        /// <summary>
        /// Distance from the throw's start point at which VelocityUpdate stops the flight; half of
        /// it is where the arc peaks.
        /// </summary>
        int StopDistance;
        List<Bullet> FiredBullets;
        /// <summary>
        /// Scale bounds for the throw arc; at scale 2, Draw lifts the sprite 30 pixels.
        /// </summary>
        int minScale;
        int maxScale;
        /// <summary>
        /// Holds the real position while Draw shifts it temporarily for rendering.
        /// </summary>
        Vector2 positionHolder;
        Rectangle ShadowRect;
        /// <summary>
        /// When set, the dynamite is carried by this enemy: it copies the enemy's position and
        /// depth and arms its fuse when the enemy's HP reaches 0.
        /// </summary>
        public Enemies Enemy;
        /// <summary>
        /// Builds a free-standing dynamite with its own HP, health bar and player-bullet list,
        /// placed so pos sits at the middle of the 0.75-width footprint and at the vertical middle
        /// of the sprite.
        /// </summary>
        public Dynamite(int health, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref List<Enemies> enemies,
            ref List<HitObjects> hitObjects, ref List<Bullet> firedBullets, ref Player thePlayer, ref MyGameTime GTime, ref Controls contr)
        {
            minScale = 1;
            maxScale = 2;
            scale = minScale;
            FiredBullets = firedBullets;
            Events = events;
            Johnny = thePlayer;
            theControls = contr;
            gameTime = GTime;
            Sprites = sprites;
            theEnemies = enemies;
            theObjects = hitObjects;
            Explosion = Sprites.Explosion;

            collision = false;
            isKickable = false;
            HP = health;
            holdsItems = false;

            sprite = Sprites.dynamite;

            Explosion = Sprites.Explosion;

            spriteSheetScaleX = 1;
            spriteSheetScaleY = 1;

            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            // Example: a 40 by 60 sprite with pos (100, 200) gives position (85, 170).
            position.X = pos.X - (float)(spriteWidth * 0.75 / 2);
            position.Y = pos.Y - (spriteHeight / 2);
            lastposition = position;
            FixedPosition = position;
            reflective = false;
            alive = true;

            healthBar = new HealthBar(health, spriteWidth, 15, Sprites);

            origin = new Vector2(spriteWidth / 2, spriteHeight / 2);

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            // Depth comes from the sprite's bottom edge, the same rule Update uses while no enemy
            // carries it.
            Depth = Events.FindDepth(position.Y + spriteHeight);

            objectRect.X = (int)(position.X);
            objectRect.Y = (int)(position.Y);
            objectRect.Width = (int)(spriteWidth * 0.75);
            objectRect.Height = (spriteHeight / 2);

            originalMovementTrack = Vector2.Zero;

            Hitbox.X = (int)position.X;
            Hitbox.Y = (int)position.Y + (int)(spriteHeight * 0.1);
            Hitbox.Width = spriteWidth;
            Hitbox.Height = (int)(spriteHeight * 0.7);

            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
            hasVelocity = true;
            explodable = true;
        }

        /// <summary>
        /// Builds an enemy-carried dynamite with 1 HP, no health bar and no bullet list; because it
        /// is undrawable, Update never checks player bullets against it, so its fuse is armed by
        /// the enemy's HP reaching 0.
        /// </summary>
        public Dynamite(ref Enemies theEnemy, ref SpriteHolder sprites, ref EventHolder events, ref List<Enemies> enemies,
            ref List<HitObjects> hitObjects, ref Player thePlayer, ref MyGameTime GTime, ref Controls contr)
        {
            Enemy = theEnemy;
            undrawable = true;
            minScale = 1;
            maxScale = 2;
            scale = minScale;
            Events = events;
            Johnny = thePlayer;
            theControls = contr;
            gameTime = GTime;
            Sprites = sprites;
            theEnemies = enemies;
            theObjects = hitObjects;
            Explosion = Sprites.Explosion;

            collision = false;
            isKickable = false;
            HP = 1;
            holdsItems = false;

            sprite = Sprites.dynamite;

            Explosion = Sprites.Explosion;

            spriteSheetScaleX = 1;
            spriteSheetScaleY = 1;

            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            position = Enemy.position;
            lastposition = position;
            FixedPosition = position;
            reflective = false;
            alive = true;

            origin = new Vector2(spriteWidth / 2, spriteHeight / 2);

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Depth = Enemy.Depth;

            objectRect.X = (int)(position.X);
            objectRect.Y = (int)(position.Y);
            objectRect.Width = (int)(spriteWidth * 0.75);
            objectRect.Height = (spriteHeight / 2);

            originalMovementTrack = Vector2.Zero;

            Hitbox.X = (int)position.X;
            Hitbox.Y = (int)position.Y + (int)(spriteHeight * 0.1);
            Hitbox.Width = spriteWidth;
            Hitbox.Height = (int)(spriteHeight * 0.7);

            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
            hasVelocity = true;
            explodable = true;
        }

        public Dynamite()
        {
        }

        public override void VelocityUpdate(Vector2 movementTrack, ref List<Enemies> Enemies, ref List<HitObjects> Hitobjects, ref Player Johnny)
        {
            if (hasDestination)
            {
                position += velocity;

                center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);

                // fixedDestination holds the throw's start point, since MoveToDest sets it to
                // center, so this measures the distance travelled. During the first half, scale
                // grows by 0.03 per call toward maxScale, and afterwards it shrinks back. Example:
                // StopDistance 200 grows the scale for the first 100 pixels; going from 1 to 2
                // takes 34 calls and ends near 2.02, because the check comes before the add.
                if (Vector2.Distance(fixedDestination + movementTrack, center) <= StopDistance / 2)
                {
                    if (scale < maxScale)
                    {
                        scale += 0.03f;
                    }
                    rotation += 0.1f;
                }
                else
                {
                    if (scale > minScale)
                    {
                        scale -= 0.03f;
                    }
                    rotation += 0.1f;
                }

                // Once the distance travelled reaches StopDistance, the throw ends and the object
                // stays where it is.
                if (Vector2.Distance(fixedDestination + movementTrack, center) >= StopDistance)
                {
                    hasDestination = false;
                    velocity = Vector2.Zero;
                }
            }
            // Update runs whether or not a throw is in progress, so the rectangles, depth and fuse
            // are refreshed on every call.
            Update(movementTrack);
        }

        /// <summary>
        /// Starts a throw toward jumpTarget, shifted by movementTrack, which VelocityUpdate ends
        /// after stopDistance pixels.
        /// </summary>
        public virtual void MoveToDest(Vector2 jumpTarget, int stopDistance, Vector2 movementTrack, float speed)
        {
            hasDestination = true;

            StopDistance = stopDistance;

            fixedDestination = center;

            jumpTarget -= movementTrack;

            adjacent = (float)Vector2.Distance(center, new Vector2(jumpTarget.X, objectRect.Center.Y));
            opposite = (float)Vector2.Distance(new Vector2(jumpTarget.X, objectRect.Center.Y), jumpTarget);

            // A float compares unequal to itself only when it is NaN, so this check and the later
            // one reject NaN legs and NaN velocity.
            if (adjacent != adjacent || opposite != opposite)
            {
                throw new System.ArgumentException("NaN");
            }

            // If both legs truncate to under one pixel, velocity stays zero and the divisions
            // below, which would be 0/0, are skipped.
            if (((int)adjacent == 0) && ((int)opposite == 0))
            {
                velocity = Vector2.Zero;
            }
            else
            {
                // Each component is its leg's share of adjacent + opposite, so the absolute
                // components add up to 1 before speed is applied; the branch picks the signs by
                // the target's quadrant around objectRect's center. Example: adjacent 30, opposite
                // 10, target up and right gives (0.75, -0.25), which speed 3 turns into (2.25,
                // -0.75) per call.
                if (jumpTarget.X > objectRect.Center.X && jumpTarget.Y < objectRect.Center.Y)
                    velocity = new Vector2(adjacent / (adjacent + opposite), -(opposite / (adjacent + opposite)));
                else if (jumpTarget.X >= objectRect.Center.X && jumpTarget.Y >= objectRect.Center.Y)
                    velocity = new Vector2(adjacent / (adjacent + opposite), (opposite / (adjacent + opposite)));
                else if (jumpTarget.X < objectRect.Center.X && jumpTarget.Y > objectRect.Center.Y)
                    velocity = new Vector2(-(adjacent / (adjacent + opposite)), (opposite / (adjacent + opposite)));
                else
                    velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));
            }

            if (velocity != velocity)
            {
                throw new System.ArgumentException("NaN");
            }
            velocity.X *= speed;
            velocity.Y *= speed;
        }

        public override void Update(Vector2 movementTrack)
        {
            if (alive)
            {
                if (Enemy == null)
                {
                    Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
                }
                else
                {
                    // An enemy-carried dynamite takes its depth and position from the enemy every
                    // frame.
                    Depth = Enemy.Depth; 
                    position = Enemy.position;
                }
            }
            else
                Depth = 0.99f; 
            lastposition = position;

            // Normal instances put objectRect on the lower half of the sprite and the hitbox 10%
            // down; undrawable or modded ones use the FboxMod and HboxMod offsets instead.
            if (!undrawable && !modded)
            {
                objectRect.X = (int)(position.X);
                objectRect.Y = (int)(position.Y) + (spriteHeight / 2);

                Hitbox.X = (int)position.X;
                Hitbox.Y = (int)position.Y + (int)(spriteHeight * 0.1);
            }
            else
            {
                objectRect.X = (int)(position.X) + FboxModX;
                objectRect.Y = (int)(position.Y) + FboxModY;

                Hitbox.X = (int)position.X + HboxModX;
                Hitbox.Y = (int)position.Y + HboxModY;
            }
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;

            if (alive)
            {
                // Only drawable instances check bullets; the enemy-carried constructor never
                // assigns FiredBullets, so this loop must stay behind the undrawable test.
                if (!undrawable)
                {
                    foreach (Bullet b in FiredBullets)
                    {
                        // Only Good bullets hurt it, and each hit consumes the bullet; HP landing
                        // exactly on 0 clears CountdownSet so the block below arms a fresh fuse.
                        if (HP > 0 && b.Good)
                        {
                            if (b.bulletRect.Intersects(Hitbox))
                            {
                                HP -= b.Damage;
                                b.alive = false;
                                if (HP == 0)
                                {
                                    CountdownSet = false;
                                }
                            }
                        }
                    }
                }
                // This check runs before the arming block, so a fuse armed in this call fires on a
                // later call at the earliest; when it fires, the explosion event and detection run
                // once and alive turns false.
                if (CountdownSet)
                {
                    if (gameTime.totalSeconds > CountdownTimer)
                    {
                        Events.EnemyShootsShotgun.Trigger(center, EnemyType.LongRange);
                            
                        velocity = Vector2.Zero;
                        ExplosionDetectionFunction();
                        spriteRect.X = spriteWidth + 1; 
                        alive = false;
                        ExpTimer = gameTime.totalSeconds + 0.5;
                    }
                }
                // Arms the 0.5 second fuse once and clears the player's hostage and plunger flags.
                // Example: a fatal hit at 10.0 s explodes on the first call after 10.5 s and sets
                // RemoveThis about 0.5 s after that.
                if (HP <= 0 || (Enemy != null && Enemy.HP == 0))
                {
                    if (!CountdownSet)
                    {
                        Johnny.hasHostage = false;
                        Johnny.hasPlunger = false;
                        velocity = Vector2.Zero;
                        CountdownSet = true;
                        CountdownTimer = gameTime.totalSeconds + 0.5;
                    }
                }
            }
            else
            {
                if (ExpTimer <= gameTime.totalSeconds)
                {
                    RemoveThis = true;
                }
            }
            // Only the free-standing constructor creates a health bar.
            if (healthBar != null)
            {
                healthBar.Update(position, gameTime.totalSeconds, Depth, HP);
            }
        }

        /// <summary>
        /// Draws through the base class at the unshifted position, without the arc lift or the
        /// shadow.
        /// </summary>
        public void BaseDraw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The origin is the sprite's middle, so position is moved to the center and then
            // raised by (scale - 1) * 30 pixels, which is 30 at scale 2; it is restored right
            // after the base draw.
            positionHolder = position;
            position.X = position.X + (spriteWidth / 2);
            position.Y = position.Y + (spriteHeight / 2);
            position.Y = position.Y - (((float)scale - 1) * 30);
            base.Draw(spriteBatch);
            position = positionHolder;
            if (!undrawable)
            {
                // The shadow widens with scale while its right edge stays put: an objectRect width
                // of 30 at scale 1.5 gives width 45, moved 15 pixels left, drawn faintly at alpha
                // 40 and Depth + 0.002.
                ShadowRect = objectRect;
                ShadowRect.Width = (int)(ShadowRect.Width * scale);
                ShadowRect.X = ShadowRect.X - (ShadowRect.Width - objectRect.Width);
                spriteBatch.Draw(Sprites.dropshadow, ShadowRect, null, new Color(255, 255, 255, 40), 0,
                Vector2.Zero, SpriteEffects.None, Depth + 0.002f);
            }
        }


    }
}
