/*
 * Drives a boss enemy that circles the player, then dashes at him three times and fires a rotating
 * ring of bullets. The constructor builds the sprite frame, the collision rectangles and the
 * timers. Each frame, Update moves through a fixed sequence. It decides the next attack from a
 * frame counter. It moves the boss in sub-steps, blocking each axis against the player and
 * scenery. It applies damage from overlapping bullets. Last, it resets the per-frame contact flag.
 * The attack steps share state through timetracker, targetAcquired, spinattack and hasHitJohnny,
 * which decide which branch fires on a given frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class NinjaBoss : MeleeEnemy
    {
        /// <summary>
        /// Top-left corner of the player's foot rectangle, refreshed at the start of every Update.
        /// </summary>
        public Vector2 JohnnyCorner;
        /// <summary>
        /// Counts Update calls while the boss is alive and alerted, not elapsed seconds; the attack
        /// timeline compares it to exact frame counts such as 200, 225 and 400.
        /// </summary>
        public double timetracker;
        /// <summary>
        /// Snapshot of the player's position minus movementTrack, so a jump fired a few frames
        /// later can add the current movementTrack back and still land where the player stood.
        /// </summary>
        private Vector2 targettracker;
        /// <summary>
        /// Sign follows the alternating spin direction: 12 or -12 on each volley.
        /// </summary>
        private int spinspeed;
        /// <summary>
        /// Holds no value in any code shown here.
        /// </summary>
        private int tempint;
        private bool spinattack;
        /// <summary>
        /// Flips on every ring volley so consecutive rings alternate direction.
        /// </summary>
        private bool clockwise;
        /// <summary>
        /// Passed to each ring bullet; 45 or -45 depending on direction.
        /// </summary>
        private int degrees;
        private Controls theControls;
        private bool hasHitJohnny;
        /// <summary>
        /// Offset from the boss's center to the player, captured alongside targettracker and reused
        /// as the leap vector after the boss strikes.
        /// </summary>
        private Vector2 savedLocation;


        /// <summary>
        /// Builds a new vector from the integer parts of each component, truncating toward zero:
        /// (3.7, -2.4) becomes (3, -2). Every snapshot in the dash timeline goes through this, so
        /// stored targets land on whole pixels.
        /// </summary>
        public Vector2 CopyLocation(Vector2 original)
        {
            long first = (long)original.X;
            long second = (long)original.Y;
            Vector2 final = new Vector2(first, second);
            return final;

        }



        /// <summary>
        /// Position is the spawn point plus the movement track offset, so the boss starts in
        /// scrolled world space. alerted starts true, so the attack timeline begins on the first
        /// Update with no sighting needed.
        /// </summary>
        public NinjaBoss(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref Controls theControls)
        {
            eventHolder = events;
            this.canBeKicked = false;
            timetracker = 0;
            Sprites = sprites;
            player = player;
            sightDistance = 320;
            soundDistance = 300;
            ThisEnemy = (EnemyType)Enemytype; rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            // Staggers sight checks with a random start from 0 to 59.
            sightcounter = rand.Next(60);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            sprite = sprites.samurai;
            bulletSprite = sprites.enemyBullet;
            fistbulletSprite = sprites.cannonball;
            speedDefault = 3;
            speed = speedDefault;
            reloadtime = 1.5;
            JumpSpeed = 25;
            JumpTimeConst = 0.2;
            DodgeTimerConst = 2;
            aimerTimeConst = 0.5;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            // The sheet is a 4 by 5 grid of frames, so one frame is a quarter of the sheet width
            // and a fifth of its height.
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            this.HP = health;
            this.MaxHP = HP;
            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // Collision uses only the bottom 30% of the frame, the feet, so the boss can overlap
            // objects visually above its feet.
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (spriteHeight * .7)), spriteWidth, (int)(spriteHeight * .3));

            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // The proximity box is three sprite widths wide; it flags objects the boss is near
            // rather than touching.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
            alerted = true;
            spinattack = false;
            clockwise = true;
            this.theControls=theControls;
        }
        /// <summary>
        /// Runs once per frame in this order: the death check, the attack logic, destination
        /// steering, sight and sound, the sub-stepped movement with collision, the bullet damage
        /// and the health bar. The attack logic is skipped entirely while cantAlert is set.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets,
          ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground,
          List<Enemies> EnemyList)
        {
            if (HP <= 0)
            {
                checkAlive(ref Events);

            }


            // Targeting uses the center of the player's feet rectangle, matching how the boss's
            // own center is taken from its feet.
            JohnnyPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);
            JohnnyCorner = new Vector2(Johnny.FootCollision.X, Johnny.FootCollision.Y);
            if (!cantAlert)
            {
                if (HP > 0)
                {
                    setFistPos();
                }

                // Re-enables dodging once the dodge cooldown passes, or when HP is exactly zero.
                if ((DodgeTimer < gameTime) || (HP == 0))
                {
                    CanDodge = true;
                }


                if (HP > 0)
                {
                    // Every aimerTimeConst (0.5 s) while no dash is locked, the boss moves to a
                    // point 100 units beside the player. That point depends on which quadrant the
                    // boss is in. Upper-right sends it to the player's right, right and
                    // level-or-below sends it below, lower-left sends it left, and left and
                    // level-or-above sends it above. Repeated, this walks it around the player in
                    // quarter steps.
                    if (aimerTime <= gameTime && !targetAcquired)
                    {
                        aimerTime = gameTime + aimerTimeConst;
                        if (center.X >= JohnnyPos.X && center.Y < JohnnyPos.Y)
                            MoveStart(new Vector2(JohnnyPos.X + 100, JohnnyPos.Y));
                        if (center.X > JohnnyPos.X && center.Y >= JohnnyPos.Y)
                            MoveStart(new Vector2(JohnnyPos.X, JohnnyPos.Y + 100));
                        if (center.X <= JohnnyPos.X && center.Y > JohnnyPos.Y)
                            MoveStart(new Vector2(JohnnyPos.X - 100, JohnnyPos.Y));
                        if (center.X < JohnnyPos.X && center.Y <= JohnnyPos.Y)
                            MoveStart(new Vector2(JohnnyPos.X, JohnnyPos.Y - 100));

                        // Scales whatever velocity is current by 1.5, so (2, -4) becomes (3, -6).
                        velocity.X = velocity.X * 1.5f;
                        velocity.Y = velocity.Y * 1.5f;

                    }

                    Jump(gameTime);
                }


                if (HP > 0 && alerted)
                {
                    // Starting from 0, the dash timeline runs as follows. At 200 the boss freezes
                    // and locks on. At 225, 265 and 305 it snapshots the player. At 240, 280 and
                    // 320 it jumps at the last snapshot. At 400 everything resets. Each step is
                    // skipped while a spin is active or after a strike.
                    timetracker++;
                    if (timetracker == 200 && !spinattack && !hasHitJohnny)
                    {
                        targetAcquired = true;

                        velocity.X = 0;
                        velocity.Y = 0;
                    }
                    if (timetracker == 225 && !spinattack && !hasHitJohnny)
                    {
                        // The target is stored relative to movementTrack so that scrolling between
                        // this frame and the jump, 15 frames later, does not shift where the boss
                        // lands.
                        targettracker = CopyLocation(JohnnyPos) - CopyLocation(movementTrack);
                        savedLocation = CopyLocation(JohnnyPos) - CopyLocation(center);
                    }
                    // Re-adds the current movementTrack: if the track moved by (10, 0) since the
                    // snapshot, the jump target moves by the same amount.
                    if (timetracker == 240 && !spinattack && !hasHitJohnny) JumpStart(targettracker+CopyLocation(movementTrack));
                    if (timetracker == 265 && !spinattack && !hasHitJohnny)
                    {
                        targettracker = CopyLocation(JohnnyPos) - CopyLocation(movementTrack);
                        savedLocation = CopyLocation(JohnnyPos) - CopyLocation(center);
                    }
                    if (timetracker == 280 && !spinattack && !hasHitJohnny) JumpStart(targettracker + CopyLocation(movementTrack));
                    if (timetracker == 305 && !spinattack && !hasHitJohnny)
                    {
                        targettracker = CopyLocation(JohnnyPos) - CopyLocation(movementTrack);
                        savedLocation = CopyLocation(JohnnyPos) - CopyLocation(center);
                    }
                    if (timetracker == 320 && !spinattack && !hasHitJohnny) JumpStart(targettracker + CopyLocation(movementTrack));
                    if (timetracker == 400 && !spinattack && !hasHitJohnny)
                    {
                        timetracker = 0;
                        targetAcquired = false;
                    }
                    // From frame 230 onward, contact with the player becomes a strike. It stuns
                    // the player for 1 s and grants 0.5 s of invincibility. It removes one HP and
                    // turns off every collision. It halves the jump time and leaps by
                    // savedLocation from the current center, then restarts the counter.
                    if (timetracker >= 230 && !spinattack&& !hasHitJohnny)
                    {
                        if (wasCollidingJohnny)
                        {
                            Johnny.StopActions();
                            Johnny.StopMovement(1, gameTime);
                            CantCollideJohnny = true;
                            CantCollide = true;
                            CantCollideEver = true;
                            Johnny.InvincibilityStart(.5, gameTime);
                            Johnny.HP--;
                            hasHitJohnny = true;
                            // Halves the stored constant itself, so each strike shortens later
                            // jumps again: 0.2 becomes 0.1, then 0.05.
                            JumpTimeConst = JumpTimeConst / 2;
                            JumpStart(center + savedLocation);
                            timetracker = 0;
                        }
                    }


                    // Fifteen frames after a strike, a spin starts with the counter set to 30, so
                    // the ring fires 15 frames later at 45.
                    if (timetracker == 15 && hasHitJohnny)
                    {
                        spinattack = true;
                        hasHitJohnny = false;
                        timetracker = 30;
                        hasHitJohnny = false;
                    }



                    // Math.Sqrt of the squared distance gives the true distance. If the player
                    // comes within 100 units while no dash is locked, a spin starts right away
                    // with the counter at 0. The ring then fires at frame 45 and the spin ends at
                    // 90.
                    if (!targetAcquired && Math.Sqrt(Vector2.DistanceSquared(JohnnyPos, center)) <= 100)
                    {
                        spinattack = true;
                        timetracker = 0;
                        targetAcquired = true;
                        velocity.X = 0;
                        velocity.Y = 0;
                    }



                    // Fires twelve CircleBullets from the boss's center that share direction,
                    // speed and angle. Only the float argument differs, running from 20 to 130 in
                    // steps of 10.
                    if (spinattack && timetracker == 45)
                    {
                        degrees = 45;
                        spinspeed = 12;
                        // On a clockwise volley both values are negated (degrees -45, spinspeed
                        // -12); either way the flag flips, so the next volley uses the opposite
                        // signs.
                        if (clockwise)
                        {
                            degrees = -degrees;
                            spinspeed = -spinspeed;
                            clockwise = !clockwise;
                        }
                        else clockwise = !clockwise;
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 120f, 360, degrees, ref Johnny,ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 110f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 100f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 90f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 80f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 70f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 60f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 50f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 40f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 30f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 20f, 360, degrees, ref Johnny, ref theControls));
                        FiredBullets.Add(new CircleBullet(bulletSprite, center, false, 1, movementTrack, gameTime, spinspeed, 130f, 360, degrees, ref Johnny, ref theControls));


                    }
                    // Ending the spin clears the lock and restores every collision flag that a
                    // strike or spin left off.
                    if (spinattack && timetracker == 90)
                    {
                        spinattack = false;
                        timetracker = 0;
                        targetAcquired = false;
                        CantCollide = false;
                        CantCollideEver = false;
                        CantCollideJohnny = false;
                    }
                }



            }//////END CANt ALERT



















            // Steering toward a set destination only runs while alive.
            if (hasDestination && HP > 0)
            {
                DestinationUpdate(movementTrack, gameTime);
            }

            setSight();

            SoundDetection(ref Events, gameTime);

            // Moves in speed sub-steps (three by default) of one velocity each. This makes a
            // frame's movement equal to speed times velocity, while collisions are still tested at
            // every small step.
            for (int i = 0; i < speed; i++)
            {
                // Flags are cleared per sub-step so a block from an earlier step does not carry
                // over.
                isCollidingUp = false;
                isCollidingDown = false;
                isCollidingLeft = false;
                isCollidingRight = false;
                couldCollideXleft = false;
                couldCollideXright = false;
                couldCollideYup = false;
                couldCollideYdown = false;


                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;
                // The X rectangle takes the new X with the old Y, and the Y rectangle the old X
                // with the new Y. This way each axis is tested on its own, and a diagonal move can
                // slide along a wall instead of stopping dead.
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(lastposition.Y + (spriteHeight * .7));
                CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                CouldCollideX.Y = (int)(lastposition.Y + (spriteHeight * .7));

                YCollisionRect.X = (int)lastposition.X;
                YCollisionRect.Y = (int)(position.Y + (spriteHeight * .7));
                CouldCollideY.X = (int)lastposition.X;
                CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;




                // Skipped entirely once a strike or spin has disabled collisions, letting the boss
                // pass through the player and scenery.
                if (HP > 0 && !CantCollide)
                {
                    // Touching the player's feet blocks the boss on the axis it is moving along
                    // and records the contact.
                    if (Johnny.FootCollision.Intersects(CollisionRect))
                    {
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

                    // The background check runs after the player checks, before the hit objects
                    // are tested.
                    CheckBGCollision(ref theBackground, movementTrack);


                    foreach (HitObjects bg in HitObjects)
                    {

                        // Only solid objects block; a non-solid or merely nearby object inside the
                        // wider proximity box sets a could-collide flag. The side it sets depends
                        // on whether the boss's last position is left or right of the object's
                        // center.
                        if (!isCollidingRight || !isCollidingLeft)
                        {
                            if (bg.collision && bg.objectRect.Intersects(CollisionRect))
                            {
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
                                if (CouldCollideX.Intersects(bg.objectRect))
                                {
                                    if (lastposition.X < bg.center.X)
                                    {
                                        couldCollideXright = true;
                                    }
                                    else if (lastposition.X > bg.center.X)
                                    {
                                        couldCollideXleft = true;
                                    }
                                }
                            }
                        }

                        // Same test on the vertical axis: an object whose center is below the
                        // boss's last position sets couldCollideYdown, one above it
                        // couldCollideYup.
                        if (!isCollidingUp || !isCollidingDown)
                        {
                            if (bg.collision && bg.objectRect.Intersects(YCollisionRect))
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
                                if (CouldCollideY.Intersects(bg.objectRect))
                                {
                                    if (lastposition.Y < bg.center.Y)
                                    {
                                        couldCollideYdown = true;
                                    }
                                    else if (lastposition.Y > bg.center.Y)
                                    {
                                        couldCollideYup = true;
                                    }
                                }

                            }
                        }
                    }










                }
                // Undoes only the blocked component of this sub-step's move. For example, moving
                // by (3, 2) into a wall on the right leaves only the 2 on Y. Mid-jump, the blocked
                // velocity is also zeroed.
                if (isCollidingUp && velocity.Y < 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping) { velocity.Y = 0; }
                }
                else if (isCollidingDown && velocity.Y > 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping) { velocity.Y = 0; }
                }
                if (isCollidingRight && velocity.X > 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping) { velocity.X = 0; }
                }
                else if (isCollidingLeft && velocity.X < 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping) { velocity.X = 0; }
                }

                // Any blocking contact ends a jump in progress.
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    JumpStop();
                    wasColliding = true;
                }
                else
                {
                    wasColliding = false;
                }
                // The next sub-step's X and Y tests are built from this position.
                lastposition = position;
            }
            // Rectangles are synced to the final position once after all sub-steps.
            posLastUpdate = position;
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;
            CollisionRect.X = (int)position.X;
            CollisionRect.Y = (int)(position.Y + (spriteHeight * .7));


            // From here on, center is the center of the feet rectangle, not of the whole sprite as
            // set in the constructor.
            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;



            shot = false;
            // Player bullets, or any bullet flagged to hit enemies, that overlap the full sprite
            // deal damage once. They are then marked dead so they cannot hit again next frame.
            foreach (Bullet bullet in FiredBullets)
            {
                if ((bullet.Good || bullet.hitsEnemies) && bullet.alive && HP > 0 && bullet.bulletRect.Intersects(objectRect))
                {
                    ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                    // Damage applies unless the type is BadCactus while collisions are off.
                    if (ThisEnemy != EnemyType.BadCactus || !CantCollide)
                    {
                        HP = HP - bullet.Damage;
                    }
                    if (!alerted)
                    {
                        reloadtimeup = gameTime + reloadtime;
                        alerted = true;
                    }
                    bullet.alive = false;
                    shot = true;
                }
            }
            // Runs after damage so a fatal bullet is handled in the same frame.
            checkAlive(ref Events);
            // Hits and kicks are ignored while collisions are disabled.
            if (!CantCollide)
            {
                if (this.isHit)
                {
                    ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                    alerted = true;
                    this.isHit = false;
                    if (isKicked)
                    {
                        Events.EnemyisKicked.Trigger(center, EnemyType.AxeMan);
                        // After a kick, the reload is delayed by half the reload time and dodging
                        // is blocked.
                        reloadtimeup = gameTime + reloadtime / 2;
                        CanDodge = false;
                        KickKnockBack(JohnnyPos, 4, JumpTimeConst);
                        this.isKicked = false;

                    }
                }
            }


            // The health bar is redrawn at the final position with the post-damage HP.
            healthBar.Update(position, gameTime, Depth, HP);
            // Clears the contact flag the movement loop sets, so each update begins without it.
            wasCollidingJohnny = false;
        }

    }
}
