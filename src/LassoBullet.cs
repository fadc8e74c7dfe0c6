/*
 * Swings lasso and trick-shot aiming projectiles in a circle around the player and draws the rope
 * back to him. Each frame the angle theta advances, the radius grows or shrinks toward its limits,
 * and the tip is placed by rotating a leftward offset around Johnny.center. LassoBullet walks
 * toward that point one pixel at a time, so wall and object hits are found along the way and
 * reported to its parent Lasso. TrickshotAimer instead fires a throwaway bullet every frame to
 * find how far the aim line can reach, and fits its radius to that.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Ordering used for sorting: a live lasso compares greater than a dead one, and two lassos
    /// with the same alive state compare equal, so dead ones sort first.
    /// </summary>
    class LassoBullet : Bullet, IComparable<LassoBullet>
    {
        /// <summary>
        /// Set false by the first MovementTrackUpdate call, which is also the only time
        /// originalMovementTrack is recorded.
        /// </summary>
        private bool FirstFrame = true;
        /// <summary>
        /// When true, Draw shows the star texture instead of the normal tip sprite.
        /// </summary>
        public bool DisplayStar = false;
        public float rotationSpeed;
        public float rotationSpeedAccel;
        public float distanceFromCenter;
        public float distanceFromCenterAccel;
        public float distanceFromCenterStart;
        public float startPosDegrees;
        public float totaltravel;
        public Vector2 nextposition;
        public float theta;
        public Player Johnny;
        public Vector2 startlasso;
        /// <summary>
        /// True from construction until the end of the first Update. While it is true, collisions
        /// are ignored and Draw renders nothing.
        /// </summary>
        public bool thisShouldNotBeNecessary;
        /// <summary>
        /// Marks a lasso that is dragging a caught enemy. It changes what SpecialHit reports,
        /// whether object hits count as walls, and how the rope is drawn.
        /// </summary>
        public bool hasHostage;
        public float maxspeed;
        public float maxdistance;
        public Lasso parentLassoClass;

        public float maxDistance;
        public float minDistance;
        public float speed;
        public float direction;

        public Lasso lasso;
        public bool returnTrip;
        public Texture2D segmentTexture;
        public Texture2D star;

        /// <summary>
        /// Returns 0 when both have the same alive state, 1 when only this one is alive, and -1
        /// when only the other is alive.
        /// </summary>
        public int CompareTo(LassoBullet other)
        {
            if (alive && other.alive || !alive && !other.alive)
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

        /// <summary>
        /// Builds a new Vector2 from the X and Y components of the argument.
        /// </summary>
        public Vector2 CopyLocation(Vector2 original)
        {
            float Ob1 = original.X;
            float Ob2 = original.Y;

            return new Vector2(Ob1, Ob2);
        }

        /// <summary>
        /// TrickshotAimer relies on this empty constructor and sets every field itself.
        /// </summary>
        public LassoBullet()
        {
        }

        /// <summary>
        /// Builds a new, empty lasso tip and places it on its circle around Johnny.
        /// </summary>
        public LassoBullet(Texture2D loadedTexture, Texture2D segmentTexture, Player Johnny, Controls theControls, float rotationSpeedStart, float rotationAccel, float distanceFromCenterStart, float distanceFromCenterAccel, float startPosDegrees, float maxspeed, float maxdistance, Lasso parentLassoClass)
        {
            Good = true;
            this.distanceFromCenterStart = distanceFromCenterStart;
            distanceFromCenter = distanceFromCenterStart;
            this.distanceFromCenterAccel = distanceFromCenterAccel;
            rotationSpeed = rotationSpeedStart;
            rotationSpeedAccel = rotationAccel;
            this.startPosDegrees = startPosDegrees;
            this.Johnny = Johnny;
            sprite = loadedTexture;
            this.maxdistance = maxdistance;
            this.maxspeed = maxspeed;

            theta = MathHelper.ToRadians(startPosDegrees);


            bulletRect.X = (int)(center.X - (sprite.Width / 2));
            bulletRect.Y = (int)(center.Y - (sprite.Height / 2));

            // Only one turn is subtracted, so 400 degrees becomes 40 degrees, but 800 degrees
            // stays above a full turn.
            if (MathHelper.ToDegrees(theta) > 360)
                theta -= MathHelper.ToRadians(360);

            // The radius grows while it is under maxdistance with positive acceleration, and
            // shrinks while it is above distanceFromCenterStart with negative acceleration. This
            // step runs once here, so the tip starts one step out.
            if (distanceFromCenter < maxdistance && distanceFromCenterAccel > 0 || distanceFromCenterAccel < 0 && distanceFromCenter > distanceFromCenterStart)
                distanceFromCenter += distanceFromCenterAccel;


            // The offset (-d, 0) is rotated by theta and added to Johnny.center. For d = 50 and
            // theta = 90 degrees, the offset becomes (0, -50), which is above Johnny in screen
            // coordinates.
            position = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;

            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;

            // The hit rectangle is re-centred on the tip once center is known.
            center = position;

            bulletRect.X = (int)(center.X - (sprite.Width / 2));
            bulletRect.Y = (int)(center.Y - (sprite.Height / 2));

            alive = true;
            dummy = false;
            fistbullet = false;
            Damage = 0;
            sightBullet = false;
            totaltravel = 0;
            // Collisions and drawing stay off until the first Update has moved the tip.
            thisShouldNotBeNecessary = true;
            hasHostage = false;
            this.parentLassoClass = parentLassoClass;
            isLasso = true;

            this.segmentTexture = segmentTexture;

            // lastposition starts equal to position, so the first Update has no stale previous
            // point.
            lastposition = position;
        }

        /// <summary>
        /// Variant for a lasso that is already carrying a caught enemy. Its hit box takes the
        /// enemy's collision size instead of the sprite size.
        /// </summary>
        public LassoBullet(Texture2D loadedTexture, Texture2D segmentTexture, Player Johnny, Controls theControls, float rotationSpeedStart, float rotationAccel, float distanceFromCenterStart, float distanceFromCenterAccel, float startPosDegrees, float maxspeed, float maxdistance, Lasso parentLassoClass, Enemies enemy, float originalMinDistance)
        {
            Good = true;

            // The shrink floor (the field) comes from originalMinDistance.
            this.distanceFromCenterStart = originalMinDistance;
            // Here distanceFromCenterStart is the constructor parameter, which hides the field. So
            // the starting radius is the parameter value, while the floor set on the line above is
            // originalMinDistance.
            distanceFromCenter = distanceFromCenterStart;
            this.distanceFromCenterAccel = distanceFromCenterAccel;
            rotationSpeed = rotationSpeedStart;
            rotationSpeedAccel = rotationAccel;
            this.startPosDegrees = startPosDegrees;
            this.Johnny = Johnny;
            sprite = loadedTexture;
            this.maxdistance = maxdistance;
            this.maxspeed = maxspeed;

            theta = MathHelper.ToRadians(startPosDegrees);

            if (MathHelper.ToDegrees(theta) > 360)
                theta -= MathHelper.ToRadians(360);

            if (distanceFromCenter < maxdistance && distanceFromCenterAccel > 0 || distanceFromCenterAccel < 0 && distanceFromCenter > distanceFromCenterStart)
                distanceFromCenter += distanceFromCenterAccel;

            position = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;

            // The rectangle uses the enemy's collision width and height, so wall tests cover the
            // enemy being dragged.
            bulletRect.Width = enemy.CollisionRect.Width;
            bulletRect.Height = enemy.CollisionRect.Height;

            center = position;

            bulletRect.X = (int)(center.X - (enemy.CollisionRect.Width / 2));
            bulletRect.Y = (int)(center.Y - (enemy.CollisionRect.Height / 2));

            alive = true;
            dummy = false;
            fistbullet = false;
            Damage = 0;
            sightBullet = false;
            totaltravel = 0;
            thisShouldNotBeNecessary = true;
            hasHostage = true;
            this.parentLassoClass = parentLassoClass;
            isLasso = true;

            this.segmentTexture = segmentTexture;

            lastposition = position;
        }

        /// <summary>
        /// Called when this lasso touches an enemy. It always dies, then either tells the parent to
        /// catch that enemy or, if it already holds one, to crash it.
        /// </summary>
        public override void SpecialHit(Enemies enemy)
        {
            alive = false;
            if (!hasHostage)
                parentLassoClass.CatchEnemy(enemy, this);
            else
                parentLassoClass.CrashEnemyBullet();
        }

        /// <summary>
        /// Advances the swing one frame, moves the tip along the path, kills it on walls or
        /// blocking objects, and sets its draw depth. Always returns false.
        /// </summary>
        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            bool crouching = false;
            // The speed only increases while below maxspeed and is never clamped, so the last step
            // can overshoot it by up to one rotationSpeedAccel.
            if (rotationSpeed < maxspeed)
                rotationSpeed += rotationSpeedAccel;

            // The angular step is scaled by 1 / sqrt(distance / maxdistance), so a short rope
            // spins faster. For example, speed 4 at distance 25 of 100 gives 4 / 0.5 = 8 degrees
            // this frame, while at the full 100 it stays 4.
            float actualRotSpeed = rotationSpeed / (float)Math.Sqrt((double)(distanceFromCenter / maxdistance));
            theta += MathHelper.ToRadians(actualRotSpeed);
            if (MathHelper.ToDegrees(theta) > 360)
                theta -= MathHelper.ToRadians(360);

            if (distanceFromCenter < maxdistance && distanceFromCenterAccel > 0 || distanceFromCenterAccel < 0 && distanceFromCenter > distanceFromCenterStart)
                distanceFromCenter += distanceFromCenterAccel;

            nextposition = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;


            // velocity is the whole move for this frame. The loops below spend it in small steps
            // so thin walls are not skipped.
            velocity.X = nextposition.X - position.X;
            velocity.Y = nextposition.Y - position.Y;

            // The parent Lasso gets the target point before the tip itself moves.
            parentLassoClass.UpdatePositions(nextposition, this);

            // This adds up rotation speed in degrees, not distance on screen.
            totaltravel += rotationSpeed;

            reflected = false;
            // Horizontal pass, running |velocity.X| + 1 times. Step 0 applies the fractional part
            // and later steps move one pixel by sign. For example, 3.4 becomes 0.4 + 1 + 1 + 1.
            // When X is 0, only step 0 runs, so the division never sees zero.
            for (int i = 0; i <= Math.Abs(velocity.X); i++)
            {
                lastposition = position;
                if (i != 0)
                {
                    position.X = position.X + (((velocity.X) / (Math.Abs(velocity.X))));//int this is necessary.
                }
                else
                {
                    position.X = position.X + ((velocity.X) - (int)(velocity.X));
                }
                bulletRect.X = (int)position.X - (bulletRect.Width / 2);


                hasCollided = false;
                foreach (HitObjects element in Hitobjects)
                {
                    HitObjects thisObject = element;
                    // During the X pass, objects only stop a lasso that holds a hostage. The empty
                    // lasso passes through them here.
                    if (bulletRect.Intersects(thisObject.Hitbox) && !thisShouldNotBeNecessary)
                    {
                        if (thisObject.collision)
                        {
                            if (hasHostage && alive)
                            {
                                parentLassoClass.CollisionWallX();
                                alive = false;
                                break;
                            }
                        }
                    }
                }
                bool tempbool = !thisShouldNotBeNecessary;
                // Hitting the background kills any lasso. The alive check makes CollisionWallX
                // fire once even if several steps hit.
                if (theBackground.IntersectsBG(bulletRect, movementTrack, false) && tempbool)
                {
                    if (alive)
                        parentLassoClass.CollisionWallX();
                    alive = false;
                }
            }
            // Vertical pass, with the same fractional-then-unit stepping. Steps run only while
            // alive, so a death in the X pass leaves the Y position unmoved.
            for (int i = 0; i <= Math.Abs(velocity.Y); i++)
            {
                if (alive)
                {
                    lastposition = position;
                    if (i != 0)
                    {
                        position.Y = position.Y + (((velocity.Y) / (Math.Abs(velocity.Y))));//int this is necessary.
                    }
                    else
                    {
                        position.Y = position.Y + ((velocity.Y) - (int)(velocity.Y));
                    }

                    bulletRect.Y = (int)position.Y - (bulletRect.Height / 2);

                    bool tempbool = !thisShouldNotBeNecessary;
                    if (theBackground.IntersectsBG(bulletRect, movementTrack, false) && tempbool)
                    {
                        if (alive)
                            parentLassoClass.CollisionWallY();
                        alive = false;
                    }

                    foreach (HitObjects element in Hitobjects)
                    {
                        HitObjects thisObject = element;
                        // A hostage-holding lasso treats any colliding object as a wall.
                        if (alive && thisObject.collision && hasHostage && !thisShouldNotBeNecessary && bulletRect.Intersects(thisObject.Hitbox))
                        {
                            parentLassoClass.CollisionWallY();
                            alive = false;
                            break;
                        }
                        // For solid, non-reflective objects that take bullets, each of the three
                        // branches below kills the lasso. Only a hostage-holding lasso also
                        // reports CollisionWallY.
                        if (alive && !thisObject.reflective && thisObject.collision && !thisObject.ignoreBullets)
                        {
                            if (bulletRect.Intersects(thisObject.Hitbox))
                            {
                                if (alive && !thisObject.invincible && thisObject.alive && !thisShouldNotBeNecessary && thisObject.collision && (!thisObject.ignoreBullets || hasHostage))
                                {
                                    if (hasHostage && alive)
                                        parentLassoClass.CollisionWallY();
                                    alive = false;
                                    break;
                                }
                                else if (alive && thisObject.invincible && !thisShouldNotBeNecessary && thisObject.collision && (!thisObject.ignoreBullets || hasHostage))
                                {
                                    if (hasHostage && alive)
                                        parentLassoClass.CollisionWallY();
                                    alive = false;
                                    break;
                                }
                                else if (alive && thisObject.UsedAsCover && !Good && !thisShouldNotBeNecessary && thisObject.collision && (!thisObject.ignoreBullets || hasHostage))
                                {
                                    if (hasHostage && alive)
                                        parentLassoClass.CollisionWallY();
                                    alive = false;
                                    break;
                                }
                                else
                                {
                                    // Objects the lasso overlaps without dying can mark a depth
                                    // change, which is used for this frame's depth.
                                    if (thisObject.Crouchable || thisObject.bulletDepthflag)
                                    {
                                        DepthChange = true;
                                    }
                                }
                            }
                        }
                        else if (thisObject.reflective && !unreflectable && thisObject.collision && (!thisObject.ignoreBullets || hasHostage))
                        {
                            // Reflective objects are tested, but nothing happens on a hit.
                            if (bulletRect.Intersects(thisObject.Hitbox) && thisObject.collision && (!thisObject.ignoreBullets || hasHostage))
                            {
                            }
                        }
                    }

                    // center follows position after each vertical step.
                    center = position;
                }
            }
            if (!sightBullet)
            {
                if (DepthChange)
                {
                    // Depth comes from the bottom edge of the hit box. A marked depth change
                    // subtracts 0.1 instead of adding 0.001, and the flag is cleared so it lasts
                    // one frame.
                    Depth = Events.FindDepth(position.Y + (bulletRect.Height / 2)) - 0.1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + (bulletRect.Height / 2)) + 0.001f;
                }
            }
            lastposition = position;

            // From here on, collisions and drawing are active.
            thisShouldNotBeNecessary = false;
            return crouching;
        }

        /// <summary>
        /// Stores the movement track from the first call as originalMovementTrack before the base
        /// update runs.
        /// </summary>
        public override void MovementTrackUpdate(Vector2 movementTrack)
        {
            if (FirstFrame)
            {
                originalMovementTrack = movementTrack;
                FirstFrame = false;
            }
            base.MovementTrackUpdate(movementTrack);
        }

        /// <summary>
        /// Draws the tip, then a chain of rope segments running from the tip back toward Johnny.
        /// Nothing is drawn before the first Update.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, ref SpriteHolder sprites, ref EventHolder Events)
        {
            if (!thisShouldNotBeNecessary)
            {
                Texture2D theSprite;
                if (DisplayStar)
                    theSprite = star;
                else
                    theSprite = sprite;

                // The segment count is the distance, truncated to an int and then divided as
                // integers by the segment height. A distance of 100 with a height of 8 gives 12.
                int howMany = (int)Vector2.Distance(center, Johnny.center) / segmentTexture.Height;

                Vector2 lastPos;

                // Without a hostage, the tip sprite is drawn, the chain starts below it, and two
                // segments are dropped (12 becomes 10). With a hostage, no tip is drawn and the
                // chain starts at the rectangle's middle.
                if (!hasHostage)
                {
                    spriteBatch.Draw(theSprite, center, null, Color.White, theta + MathHelper.ToRadians(270), new Vector2(bulletRect.Width / 2, bulletRect.Height / 2), 1f, SpriteEffects.None, Depth);
                    lastPos = new Vector2(bulletRect.X + (sprite.Width / 2) - (segmentTexture.Width / 2), bulletRect.Y + sprite.Height);
                    howMany -= 2;
                }
                else
                    lastPos = new Vector2(bulletRect.X + (bulletRect.Width / 2) - (segmentTexture.Width / 2), bulletRect.Y + (bulletRect.Height / 2));

                // Every segment is drawn at center with an origin offset, so one rotation of theta
                // + 270 degrees swings each one into line. Segment i sits i segment-heights
                // further along the rope.
                for (int i = 0; i < howMany; i++)
                {
                    Vector2 newTransformPosition = new Vector2(lastPos.X, lastPos.Y + (segmentTexture.Height * i));
                    spriteBatch.Draw(segmentTexture, center, null, Color.White, theta + MathHelper.ToRadians(270), new Vector2((float)center.X - newTransformPosition.X, (float)center.Y - newTransformPosition.Y), 1f, SpriteEffects.None, Depth);
                }
            }
        }
    }




    /// <summary>
    /// Aiming reticle that circles Johnny at the distance a shot could travel. It shows a star when
    /// the shot would reach an enemy. It uses the empty base constructor, so no parent Lasso is
    /// set.
    /// </summary>
    class TrickshotAimer : LassoBullet
    {
        Texture2D JohnnyBullet;
        /// <summary>
        /// Upper limit on how far the radius may extend this frame. It lets the reticle drop back
        /// at once but grow by at most 12 per frame.
        /// </summary>
        float unJitterDistance;
        public Vector2 TargPos;

        public TrickshotAimer(Texture2D loadedTexture, Texture2D segmentTexture, Texture2D JohnnyBullet, Texture2D Star, Player Johnny, Controls theControls, float rotationSpeedStart, float rotationAccel, float distanceFromCenterStart, float distanceFromCenterAccel, float startPosDegrees, float maxspeed, float maxdistance)
        {
            star = Star;
            this.JohnnyBullet = JohnnyBullet;
            Good = true;
            this.distanceFromCenterStart = distanceFromCenterStart;
            distanceFromCenter = distanceFromCenterStart;
            this.distanceFromCenterAccel = distanceFromCenterAccel;
            rotationSpeed = rotationSpeedStart;
            rotationSpeedAccel = rotationAccel;
            this.startPosDegrees = startPosDegrees;
            this.Johnny = Johnny;
            sprite = loadedTexture;
            this.maxdistance = maxdistance;
            this.maxspeed = maxspeed;

            theta = MathHelper.ToRadians(startPosDegrees);


            bulletRect.X = (int)(center.X - (sprite.Width / 2));
            bulletRect.Y = (int)(center.Y - (sprite.Height / 2));

            if (MathHelper.ToDegrees(theta) > 360)
                theta -= MathHelper.ToRadians(360);

            if (distanceFromCenter < maxdistance && distanceFromCenterAccel > 0 || distanceFromCenterAccel < 0 && distanceFromCenter > distanceFromCenterStart)
                distanceFromCenter += distanceFromCenterAccel;


            position = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;

            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;

            center = position;

            bulletRect.X = (int)(center.X - (sprite.Width / 2));
            bulletRect.Y = (int)(center.Y - (sprite.Height / 2));

            alive = true;
            dummy = false;
            fistbullet = false;
            Damage = 0;
            sightBullet = false;
            totaltravel = 0;
            thisShouldNotBeNecessary = true;
            hasHostage = false;
            isLasso = true;

            this.segmentTexture = segmentTexture;

            lastposition = position;

            // Unlike LassoBullet, the aimer is drawable right away and never waits for an Update.
            thisShouldNotBeNecessary = false;
            unJitterDistance = maxdistance;
        }

        /// <summary>
        /// A separate overload, not the base override. It sizes the radius with a test bullet and
        /// then places the reticle directly, with no collision stepping.
        /// </summary>
        public void Update(ref List<HitObjects> Hitobjects, ref EventHolder Events, ref Background theBackground, double gameTime, List<Enemies> EnemyList, ref List<Bullet> FiredBullets)
        {
            // A test bullet from Johnny toward the current reticle position, limited to
            // maxdistance + 20.
            Bullet BulletFired = new Bullet(JohnnyBullet, Johnny.center, position, false, 0, Johnny.movementTrack, gameTime);
            BulletFired.makeThisADistanceBullet((int)maxdistance + 20);

            // The test bullet is run to completion within this call. The loop ends only when its
            // alive flag goes false. DisplayStar keeps the enemy result from the last step only.
            while (BulletFired.alive)
            {
                TargPos = Vector2.Zero;
                BulletFired.Update(Johnny.movementTrack, ref Hitobjects, gameTime, ref Events, ref theBackground, ref FiredBullets);
                TargPos = BulletFired.checkEnemies(EnemyList);
                if (TargPos != Vector2.Zero)
                {
                    DisplayStar = true;
                }
                else
                {
                    DisplayStar = false;
                }
                BulletFired.checkScreen();
            }

            // The radius becomes the whole-number distance at which the test bullet stopped.
            distanceFromCenter = (int)Vector2.Distance(BulletFired.position, Johnny.center);


            if (distanceFromCenter > maxdistance)
                distanceFromCenter = maxdistance;
            
            // Example with maxdistance 200: the bullet stops at 80, so the radius is 80, the limit
            // drops to 80 and then becomes 92, and the radius becomes 100. Next frame the bullet
            // reaches 200, which is capped to 92; the limit becomes 104 and the radius 112.
            if (distanceFromCenter > unJitterDistance)
                distanceFromCenter = unJitterDistance;
            else
                unJitterDistance = distanceFromCenter;

            unJitterDistance += 12;
            // The 20 is added after clamping, so the radius can end up to 20 past maxdistance.
            distanceFromCenter += 20;


            // Speed ramps up and, unlike the lasso, is clamped to maxspeed. It is also not scaled
            // by distance.
            if (rotationSpeed < maxspeed)
                rotationSpeed += rotationSpeedAccel;
            if (rotationSpeed > maxspeed)
                rotationSpeed = maxspeed;

            float actualRotSpeed = rotationSpeed;
            theta += MathHelper.ToRadians(actualRotSpeed);
            if (MathHelper.ToDegrees(theta) > 360)
                theta -= MathHelper.ToRadians(360);

            nextposition = Vector2.Transform(new Vector2(-distanceFromCenter, 0), Matrix.CreateRotationZ(theta)) + Johnny.center;

            position = nextposition;

            totaltravel += rotationSpeed;
            
            lastposition = position;
            bulletRect.X = (int)position.X - (bulletRect.Width / 2);
            bulletRect.Y = (int)position.Y - (bulletRect.Height / 2);
            center = position;
        }

        /// <summary>
        /// Same drawing as LassoBullet except for the segment loop below.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, ref SpriteHolder sprites, ref EventHolder Events)
        {
            if (!thisShouldNotBeNecessary)
            {
                Texture2D theSprite;
                if (DisplayStar)
                    theSprite = star;
                else
                    theSprite = sprite;


                int howMany = (int)Vector2.Distance(center, Johnny.center) / segmentTexture.Height;

                Vector2 lastPos;

                if (!hasHostage)
                {
                    spriteBatch.Draw(theSprite, center, null, Color.White, theta + MathHelper.ToRadians(270), new Vector2(bulletRect.Width / 2, bulletRect.Height / 2), 1f, SpriteEffects.None, Depth);
                    lastPos = new Vector2(bulletRect.X + (sprite.Width / 2) - (segmentTexture.Width / 2), bulletRect.Y + sprite.Height);
                    howMany -= 2;
                }
                else
                    lastPos = new Vector2(bulletRect.X + (bulletRect.Width / 2) - (segmentTexture.Width / 2), bulletRect.Y + (bulletRect.Height / 2));

                // The loop skips segment 0 and stops two short. With 12 segments less 2, that is
                // 10, so i runs from 1 to 7, which draws 7 segments.
                for (int i = 1; i < howMany - 2; i++)
                {
                    Vector2 newTransformPosition = new Vector2(lastPos.X, lastPos.Y + (segmentTexture.Height * i));
                    spriteBatch.Draw(segmentTexture, center, null, Color.White, theta + MathHelper.ToRadians(270), new Vector2((float)center.X - newTransformPosition.X, (float)center.Y - newTransformPosition.Y), 1f, SpriteEffects.None, Depth);
                }
            }
        }
    }
}
