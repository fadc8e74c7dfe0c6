/*
 * Boss enemy that waits at the top of a tall trigger column, charges down it when the player's
 * feet enter, and runs shooting patterns between charges. Update does the work each frame. It
 * shifts the trigger column by movementTrack and runs the stop, wind-up, charge and return cycle
 * through the base class's destination methods. It then steps the current attack, with fired and
 * fireNumber as shared state, moves the train speed times per frame, and resolves bullet hits and
 * contact with other enemies. Draw renders the engine, the steam emitter and a separate car sprite
 * whose position Update recomputes at its end.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class DoomTrain : SightEnemies
    {
        int previousDirection;

        /// <summary>
        /// Same list reference as the one passed to the constructor; Update takes HP from every
        /// other enemy in it that overlaps the train.
        /// </summary>
        List<Enemies> theEnemies = new List<Enemies>();

        double StunTime = 2;
        /// <summary>
        /// The stun ends on the first Update where gameTime has reached this value.
        /// </summary>
        double StunTimeUp;

        /// <summary>
        /// Picks the branch of the attack switch in Update; it is assigned when the reload deadline
        /// passes.
        /// </summary>
        int AttackType;
        public bool PassiveMode = false;

        /// <summary>
        /// True while a reload deadline is pending, so the deadline is set once per idle period
        /// instead of being pushed back every frame.
        /// </summary>
        bool reloadtimeSet = false;

        Vector2 oldJohnnyPos;

        MyGameTime myGameTime;

        /// <summary>
        /// Steam emitter whose frequency, together with SteamVelocity, is raised during the wind-up
        /// and charge and restored afterwards.
        /// </summary>
        TrainSteamMaker TrainSteam;

        /// <summary>
        /// movementTrack from the last Update, kept because Draw gets no offset but must pass one
        /// to the steam emitter.
        /// </summary>
        Vector2 OldMoveTrack;

        int difficulty;

        /// <summary>
        /// A 160 by 1200 column that starts at the spawn point; Update rebuilds its corner from
        /// OriginalPos plus movementTrack every frame.
        /// </summary>
        Rectangle TriggerRect;

        /// <summary>
        /// True from the start of a charge until its destination is reached.
        /// </summary>
        bool Angered;

        /// <summary>
        /// Charge speed, cast to int for speed (movement steps per Update) and also used as the
        /// steam's upward speed while charging.
        /// </summary>
        float angerSpeed;

        /// <summary>
        /// Spawn point without the movementTrack offset (equal to the constructor's pos argument),
        /// used as the anchor for TriggerRect.
        /// </summary>
        Vector2 OriginalPos;

        /// <summary>
        /// After a charge the trigger check is skipped until gameTime passes this, angerResetTime
        /// seconds after the charge ended.
        /// </summary>
        double angerResetTimer;
        double angerResetTime = 2;

        /// <summary>
        /// Velocity handed to the steam emitter in Draw: (0,-1) idle, (0,-2) during the wind-up,
        /// (0,-5) while charging.
        /// </summary>
        Vector2 SteamVelocity;

        /// <summary>
        /// Start of the charge, angerStartTime seconds after Johnny first stood in the column;
        /// angerTimeSet marks a running wind-up.
        /// </summary>
        double angerStartTimer;
        double angerStartTime = 2;
        bool angerTimeSet;

        /// <summary>
        /// Carriage drawn above the engine at CarPos with its own depth, taken from the carriage's
        /// bottom edge.
        /// </summary>
        MySprite TrainCar;

        float CarDepth;

        Vector2 CarPos;

        /// <summary>
        /// Aim points for attack 2, stored without the movementTrack offset and re-offset when a
        /// bullet is fired so they stay on the scrolled scene.
        /// </summary>
        Vector2 TargetPos1;
        Vector2 TargetPos2;

        SpriteHolder Sprites;

        /// <summary>
        /// Copies the shared references, places the train at pos + OMT and derives the hitboxes,
        /// health bar, depth, trigger column and car position from that position and the sprite
        /// sheet. The position assignment must come before every line that reads position.
        /// </summary>
        public DoomTrain(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> Enemies, ref MyGameTime gTime, int Difficulty)
        {
            difficulty = Difficulty;
            previousDirection = direction;
            eventHolder = events;
            Sprites = sprites;
            TrainSteam = new TrainSteamMaker(new Rectangle((int)(position.X + 50 + OMT.X), (int)(position.Y + 116 + OMT.Y), 70, 10), 0.5, 1.5, ref sprites, gTime.totalSeconds, OMT, ref events);
            canBeKicked = false;
            myGameTime = gTime;
            Sprites = sprites;
            theEnemies = Enemies;
            CantCollide = true;
            rotation = 0;
            isBoss = true;
            SpriteSheet = new MySprite(sprites.DoomTrain);
            TrainCar = new MySprite(sprites.DoomTrainCar);
            // The stored position includes the OMT offset; OriginalPos and TriggerRect subtract it
            // again. E.g. pos (400,50) with OMT (-100,0) gives position (300,50) and OriginalPos
            // (400,50).
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = events.RandomGenerator;
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            bulletProof = false;
            prickleResistant = true;
            NotHostageable = true;
            bulletSprite = sprites.enemyBullet;
            speedDefault = 2;
            speed = speedDefault;
            reloadtime = 3;
            JumpSpeed = 4;
            JumpTimeConst = 99;
            DodgeTimerConst = 1.5;
            aimerTimeConst = 1.5;
            angerSpeed = 5;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = health;
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // The look-ahead rectangles are three object widths wide and tall; the movement loop
            // uses them to flag obstacles next to the foot box.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
            ID = -1;
            TriggerRect = new Rectangle((int)(position.X - OMT.X), (int)(position.Y - OMT.Y), 160, 1200);
            OriginalPos = new Vector2((int)(position.X - OMT.X), (int)(position.Y - OMT.Y));
            SteamVelocity = new Vector2(0, -1);
            // The car sits directly above the engine and overlaps it by 40 pixels; Update
            // recomputes this after every move.
            CarPos = new Vector2(position.X, position.Y - TrainCar.Height + 40);

        }
        #region update and draw
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Saved for Draw, which needs the current offset for the steam emitter.
            OldMoveTrack = movementTrack;
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            #region dead and destination stuff
            if (HP <= 0)
            {
                alive = false;
            }
            if (hasDestination && HP > 0)
            {
                DestinationUpdate(movementTrack, gameTime);
            }
            #endregion
            if (HP != 0)
            {
                #region stunned
                // While stunned the train is held still with destination following paused; both
                // are released once StunTimeUp has passed.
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
                #endregion
                Jump(gameTime);
                #region wasCollidingFunction 
                // Contact with Johnny is only recorded in the movement loop further down, so the
                // bullet placed on his foot centre is added at the start of the following Update
                // and the flag is cleared.
                if (wasCollidingJohnny)
                {
                    FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));
                    wasCollidingJohnny = false;
                }
                #endregion
            }
            if (!cantAlert)
            {
                #region train stuff
                if (!Stunned && HP > 0)
                {
                    previousDirection = direction;
                    //update trigger rect's position
                    TriggerRect.X = (int)(OriginalPos.X + movementTrack.X);
                    TriggerRect.Y = (int)(OriginalPos.Y + movementTrack.Y);

                    if (!Angered)
                    {
                        // This check is skipped during the cooldown that follows each charge.
                        if (gameTime > angerResetTimer)
                        {
                            #region check if johnny is in trigger rect
                            //if he is, stop. then after a few seconds, add a destination which passes johnny and accelerate.
                            if (Johnny.FootCollision.Intersects(TriggerRect))
                            {
                                velocity = Vector2.Zero;
                                pauseDestination = true;
                                // Runs on the first frame Johnny is inside: it sets the wind-up
                                // deadline once and thickens the steam as a warning.
                                if (!angerTimeSet)
                                {
                                    angerTimeSet = true;
                                    angerStartTimer = angerStartTime + gameTime;
                                    TrainSteam.frequency = 0.2;
                                    SteamVelocity = new Vector2(0, -2);
                                }
                                // Once the wind-up has elapsed, any queued path is dropped so the
                                // charge destination is the only one, and speed becomes 5 movement
                                // steps per Update.
                                if (angerTimeSet && gameTime > angerStartTimer)
                                {
                                    //set path
                                    if (DestinationList != null)
                                    {
                                        hasDestination = false;
                                        DestinationList.Clear();
                                    }
                                    angerTimeSet = false;
                                    Angered = true;
                                    speed = (int)angerSpeed;
                                    // Target X is the column's left edge plus half the foot box,
                                    // and Y is its bottom minus half the foot box, both minus
                                    // movementTrack to undo the offset in TriggerRect. E.g. Left
                                    // 300, Bottom 1250, foot box 80x40 and movementTrack (-100,0)
                                    // give (440, 1230).
                                    AddDestination(new Vector3(TriggerRect.Left + CollisionRect.Width/2 - movementTrack.X, TriggerRect.Bottom - CollisionRect.Height/2 - movementTrack.Y, 0), movementTrack);
                                    SteamVelocity = new Vector2(0, -angerSpeed);
                                }
                            }
                            else
                            {
                                // Johnny left the column before the wind-up ended: cancel it,
                                // resume pathing and restore the idle steam.
                                if (angerTimeSet)
                                {
                                    Angered = false;
                                    pauseDestination = false;
                                    angerTimeSet = false;
                                    TrainSteam.frequency = 0.5;
                                    SteamVelocity = new Vector2(0, -1);
                                }
                            }
                            #endregion
                        }
                    }
                    else if (Angered)
                    {
                        // The charge ends when its destination is reached. The idle steam and
                        // default speed come back, the cooldown starts, and the train heads back
                        // to half a foot box below the top of the column.
                        if (!hasDestination)
                        {
                            TrainSteam.frequency = 0.5;
                            SteamVelocity = new Vector2(0, -1);
                            Angered = false;
                            angerResetTimer = gameTime + angerResetTime;
                            speed = speedDefault;
                            AddDestination(new Vector3(TriggerRect.Left + CollisionRect.Width / 2 - movementTrack.X, TriggerRect.Top + CollisionRect.Height / 2 - movementTrack.Y, 0), movementTrack);
                        }
                    }
                    #endregion
                    #region attack stuff
                    //If you havent fired and havent set your reload time pick a random attack type and set the reload time
                    if (!fired && !reloadtimeSet)
                    {
                        reloadtimeSet = true;
                        // Reload is measured from the end of the last attack: with reloadtime 3,
                        // an attack that finishes at 10.0 s allows the next one at 13.0 s.
                        reloadtimeup = gameTime + reloadtime;
                    }
                    if (!fired && reloadtimeup <= gameTime && reloadtimeSet)
                    {
                        reloadtimeSet = false;
                        // fireNumber is the step counter inside the chosen attack and starts each
                        // attack at 0.
                        AttackType = rand.Next(2);
                        AttackType = 2;
                        fired = true;
                        oldJohnnyPos = Johnny.center;
                    }
                    if (fired)
                    {
                        switch (AttackType)
                        {
                            //attack one, the ambush attack
                            case 0:
                                {
                                    // Step 0 queues a stop 1.5 foot-box heights above the column
                                    // bottom; step 1 waits for arrival, fires once from the train
                                    // toward Johnny's foot centre, and ends the attack.
                                    if (fireNumber == 0)
                                    {
                                        AddDestination(new Vector3(TriggerRect.Left + CollisionRect.Width/2 - movementTrack.X, TriggerRect.Bottom - (int)(CollisionRect.Height*1.5) - movementTrack.Y, 0), movementTrack);
                                        fireNumber = 1;
                                    }
                                    else if (fireNumber == 1)
                                    {
                                        if (!hasDestination)
                                        {
                                            FiredBullets.Add(new Bullet(Sprites.enemyBullet, position, JohnnyPos, false, 1, movementTrack, gameTime));
                                            fireNumber = 0;
                                            fired = false;
                                        }
                                    }
                                } break;

                            case 1:
                                {
                                    // Runs to the top of the column, then to the bottom while
                                    // firing sideways, and ends when the second leg arrives.
                                    switch (fireNumber)
                                    {
                                        case 0:
                                            {
                                                AddDestination(new Vector3(TriggerRect.Left + CollisionRect.Width / 2 - movementTrack.X, TriggerRect.Top + CollisionRect.Height / 2 - movementTrack.Y, 0), movementTrack);
                                                fireNumber = 1;
                                            }
                                            break;
                                        case 1:
                                            {
                                                if (!hasDestination)
                                                {
                                                    AddDestination(new Vector3(TriggerRect.Left + CollisionRect.Width / 2 - movementTrack.X, TriggerRect.Bottom - CollisionRect.Height / 2 - movementTrack.Y, 0), movementTrack);
                                                    // rand.Next(2) + 2 gives 2 or 3, which picks the
                                                    // left-firing or the right-firing leg.
                                                    fireNumber = rand.Next(2) + 2;
                                                }
                                            }
                                            break;
                                        case 2:
                                            {
                                                if (hasDestination)
                                                {
                                                    // Fires every 0.5 s while moving; the target is one
                                                    // pixel beside the train, so it only sets the
                                                    // direction (left here, right in case 3).
                                                    if (gameTime > aimerTime)
                                                    {
                                                        aimerTime = gameTime + 0.5;
                                                        FiredBullets.Add(new Bullet(Sprites.enemyBullet, position, new Vector2(position.X - 1, position.Y), false, 1, movementTrack, gameTime));
                                                    }
                                                }
                                                else
                                                {
                                                    fireNumber = 0;
                                                    fired = false;
                                                }
                                            }
                                            break;
                                        case 3:
                                            {
                                                if (hasDestination)
                                                {
                                                    if (gameTime > aimerTime)
                                                    {
                                                        aimerTime = gameTime + 0.5;
                                                        FiredBullets.Add(new Bullet(Sprites.enemyBullet, position, new Vector2(position.X + 1, position.Y), false, 1, movementTrack, gameTime));
                                                    }
                                                }
                                                else
                                                {
                                                    fireNumber = 0;
                                                    fired = false;
                                                }
                                            }
                                            break;
                                    }
                                } break;

                            case 2:
                                {
                                    // Every step of this attack needs the train to be idle and
                                    // Johnny to be on a platform; while he is off one, nothing
                                    // here runs, so fired stays set and the attack resumes when he
                                    // lands on a platform.
                                    if (!hasDestination && Johnny.onPlatform)
                                    {
                                        if (fireNumber == 0)
                                        {
                                            // The train first stops 1.7 foot-box heights above the
                                            // column bottom; the aim points are worked out from
                                            // the switch of Johnny's platform.
                                            AddDestination(new Vector3(TriggerRect.Left + CollisionRect.Width / 2 - movementTrack.X, TriggerRect.Bottom - (int)(CollisionRect.Height * 1.7) - movementTrack.Y, 0), movementTrack);
                                            fireNumber++;
                                            // The two points lie 100 pixels out on each side of
                                            // the switch, on the diagonal across the line from the
                                            // train to it. E.g. switch (200,300) and train center
                                            // (500,600): the switch is left and above, so
                                            // TargetPos1 is (300,200) and TargetPos2 is (100,400)
                                            // with movementTrack zero.
                                            if (Johnny.Platform.theSwitch.center.X < center.X)
                                            {
                                                if (Johnny.Platform.theSwitch.center.Y < center.Y)
                                                {
                                                    TargetPos1.X = Johnny.Platform.theSwitch.center.X + 100 - movementTrack.X;
                                                    TargetPos1.Y = Johnny.Platform.theSwitch.center.Y - 100 - movementTrack.Y;
                                                    TargetPos2.X = Johnny.Platform.theSwitch.center.X - 100 - movementTrack.X;
                                                    TargetPos2.Y = Johnny.Platform.theSwitch.center.Y + 100 - movementTrack.Y;
                                                }
                                                else
                                                {
                                                    TargetPos1.X = Johnny.Platform.theSwitch.center.X - 100 - movementTrack.X;
                                                    TargetPos1.Y = Johnny.Platform.theSwitch.center.Y - 100 - movementTrack.Y;
                                                    TargetPos2.X = Johnny.Platform.theSwitch.center.X + 100 - movementTrack.X;
                                                    TargetPos2.Y = Johnny.Platform.theSwitch.center.Y + 100 - movementTrack.Y;
                                                }
                                            }
                                            else
                                            {
                                                if (Johnny.Platform.theSwitch.center.Y < center.Y)
                                                {
                                                    TargetPos1.X = Johnny.Platform.theSwitch.center.X - 100 - movementTrack.X;
                                                    TargetPos1.Y = Johnny.Platform.theSwitch.center.Y - 100 - movementTrack.Y;
                                                    TargetPos2.X = Johnny.Platform.theSwitch.center.X + 100 - movementTrack.X;
                                                    TargetPos2.Y = Johnny.Platform.theSwitch.center.Y + 100 - movementTrack.Y;
                                                }
                                                else
                                                {
                                                    TargetPos1.X = Johnny.Platform.theSwitch.center.X + 100 - movementTrack.X;
                                                    TargetPos1.Y = Johnny.Platform.theSwitch.center.Y - 100 - movementTrack.Y;
                                                    TargetPos2.X = Johnny.Platform.theSwitch.center.X - 100 - movementTrack.X;
                                                    TargetPos2.Y = Johnny.Platform.theSwitch.center.Y + 100 - movementTrack.Y;
                                                }
                                            }
                                        }
                                        else if (Johnny.onPlatform && fireNumber <= 50)
                                        {
                                            // One volley every 0.4 s puts a bullet at each aim
                                            // point. ChangeSpeed and Reset are applied to the
                                            // bullet just added, found at the last index of the
                                            // list.
                                            if (gameTime > aimerTime)
                                            {
                                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, position, TargetPos1 + movementTrack, false, 1, movementTrack, gameTime));
                                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(2);
                                                FiredBullets[FiredBullets.Count - 1].Reset(10);
                                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, position, TargetPos2 + movementTrack, false, 1, movementTrack, gameTime));
                                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(2);
                                                FiredBullets[FiredBullets.Count - 1].Reset(10);
                                                aimerTime = gameTime + 0.4;
                                                // With fireNumber running from 1 to 50, steps 5, 10,
                                                // ..., 50 also fire a shot at the switch itself: 10
                                                // of them in 50 volleys.
                                                if (fireNumber % 5 == 0)
                                                {
                                                    FiredBullets.Add(new Bullet(Sprites.enemyBullet, position, Johnny.Platform.theSwitch.center, false, 1, movementTrack, gameTime));
                                                }
                                                fireNumber++;
                                            }
                                        }
                                        else
                                        {
                                            // Reached when fireNumber is 51, after the 50th
                                            // volley.
                                            fireNumber = 0;
                                            fired = false;
                                        }
                                    }
                                } break;

                            case 3:
                                {

                                } break;

                            case 4:
                                {

                                } break;



                        }
                    }
                    #endregion
                }
            }
            // Death sequence: a 2 s wait that does not finish while the train is mid-jump, then
            // 0.7 s of blinking with every collision and interaction turned off, then removal.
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
                        deathTimer = gameTime + 0.7;
                        deathTimerSet = true;
                        CantCollideEver = true;
                        CantCollide = true;
                        CantCollideJohnny = true;
                        canBeKicked = false;
                        CanDodge = false;
                        blinkTimer = gameTime + 0.1;
                    }
                }
            }
            if (blinking)
            {
                // Visibility toggles every 0.1 s, so the 0.7 s blink gives about seven toggles.
                if (blinkTimer <= gameTime)
                {
                    blinkTimer = gameTime + 0.1;
                    visible = !visible;
                }
            }
            if (deathTimerSet)
            {
                if (deathTimer <= gameTime)
                {
                    alive = false;
                    RemoveThis = true;
                }
            }
            setSight();

            // The velocity step is applied speed times per Update, so the distance covered scales
            // with speed: 2 steps normally, 5 during a charge.
            for (int i = 0; i < speed; i++)
            {
                #region set collisions
                isCollidingUp = false;
                isCollidingDown = false;
                isCollidingLeft = false;
                isCollidingRight = false;
                couldCollideXleft = false;
                couldCollideXright = false;
                couldCollideYup = false;
                couldCollideYdown = false;

                // Both axes move first; the two foot boxes below are then built so that each axis
                // can be tested on its own.
                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;

                //do the updating of the position and other collision rectangle places.

                CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));

                //The Rectangle to the left and/or to the right of the enemies collision range
                CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                CouldCollideX.Y = CollisionRect.Y;

                // The Y test box uses the old X and the new Y, while CollisionRect uses the new X
                // and the old Y.
                YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                CouldCollideY.X = (int)lastposition.X;
                CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                #endregion

                //if the enemy isnt blinking mark if he's collided with Johnny and any hit objects.
                if (HP > 0)
                {
                    // Either axis box touching Johnny's feet counts as contact; it is acted on at
                    // the start of the next Update.
                    if (Johnny.FootCollision.Intersects(CollisionRect))
                    {
                        wasCollidingJohnny = true;
                    }
                    if (Johnny.FootCollision.Intersects(YCollisionRect))
                    {
                        wasCollidingJohnny = true;
                    }
                    // The constructor sets CantCollide to true, and the obstacle checks run only
                    // while it is false.
                    if (!CantCollide)
                    {
                        foreach (HitObjects element in HitObjects)
                        {
                            //horizontal collisions
                            #region horizontal collisions
                            if (!isCollidingRight || !isCollidingLeft)
                            {
                                // A solid object overlapping the X box blocks the side the train
                                // is moving toward; with velocity.X of 0 it counts as the left
                                // side.
                                if (element.collision && element.objectRect.Intersects(CollisionRect))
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
                                    // Objects only inside the look-ahead box are flagged by which
                                    // side of lastposition their center is on; equal X flags
                                    // neither side.
                                    if (CouldCollideX.Intersects(element.objectRect))
                                    {
                                        if (lastposition.X < element.center.X)
                                        {
                                            couldCollideXright = true;
                                        }
                                        else if (lastposition.X > element.center.X)
                                        {
                                            couldCollideXleft = true;
                                        }
                                    }
                                }
                            }
                            #endregion
                            //vertical collisions
                            #region vertical collisions
                            if (!isCollidingUp || !isCollidingDown)
                            {
                                if (element.collision && element.objectRect.Intersects(YCollisionRect))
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
                                    if (CouldCollideY.Intersects(element.objectRect))
                                    {
                                        if (lastposition.Y < element.center.Y)
                                        {
                                            couldCollideYdown = true;
                                        }
                                        else if (lastposition.Y > element.center.Y)
                                        {
                                            couldCollideYup = true;
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
                #region active hitbox jumping adjust
                //do a little updating so he doesnt stick to the walls.
                //deal with the collisions here
                if (isCollidingUp && velocity.Y < 0)
                {
                    // A blocked step is undone on that axis, and velocity on that axis is cleared
                    // only while jumping.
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


                // Any blocked axis ends a jump and sets wasColliding for this step.
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    //stop jumping when it hits something.
                    JumpStop();
                    wasColliding = true;
                }
                else
                {
                    wasColliding = false;
                }
                #endregion

                // lastposition advances each step, so the next step's rectangles are built from
                // this step's result.
                lastposition = position;
            }

            posLastUpdate = position;

            // Without a sprite sheet the boxes are moved by hand, with the foot box 70% of the
            // sprite height down.
            if (SpriteSheet == null)
            {
                objectRect.X = (int)position.X;
                objectRect.Y = (int)position.Y;
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(position.Y + spriteHeight * 0.7);
            }
            else
            {
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
            }
            // center follows the foot box, not the full hit box; dodging and the hit event use
            // this point.
            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;

            shot = false;
            foreach (Bullet element in FiredBullets)
            {
                //johnny deals with bullets on his own. so no collision detection for him
                if (!CantCollide && alerted && !isJumping && element.alive && element.Good && CanDodge && Vector2.Distance(element.position, center) < 100 && !blinking)
                {
                    // Dodging needs an alerted, non-blinking train, a live player bullet within
                    // 100 pixels, and CantCollide false.
                    JumpStart(element);
                }
                // Player bullets and bullets flagged hitsEnemies can hit the train, but only while
                // it has HP left.
                if ((element.Good || element.hitsEnemies) && element.alive && HP > 0 && element.bulletRect.Intersects(CollisionRect))
                {
                    if (!element.dummy)
                    {
                        if (!bulletProof)
                        {
                            ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);

                            // Only a non-dummy bullet on a non-bulletproof train raises the event,
                            // takes its Damage from HP and is used up.
                            HP = HP - element.Damage;
                            getHurt(gameTime);
                            if (!alerted)
                            {
                                // The first hit alerts the train and pushes the next attack back
                                // by reloadtime.
                                reloadtimeup = gameTime + reloadtime;
                                alerted = true;
                            }
                            element.alive = false;
                            shot = true;
                        }
                        // SpecialHit is called for every non-dummy hit, including when bulletProof
                        // is set.
                        element.SpecialHit(this);
                    }
                }
            }

            HurtUpdate(gameTime);

            // Each other enemy that can collide and overlaps the foot box loses 10 HP on every
            // Update of overlap and is marked hit and kicked.
            foreach (Enemies element in theEnemies)
            {
                if (this != element && !element.CantCollide && element.objectRect.Intersects(CollisionRect))
                {
                    element.HP = element.HP - 10;

                    element.isHit = true;
                    element.isKicked = true;
                    element.checkAlive(ref Events);
                }
            }
            checkAlive(ref Events);
            healthBar.Update(position, gameTime, Depth, HP);

            // Recomputed after the move so that Draw places the car on the engine's final position
            // for this frame.
            CarPos = new Vector2(position.X, position.Y - TrainCar.Height + 40);


        }

        /// <summary>
        /// Draws nothing but the health bar until visible is true; the steam emitter is also
        /// advanced here, so it only updates while the train is visible.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            // The bar is skipped for bosses, and the constructor sets isBoss for this train.
            if (healthBar != null && !isBoss)
            {
                healthBar.Draw(spritebatch);
            }
            if (visible)
            {
                SpriteSheet.alpha = alpha;
                SpriteSheet.PermanentlyFlip = false;

                // The sheet animates only while the train is alive and moving; a dead or stopped
                // train shows a frozen frame.
                if (HP <= 0)
                {
                    SpriteSheet.StopAnimation();
                }
                else
                {
                    SpriteSheet.Animate(0, true);
                    SpriteSheet.SetDefaultImage(1, 1);
                    if (velocity == Vector2.Zero)
                    {
                        SpriteSheet.StopAnimation();
                    }
                }
            }


            // Both branches give the rounded value, so the sprite is drawn on whole pixels, e.g.
            // 120.6 is drawn at 121.
            if (position.X == Math.Round(position.X))
            {
                spritepos.X = position.X;
            }
            else
            {
                spritepos.X = (float)Math.Round(position.X);
            }

            if (position.Y == Math.Round(position.Y))
            {
                spritepos.Y = position.Y;
            }
            else
            {
                spritepos.Y = (float)Math.Round(position.Y);
            }

            if (visible)
            {
                // The emitter rectangle sits 50 right and 116 down from the train's corner and is
                // drawn 0.002 below the train's depth.
                TrainSteam.Update(ref spritebatch, new Rectangle((int)(position.X + 50), (int)(position.Y + 116), 70, 10), SteamVelocity, gameTime, OldMoveTrack, Depth-0.002f);
                SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime);
                CarDepth = eventHolder.FindDepth(CarPos.Y + TrainCar.Height);
                TrainCar.Draw(CarPos, CarDepth, 0, Vector2.Zero, spritebatch, gameTime);
            }

        }

        

        #endregion

        #region misc

        /// <summary>
        /// The empty override gives a laser hit no effect on this train.
        /// </summary>
        public override void CheckRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {

        }

        /// <summary>
        /// Left empty; Update calls it every frame.
        /// </summary>
        public override void setSight()
        {

        }
        #endregion
    }
}
