/*
 * Implements four enemy kinds that share one SightEnemies base: a dynamite thrower and three
 * gunmen. The constructor picks a sprite sheet and tuning values by type and builds the enemy's
 * rectangles. Each Update first handles death, then runs sight checks, then the type's branch.
 * Each branch moves toward the player on a timer, decides to attack inside a fixed range, and
 * fires a timed burst of shots or one throw, then waits reloadtime. The shared fields fired,
 * fireNumber, targetTimer, reloadtimeup and Loaded carry an attack across frames. UniversalUpdate
 * runs last on every call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class MoreEnemies : SightEnemies
    {
        /// <summary>
        /// The player's foot position at the start of a TriggerHappy burst, with movementTrack
        /// subtracted, so later shots aim at that same spot as the view shifts.
        /// </summary>
        Vector2 oldJohnnyPos;
        MyGameTime GameTime;
        List<Enemies> TheEnemies;

        public MoreEnemies(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> theEnemies, ref MyGameTime GTime)
        {
            TheEnemies = theEnemies;
            eventHolder = events;
            sliding = false;
            GameTime = GTime;
            Sprites = sprites;
            player = player;
            // Sight and hearing ranges handed to the SightEnemies logic.
            sightDistance = 320 ;
            soundDistance = 300;
            ThisEnemy = (EnemyType)Enemytype;

            
            rotation = 0;

            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5; 


            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
        
            Loaded = true;
            rand = events.RandomGenerator;
            // A random start between 0 and 59, so enemies created together do not all run their
            // sight checks on the same frames.
            sightcounter = rand.Next(60);
            reloadtimeup = 0;

            DodgeTimer = 0;
            animationTimer = 0;

            originalMovementTrack = OMT;
            GunSmoke = new MySprite(Sprites.GunSmoke);
            GunSmoke2 = new MySprite(Sprites.GunSmoke);
            EnemyRing = new MySprite(sprites.EnemyRing);

    // Only these four types get a sprite sheet and stats; any other value leaves SpriteSheet null
    // and the defaults in place.
    switch (ThisEnemy)
            {
                case EnemyType.BombAgent:
                    SpriteSheet = new MySprite(sprites.BombAgent);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 3;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 5;
                    aimerTimeConst = 0.8;

                    break;
                case EnemyType.SittingDuck:
             
                    SpriteSheet = new MySprite(sprites.Sittingduck);
                    
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime =  1.5;
                    JumpSpeed = 3;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 10;
                    aimerTimeConst = 0.5;

                    GunPosLeft1 = new Vector2(-5, 27);
                    GunPosDown = new Vector2(41, 37);
                    break;
                case EnemyType.TriggerHappy:

                    SpriteSheet = new MySprite(sprites.Bushwhacker);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 4;
                    JumpTimeConst = 0.6;
                    DodgeTimerConst = 10;
                    aimerTimeConst = 1;

                    GunPosLeft1 = new Vector2(-10, 27);
                    GunPosLeft2 = new Vector2(15, 27);
                    GunPosDown = new Vector2(-5, 30);
                    GunPosDown2 = new Vector2(40, 30);
                    break;

                case EnemyType.KidVengeance:

                    SpriteSheet = new MySprite(sprites.Bushwhacker);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 4;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 5;
                    aimerTimeConst = 1;

                    break;

            }

            // The per-type values are copied as defaults so later code can restore them after
            // changing JumpSpeed, JumpTimeConst or reloadtime.
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            originalReloadTime = reloadtime;
            
            #region spriteholders
            if (SpriteSheet == null)
            {

                spriteWidth = sprite.Width / spriteSheetScaleX;
                spriteHeight = sprite.Height / spriteSheetScaleY;


                objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
                CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * 0.7), spriteWidth, (int)(spriteHeight * 0.3));
                spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);


            }
            else
            {
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
                spriteWidth = SpriteSheet.Width;
                spriteHeight = SpriteSheet.Height;
            }

            #endregion

            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;


            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;



            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = HP;


            BGheight = events.BGheight();

            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            // These assignments replace the rectangles set in the region above. The collision box
            // becomes the bottom 30% of the sprite; for a sprite 60 high it starts 42 pixels below
            // position and is 18 pixels tall.
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);


            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * 0.7), spriteWidth, (int)(spriteHeight * 0.3));
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // Both widened boxes are sized from three times objectRect.Width. For a width of 40,
            // CouldCollideX is 120 wide and CouldCollideY is 120 tall.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;


        }



        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            if (HP <= 0)
            {
                if (alive)
                {
                    // A KidVengeance enemy drops a SecondGun item at its center minus
                    // movementTrack, but only while alive is still set before checkAlive runs.
                    if (ThisEnemy == EnemyType.KidVengeance)
                    {
                        HitObjects.Add(new Item(Item.ItemType.SecondGun, ref Sprites, center - movementTrack, ref Johnny, ref GameTime, ref Events, movementTrack));
                    }
                }
                this.checkAlive(ref Events);
            }


            // Enemies aim and measure range against the center of the player's foot box, not the
            // player's sprite center.
            JohnnyPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);

            // While cantAlert is set, sight, dodging and every type's behavior are skipped; only
            // UniversalUpdate still runs.
            if (!cantAlert)
            {
                    if (HP > 0)
                SightUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground);
                
                // Dodging is re-enabled once DodgeTimer has passed. SittingDuck and TriggerHappy
                // clear CanDodge again every update.
                if (DodgeTimer < gameTime || HP == 0)
                {
                    CanDodge = true;
                }


                switch (ThisEnemy)
                {
                    #region BombAgent



                    case EnemyType.BombAgent:
                         if (HP > 0)
                         {
                             if (alerted && !isJumping && !fired)
                             {
                                 // Every aimerTimeConst seconds (0.8 for this type), the enemy
                                 // takes a new GoofyMove step toward the player, but only while
                                 // more than 300 from the player's center. Inside that range it
                                 // stops closing in.
                                 if (aimerTime <= gameTime && Vector2.Distance(Johnny.center, center) > 300)
                                 {
                                     aimerTime = gameTime + aimerTimeConst;
                                     GoofyMove(JohnnyPos);
                                 }
                             }
                             else
                             {
                                 // While a throw is pending, the enemy stands still and MoveStop
                                 // holds it until the throw is released.
                                 if (!isJumping && fired)
                                 {
                                     moving = false;
                                     velocity = Vector2.Zero;
                                     MoveStop = true;
                                 }
                             }

                             Jump(gameTime);
                             // Jumping cancels a pending throw and clears Loaded.
                             if (isJumping)
                             {
                                 Loaded = false;
                                 fired = false;
                                 fireNumber = 0;
                             }   

                             if (alerted)
                             {
                                 // Loaded is rebuilt every update from the reload deadline, so it
                                 // is true exactly when gameTime has reached reloadtimeup.
                                 Loaded = false;

                                 if (gameTime >= reloadtimeup)
                                 {
                                     Loaded = true;

                                 }

                                 if (Loaded)
                                 {
                                     // A throw is committed when the player's feet are closer than
                                     // 300. It is released half a second later.
                                     if (!fired && Vector2.Distance(JohnnyPos, center) < 300)
                                     {

                                         targetTimer = gameTime + 0.5;

                                         fired = true;
                                         AttackType = 1;
                                         velocity = Vector2.Zero;
                                     }
                                 }

                                 if (fired)
                                 {
                                     if (gameTime > targetTimer)
                                     {
                                         // Example: the throw is committed at 10.0, released on
                                         // the first update after 10.5, and with reloadtime 2 the
                                         // enemy can commit again from about 12.5.
                                         FiredBullets.Add(new EnemyDynamite(center, Johnny.center, false, 4, 160, 160, ref Sprites, ref Events, ref HitObjects, ref TheEnemies, ref theBackground, ref FiredBullets, ref Johnny, movementTrack, this));

                                         MoveStop = false;
                                         fired = false;
                                         reloadtimeup = gameTime + reloadtime;
                                     }
                                 }
                             }
                         }
                        break;


                    #endregion
                    #region SittingDuck
                    case EnemyType.SittingDuck:
                        if (HP > 0)
                        {
                            // SittingDuck never dodges; CanDodge is forced off every update it is
                            // alive.
                            CanDodge = false;

                            #region MoveTowardsJohnny
                            if (alerted && !isJumping && !fired && !lostJohnnySight)
                            {
                                if (aimerTime <= gameTime)
                                {
                                    aimerTime = gameTime + aimerTimeConst;

                                    // A new GoofyMove every 0.5 seconds, sped up by half. Within
                                    // 150 of the player the velocity is zeroed, so the enemy holds
                                    // there.
                                    GoofyMove(JohnnyPos);
                                    velocity *= 1.5f;
                                }

                                if (Vector2.Distance(JohnnyPos, center) < 150)
                                {
                                    velocity = Vector2.Zero;
                                }
                            }
                            else
                            {
                                if (!isJumping && fired)
                                {
                                    moving = false;
                                    velocity = Vector2.Zero;
                                }
                            }
                            #endregion


                            Jump(gameTime);
                            if (alerted)
                            {

                                Loaded = false;

                                if (gameTime >= reloadtimeup)
                                {
                                    Loaded = true;

                                }

                                if (!isJumping && Loaded && !fired)
                                {
                                    // A shot sequence starts only when the player is in line of
                                    // sight and within 300. If sight fails, UnloadGun is called
                                    // instead.
                                    if (CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground))
                                    {

                                        if (Vector2.Distance(JohnnyPos, center) < 300)
                                        {
                                            fired = true;
                                            velocity = Vector2.Zero;
                                        }

                                    }
                                    else
                                    {
                                        UnloadGun(gameTime);
                                    }
                                }

                                if (fired && !isJumping)
                                {
                                    // No delay is set when firing starts, so the first shot goes
                                    // out on the first update past the previous targetTimer. Each
                                    // later shot waits 0.7 seconds.
                                    if (gameTime >= targetTimer)
                                    {
                                        fireNumber++;
                                        targetTimer = gameTime + 0.7;



                                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                                        FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));


                                        // Dividing velocity by speed / 4 rescales the new bullet.
                                        // With speed 8 its velocity is halved.
                                        FiredBullets[FiredBullets.Count - 1].velocity /= FiredBullets[FiredBullets.Count - 1].speed / 4;
                                        GunSmoke.Animate(0, false);

                                        // After the second shot, sight is checked again and the
                                        // count resets, so each burst is two shots 0.7 seconds
                                        // apart, followed by reloadtime (1.5 s).
                                        if (fireNumber == 2)
                                        {
                                            CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground);


                                            fireNumber = 0;

                                            reloadtimeup = gameTime + reloadtime;

                                            fired = false;




                                        }
                                    }
                                }
                            }
                        }
                        break;
                    #endregion
                    #region TriggerHappy
                    case EnemyType.TriggerHappy:

                        if (HP > 0)
                        {
                            CanDodge = false;

                            #region MoveTowardsJohnny
                            if (alerted && !isJumping && !fired && !lostJohnnySight)
                            {
                                if (aimerTime <= gameTime)
                                {
                                    aimerTime = gameTime + aimerTimeConst;

                                    // TriggerHappy uses Move rather than GoofyMove. It re-aims
                                    // every second at 1.5 times the speed and holds position
                                    // within 220 of the player.
                                    Move(JohnnyPos);

                                    velocity *= 1.5f;
                                }

                                if (Vector2.Distance(JohnnyPos, center) < 220)
                                {
                                    velocity = Vector2.Zero;
                                }
                            }
                            else
                            {
                                if (!isJumping && fired)
                                {
                                    moving = false;
                                    velocity = Vector2.Zero;
                                }
                            }
                            #endregion


                            Jump(gameTime);
                            if (alerted)
                            {

                                Loaded = false;

                                if (gameTime >= reloadtimeup)
                                {
                                    Loaded = true;

                                }



                                // Unlike BombAgent and KidVengeance, a jump does not clear fired
                                // here. The burst only pauses while isJumping is true and resumes
                                // on landing.
                                if (!isJumping && Loaded  )
                                {
                                  if (!fired)
                                     {
                                            if (CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground))
                                            {

                                                if (Vector2.Distance(JohnnyPos, center) < 300)
                                                {
                                                    // The burst begins 0.2 seconds after the decision.
                                                    targetTimer = gameTime + 0.2;
                                                    fired = true;
                                                    velocity = Vector2.Zero;
                                                }

                                            }
                                            else
                                            {
                                                UnloadGun(gameTime);
                                            }
                                        
                                }
                            }

                                if (fired && !isJumping)
                                {
                                    if (gameTime >= targetTimer)
                                    {
                                        if (fireNumber == 0)
                                        {
                                            
                                            // The target is stored once per burst with
                                            // movementTrack removed, then rebuilt with the current
                                            // movementTrack, so all 12 shots aim around where the
                                            // player stood when the burst began.
                                            oldJohnnyPos = JohnnyPos - movementTrack;


                                        }
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        // Random.Next excludes its upper bound, so each axis is
                                        // offset by -100 to 99 pixels.
                                        JohnnyPos.X += rand.Next(-100, 100);
                                        JohnnyPos.Y += rand.Next(-100, 100);

                                        fireNumber++;
                                        targetTimer = gameTime + 0.1;

                                        Events.EnemyShoots.Trigger(center, ThisEnemy);


                                        FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));


                                        // Bullets are rescaled by speed / 3 and given a lifetime
                                        // with SetTime using 2 as the duration.
                                        FiredBullets[FiredBullets.Count - 1].velocity /= FiredBullets[FiredBullets.Count - 1].speed / 3;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(GameTime.totalSeconds, 2);
                                        // Smoke alternates between the two gun-smoke sprites: even
                                        // counts use GunSmoke, odd counts GunSmoke2.
                                        if (fireNumber % 2 == 0)
                                        {
                                            GunSmoke.Animate(0, false);
                                        }
                                        else
                                        {
                                            GunSmoke2.Animate(0, false);

                                        }

                                        // A burst is 12 shots 0.1 seconds apart, so about 1.1
                                        // seconds of fire, then reloadtime (2 s).
                                        if (fireNumber == 12)
                                        {
                                            fireNumber = 0;

                                            reloadtimeup = gameTime + reloadtime;


                                            fired = false;




                                        }
                                    }
                                }
                            }
                        }

                        break;

                    #endregion
                    #region VENGEANCE


                    case EnemyType.KidVengeance:

                        if (HP > 0)
                        {


                            #region MoveTowardsJohnny
                            // KidVengeance does not check lostJohnnySight before approaching, and
                            // it starts firing on range alone, without calling CheckJohnnySight.
                            if (alerted && !isJumping && !fired)
                            {
                                if (aimerTime <= gameTime)
                                {
                                    aimerTime = gameTime + aimerTimeConst;

                                    Move(JohnnyPos);
                                    velocity *= 1.5f;
                                }

                                if (Vector2.Distance(JohnnyPos, center) < 220)
                                {
                                    velocity = Vector2.Zero;
                                }
                            }
                            else
                            {
                                if (!isJumping && fired)
                                {
                                    moving = false;
                                    velocity = Vector2.Zero;
                                }
                            }
                            #endregion
                            Jump(gameTime);

                            // A jump cancels the current burst and restarts the shot count.
                            if (isJumping)
                            {
                                fired = false;
                                fireNumber = 0;
                            }

                            if (alerted)
                            {

                                Loaded = false;

                                if (gameTime >= reloadtimeup)
                                {
                                    Loaded = true;

                                }
                                if (Loaded && !fired)
                                {
                                    if (Vector2.Distance(JohnnyPos, center) < 300)
                                    {
                                        targetTimer = gameTime + 0.2;
                                        fired = true;
                                        velocity = Vector2.Zero;

                                    }
                                }

                                if (fired && !isJumping)
                                {
                                    if (gameTime >= targetTimer)
                                    {
                                        // Each shot's aim point is jittered by -50 to 49 pixels on
                                        // each axis.
                                        JohnnyPos.X += rand.Next(-50, 50);
                                        JohnnyPos.Y += rand.Next(-50, 50);

                                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                                        double xdiff = (double)(JohnnyPos.X - (float)center.X);
                                        double ydiff = (double)(JohnnyPos.Y - (float)center.Y);


                                        // theta is the aim line's angle plus 90 degrees, so
                                        // rotating (15, 0) gives an offset perpendicular to the
                                        // aim. For a target directly to the right, atan(0) = 0,
                                        // and the offset becomes (0, 15), 15 pixels below center.
                                        // atan ignores the sign of xdiff, so a target directly to
                                        // the left gives the same offset. When xdiff is 0, the
                                        // division yields an infinity and atan returns plus or
                                        // minus 90 degrees.
                                        float theta = (float)Math.Atan(ydiff / xdiff);
                                        theta += MathHelper.ToRadians(90);

                                        Vector2 GunTransform;

                                        if (!HandSwap)
                                        {
                                            GunTransform = new Vector2(15, 0);
                                        }
                                        else
                                        {
                                            GunTransform = new Vector2(-15, 0);
                                        }

                                        GunTransform = Vector2.Transform(GunTransform, Matrix.CreateRotationZ(theta));

                                        // Start and target are shifted by the same offset, so the
                                        // bullet runs parallel to the center-to-player line, from
                                        // the hand selected by HandSwap.
                                        FiredBullets.Add(new Bullet(bulletSprite, center+GunTransform, JohnnyPos+GunTransform, false, 1, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].velocity /= FiredBullets[FiredBullets.Count - 1].speed / 4;

                                        fireNumber++;
                                        targetTimer = gameTime + 0.2;

                                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                                        // After every third shot the gun hand switches and the
                                        // next shot waits 0.4 seconds instead of 0.2. Twelve is a
                                        // multiple of three, so the burst-end check inside this
                                        // block is reached after four groups of three.
                                        if (fireNumber % 3 == 0)
                                        {
                                            HandSwap = !HandSwap;
                                            targetTimer = gameTime + 0.4;
                                            
                                            if (fireNumber == 12)
                                            {
                                                fireNumber = 0;

                                                reloadtimeup = gameTime + reloadtime;


                                                fired = false;




                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    #endregion

                }
            }

            // Runs on every call, including while cantAlert is set or HP is zero.
            UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);

        }
    }
}
