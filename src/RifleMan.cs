/*
 * Drives a boss that rides a stagecoach object: every frame Update pins it to the stagecoach, runs
 * a charged rifle that fires the laser at the player, and has StageCoachAttacks spray fans of
 * enemy bullets while the stagecoach's gun animates. Phase steers the fight: at a third of MaxHP
 * it moves from 0 to 1. In phase 1 the rifle is held unloaded, nothing in this class can damage
 * the boss, and the interface's boss bar is locked. In phase 2 the bar unlocks and the rifle and
 * the stagecoach both fire, with no pause between volleys. Damage arrives through player bullets
 * in Update and through the player's laser in CheckRifleHit, and Draw reads the same flags Update
 * sets to pick a frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Derives from Enemies and overrides Update, CheckRifleHit, CheckFistBullet and Draw; fields
    /// it uses without declaring, such as HP, fired, Loaded, spriteRect and reloadtimeup, are
    /// inherited.
    /// </summary>
    class RifleMan : Enemies
    {
        /// <summary>
        /// A boss version of the Tracker, has the same methods but it charges a 'laser' and when fired checks if player is hit and deals damage
        /// </summary>
        
        RaginStageman stagecoach;

        /// <summary>
        /// Seconds between the end of one stagecoach volley and the start of the next. Update sets
        /// it to 6 in alerted phase 1 and to 0 in phase 2, so phase 0 runs on this starting value
        /// of 3.
        /// </summary>
        double SCReloadTime = 3;
        /// <summary>
        /// Starts at 0 and becomes 1 when HP falls to a third of MaxHP; Update and Draw also handle
        /// 2. It is public, so other objects can read or set it.
        /// </summary>
        public int Phase = 0;

        /// <summary>
        /// Enemy list handed to the laser on every FireLaser and Update call.
        /// </summary>
        List<Enemies> theEnemies;
        /// <summary>
        /// Latest movement track, kept so that Draw, which receives none, can pass it to
        /// Laser.Draw.
        /// </summary>
        Vector2 moveTrack;
        /// <summary>
        /// A single beam object, reused for every rifle shot: it is fired, shaped and updated in
        /// Update and drawn in Draw.
        /// </summary>
        BigFuckoffLaser Laser;
        Background theBackground;

        /// <summary>
        /// Player point with the movement track taken out, stored when GunSpray starts a burst so
        /// that later shots can add the current track back.
        /// </summary>
        Vector2 OldJohnnyPos;

        /// <summary>
        /// Pattern of the running stagecoach volley, matched against the cases of the switch in
        /// StageCoachAttacks.
        /// </summary>
        int StageCoachAttackNum;
        /// <summary>
        /// True while a stagecoach volley is running; a new volley can start only when this is
        /// false and SCReloadTimeUp has passed.
        /// </summary>
        bool StageCoachFired;
        /// <summary>
        /// Bursts fired so far in the current volley. It ends the volley at 4 for patterns 0 and 1
        /// and at 5 for patterns 2 and 3, and chooses which pair of shots patterns 2 and 3 fire.
        /// </summary>
        int StageCoachFireNum;
        /// <summary>
        /// Game time after which the next volley may begin.
        /// </summary>
        double SCReloadTimeUp;

        /// <summary>
        /// Seconds between bursts within a volley: 0.5 for patterns 0 and 1, 0.7 for patterns 2 and
        /// 3.
        /// </summary>
        double SCfiretime;
        /// <summary>
        /// Game time after which the next burst may fire. It carries over between volleys, so a new
        /// volley's first burst fires at once if this time has already passed.
        /// </summary>
        double SCfiretimerUp;

        Interface theInterface;

        /// <summary>
        /// 0 gives one laser shot per load and a 7-second reload; any other value gives three shots
        /// and a 5-second reload.
        /// </summary>
        int difficulty;

        /// <summary>
        /// Stores the shared objects it is given and sets up sprite frames, rectangles and timers.
        /// The sheet is cut into 2 columns and 4 rows, so a 200 x 400 image gives 100 x 100 frames.
        /// CantCollide starts true, so player bullets pass through until Update ends the starting
        /// jump.
        /// </summary>
        public RifleMan(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref RaginStageman Stagecoach, ref List<Enemies> enemies, ref Background background, ref Interface TheInterface, int Difficulty)
        {
            
            difficulty = Difficulty;
            theInterface = TheInterface;
            eventHolder = events;
            canBeKicked = false;
            Sprites = sprites;
            theBackground = background;
            alive = true;
            rotation = 0;
            theEnemies = enemies;
            spriteSheetScaleX = 2;
            spriteSheetScaleY = 4;
            Laser = new BigFuckoffLaser(ref sprites, 40, 900, true, true, ref events, true);

            stagecoach = Stagecoach;

            // Starting position only; from the first Update on, position is replaced each frame by
            // a point tied to the stagecoach.
            position = pos + OMT;
            lastposition = pos + OMT;
            posLastUpdate = position;
            FixedPosition = pos + OMT;

            Loaded = true;
            rand = new System.Random();
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;

            originalMovementTrack = OMT;

            sprite = sprites.rifleman;
            bulletSprite = sprites.enemyBullet;
            aimerSprite = sprites.rifleCrosshair;
            speedDefault = 3;
            speed = speedDefault;
            if (difficulty == 0)
            {
                reloadtime = 7;
            }
            else
            {
                reloadtime = 5;
            }
            JumpSpeed = 0;
            JumpTimeConst = 2;
            DodgeTimerConst = 6;
            aimerTimeConst = 0.5;
            // The crosshair sheet holds three frames side by side, and Draw moves between the
            // first two by shifting X.
            aimerRect = new Rectangle(0, 0, sprites.rifleCrosshair.Width / 3, sprites.rifleCrosshair.Height);
            aimerSpriteRect = aimerRect;
            isJumping = true;
            CantCollide = true;
            NotHostageable = true;
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            // The health bar is as wide as one frame.
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = health;
            // Center and origin both come from one frame's size; with 100 x 100 frames the origin
            // is (50, 50).
            center.X = (pos.X + spriteWidth / 2);
            center.Y = (pos.Y + spriteHeight / 2);
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // Collision covers only the bottom 30% of the frame: with spriteHeight 100 it starts
            // 70 pixels below the top and is 30 pixels tall.
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (spriteHeight * 0.70)), spriteWidth, (int)(spriteHeight * 0.30));
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
            ID = -1;

            isBoss = true;
        }

        /// <summary>
        /// Runs once per frame, and the order of steps matters: the phase check comes first, then
        /// the position lock, then the phase-specific flag resets, then the attacks. Laser updates,
        /// bullet hits, jump timers, the health bar and hurt timing run only while HP is above 0
        /// and the boss is alerted, so an unalerted boss takes no bullet damage here.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Enters phase 1 once, at a third of MaxHP; with MaxHP 30 the switch happens when HP
            // reaches 10. Clearing alerted sends the following frames through the unalerted
            // stagecoach branch.
            if (HP <= MaxHP / 3 && Phase == 0)
            {
                alerted = false;
                Phase = 1;
                theInterface.LockBossBar = true;
            }

            moveTrack = movementTrack;

            // Rides along with the stagecoach at a fixed offset of 40 pixels right and 30 up,
            // overriding any other movement.
            position.X = stagecoach.position.X + 40;
            position.Y = stagecoach.position.Y - 30;

            // Rifle aim point, refreshed every frame; shots 2 and 3 overwrite it with the stored
            // target.
            JohnnyPos = Johnny.center;

            // Runs on every frame of phase 1. It keeps the boss immune to both bullet and laser
            // damage in this class and drops the player's targeted state. It also pushes
            // reloadtimeup forward each frame so the rifle never reloads, which leaves only the
            // stagecoach attacking.
            if (Phase == 1)
            {
                bulletProof = true;
                Johnny.isTargetted = false;
                reloadtimeup = gameTime + reloadtime;
                fired = false;
                fireNumber = 0;
                Loaded = false;
                isAiming = false;
            }

            // Phase 2 reopens damage and unlocks the boss bar on every frame it is active.
            if (Phase == 2)
            {
                theInterface.LockBossBar = false;
                bulletProof = false;
            }

            // FixedPosition becomes the frame's centre and is the laser's origin for every shot.
            FixedPosition.X = position.X + spriteWidth / 2;
            FixedPosition.Y = position.Y + spriteHeight / 2;

            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;

            // In phase 1 the stagecoach keeps attacking while the boss is unalerted. When MaxHP is
            // positive, HP is already below MaxHP after the phase change. This path uses
            // SCReloadTime as the earlier phase left it.
            if (Phase == 1 && !alerted && HP < MaxHP)
            {
                StageCoachAttacks(gameTime, movementTrack, FiredBullets);
            }
            if (HP > 0 && alerted)
            {
                // Phase 0 runs stagecoach volleys together with the rifle cycle of load, aim and
                // fire.
                if(Phase == 0)
                {
                    StageCoachAttacks(gameTime, movementTrack, FiredBullets);
                    //Loads the gun
                    if (gameTime > reloadtimeup && Loaded == false)
                    {
                        Loaded = true;
                    }

                    //Sets gun up for firing
                    if (Loaded == true && isAiming == false && fired == false)
                    {
                        // Aiming starts once per load: fired stays true until the last shot, so
                        // this block cannot run again in the middle of a sequence. The first shot
                        // waits 3 seconds.
                        isAiming = true;
                        fired = true;
                        targetTimer = gameTime + 3;
                        Johnny.TargetJohnny(3, 2, gameTime, this);
                    }

                    //Fires the gun every 0.7 seconds, up to 3 times
                    if (fired == true && gameTime >= targetTimer)
                    {
                        // Timeline with difficulty above 0: aim at t, shots at t+3, t+3.7 and
                        // t+4.4, then reload until about t+9.4. On difficulty 0 the single shot at
                        // t+3 is followed by a reload until t+10.
                        fireNumber++;
                        targetTimer = gameTime + 0.7;

                        // Shot 1 stores the aim point with this frame's movement track taken out.
                        // For example, JohnnyPos (400, 300) with track (10, 0) gives targetPos
                        // (390, 300).
                        if (fireNumber == 1)
                        {
                            Laser.FireLaser(this.FixedPosition, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                            targetPos = JohnnyPos - movementTrack;
                            Laser.SetFinishTime(0.5, gameTime);
                            Laser.ExpandLaser(0, 0.5, gameTime);
                            Laser.FadeLaser(0, 0.3, gameTime);

                        }
                        else if (fireNumber == 2)
                        {
                            // Shots 2 and 3 aim at the stored point with the current track added
                            // back. With a later track of (25, 0) the beam goes to (415, 300),
                            // wherever the player has moved since. Before the usual finish, expand
                            // and fade calls, they call ExpandLaser with 60 and 80.
                            JohnnyPos = targetPos + movementTrack;
                            Laser.FireLaser(this.FixedPosition, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                            Laser.ExpandLaser(60, 0, gameTime);
                            Laser.SetFinishTime(0.5, gameTime);
                            Laser.ExpandLaser(0, 0.5, gameTime);
                            Laser.FadeLaser(0, 0.3, gameTime);
                        }
                        else if (fireNumber == 3)
                        {
                            JohnnyPos = targetPos + movementTrack;
                            Laser.FireLaser(this.FixedPosition, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                            Laser.ExpandLaser(80, 0, gameTime);
                            Laser.SetFinishTime(0.5, gameTime);
                            Laser.ExpandLaser(0, 0.5, gameTime);
                            Laser.FadeLaser(0, 0.3, gameTime);
                        }

                        // The shoot event is raised once per shot, not once per sequence.
                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                        // Ends the sequence after 1 shot on difficulty 0 and after 3 shots
                        // otherwise. Every rifle flag returns to unloaded, and the reload clock
                        // restarts from this shot.
                        if ((fireNumber == 3 && difficulty > 0) || (fireNumber == 1 && difficulty == 0))
                        {
                            fireNumber = 0;
                            fired = false;
                            isAiming = false;
                            targetAcquired = false;
                            Loaded = false;
                            reloadtimeup = gameTime + reloadtime;
                        }
                    }
                    
                    
                    
                }
                // Alerted phase 1 keeps only the stagecoach firing, with 6 seconds between
                // volleys.
                if (Phase == 1)
                {
                    SCReloadTime = 6;
                    StageCoachAttacks(gameTime, movementTrack, FiredBullets);
                }
                else if(Phase == 2)
                {
                    // Phase 2 repeats the phase 0 rifle cycle. With SCReloadTime at 0, a new
                    // stagecoach volley starts on the first frame after the last one ends, because
                    // the start test needs gameTime strictly greater than SCReloadTimeUp.
                    SCReloadTime = 0;
                    StageCoachAttacks(gameTime, movementTrack, FiredBullets);
                    //Loads the gun
                    if (gameTime > reloadtimeup && Loaded == false)
                    {
                        Loaded = true;
                    }

                    //Sets gun up for firing
                    if (Loaded == true && isAiming == false && fired == false)
                    {
                        isAiming = true;
                        fired = true;
                        targetTimer = gameTime + 3;
                        Johnny.TargetJohnny(3, 2, gameTime, this);
                    }

                    //Fires the gun every 0.7 seconds, up to 3 times
                    if (fired == true && gameTime >= targetTimer)
                    {
                        fireNumber++;
                        targetTimer = gameTime + 0.7;

                        if (fireNumber == 1)
                        {
                            Laser.FireLaser(this.FixedPosition, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                            targetPos = JohnnyPos - movementTrack;
                            Laser.SetFinishTime(0.5, gameTime);
                            Laser.ExpandLaser(0, 0.5, gameTime);
                            Laser.FadeLaser(0, 0.3, gameTime);

                        }
                        else if(fireNumber == 2)
                        {
                            JohnnyPos = targetPos + movementTrack;
                            Laser.FireLaser(this.FixedPosition, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                            Laser.ExpandLaser(60, 0, gameTime);
                            Laser.SetFinishTime(0.5, gameTime);
                            Laser.ExpandLaser(0, 0.5, gameTime);
                            Laser.FadeLaser(0, 0.3, gameTime);
                        }
                        else if (fireNumber == 3)
                        {
                            JohnnyPos = targetPos + movementTrack;
                            Laser.FireLaser(this.FixedPosition, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                            Laser.ExpandLaser(80, 0, gameTime);
                            Laser.SetFinishTime(0.5, gameTime);
                            Laser.ExpandLaser(0, 0.5, gameTime);
                            Laser.FadeLaser(0, 0.3, gameTime);
                        }

                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                        if ((fireNumber == 3 && difficulty > 0) || (fireNumber == 1 && difficulty == 0))
                        {
                            fireNumber = 0;
                            fired = false;
                            isAiming = false;
                            targetAcquired = false;
                            Loaded = false;
                            reloadtimeup = gameTime + reloadtime;
                        }
                    }
                }
                    
                

                // The laser is updated on every alerted frame in every phase, including phase 1,
                // when no new shot is fired.
                Laser.Update(movementTrack, ref HitObjects, ref theEnemies, Johnny, gameTime, ref theBackground, ref FiredBullets);

                //For every bullet in the list of bullets, if it is has been shot by a player and the bullet hit the enemy, kill the bullet and reduce the enemy's health and play the enemy's hurt animation, if its health reached 0, kill the enemy
                shot = false;
                // Hits are tested against objectRect, the whole frame, not CollisionRect. Each hit
                // marks the bullet dead, so one bullet can damage the boss only once. The HP > 0
                // test stops further hits on the frame HP reaches 0.
                foreach (Bullet bullet in FiredBullets)
                {
                    if (bulletProof == false && CantCollide == false && bullet.Good == true && bullet.alive == true && HP > 0)
                    {
                        if (bullet.bulletRect.Intersects(objectRect))
                        {
                            ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                            HP--;
                            bullet.alive = false;

                            //Kill the enemy, turns any exclemation mark off and makes sure it doesnt move, and calls the death method
                            if (HP == 0)
                            {
                                // Death is tested with == 0, so this block runs on the exact hit
                                // that empties HP. The laser path in CheckRifleHit calls
                                // checkAlive instead.
                                isAiming = false;
                                targetAcquired = false;
                                fired = false;
                                ((PointEvent)Events.EnemyisDead).Trigger(center, ThisEnemy);
                                CanDodge = false;
                                isJumping = false;
                                velocity = Vector2.Zero;
                            }

                            // shot is cleared before the loop, so it is true only on frames with
                            // at least one hit.
                            shot = true;
                            getHurt(gameTime);
                        }
                    }
                }

                //If the enemy is supposed to be jumping, and this time is reached, stop it jumping, reset the timer, start the dodge timer, and allow it to be hit otherwise allow it to dodge
                if (isJumping == true && gameTime >= JumpTime)
                {
                    // Ends the jump once gameTime reaches JumpTime. Only here does the class clear
                    // CantCollide, so bullets pass through until this runs. DodgeTimer then holds
                    // CanDodge false for DodgeTimerConst (6) seconds.
                    isJumping = false;
                    JumpTimerSet = false;
                    CantCollide = false;
                    CanDodge = false;
                    DodgeTimer = gameTime + DodgeTimerConst;
                }
                // Once DodgeTimer has passed, dodging is allowed again.
                if (gameTime >= DodgeTimer)
                {
                    CanDodge = true;
                }

                // The health bar sits 10 pixels above the sprite.
                healthBar.Update(new Vector2(position.X, position.Y - 10), gameTime, Depth, HP);
                lastposition = JohnnyPos;
                HurtUpdate(gameTime);
            }
        }

        /// <summary>
        /// Runs one step of the stagecoach's volley on each call. A volley starts when none is
        /// running and SCReloadTimeUp has passed, and rand.Next(3) picks pattern 0, 1 or 2. Bursts
        /// are spaced SCfiretime apart, and each plays the stagecoach's gun animation. When the
        /// burst count reaches the pattern's limit, the volley ends and SCReloadTimeUp is set
        /// SCReloadTime ahead. Each bullet aims at a point a few pixels from center, so only the
        /// direction of that offset matters.
        /// </summary>
        public void StageCoachAttacks(double gameTime, Vector2 movementTrack, List<Bullet> FiredBullets)
        {
            if (StageCoachFired == false && gameTime > SCReloadTimeUp)
            {
                StageCoachFired = true;
                StageCoachFireNum = 0;
                StageCoachAttackNum = rand.Next(3);
            }
            if (StageCoachFired == true)
            {
                center.X += 10;
                center.Y += 60;

                switch (StageCoachAttackNum)
                {
                    // Pattern 0 fires four bursts 0.5 s apart, each of five bullets: left,
                    // down-left, down, down-right and right (Y grows downward), 20 bullets in all.
                    // Starting at t = 10, bursts fire at about 10, 10.5, 11 and 11.5, and in phase
                    // 0 the next volley can start after about 14.5.
                    case 0:
                        SCfiretime = 0.5;
                        if (gameTime > SCfiretimerUp)
                        {
                            stagecoach.GunAnimate();
                            SCfiretimerUp = gameTime + SCfiretime;
                            
                            StageCoachFireNum++;
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y + 5), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X, center.Y + 5), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y + 5), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                        }
                        if (StageCoachFireNum >= 4)
                        {
                            StageCoachFired = false;
                            SCReloadTimeUp = gameTime + SCReloadTime;
                        }
                        break;

                    // Pattern 1 fires four bursts 0.5 s apart of four bullets each, aimed into the
                    // gaps between pattern 0's directions at offsets (±5, 2.5) and (±2.5, 5), 16
                    // bullets in all.
                    case 1:
                        SCfiretime = 0.5;
                        if (gameTime > SCfiretimerUp)
                        {
                            stagecoach.GunAnimate();
                            SCfiretimerUp = gameTime + SCfiretime;
                            
                            StageCoachFireNum++;
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y + 2.5f), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 2.5f, center.Y + 5), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 2.5f, center.Y + 5), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y + 2.5f), false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                        }
                        if (StageCoachFireNum >= 4)
                        {
                            StageCoachFired = false;
                            SCReloadTimeUp = gameTime + SCReloadTime;
                        }
                        break;

                    // Pattern 2 fires five steps 0.7 s apart that widen from one shot straight
                    // down, through mirrored pairs at (±2.5, 5), (±5, 5) and (±5, 2.5), to a
                    // horizontal pair, 9 bullets in all. StageCoachFireNum selects the step and is
                    // counted after the shots, so the volley ends once step 4 has fired.
                    case 2:
                        SCfiretime = 0.7;
                        if (gameTime > SCfiretimerUp)
                        {
                            stagecoach.GunAnimate();
                            SCfiretimerUp = gameTime + SCfiretime;
                            
                            if (StageCoachFireNum == 0)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 1)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 2.5f, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 2.5f, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 2)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 3)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y + 2.5f), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y + 2.5f), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 4)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            StageCoachFireNum++;
                        }
                        if (StageCoachFireNum >= 5)
                        {
                            StageCoachFired = false;
                            SCReloadTimeUp = gameTime + SCReloadTime;
                        }
                        break;

                    // Pattern 3 fires the same steps in reverse order, from the horizontal pair
                    // inward to the single downward shot.
                    case 3:
                        SCfiretime = 0.7;
                        if (gameTime > SCfiretimerUp)
                        {
                            stagecoach.GunAnimate();
                            SCfiretimerUp = gameTime + SCfiretime;
                            
                            if (StageCoachFireNum == 4)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 3)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 2.5f, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 2.5f, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 2)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y + 5), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 1)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y + 2.5f), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y + 2.5f), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            if (StageCoachFireNum == 0)
                            {
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X + 5, center.Y), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center, new Vector2(center.X - 5, center.Y), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                            }
                            StageCoachFireNum++;
                        }
                        if (StageCoachFireNum >= 5)
                        {
                            StageCoachFired = false;
                            SCReloadTimeUp = gameTime + SCReloadTime;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A close-range fan: when the player is within 250 pixels of position, it loads on the
        /// reload timer. It then fires five bullets 0.2 s apart from FixedPosition, rotated about
        /// center by +30, +15, 0, -15 and -30 degrees. It shares fired, Loaded, fireNumber,
        /// targetPos and targetTimer with the rifle cycle in Update, so the two cycles step the
        /// same counters.
        /// </summary>
        public void GunSpray(double gameTime, Vector2 movementTrack, List<Bullet> FiredBullets)
        {
            // The centre of the collision box is the pivot for the rotations.
            center = new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y);

            // Inside this range, aiming and target lock are cleared, so Draw shows neither the
            // aiming frame nor the locked crosshair.
            if (Vector2.Distance(JohnnyPos, position) <= 250)
            {
                isAiming = false;
                targetAcquired = false;

                //If they aren't firing and the reload time has passed, load the gun
                if (fired == false && gameTime > reloadtimeup)
                {
                    // The reload time counts from the moment of loading, not from the last shot.
                    Loaded = true;
                    reloadtimeup = gameTime + reloadtime;
                }
                //if they can fire, set the first bullet to be fired and fire it at center, start the timer for firing the next bullet
                if (Loaded == true && fired == false)
                {
                    fired = true;
                    //get the difference between where Johnny was and where Johnny is now
                    OldJohnnyPos = JohnnyPos - movementTrack;
                    //create an angle from the center of the enemy to the position was using the difference and rotate it by 30 degrees, then offset it by the center location to get the position to fire to
                    targetPos = OldJohnnyPos + movementTrack - center;
                    // The rotation is about center. A player 100 pixels right of center, offset
                    // (100, 0), rotated 30 degrees gives about (86.6, 50), which is below-right on
                    // screen because Y grows downward.
                    targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(30)));
                    targetPos += center;
                    FiredBullets.Add(new Bullet(this.bulletSprite, this.FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                    fireNumber = 0;
                    targetTimer = gameTime + 0.2;
                }
            }

            if (fired == true)
            {
                //if the time since the last bullet was fired has passed the time to fire the next one, set both to be fires at 15 degrees, at 0 degrees, at -15 degrees, then -30 degrees, depending on the time since being fired, turn fired off so it doesnt fire anymore, and turn the gun off
                if (gameTime >= targetTimer)
                {
                    // fireNumber steps from 0 to 3 for the four remaining shots. Case 3 clears
                    // fired and Loaded without advancing, and the next burst resets fireNumber to
                    // 0 when it starts.
                    switch (fireNumber)
                    {
                        case 0:
                            targetPos = OldJohnnyPos + movementTrack - center;
                            targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(15)));
                            targetPos += center;
                            FiredBullets.Add(new Bullet(this.bulletSprite, this.FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                            targetTimer = gameTime + 0.2;
                            fireNumber++;
                            break;
                        case 1:
                            // The middle shot has no rotation; it aims straight at the stored
                            // point with the current track added back.
                            targetPos = OldJohnnyPos + movementTrack;
                            FiredBullets.Add(new Bullet(this.bulletSprite, this.FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                            targetTimer = gameTime + 0.2;
                            fireNumber++;
                            break;
                        case 2:
                            targetPos = OldJohnnyPos + movementTrack - center;
                            targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-15)));
                            targetPos += center;
                            FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                            targetTimer = gameTime + 0.2;
                            fireNumber++;
                            break;
                        case 3:
                            targetPos = OldJohnnyPos + movementTrack - center;
                            targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-30)));
                            targetPos += center;
                            FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                            targetTimer = gameTime + 0.2;
                            fired = false;
                            Loaded = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only a beam flagged good and not bad counts, and only while the boss is not bulletProof,
        /// so phase 1 ignores it. The hit test passes the beam's slope and intercept, with
        /// objectRect's centre and width, to CheckShortestDistance. A hit subtracts the laser's
        /// Damage, wakes the boss by setting alerted, calls checkAlive and zeroes velocity.
        /// </summary>
        public override void CheckRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
            if (!bulletProof)
            {
                if (Laser.isGood && !Laser.isBad)
                {
                    if (Laser.CheckShortestDistance(Laser.slope, Laser.yIntercept, objectRect.Center, objectRect.Width))
                    {
                        HP -= Laser.Damage;
                        alerted = true;
                        ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);

                        checkAlive(ref Events);
                        velocity = Vector2.Zero;
                    }
                }
            }
        }

        /// <summary>
        /// Fist bullets never register as a hit on this boss.
        /// </summary>
        public override bool CheckFistBullet(Bullet bullet)
        {
            return false;
        }

        /// <summary>
        /// Picks one frame from the 2 x 4 sheet. Each later test overrides the earlier ones, so
        /// their order sets the priority: dead beats jumping or unalerted, which beats target
        /// acquired, which beats aiming or fired. Frames are drawn at the fixed layer depth 0.0311
        /// with no origin offset.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            // The laser is drawn only while HP is not 0 and cantAlert is false.
            if (HP != 0 && cantAlert == false)
            {
                Laser.Draw(spritebatch, moveTrack);
            }


            spriteRect.X = 0; spriteRect.Y = 0;
            // Row 1 uses column 0 while aiming, except in phase 1 before the boss is alerted, and
            // column 1 when the boss has fired without aiming, as in GunSpray.
            if (isAiming && (Phase != 1 || alerted))
            {
                spriteRect.Y = spriteHeight;
            }
            else if (this.fired == true)
            {
                spriteRect.X = spriteWidth;
                spriteRect.Y = spriteHeight;
            }
            // A target lock shows row 2 and moves the crosshair to its second frame; otherwise the
            // crosshair uses its first frame.
            if (targetAcquired)
            {
                spriteRect.X = 0;
                spriteRect.Y = spriteHeight * 2;
                aimerSpriteRect.X = this.aimerSprite.Width / 3;
            }
            else
            {
                aimerSpriteRect.X = 0;
            }
            // Row 3 is used while jumping or unalerted.
            if (isJumping || alerted == false)
            {
                spriteRect.X = 0; spriteRect.Y = spriteHeight * 3;
            }
            // This test comes last, so the dead frame (row 0, column 1) wins over every other
            // state.
            if (HP == 0)//if they are dead
            {
                spriteRect.X = spriteWidth; spriteRect.Y = 0;
            }
            if (isHurt)//tint the sprite while getting hurt
            {
                spritebatch.Draw(sprite, this.position, spriteRect, new Color((int)HurtColor.R, (int)HurtColor.G, (int)HurtColor.R, (int)HurtAlpha), rotation, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0311f);
            }
            else
            spritebatch.Draw(sprite, this.position, spriteRect, Color.White, rotation, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0311f);
        }
    }
}
