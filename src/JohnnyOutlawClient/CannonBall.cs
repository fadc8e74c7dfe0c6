/*
 * Moves a cannon-fired projectile toward a target point and resolves its hits one pixel at a time.
 * The constructor derives a velocity of length 6 from the start and end points. Update steps the
 * ball along X, checking only reflective objects, then along Y, checking the background, ordinary
 * objects and reflective ones. A hit on a live object other than the firing cannon records an
 * explosion. Update stores the frame's game time and the explosion's screen position, and Draw
 * reads both to decide whether to paint the explosion, so Draw relies on Update having run first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace JohnnyOutlaw
{
    /// <summary>
    /// A Bullet drawn as a raised sprite over a ground shadow, which shows an explosion sprite for
    /// a short time after striking an object.
    /// </summary>
    class CannonBall : Bullet
    {
        Texture2D ExplosionSprite;
        /// <summary>
        /// Length of the explosion display, in the same units as the gameTime passed to Update.
        /// </summary>
        double explosionTime = .4;
        /// <summary>
        /// Game time until which the explosion stays visible; it stays zero until a hit sets it.
        /// </summary>
        double explosionTimer;
        /// <summary>
        /// Hit point in world coordinates. The scroll offset movementTrack is subtracted when it is
        /// stored and added back on each Update, so the explosion stays at the hit spot while the
        /// view scrolls.
        /// </summary>
        Vector2 explosionPos;
        /// <summary>
        /// Game time of the latest Update; Draw has no time argument, so it compares explosionTimer
        /// against this.
        /// </summary>
        double lastGTime;

        /// <summary>
        /// Object that fired the ball; the Y pass skips it, so the ball cannot destroy its own
        /// cannon.
        /// </summary>
        HitObjects Cannon;

        public CannonBall(SpriteHolder sprites, Vector2 startPos, Vector2 endPos, bool isGood, int dam, Vector2 OMT, double gameTime,
            HitObjects theCannon)
        {
            Cannon = theCannon;

            // Pixels the ball sprite is drawn above its collision rectangle in Draw; the shadow
            // stays at the rectangle.
            Elevation = 20;

            Good = isGood;
            start = startPos;
            end = endPos;
            position = startPos;

            sprite = sprites.cannonball;

            ExplosionSprite = sprites.Explosion;
            

            // The collision rectangle is centred on the start point, using integer halves of the
            // sprite size.
            bulletRect.X = (int)(startPos.X - sprite.Width / 2);
            bulletRect.Y = (int)(startPos.Y - sprite.Height / 2);
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;

            alive = true;
            dummy = false;
            fistbullet = false;
            originalMovementTrack = OMT;

            // Absolute game time after which Update kills the ball, unless it is a pong or
            // non-damaging bullet.
            traveltime = gameTime + traveltimeConst;

            Damage = dam;

            sightBullet = false;

            speed = 6;

            // adjacent is the horizontal gap and opposite the vertical gap between start and end.
            // Each velocity component is its gap over their sum, signed by quadrant, so
            // normalising gives the start-to-end direction. Example: start (0,0) and end (30,-40)
            // go up right with (30/70, -40/70), which normalises to (0.6,-0.8) and scales to
            // (3.6,-4.8).
            adjacent = (float)Vector2.Distance(startPos, new Vector2(endPos.X, startPos.Y));
            hypoteneuse = (float)Vector2.Distance(startPos, endPos);
            opposite = (float)Vector2.Distance(new Vector2(endPos.X, startPos.Y), endPos);

            // A target level with or below the start at equal X falls into the down-right branch,
            // and one straight above falls to up-left, where the zero horizontal share leaves X at
            // zero.
            if (endPos.X > startPos.X && endPos.Y < startPos.Y)
            { //go up right.
                velocity = new Vector2((adjacent) / (adjacent + opposite), -(opposite) / (adjacent + opposite));
            }
            else if (endPos.X >= startPos.X && endPos.Y >= startPos.Y)
            { //go down right.
                velocity = new Vector2((adjacent) / (adjacent + opposite), (opposite) / (adjacent + opposite));
            }
            else if (endPos.X < startPos.X && endPos.Y > startPos.Y)
            { //go down left.
                velocity = new Vector2(-((adjacent) / (adjacent + opposite)), (opposite) / (adjacent + opposite));
            }
            else
            { //go up left.
                velocity = new Vector2(-((adjacent) / (adjacent + opposite)), -(opposite) / (adjacent + opposite));
            }
            // Normalising discards the sum-based scale, so the ball moves speed units per Update
            // whatever the distance to the target.
            velocity.Normalize();
            velocity *= speed;
        }

        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events,
            ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            bool retval = false;

            // Expiry only clears alive; the X pass below still runs, while the Y pass does nothing
            // for a dead ball.
            if (gameTime >= traveltime && !pongbullet && !nonDamage)
            {
                alive = false;
            }

            // reflected is shared by both axis passes, so at most one bounce flip is applied per
            // Update.
            reflected = false;


            // Movement is split into one-pixel steps: step 0 adds the fractional part and each
            // later step adds the sign. So vx = 3.6 runs steps 0 to 3, adding 0.6+1+1+1, and vx =
            // -3.6 adds -0.6 and then -1 three times. Checking after every step keeps the ball
            // from skipping over thin objects.
            for (int i = 0; i <= Math.Abs(velocity.X); i++)
            {
                lastposition = position;

                if (i != 0)
                {
                    position.X += velocity.X / Math.Abs(velocity.X);
                }
                else
                {
                    position.X += (velocity.X) - ((int)velocity.X);
                }

                bulletRect.X = (int)position.X - bulletRect.Width / 2;

                hasCollided = false;

                // Only reflective objects are tested on the X pass; ordinary hits and the
                // background are handled in the Y pass.
                if (!unreflectable)
                {
                    foreach (HitObjects hitobject in Hitobjects)
                    {
                        HitObjects hob = hitobject;
                        {
                            if (hob.reflective == true)
                            {
                                if (bulletRect.Intersects(hob.objectRect))
                                {
                                    if (!reflected && !hasCollided)
                                    {
                                        Events.MetalHit = true;
                                        reflected = true;
                                        hasCollided = true;
                                        // The loop count uses the unchanged magnitude, so the
                                        // remaining steps of this pass move in the new direction.
                                        velocity.X = -velocity.X;

                                        // Objects with reflectChangeType also switch the ball's
                                        // side through Good and let ChangeVelocity redirect it.
                                        if (hob.reflectChangeType)
                                        {
                                            Good = !Good;
                                            ChangeVelocity(hob);
                                        }
                                    }

                                    // The ball is pushed back to the previous step on every
                                    // overlapping step, even once the flip is spent, so it does
                                    // not sit inside the reflector.
                                    position.X = lastposition.X;
                                    bulletRect.X = (int)lastposition.X - bulletRect.Width / 2;

                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Same one-pixel stepping as the X pass, skipped once the ball is dead.
            for (int i = 0; i <= Math.Abs(velocity.Y); i++)
            {
                if (alive)
                {

                    lastposition = position;

                    if (i != 0)
                    {
                        position.Y += velocity.Y / Math.Abs(velocity.Y);
                    }
                    else
                    {
                        position.Y += (velocity.Y) - ((int)velocity.Y);
                    }

                    bulletRect.Y = (int)position.Y - bulletRect.Height / 2;

                    // After a background hit, the ordinary-object checks below require alive, so
                    // only reflective objects still react during this step.
                    if (theBackground.IntersectsBG(bulletRect, movementTrack, false))
                    {
                        alive = false;
                    }

                    foreach (HitObjects hitobject in Hitobjects)
                    {
                        HitObjects hob = hitobject;
                        if (alive && !hob.reflective && hob.collision && !hob.ignoreBullets)
                        {
                            if (bulletRect.Intersects(hob.objectRect))
                            {
                                // A live object other than the firing cannon is flagged for
                                // removal, and the explosion is timed and placed at the rectangle
                                // centre in world coordinates.
                                if (alive && hob.alive && hob != Cannon)
                                {
                                    explosionTimer = gameTime + explosionTime;
                                    explosionPos = new Vector2(bulletRect.Center.X - movementTrack.X, bulletRect.Center.Y - movementTrack.Y);
                                    hob.RemoveThis = true;
                            
                                    break;
                                }

                                // Reached only when the overlapped object is dead or is the
                                // cannon; crouchable or depth-flagged objects then shift the
                                // ball's draw depth for this Update.
                                if (hob.Crouchable || hob.bulletDepthflag)
                                {
                                    DepthChange = true;
                                }
                            }
                        }
                        else if (hob.reflective && !unreflectable)
                        {
                            if (bulletRect.Intersects(hob.objectRect))
                            {
                                if (!reflected && !hasCollided)
                                {
                                    // Unlike the X pass, a side-switching reflector here flips
                                    // Good without calling ChangeVelocity.
                                    if (hob.reflectChangeType)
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
                    if (sprite != null)
                    {
                        center = position;
                    }
                }
            }

            // A bounce gives the ball a new lifetime through Reset with 60% of traveltimeConst.
            if (reflected)
            {
                timesreflectedcounter++;

                if (pongbullet)
                {
                    // Pong bullets gain one speed on every fifth bounce until speed reaches 10;
                    // renormalising changes only the velocity's length.
                    if (timesreflectedcounter % 5 == 0 && speed < 10)
                    {
                        speed++;
                        velocity.Normalize();
                        velocity *= speed;
                    }
                }
                hasReflected = true;
                Reset(.6 * traveltimeConst);
            }

            if (!sightBullet)
            {
                // Depth comes from the Y of the ball's bottom edge through FindDepth; the .1
                // DepthChange offset is cleared here, so it lasts one Update.
                if (DepthChange)
                {
                    Depth = Events.FindDepth(position.Y + sprite.Height / 2) - .1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + sprite.Height / 2);
                }
            }

            if (dummy)
            {
                // Dummy balls get a fixed depth just above zero that overrides the computed one.
                Depth = 0f + .0000001f;
            }

            lastposition = position;

            lastGTime = gameTime;

            // Converts the stored world-space hit point to screen space with this frame's scroll
            // offset, for Draw.
            ExplosionDrawPos = explosionPos + movementTrack;

            return retval;
        }

        Vector2 ExplosionDrawPos;

        public override void Draw(SpriteBatch spriteBatch, ref SpriteHolder Sprites, ref EventHolder Events)
        {
            if (!undrawable)
            {
                // Events is cached on the first Draw, and an initial depth is set from it with a
                // .001 offset.
                if (this.Events == null)
                {
                    this.Events = Events;
                    Depth = Events.FindDepth(position.Y + sprite.Height / 2) + .001f;
                }

                if (dummy)
                {
                    Depth = 0f + .000001f;
                }

                // The explosion shows while the last Update's time is before explosionTimer, that
                // is for explosionTime after the hit, centred by subtracting half the sprite size.
                if (explosionTimer > lastGTime)
                {
                    ExplosionDrawPos = new Vector2(ExplosionDrawPos.X - ExplosionSprite.Width / 2,
                                                         ExplosionDrawPos.Y - ExplosionSprite.Height / 2);
                    float dep = Events.FindDepth(ExplosionDrawPos.Y + ExplosionSprite.Height / 2) + .001f;
                    spriteBatch.Draw(ExplosionSprite, ExplosionDrawPos, null, new Color(255, 255, 255, (int)Alpha), 0f,
                        Vector2.Zero, 1f, SpriteEffects.None, dep);
                }

                if (!dummy)
                {
                    // The ball is drawn Elevation pixels above its rectangle, with a faint shadow
                    // (alpha 40) on the rectangle itself.
                    spriteBatch.Draw(sprite, new Vector2(bulletRect.X, bulletRect.Y - Elevation), null, new Color(255, 255, 255, (int)Alpha), 0f,
                        Vector2.Zero, 1f, SpriteEffects.None, Depth);
                    spriteBatch.Draw(Sprites.dropshadow, bulletRect, null, new Color(255, 255, 255, 40), 0f,
                        Vector2.Zero, SpriteEffects.None, Depth);
                }
                else
                {
                    // Dummy balls draw at the raw position, with no elevation and no shadow.
                    spriteBatch.Draw(sprite, position, null, new Color(255, 255, 255, (int)Alpha), 0f, Vector2.Zero, 1f, SpriteEffects.None, Depth);
                }
            }
        }
    }
}
