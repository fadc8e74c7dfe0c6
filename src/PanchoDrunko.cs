/*
 * A boss enemy whose Update runs once per frame as a flag-driven state machine. While HP is above
 * zero it starts a 40-shot gatling phase when HP first drops past two thirds and again past one
 * third. It also handles a stun when prickled, a short reflect barrier raised against nearby
 * player bullets, chasing, a two-leg dodge jump, and one of five attack patterns picked after a
 * reload delay. It then moves in collision-checked sub-steps against Johnny, the background and
 * hit objects, takes bullet damage and updates its health bar. The flags fired, GatlingBlow,
 * isReflecting, isJumping and Stunned block one another, so the order of the stages inside Update
 * matters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class PanchoDrunko : MeleeEnemy
    {
        /// <summary>
        /// HP as it stood at the end of the previous threshold check; the gatling thresholds are
        /// tested only on frames where HP differs from this value.
        /// </summary>
        int LastHP;
        /// <summary>
        /// Game time at which the current stun ends; it is set once per prickle and checked every
        /// frame.
        /// </summary>
        double StunTimeUp;
        /// <summary>
        /// Stun length added to game time when prickled, so a stun lasts 2 time units.
        /// </summary>
        double StunTime = 2;
        /// <summary>
        /// True once reloadtimeup has been scheduled for the next attack, which stops it being
        /// pushed forward on every idle frame; it is cleared when an attack is chosen or a gatling
        /// phase starts.
        /// </summary>
        bool reloadtimeSet = false;
        /// <summary>
        /// Johnny's position with movementTrack subtracted, taken when an attack is decided; adding
        /// the current movementTrack back gives the same point under the latest track offset.
        /// </summary>
        Vector2 oldJohnnyPos;
        /// <summary>
        /// The boss's own center, stored without the track offset when a dodge jump starts; after
        /// the jump reaches Johnny, the boss jumps back here.
        /// </summary>
        Vector2 oldAttackPos;
        /// <summary>
        /// 0 dodge jump, 1 three-shot spread, 2 eight-shot spread, 3 machine gun, 4 fist punch.
        /// </summary>
        int AttackType;
        /// <summary>
        /// The barrier put into the shared HitObjects list while reflecting; each reflect replaces
        /// the reference, and the barrier is removed on reflect timeout or when prickled.
        /// </summary>
        HitObjects ReflectBarrier;
        /// <summary>
        /// Copies of the jump speed and time captured in the constructor.
        /// </summary>
        int defaultJumpspeed;
        double defaultJumptime;

        /// <summary>
        /// Kept so they can be handed to every ForceBullet; the controls are also switched to mode
        /// 4 when a dodge jump reaches Johnny.
        /// </summary>
        List<Enemies> theEnemies;
        Controls theControls;

        /// <summary>
        /// While true, the boss does no other action until reflectTimeUp passes.
        /// </summary>
        bool isReflecting = false;
        double reflectTimeUp;

        /// <summary>
        /// First leg of the dodge jump, aimed at where Johnny stood; the second flag marks the
        /// faster retry jump made if the first one misses.
        /// </summary>
        bool DamageJumping = false;
        bool DamageJumping2 = false;

        /// <summary>
        /// Number of finished gatling phases: 0 arms the two-thirds threshold and 1 arms the
        /// one-third threshold.
        /// </summary>
        int gatlingCount = 0;
        bool GatlingBlow = false;

        /// <summary>
        /// Places the boss at pos + OMT and sets its sprite boxes, depth, combat constants and
        /// health; HP, MaxHP and LastHP all start at health, so the first Update sees no HP change.
        /// For example, pos (100, 200) with OMT (50, 0) starts at (150, 200).
        /// </summary>
        public PanchoDrunko(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> Enemies, ref Controls controls)
        {
            eventHolder = events;
            canBeKicked = false;

            theEnemies = Enemies;
            theControls = controls;

            Sprites = sprites;

            rotation = 0.0f;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            // position, lastposition and FixedPosition all start at the same point, so the first
            // movement step has no stale previous position to test against.
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            // reloadtimeup is an absolute game time; it is overwritten before the first attack
            // because reloadtimeSet starts false.
            reloadtimeup = 3.0;
            DodgeTimer = 0;
            animationTimer = 0.0;
            originalMovementTrack = OMT;
            bulletProof = false;
            prickleResistant = false;
            NotHostageable = true;

            bulletSprite = sprites.enemyBullet;
            fistbulletSprite = sprites.cannonball;

            speedDefault = 1;
            speed = speedDefault;
            reloadtime = 3;
            JumpSpeed = 7;
            // The inherited defaultJumpSpeed and DefaultJumpTimeConst, set just below, are what
            // Update uses to restore the jump after the retry leg.
            defaultJumpspeed = JumpSpeed;
            JumpTimeConst = 0.5;
            defaultJumptime = JumpTimeConst;
            DodgeTimerConst = 1.0;
            aimerTimeConst = 1.0;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            SpriteSheet = new MySprite(sprites.PanchoDrunko);
            bulletSprite = sprites.enemyBullet;
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            // A first center from the sprite size only; every Update recomputes center as the
            // center of the foot box.
            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            // Drawing depth comes from the sprite's bottom edge, meaning where its feet are.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // The near-miss probes are three hitbox widths long; note that the Y probe's height is
            // also taken from the width.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;

            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = health;
            LastHP = health;
        }

        /// <summary>
        /// Advances the boss by one frame: the combat state machine runs first, then the movement
        /// sub-steps, then bullet reaction and damage, then the health bar. All combat logic is
        /// skipped while cantAlert is set, and most of it is skipped once HP reaches zero.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Movement, the gatling aim and the spreads use Johnny's foot-box center, while the
            // machine gun, the stun shot and the dodge use Johnny.center. It is re-read every
            // frame, so changes made to it below last one frame only.
            JohnnyPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);

            setSight();
            if (!cantAlert)
            {
                // The boss alerts itself at once, so the only gate on its behaviour is cantAlert.
                if (!alerted)
                {
                    alerted = true;
                }

                if (HP > 0 && alerted)
                {
                    // A kick clears CanDodge; it comes back only once game time passes DodgeTimer.
                    if (gameTime >= DodgeTimer)
                    {
                        CanDodge = true;
                    }

                    if (LastHP != HP)
                    {
                        // Integer arithmetic works as (MaxHP*2)/3 and MaxHP/3. With MaxHP 30 the
                        // thresholds are 20 and 10, and with MaxHP 10 they are 6 and 3. A single
                        // drop past both thresholds starts only the first phase; the second phase
                        // waits for a later HP change.
                        if ((HP <= MaxHP * 2/3 && gatlingCount == 0) ||
                            (HP <= MaxHP / 3 && gatlingCount == 1)) //Reflect gatling blow
                        {
                            // Every other state is cancelled so the gatling phase runs alone. The
                            // boss becomes bullet-proof and prickle-resistant, and the first shot
                            // waits one time unit after the move toward Johnny begins.
                            fired = false;
                            GatlingBlow = true;
                            fireNumber = 0;

                            MoveStart(JohnnyPos);
                            targetTimer = gameTime + 1;

                            Stunned = false;
                            bulletProof = true;
                            speed = speedDefault;
                            isReflecting = false;
                            isJumping = false;

                            DamageJumping = false;
                            DamageJumping2 = false;

                            reloadtimeSet = false;
                            prickleResistant = true;
                        }
                    }

                    if (GatlingBlow)
                    {
                        if (gameTime >= targetTimer)
                        {
                            // Random.Next(-100, 100) gives -100 to 99 on each axis. JohnnyPos is
                            // re-read every frame, so the scatter does not build up from shot to
                            // shot.
                            JohnnyPos.X += rand.Next(-100, 100);
                            JohnnyPos.Y += rand.Next(-100, 100);
                            fireNumber++;
                            targetTimer = gameTime + 0.1;
                            Events.EnemyShoots.Trigger(center, ThisEnemy);
                            FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                            // Scales the new bullet's velocity by 4 / speed. The same step appears
                            // for the other bullets in this file with their own factors.
                            FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / FiredBullets[FiredBullets.Count - 1].speed) * 4;
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);

                            // 40 shots at 0.1 spacing take about 4 time units after the 1-unit
                            // wind-up. The phase then counts itself, schedules a reload, clears
                            // Loaded and drops the bullet and prickle immunity.
                            if (fireNumber >= 40)
                            {
                                gatlingCount++;
                                fireNumber = 0;
                                fired = false;
                                reloadtimeup = gameTime + reloadtime;
                                GatlingBlow = false;
                                bulletProof = false;
                                Loaded = false;
                                prickleResistant = false;
                            }
                        }
                    }

                    // Updated after the threshold test, so each HP change is examined exactly
                    // once.
                    LastHP = HP;

                    // Being prickled cancels the current attack and any reflect barrier and stops
                    // the boss. A stun starts only if one is not already running, so repeated
                    // prickles do not extend it.
                    if (prickled)
                    {
                        prickleResistant = true;
                        prickled = false;
                        fired = false;
                        fireNumber = 0;
                        velocity = Vector2.Zero;

                        if (ReflectBarrier != null)
                        {
                            HitObjects.Remove(ReflectBarrier);
                        }

                        if (!Stunned)
                        {
                            Stunned = true;
                            StunTimeUp = gameTime + StunTime;
                        }
                    }

                    // Refreshed before the attack block so the fist punch aims at the current fist
                    // position.
                    setFistPos();

                    // StunTimeUp starts at 0, so this test passes on most frames; only the Stunned
                    // flag decides whether anything happens. When a stun ends, the boss fires one
                    // ForceBullet at Johnny with its velocity scaled by 8 / speed and jumps toward
                    // him.
                    if (StunTimeUp <= gameTime)
                    {
                        if (Stunned)
                        {
                            prickleResistant = false;
                            Stunned = false;

                            FiredBullets.Add(new ForceBullet(bulletSprite, center, Johnny.center, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / FiredBullets[FiredBullets.Count - 1].speed) * 8;

                            JumpStart(Johnny.center);
                        }
                    }

                    // A reflect lasts 0.5 time units from the moment it was raised, after which
                    // its barrier leaves the shared HitObjects list.
                    if (isReflecting && reflectTimeUp <= gameTime)
                    {
                        isReflecting = false;

                        if (ReflectBarrier != null)
                        {
                            HitObjects.Remove(ReflectBarrier);
                        }
                    }

                    // Chasing happens only when the boss is fully idle and at most once per
                    // aimerTimeConst (1.0). Beyond 70 units it starts a move toward Johnny's feet,
                    // doubled on X and tripled on Y; the attack block below sets velocity to zero
                    // again once fired is set.
                    if (!GatlingBlow && !isReflecting && !fired && !isJumping && !Stunned && aimerTime <= gameTime)
                    {
                        if (Vector2.Distance(JohnnyPos, center) > 70)
                        {
                            aimerTime = gameTime + aimerTimeConst;
                            MoveStart(JohnnyPos);
                            velocity.X *= 2;
                            velocity.Y *= 3;
                        }
                    }

                    // Called every frame so that any running jump keeps advancing, whichever state
                    // started it.
                    Jump(gameTime);

                    //This code changes the direction of the jump after colliding with Johnny
                    if (DamageJumping || DamageJumping2)
                    {
                        // On contact the boss jumps back toward oldAttackPos. Johnny is knocked
                        // back from the boss's center, his controls are set to mode 4 and he is
                        // made to jump, and DodgeTimer moves forward by DodgeTimerConst.
                        if (wasCollidingJohnny)
                        {
                            DamageJumping = false;
                            DamageJumping2 = false;
                            JumpStart(oldAttackPos + movementTrack);
                            Johnny.KickKnockBack(center);
                            theControls.SetMode(4, theControls.LevelSelect);
                            Johnny.Jump(gameTime);
                            DodgeTimer = gameTime + DodgeTimerConst;
                        }
                    }

                    //Checks if the jump was going to Johnny, but did not hit
                    if (!isJumping && DamageJumping)
                    {
                        // The first leg landed without contact, so a second jump goes at Johnny's
                        // current center with speed 8 and time 0.5.
                        JumpStart(Johnny.center);
                        DamageJumping2 = true;
                        DamageJumping = false;
                        JumpSpeed = 8;
                        JumpTimeConst = 0.5;
                    }
                    else if (!isJumping && DamageJumping2)
                    {
                        // The retry leg has landed, so the jump speed and time go back to the
                        // constructor values.
                        DamageJumping2 = false;
                        JumpSpeed = defaultJumpSpeed;
                        JumpTimeConst = DefaultJumpTimeConst;
                    }

                    // New attacks are decided only while none of stun, jump, reflect or gatling is
                    // active.
                    if (!Stunned && !isJumping && !isReflecting && !GatlingBlow)
                    {
                        // Schedules the next attack reloadtime (3) units after the boss first
                        // becomes idle without an attack running.
                        if (!fired && !reloadtimeSet)
                        {
                            reloadtimeSet = true;
                            reloadtimeup = gameTime + reloadtime;
                        }

                        // At 300 units or more with CanDodge set, the dodge is chosen at once,
                        // without waiting for the reload timer.
                        if (CanDodge && !fired && Vector2.Distance(Johnny.center, center) >= 300)
                        {
                            AttackType = 0;
                            fired = true;
                            oldJohnnyPos = Johnny.center - movementTrack;
                        }
                        else if (!fired && reloadtimeup <= gameTime && reloadtimeSet)
                        {
                            reloadtimeSet = false;

                            // Within 130 units the fist punch is chosen, with a 0.2 wind-up.
                            // Otherwise Next(0, 4) picks 0 to 3, so a random dodge can also happen
                            // at closer range.
                            if (Vector2.Distance(Johnny.center, center) <= 130)
                            {
                                AttackType = 4;
                                targetTimer = gameTime + 0.2;
                            }
                            else
                            {
                                AttackType = rand.Next(0, 4);
                            }
                            fired = true;
                            oldJohnnyPos = Johnny.center - movementTrack;
                        }

                        if (fired && !GatlingBlow)
                        {
                            // The boss stands still for as long as an attack is running.
                            velocity = Vector2.Zero;

                            if (AttackType == 0) //Dodge
                            {
                                // The jump targets Johnny's stored position under the current
                                // track offset. fired is cleared on the same frame, so the dodge
                                // is handled from here on by the DamageJumping checks above.
                                JumpStart(oldJohnnyPos + movementTrack);
                                oldAttackPos = new Vector2(center.X - movementTrack.X, center.Y - movementTrack.Y);
                                DamageJumping = true;
                                fired = false;
                            }

                            else if (AttackType == 1) //3 shot spread
                            {
                                // Three shots 0.3 units apart: rotated +15°, then -15°, then
                                // straight at the aim point. The first shot can fire at once,
                                // because targetTimer may already be in the past.
                                if (gameTime >= targetTimer)
                                {
                                    fireNumber++;
                                    targetTimer = gameTime + 0.3;

                                    if (fireNumber == 1)
                                    {
                                        // The aim point is fixed on the first shot, so all three
                                        // shots are aimed around the same place even if Johnny
                                        // moves.
                                        oldJohnnyPos = JohnnyPos - movementTrack;
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        targetPos = JohnnyPos - center;
                                        // Rotates the offset from the boss's center about the Z
                                        // axis before adding the center back. For example, the
                                        // offset (100, 0) rotated 15° becomes about (96.6, 25.9).
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(15)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        // The side shots get 4/6 of the starting velocity and the
                                        // centre shot 5/6.
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;
                                    }

                                    if (fireNumber == 2)
                                    {
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-15)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;
                                    }

                                    if (fireNumber >= 3)
                                    {
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, JohnnyPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        // The straight shot is slightly faster than the two angled
                                        // shots.
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 5;

                                        fired = false;
                                        fireNumber = 0;
                                    }
                                }
                            }

                            else if (AttackType == 2) //8 shot spread
                            {
                                // Eight bullets in four volleys 0.3 units apart, each a mirrored
                                // pair at ±5°, ±15°, ±30° and ±45° around one fixed aim point. The
                                // pairs at ±15°, ±30° and ±45° are added on later volleys.
                                if (gameTime >= targetTimer)
                                {
                                    fireNumber++;
                                    targetTimer = gameTime + 0.3;

                                    if (fireNumber == 1)
                                    {
                                        oldJohnnyPos = JohnnyPos - movementTrack;
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(5)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;

                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-5)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;
                                    }

                                    if (fireNumber == 2)
                                    {
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(15)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;

                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-15)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;
                                    }

                                    if (fireNumber == 3)
                                    {
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(30)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;

                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-30)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;
                                    }

                                    if (fireNumber == 4)
                                    {
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(45)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;

                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-45)));
                                        targetPos += center;

                                        FiredBullets.Add(new ForceBullet(bulletSprite, center, targetPos, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / 6) * 4;

                                        // The attack ends after the fourth volley; reloadtimeSet
                                        // is still false, so the next idle frame schedules a fresh
                                        // reload.
                                        fireNumber = 0;
                                        fired = false;
                                    }
                                }
                            }

                            //Machine gun
                            else if (AttackType == 3)
                            {
                                // Fifteen shots 0.4 units apart, each aimed at Johnny's live
                                // center, so this pattern tracks him, unlike the spreads.
                                if (gameTime >= targetTimer)
                                {
                                    fireNumber++;
                                    targetTimer = gameTime + 0.4;

                                    FiredBullets.Add(new ForceBullet(bulletSprite, center, Johnny.center, false, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime));
                                    FiredBullets[FiredBullets.Count - 1].velocity = (FiredBullets[FiredBullets.Count - 1].velocity / FiredBullets[FiredBullets.Count - 1].speed) * 4;
                                    // Each machine-gun bullet has Reset(1) applied after its
                                    // velocity is scaled.
                                    FiredBullets[FiredBullets.Count - 1].Reset(1);

                                    if (fireNumber >= 15)
                                    {
                                        fired = false;
                                        fireNumber = 0;
                                    }
                                }

                            }

                            //Fist punch
                            else if (AttackType == 4)
                            {
                                // After the 0.2 wind-up, a cannonball ForceBullet of kind 1 goes
                                // toward FistPos with a 0.25 timer. The attack ends on the next
                                // 0.2 tick.
                                if (gameTime >= targetTimer)
                                {
                                    fireNumber++;
                                    targetTimer = gameTime + 0.2;

                                    if (fireNumber == 1)
                                    {
                                        FiredBullets.Add(new ForceBullet(fistbulletSprite, center, FistPos, false, ref theEnemies, ref Johnny, ref theControls, 1, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.25);
                                    }

                                    if (fireNumber == 2)
                                    {
                                        fireNumber = 0;
                                        fired = false;
                                        // Setting this to true keeps the reload that had already
                                        // elapsed when the punch was chosen. If Johnny stays
                                        // close, another attack can be picked on the next idle
                                        // frame.
                                        reloadtimeSet = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Any destination movement set by MoveStart or a jump is advanced before the
                // position is stepped.
                if (hasDestination && HP > 0)
                {
                    DestinationUpdate(movementTrack, gameTime);
                }

                // Moves in speed sub-steps of one velocity each, so with no collisions the boss
                // moves speed × velocity per frame. With speed 1 that is a single step.
                for (int i = 0; i < speed; i++)
                {
                    isCollidingUp = false;
                    isCollidingDown = false;
                    isCollidingLeft = false;
                    isCollidingRight = false;

                    couldCollideXleft = false;
                    couldCollideXright = false;
                    couldCollideYup = false;
                    couldCollideYdown = false;

                    position.X += velocity.X;
                    position.Y += velocity.Y;

                    // Each axis is tested on its own: the X probe uses the new X with the previous
                    // Y, and the Y probe uses the previous X with the new Y, so being blocked on
                    // one axis still allows sliding along the other.
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    // The near-miss probes are placed from the previous position, one foot-box
                    // width or height back along each axis.
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;

                    if (HP > 0 && !CantCollide)
                    {
                        // Johnny's feet block the boss like a wall, and any contact sets
                        // wasCollidingJohnny for the dodge-jump logic.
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
                        // Background collision is checked after the tests against Johnny and
                        // before those against hit objects.
                        CheckBGCollision(ref theBackground, movementTrack);
                        foreach (HitObjects o in HitObjects)
                        {
                            // An object test is skipped only when both directions on that axis are
                            // already blocked.
                            if (!isCollidingRight || !isCollidingLeft)
                            {
                                if (o.collision && o.objectRect.Intersects(CollisionRect))
                                {
                                    // The side is taken from the sign of the velocity, so zero X
                                    // velocity counts as blocked on the left.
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
                                    // Objects inside the wider probe set could-collide flags,
                                    // based on whether the previous X lies left or right of the
                                    // object's center.
                                    if (CouldCollideX.Intersects(o.objectRect))
                                    {
                                        if (lastposition.X < o.center.X)
                                        {
                                            couldCollideXright = true;
                                        }
                                        else if (lastposition.X > o.center.X)
                                        {
                                            couldCollideXleft = true;
                                        }
                                    }
                                }
                            }

                            // The same checks on the vertical axis, with a zero Y velocity counted
                            // as blocked upward.
                            if (!isCollidingUp || !isCollidingDown)
                            {
                                if (o.collision && o.objectRect.Intersects(YCollisionRect))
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
                                    if (CouldCollideY.Intersects(o.objectRect))
                                    {
                                        if (lastposition.Y < o.center.Y)
                                        {
                                            couldCollideYdown = true;
                                        }
                                        else if (lastposition.Y > o.center.Y)
                                        {
                                            couldCollideYup = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (isCollidingUp && velocity.Y < 0)
                    {
                        // The step on a blocked axis is undone. During a jump, that axis's
                        // velocity is also zeroed so the jump stops pushing into the obstacle.
                        position.Y -= velocity.Y;

                        if (isJumping)
                        {
                            velocity.Y = 0;
                        }
                    }
                    else if (isCollidingDown && velocity.Y > 0)
                    {
                        position.Y -= velocity.Y;
                        if (isJumping)
                        {
                            velocity.Y = 0;
                        }
                    }

                    if (isCollidingRight && velocity.X > 0)
                    {
                        position.X -= velocity.X;
                        if (isJumping)
                        {
                            velocity.X = 0;
                        }
                    }
                    else if (isCollidingLeft && velocity.X < 0)
                    {
                        position.X -= velocity.X;
                        if (isJumping)
                        {
                            velocity.X = 0;
                        }
                    }

                    // Any block ends a running jump through JumpStop, which is how dodge jumps can
                    // end early.
                    if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                    {
                        JumpStop();
                        wasColliding = true;
                    }
                    else
                    {
                        wasColliding = false;
                    }

                    // Recorded per sub-step so the probes of the next step start from where this
                    // one ended.
                    lastposition = position;
                }
                // Boxes and center are rebuilt from the final position; center becomes the
                // foot-box center, not the sprite center.
                posLastUpdate = position;
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
                center.X = CollisionRect.Center.X;
                center.Y = CollisionRect.Center.Y;

                shot = false;

                foreach (Bullet b in FiredBullets)
                {
                    // A live player bullet within 100 units of an idle boss cancels its attack and
                    // raises a barrier for 0.5 units. isReflecting turns true at once, so the rest
                    // of this loop raises no more barriers.
                    if (!GatlingBlow && !isJumping && !isReflecting && !Stunned && b.Good && b.alive && HP > 0)
                    {
                        if (Vector2.Distance(b.center, center) < 100)
                        {
                            {
                                fired = false;
                                fireNumber = 0;
                                velocity = Vector2.Zero;
                                isReflecting = true;
                                reflectTimeUp = gameTime + 0.5f;
                                // The barrier copies the hit box with movementTrack subtracted, in
                                // the same offset-free form used for oldJohnnyPos.
                                HitObjects.Add(ReflectBarrier = new HitObjects(new Rectangle((int)(objectRect.X - movementTrack.X), (int)(objectRect.Y - movementTrack.Y), objectRect.Width, objectRect.Height), ref Events));
                                ReflectBarrier.reflectChangeType = true;
                            }
                        }
                    }

                    // Every overlapping player bullet is used up and raises the shot event, but it
                    // costs 1 HP only when the boss is not bullet-proof, which it is during a
                    // gatling phase.
                    if (b.Good && b.alive && HP > 0 && b.bulletRect.Intersects(objectRect))
                    {
                        b.alive = false;
                        ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);

                        if (!bulletProof)
                        {
                            HP -= 1;
                        }

                        shot = true;
                    }
                }
                // Death is checked after this frame's bullet damage has been applied.
                checkAlive(ref Events);

                if (isHit)
                {
                    ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                    alerted = true;
                    isHit = false;

                    // A kick pushes the boss away from Johnny's feet with strength 6 for 0.2 and
                    // disables the dodge until DodgeTimer passes.
                    if (isKicked)
                    {
                        Events.EnemyisKicked.Trigger(center, EnemyType.AxeMan);
                        CanDodge = false;
                        KickKnockBack(JohnnyPos, 6, 0.2);
                        isKicked = false;
                    }
                }
                // The health bar follows the final position and this frame's HP.
                healthBar.Update(position, gameTime, Depth, HP);

                // Cleared at the end of every Update.
                wasCollidingJohnny = false;
            }
        }

        /// <summary>
        /// Any overlap returns true so the fist bullet counts as a hit, but HP drops only while
        /// above half of MaxHP by integer division. With MaxHP 30, a hit at HP 16 with damage 5
        /// gives 11, and every later fist hit does nothing.
        /// </summary>
        public override bool CheckFistBullet(Bullet bullet)
        {
            if (bullet.bulletRect.Intersects(objectRect))
            {
                if (HP > MaxHP / 2)
                {
                    HP -= bullet.Damage;
                }
                return true;
            }

            return false;
        }
    }
}
