/*
 * A boss enemy that, each frame, wanders toward the player, fires three-shot volleys when close,
 * and switches to timed bullet spirals when its health lands on two thirds or one third of the
 * maximum. Update runs the attack logic first, then the death and blink timers, then moves in
 * speed substeps with separate X and Y collision probes, then takes at most one player bullet and
 * refreshes its health bar. Fields such as fired, fireNumber, targetTimer and reloadtimeup carry a
 * volley across frames. oldJohnnyPos keeps the aim fixed on where the player stood at a volley's
 * first shot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class ThreePiece : Enemies
    {
        private List<Enemies> theEnemies;
        double StunTime = 2;
        double StunTimeUp;
        bool reloadtimeSet;
        /// <summary>
        /// True while a spiral attack runs. The boss is bulletProof for the whole spiral and the
        /// boss bar is locked.
        /// </summary>
        bool SuperAttack;
        /// <summary>
        /// Compared with HP each frame, so a threshold attack starts only on the frame HP changes
        /// onto the threshold, not on every frame HP stays there.
        /// </summary>
        int LastHP;
        Controls theControls;
        /// <summary>
        /// Stored minus movementTrack, so adding the current track back keeps the aim on the same
        /// world spot while the view scrolls.
        /// </summary>
        Vector2 oldJohnnyPos;
        /// <summary>
        /// Set halfway through a spiral so the second half sweeps with the reversed angle formula.
        /// </summary>
        bool ReverseBullets;
        /// <summary>
        /// Chosen at random when a normal volley starts: 0 for three aimed shots, 1 for a three-way
        /// spread.
        /// </summary>
        int AttackType;
        Interface theinterface;

        /// <summary>
        /// A value of 1 doubles the wander velocity. Any value other than 0 halves the gap between
        /// volley shots, from 0.4 to 0.2 seconds.
        /// </summary>
        int difficulty;

        /// <summary>
        /// Position and all hit boxes start at pos plus the track offset OMT. The look-ahead boxes
        /// CouldCollideX and CouldCollideY get a width and a height of three times the hit box
        /// width.
        /// </summary>
        public ThreePiece(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> Enemies, ref Controls Contrls, ref Interface theInterface, int Difficulty)
        {
            difficulty = Difficulty;
            theinterface = theInterface;
            eventHolder = events;
            canBeKicked = false;
            theControls = Contrls;
            Sprites = sprites;
            theEnemies = Enemies;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            isBoss = true;
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            GunSmoke = new MySprite(Sprites.GunSmoke);
            GunSmoke2 = new MySprite(Sprites.GunSmoke);
            GunPosLeft1 = new Vector2(-5, 30);
            GunPosLeft2 = new Vector2(40, 30);
            GunPosDown = new Vector2(-5, 30);
            GunPosDown2 = new Vector2(40, 30);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            NotHostageable = true;
            bulletProof = false;
            prickleResistant = true;
            
            sprite = sprites.bigbadcactus;
            bulletSprite = sprites.enemyBullet;
            speedDefault = 1;
            speed = speedDefault;
            reloadtime = 3;
            JumpSpeed = 5;
            JumpTimeConst = 1; 
            DodgeTimerConst = 1.5; 
            aimerTimeConst = 1.5; 
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            SpriteSheet = new MySprite(sprites.ThreePieceMacleane);
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            LastHP = HP;
            MaxHP = HP;
            // These use half the sprite size. After the first Update, center comes from the foot
            // box center instead.
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
            ID = -1;
        }

        /// <summary>
        /// The order matters: attack logic sets velocity, the death timers may disable collision,
        /// movement then applies velocity, and hit boxes are rebuilt before bullets are tested
        /// against them.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            // alive drops at once, but the object stays until the death timers below set
            // RemoveThis.
            if (HP <= 0) { alive = false; }
            setSight();
            if (!cantAlert)
            {
                if (HP > 0 && alerted)
                {
                    // The thresholds use integer division. With MaxHP 100 they are 66 and 33, and
                    // a hit that jumps past a threshold, for example from 70 to 60, never starts
                    // the spiral.
                    if (LastHP != HP && (HP == MaxHP * 2 / 3 || HP == MaxHP / 3))
                    {
                        fired = true;
                        // Walks toward the fixed point (480, 480) shifted by the track.
                        // targetTimer gives four seconds before the first spiral shot.
                        MoveStart(new Vector2(480 + movementTrack.X, 480 + movementTrack.Y));
                        targetTimer = gameTime + 4;
                        Stunned = false;
                        bulletProof = true;
                        speed = speedDefault;
                        SuperAttack = true;
                        fireNumber = 0;
                    }
                    LastHP = HP;

                    // Cleared every frame and set again only while a spiral runs, so the bar
                    // unlocks on the first frame after it ends.
                    theinterface.LockBossBar = false;
                    if (SuperAttack)
                    {
                        theinterface.LockBossBar = true;
                        // Stops the walk once the foot box reaches the target point.
                        if (CollisionRect.Contains(new Point((int)(480 + movementTrack.X), (int)(480 + movementTrack.Y))))
                        {
                            velocity = Vector2.Zero;
                        }
                        // This is the low-health spiral. Every 0.2 seconds it fires two bullets in
                        // opposite directions. The aim is the remembered player offset from
                        // center, rotated by the step angle.
                        if (HP <= MaxHP / 3 && gameTime >= targetTimer)
                        {
                            targetTimer = gameTime + .2;
                            isJumping = false;
                            velocity = Vector2.Zero;
                            if (fireNumber == 0)
                                oldJohnnyPos = JohnnyPos - movementTrack;
                            JohnnyPos = oldJohnnyPos + movementTrack;
                            JohnnyPos -= center;

                            // Forward half: fireNumber 0 gives 10° and 39 gives 400°. In the
                            // reversed half, 40 - fireNumber + 1 equals 41 - fireNumber, so
                            // fireNumber 40 gives 330° and 79 gives -60°, sweeping back 10° per
                            // shot.
                            if (!ReverseBullets)
                                JohnnyPos = Vector2.Transform(JohnnyPos, Matrix.CreateRotationZ(MathHelper.ToRadians((fireNumber + 1) * 10)));
                            else
                                JohnnyPos = Vector2.Transform(JohnnyPos, Matrix.CreateRotationZ(MathHelper.ToRadians(320 + (40 - fireNumber + 1) * 10)));

                            JohnnyPos += center;
                            fireNumber++;
                            Events.EnemyShoots.Trigger(center, ThisEnemy);

                            FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);

                            // second bullet backwards
                            JohnnyPos -= center;
                            // Rotating the aim point 180° about center makes the second bullet fly
                            // exactly opposite the first.
                            JohnnyPos = Vector2.Transform(JohnnyPos, Matrix.CreateRotationZ(MathHelper.ToRadians(180)));
                            JohnnyPos += center;

                            FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);
                            GunSmoke.Animate(0, false);
                            GunSmoke2.Animate(0, false);
                            if (fireNumber == 40)
                                ReverseBullets = true;
                            // The spiral ends after 80 steps, which is 160 bullets. Reload starts
                            // then, so no normal volley can begin for reloadtime seconds.
                            if (fireNumber == 80)
                            {
                                SuperAttack = false;
                                bulletProof = false;
                                fireNumber = 0;
                                reloadtimeup = gameTime + reloadtime;
                                fired = false;
                                ReverseBullets = false;
                            }
                        }
                        else if (gameTime >= targetTimer)
                        {
                            targetTimer = gameTime + .25;
                            isJumping = false;
                            velocity = Vector2.Zero;
                            if (fireNumber == 0)
                                oldJohnnyPos = JohnnyPos - movementTrack;
                            JohnnyPos = oldJohnnyPos + movementTrack;
                            JohnnyPos -= center;
                            if (!ReverseBullets)
                            {
                                JohnnyPos = Vector2.Transform(JohnnyPos, Matrix.CreateRotationZ(MathHelper.ToRadians((fireNumber + 1) * 14)));
                                GunSmoke2.Animate(0, false);
                            }
                            else
                            {
                                JohnnyPos = Vector2.Transform(JohnnyPos, Matrix.CreateRotationZ(MathHelper.ToRadians(320 + (30 - fireNumber + 1) * 14)));
                                GunSmoke.Animate(0, false);
                            }

                            JohnnyPos += center;
                            fireNumber++;
                            Events.EnemyShoots.Trigger(center, ThisEnemy);

                            FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);

                            if (fireNumber == 30)
                                ReverseBullets = true;
                            // Ends after 60 single shots, with the same reset as the low-health
                            // spiral.
                            if (fireNumber == 60)
                            {
                                SuperAttack = false;
                                bulletProof = false;
                                fireNumber = 0;
                                reloadtimeup = gameTime + reloadtime;
                                fired = false;
                                ReverseBullets = false;
                            }
                        }

                    }
                    else
                    {
                        // Normal mode. A new wander move is chosen every aimerTimeConst seconds
                        // (1.5), but only while grounded and not in a volley.
                        if (alerted && !isJumping && !fired)
                        {
                            if (aimerTime <= gameTime)
                            {
                                aimerTime = gameTime + aimerTimeConst;
                                GoofyMove(JohnnyPos);
                                if (difficulty == 1)
                                {
                                    velocity.X *= 2;
                                    velocity.Y *= 2;
                                }
                            }
                        }
                        else if (!isJumping && fired)
                        {
                            moving = false;
                            velocity = Vector2.Zero;
                        }
                        // A jump cancels any volley in progress and restarts its shot count.
                        if (isJumping)
                        {
                            Loaded = false;
                            fired = false;
                            fireNumber = 0;
                        }
                        // Loaded is rebuilt from reloadtimeup every frame, so it is true only
                        // after the reload time has passed.
                        Loaded = false;
                        if (gameTime >= reloadtimeup)
                            Loaded = true;
                        // A volley starts only within 300 units of the player. Its first shot
                        // waits half a second.
                        if (Loaded && !fired && Vector2.Distance(JohnnyPos, center) < 300)
                        {
                            targetTimer = gameTime + .5;
                            fired = true;
                            velocity = Vector2.Zero;
                            AttackType = rand.Next(2);
                        }

                        if (fired && !isJumping)
                        {
                            switch (AttackType)
                            {
                                case 0:
                                    if (gameTime >= targetTimer)
                                    {
                                        // The player's position is captured on the first shot.
                                        // Later shots of the same volley aim at that remembered
                                        // spot, not at where the player has moved.
                                        if (fireNumber == 0)
                                            oldJohnnyPos = JohnnyPos - movementTrack;
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        fireNumber++;
                                        if (difficulty == 0)
                                        {
                                            targetTimer = gameTime + .4; 
                                        }
                                        else
                                        {
                                            targetTimer = gameTime + .2;
                                        }
                                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                                        FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                        GunSmoke.Animate(0, false);
                                        // Three shots end the volley and start the reload timer.
                                        if (fireNumber == 3)
                                        {
                                            fireNumber = 0;
                                            reloadtimeup = gameTime + reloadtime;
                                            fired = false;
                                            ReverseBullets = false;
                                        }
                                    }
                                    break;
                                case 1:

                                    if (gameTime >= targetTimer)
                                    {
                                        if (fireNumber == 0)
                                            oldJohnnyPos = JohnnyPos - movementTrack;
                                        JohnnyPos = oldJohnnyPos + movementTrack;
                                        // This makes a spread: shot 0 is rotated -21° about
                                        // center, shot 1 goes straight at the remembered spot, and
                                        // shot 2 is rotated +21°.
                                        if (fireNumber == 0)
                                        {
                                            JohnnyPos -= center;
                                            JohnnyPos = Vector2.Transform(JohnnyPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-21)));
                                            JohnnyPos += center;
                                        }
                                        else if (fireNumber == 2)
                                        {
                                            JohnnyPos -= center;
                                            JohnnyPos = Vector2.Transform(JohnnyPos, Matrix.CreateRotationZ(MathHelper.ToRadians(21)));
                                            JohnnyPos += center;
                                        }
                                        fireNumber++;
                                        if (difficulty == 0)
                                        {
                                            targetTimer = gameTime + .4;
                                        }
                                        else
                                        {
                                            targetTimer = gameTime + .2;
                                        }
                                        Events.EnemyShoots.Trigger(center, ThisEnemy);

                                        FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                        GunSmoke2.Animate(0, false);
                                        if (fireNumber == 3)
                                        {
                                            fireNumber = 0;
                                            reloadtimeup = gameTime + reloadtime;
                                            fired = false;
                                            ReverseBullets = false;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    // Called on every alive, alerted frame, including during a spiral.
                    Jump(gameTime);
                }
                #region HP DEATH
                // Death sequence. It waits 2.4 seconds, then starts blinking (once not jumping)
                // and turns off all collision and kicking. The object is removed 1.5 seconds
                // later. For example, HP reaching 0 at t=10 starts blinking at t≥12.4 and removal
                // at t≥13.9.
                if (HP <= 0 && !blinking)
                {
                    if (!blinkTimerSet)
                    {
                        blinkTimer = gameTime + 2.4;
                        blinkTimerSet = true;
                    }
                    else if (blinkTimer <= gameTime && !isJumping)
                    {
                        blinking = true;
                        deathTimer = gameTime + 1.5; //this determines when the enemy leaves the screen.
                        deathTimerSet = true;
                        CantCollideEver = true;
                        CantCollide = true;
                        CantCollideJohnny = true;
                        canBeKicked = false;
                        CanDodge = false;
                        visible = true;
                        blinkTimer = gameTime + .1;
                    }
                }
                // Toggles visibility every 0.1 seconds until removal.
                if (blinking)
                {
                    if (blinkTimer <= gameTime)
                    {
                        blinkTimer = gameTime + .1;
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
                #endregion
                #region move to player
                // Continues the walk started by MoveStart, but only while alive.
                if (hasDestination && HP > 0)
                {
                    DestinationUpdate(movementTrack, gameTime);
                }
                #endregion
                setSight();
                // Movement runs in speed substeps, each adding the full velocity. With the default
                // speed of 1 this is one step per frame.
                for (int counter = 0; counter < speed; counter++)
                {
                    isCollidingUp = false;
                    isCollidingDown = false;
                    isCollidingLeft = false;
                    isCollidingRight = false;
                    couldCollideXleft = false;
                    couldCollideXright = false;
                    couldCollideYup = false;
                    couldCollideYdown = false;
                    position.X = position.X + (velocity.X);
                    position.Y = position.Y + (velocity.Y);
                    // The X probe uses the new X with the old Y, and the Y probe uses the old X
                    // with the new Y, so each axis is blocked on its own and the boss can slide
                    // along a wall.
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));

                    // The look-ahead box is placed one foot-box width to the left of the last
                    // position. It flags objects the boss is about to reach.
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;

                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));

                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                    // Collision tests are skipped entirely once dead or when CantCollide is set,
                    // so the boss then passes through everything.
                    if (HP > 0 && !CantCollide)
                    {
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

                        #region BG Collision
                        CheckBGCollision(ref theBackground, movementTrack);
                        #endregion
                        foreach (HitObjects Objects in HitObjects)
                        {
                            // The check is skipped only when both horizontal flags are already
                            // set.
                            if (!isCollidingRight || !isCollidingLeft)
                            {
                                if (Objects.collision && Objects.objectRect.Intersects(CollisionRect))
                                {
                                    // A zero X velocity falls into the else branch and counts as a
                                    // left collision.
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
                                    if (CouldCollideX.Intersects(Objects.objectRect))
                                    {
                                        // An object whose center X equals lastposition.X sets
                                        // neither near-flag.
                                        if (lastposition.X < Objects.center.X)
                                        {
                                            couldCollideXright = true;
                                        }
                                        else
                                            if (lastposition.X > Objects.center.X)
                                            {
                                                couldCollideXleft = true;
                                            }
                                    }
                                }
                            }
                            if (!isCollidingUp || !isCollidingDown)
                            {
                                if (Objects.collision && Objects.objectRect.Intersects(YCollisionRect))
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
                                    if (CouldCollideY.Intersects(Objects.objectRect))
                                    {
                                        if (lastposition.Y < Objects.center.Y)
                                        {
                                            couldCollideYdown = true; 
                                        }
                                        else
                                            if (lastposition.Y > Objects.center.Y)
                                            {
                                                couldCollideYup = true;
                                            }
                                    }
                                }
                            }
                        }
                    }
                    // A blocked axis undoes this substep's move on that axis. Velocity is zeroed
                    // only while jumping, so a walk keeps pushing and retries on the next step.
                    if (isCollidingUp && velocity.Y < 0)
                    {
                        position.Y = position.Y - velocity.Y;
                        if (isJumping)
                            velocity.Y = 0;
                    }
                    else if (isCollidingDown && velocity.Y > 0)
                    {
                        position.Y = position.Y - velocity.Y;
                        if (isJumping)
                            velocity.Y = 0;
                    }
                    if (isCollidingRight && velocity.X > 0)
                    {
                        position.X = position.X - velocity.X;
                        if (isJumping)
                            velocity.X = 0;
                    }
                    else if (isCollidingLeft && velocity.X < 0)
                    {
                        position.X = position.X - velocity.X;
                        if (isJumping)
                            velocity.X = 0;
                    }
                    // Any collision ends a jump.
                    if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                    {
                        JumpStop();
                        wasColliding = true;
                    }
                    else
                        wasColliding = false;

                    // Updated each substep, so the next substep's probes start from the position
                    // just accepted.
                    lastposition = position;
                }
                posLastUpdate = position;
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
                // From here on, center is the foot box center. It is used as the muzzle, the
                // rotation pivot and the range check.
                center.X = CollisionRect.Center.X;
                center.Y = CollisionRect.Center.Y;
                #region isShot
                shot = false;
                // Only player bullets count, and the loop breaks on the first hit, so at most one
                // bullet is taken per frame.
                foreach (Bullet Bullets in FiredBullets)
                {
                    if (Bullets.Good && Bullets.alive && HP>0 && Bullets.bulletRect.Intersects(objectRect))
                    {
                        Bullets.alive = false;
                        // A dummy bullet is consumed without any event or damage. While
                        // bulletProof, a real bullet still raises the shot event and sets shot,
                        // but HP does not drop.
                        if (!Bullets.dummy)
                        {
                            ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                            if (!bulletProof)
                            {
                                HP -= Bullets.Damage;
                                getHurt(gameTime);
                            }
                            shot = true;
                        }
                        break;
                    }
                }
                #endregion
                HurtUpdate(gameTime);
                checkAlive(ref Events);
                #region isHit
                // Being hit alerts the boss. The kick event is raised with EnemyType.AxeMan as its
                // type.
                if (isHit)
                {
                    ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                    alerted = true;
                    isHit = false;
                    if (isKicked)
                    {
                        Events.EnemyisKicked.Trigger(center, EnemyType.AxeMan);
                        isKicked = false;
                    }
                }
                #endregion
                healthBar.Update(position,gameTime, Depth, HP);
                // Cleared at the end so the next frame's collision checks start fresh.
                wasCollidingJohnny = false;
            }
        }
    }
}
