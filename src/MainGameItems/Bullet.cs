/*
 * Models a projectile in the game world, and also short-lived melee hitboxes and static beam
 * pieces, depending on which constructor builds it. Ranged shots get a fixed-speed velocity aimed
 * from a start point toward an end point. Each frame, Update moves a shot one pixel at a time on X
 * and then on Y. On the way it bounces off reflective objects, damages or stops at other hit
 * objects and the background, and expires once game time passes traveltime. MovementTrackUpdate
 * shifts the shot whenever the movement track changes, and UpdateFist resolves a punch or kick in
 * one call and then flags it for removal. Draw renders the shot and its shadow, or a pop animation
 * after death that ends by setting RemoveThis.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    /// <summary>
    /// One class covers three kinds of object: aimed shots, which move and bounce in Update; fist
    /// or kick hitboxes, which are consumed by UpdateFist; and dummy beam pieces, which only Draw
    /// uses.
    /// </summary>
    class Bullet : GameObject
    {
        public BulletType Type = BulletType.Bullet;
        /// <summary>
        /// Vertical draw offset in pixels: the sprite and the pop are drawn this far above
        /// bulletRect, while the drop shadow stays on bulletRect itself.
        /// </summary>
        public int Elevation;
        /// <summary>
        /// Passed to StunEnemy when a non-kick fist hits a kickable enemy; stays 0 unless a caller
        /// sets it.
        /// </summary>
        public double stunDuration = 0;
        /// <summary>
        /// Filled by the first Draw of a live, non-dummy bullet; UpdateFist sets MetalHit through
        /// this field on bullets it deflects.
        /// </summary>
        public EventHolder Events;
        public Texture2D sprite;
        /// <summary>
        /// When Sprite is non-null, MovementTrackUpdate leaves bulletRect alone and Draw does not
        /// draw the pop.
        /// </summary>
        public MySprite Sprite;
        /// <summary>
        /// Created on the first Draw after death; RemoveThis is set once its animation stops.
        /// </summary>
        public MySprite PopSprite;
        /// <summary>
        /// start is where the current flight began and is the origin for the sight-range check;
        /// origStartPos is start minus the movement track at creation.
        /// </summary>
        public Vector2 position, lastposition, center, start, origStartPos, end, velocity;
        public bool dummy;
        public bool alive;
        public bool RemoveThis;
        /// <summary>
        /// Marks a shot that expired by time rather than by hitting something, so Draw picks the
        /// smaller fading pop.
        /// </summary>
        public bool TimeDeath;
        /// <summary>
        /// Cleared at the start of every Update and set by the first bounce in that frame, so an X
        /// bounce also blocks a Y bounce in the same frame; hasReflected is set after any bounce
        /// and is not cleared in this class.
        /// </summary>
        public bool reflected = false;
        public bool hasReflected = false;
        public bool hasCollided = false;
        public bool hasCollided2 = false;
        /// <summary>
        /// When true, Update ignores reflective objects, and the deflection code in UpdateFist and
        /// Update leaves this bullet alone.
        /// </summary>
        public bool unreflectable;
        public bool fistbullet;
        public bool kickbullet;
        public bool pongbullet;
        /// <summary>
        /// Lets a Good shot turn around any enemy bullets it overlaps during its Y steps.
        /// </summary>
        public bool reflectobullet;
        public bool Good;
        public bool hitsEnemies;
        public Rectangle bulletRect, PopRect;
        public Vector2 originalMovementTrack;
        /// <summary>
        /// Absolute game time at which the shot expires; bounces and deflections push it later
        /// through Reset.
        /// </summary>
        public double traveltime;
        public int Damage;
        /// <summary>
        /// Counts frames that had a bounce; ResetBullet zeroes it, and pong balls use it to speed
        /// up on every fifth.
        /// </summary>
        public int timesreflectedcounter;
        /// <summary>
        /// Set when the shot passes a crouchable or depth-flagged object, which lowers Depth by
        /// 0.1; Draw clears it each frame.
        /// </summary>
        public bool DepthChange;
        public bool undrawable;
        /// <summary>
        /// adjacent, opposite and hypoteneuse are the horizontal leg, the vertical leg and the
        /// straight distance from start to end when the shot is aimed; xDistance and yDistance hold
        /// the last movement track shift.
        /// </summary>
        public float speed, adjacent, hypoteneuse, opposite, xDistance, yDistance;
        public bool noRotate, selfCheck, sightBullet;
        public Player player;
        public Enemies enemy;
        public int sightMaxDist = 500;
        /// <summary>
        /// A distance-only sight bullet: Update kills it at sightMaxDist but skips the player or
        /// enemy contact test that sets the retreat result.
        /// </summary>
        public bool ObjectDetector;
        /// <summary>
        /// Lifetime of a normal shot in game-time units; each bounce or deflection adds 0.6 of it,
        /// which is 0.78.
        /// </summary>
        public double traveltimeConst = 1.3;
        public bool isLasso = false;
        /// <summary>
        /// Exempts the bullet from time expiry in Update.
        /// </summary>
        public bool nonDamage = false;
        public bool isThrow = false;
        Lasso kickLasso;
        /// <summary>
        /// Direction codes 0 to 3 give a push of up, right, down or left, from rotating (-1,0) by
        /// 90, 180, 270 or 360 degrees in screen coordinates; kickLasso collects the non-hostage
        /// enemies this kick launches.
        /// </summary>
        int kickDirection;
        public byte Alpha = 255;
        /// <summary>
        /// Game time of the last Update, which Draw reuses to time the pop sprite.
        /// </summary>
        public double storeGameTime;

        //make a normal bullet
        public Bullet(Texture2D loadedTexture, Vector2 startPos, Vector2 endPos, bool isGood, int dam, Vector2 OMT, double gameTime)
        {
            Elevation = 20;
            Good = isGood;
            start = startPos;
            end = endPos;
            position = startPos;
            sprite = loadedTexture;
            // Pairs with MovementTrackUpdate: the start point is kept relative to the track value
            // it was created under.
            origStartPos = start - OMT;

            // Centers the hitbox on the start point; for example, an 8x8 texture at (100,50) gives
            // a rectangle at (96,46).
            bulletRect.X = (int)(startPos.X - sprite.Width / 2);
            bulletRect.Y = (int)(startPos.Y - sprite.Height / 2);
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;

            // Size of the normal pop; Draw shrinks it to 30x30 for a timed-out shot.
            PopRect.Width = 50;
            PopRect.Height = 50;


            alive = true;
            dummy = false;
            fistbullet = false;
            originalMovementTrack = OMT;
            // The shot lives 1.3 game-time units from creation unless bounces extend it.
            traveltime = gameTime + traveltimeConst;
            Damage = dam;
            sightBullet = false;
            speed = 6.0f;


            // The legs of the right triangle from start to end; only adjacent and opposite feed
            // the velocity, and hypoteneuse is stored as is.
            adjacent = (float)Vector2.Distance(startPos, new Vector2(endPos.X, startPos.Y));
            hypoteneuse = (float)Vector2.Distance(startPos, endPos);
            opposite = (float)Vector2.Distance(new Vector2(endPos.X, startPos.Y), endPos);

            // Quadrants are in screen coordinates where Y grows downward, and each branch only
            // sets signs. For example, start (0,0) and end (3,-4) give adjacent 3 and opposite 4,
            // so velocity is (3/7,-4/7), which normalizes to (0.6,-0.8) and becomes (3.6,-4.8) at
            // speed 6.
            if (endPos.X > startPos.X && endPos.Y < startPos.Y)//Quad 1
                velocity = new Vector2((adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));

            else if (endPos.X >= startPos.X && endPos.Y >= startPos.Y)//Quad 2
                velocity = new Vector2((adjacent / (adjacent + opposite)), (opposite / (adjacent + opposite)));

            else if (endPos.X < startPos.X && endPos.Y > startPos.Y)//Quad 3
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), (opposite / (adjacent + opposite)));

            else //Quad 4
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));

            // Dividing both legs by their sum keeps their ratio, so normalizing recovers the true
            // direction; the magnitude then equals speed exactly.
            velocity.Normalize();
            velocity *= speed;
        }

        //make a fist punch bullet
        public Bullet(Texture2D loadedTexture, Vector2 punchLocation, bool isGood, int dam, bool Kick)
        {
            // Builds a motionless, never-drawn hitbox centered on punchLocation. kickDirection
            // keeps its default of 0 (up) unless UpdateFist finds a kickable object to aim from.
            alive = true;
            undrawable = true;
            dummy = false;
            fistbullet = true;
            kickbullet = Kick;
            Damage = dam;
            Good = isGood;
            sprite = loadedTexture;

            bulletRect.X = (int)punchLocation.X - (sprite.Width / 2);
            bulletRect.Y = (int)punchLocation.Y - (sprite.Height / 2);
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;
            sightBullet = false;

            // Fist hitboxes are neither bounced nor deflected by the reflection code.
            unreflectable = true;
        }

        /// <summary>
        /// Kick variant that records the lasso and push direction used when it launches enemies.
        /// </summary>
        public Bullet(Texture2D loadedTexture, Vector2 punchLocation, bool isGood, int dam, bool Kick, Lasso lasso, int direction)
        {
            alive = true;
            undrawable = true;
            dummy = false;
            fistbullet = true;
            kickbullet = Kick;
            // Deals no direct damage, so hit objects lose 0 HP, and enemies are affected only
            // through the kick or stun handling in UpdateFist.
            Damage = 0;
            Good = isGood;
            sprite = loadedTexture;

            bulletRect.X = (int)punchLocation.X - (sprite.Width / 2);
            bulletRect.Y = (int)punchLocation.Y - (sprite.Height / 2);
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;
            sightBullet = false;

            unreflectable = true;
            kickLasso = lasso;
            kickDirection = direction;
        }

        /// <summary>
        /// Empty hook that derived bullets can override.
        /// </summary>
        public virtual void SpecialHit(Enemies enemy)
        {
        }

        /// <summary>
        /// Turns the shot into a probe aimed at the player: it does no damage in Update, and it
        /// makes Update return true when it touches player.FootCollision, or dies after
        /// sightMaxDist.
        /// </summary>
        public void makeThisASightBullet(Player player)
        {
            Good = false;
            sightBullet = true;
            this.player = player;
            unreflectable = true;
        }

        /// <summary>
        /// Range-only probe: Update kills it once it is distance pixels from start, with no contact
        /// test against player or enemy.
        /// </summary>
        public void makeThisADistanceBullet(int distance)
        {
            sightMaxDist = distance;
            ObjectDetector = true;
            sightBullet = true;
            unreflectable = true;
        }

        /// <summary>
        /// Probe from the player's side toward one enemy: Update returns true when it touches that
        /// enemy's objectRect.
        /// </summary>
        public void makeThisAFightBullet(Enemies enemy)
        {
            this.enemy = enemy;
            sightBullet = true;
            Good = true;
            unreflectable = true;
        }
        /// <summary>
        /// Changes speed without rescaling the current velocity; the new value takes effect on the
        /// next pong speed-up or when ResetBullet rebuilds velocity.
        /// </summary>
        public void makeThisAPongBall()
        {
            speed = 2;
            pongbullet = true;
        }

        //make a laser bullet for drawing a beam (new Bullet(sprite, targetpos, 0);)
        public Bullet(Texture2D loadedTexture, Vector2 targetPos, int ammoNum)
        {
            // Places the sprite's top-left corner so the texture is centered on targetPos; the
            // shot never moves and is drawn only through the dummy branch of Draw.
            sprite = loadedTexture;
            position.X = targetPos.X - (loadedTexture.Width / 2);
            position.Y = targetPos.Y - (loadedTexture.Height / 2);
            center = targetPos;
            // Each ammo number nudges depth up by 0.00001, so ammoNum 5 gives 0.0000501 and beam
            // pieces stack in a fixed order.
            Depth = 0.0000001f + (float)(ammoNum / 100000.0);//Bullet needs to be below target so align properly
            sightBullet = false;
            dummy = true;
        }

        public Bullet()
        {
        }

        /// <summary>
        /// Extends the expiry time by a relative amount, as bounces and deflections do.
        /// </summary>
        public void Reset(double time)
        {
            traveltime += time;
        }

        /// <summary>
        /// Sets an absolute expiry time, replacing any earlier one.
        /// </summary>
        public void SetTime(double gameTime, double time)
        {
            traveltime = gameTime + time;
        }

        /// <summary>
        /// Reaims an existing bullet from startPos toward endPos at a new speed. It keeps Good,
        /// Damage and traveltime as they were, so callers must set a new expiry with SetTime or
        /// Reset.
        /// </summary>
        public void ResetBullet(Vector2 startPos, Vector2 endPos, Vector2 OMT, int spd)
        {
            start = startPos;
            position = startPos;
            end = endPos;
            timesreflectedcounter = 0;
            alive = true;
            originalMovementTrack = OMT;
            sightBullet = false;
            speed = spd;
            adjacent = (float)Vector2.Distance(startPos, new Vector2(endPos.X, startPos.Y));
            hypoteneuse = (float)Vector2.Distance(startPos, endPos);
            opposite = (float)Vector2.Distance(new Vector2(endPos.X, startPos.Y), endPos);

            if (endPos.X > startPos.X && endPos.Y < startPos.Y)//Quad 1
                velocity = new Vector2((adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));

            else if (endPos.X >= startPos.X && endPos.Y >= startPos.Y)//Quad 2
                velocity = new Vector2((adjacent / (adjacent + opposite)), (opposite / (adjacent + opposite)));

            else if (endPos.X < startPos.X && endPos.Y > startPos.Y)//Quad 3
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), (opposite / (adjacent + opposite)));

            else //Quad 4
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));

            velocity.Normalize();
            velocity *= speed;
            // A NaN component makes the vector unequal to itself; this happens when start equals
            // end, because both legs are 0 and 0/0 is NaN.
            if (velocity != velocity)//bypass NaN's
            {
                velocity = Vector2.Zero;
            }
        }

        /// <summary>
        /// Returns the center of the first enemy in list order that overlaps the hitbox, has HP
        /// left and is not a hostage, and kills the bullet; if there is none, it returns
        /// Vector2.Zero and the bullet stays alive.
        /// </summary>
        public Vector2 checkEnemies(List<Enemies> enemies)
        {
            Vector2 target = Vector2.Zero;
            foreach (Enemies enemy in enemies)
            {
                if (enemy.CollisionRect.Intersects(bulletRect) && enemy.HP > 0 && !enemy.isHostage)
                {
                    alive = false;
                    target = enemy.center;//target needed
                    return target;
                }
            }
            return target;
        }

        /// <summary>
        /// Kills the bullet once its position reaches or leaves an 800x600 area; points on the edge
        /// count as outside.
        /// </summary>
        public void checkScreen()
        {
            if (position.X <= 0 || position.X >= 800 || position.Y <= 0 || position.Y >= 600)
                alive = false;
        }

        /// <summary>
        /// Resolves a fist or kick against hit objects, enemies and enemy bullets in one call.
        /// Whatever it hits, the bullet ends the call dead and flagged for removal, so it acts for
        /// a single frame.
        /// </summary>
        public void UpdateFist(ref List<HitObjects> hitobjects, ref List<Enemies> enemies, ref Player Johnny, double gameTime, ref List<Bullet> FiredBullets)
        {
            // Damage goes only to the first non-reflective, vulnerable object hit, because alive
            // turns false after it; the kick test below still runs for every kickable object.
            foreach (HitObjects hitobject in hitobjects)
            {
                if (alive && !hitobject.reflective && !hitobject.invincible && hitobject.HP > 0)
                {
                    if (bulletRect.Intersects(hitobject.objectRect))
                    {
                        hitobject.HP -= Damage;
                        if (hitobject.SpriteSheet != null)
                        {
                            hitobject.HitAnimate();
                        }
                        alive = false;
                    }
                }

                // Picks the push direction from where Johnny's foot is relative to the object. A
                // foot to the left at the object's height pushes right (1), and a foot to the
                // right pushes left (3).
                if (hitobject.isKickable && kickbullet)
                {
                    if (bulletRect.Intersects(hitobject.objectRect))
                    {
                        if (Johnny.FootCollision.Center.X < hitobject.objectRect.Center.X)
                        {
                            if (Johnny.FootCollision.Center.Y >= hitobject.objectRect.Y && Johnny.FootCollision.Center.Y <= hitobject.objectRect.Y + hitobject.objectRect.Height)
                            {
                                kickDirection = 1;
                            }
                        }
                        else if (Johnny.FootCollision.Center.X > hitobject.objectRect.Center.X)
                        {
                            if (Johnny.FootCollision.Center.Y >= hitobject.objectRect.Y && Johnny.FootCollision.Center.Y <= hitobject.objectRect.Y + hitobject.objectRect.Height)
                            {
                                kickDirection = 3;
                            }
                        }
                        // Runs after the side tests, so a foot within the object's X span
                        // overrides them: a foot below the center pushes up (0), otherwise down
                        // (2).
                        if (Johnny.FootCollision.Center.X > hitobject.objectRect.X && Johnny.FootCollision.Center.X < hitobject.objectRect.X + hitobject.objectRect.Width)
                        {
                            if (Johnny.FootCollision.Center.Y > hitobject.objectRect.Center.Y)
                            {
                                kickDirection = 0;
                            }
                            else
                            {
                                kickDirection = 2;
                            }
                        }
                        hitobject.isKicked = true;
                        // Direction 0 gives 90 degrees, so (-1,0) rotates to (0,-1), an upward
                        // push on screen; direction 3 gives 360 degrees and leaves (-1,0) pointing
                        // left.
                        float rotation = (kickDirection * 90) + 90;
                        float radians = MathHelper.ToRadians(rotation);
                        if (MathHelper.ToDegrees(radians) > 360)
                            radians -= MathHelper.ToRadians(360);
                        Vector2 thisVelocity = Vector2.Transform(new Vector2(-1, 0), Matrix.CreateRotationZ(radians));
                        hitobject.KickVelocity = thisVelocity;
                    }
                }

            }

            // Player fists deflect enemy bullets and hit enemies; enemy fists only test Johnny's
            // feet.
            if (Good)
            {
                if (Johnny.Masteries.KnuckleDuster.Mastered)
                {
                    // With the mastery, any enemy bullet overlapping the fist is turned around and
                    // joins the player's side.
                    foreach (Bullet b in FiredBullets)
                    {
                        if (b != this && b.alive && !b.Good && !b.unreflectable && b.bulletRect.Intersects(bulletRect))
                        {
                            b.velocity = -b.velocity;
                            b.Events.MetalHit = true;
                            b.Good = true;
                            // Rescales the bullet's magnitude from speed to speed+1, so a speed-6
                            // bullet leaves at 7; it also gains 0.78 of life.
                            b.velocity /= b.speed;
                            b.velocity *= (b.speed + 1);
                            b.Reset(0.6 * b.traveltimeConst);
                        }
                    }
                }

                foreach (Enemies enemy in enemies)
                {
                    if (!enemy.bulletProof && alive)
                    {
                        // Each enemy decides through CheckFistBullet whether the fist connects;
                        // bulletproof enemies are skipped.
                        if (enemy.CheckFistBullet(this))
                        {
                            if (enemy.HP > 0)
                            {
                                alive = false;
                                // Only the first enemy with HP left uses up the fist, and hostages
                                // lose tempHP instead of HP.
                                if (enemy.isHostage) enemy.tempHP -= Damage;
                            }
                            enemy.isHit = true;
                            // An enemy already at 0 HP that is not being kicked is stopped in
                            // place and its jump is ended.
                            if (enemy.HP <= 0 && !enemy.isKicked)
                            {
                                enemy.velocity = Vector2.Zero;
                                enemy.CanDodge = true;
                                enemy.JumpStop();
                            }
                            if (kickbullet)
                            {
                                enemy.eventHolder.EnemyisKicked.Trigger(Vector2.Zero, EnemyType.AxeMan);
                                if (enemy.HP > 0)
                                {
                                    if (enemy.canBeKicked)
                                    {
                                        float rotation = (kickDirection * 90) + 90;
                                        float radians = MathHelper.ToRadians(rotation);
                                        int kickspeed = -6;
                                        int stunDamage = 2;
                                        // The third hit of a combo kicks harder: push speed rises
                                        // from 6 to 9 and stun damage from 2 to 4.
                                        if (Johnny.PunchCounter == 3)
                                        {
                                            kickspeed = -9;
                                            stunDamage = 4;
                                        }
                                        if (MathHelper.ToDegrees(radians) > 360)
                                            radians -= MathHelper.ToRadians(360);
                                        // The negative X speed rotated by the same angle points
                                        // the same way as the object push; for example, direction
                                        // 1 gives (6,0) to the right.
                                        Vector2 thisVelocity = Vector2.Transform(new Vector2(kickspeed, 0), Matrix.CreateRotationZ(radians));

                                        // Regular enemies are frozen and queued on the lasso with
                                        // the push and stun damage stored for later, while
                                        // hostages take the push and damage right away through
                                        // StunSlide.
                                        if (!enemy.isHostage)
                                        {
                                            enemy.MoveStop = true;
                                            enemy.JumpStop();
                                            enemy.tempVelocity = thisVelocity;
                                            // The lasso list is created on first use, so it may
                                            // start out null.
                                            if (kickLasso.theseEnemies == null)
                                                kickLasso.theseEnemies = new List<Enemies>();
                                            kickLasso.theseEnemies.Add(enemy);
                                            enemy.kick = true;
                                            enemy.tempDamage = stunDamage;
                                        }
                                        else
                                        {
                                            enemy.tempHP -= stunDamage;
                                            enemy.velocity += thisVelocity;
                                            // The slide decelerates at 1/60 of the velocity, so a
                                            // push of (6,0) gets an acceleration of (0.1,0).
                                            Vector2 accel = enemy.velocity / 60;
                                            enemy.StunSlide(enemy.velocity, accel);
                                            enemy.kick = true;

                                        }
                                    }
                                    else
                                    {
                                        // An enemy that cannot be launched just loses 2 HP from
                                        // the kick.
                                        enemy.HP -= 2;
                                    }
                                }
                                else
                                {
                                    // Dead enemies are only marked as kicked, which keeps the
                                    // halt-on-death block above from stopping them on later hits.
                                    enemy.isKicked = true;
                                }


                            }
                            else if (enemy.canBeKicked)
                            {
                                // Punches that are not kicks stun kickable enemies for
                                // stunDuration.
                                enemy.StunEnemy(gameTime, stunDuration);
                            }

                            // Reports a melee kill when the hit emptied HP or tempHP, or when the
                            // queued stun damage will be enough to do so.
                            if ((enemy.isHostage && enemy.tempHP <= 0) || enemy.HP <= 0 || enemy.tempDamage >= enemy.HP)
                            {
                                Johnny.Events.MeleeKill.Trigger(Vector2.Zero, EnemyType.AxeMan);
                            }
                        }
                    }
                }
            }
            else
            {
                // Enemy punches hurt Johnny only if his foot area overlaps and he is not already
                // invincible, and then start a new invincibility period.
                if (!Johnny.invincible && bulletRect.Intersects(Johnny.FootCollision))
                {
                    Johnny.HP -= Damage;
                    Johnny.InvincibilityStart(Johnny.invincibilityLength, gameTime);
                }
            }

            alive = false;
            RemoveThis = true;
        }

        /// <summary>
        /// Moves the bullet by the change in the movement track since the last call and stores the
        /// new track value. For example, a track going from (100,0) to (90,0) moves the bullet 10
        /// pixels left; fist hitboxes do not follow.
        /// </summary>
        public virtual void MovementTrackUpdate(Vector2 movementTrack)
        {
            if (!fistbullet)
            {
                xDistance = originalMovementTrack.X - movementTrack.X;
                yDistance = originalMovementTrack.Y - movementTrack.Y;
                originalMovementTrack.X = movementTrack.X;
                originalMovementTrack.Y = movementTrack.Y;
                position.X -= xDistance;
                position.Y -= yDistance;

                if (Sprite == null)
                {
                    bulletRect.X = (int)position.X - (bulletRect.Width / 2);
                    bulletRect.Y = (int)position.Y - (bulletRect.Height / 2);
                }
            }

        }

        /// <summary>
        /// killBullet(double) is an empty overload that derived bullets can override.
        /// </summary>
        public virtual void killBullet()
        {
            alive = false;
        }

        public virtual void killBullet(double gametime)
        {
        }

        /// <summary>
        /// Advances the bullet one frame, returning true only when a sight probe reaches the player
        /// or its target enemy. X and Y are stepped in separate loops, so a wall bounce flips just
        /// the axis that hit it.
        /// </summary>
        public virtual bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            bool retreat = false;
            storeGameTime = gameTime;
            // Pong balls and non-damaging bullets never time out; any other bullet dies here but
            // still finishes the frame's depth update.
            if (gameTime >= traveltime && !pongbullet && !nonDamage)
            {
                TimeDeath = true;
                alive = false;
            }

            reflected = false;
            if (alive)
            {
                // Moves in unit steps to avoid tunnelling: step 0 applies the fractional part and
                // each later step one whole pixel. For velocity.X = 3.6 there are four iterations,
                // adding 0.6, 1, 1 and 1; with velocity.X = 0, only step 0 runs and adds 0.
                for (int i = 0; i <= Math.Abs(velocity.X); i++)
                {
                    lastposition = position;
                    if (i != 0)
                    {
                        position.X += velocity.X / Math.Abs(velocity.X);
                    }
                    else
                    {
                        position.X += velocity.X - (int)velocity.X;
                    }
                    bulletRect.X = (int)position.X - (bulletRect.Width / 2);
                    hasCollided = false;
                    // hasCollided is cleared on every X step, but reflected is not, so only the
                    // first X bounce in a frame flips the velocity; later steps still stop at the
                    // wall.
                    if (!unreflectable)
                    {
                        foreach (HitObjects hitobject in Hitobjects)
                        {
                            if (hitobject.reflective)
                            {
                                if (bulletRect.Intersects(hitobject.objectRect))
                                {
                                    if (!reflected && !hasCollided)
                                    {
                                        Events.MetalHit = true;
                                        reflected = true;
                                        hasCollided = true;
                                        velocity.X = -velocity.X;
                                        // Objects with reflectChangeType switch the bullet's side
                                        // and then adjust the velocity from the object's own
                                        // motion, as a pong paddle does.
                                        if (hitobject.reflectChangeType)
                                        {
                                            this.Good = !this.Good;
                                            ChangeVelocity(hitobject);
                                        }
                                    }
                                    // Backs out of the overlapping step; the loop bound uses the
                                    // absolute value, so the remaining steps go in the flipped
                                    // direction.
                                    position.X = lastposition.X;
                                    bulletRect.X = (int)lastposition.X - (bulletRect.Width / 2);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Same stepping scheme as X, but it stops moving once the bullet dies, and it
                // handles every collision kind, not just reflection.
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
                            position.Y += velocity.Y - (int)velocity.Y;
                        }

                        bulletRect.Y = (int)position.Y - (bulletRect.Height / 2);

                        // Hitting the background kills the bullet; the object checks below then do
                        // nothing more, since they require alive.
                        if (theBackground.IntersectsBG(bulletRect, movementTrack, false))
                        {
                            alive = false;
                        }

                        foreach (HitObjects hitobject in Hitobjects)
                        {
                            if (alive && !hitobject.reflective && hitobject.collision && !hitobject.ignoreBullets)
                            {
                                if (bulletRect.Intersects(hitobject.objectRect))
                                {
                                    if (alive && !hitobject.invincible && hitobject.alive)
                                    {
                                        // Enemy bullets pass through objects flagged to ignore
                                        // them, but the break still ends the object scan for this
                                        // step.
                                        if(!Good && hitobject.ignoreEnemyBullets)
                                        {

                                        }
                                        else
                                        {
                                            // Sight probes die on contact without damage, sound or
                                            // hit animation; the animation also needs Damage above
                                            // 0.
                                            if (!sightBullet)
                                            {
                                                hitobject.HP -= Damage;
                                                if (hitobject.SpriteSheet != null)
                                                    Events.ObjectHit.Trigger(hitobject.position, hitobject.SpriteSheet.SoundSet);
                                                if (hitobject.SpriteSheet != null && Damage > 0)
                                                {
                                                    hitobject.HitAnimate();
                                                }
                                            }
                                            alive = false;
                                        }
                                        break;
                                    }
                                    else if (alive && hitobject.invincible)
                                    {
                                        alive = false;
                                        break;
                                    }
                                    else if (alive && hitobject.UsedAsCover && !Good)
                                    {
                                        alive = false;
                                        break;
                                    }

                                    // Reached only when the bullet passes the object, for example
                                    // when the object is no longer alive; crouchable or
                                    // depth-flagged objects then draw it lower.
                                    if (hitobject.Crouchable || hitobject.bulletDepthflag)
                                    {
                                        DepthChange = true;
                                    }
                                }
                            }
                            else if (hitobject.reflective && !unreflectable)
                            {
                                if (bulletRect.Intersects(hitobject.objectRect))
                                {
                                    if (!reflected && !hasCollided)
                                    {
                                        // Unlike the X bounce, a Y bounce on a reflectChangeType
                                        // object switches sides but does not call ChangeVelocity.
                                        if (hitobject.reflectChangeType)
                                        {
                                            this.Good = !this.Good;
                                        }
                                        Events.MetalHit = true;
                                        velocity.Y = -velocity.Y;
                                        reflected = true;
                                        hasCollided = true;
                                    }
                                    position.Y = lastposition.Y;
                                    bulletRect.Y = (int)lastposition.Y - (bulletRect.Height / 2);
                                    break;
                                }
                            }
                        }

                        // Deflects enemy bullets the same way UpdateFist does with the mastery,
                        // but it marks this bullet's event holder rather than theirs.
                        if (Good && reflectobullet)
                        {
                            foreach (Bullet b in FiredBullets)
                            {
                                if (b != this && b.alive && !b.Good && !b.unreflectable && b.bulletRect.Intersects(bulletRect))
                                {
                                    b.velocity = -b.velocity;
                                    Events.MetalHit = true;
                                    b.Good = true;
                                    b.velocity /= b.speed;
                                    b.velocity *= (b.speed + 1);
                                    b.Reset(0.6 * b.traveltimeConst);
                                }
                            }
                        }

                        if (sprite != null)
                        {
                            center = position;
                        }
                    }
                    // Checked once per Y step, so a probe dies as soon as it is sightMaxDist from
                    // start, even partway through a frame.
                    if (sightBullet && alive)
                    {
                        if (Vector2.Distance(start, position) >= sightMaxDist)
                        {
                            alive = false;
                        }
                        if (!ObjectDetector)
                        {
                            if (!Good && bulletRect.Intersects(player.FootCollision))
                            {
                                retreat = true;
                                alive = false;
                            }
                            else if (Good && bulletRect.Intersects(enemy.objectRect))
                            {
                                alive = false;
                                retreat = true;
                            }
                        }
                    }
                }

                // Counts the frame once no matter how many axes bounced, and extends the bullet's
                // life by 0.78.
                if (reflected)
                {
                    timesreflectedcounter++;
                    if (pongbullet)
                    {
                        // Every fifth bouncing frame raises a pong ball's speed by 1 up to 10, for
                        // example 2 to 3 on the fifth, keeping its direction.
                        if (timesreflectedcounter % 5 == 0 && speed < 10)
                        {
                            speed++;
                            velocity.Normalize();
                            velocity *= speed;
                        }
                    }
                    hasReflected = true;
                    Reset(0.6 * traveltimeConst);
                }
            }

            // Depth follows the bullet's lower edge so it sorts with scenery by Y; probes and
            // dummies keep their fixed depth.
            if (!sightBullet && !dummy)
            {
                if (DepthChange)
                {
                    Depth = Events.FindDepth(position.Y + (sprite.Height / 2)) - 0.1f;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + (sprite.Height / 2));
                }
            }
            lastposition = position;
            return retreat;
        }


        /// <summary>
        /// When the paddle moves along the ball's X direction, the ball speeds up by 1.3 and is
        /// raised to the paddle's per-frame movement if that is faster. For example, velocity.X 2
        /// becomes 2.6, then 4 if ChangeinPos.X is 4.
        /// </summary>
        public void ChangeXVelocity(HitObjects pongPaddle)
        {
            if (pongPaddle.velocity.X > 0 && velocity.X >= 0 || pongPaddle.velocity.X < 0 && velocity.X <= 0)
            {
                velocity.X = (float)(velocity.X * 1.3);
                if (velocity.X >= 0 && pongPaddle.ChangeinPos.X > 0) //maintaining velocity from slowly decelerating paddles)
                {
                    if (pongPaddle.ChangeinPos.X > velocity.X)
                    {
                        velocity.X = pongPaddle.ChangeinPos.X;
                    }
                }
                else if (velocity.X <= 0 && pongPaddle.ChangeinPos.X < 0)
                {
                    if (pongPaddle.ChangeinPos.X < velocity.X)
                    {
                        velocity.X = pongPaddle.ChangeinPos.X;
                    }
                }
            }
            else if (pongPaddle.velocity.X != 0)
            {
                // A paddle moving against the ball's X direction damps that component to 0.7 of
                // its value; a still paddle leaves it unchanged.
                velocity.X = (float)(velocity.X * 0.7);
            }

        }

        /// <summary>
        /// Same rules as ChangeXVelocity, applied to the Y component.
        /// </summary>
        public void ChangeYVelocity(HitObjects pongPaddle)
        {

            if (pongPaddle.velocity.Y > 0 && velocity.Y >= 0 || pongPaddle.velocity.Y < 0 && velocity.Y <= 0)
            {
                velocity.Y = (float)(velocity.Y * 1.3);
                if (velocity.Y >= 0 && pongPaddle.ChangeinPos.Y > 0) //maintaining velocity from slowly decelerating paddles)
                {
                    if (pongPaddle.ChangeinPos.Y > velocity.Y)
                    {
                        velocity.Y = pongPaddle.ChangeinPos.Y;
                    }
                }
                else if (velocity.Y <= 0 && pongPaddle.ChangeinPos.Y < 0)
                {
                    if (pongPaddle.ChangeinPos.Y < velocity.Y)
                    {
                        velocity.Y = pongPaddle.ChangeinPos.Y;
                    }
                }
            }
            else if (pongPaddle.velocity.Y != 0)
            {
                velocity.Y = (float)(velocity.Y * 0.7);
            }
        }

        /// <summary>
        /// Called after the X bounce on a reflectChangeType object has already flipped velocity.X,
        /// so the comparison uses the post-bounce direction.
        /// </summary>
        public void ChangeVelocity(HitObjects pongPaddle)
        {
            ChangeXVelocity(pongPaddle);
            ChangeYVelocity(pongPaddle);
        }

        /// <summary>
        /// Assumes speed is the current magnitude of velocity and is not 0; for example, a velocity
        /// of (3.6,-4.8) at speed 6 rescaled to 8 becomes (4.8,-6.4).
        /// </summary>
        public void ChangeSpeed(int NewSpeed)
        {

            velocity = (velocity / speed) * NewSpeed;
            speed = NewSpeed;
        }

        /// <summary>
        /// Draws one of three states: a dead bullet's pop until the animation finishes, a live
        /// bullet with its shadow, or a static dummy beam piece. Fist hitboxes are never drawn.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch, ref SpriteHolder Sprites, ref EventHolder Events)
        {
            if (!undrawable)
            {
                // Dead bullets already flagged for removal, such as consumed fists, skip the pop.
                if (!alive && !RemoveThis && !dummy)
                {
                    if (PopSprite == null)
                    {
                        // A timed-out shot gets a small pop that starts at alpha 150 and fades to
                        // 0 over 0.7; a shot that hit something gets the full-size pop.
                        if (TimeDeath)
                        {
                            PopSprite = new MySprite(Sprites.BulletPopSmall);
                            PopRect.Width = 30;
                            PopRect.Height = 30;
                            PopSprite.alpha = 150;
                            PopSprite.changeAlpha(0, 0.7, storeGameTime);
                        }
                        else
                        {
                            PopSprite = new MySprite(Sprites.BulletPop);
                        }

                        PopSprite.Animate(0, false);
                    }
                    if (Sprite == null)
                    {
                        // Centers the pop on the middle of the sprite, raised by Elevation like
                        // the bullet itself.
                        PopRect.X = (int)(position.X + (sprite.Width / 2) - (PopRect.Width / 2));
                        PopRect.Y = (int)(position.Y + (sprite.Height / 2) - (PopRect.Height / 2) - Elevation);
                        PopSprite.Draw(PopRect, Depth, 0, Vector2.Zero, spriteBatch, storeGameTime);
                    }

                    // The bullet stays in play until its pop has finished animating.
                    if (!PopSprite.isAnimating)
                    {
                        RemoveThis = true;
                    }
                }
                else if (alive)
                {
                    // Takes the shared event holder and initial depth on first draw, so depth is
                    // correct before any Update with DepthChange.
                    if (this.Events == null && !dummy && !DepthChange)
                    {
                        this.Events = Events;
                        Depth = Events.FindDepth(position.Y + (sprite.Height / 2));
                    }
                    DepthChange = false;
                    // The sprite is drawn Elevation pixels above its hitbox, and a faint shadow at
                    // alpha 40 sits on the hitbox itself.
                    spriteBatch.Draw(sprite, new Vector2(bulletRect.X, bulletRect.Y - Elevation), null, new Color(255, 255, 255, (int)Alpha), 0.0f, Vector2.Zero, 1f, SpriteEffects.None, Depth);
                    spriteBatch.Draw(Sprites.dropshadow, bulletRect, null, new Color(255, 255, 255, 40), 0.0f, Vector2.Zero, SpriteEffects.None, Depth);
                }
                else if (dummy)
                {
                    // Dummies draw at their stored top-left position, centered on the target set
                    // by the beam constructor.
                    spriteBatch.Draw(sprite, position, null, new Color(255, 255, 255, (int)Alpha), 0.0f, Vector2.Zero, 1f, SpriteEffects.None, Depth);
                }
            }
        }
    }
}
