/*
 * Moves a thrown lasso end out from Johnny along a fixed angle and back again. The constructors
 * place it minDistance out from Johnny's center at that angle. Each Update grows or shrinks the
 * distance by speed, recomputes the target from Johnny's current center, and steps the bullet
 * there one unit at a time, testing walls and hit objects on the way. Passing maxDistance reverses
 * speed, and coming back inside minDistance kills it and tells the lasso the throw is over. An
 * outward hit hands the lasso a new ThrowBullet already on its return trip; a hit while returning
 * or holding a hostage ends this one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

// this is the subclass for the bullet jonny throws

namespace JohnnyOutlaw
{
    class ThrowBullet : LassoBullet
    {
        /// <summary>
        /// Kept only so it can be passed to the replacement bullet built on a collision.
        /// </summary>
        public Controls theControls;
       
        /// <summary>
        /// Sizes the hitbox from the lasso sprite and centers it on the start point. The offset
        /// (-distance, 0) is rotated by the angle, so at 0 degrees the start lies to Johnny's left.
        /// At 90 degrees it works out to (0, -distance), straight above him.
        /// </summary>
        public ThrowBullet(Texture2D loadedTexture, Texture2D segmentTexture, Player Johnny, Controls theControls, float direction, float maxDistance, float minDistance, float speed, Lasso lasso)
        {
            this.theControls = theControls;
            isThrow = true;
            Good = true;
            sprite = loadedTexture;
            this.maxDistance = maxDistance;
            this.minDistance = minDistance;
            this.speed = speed;
            this.Johnny = Johnny;
            this.lasso = lasso;
            this.direction = direction;
            alive = true;
            dummy = false;
            fistbullet = false;
            Damage = 0;
            sightBullet = false;
            totaltravel = 0;
            // Stays true until the end of the first Update, which therefore skips the range checks
            // and all wall and object collisions.
            thisShouldNotBeNecessary = true;
            hasHostage = false;
            isLasso = true;
            returnTrip = false;
            distanceFromCenter = minDistance;

            theta = (MathHelper.ToRadians(direction));
            center = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;

            bulletRect.X = (int)(center.X - sprite.Width / 2);
            bulletRect.Y = (int)(center.Y - sprite.Height / 2);
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;
            this.segmentTexture = segmentTexture;

        }
        /// <summary>
        /// Same as the first constructor, except the hitbox takes the caught enemy's collision size
        /// instead of the sprite's.
        /// </summary>
        public ThrowBullet(Texture2D loadedTexture, Texture2D segmentTexture, Player Johnny, Controls theControls, float direction, float maxDistance, float minDistance, float speed, Lasso lasso, Enemies enemy)
        {
            this.theControls = theControls;
            isThrow = true;
            Good = true;
            sprite = loadedTexture;
            this.maxDistance = maxDistance;
            this.minDistance = minDistance;
            this.speed = speed;
            this.Johnny = Johnny;
            this.lasso = lasso;
            this.direction = direction;
            alive = true;
            dummy = false;
            fistbullet = false;
            Damage = 0;
            sightBullet = false;
            totaltravel = 0;
            thisShouldNotBeNecessary = true;
            hasHostage = false;
            isLasso = true;
            returnTrip = false;
            distanceFromCenter = minDistance;

            theta = (MathHelper.ToRadians(direction));
            center = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;

            bulletRect.X = (int)(center.X - enemy.CollisionRect.Width / 2);
            bulletRect.Y = (int)(center.Y - enemy.CollisionRect.Height / 2);
            bulletRect.Width = enemy.CollisionRect.Width;
            bulletRect.Height = enemy.CollisionRect.Height;
            this.segmentTexture = segmentTexture;

        }
        public override void SpecialHit(Enemies enemy)
        {
            lasso.CatchEnemyWithAStraightThrow(enemy, this);
        }

        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            bool HitWall = false;

            // Range checks start from the second Update.
            if (!thisShouldNotBeNecessary)
            {
                if (!returnTrip)
                {
                    // With speed 8 and maxDistance 200, the distance grows by 8 each frame. Once
                    // the bullet is more than 200 from Johnny, speed becomes -8 and the lasso
                    // pulls back. The check reads center from the previous frame.
                    if (Vector2.Distance(center, Johnny.center) > maxDistance)
                    {
                        returnTrip = true;
                        speed = -speed;
                    }
                }
                else
                {
                    if (Vector2.Distance(center, Johnny.center) < minDistance) 
                    {
                        // Back inside minDistance ends the throw; the lasso is told through
                        // AfterThrow.
                        alive = false;
                        lasso.AfterThrow();
                    }
                }
            }
            distanceFromCenter += speed;

            // The target is rebuilt from Johnny's current center each frame, so the throw follows
            // him as he moves.
            nextposition = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;

            // Velocity is the whole gap to the target, which the loops below cover in unit steps.
            velocity.X = nextposition.X - position.X;
            velocity.Y = nextposition.Y - position.Y;

            // Lasso segments are only repositioned while this bullet is alive.
            if(alive)lasso.UpdatePositions(nextposition, this);

            reflected = false;
            // Covers velocity.X as one fractional step and then unit steps. For 3.5, pass 0 moves
            // 0.5 and passes 1 to 3 move 1 each, a total of 3.5. For 0, only pass 0 runs and moves
            // nothing, so the division by zero is never reached.
            for (int i = 0; i <= Math.Abs(velocity.X); i++)//This loop moves it over single units.
            {
                lastposition = position;

                if (i != 0)
                {
                    position.X += velocity.X / Math.Abs(velocity.X);

                }
                else
                {
                    position.X += (velocity.X - (int)(velocity.X));
                }

                // Keeps the hitbox centered on position after each horizontal step.
                bulletRect.X = (int)position.X - bulletRect.Width / 2;

                hasCollided = false;
                foreach (HitObjects temp in Hitobjects)
                {
                    HitObjects HitObject = temp;
                    // Only solid, live objects that don't ignore bullets stop it horizontally; the
                    // first frame never collides.
                    if (bulletRect.Intersects(HitObject.Hitbox) && !thisShouldNotBeNecessary && HitObject.collision && !HitObject.ignoreBullets && HitObject.alive)
                    {
                        // When carrying a hostage, the lasso is told about the horizontal hit.
                        if(hasHostage && alive) lasso.CollisionWallX();

                        if(!returnTrip && !hasHostage)
                        {
                            // The replacement reverses speed and steps the distance back by one
                            // speed, undoing this frame's advance: 120 at speed 8 becomes 112 at
                            // -8. It starts with returnTrip set, so it never turns around again.
                            // Its first-frame flag also skips collisions on its next update.
                            ThrowBullet Tbullet = new ThrowBullet(sprite, segmentTexture, Johnny, theControls, direction, maxDistance, minDistance, -speed, lasso);
                            Tbullet.returnTrip = true;
                            Tbullet.distanceFromCenter = distanceFromCenter - speed;
                            lasso.changeBullet(Tbullet);
                        }
                        else
                            alive = false;
                        // Only the first object hit per step is handled.
                        break;
                    }
                }
                // The background test runs on every step, separately from the object test.
                if (theBackground.IntersectsBG(bulletRect, movementTrack, false) && !thisShouldNotBeNecessary)
                {
                    if(alive) lasso.CollisionWallX();

                    if (!returnTrip && !hasHostage)
                    {
                        ThrowBullet Tbullet = new ThrowBullet(sprite, segmentTexture, Johnny, theControls, direction, maxDistance, minDistance, -speed, lasso);
                        Tbullet.returnTrip = true;
                        Tbullet.distanceFromCenter = distanceFromCenter - speed;
                        lasso.changeBullet(Tbullet);
                    }
                    else
                        alive = false;
                }
            }//End XMovement.

            // Vertical movement only happens while alive, so a bullet killed in the horizontal
            // pass stays where it is.
            for (int i = 0; i <= Math.Abs(velocity.Y); i++)//This loop moves it up and down.
            {
                if (alive)
                {
                    lastposition = position;

                    if (i != 0)
                    {
                        position.Y += velocity.Y / Math.Abs(velocity.Y);//Move one step at a time. This loop runs for each step.
                    }
                    else
                    {
                        position.Y += (velocity.Y - (int)(velocity.Y));//Move the remaining bit.
                    }

                    bulletRect.Y = (int)position.Y - bulletRect.Height / 2;//Update the hitbox.
                    // Map tiles are tested before objects in the vertical pass.
                    if (theBackground.IntersectsBG(bulletRect, movementTrack, false) && !thisShouldNotBeNecessary)
                    {
                        if(alive) lasso.CollisionWallY();

                        if(!returnTrip && !hasHostage)
                        {
                            ThrowBullet Tbullet = new ThrowBullet(sprite, segmentTexture, Johnny, theControls, direction, maxDistance, minDistance, -speed, lasso);
                            Tbullet.returnTrip = true;
                            Tbullet.distanceFromCenter = distanceFromCenter - speed;
                            lasso.changeBullet(Tbullet);
                        }
                        else
                            alive = false;

                    }
                    foreach (HitObjects temp in Hitobjects) //Hit objects
                    {

                        HitObjects HitObject = temp;
                        // The vertical pass skips reflective objects entirely, which the
                        // horizontal pass does not.
                        if ((!HitObject.reflective) && HitObject.collision && !HitObject.ignoreBullets && alive)

                        {
                            if (bulletRect.Intersects(HitObject.Hitbox))
                            {
                                // A live, non-invincible object, an invincible one whether or not
                                // it is alive, and cover against non-Good bullets each end the
                                // step the same way as a wall hit.
                                if (alive && !HitObject.invincible && HitObject.alive && !thisShouldNotBeNecessary && HitObject.collision && !HitObject.ignoreBullets)
                                {
                                    if(hasHostage && alive) lasso.CollisionWallY();

                                    if (!returnTrip && !hasHostage)
                                    {

                                        ThrowBullet Tbullet = new ThrowBullet(sprite, segmentTexture, Johnny, theControls, direction, maxDistance, minDistance, -speed, lasso);
                                        Tbullet.returnTrip = true;
                                        Tbullet.distanceFromCenter = distanceFromCenter - speed;
                                        lasso.changeBullet(Tbullet);
                                    }
                                    else
                                        alive = false;
                                    break;
                                }
                                else if (alive && HitObject.invincible && !thisShouldNotBeNecessary && HitObject.collision && !HitObject.ignoreBullets)
                                {
                                    if(hasHostage && alive) lasso.CollisionWallY();

                                    if (!returnTrip && !hasHostage)
                                    {

                                        ThrowBullet Tbullet = new ThrowBullet(sprite, segmentTexture, Johnny, theControls, direction, maxDistance, minDistance, -speed, lasso);
                                        Tbullet.returnTrip = true;
                                        Tbullet.distanceFromCenter = distanceFromCenter - speed;
                                        lasso.changeBullet(Tbullet);
                                    }
                                    else
                                        alive = false;
                                    break;
                                }
                                else if (alive && HitObject.UsedAsCover && !Good && !thisShouldNotBeNecessary && HitObject.collision && !HitObject.ignoreBullets)
                                {
                                    if(hasHostage && alive) lasso.CollisionWallY();

                                    if (!returnTrip && !hasHostage)
                                    {

                                        ThrowBullet Tbullet = new ThrowBullet(sprite, segmentTexture, Johnny, theControls, direction, maxDistance, minDistance, -speed, lasso);
                                        Tbullet.returnTrip = true;
                                        Tbullet.distanceFromCenter = distanceFromCenter - speed;
                                        lasso.changeBullet(Tbullet);
                                    }
                                    else
                                        alive = false;
                                    break;
                                }

                                // Crousing past crouchable or depth-flagged objects marks the
                                // depth for lowering below.
                                if (HitObject.Crouchable || HitObject.bulletDepthflag)
                                {
                                    DepthChange = true;
                                }
                            }
                        }
                    }

                    // center follows position, which is what the range checks read on the next
                    // frame.
                    center = position;
                }
            }//End YMovement.
            if (!sightBullet)
            {
                // Depth comes from the bottom edge of the hitbox. It is lowered by 0.1 after
                // crossing a crouchable or flagged object, and otherwise raised by 0.001.
                if (DepthChange)
                {
                    Depth = Events.FindDepth(position.Y + bulletRect.Height / 2) - .1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + bulletRect.Height / 2) + .001f;
                }

            }
            lastposition = position;


            // Clearing the flag only here keeps the first Update free of range and collision
            // checks.
            thisShouldNotBeNecessary = false;
            return HitWall;
        }
        public override void Draw(SpriteBatch spriteBatch, ref SpriteHolder sprites, ref EventHolder Events)
        {
            base.Draw(spriteBatch, ref sprites, ref Events);
        }
    }
}
