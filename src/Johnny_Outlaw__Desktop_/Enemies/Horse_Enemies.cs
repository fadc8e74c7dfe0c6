using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class HorseEnemies:Enemies
    {
       /// <summary>
       /// Static, so it is shared by all instances; it is passed to both the sprite sheets and each
       /// NickTDSBullet.
       /// </summary>
       public static float resizeratio = 0.618034f;
        /// <summary>
        /// This is Johnny's foot point minus movementTrack, saved at the start of a TriggerHappy
        /// volley so the aim stays on the same ground spot while the screen scrolls.
        /// </summary>
        Vector2 oldJohnnyPos;
       public bool moving;

       /// <summary>
       /// Set after a full volley so a second one does not start at the same pause; it is cleared
       /// when the enemy leaves the pause.
       /// </summary>
       public bool doneshooting = false;
       public int FiringDirection;
       /// <summary>
       /// An offset of one unit from center; bullets aim at center plus this, so only its direction
       /// matters.
       /// </summary>
       public Vector2 ShootingPosition = Vector2.Zero;
       /// <summary>
       /// In degrees; HorseCircleGunner steps it by 15 per shot.
       /// </summary>
       public float BulletTheta = 0;

        /// <summary>
        /// Enemytype is cast to EnemyType. Values outside the listed cases hit the default branch
        /// and set no sprite sheet, speeds or timings here. OMT is added to pos so the enemy starts
        /// at the current scroll offset.
        /// </summary>
        public HorseEnemies(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref Player player)

        {
            FiringDirection=0;
            moving=false;
            eventHolder = events;
            sliding = false;
            Sprites = sprites;
            this.player = player;
            sightDistance = 320;
            soundDistance = 300;
            oldJohnnyPos = Vector2.Zero;
            onhorse = true;

            HorseSprite = new MySprite(sprites.onHorseSprite, 2, 1, resizeratio, new Rectangle(0, 0, 100, 100), 
                new Rectangle(0, 0, 100, 100), new Rectangle(0, 27, 100, 100), 0.2);

            ThisEnemy = (EnemyType)Enemytype;

            rotation = 0f;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            PermanentDestination = true;

            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new System.Random();

            // Next(60) gives 0 to 59.
            sightcounter = rand.Next(60);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;

            switch (ThisEnemy)//based on which enemy
            {
                case EnemyType.LongRange:
                    sprite = sprites.longrange;
                    SpriteSheet = new MySprite(sprite, 4, 5, resizeratio,//makes a SpriteSheet with previous built values
                        new Rectangle(0,0,100,100), new Rectangle(0,-20,100,120),
                        new Rectangle(0,0,100,100), 0.3);
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 4;
                    JumpTimeConst = 0.5f;
                    DodgeTimerConst = 3.0f;
                break;

                case EnemyType.Puncher:

                    SpriteSheet = new MySprite(sprites.nickknuckle, 4, 9, resizeratio,//makes a SpriteSheet with previous built values
                        new Rectangle(0,0,100,100), new Rectangle(0,-20,100,120),
                        new Rectangle(0,0,100,100), 0.3);
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5f;
                    JumpSpeed = 5;
                    JumpTimeConst = 1.0f;
                    DodgeTimerConst = 1.5f;
                    aimerTimeConst = 1.5f;

                    JumpedFromPos = Vector2.Zero;
                break;

                case EnemyType.BadCactus:
                    trips = true;
                    prickleResistant = true;
                    alerted = true;
                    CantSee = true;

                    SpriteSheet = new MySprite(sprites.runcan, 4, 5, resizeratio,//makes a SpriteSheet with previous built values
                        new Rectangle(0,0,100,100), new Rectangle(0,-20,100,120),
                        new Rectangle(0,0,100,100), 0.1);
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5f;
                    JumpSpeed = 2;
                    JumpTimeConst = 1.0f;
                    DodgeTimerConst = 1.5f;
                    aimerTimeConst = 1.5f;
                    break;

                case EnemyType.SittingDuck:
                    sprite = sprites.sittingduck;
                    SpriteSheet = new MySprite(sprites.sittingduck, 4, 5, resizeratio,//makes a SpriteSheet with previous built values
                        new Rectangle(0,0,100,100), new Rectangle(0,-20,100,120),
                        new Rectangle(0,0,100,100), 0.3);
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 3;
                    JumpTimeConst = 1.0f;
                    DodgeTimerConst = 10f;
                    aimerTimeConst = .75f;
                    break;


                case EnemyType.TriggerHappy:
                    sprite = sprites.bushwhacker;
                    
                    SpriteSheet = new MySprite(sprite, 4, 5, resizeratio,//makes a SpriteSheet with previous built values
                        new Rectangle(0,0,100,100), new Rectangle(0,-20,100,120),
                        new Rectangle(0,0,100,100), 0.3);
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 3;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 10f;
                    aimerTimeConst = 1f;
                    break;
                case EnemyType.HorseCircleGunner:
                    sprite = sprites.bushwhacker;
                   
                    SpriteSheet = new MySprite(sprite, 4, 5, resizeratio,//makes a SpriteSheet with previous built values
                        new Rectangle(0,0,100,100), new Rectangle(0,-20,100,120),
                        new Rectangle(0,0,100,100), 0.3);
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 3;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 10f;
                    aimerTimeConst = 1f;
                    break;
                case EnemyType.HorseWallGunner:
                    sprite = sprites.bushwhacker;
                    
                    SpriteSheet = new MySprite(sprite, 4, 5, resizeratio,//makes a SpriteSheet with previous built values
                        new Rectangle(0,0,100,100), new Rectangle(0,-20,100,120),
                        new Rectangle(0,0,100,100), 0.3);
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 3;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 10f;
                    aimerTimeConst = 1f;
                    break;

                 default:
                    break;
            }

          
            //sets these values to the default values
            defaultJumpSpeed = JumpSpeed;
            // These are taken after the switch so the defaults are the per-type values, not
            // whatever JumpSpeed held before.
            DefaultJumpTimeConst = JumpTimeConst;


            //width/height are the same design for all sprites
            spriteWidth = SpriteSheet.Width;
            // Read straight from SpriteSheet, so every type used must have set it in the switch
            // above.
            spriteHeight = SpriteSheet.Height;
            //a healthbar for boss fights
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);

            //health
            HP = health;
            MaxHP = HP;

           //sets center
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;


            //sets BGheight and Depth
            BGheight = events.BGheight();
            // Depth is keyed on the bottom edge so draw order follows where the feet are.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            //makes these three rectangles. objectRect is the area of the spirite on screen, spriteRect is just for drawing
            //CollisionRect is the enemies area of collision, since each sprite has tons of blank space, we only want collision
            //in the legs/feet
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0,0, spriteWidth, spriteHeight);
            // Only the bottom 30% of the sprite collides. Example: a 62 px sprite gives an offset
            // of 43 and a height of 18, since the casts drop fractions.
            CollisionRect = new Rectangle((int)position.X,(int) (position.Y+spriteHeight*(0.7)), spriteWidth, (int)(spriteHeight * (0.3)));
            YCollisionRect = CollisionRect;

            //Makes these two rectangles, this is calculated extra so that enemies can quickly calculate collision with
            //the two arrays of collisionRect, this one checks x distance from enemy location
            CouldCollideX = CollisionRect;
            // Three sprite widths wide, a cheap first test before the exact rectangle checks.
            CouldCollideX.Width = objectRect.Width*3;

            //Makes these two rectangles, this is calculated extra so that enemies can quickly calculate collision with
            //the two arrays of collisionRect, this one checks y distance from enemy location
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width*3;

            //All Horse stuff
            speed *= 3;
        }


        /// <summary>
        /// Each type runs its own firing logic first and then UniversalUpdate; the default case
        /// calls base.Update instead.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Aim and range checks use the centre of Johnny's feet, not his sprite centre.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            switch (ThisEnemy)
            {
                case EnemyType.LongRange:
                    if (HP > 0)
                    {
                        CanDodge = false;
                        aimerTime = gameTime + aimerTimeConst;
                        //stands still while shooting
                        if (!isJumping && fired)
                        {
                            moving = false;
                            velocity = Vector2.Zero;
                        }

                        // One shot per reload: once loaded it stops, fires when targetTimer
                        // passes, and fireNumber 1 ends the burst. With reloadtime 2 the 0.7 s gap
                        // never limits it, so it fires about every 2 s.
                        if (alerted)
                        {
                            Loaded = false;
                            if (gameTime >= reloadtimeup)
                                Loaded = true;

                            if (!isJumping && Loaded && !fired)
                            {
                                fired = true;
                                velocity = Vector2.Zero;
                            }

                            if (fired && !isJumping)
                            {
                                if (gameTime >= targetTimer)
                                {
                                    fireNumber++;
                                    targetTimer = gameTime + 0.7;
                                    //plays the shooting sound where the enemy is
                                    Events.EnemyShoots.Trigger(center, ThisEnemy);
                                    FiredBullets.Add(new NickTDSBullet(bulletSprite, center, JohnnyPos, false, 1.0f, movementTrack, gameTime, resizeratio, 12));//adds a bullet to the list
                                    //slows the bullet down to a speed of 4
                                    FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / FiredBullets[FiredBullets.Count - 1].speed * 4f;

                                    if (fireNumber == 1)//if it finished firing
                                    {
                                        //reload
                                        fireNumber = 0;
                                        reloadtimeup = gameTime + reloadtime;
                                        fired = false;
                                    }
                                }
                            }
                        }
                    }
                    UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
                    break;
                case EnemyType.Puncher:
                    if (HP > 0)
                    {
                        if (alerted)
                        {
                            //Determines if it should start jump
                            if (!fired)
                            {
                                // Within 150 px of Johnny's feet it stops, waits 0.25 s, then
                                // slides at him.
                                if (Vector2.Distance(JohnnyPos, center) < 150)
                                {
                                    targetTimer = gameTime + 0.25;
                                    fired = true;
                                    velocity = Vector2.Zero;
                                    pauseDestination = true;
                                }
                            }

                            if (fired)
                            {
                                if (gameTime >= targetTimer)
                                {
                                    if (HP > 0)
                                    {
                                        // The slide direction is fixed when it starts, toward
                                        // Johnny's centre at that moment. fired is never cleared
                                        // in this branch, so the charge happens once.
                                        if (!sliding)
                                        {
                                            //waits and then starts a jump
                                            StunSlide(Vector2.Normalize(Johnny.center - center) * 10, Vector2.Normalize(Johnny.center - center) * 10 / 30);
                                            fireNumber = 1;
                                            JumpedFromPos = position;
                                        }
                                        else
                                        {
                                            //if it finished the jump, skip this if statement now
                                            if (StunSlideUpdate())
                                            {
                                                // A slide that ends without a kick kills this enemy
                                                // and raises NicksKnuckleBool.
                                                if (!beenKicked)
                                                {
                                                    HP = 0;
                                                    alive = false;
                                                    velocity = Vector2.Zero;
                                                    NicksKnuckleBool = true;
                                                }
                                                
                                            }

                                        }
                                    }
                                    
                                }
                            }
                        }
                       
                    }
                    UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
                    break;
                case EnemyType.BadCactus:

                    UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);

                    break;
                case EnemyType.SittingDuck:

                    UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);

                    break;
                case EnemyType.TriggerHappy:
                     // Set on every update, so the constructor's tripled speed does not hold for
                     // this type.
                     speed = 4;
                    if (!fired)//whether it has fired
                    {

                        // A volley starts only at a firing pause; leaving the pause clears fired
                        // and doneshooting so the next pause fires again.
                        if (AtFiringPause)//just reached the end of the journey
                        {
                            //get ready and fire
                            fireNumber = 0;
                            fired = true;

                        }
                    }
                    if (!AtFiringPause && fired)
                    {
                        fired = false;
                        doneshooting = false;
                    }
                    if (fired && !doneshooting)
                    {
                        

                        // reloadtimeup is not set in this branch, so only targetTimer paces the
                        // shots.
                        if (gameTime >= targetTimer && gameTime >= reloadtimeup)
                        {
                            if (fireNumber == 0)//if just starting to fire, store the location of Johnny
                            {
                                // Stored only on the first shot, so all six aim around the same
                                // spot even if Johnny moves.
                                oldJohnnyPos = JohnnyPos - movementTrack;

                            }
                            JohnnyPos = oldJohnnyPos + movementTrack;
                            // Next(-100, 100) yields -100 to 99 per axis, spreading the volley.
                            JohnnyPos.X += rand.Next(-100, 100);
                            JohnnyPos.Y += rand.Next(-100, 100);

                            //each time it fires, it builds a bullet and adds it to an arrayList of FiredBullets
                            fireNumber++;
                            // The shots are 2/16 = 0.125 s apart, so six of them span 0.625 s.
                            targetTimer = gameTime + 2.0 / 16;
                            //plays the shooting sound where the enemy is
                            Events.EnemyShoots.Trigger(center,ThisEnemy);
                            FiredBullets.Add(new NickTDSBullet(bulletSprite, center, JohnnyPos, false, 1.0f, movementTrack, gameTime, resizeratio, 5));//adds a bullet to the list

                            if (fireNumber == 6)//if it finished firing		
                            {
                                //reload
                                fireNumber = 0;
                                fired = false;
                                doneshooting = true;
                            }
                        }
                    }
                    UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
                    break;
                case EnemyType.HorseCircleGunner:
                    if (!fired)//whether it has fired
                    {

                        if (AtFiringPause)//just reached the end of the journey
                        {
                            //get ready and fire
                            fireNumber = 0;
                            fired = true;

                        }
                    }
                    if (!AtFiringPause && fired)
                    {
                        fired = false;
                        doneshooting = false;
                    }
                    if (fired && !doneshooting)
                    {
                        

                        if (gameTime >= targetTimer && gameTime >= reloadtimeup)
                        {
                            // 24 shots 15 degrees apart make one full 360-degree ring, starting
                            // straight down.
                            if (fireNumber == 0)//if just starting to fire, aim straight down
                            {
                                ShootingPosition = new Vector2(0, 1);
                                BulletTheta = 0;

                            }
                            else
                            {
                                BulletTheta += 15;
                                ShootingPosition =
                                    Vector2.Transform(new Vector2(0, 1),
                                        Matrix.CreateRotationZ(MathHelper.ToRadians(BulletTheta)));

                            }
                         

                            //each time it fires, it builds a bullet and adds it to an arrayList of FiredBullets
                            fireNumber++;
                            // The shots are 1/16 s apart, so the ring takes 23 × 0.0625 = 1.4375
                            // s.
                            targetTimer = gameTime + 1.0 / 16;
                            //plays the shooting sound where the enemy is
                            Events.EnemyShoots.Trigger(center, ThisEnemy);
                            FiredBullets.Add(new NickTDSBullet(bulletSprite, center, center + ShootingPosition, false, 1.0f, movementTrack, gameTime, resizeratio, 5));//adds a bullet to the list

                            if (fireNumber == 24)//if it finished firing		
                            {
                                //reload
                                fireNumber = 0;
                                fired = false;
                                doneshooting = true;
                            }
                        }
                    }
                    UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
                    break;
                case EnemyType.HorseWallGunner:
                     speed = 5;
                    // The reverse of the other gunners: it fires while travelling and stops at a
                    // firing pause.
                    if (!fired)//whether it has fired
                    {
                       

                        if (AtFiringPause)//just reached the end of the journey
                        {
                            //stop shooting
                            doneshooting = true;
                            // moving starts false in the constructor and is set true only when
                            // leaving a pause.
                            moving = false;
                            fired = true;

                        }
                    }
                    if (!AtFiringPause && fired)
                    {
                        fired = false;
                        doneshooting = false;
                        moving = true;
                        fireNumber = 0;
                    }
                    if (moving && !doneshooting)
                    {
                       // Moves at 6 while a volley runs and at 5 otherwise.
                       speed = 6;

                        if (gameTime >= targetTimer && gameTime >= reloadtimeup)
                        {
                            // BulletTheta is not stepped here, so all twelve shots go straight
                            // down, leaving a line along the path.
                            if (fireNumber == 0)//if just starting to fire, aim straight down
                            {
                                ShootingPosition = new Vector2(0, 1);
                                BulletTheta = 0;

                            }
                           


                            //each time it fires, it builds a bullet and adds it to an arrayList of FiredBullets
                            fireNumber++;
                            // The shots are 0.125 s apart, so twelve of them span 1.375 s.
                            targetTimer = gameTime + 2.0 / 16;
                            //plays the shooting sound where the enemy is
                            Events.EnemyShoots.Trigger(center, ThisEnemy);
                            FiredBullets.Add(new NickTDSBullet(bulletSprite, center, center + ShootingPosition, false, 1.0f, movementTrack, gameTime, resizeratio, 6));//adds a bullet to the list

                            if (fireNumber == 12)//if it finished firing		
                            {
                                //reload
                                fireNumber = 0;
                                fired = false;
                                doneshooting = true;
                            }
                        }
                    }
                    UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
                    break;
                default:
                    CanDodge = false;
                    //build to use general update function with each of these
                    base.Update(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
                    break;
            }






        }


    }
}
