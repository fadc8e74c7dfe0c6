/*
 * Runs a boss enemy that follows the base class's destination movement, fires from three gun
 * mounts, spawns other enemies and throws dynamite, and grows faster as its HP drops. Each frame,
 * Update does stun and jump bookkeeping, sets speed by HP phase, and runs a reload timer that
 * picks one of five attack patterns at random. The chosen pattern then steps on its own timer
 * through the shared fired, fireNumber and targetTimer fields until it finishes. Update then
 * handles the death blink, moves in per-speed sub-steps with collision, and tests bullets against
 * the foot box and tramples overlapping enemies. setSight turns velocity into one of four
 * directions, which Update uses to place the guns and to cancel attacks on a facing change, and
 * which Draw uses to mirror the body and guns. PassiveMode keeps the boss alive at 1 HP, skips all
 * attacks and damage, and only moves and flags overlapping bullets.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class RaginStageman : SightEnemies
    {
        /// <summary>
        /// Direction from the last active frame; a switch between the {0,2} and {1,3} facing groups
        /// cancels the running attack.
        /// </summary>
        int previousDirection;
        /// <summary>
        /// Assigning the ref int parameter to this field copies its value, so this holds the count
        /// given at construction; it is public so other code can refresh it. Attack 0 spawns only
        /// while it is at most 4, and attack 4 only while it is at most 3.
        /// </summary>
        public int Currentenemies;
        /// <summary>
        /// Enemies checked for trampling each frame, also handed to each spawned MoreEnemies.
        /// </summary>
        List<Enemies> theEnemies;
        /// <summary>
        /// List that new minions are appended to; attack code reads its last element to configure
        /// the minion just added.
        /// </summary>
        List<Enemies> SpawnedEnemies;
        public bool PassiveMode = false;
        /// <summary>
        /// Only the value 1 has an effect here, adding one more point of speed in each damaged
        /// phase.
        /// </summary>
        int difficulty;
        /// <summary>
        /// Compared with gameTime in Update; when it passes, the stun ends and destination movement
        /// resumes.
        /// </summary>
        double StunTimeUp;
        double StunTime = 2;
        /// <summary>
        /// Pattern 0 to 4 from rand.Next(5), kept until the pattern clears fired; attack 4 can
        /// rewrite it to 1.
        /// </summary>
        int AttackType;
        /// <summary>
        /// Stops reloadtimeup from being pushed forward every frame, so the idle wait is scheduled
        /// once per gap between attacks.
        /// </summary>
        bool reloadtimeSet;
        MyGameTime myGameTime;
        /// <summary>
        /// Gun overlays drawn over the body and animated when their gun fires; the matching *GunPos
        /// fields are the muzzle points, recomputed every active frame from position and facing.
        /// </summary>
        MySprite LeftGun;
        MySprite MidGun;
        MySprite RightGun;
        Vector2 MidGunPos;
        Vector2 LeftGunPos;
        Vector2 RightGunPos;
        /// <summary>
        /// Johnny's center captured at the moment an attack is chosen.
        /// </summary>
        Vector2 oldJohnnyPos;
        /// <summary>
        /// Sets up the boss in world space, at pos plus the original movement track, with hit and
        /// foot boxes taken from the sprite sheet. The shared lists and game time are kept so
        /// Update can spawn minions into the caller's collections. It starts with CantCollide set,
        /// so hit-object blocking and the bullet-dodge check in Update stay off until PassiveMode
        /// clears it. reloadtime of 3 is the idle gap in seconds before each attack until the last
        /// phase lowers it to 1.
        /// </summary>
        public RaginStageman(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> Enemies, ref List<Enemies> SpawnEnemies, ref MyGameTime gTime,ref int CurrentEnemies,int Difficulty)
        {
            difficulty = Difficulty;
            previousDirection = direction;
            eventHolder = events;
            Currentenemies = CurrentEnemies;
            // Kicks have no effect on the boss.
            canBeKicked = false;
            myGameTime = gTime;
            Sprites = sprites;
            theEnemies = Enemies;
            SpawnedEnemies = SpawnEnemies;
            CantCollide = true;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            // With isBoss set, Draw skips the built-in health bar.
            isBoss = true;
            SpriteSheet = new MySprite(sprites.RaginStageman);
            LeftGun = new MySprite(sprites.StagecoachLeftGun);
            MidGun = new MySprite(sprites.StagecoachMidGun);
            RightGun = new MySprite(sprites.StagecoachRightGun);
            // Update gives spawned minions the boss position minus the current movementTrack and
            // passes the track separately, the same offset rule used here.
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            bulletProof = false;
            prickleResistant = true;
            NotHostageable = true;

            sprite = sprites.bigbadcactus;
            bulletSprite = sprites.enemyBullet;
            speedDefault = 4;
            speed = speedDefault;
            reloadtime = 3;
            JumpSpeed = 4;
            JumpTimeConst = 99;
            DodgeTimerConst = 1.5;
            aimerTimeConst = 1.5;

            
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            // The hit box covers the whole sprite; the foot box is what collides with walls,
            // Johnny and bullets.
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            healthBar = new HealthBar(health, spriteWidth,10, sprites);
            HP = health; MaxHP = health;

            // Provisional sprite midpoint; every Update replaces it with the foot box center.
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;

            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;

            BGheight = events.BGheight();

            // Draw depth comes from the bottom edge of the sprite, so lower figures sort over
            // higher ones.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // Probe box for nearby obstacles on the X axis, three hit-box widths wide; Update
            // moves it each sub-step.
            CouldCollideX.Width = objectRect.Width * 3;

            CouldCollideY = CollisionRect;
            // The Y probe's height is also taken from the hit box width.
            CouldCollideY.Height = objectRect.Width * 3;


            ID = -1;
        }
        /// <summary>
        /// One frame of boss logic; its order matters. Jump and stun run first. Next the attack
        /// state machine fires bullets and spawns enemies. Movement comes after, and it sets
        /// wasCollidingJohnny for the next frame. Hit testing last uses the boxes from this frame's
        /// final position.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Johnny's foot center, refreshed every frame; it is the contact-shot target and the
            // aim point of attack 3.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            if (HP <= 0)
            {
                alive = false;
            }     


            // Destination movement only while HP is positive, so a dying boss stops following its
            // path.
            if (hasDestination && HP > 0)
            {
                DestinationUpdate(movementTrack, gameTime);
            }
            if (HP != 0)
            {
                // While stunned, velocity is zeroed and the path paused; the second check lifts
                // both once StunTimeUp is reached.
                if (Stunned && velocity != Vector2.Zero)
                {
                    velocity = Vector2.Zero;
                    pauseDestination = true;
                }
                if (Stunned && StunTimeUp <= gameTime)
                {
                    Stunned = false;
                    pauseDestination = false;

                }
                Jump(gameTime);
                if (!PassiveMode)
                {
                    // wasCollidingJohnny comes from the previous frame's movement loop, when
                    // Johnny's feet overlapped a foot box. A damage-1 bullet placed right at
                    // Johnny's feet applies the contact hit, and the flag is cleared so it lands
                    // once per contact frame.
                    if (wasCollidingJohnny)
                    {
                        FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));
                        wasCollidingJohnny = false;
                    }
                }
            }
            // Passive mode forces the boss alive at HP 1, lets hit objects block it and moves it
            // at speed 1; guns are still placed so Draw lines up.
            if (PassiveMode)
            {
                alive = true;
                HP = 1;
                CantCollide = false;
                speed = 1;
                // Directions 0 and 2 are drawn mirrored, so muzzles are measured from the right
                // edge. With X 100 and sprite width 300, the left gun sits at 353 when mirrored
                // and at 147 otherwise, always 69 px below the top.
                if (direction == 0 || direction == 2)
                {
                    LeftGunPos = new Vector2(position.X + SpriteSheet.spriteWidth - 47, position.Y + 69);
                    MidGunPos = new Vector2(position.X + SpriteSheet.spriteWidth - 82, position.Y + 69);
                    RightGunPos = new Vector2(position.X + SpriteSheet.spriteWidth - 117, position.Y + 69);
                }
                else
                {
                    LeftGunPos = new Vector2(position.X + 47, position.Y + 69);
                    MidGunPos = new Vector2(position.X + 82, position.Y + 69);
                    RightGunPos = new Vector2(position.X + 117, position.Y + 69);
                }
            }
            else
            {
                speed = speedDefault;
                // Phases by integer division. With MaxHP 300, HP 225 or less gives speed +1 (+2 on
                // difficulty 1). HP 100 or less gives reload 1 s and speed +2 (+3 on difficulty
                // 1). At full HP the speed stays at speedDefault, 4.
                if (HP <= MaxHP / 3)//one third - last phase
                {
                    reloadtime = 1;
                    speed = speedDefault + 2;

                    if (difficulty == 1)
                    {
                        speed = speedDefault + 3;
                    }

                }
                else if (HP <= (MaxHP * 3) / 4)//three quarters
                {
                    speed = speedDefault + 1;

                    if (difficulty == 1)
                    {
                        speed = speedDefault + 2;
                    }

                }
            }
            // Attacks only run when the boss may alert, is not stunned, is alive and is not
            // passive.
            if (!cantAlert)
            {
                if (!Stunned && HP > 0 && !PassiveMode)
                {
                    // Turning between the vertical and horizontal facing groups drops the current
                    // attack and its volley count. The reload timer below then restarts, so a new
                    // attack is picked after the reload gap.
                    if (previousDirection != direction)
                    {

                        if ((previousDirection == 0 || previousDirection == 2) && (direction == 1 || direction == 3))
                        {
                            fired = false;
                            fireNumber = 0;
                        }
                        else if ((previousDirection == 3 || previousDirection == 1) && (direction == 0 || direction == 2))
                        {
                            fired = false;
                            fireNumber = 0;
                        }

                    }
                    previousDirection = direction;
                    // Same muzzle layout as in passive mode, recomputed here because position and
                    // facing change every frame.
                    if (direction == 0 || direction == 2)
                    {
                        LeftGunPos = new Vector2(position.X + SpriteSheet.spriteWidth - 47, position.Y + 69);
                        MidGunPos = new Vector2(position.X + SpriteSheet.spriteWidth - 82, position.Y + 69);
                        RightGunPos = new Vector2(position.X + SpriteSheet.spriteWidth - 117, position.Y + 69);
                    }
                    else
                    {
                        LeftGunPos = new Vector2(position.X + 47, position.Y + 69);
                        MidGunPos = new Vector2(position.X + 82, position.Y + 69);
                        RightGunPos = new Vector2(position.X + 117, position.Y + 69);
                    }
                    // The first idle frame schedules the next attack reloadtime seconds ahead, 3 s
                    // normally and 1 s in the last phase.
                    if (!fired && !reloadtimeSet)
                    {
                        reloadtimeSet = true;
                        reloadtimeup = gameTime + reloadtime;
                    }
                    // When the wait is over, a pattern 0 to 4 is drawn and stays active until its
                    // case sets fired back to false, which restarts the reload on the next frame.
                    if (!fired && reloadtimeup <= gameTime && reloadtimeSet)
                    {
                        reloadtimeSet = false;
                       

                        AttackType = rand.Next(5);
                        
                        
                        fired = true;
                        oldJohnnyPos = Johnny.center;
                    }
                    if (fired)
                    {
                        switch (AttackType)
                        {
                            // Attack 0, two minions 0.3 s apart while there are at most 4 enemies,
                            // otherwise an immediate burst of three dynamite.
                            case 0:
                                if (Currentenemies <= 4)
                                {
                                    // targetTimer is shared by all patterns; if it already passed,
                                    // the first step happens on the same frame the attack is
                                    // chosen.
                                    if (gameTime >= targetTimer)
                                    {
                                        fireNumber++;
                                        targetTimer = gameTime + .3;
                                        // The minion appears at the hit box's right side less 50
                                        // px when facing 2, at its left edge otherwise, and jumps
                                        // off in that direction (3 or 2).
                                        if (direction == 2)
                                        {

                                            if (fireNumber == 1)
                                            {
                                                // The first step spawns a MeleeEnemy, and each step
                                                // after that a MoreEnemies.
                                                SpawnedEnemies.Add(new MeleeEnemy(21, ref Sprites, 2, new Vector2(objectRect.X + objectRect.Width - 50, position.Y) - movementTrack, movementTrack, ref Events, ref Johnny));
                                            }
                                            else
                                            {
                                                SpawnedEnemies.Add(new MoreEnemies(13, ref Sprites, 4, new Vector2(objectRect.X + objectRect.Width - 50, position.Y) - movementTrack, movementTrack, ref Events, ref theEnemies, ref myGameTime));
                                            }
                                            // The minion just added is the list's last element. It
                                            // is alerted and sent on a short jump so it leaves the
                                            // boss at once.
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].alerted = true;
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpStart(3, true);
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpTimeConst = .5;
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpSpeed = 3;

                                        }
                                        else
                                        {
                                            if (fireNumber == 1)
                                            {
                                                SpawnedEnemies.Add(new MeleeEnemy(21, ref Sprites, 2, new Vector2(objectRect.X, position.Y) - movementTrack, movementTrack, ref Events, ref Johnny));

                                            }
                                            else
                                            {
                                                SpawnedEnemies.Add(new MoreEnemies(13, ref Sprites, 4, new Vector2(objectRect.X, position.Y) - movementTrack, movementTrack, ref Events, ref theEnemies, ref myGameTime));
                                            }
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].alerted = true;
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpStart(2, true);
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpTimeConst = .5;
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpSpeed = 3;

                                        }
                                        // After the second spawn the attack ends.
                                        if (fireNumber >= 2)
                                        {
                                            fireNumber = 0;
                                            fired = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // Each stick targets Johnny's center offset by
                                    // rand.Next(-100,100), so -100 to 99 px on each axis; the
                                    // attack ends on the same frame.
                                    FiredBullets.Add(new EnemyDynamite(center, new Vector2(Johnny.center.X + rand.Next(-100,100), Johnny.center.Y + rand.Next(-100,100)), true, 3, 160, 160, ref Sprites, ref Events, ref HitObjects, ref EnemyList, ref theBackground, ref FiredBullets, ref Johnny, movementTrack,this));
                                    FiredBullets.Add(new EnemyDynamite(center, new Vector2(Johnny.center.X + rand.Next(-100, 100), Johnny.center.Y + rand.Next(-100, 100)), true, 3, 160, 160, ref Sprites, ref Events, ref HitObjects, ref EnemyList, ref theBackground, ref FiredBullets, ref Johnny, movementTrack, this));
                                    FiredBullets.Add(new EnemyDynamite(center, new Vector2(Johnny.center.X + rand.Next(-100, 100), Johnny.center.Y + rand.Next(-100, 100)), true, 3, 160, 160, ref Sprites, ref Events, ref HitObjects, ref EnemyList, ref theBackground, ref FiredBullets, ref Johnny, movementTrack, this));
                                    
                                    fireNumber = 0;
                                    fired = false;
                                }
                                break;
                            // Attack 1 overrides the phase speeds above: speedDefault-1 at high
                            // HP, speedDefault once damaged, and a reload of 1 s in the last
                            // phase.
                            case 1:
                                speed = speedDefault - 1;
                                if (HP <= MaxHP / 3)//one third - last phase
                                {
                                    reloadtime = 1;
                                    speed = speedDefault;
                                
                                }
                                else if (HP <= (MaxHP * 3) / 4)//three quarters
                                {
                                    speed = speedDefault;
                                }
                                  
                                if (gameTime >= targetTimer)
                                {
                                    // Strictly below a third of MaxHP, each volley also lobs
                                    // dynamite 200 px to the facing side with a vertical jitter of
                                    // -90 to 89 px.
                                    if (HP < MaxHP/3)
                                    {
                                        if (direction == 2)
                                        {
                                            FiredBullets.Add(new EnemyDynamite(center, new Vector2(center.X + 200, center.Y + rand.Next(-90,90)), true, 3, 160, 160, ref Sprites, ref Events, ref HitObjects, ref EnemyList, ref theBackground, ref FiredBullets, ref Johnny, movementTrack, this));
                                        }
                                        else
                                        {
                                            FiredBullets.Add(new EnemyDynamite(center, new Vector2(center.X -200, center.Y + rand.Next(-90,90)), true, 3, 160, 160, ref Sprites, ref Events, ref HitObjects, ref EnemyList, ref theBackground, ref FiredBullets, ref Johnny, movementTrack, this));
                                        }
                                    }
                                    fireNumber++;
                                    targetTimer = gameTime + .25;
                                    // The mid gun's recoil animation restarts only after its last
                                    // run has finished.
                                    if (!MidGun.isAnimating)
                                    {
                                        MidGun.Animate(0, false);
                                    }
                                    
                                    
                                    // Two speed-3 bullets from the mid gun, aimed 1 px below and 1
                                    // px above the muzzle, so they travel straight down and
                                    // straight up; SetTime gives each the value 10.
                                    FiredBullets.Add(new Bullet(bulletSprite, MidGunPos, new Vector2(MidGunPos.X, MidGunPos.Y+1), false, 1, movementTrack, gameTime));
                                    FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                    FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);

                                    FiredBullets.Add(new Bullet(bulletSprite, MidGunPos, new Vector2(MidGunPos.X, MidGunPos.Y-1), false, 1, movementTrack, gameTime));
                                    FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                    FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);
                                    // Eight volleys at 0.25 s steps, 16 bullets in all, then the
                                    // attack ends.
                                    if (fireNumber == 8)
                                    {
                                        fireNumber = 0;
                                        fired = false;
                                    }
                                }
                                break;
                            case 2:
                                // Attack 2 holds the boss at speed 1 in every phase; the last
                                // phase also sets the reload to 1 s.
                                speed = 1;
                                if (HP <= MaxHP / 3)//one third - last phase
                                {
                                    reloadtime = 1;
                                    speed = 1;

                                }
                                else if (HP <= (MaxHP * 3) / 4)//three quarters
                                {
                                    speed = 1;
                                }
                              

                                if (gameTime >= targetTimer)
                                {
                                    fireNumber++;
                                    targetTimer = gameTime + .4;
                     
                                    LeftGun.Animate(0, false);
                                    RightGun.Animate(0, false);
                                    // Four diagonal shots per volley, an up and a down from each
                                    // outer gun. The left gun's target offset is 0.5 px sideways
                                    // and the right gun's 1 px, so the two pairs leave at
                                    // different angles. The sideways signs flip with facing.
                                    if (direction == 1 || direction == 3)
                                    {
                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(LeftGunPos.X, LeftGunPos.Y), new Vector2(LeftGunPos.X - (.5f), LeftGunPos.Y + 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);

                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(RightGunPos.X, RightGunPos.Y), new Vector2(RightGunPos.X + (1f), RightGunPos.Y + 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);


                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(LeftGunPos.X, LeftGunPos.Y), new Vector2(LeftGunPos.X - (.5f), LeftGunPos.Y - 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);

                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(RightGunPos.X, RightGunPos.Y), new Vector2(RightGunPos.X + (1f), RightGunPos.Y - 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);







                                    }
                                    else
                                    {
                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(LeftGunPos.X, LeftGunPos.Y), new Vector2(LeftGunPos.X + (.5f), LeftGunPos.Y + 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);

                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(RightGunPos.X, RightGunPos.Y), new Vector2(RightGunPos.X - (1f), RightGunPos.Y + 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);


                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(LeftGunPos.X, LeftGunPos.Y), new Vector2(LeftGunPos.X + (.5f), LeftGunPos.Y - 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);

                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(RightGunPos.X, RightGunPos.Y), new Vector2(RightGunPos.X - (1f), RightGunPos.Y - 1), false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 10);

                                        
                                    }
                                    // On the second volley, at half HP or below, one dynamite is
                                    // thrown straight at Johnny's center.
                                    if (fireNumber == 2)
                                    {
                                        if (HP <= MaxHP / 2)
                                        {
                                            FiredBullets.Add(new EnemyDynamite(center, Johnny.center, true, 3, 160, 160, ref Sprites, ref Events, ref HitObjects, ref EnemyList, ref theBackground, ref FiredBullets, ref Johnny, movementTrack, this));
                                        }


                                    }
                                    // Eight volleys 0.4 s apart (32 bullets) end the attack.
                                    if (fireNumber == 8)
                                    {
                                        fireNumber = 0;
                                        fired = false;
                                    }
                                }
                                break;
                            // Attack 3 stops the boss and fires three speed-6 aimed shots, left,
                            // mid then right, 0.5 s apart. Each aims at Johnny's position on its
                            // own frame.
                            case 3:
                                
                                if (gameTime >= targetTimer)
                                {
                                    pauseDestination = true;
                                    velocity = Vector2.Zero;
                                    fireNumber++;
                                    targetTimer = gameTime + .5;
                                    if (fireNumber == 1)
                                    {
                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(LeftGunPos.X, LeftGunPos.Y), JohnnyPos, false, 1, movementTrack, gameTime));

                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                                        LeftGun.Animate(0, false);

                                    }
                                    else if (fireNumber == 2)
                                    {
                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(MidGunPos.X, MidGunPos.Y), JohnnyPos, false, 1, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                                        MidGun.Animate(0, false);
                                    }
                                    // The third shot resumes destination movement and ends the
                                    // attack.
                                    if (fireNumber >= 3)
                                    {
                                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(RightGunPos.X, RightGunPos.Y), JohnnyPos, false, 1, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                                        RightGun.Animate(0, false);
                                        pauseDestination = false;
                                        fireNumber = 0;
                                        fired = false;
                                    }
                                }
                                break;
                            case 4:
                                // Attack 4 spawns one MoreEnemies in the last phase when at most 3
                                // enemies exist, and ends at once whether or not it spawned.
                                if (HP <= MaxHP / 3)//one third - last phase
                                {
                                    if (Currentenemies <= 3)
                                    {
                                        if (direction == 2)
                                        {

                                           
                                                SpawnedEnemies.Add(new MoreEnemies(13, ref Sprites, 4, new Vector2(objectRect.X + objectRect.Width - 50, position.Y) - movementTrack, movementTrack, ref Events, ref theEnemies, ref myGameTime));
                                            
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].alerted = true;
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpStart(3, true);

                                        }
                                        else
                                        {
                                            
                                           
                                                SpawnedEnemies.Add(new MoreEnemies(13, ref Sprites, 4, new Vector2(objectRect.X, position.Y) - movementTrack, movementTrack, ref Events, ref theEnemies, ref myGameTime));
                                           
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].alerted = true;
                                            SpawnedEnemies[SpawnedEnemies.Count - 1].JumpStart(2, true);

                                        }
                                        fired = false;
                                        fireNumber = 0;
                                    }
                                    else
                                    {
                                        fired = false;
                                        fireNumber = 0;
                                    }
                                }
                                else
                                {
                                    // Outside the last phase, once targetTimer has passed the
                                    // pattern becomes attack 1; fired stays set, so case 1 runs
                                    // from the next frame.
                                    if (gameTime >= targetTimer)
                                    {
                                        AttackType = 1;
                                    }
                                }
                                break;
                        }

                    
                    }
                }
            }

            // Death sequence: 2 s after HP reaches zero, and once not jumping, collisions and
            // dodging are switched off and blinking starts. A 0.7 s death timer then runs.
            if (HP <= 0)
            {
                if (!blinking)
                {
                    if (!blinkTimerSet)
                    {
                        blinkTimer = gameTime + 2;
                        blinkTimerSet = true;
                    }
                    else if (blinkTimer <= gameTime && !isJumping)
                    {
                        blinking = true;
                        deathTimer = gameTime + .7;
                        deathTimerSet = true;
                        CantCollideEver = true;
                        CantCollide = true;
                        CantCollideJohnny = true;
                        canBeKicked = false;
                        CanDodge = false;
                        blinkTimer = gameTime + .1;

                    }
                
                }
            }
            // Visibility toggles every 0.1 s, so the 0.7 s death timer allows about seven toggles
            // before removal.
            if (blinking)
            {
                if (blinkTimer <= gameTime)
                {
                    blinkTimer = gameTime + .1;
                    visible = !visible;
                }
            }
            // When the death timer expires the boss is marked dead and for removal.
            if (deathTimerSet)
            {
                if (deathTimer <= gameTime)
                {
                    alive = false;
                    RemoveThis = true;
                }
            }
            // Facing is updated from this frame's velocity before moving, so the sprite turns with
            // motion.
            setSight();
            // Velocity is applied once per point of speed. With speed 4 and velocity (1,0) the
            // boss moves 4 px this frame, and each 1 px sub-step is checked for collision.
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

                // The step is applied first and undone below if it ran into an obstacle.
                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;

                if (SpriteSheet == null)
                {
                    CollisionRect.X = (int)position.X;
                    CollisionRect.Y = (int)(lastposition.Y + spriteHeight * .7);
                    CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                    CouldCollideX.Y = (int)(lastposition.Y + spriteHeight * .7);
                    YCollisionRect.X = (int)lastposition.X;
                    YCollisionRect.Y = (int)(position.Y + spriteHeight * .7);
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;
                
                }
                else
                {
                    // The X test box sits at the new X with the old Y, and the Y test box at the
                    // old X with the new Y. A wall therefore blocks only the axis that ran into
                    // it, and the boss can slide along it.
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                }
                // Contact with Johnny is recorded while alive and is turned into the contact shot
                // next frame.
                if (HP > 0)
                {
                if (Johnny.FootCollision.Intersects(CollisionRect))
                {
                    wasCollidingJohnny = true;
                }

                if (Johnny.FootCollision.Intersects(YCollisionRect))
                {
                    wasCollidingJohnny = true;
                }

                // Only while CantCollide is clear, which here means passive mode, do hit objects
                // block the boss.
                if (!CantCollide)
                {
                    foreach (HitObjects b in HitObjects)
                    {
                        if (!isCollidingRight || !isCollidingLeft)
                        {
                            if (b.collision && b.objectRect.Intersects(CollisionRect))
                            {

                                // The blocked side comes from the sign of velocity; zero X
                                // velocity counts as left.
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
                                // When no solid object overlaps, the wider probe box records which
                                // side a nearby object lies on, compared with the object's center.
                                if (CouldCollideX.Intersects(b.objectRect))
                                {

                                    if (lastposition.X < b.center.X)
                                    {
                                        couldCollideXright = true;
                                    }
                                    else if (lastposition.X > b.center.X)
                                    {
                                        couldCollideXleft = true;
                                    }
                                }
                            }

                        }
                        if (!isCollidingUp || !isCollidingDown)
                        {
                            if (b.collision && b.objectRect.Intersects(YCollisionRect))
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
                                if (CouldCollideY.Intersects(b.objectRect))
                                {

                                    if (lastposition.Y < b.center.Y)
                                    {
                                        couldCollideYdown = true;
                                    }
                                    else if (lastposition.Y > b.center.Y)
                                    {
                                        couldCollideYup = true;
                                    }
                                }
                            }

                        }



                    }

                }
                    //objectCollision done here
                }


                // A blocked axis undoes this sub-step's move on that axis. That velocity component
                // is zeroed only mid-jump, so path movement keeps its velocity.
                if (isCollidingUp && velocity.Y < 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping)
                    {
                        velocity.Y = 0;
                    }
                }
                else if (isCollidingDown && velocity.Y > 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping)
                    {
                        velocity.Y = 0;
                    }
                }
                if (isCollidingRight && velocity.X > 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping)
                    {
                        velocity.X = 0;
                    }
                }
                else if (isCollidingLeft && velocity.X < 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping)
                    {
                        velocity.X = 0;
                    }
                }
                // Any block ends a jump and sets wasColliding for the base class.
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {

                    JumpStop();
                    wasColliding = true;
                }
                else { wasColliding = false; }
                // Updating lastposition each sub-step keeps the next step's split-axis boxes based
                // on where the boss actually is.
                lastposition = position;
            }
            posLastUpdate = position;
            if (SpriteSheet == null)
            {
                objectRect.X = (int)position.X;
                objectRect.Y = (int)position.Y;
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(position.Y + spriteHeight * .7);
            }
            else
            {
                // Boxes are rebuilt from the final position; the center moves to the foot box
                // center, which dynamite uses as its origin.
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);

            }

            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;
            shot = false;
            if (!PassiveMode)
            {
                foreach (Bullet a in FiredBullets)
                {
                    Bullet b = (Bullet)a;
                    if (!CantCollide)
                    {
                        // A bullet from Johnny within 100 px of the center makes an alerted,
                        // grounded boss jump away, if dodging is allowed and it is not blinking.
                        if (alerted && !isJumping && b.alive && b.Good && CanDodge && Vector2.Distance(b.position, center) < 100 && !blinking)
                        {
                            JumpStart(b);
                        }
                    }
                    // Only bullets that hit enemies (Good or hitsEnemies) and touch the foot box
                    // count, and none while the boss is dead.
                    if ((b.Good || b.hitsEnemies) && b.alive && HP > 0  && b.bulletRect.Intersects(CollisionRect) && !b.dummy)
                    {
                        // Dynamite deals no damage here: a reflected stick is removed on contact,
                        // and the blast reaches HP through CheckExplosion.
                        if (b.Type == BulletType.Dynamite)
                        {

                            if (b.reflected)
                            {
                                b.killBullet(gameTime);
                            }

                        }
                        else
                        {
                            if (!bulletProof)
                            {
                                ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                                // Normal bullets subtract their Damage, start the hurt effect and
                                // are used up. The first hit also alerts the boss and sets a
                                // reload wait.
                                HP = HP - b.Damage; getHurt(gameTime);
                                if (!alerted) { reloadtimeup = gameTime + reloadtime; alerted = true; }
                                if (!b.dummy) b.alive = false;
                                shot = true;
                            }
                        }
                        // Every bullet that passes the filter above gets its special hit effect,
                        // dynamite included.
                        b.SpecialHit(this);
                    }
                }
                HurtUpdate(gameTime);
                // Any other collidable enemy whose hit box overlaps the boss's feet loses 10 HP
                // and is flagged as kicked, on every frame the overlap lasts.
                foreach (Enemies a in theEnemies)
                {
                    {
                        if (this != a)
                        {
                            if (!a.CantCollide)
                            {
                                if (a.objectRect.Intersects(CollisionRect))
                                {
                                    a.HP -= 10;
                                    a.isHit = true;
                                    a.isKicked = true;
                                    a.checkAlive(ref Events);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // In passive mode bullets pass through, and those over the full sprite rectangle
                // get DepthChange set.
                foreach (Bullet a in FiredBullets)
                {
                    Bullet b = (Bullet)a;
                    if (b.bulletRect.Intersects(new Rectangle((int)position.X, (int)position.Y, SpriteSheet.spriteWidth, SpriteSheet.spriteHeight)))
                    {
                        b.DepthChange = true;
                    }
                }
            }
            checkAlive(ref Events);
            healthBar.Update(position, gameTime, Depth, HP);

        }
        /// <summary>
        /// Triggers all three gun recoil animations at once, for callers outside the attack
        /// patterns.
        /// </summary>
        public void GunAnimate()
        {
            LeftGun.Animate(0, false);
            MidGun.Animate(0, false);
            RightGun.Animate(0, false);
        }
        /// <summary>
        /// Explosion damage is subtracted directly; the knockback and jump arguments are not used
        /// for the boss.
        /// </summary>
        public override void CheckExplosion(Vector2 center, int ExplosionDamage, int jumpspeed, double jumpTime, ref EventHolder events)
        {

            HP -= ExplosionDamage;
            checkAlive(ref events);

        }
        /// <summary>
        /// Draws the body with its three gun overlays, mirrored for directions 0 and 2, and then
        /// the drop shadow. The body and guns are drawn only while visible, which the death blink
        /// toggles.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {



            if (healthBar != null && !isBoss)
            {
                healthBar.Draw(spritebatch);
            }
            if (visible)
            {
                // Passive mode always draws facing 3, unmirrored.
                if (PassiveMode)
                {
                    direction = 3;
                }
                SpriteSheet.alpha = alpha;
                // Flip flags are cleared every frame and set again only for directions 0 and 2, so
                // a turn back shows up at once.
                SpriteSheet.PermanentlyFlip = false;
                LeftGun.PermanentlyFlip = false;
                MidGun.PermanentlyFlip = false;
                RightGun.PermanentlyFlip = false;
                if (HP <= 0)
                {
                    SpriteSheet.StopAnimation();
                }
                else
                {
                    if (direction == 1)
                    {
                        SpriteSheet.Animate(0, true);
                        SpriteSheet.SetDefaultImage(1, 1);
                    }
                    else if (direction == 0)
                    {
                        SpriteSheet.Animate(0, true);
                        SpriteSheet.SetDefaultImage(1, 1);
                        SpriteSheet.PermanentlyFlip = true;
                        MidGun.PermanentlyFlip = true;
                        LeftGun.PermanentlyFlip = true;
                        RightGun.PermanentlyFlip = true;

                    }
                    else if (direction == 3)
                    {
                        SpriteSheet.Animate(0, true);
                        SpriteSheet.SetDefaultImage(1, 1);
                    }
                    else if (direction == 2)
                    {
                        SpriteSheet.Animate(0, true);
                        SpriteSheet.SetDefaultImage(1, 1);
                        SpriteSheet.PermanentlyFlip = true;
                        MidGun.PermanentlyFlip = true;
                        LeftGun.PermanentlyFlip = true;
                        RightGun.PermanentlyFlip = true;
                    }
                    // A stationary boss stops on its default frame.
                    if (velocity == Vector2.Zero)
                    {
                        SpriteSheet.StopAnimation();
                    }
                }
            }

            // The sprite is drawn at whole-pixel coordinates, for example X 10.6 becomes 11.
            if (position.X == (float)Math.Round(position.X))
            {
                spritepos.X = position.X;
            }
            else
                spritepos.X = (float)Math.Round(position.X);

            if (position.Y == (float)Math.Round(position.Y))
            {
                spritepos.Y = position.Y;
            }
            else spritepos.Y = (float)Math.Round(position.Y);

            if (visible)
            {
                // While hurt, body and guns are tinted with HurtColor at the current hurt alpha.
                if (isHurt)
                {

                    HurtColor.A = HurtAlpha;
                    SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime, HurtColor);

                    // Mirrored gun sprites are placed flush with the body's right edge, at
                    // spritepos.X + body width - gun width; unmirrored ones start at the body's
                    // origin.
                    if (direction == 0 || direction == 2)
                    {
                        LeftGun.Draw(new Vector2(spritepos.X + SpriteSheet.spriteWidth - LeftGun.spriteWidth, spritepos.Y), Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime,HurtColor);
                        MidGun.Draw(new Vector2(spritepos.X + SpriteSheet.spriteWidth - MidGun.spriteWidth, spritepos.Y), Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime, HurtColor);
                        RightGun.Draw(new Vector2(spritepos.X + SpriteSheet.spriteWidth - RightGun.spriteWidth, spritepos.Y), Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime, HurtColor);
                    }
                    else
                    {
                        LeftGun.Draw(spritepos, Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime, HurtColor);
                        MidGun.Draw(spritepos, Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime, HurtColor);
                        RightGun.Draw(spritepos, Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime, HurtColor);
                    }
                }
                else
                {

                    SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime);
                    if (direction == 0 || direction == 2)
                    {
                        LeftGun.Draw(new Vector2(spritepos.X + SpriteSheet.spriteWidth - LeftGun.spriteWidth, spritepos.Y), Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime);
                        MidGun.Draw(new Vector2(spritepos.X + SpriteSheet.spriteWidth - MidGun.spriteWidth, spritepos.Y), Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime);
                        RightGun.Draw(new Vector2(spritepos.X + SpriteSheet.spriteWidth - RightGun.spriteWidth, spritepos.Y), Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime);
                    }
                    else
                    {
                        LeftGun.Draw(spritepos, Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime);
                        MidGun.Draw(spritepos, Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime);
                        RightGun.Draw(spritepos, Depth - 0.002f, rotation, Vector2.Zero, spritebatch, gameTime);
                    }
                }
            }
            // The shadow covers half the foot box, less 15 px on the left and 15 on the right, and
            // is 20 px shorter. With a 200x60 foot box at X 500, mirrored gives X 515, width 70,
            // height 40, and unmirrored gives X 615.
            if (alive || velocity == Vector2.Zero)
            {
                Rectangle shadRekt;


                if (direction == 0 || direction == 2)
                {
                    shadRekt = new Rectangle(CollisionRect.X + 15, CollisionRect.Y, CollisionRect.Width / 2 - 30, CollisionRect.Height - 20);
                    spritebatch.Draw(Sprites.dropshadow, shadRekt, null, new Color(255, 255, 255, 30), 0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                }
                else
                {
                    shadRekt = new Rectangle(CollisionRect.Width / 2 + CollisionRect.X + 15, CollisionRect.Y, CollisionRect.Width / 2 - 30, CollisionRect.Height - 20);
                    spritebatch.Draw(Sprites.dropshadow, shadRekt, null, new Color(255, 255, 255, 30), 0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                }
            }
        }
        /// <summary>
        /// The laser-hit override has an empty body, so a laser hit does nothing to this boss.
        /// </summary>
        public override void CheckRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
        }
        /// <summary>
        /// Maps velocity to a facing: +X gives 3, -X gives 2, -Y gives 1, +Y gives 0. Both branches
        /// use the same mapping, alerted or not, and zero velocity keeps the old facing.
        /// </summary>
        public override void setSight()
        {
            if (!alerted && velocity != Vector2.Zero)
            {

                // Ties in magnitude count as horizontal, so velocity (2,-2) gives direction 3.
                if (Math.Abs(velocity.X) >= Math.Abs(velocity.Y))
                {
                    if (velocity.X > 0)
                    {
                        setDirection(3);
                    }
                    else
                    {
                        setDirection(2);
                    }


                }
                else
                {
                    if (velocity.Y < 0)
                    {
                        setDirection(1);
                    }
                    else
                    {
                        setDirection(0);

                    }
                }

            }
            else if (alerted && velocity != Vector2.Zero)
            {

                if (Math.Abs(velocity.X) >= Math.Abs(velocity.Y))
                {
                    if (velocity.X > 0)
                    {
                        setDirection(3);
                    }
                    else
                    {
                        setDirection(2);
                    }


                }
                else
                {
                    if (velocity.Y < 0)
                    {
                        setDirection(1);
                    }
                    else
                    {
                        setDirection(0);

                    }
                }
            }
          
        }
    }
}
