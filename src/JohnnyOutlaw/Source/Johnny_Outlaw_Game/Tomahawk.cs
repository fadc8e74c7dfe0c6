/*
 * A thrown tomahawk projectile built on Bullet. The constructor aims a velocity of length 5 from
 * the start point toward the end point. Update moves the tomahawk one pixel at a time, testing the
 * background, hit objects, reflective surfaces and opposing bullets. Draw shows a spinning sprite
 * raised above a drop shadow; after death it plays a pop animation, then sets RemoveThis. The
 * shared EventHolder supplies depth and receives the MetalHit flag. CompareTo orders by life state
 * only: an ascending sort places dead tomahawks ahead of living ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class Tomahawk : Bullet, IComparable<Tomahawk>
    {
        private int HP;
        private float rotation;
        /// <summary>
        /// Update has a parameter with the same name that hides this field, so the collision checks
        /// use whatever list is passed in each frame.
        /// </summary>
        private List<Bullet> FiredBullets;
        /// <summary>
        /// Until gameTime passes this value, set to throw time + 0.25, Update skips checks against
        /// other bullets.
        /// </summary>
        private double timeTilShootable;

        /// <summary>
        /// When true, a good bullet that hits a hostile tomahawk is destroyed and the tomahawk
        /// flies on unchanged. When false, the tomahawk is sent back.
        /// </summary>
        public bool absorbsBullets;

        //this compare to function is used so that the tomahawks that are alive
        // are gone through before the dead ones are removed from the list
        public int CompareTo(Tomahawk other)
        {
            // Two tomahawks with the same alive state compare equal. An alive one is greater than
            // a dead one, which is what makes the ascending order put dead ones first.
            if ((alive && other.alive) || (!alive && !other.alive))
            {
                return 0;
            }
            else if (alive && !other.alive)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        public Tomahawk(int health, Texture2D loadedTexture, Vector2 startPos,
            Vector2 endPos, bool isGood, bool HitsEnemies, int dam, Vector2 OMT, double gameTime,
            ref List<Bullet> theBullets)
        {
            Type = BulletType.Tomawhawk;
            Elevation = 20;
            HP = health;
            FiredBullets = theBullets;
            // The same gameTime is used for the bullet-immunity window here and for the travel
            // limit below.
            timeTilShootable = gameTime + 0.25;
            Good = isGood;
            hitsEnemies = HitsEnemies;

            start = startPos;
            end = endPos;
            position = startPos;
            sprite = loadedTexture;
            // The hit rectangle is centred on the start point and sized to the texture.
            bulletRect.X = (int)(startPos.X - sprite.Width / 2);
            bulletRect.Y = (int)(startPos.Y - sprite.Height / 2);
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;
            alive = true;
            dummy = false;
            fistbullet = false;
            originalMovementTrack = OMT;
            // Once gameTime reaches this value, Update marks the tomahawk dead unless pongbullet
            // is set.
            traveltime = gameTime + traveltimeConst;
            Damage = dam;
            sightBullet = false;
            speed = 5f;
            //set angle and path for bullet to follow
            adjacent = (float)Vector2.Distance(startPos, new Vector2(endPos.X, startPos.Y));
            hypoteneuse = (float)Vector2.Distance(startPos, endPos);
            opposite = (float)Vector2.Distance(new Vector2(endPos.X, startPos.Y), endPos);

            if (endPos.X > startPos.X && endPos.Y < startPos.Y)
                velocity = new Vector2((adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));

            else if (endPos.X >= startPos.X && endPos.Y >= startPos.Y)
                velocity = new Vector2((adjacent / (adjacent + opposite)), (opposite / (adjacent + opposite)));

            else if (endPos.X < startPos.X && endPos.Y > startPos.Y)
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), (opposite / (adjacent + opposite)));

            else
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));
            velocity.Normalize();
            velocity *= speed;
            // This is true only when a component is NaN. When start equals end, every component is
            // 0/0, so the velocity is set to zero.
            if (velocity != velocity)
            {
                velocity = Vector2.Zero;
            }
        }

        //Updates the tomahawk to a new position if it has not hit something. The tomahawk spins while it flies
        // at an elevation to simulate a throw.
        public override bool Update(Vector2 movementTrack,
            ref List<HitObjects> Hitobjects, double gameTime,
            ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            bool AnimationFinish = false;
            storeGameTime = gameTime;
            // Expiry only clears alive. Draw then takes over and plays the pop.
            if (gameTime >= traveltime && !pongbullet)
            {
                alive = false;
            }

            // Cleared each frame, so at most one reflection can happen per frame.
            reflected = false;
            if (!noRotate)
            {
                // The spin grows by 0.1 radians per Update and is used as the rotation in Draw.
                rotation += 0.1f;
            }

            // Step 0 moves the fractional part and each later step moves one pixel. For vx = 2.5,
            // the loop runs i = 0, 1, 2 and moves 0.5 + 1 + 1. When vx = 0 only step 0 runs, so
            // the division by |vx| is never reached. The horizontal steps only move the rectangle;
            // hit tests happen in the vertical loop, at the final X.
            for (int i = 0; i <= Math.Abs(velocity.X); i++)
            {
                lastposition = position;
                if (i != 0)
                {
                    position.X = position.X + velocity.X / Math.Abs(velocity.X);
                }
                else
                {
                    position.X = position.X + velocity.X - (int)(velocity.X);
                }
                bulletRect.X = (int)position.X - bulletRect.Width / 2;
                bulletRect.Y = (int)position.Y - bulletRect.Height / 2;
                // Cleared on each horizontal step, so a reflection from the previous frame does
                // not block one in this frame.
                hasCollided = false;
            }

            // Same stepping as for X. Once alive turns false, the remaining steps do nothing.
            for (int i = 0; i <= Math.Abs(velocity.Y); i++)
            {
                if (alive)
                {
                    lastposition = position;
                    if (i != 0)
                    {
                        position.Y = position.Y + velocity.Y / Math.Abs(velocity.Y);
                    }
                    else
                    {
                        position.Y = position.Y + velocity.Y - (int)(velocity.Y);
                    }
                    //change bullet rect relative to the position
                    bulletRect.X = (int)position.X - bulletRect.Width / 2;
                    bulletRect.Y = (int)position.Y - bulletRect.Height / 2;

                    if (theBackground.IntersectsBG(bulletRect, movementTrack, false))
                    {
                        alive = false;
                    }

                    foreach (HitObjects i2 in Hitobjects)
                    {
                        // Only solid, non-reflective objects that do not ignore bullets can stop
                        // the tomahawk here.
                        if (alive && !i2.reflective && i2.collision && !i2.ignoreBullets)
                        {
                            if (bulletRect.Intersects(i2.Hitbox))
                            {
                                // Living, vulnerable objects take damage; invincible ones stop it
                                // without damage; cover objects stop it only if it is not Good.
                                // Any of these ends the tomahawk and the object scan.
                                if (alive && !i2.invincible && i2.alive)
                                {
                                    i2.HP = i2.HP - Damage;
                                    // The hit animation plays only when the object has a sprite
                                    // and the damage is positive.
                                    if (i2.SpriteSheet != null && Damage > 0 )
                                    {
                                        i2.HitAnimate();
                                    }
                                    alive = false;
                                    break;
                                }
                                else if (alive && i2.invincible)
                                {
                                    alive = false;
                                    break;
                                }
                                else if (alive && i2.UsedAsCover && !Good)
                                {
                                    alive = false;
                                    break;
                                }

                                // When none of the cases above stopped it, crouchable objects or
                                // objects flagged for bullet depth lower its depth by 0.1 for this
                                // frame.
                                if (i2.Crouchable || i2.bulletDepthflag)
                                {
                                    DepthChange = true;
                                }
                            }
                        }

                        else if (i2.reflective && !unreflectable)
                        {
                            if (bulletRect.Intersects(i2.objectRect))
                            {
                                if (!reflected && !hasCollided)
                                {
                                    if (i2.reflectChangeType)
                                    {
                                        Good = !Good;
                                    }
                                    Events.MetalHit = true;
                                    velocity.Y = -velocity.Y;
                                    reflected = true;
                                    hasCollided = true;
                                }
                                position.Y = lastposition.Y;
                                bulletRect.Y = (int)lastposition.Y - bulletRect.Height / 2;
                                break;
                            }
                        }
                    }

                    if (gameTime > timeTilShootable)
                    {
                        foreach (Bullet i2 in FiredBullets)
                        {
                            if (i2 != this && i2.alive)
                            {
                                // Only a hostile tomahawk reacts to a good bullet. A good tomahawk
                                // passes through the player's bullets.
                                if (!Good && i2.Good)
                                {
                                    if (i2.bulletRect.Intersects(bulletRect))
                                    {
                                        if (absorbsBullets)
                                        {
                                            i2.alive = false;
                                        }
                                        else
                                        {
                                            // When sent back, the tomahawk reverses direction,
                                            // turns Good and grows from length 5 to length 6,
                                            // since it is divided by speed and multiplied by speed
                                            // + 1. It then calls Reset with 60% of
                                            // traveltimeConst, and the bullet that hit it dies.
                                            velocity = -velocity;
                                            Events.MetalHit = true;
                                            Good = true;
                                            velocity /= speed;
                                            velocity *= (speed + 1);
                                            Reset(0.6 * traveltimeConst);
                                            i2.alive = false;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (sprite != null)
                    {
                        // The centre follows the position only when a texture is loaded.
                        center = position;
                    }
                }
            }

            // Depth uses the point half a sprite below the position. DepthChange lowers it by 0.1
            // once, then clears.
            if (!sightBullet)
            {
                if (DepthChange)
                {
                    Depth = Events.FindDepth((float)(position.Y + sprite.Height / 2)) - 0.1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth((float)(position.Y + sprite.Height / 2));
                }
            }
            lastposition = position;
            return AnimationFinish;
        }

        //Draws the tomahawk if it is alive. If it is dead it plays a pop animation and draws that.
        public override void Draw(SpriteBatch spriteBatch, ref SpriteHolder sprites, ref EventHolder Events)
        {
            if (!undrawable)
            {
                // Runs every frame after death until the pop animation ends.
                if (!alive && !RemoveThis)
                {
                    if (PopSprite == null)
                    {
                        // A TimeDeath tomahawk uses the small 30×30 pop, starting at alpha 150 and
                        // fading to 0 over 0.7.
                        if (TimeDeath)
                        {
                            PopSprite = new MySprite(sprites.BulletPopSmall);
                            PopRect.Width = 30;
                            PopRect.Height = 30;
                            PopSprite.alpha = 150;
                            PopSprite.changeAlpha(0, 0.7, storeGameTime);
                        }
                        else
                            PopSprite = new MySprite(sprites.BulletPop);
                        PopSprite.Animate(0, false);
                    }
                    // The pop is drawn only when the inherited Sprite is null. Its placement uses
                    // the texture sprite, raised by Elevation to line up with where the tomahawk
                    // was drawn in the air.
                    if (Sprite == null)
                    {
                        PopRect.X = (int)(position.X + sprite.Width / 2 - PopRect.Width / 2);
                        PopRect.Y = (int)(position.Y + sprite.Height / 2 - PopRect.Height / 2 - Elevation);
                        PopSprite.Draw(PopRect, Depth, 0, Vector2.Zero, spriteBatch, storeGameTime);
                    }
                    // RemoveThis is set once the pop stops animating, whether or not it was drawn.
                    if (!PopSprite.isAnimating)
                    {
                        RemoveThis = true;
                    }
                }

                else if (alive)
                {
                    // The shadow is drawn on the ground rectangle at alpha 40. The blade is drawn
                    // Elevation (20) pixels higher and spun about its own centre, which makes it
                    // look thrown.
                    spriteBatch.Draw(sprites.dropshadow, bulletRect, null, new Color(255, 255, 255, 40), 0, Vector2.Zero, SpriteEffects.None, Depth);
                    spriteBatch.Draw(sprite, new Vector2(bulletRect.Center.X, bulletRect.Center.Y - Elevation), null,
                        Color.White, rotation, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, Depth);
                }
            }
        }
    }
}
