/*
 * Moves a projectile along a fixed straight line, resolves its hits against scene objects, and
 * draws it either as a sprite with a faint shadow or, for dummy bullets, as a plain translucent
 * texture. The constructor turns the start-to-end offset into a velocity of length speed. Each
 * Update call advances the bullet by that velocity in sub-pixel and one-pixel steps, first along X
 * and then along Y, and tests hit objects only during the Y steps. A hit on a target lowers its HP
 * and ends the bullet, while crouchable or depth-flagged objects only lower the draw depth by 0.1
 * for that update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class NickTDSBullet : Bullet
    {
        private MySprite MyBulletSprite;
        /// <summary>
        /// Damage is truncated, so a dam of 2.9 becomes 2. The travel deadline is traveltimeConst
        /// after the given gameTime.
        /// </summary>
        public NickTDSBullet(Texture2D loadedTexture, Vector2 startPos, Vector2 endPos, bool isGood, float dam, Vector2 OMT, double gameTime, float scale, int speed)
            :base()
        {
            Elevation = 20;
            Good = isGood;
            start = startPos;
            end = endPos;
            position = startPos;
            sprite = loadedTexture;
            MyBulletSprite = new MySprite(loadedTexture, 1, 1, scale, new Rectangle(0, 0, 100, 100), new Rectangle(0, 0, 100, 100), new Rectangle(0, 0, 100, 100), 0.03);
            bulletRect = MyBulletSprite.HitBox(startPos);
            alive = true;
            dummy = false;
            fistbullet = false;
            originalMovementTrack = OMT;
            traveltime = gameTime + traveltimeConst;
            Damage = (int)dam;
            sightBullet = false;

            this.speed = speed;
            // adjacent is the horizontal distance and opposite the vertical distance from start to
            // end; hypoteneuse is the straight-line distance.
            adjacent = (float)Vector2.Distance(startPos, new Vector2(endPos.X, startPos.Y));
            hypoteneuse = (float)Vector2.Distance(startPos, endPos);
            opposite = (float)Vector2.Distance(new Vector2(endPos.X, startPos.Y), endPos);

            // Each branch picks the signs for one quadrant. The magnitudes are fractions of
            // adjacent + opposite and only fix the direction, because Normalize rescales them.
            // Example: start (0,0) and end (30,-40) give (30/70, -40/70), which normalizes to
            // (0.6, -0.8), and speed 5 makes the velocity (3, -4).
            if (endPos.X > startPos.X && endPos.Y < startPos.Y)
                velocity = new Vector2(adjacent / (adjacent + opposite), -(opposite / (adjacent + opposite)));
            else if (endPos.X >= startPos.X && endPos.Y >= startPos.Y)
                velocity = new Vector2(adjacent / (adjacent + opposite), opposite / (adjacent + opposite));
            else if (endPos.X < startPos.X && endPos.Y > startPos.Y)
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), opposite / (adjacent + opposite));
            else
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));
            velocity.Normalize();
            velocity *= speed;
        }

        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            bool collided = false;
            reflected = false;
            // The X move is split so that z = 0 adds the fractional part and each later pass adds
            // one pixel in the direction of travel, over floor(|velocity.X|) + 1 passes. Example:
            // velocity.X = -3.5 adds -0.5, then -1 three times, for -3.5 in total.
            for (int z = 0; z <= Math.Abs(velocity.X); z++)
            {
                lastposition = position;

                if (z != 0)
                {
                    // This branch runs only when |velocity.X| is at least 1, so the divisor is
                    // never zero.
                    position.X = position.X + (velocity.X / (Math.Abs(velocity.X)));
                }
                else
                {
                    position.X = position.X + (velocity.X - (int)(velocity.X));
                }

                // Only the rectangle's X is refreshed here; no objects are tested during the
                // horizontal steps.
                bulletRect.X = MyBulletSprite.HitBox(position).X;
                hasCollided = false;

            }

            // This uses the same stepping along Y, but each step is tested against hit objects,
            // and the steps have no effect once the bullet is dead.
            for (int z = 0; z <= Math.Abs(velocity.Y); z++)
            {
                if (alive)
                {
                    lastposition = position;

                    if (z != 0)
                    {
                        position.Y = position.Y + (velocity.Y / (Math.Abs(velocity.Y)));
                    }
                    else
                    {
                        position.Y = position.Y + (velocity.Y - (int)(velocity.Y));
                    }

                    bulletRect.Y = MyBulletSprite.HitBox(position).Y;

                    foreach (HitObjects i in Hitobjects)
                    {
                        // Reflective objects, non-colliding objects and objects that ignore
                        // bullets are skipped entirely.
                        if (alive && !i.reflective && i.collision && !i.ignoreBullets)
                        {
                            if (bulletRect.Intersects(i.objectRect))
                            {
                                // A live, damageable target takes the full Damage and ends the
                                // bullet. The hit animation plays only for positive damage on
                                // objects that have a sprite sheet.
                                if (alive && !i.invincible && i.alive)
                                {
                                    i.HP = i.HP - Damage;
                                    if (i.SpriteSheet != null && Damage > 0)
                                    {
                                        i.HitAnimate();
                                    }
                                    alive = false;
                                    break;
                                }
                                else if (alive && i.invincible)
                                {
                                    // Invincible targets absorb the bullet without losing HP.
                                    alive = false;
                                    break;
                                }
                                else if (alive && i.UsedAsCover && !Good)
                                {
                                    // This branch is reached only for targets that are neither
                                    // alive nor invincible. If such an object is used as cover, it
                                    // still stops bullets that are not Good.
                                    alive = false;
                                    break;
                                }
                                else if (i.Crouchable || i.bulletDepthflag)
                                {
                                    // Crouchable or depth-flagged objects do not stop the bullet;
                                    // they only mark the depth to be lowered below.
                                    DepthChange = true;
                                }
                            }

                        }

                    }
                    center = position;
                }
            }

            if (!sightBullet)
            {

                if (DepthChange)
                {
                    // Depth is sampled at position.Y plus half the texture height (integer
                    // division). It is lowered by 0.1 when the bullet overlapped a crouchable or
                    // depth-flagged object, and the flag is cleared so the next update starts from
                    // the plain depth.
                    Depth = Events.FindDepth(position.Y + (sprite.Height / 2)) - 0.1f;

                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + (sprite.Height / 2));
                }
            }

            if (dummy)
                Depth = 1.000f;
            lastposition = position;
            // collided is not set anywhere in this method, so Update returns false; hits show up
            // through alive and the target's HP.
            return collided;
        }
        public override void Draw(SpriteBatch spriteBatch, ref SpriteHolder Sprites, ref EventHolder Events)
        {
            if (undrawable == false)
            {
                // On the first draw with no cached event holder, the given holder is stored and
                // the depth is set 0.001 above the value sampled at the bullet's vertical center.
                if (this.Events == null)
                {
                    this.Events = Events;
                    Depth = Events.FindDepth(position.Y + (sprite.Height / 2)) + 0.001f;
                }
                if (dummy)
                    Depth = 300.001f / 1000.0f;

                if (!dummy)
                {
                    // The sprite is held on frame (1, 1) with animation stopped. A drop shadow at
                    // alpha 40 is then drawn over the hit rectangle at the same depth.
                    MyBulletSprite.SetDefaultImage(1, 1);
                    MyBulletSprite.StopAnimation();
                    MyBulletSprite.Draw(position, Depth, 0.0f, Vector2.Zero, spriteBatch, 0);
                    spriteBatch.Draw(Sprites.dropshadow, bulletRect, null, new Color(255, 255, 255, 40), 0, new Vector2(0, 0), SpriteEffects.None, Depth);

                }
                else
                    spriteBatch.Draw(sprite, position, null, new Color(255, 255, 255, (int)Alpha), 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, Depth);
            }



        }
    }
}
