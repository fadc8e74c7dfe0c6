/*
 * An alerted shooter enemy that fires eight-bullet volleys, alternating left and right of a target
 * point it captures when each volley starts, then waits four seconds to reload. Each Update first
 * runs the alerted logic: ending a jump, reloading, starting a volley, and firing from it. It then
 * steps movement against Johnny's foot box and hit objects one axis at a time and refreshes the
 * rects and center. Last, it scans the fired bullets to dodge close player shots by jumping or to
 * take damage, and updates the health bar. SetShotAngles can give every Nth volley a different
 * spread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class GetLowJoe : Enemies
    {
        // Johnny's position when the volley started
        Vector2 oldJohnnyPos;

        /// <summary>
        /// Set only by SetShotAngles; while false, every volley uses defaultAngles.
        /// </summary>
        bool AlternateShotsOn = false;
        /// <summary>
        /// Counts volleys, not bullets. It goes up once when a volley starts, so ShotAngles stays
        /// the same for the whole volley.
        /// </summary>
        int shotCounter = 0;
        /// <summary>
        /// Half the spread in degrees: each bullet's target is rotated by plus or minus this value
        /// around the enemy's center.
        /// </summary>
        int ShotAngles = 0;
        int setShotAngles = 0;
        int defaultAngles = 5;
        /// <summary>
        /// Period of the alternate spread. It must be nonzero once SetShotAngles has run, because
        /// Update takes shotCounter modulo it and a zero would throw DivideByZeroException.
        /// </summary>
        int AngleFrequency;

        public GetLowJoe(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events)
        {
            // Stored before FindDepth is called below, which reads it through eventHolder.
            eventHolder = events;

            canBeKicked = false;
            // Fixed static textures used by all enemies
            Sprites = sprites;

            // Rotation in radians of sprite is always going to start at 0
            rotation = 0;
            // Number of width parts on the spritesheet
            spriteSheetScaleX = 4;
            // Height parts
            spriteSheetScaleY = 5;
            // facing down
            direction = 0;

            // Setting their position to the tile they're attached to
            position = pos + OMT;
            // lastposition and posLastUpdate start equal to position, so the first movement step
            // places the collision boxes at the spawn point.
            lastposition = pos + OMT;
            posLastUpdate = position;

            // Overwritten with center on every alerted frame and used as the origin and rotation
            // pivot of each shot.
            FixedPosition = pos + OMT;

            Loaded = true;

            rand = new Random();


            // Variables are described in the enemies class
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            sprite = sprites.longrange;

            bulletSprite = sprites.enemyBullet;
            speedDefault = 1;
            speed = speedDefault;
            // Seconds from the end of one volley to the earliest start of the next; Update adds it
            // to gameTime.
            reloadtime = 4;
            JumpSpeed = 4;
            // A dodge jump lasts one second from when it starts.
            JumpTimeConst = 1;
            // Zero means CanDodge turns true again on the first alerted frame after a jump ends.
            DodgeTimerConst = 0;
            CantCollide = false;

            NotHostageable = true;

            // Copy jumpspeed and const if we end up changing it
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            defaultAngles = 5;

            ShotAngles = defaultAngles;

            // Frame size is the sheet divided into a 4 by 5 grid, e.g. a 256 by 320 sheet gives 64
            // by 64 frames.
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            // The bar is twice the frame width; Update places it at center.X - spriteWidth, which
            // centers it over the sprite.
            healthBar = new HealthBar(health, spriteWidth * 2, 10, sprites);

            HP = health;
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            // Origin is relative to top left corner of image
            origin.X = (spriteWidth / 2);
            origin.Y = (spriteHeight / 2);

            // Set to match the background's Height
            BGheight = events.BGheight();

            // Set's the enemy's draw depth to proper value
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);

            // Rect for testing collision
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * .7), spriteWidth, (int)(spriteHeight * .3));
            // For a 64-pixel frame the foot box starts 44 pixels below position.Y and is 19 pixels
            // tall, the bottom 30 percent. The vertical copy is moved separately in Update so that
            // up and down blocking is tested apart from left and right.
            YCollisionRect = CollisionRect;

            // These rects are three times the objects width in respective axis so we can check
            // for collisions when the object would have moved through an object
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = (objectRect.Width * 3);

            CouldCollideY = CollisionRect;
            CouldCollideY.Height = (objectRect.Width * 3);
        }

        /// <summary>
        /// Enables a second spread: every AngleFrequency-th volley uses Angles and the rest use 5
        /// degrees. For example, SetShotAngles(15, 3) gives volleys 1 and 2 a 5-degree spread,
        /// volley 3 a 15-degree spread, and volley 6 the wider spread again.
        /// </summary>
        public void SetShotAngles(int Angles, int frequency)
        {
            AlternateShotsOn = true;
            setShotAngles = Angles;
            AngleFrequency = frequency;
        }

        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Sampled every frame, but the volley target copies it only when a volley starts.
            JohnnyPos = Johnny.center;

            // Don't collide with Johnny if unalerted
            if (!alerted)
            {
                // CantCollide also blocks bullet damage further down, so an unalerted enemy cannot
                // be hurt. Within Update it is cleared only where a jump ends.
                CantCollide = true;
            }
            // Do this if enemy is alive
            if (HP > 0 && alerted)
            {
                if (pauseDestination == true)
                {
                    // Set by the dodge below, so the enemy stands still for the jump.
                    velocity = Vector2.Zero;
                }

                // Loaded is rebuilt every frame. It ends true only if a jump just finished or if
                // the reload time has passed with no volley under way.
                Loaded = false;
                // Jumping also serves as a dodge tactic during which the enemy cannot collide and tackle player, nor take damage
                if (isJumping == true && gameTime >= JumpTime)
                {
                    isJumping = false;
                    JumpTimerSet = false;
                    CantCollide = false;
                    CanDodge = false;
                    // The minimum duration on how long the enemy can be out of jumping and in dodging mode
                    DodgeTimer = gameTime + DodgeTimerConst;

                    // Ending a jump arms a volley at once, even before reloadtimeup, as long as
                    // none is in progress.
                    Loaded = true;
                    
                    speed = speedDefault;

                    pauseDestination = false;
                }
                // Once the cooldown time has passed, reload
                if (gameTime >= reloadtimeup && fired == false)
                {
                    Loaded = true;
                }

                // center comes from the end of the previous frame, so shots start where the sprite
                // was last drawn.
                FixedPosition = center;
                // Firing sequence
                if (Loaded == true && fired == false && isJumping == false)
                {
                    fired = true;
                    shotCounter++;

                    // Freezing the target here makes the whole volley aim at where Johnny stood
                    // when it began.
                    oldJohnnyPos = JohnnyPos;
                    fireNumber = 0;
                }

                if (AlternateShotsOn)
                {
                    // With frequency 3: shotCounter 3 % 3 == 0 picks setShotAngles, and 4 % 3 == 1
                    // goes back to the default.
                    if (shotCounter % AngleFrequency == 0)
                    {
                        ShotAngles = setShotAngles;
                    }
                    else
                    {
                        ShotAngles = defaultAngles;
                    }
                }

                // Fire the volley
                if (fired)
                {
                    // The shift by xDistance and yDistance is applied on every frame of the
                    // volley, before the timer check, so it builds up even on frames that fire
                    // nothing.
                    oldJohnnyPos.X = oldJohnnyPos.X - xDistance;
                    oldJohnnyPos.Y = oldJohnnyPos.Y - yDistance;
                    // targetTimer spaces the shots 0.2 seconds apart, so the eight bullets cover
                    // about 1.4 seconds after the first one.
                    if (gameTime >= targetTimer)
                    {
                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                        fireNumber++;

                        // fireNumber is incremented before the switch, so the first shot (1) takes
                        // case 1, and the sides alternate after that.
                        switch (fireNumber % 2)
                        {
                            case 0:
                                targetPos = oldJohnnyPos - FixedPosition;
                                // The target is turned about FixedPosition. For a target 100
                                // pixels to the right and 5 degrees, this case gives an offset of
                                // about (99.6, -8.7), and case 1 gives (99.6, 8.7).
                                targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-ShotAngles)));
                                targetPos = targetPos + FixedPosition;

                                FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos,false,1, movementTrack, gameTime));
                                if (longerBullets)
                                {
                                    // Reset is applied to the bullet just added, which is the last
                                    // element of the list.
                                    FiredBullets[FiredBullets.Count - 1].Reset(bulletTime);
                                }

                                targetTimer = gameTime + .2;
                                break;
                            case 1:
                                targetPos = oldJohnnyPos - FixedPosition;
                                targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(ShotAngles)));
                                targetPos = targetPos + FixedPosition;

                                FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                                if (longerBullets)
                                {
                                    FiredBullets[FiredBullets.Count - 1].Reset(bulletTime);
                                }

                                targetTimer = gameTime + .2;
                                break;
                        }

                        // After the eighth bullet, four to each side, the volley ends, and the
                        // next one cannot start before gameTime + reloadtime unless a jump ends
                        // first.
                        if (fireNumber >= 8)
                        {
                            reloadtimeup = reloadtime + gameTime;
                            fired = false;
                            Loaded = false;
                        }
                    }
                }

                // After a jump DodgeTimer equals its end time plus 0, so dodging is enabled again
                // once any later frame's time passes it.
                if (DodgeTimer < gameTime || HP == 0)
                {
                    CanDodge = true;
                }
            }

            if (hasDestination)
            {
                // Runs whether or not the enemy is alerted or alive.
                DestinationUpdate(movementTrack, gameTime);
            }

            setSight();

            // speed is 1 by default, so this normally takes a single step per frame.
            for (int i = 0; i < speed; i++)
            {
                // Reset Collision Bools
                isCollidingUp = false;
                isCollidingDown = false;
                isCollidingLeft = false;
                isCollidingRight = false;

                couldCollideXleft = false;
                couldCollideXright = false;
                couldCollideYup = false;
                couldCollideYdown = false;

                // Do speed amount of tiny updates per frame, to try to reduce floating point slip-ups
                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;

                // Foot Box Collision used for left/right collisions
                CollisionRect.X = (int)position.X;
                // The horizontal box uses the new X with the previous Y, and the vertical box
                // below uses the previous X with the new Y. A block on one axis therefore doesn't
                // stop sliding along the other.
                CollisionRect.Y = (int)(lastposition.Y + spriteHeight * .7);

                // Arrange the guide box in the x plane around the object
                CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                CouldCollideX.Y = (int)(lastposition.Y + spriteHeight * .7);
                
                // Arrange the foot box in the y plane according to space in front of the object
                // Up Down collision
                YCollisionRect.X = (int)lastposition.X;
                YCollisionRect.Y = (int)(position.Y + spriteHeight * .7);

                // Arrange the guide box in the y plane around the object
                CouldCollideY.X = (int)lastposition.X;
                CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;

                // A dead enemy, or one with CantCollide set, skips every blocking test, so a
                // jumping enemy passes through Johnny and hit objects.
                if (HP > 0 && !CantCollide)
                {
                    // Touching Johnny blocks only the direction of motion; with zero X velocity,
                    // no side flag is set.
                    if (Johnny.FootCollision.Intersects(CollisionRect))
                    {


                        // Collisions with the hero
                        wasCollidingJohnny = true;

                        if (velocity.X > 0)
                        {
                            isCollidingRight = true;
                        }
                        else if (velocity.X < 0)
                        {
                            isCollidingLeft = true;
                        }
                    }

                    if (Johnny.FootCollision.Intersects(YCollisionRect))
                    {
                        wasCollidingJohnny = true;
                        if (velocity.Y > 0)
                        {
                            isCollidingDown = true;
                        }
                        else if (velocity.Y < 0)
                        {
                            isCollidingUp = true;
                        }
                    }

                    // Collisions with HitObjects
                    foreach (HitObjects hitobjects in HitObjects)
                    {
                        if (!isCollidingRight || !isCollidingLeft)
                        {
                            if (hitobjects.collision && hitobjects.objectRect.Intersects(CollisionRect))
                            {
                                // Against hit objects, an X velocity of zero sets isCollidingLeft,
                                // unlike the Johnny test above.
                                if (velocity.X > 0)
                                {
                                    isCollidingRight = true;
                                }
                                else
                                {
                                    isCollidingLeft = true;
                                }
                            }
                            else if (!couldCollideXright || !couldCollideXleft)
                            {
                                if (CouldCollideX.Intersects(hitobjects.objectRect))
                                {
                                    if (lastposition.X < hitobjects.center.X)
                                    {
                                        couldCollideXright = true;
                                    }
                                    else if (lastposition.X > hitobjects.center.X)
                                    {
                                        couldCollideXleft = true;
                                    }
                                }
                            }
                        }

                        if (!isCollidingUp || !isCollidingDown)
                        {
                            if (hitobjects.collision && hitobjects.objectRect.Intersects(YCollisionRect))
                            {
                                if (velocity.Y > 0)
                                {
                                    isCollidingDown = true;
                                }
                                else
                                {
                                    isCollidingUp = true;
                                }
                            }
                            else if (!couldCollideYup || !couldCollideYdown)
                            {
                                if (CouldCollideY.Intersects(hitobjects.objectRect))
                                {
                                    if (lastposition.Y < hitobjects.center.Y)
                                    {
                                        couldCollideYdown = true;
                                    }
                                    else if (lastposition.Y > hitobjects.center.Y)
                                    {
                                        couldCollideYup = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Stop movement on collision
                if (isCollidingUp && velocity.Y < 0f)
                {
                    // A blocked step is undone by subtracting the same velocity on that axis only.
                    // The velocity itself is kept unless jumping, so the enemy keeps pressing on
                    // later steps.
                    position.Y = position.Y - velocity.Y;

                    // Stop speed while jumping
                    if (isJumping)
                    {
                        velocity.Y = 0;
                    }
                }
                else if (isCollidingDown && velocity.Y > 0f)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping)
                    {
                        velocity.Y = 0;
                    }
                }

                if (isCollidingRight && velocity.X > 0f)
                {
                    position.X = position.X - velocity.X;
                    // Stop speed while jumping
                    if (isJumping)
                    {
                        velocity.X = 0;
                    }

                }
                else if (isCollidingLeft && velocity.X < 0f)
                {
                    position.X = position.X - velocity.X;
                    // Stop speed while jumping
                    if (isJumping)
                    {
                        velocity.X = 0;
                    }
                }

                // Stop jumping if it collides into anything
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    // Any blocked side calls JumpStop; wasColliding reflects only the last step of
                    // the loop.
                    JumpStop();
                    wasColliding = true;
                }
                else
                {
                    wasColliding = false;
                }

                // Update collision check position
                lastposition = position;
            }

            // Holds the position after all steps of this frame.
            posLastUpdate = position;

            // Update Position & Collision rects, can only work in integer terms
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;

            CollisionRect.X = (int)position.X;
            CollisionRect.Y = (int)(position.Y + spriteHeight * .7);

            // This center becomes the shot origin on the next frame.
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;

            // Bullet Manager
            shot = false;
            // Compared to all the existing bullets
            foreach (Bullet enemybullets in FiredBullets)
            {
                // If close to enemy, dodge!
                if (!isJumping && enemybullets.alive && !enemybullets.hasReflected && enemybullets.Good && CanDodge &&
                    Vector2.Distance(enemybullets.position, position) < 100)
                {
                    // The dodge distance is measured from position, the top-left corner, not from
                    // center. The dodge test runs before the damage test for the same bullet, so a
                    // bullet that is both within 100 pixels and overlapping sets CantCollide first
                    // and does no damage while CanDodge is true.
                    JumpTime = gameTime + JumpTimeConst;
                    isJumping = true;
                    JumpTimerSet = true;
                    // Avoid collisions with enemy
                    CantCollide = true;
                    pauseDestination = true;
                }

                // Take damage from the player's bullets
                if (!CantCollide && enemybullets.Good && enemybullets.alive && HP > 0 && enemybullets.bulletRect.Intersects(objectRect))
                {
                    // Reached only when CantCollide is false, so a jumping or unalerted enemy
                    // ignores player bullets.
                    Events.EnemyisShot.Trigger(center, ThisEnemy);

                    // Each overlapping bullet removes one HP and is marked dead so it can't hit
                    // again. Several bullets can land in the same frame.
                    HP = HP - 1;
                    enemybullets.alive = false;
                    // If the hp is 0, stop all actions
                    if (HP == 0)
                    {
                        // The guard requires HP > 0 and each bullet removes exactly one, so HP
                        // stops at zero and this branch runs once.
                        PermanentDestination = false;
                        hasDestination = false;
                        isAiming = false;
                        targetAcquired = false;
                        fired = false;
                        Events.EnemyisDead.Trigger(center, ThisEnemy);
                        CanDodge = true;
                        isJumping = false;
                        pauseDestination = false;
                        velocity = Vector2.Zero;
                    }

                    shot = true;

                }
            }

            // Called after damage, so it sees this frame's HP.
            checkAlive(ref Events);

            if (isHit)
            {
                Events.EnemyisHit.Trigger(center, ThisEnemy);
                // The hit event fires once, then both flags are cleared so it doesn't repeat next
                // frame.
                isHit = false;
                if (isKicked)
                {
                    isKicked = false;
                }
            }

            // Drawn at the sprite's top edge, with the depth and HP from this frame.
            healthBar.Update(new Vector2(center.X - spriteWidth, position.Y), gameTime, Depth, HP);
            
            // Collision check
            wasCollidingJohnny = false;
        }
    }
}
