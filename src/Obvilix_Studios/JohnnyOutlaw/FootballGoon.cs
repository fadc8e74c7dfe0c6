/*
 * An enemy that plays keep-away with George, an object that is thrown between enemies and can pass
 * through Johnny's hands. It comes in two variants. StoppinSal lunges at Johnny, tackles him and
 * passes George to teammates. PrancinRick chases whoever holds George, spins faster on a timer and
 * walks off with it. Each frame, Update acts only while Elevation is not above zero and cantAlert
 * is false: it first checks for a catch of George in flight, then runs the variant's behavior, and
 * it always ends in UniversalUpdate. Possession is spread across this enemy's hasGeorge,
 * Johnny.hasGeorge and George's HeldEnemy, which the branches below set as George changes hands.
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
    class FootballGoon : SightEnemies
    {
        Controls theControls;
        GeorgeToss GeorgeTosser;
        public bool hasGeorge;
        /// <summary>
        /// Longest pass distance, also given to GeorgeToss as its throw range; a pass also needs
        /// the target at least 100 away (Receiver) or 200 away (a backer).
        /// </summary>
        int throwDistance = 600;
        /// <summary>
        /// Both are set only through SetReceiver and stay null until then; the throw code checks
        /// each for null.
        /// </summary>
        FootballGoon Receiver;
        List<FootballGoon> Backers;
        List<Enemies> theEnemies;
        Background background;
        /// <summary>
        /// Game time before which George can't be thrown or stolen back; it is set ThrowTimeConst
        /// ahead when this enemy catches or takes George, and when it hands George to Johnny.
        /// </summary>
        double Throwtimer;
        double ThrowTimeConst = 1;

        public FootballGoon(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref Player player,
            ref Controls controls, ref List<HitObjects> theObjects, ref List<Enemies> TheEnemies, ref MyGameTime gameTime, ref Background theBackground)
        {
            eventHolder = events;
            bulletProof = true;
            // This enemy's own GeorgeToss makes each throw it does, and after a throw its George
            // becomes Johnny.TheTrueGeorge.
            GeorgeTosser = new GeorgeToss(ref sprites, ref player, ref controls, ref theObjects, ref gameTime, 0, throwDistance);
            theEnemies = TheEnemies;
            theControls = controls;
            background = theBackground;

            NotHostageable = true;

            sliding = false;
            Sprites = sprites;
            this.player = player;
            sightDistance = 320;

            soundDistance = 300;
            ThisEnemy = (EnemyType)Enemytype;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            // The spawn point is offset by the original movement track, and the same sum seeds
            // lastposition and FixedPosition.
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            sightcounter = rand.Next(60);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            // Only StoppinSal and PrancinRick are configured here; both set CantSee, and only Sal
            // sets PermanentDestination.
            switch (ThisEnemy)
            {
                case EnemyType.StoppinSal:
                    CantSee = true;
                    SpriteSheet = new MySprite(sprites.StoppinSal);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;

                    JumpSpeed = 7;
                    JumpTimeConst = .5f;
                    DodgeTimerConst = 99;
                    PermanentDestination = true;
                    break;

                case EnemyType.PrancinRick:
                    CantSee = true;
                    SpriteSheet = new MySprite(sprites.WildHog);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 5;

                    JumpSpeed = 8;
                    JumpTimeConst = 2;
                    DodgeTimerConst = 1.5f; //THIS IS A MOST IMPORTANT CONST!!!!
                    aimerTimeConst = 1.7f;
                    break;
           

            }
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            HP = health;
            MaxHP = HP;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // These are widened copies of the foot box, each sized from the hit-box width; for
            // example, a 30-wide hit box gives an X box 90 wide and a Y box 90 tall.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
        }

        /// <summary>
        /// Sets the passing targets. Whenever Sal may throw it tries Receiver first, and tries
        /// Backers only when Johnny is within 150. The list is kept by reference and may include
        /// this goon, which the throw loop skips.
        /// </summary>
        public void SetReceiver(FootballGoon theReceiver, List<FootballGoon> theBackers)
        {
            Receiver = theReceiver;
            Backers = theBackers;
        }

        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects,
            double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Johnny's foot-box center, not his sprite center, is used for every distance and
            // direction test below.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            // All AI below is skipped while Elevation is above zero or cantAlert is set;
            // UniversalUpdate at the end still runs.
            if (Elevation <= 0)
            {
                if (!cantAlert)
                {


                    #region Collision Reactions and Dodging

                    if (HP > 0)
                    {
                        
                    }

                    // For both types handled below, the switch sets CanDodge back to false in the
                    // same frame.
                    if (DodgeTimer < gameTime || HP == 0)
                    {
                        CanDodge = true;
                    }


                    if (HP <= 0)
                    {
                        wasCollidingJohnny = false;
                        velocity = Vector2.Zero;
                    }
                    // Catching George in flight: when the hit box passes CheckCatch, this enemy
                    // becomes the holder, drops any aim, starts a reload, stops, and must wait
                    // ThrowTimeConst before it can throw George or lose it.
                    if (Johnny.TheTrueGeorge != null && !Johnny.TheTrueGeorge.RemoveThis) if (Johnny.TheTrueGeorge.CheckCatch(objectRect))
                        {
                            hasGeorge = true;
                            Johnny.TheTrueGeorge.HeldEnemy = this;
                            targetAcquired = false;
                            Loaded = false;
                            reloadtimeup = gameTime + reloadtime;
                            velocity = Vector2.Zero;
                            Throwtimer = gameTime + ThrowTimeConst;
                        }

                    #endregion



                    switch (ThisEnemy)
                    {
                        case EnemyType.PrancinRick:
                            CanDodge = false;
                            if (HP > 0)
                            {

                                // By precedence this reads (reload done and not loaded) or HP <
                                // 20; below 20 HP Loaded is forced true every frame, so a spin
                                // that ends restarts on the next frame.
                                if (gameTime > reloadtimeup && !Loaded || HP < 20)          //reloads, and stays loaded once badly hurt
                                {
                                    Loaded = true;
                                }
                                if (HP > 80)                            //will not spin while it is still healthy
                                {
                                    Loaded = false;
                                    speed = 1;
                                    SpriteSheet.ResetFrameTime();
                                    JumpTimerSet = false;
                                }
                                // Worked cycle between 20 and 80 HP: loaded at time 10, it spins
                                // at speed 2 until 12 (JumpTimeConst 2), then reloadtimeup becomes
                                // 17 (reloadtime 5), so it spins 2 out of every 7 time units.
                                if (Loaded && !JumpTimerSet)            //will start spinning twice as fast and keep track of how long it has been spinning once it is loaded
                                {
                                    speed = 2;
                                    SpriteSheet.SetFrameTime(.1);
                                    JumpTime = gameTime + JumpTimeConst;
                                    JumpTimerSet = true;
                                }

                                if (JumpTimerSet && gameTime > JumpTime)            //unloads and resumes default frame speed when jump time is up
                                {
                                    speed = 1;
                                    SpriteSheet.ResetFrameTime();
                                    Loaded = false;
                                    JumpTimerSet = false;
                                    reloadtimeup = gameTime + reloadtime;
                                }



                                if (Johnny.hasGeorge)       //goes after johnny if he has George
                                {
                                    Move(JohnnyPos);
                                }

                                else if (!hasGeorge && !isJumping && Johnny.TheTrueGeorge != null && !Johnny.TheTrueGeorge.RemoveThis)
                                {
                                    // Reached only when neither Johnny nor this enemy holds George
                                    // and George still exists. A flying George is chased to its
                                    // landing point, a held one only when the holder is within
                                    // 200, and a loose one directly.
                                    pauseDestination = true;
                                    if (Johnny.TheTrueGeorge.hasDestination)                    //goes after George
                                    {
                                        Move(Johnny.TheTrueGeorge.GetEndPos(movementTrack));
                                    }

                                    else if (Johnny.TheTrueGeorge.HeldEnemy != null)                            //goes after the guy holding George
                                    {
                                        velocity = Vector2.Zero;
                                        if (Vector2.Distance(Johnny.TheTrueGeorge.HeldEnemy.center, center) <= 200)
                                        {
                                            Move(Johnny.TheTrueGeorge.HeldEnemy.center);
                                        }
                                    }

                                    else
                                    {
                                        MoveStart(Johnny.TheTrueGeorge.center);
                                    }
                                }

                                else if (Johnny.TheTrueGeorge != null && Johnny.TheTrueGeorge.HeldEnemy != null)
                                {
                                    // Reached when the branch above is skipped, for example when
                                    // this enemy already holds George. It stops and closes in on
                                    // the holder only from 200 or more away, so as the holder
                                    // itself (distance 0) it stays still until the block below
                                    // sets its velocity.
                                    velocity = Vector2.Zero;
                                    if (Vector2.Distance(Johnny.TheTrueGeorge.HeldEnemy.center, center) >= 200)
                                    {
                                        Move(Johnny.TheTrueGeorge.HeldEnemy.center);
                                    }
                                }

                                if (hasGeorge)
                                {
                                    // While holding George it can be used. When Used turns true,
                                    // George goes to Johnny and Throwtimer gives him
                                    // ThrowTimeConst before the steal check below can take George
                                    // back.
                                    isUsable = true;
                                    hasDialogues = true;

                                    if (Used)
                                    {
                                        isUsable = false;
                                        hasGeorge = false;
                                        Johnny.hasGeorge = true;
                                        Used = false;
                                        Throwtimer = gameTime + ThrowTimeConst;
                                    }


                                    // The carrier drifts up the screen (negative Y) at 1.5 and
                                    // steps sideways off any wall it bumps while not touching
                                    // Johnny.
                                    velocity.Y = -1.5f;
                                    if (isCollidingLeft && !wasCollidingJohnny)
                                    {
                                        velocity.X = 1;
                                    }
                                    else if (isCollidingRight && !wasCollidingJohnny)
                                    {
                                        velocity.X = -1;
                                    }

                                    // Once per time unit it turns its X velocity away from
                                    // Johnny's X; when both X values are equal it keeps its
                                    // previous X velocity.
                                    if (gameTime > aimerTime)
                                    {
                                        aimerTime = gameTime + 1;
                                        if (JohnnyPos.X > center.X)
                                        {
                                            velocity.X = -1;
                                        }
                                        else if (JohnnyPos.X < center.X)
                                        {
                                            velocity.X = 1;
                                        }
                                    }
                                }

                                // Steal: touching Johnny while he holds George takes it, but only
                                // after the Throwtimer grace period has passed.
                                if (wasCollidingJohnny && Johnny.hasGeorge)
                                {
                                    if (gameTime >= Throwtimer)
                                    {
                                        Johnny.hasGeorge = false;
                                        hasGeorge = true;
                                        if (Johnny.TheTrueGeorge != null)
                                        {
                                            Johnny.TheTrueGeorge.HeldEnemy = this;
                                        }
                                    }
                                }
                            }
                            break;

                        case EnemyType.StoppinSal:
                            CanDodge = false;


                            // Tackle: touching Johnny right after a lunge (wasJumping) knocks him
                            // back, makes him jump and switches the controls mode. If he carried
                            // George, Sal takes it and must wait ThrowTimeConst before passing.
                            if (wasCollidingJohnny && wasJumping)
                            {
                                Johnny.KickKnockBack(center);
                                theControls.SetMode(4, theControls.LevelSelect);
                                Johnny.Jump(gameTime);
                                velocity = Vector2.Zero;
                                if (Johnny.hasGeorge)
                                {
                                    Johnny.hasGeorge = false;
                                    hasGeorge = true;
                                    if (Johnny.TheTrueGeorge != null)
                                    {
                                        Johnny.TheTrueGeorge.HeldEnemy = this;
                                    }
                                    targetAcquired = false;
                                    Loaded = false;

                                    Loaded = false;

                                    reloadtimeup = gameTime + reloadtime;

                                    Throwtimer = gameTime + ThrowTimeConst;
                                }
                            }

                            // Pass order: Receiver if it is 100 to 600 away; otherwise, when
                            // Johnny is within 150, the first backer above Sal (smaller Y) that is
                            // 200 to 600 away; failing that, 400 straight up. For example, with
                            // Receiver 700 away, Johnny 120 away and a higher backer 300 away,
                            // George goes to the backer. With Johnny beyond 150 and no fitting
                            // Receiver, Sal keeps holding George.
                            if (hasGeorge && gameTime >= Throwtimer)
                            {
                                if (Receiver != null)
                                {
                                    if (Vector2.Distance(Receiver.center, center) <= throwDistance && Vector2.Distance(Receiver.center, center) >= 100)
                                    {
                                        GeorgeTosser.EnemyThrow(center, Receiver.center, movementTrack, ref Events, ref theEnemies, ref FiredBullets, ref background);
                                        hasGeorge = false;
                                        // Each throw replaces Johnny.TheTrueGeorge with the
                                        // tosser's George, so the catch and chase checks of every
                                        // goon follow the new flight.
                                        Johnny.TheTrueGeorge = GeorgeTosser.theGeorge;
                                    }
                                }

                                if (hasGeorge)
                                {
                                    if (Vector2.Distance(JohnnyPos, center) <= 150)
                                    {
                                        if (Backers != null) foreach (FootballGoon o in Backers)
                                            {
                                                if (o != this && o.center.Y < center.Y && Vector2.Distance(o.center, center) <= throwDistance && Vector2.Distance(o.center, center) >= 200)
                                                {
                                                    GeorgeTosser.EnemyThrow(center, o.center, movementTrack, ref Events, ref theEnemies, ref FiredBullets, ref background);
                                                    hasGeorge = false;
                                                    Johnny.TheTrueGeorge = GeorgeTosser.theGeorge;

                                                    break;
                                                }
                                            }

                                        if (hasGeorge)
                                        {
                                            GeorgeTosser.EnemyThrow(center, new Vector2(center.X, center.Y - 400), movementTrack, ref Events, ref theEnemies, ref FiredBullets, ref background);
                                            hasGeorge = false;
                                            Johnny.TheTrueGeorge = GeorgeTosser.theGeorge;
                                        }
                                    }
                                }

                                // After any throw Sal drops its aim and starts a reload, so it
                                // cannot aim another lunge for reloadtime (2).
                                if (!hasGeorge)
                                {
                                    Johnny.TheTrueGeorge.MovementTrackUpdate(movementTrack, ref Johnny);
                                    targetAcquired = false;
                                    Loaded = false;
                                    reloadtimeup = gameTime + reloadtime;
                                }

                            }
                            else if (!hasGeorge && !isJumping && Johnny.TheTrueGeorge != null && !Johnny.TheTrueGeorge.RemoveThis && Vector2.Distance(center, Johnny.TheTrueGeorge.center) <= 200)
                            {
                                // Sal goes for a free George only when it is within 200 and Sal is
                                // not lunging; both branches head for George's current center.
                                pauseDestination = true;
                                if (Johnny.TheTrueGeorge.hasDestination)                    //goes after George
                                {
                                    MoveStart(Johnny.TheTrueGeorge.center);
                                }

                                else
                                {
                                    MoveStart(Johnny.TheTrueGeorge.center);
                                }
                            }
                            else if (!hasGeorge)
                            {
                                // Lunge cycle: reload, spot Johnny within 270, stand still for a
                                // random delay, then JumpStart toward where Johnny is at that
                                // moment.
                                if (gameTime > reloadtimeup && !Loaded)
                                {
                                    Loaded = true;
                                }

                                if (!targetAcquired)
                                {
                                    pauseDestination = false;
                                }

                                if (Loaded && !targetAcquired && Vector2.Distance(JohnnyPos, center) < 270 && !isJumping)
                                {
                                    ((PointEvent)Events.EnemyAiming).Trigger(center, ThisEnemy);
                                    targetAcquired = true;
                                    velocity = Vector2.Zero;
                                    // rand.Next(2) gives 0 or 1 and NextDouble is below 1, so the
                                    // pause lasts from 0 up to just under 2 time units.
                                    targetTimer = gameTime + rand.Next(2) + rand.NextDouble();
                                    pauseDestination = true;
                                }

                                if (targetAcquired)
                                {
                                    if (gameTime > targetTimer)
                                    {
                                        targetAcquired = false;
                                        JumpStart(JohnnyPos);
                                    }
                                }

                                // Once the lunge is underway the charge is spent and the reload
                                // starts; for example, with reloadtime 2 a lunge at time 30 allows
                                // the next aim after 32.
                                if (Loaded && isJumping)
                                {
                                    targetAcquired = false;
                                    Loaded = false;
                                    reloadtimeup = gameTime + reloadtime;
                                    pauseDestination = false;
                                }
                            } 



                            // Advances Sal's jump every frame, whichever branch above ran.
                            Jump(gameTime);
                            break;
                    }
                }
            }

            // Runs every frame, including frames where the AI above was skipped.
            UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList); 
        }

        /// <summary>
        /// Punches never register on this enemy, and the rifle, explosion and shotgun checks below
        /// have empty bodies, so these hits have no effect through these overrides.
        /// </summary>
        public override bool CheckFistBullet(Bullet bullet)
        {
            return false;
        }

        public override void CheckEnemyRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
            
        }

        public override void CheckExplosion(Vector2 center, int ExplosionDamage, int jumpspeed, double jumpTime, ref EventHolder events)
        {

        }

        public override void CheckShotgunHit(double gameTime, Vector2 JohnnyCenter)
        {
            
        }

        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            // The George marker is centered on the enemy's center X, sits just above the top of
            // the sprite, and is drawn at the enemy's own Depth.
            if (hasGeorge)
            {
                spritebatch.Draw(Sprites.georgemark, new Vector2(center.X - (float)(.5f * (float)Sprites.georgemark.Width), position.Y - Sprites.georgemark.Height), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, Depth);
            }
            base.Draw(spritebatch, gameTime);
        }
    }
}
