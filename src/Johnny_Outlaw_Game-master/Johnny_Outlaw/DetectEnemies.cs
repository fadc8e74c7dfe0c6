/*
 * Defines an enemy that, depending on its type (Rifleman, SuperBanditoJoe or SuperDancinDick),
 * trades ordinary bullets with the player and sometimes sends a telegraphed laser shot. The
 * constructor sets the stats for each type and places the enemy at its spawn point plus the OMT
 * offset. Each frame, Update runs sight checks, then the firing logic for the enemy's type.
 * Riflemen then move and resolve collisions in a loop inside this class, while the other two types
 * hand movement to UniversalUpdate. CounterAttack and Draw use the movement offset cached by
 * Update, and both laser objects are updated and drawn every frame so their fades play out.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class DetectEnemies : SightEnemies
    {
        /// <summary>
        /// Cached from the latest Update call so that Draw and CounterAttack, which get no offset
        /// argument, can use it. It stays a zero vector until Update has run once.
        /// </summary>
        Vector2 movementTrack;
        /// <summary>
        /// The aimed laser that every type fires after its one-second targeting delay.
        /// </summary>
        BigFuckoffLaser RifleShot;
        /// <summary>
        /// Laser fired from the player back at this enemy when CounterAttack runs. It is updated
        /// every frame whatever the enemy type.
        /// </summary>
        BigFuckoffLaser CounterattackShot;
        /// <summary>
        /// Holds the enemy list passed to the constructor. Because a List is a reference type,
        /// later additions to that list are visible here, and the lasers get it so their shots can
        /// reach other enemies.
        /// </summary>
        List<Enemies> theEnemies;

        /// <summary>
        /// Riflemen cannot be taken hostage or kicked; the other types can. All three positions
        /// start at pos + OMT, so pos (100, 200) with OMT (-40, 0) places the enemy at (60, 200).
        /// Only these three types get a sprite sheet and stats here.
        /// </summary>
        public DetectEnemies(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref List<Enemies> enemies, ref EventHolder events, ref Player player)
        {
            eventHolder = events;
            if ((EnemyType)Enemytype == EnemyType.Rifleman)
            {
                NotHostageable = true;
                canBeKicked = false;
            }
            else
            {
                NotHostageable = false;
                canBeKicked = true;
            }
            theEnemies = enemies;
            // The two lasers are built with the same 600 but differ in the second argument (50
            // against 20) and in the fifth, boolean, argument.
            RifleShot = new BigFuckoffLaser(ref sprites, 50, 600, false, true, ref events, true);
            CounterattackShot = new BigFuckoffLaser(ref sprites, 20, 600, false, false, ref events, true);
            sliding = false;
            Sprites = sprites;
            this.player = player;
            sightDistance = 320;
            soundDistance = 300;
            ThisEnemy = (EnemyType)Enemytype;
            rotation = 0;
            position.X = pos.X + OMT.X;
            position.Y = pos.Y + OMT.Y;
            lastposition.X = pos.X + OMT.X;
            lastposition.Y = pos.Y + OMT.Y;
            FixedPosition.X = pos.X + OMT.X;
            FixedPosition.Y = pos.Y + OMT.Y;
            Loaded = false;
            rand = events.RandomGenerator;
            // The sight counter gets a random start value from 0 to 59.
            sightcounter = rand.Next(60);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            EnemyRing = new MySprite(sprites.EnemyRing);
            GunSmoke = new MySprite(sprites.GunSmoke);

            // The Rifleman sets no aimerTimeConst or gun offsets, and its JumpSpeed of 0 gives it
            // no jump speed of its own. The two other types chase and jump, with different reload,
            // dodge and aim intervals in seconds.
            switch (ThisEnemy)
            {
                case EnemyType.Rifleman:
                    SpriteSheet = new MySprite(sprites.Hawkeye);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 0;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 3;
                    break;
                case EnemyType.SuperBanditoJoe:
                    SpriteSheet = new MySprite(sprites.Longrange);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.25;
                    JumpSpeed = 4;
                    JumpTimeConst = 0.5;
                    DodgeTimerConst = 3;
                    aimerTimeConst = 0.5;
                    GunPosLeft1 = new Vector2(-5, 27);
                    GunPosDown = new Vector2(41, 37);
                    break;
                case EnemyType.SuperDancinDick:
                    SpriteSheet = new MySprite(sprites.Gunslinger);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.50;
                    JumpSpeed = 5;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 1.5;
                    GunPosLeft1 = new Vector2(-5, 27);
                    GunPosDown = new Vector2(41, 37);
                    break;
            }
            // These default values are copied only after the switch has set the values for the
            // type, so they hold the enemy's own jump and reload settings for later resets.
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            originalReloadTime = reloadtime;
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // The health bar is as wide as the sprite and 10 pixels tall.
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = HP;

            // spriteWidth is an int, so the halves use integer division: a 45-pixel-wide sprite
            // gives an origin X of 22. The Rifleman update later replaces center with the foot
            // box's center.
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;

            BGheight = events.BGheight();
            // The draw depth comes from the Y of the sprite's bottom edge, its feet, not from its
            // top-left corner.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            YCollisionRect = CollisionRect;

            // The two probe rectangles start from the foot box and stretch to three hitbox widths:
            // a hitbox 30 wide makes probes 90 long. The Rifleman loop moves them next to its last
            // position each step.
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = (objectRect.Width) * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = (objectRect.Width) * 3;
        }
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // The offset is stored before anything else so that a CounterAttack later in the frame
            // uses this frame's value.
            this.movementTrack = movementTrack;
            // The player's position is taken at the centre of his foot box, so every range check
            // below measures from feet to this enemy's center.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            // While cantAlert is set, the whole block for sight, death and firing is skipped, but
            // movement and collision below still run.
            if (!cantAlert)
            {
                if (HP > 0)
                {
                    SightUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground);
                }
                // Once HP is gone the jump speed is forced to 4, checkAlive runs and dodging is
                // enabled again, whatever the type.
                if (HP <= 0)
                {
                    JumpSpeed = 4;
                }
                if (HP <= 0)
                {
                    checkAlive(ref Events);
                    CanDodge = true;
                }
                CounterattackShot.Update(movementTrack, ref HitObjects, ref theEnemies, Johnny, gameTime, ref theBackground, ref FiredBullets);
                switch (ThisEnemy)
                {
                    case (EnemyType.SuperBanditoJoe):
                        {
                            // The rifle laser is updated before the firing logic so that a shot
                            // from an earlier frame keeps fading even if this frame starts a new
                            // one.
                            RifleShot.Update(movementTrack, ref HitObjects, ref theEnemies, Johnny, gameTime, ref theBackground, ref FiredBullets);
                            if (HP > 0)
                            {
                                // Dodging comes back once DodgeTimer has passed, but it stays off
                                // while a targeted shot is pending (fired), so the telegraphed
                                // shot cannot be cut short by a jump.
                                if (DodgeTimer < gameTime)
                                {
                                    CanDodge = true;
                                }
                                if (fired)
                                {
                                    CanDodge = false;
                                }
                                if (alerted && !isJumping && !fired)
                                {
                                    // A new GoofyMove heading is chosen at most once every
                                    // aimerTimeConst (0.5 s for this type) and then sped up by
                                    // 1.5. Inside 250 pixels the enemy stands still and keeps that
                                    // heading in reserve.
                                    if (aimerTime <= gameTime)
                                    {
                                        aimerTime = gameTime + aimerTimeConst;
                                        GoofyMove(JohnnyPos);
                                        velocity.X *= 1.5f;
                                        velocity.Y *= 1.5f;
                                    }
                                    if (Vector2.Distance(JohnnyPos, center) < 250)
                                    {
                                        velocity = Vector2.Zero;
                                    }
                                }
                                else if (!isJumping && fired)
                                {
                                    moving = false;
                                    velocity = Vector2.Zero;
                                }
                                // Jump runs every frame, so a jump already under way carries on
                                // even when the chase code above was skipped because isJumping was
                                // true.
                                Jump(gameTime);
                                if (alerted)
                                {
                                    // Loaded is cleared and then worked out again each frame, so
                                    // it only says whether reloadtimeup has passed by now.
                                    Loaded = false;
                                    if (gameTime >= reloadtimeup)
                                    {
                                        Loaded = true;
                                    }
                                    // The firing range of 300 is wider than the 250 stop distance,
                                    // so at 280 pixels the enemy both chases and shoots, halting
                                    // on the frame it fires.
                                    if (!isJumping && Loaded && !fired && Vector2.Distance(JohnnyPos, center) < 300)
                                    {
                                        velocity = Vector2.Zero;
                                        int chanceShot;
                                        // rand.Next(0, 4) returns 0 to 3, so a targeted laser is a
                                        // 1-in-4 choice, and only if no other enemy is already
                                        // targeting the player. Otherwise a plain bullet is fired
                                        // and the reload starts.
                                        chanceShot = rand.Next(0, 4);
                                        if (chanceShot == 0 && !Johnny.isTargetted)
                                        {
                                            aimerTime = gameTime + aimerTimeConst;
                                            // This branch leaves reloadtimeup alone; fired blocks
                                            // further shots until the laser goes off one second
                                            // later, at targetTimer.
                                            fired = true;
                                            targetTimer = gameTime + 1;
                                            Johnny.TargetJohnny(1, 0.5, gameTime, this);
                                        }
                                        else
                                        {
                                            reloadtimeup = reloadtime + gameTime;
                                            Loaded = false;
                                            Events.EnemyShoots.Trigger(center, ThisEnemy);
                                            FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                                            // On difficulty 0 the bullet just added, the last in
                                            // the list, is slowed to speed 4.
                                            if (Johnny.CurrentDifficulty == 0)
                                            {
                                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                            }
                                            GunSmoke.Animate(0, false);
                                        }
                                    }
                                    if (fired && !isJumping)
                                    {
                                        // The laser is aimed at the player's position at firing
                                        // time, not where he stood when targeted. Example:
                                        // targeted at 10.0, fired at 11.0, next load at 11.0 +
                                        // 1.25 = 12.25.
                                        if (gameTime >= targetTimer)
                                        {
                                            fireNumber = 0;
                                            reloadtimeup = gameTime + reloadtime;
                                            fired = false;
                                            Events.EnemyShoots.Trigger(center, ThisEnemy);
                                            RifleShot.FireLaser(center, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                                            RifleShot.FadeLaser(0, 0.5, gameTime);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case (EnemyType.SuperDancinDick):
                        {
                            RifleShot.Update(movementTrack, ref HitObjects, ref theEnemies, Johnny, gameTime, ref theBackground, ref FiredBullets);
                            if (HP > 0)
                            {
                                if (DodgeTimer < gameTime)
                                {
                                    CanDodge = true;
                                }
                                if (fired)
                                {
                                    CanDodge = false;
                                }
                                // Unlike the other chaser, this type only chases while it still
                                // sees the player, stops at 150 pixels instead of 250, and re-aims
                                // every 1.5 s.
                                if (lostJohnnySight == false && alerted && !isJumping && !fired)
                                {
                                    if (aimerTime <= gameTime)
                                    {
                                        aimerTime = gameTime + aimerTimeConst;
                                        GoofyMove(JohnnyPos);
                                        velocity.X *= 1.5f;
                                        velocity.Y *= 1.5f;
                                    }
                                    if (Vector2.Distance(JohnnyPos, center) < 150)
                                    {
                                        velocity = Vector2.Zero;
                                    }
                                }
                                else if (!isJumping && fired)
                                {
                                    moving = false;
                                    velocity = Vector2.Zero;
                                }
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
                                        // Each shot needs a fresh line-of-sight check. Without
                                        // sight, UnloadGun runs instead of firing.
                                        if (CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref eventHolder, ref theBackground))
                                        {
                                            if (Vector2.Distance(JohnnyPos, center) < 300)
                                            {
                                                velocity = Vector2.Zero;
                                                int chanceShot;
                                                // rand.Next(0, 3) gives 0 to 2, so this type picks
                                                // the targeted laser 1 time in 3, provided the
                                                // player is not already targeted.
                                                chanceShot = rand.Next(0, 3);
                                                if (chanceShot == 0 && !Johnny.isTargetted)
                                                {
                                                    aimerTime = gameTime + aimerTimeConst;
                                                    fired = true;
                                                    targetTimer = gameTime + 1;
                                                    Johnny.TargetJohnny(1, 0.5, gameTime, this);
                                                }
                                                else
                                                {
                                                    reloadtimeup = reloadtime + gameTime;
                                                    Loaded = false;
                                                    Events.EnemyShoots.Trigger(center, ThisEnemy);
                                                    FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                                                    if (Johnny.CurrentDifficulty == 0)
                                                    {
                                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                                    }
                                                    GunSmoke.Animate(0, false);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            UnloadGun(gameTime);
                                        }
                                    }
                                    if (fired && !isJumping)
                                    {
                                        // Same delayed release as the other chaser: the laser goes
                                        // off one second after targeting and the 1.5 s reload
                                        // starts from that moment.
                                        if (gameTime >= targetTimer)
                                        {
                                            fireNumber = 0;
                                            reloadtimeup = gameTime + reloadtime;
                                            fired = false;
                                            Events.EnemyShoots.Trigger(center, ThisEnemy);
                                            RifleShot.FireLaser(center, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                                            RifleShot.FadeLaser(0, 0.5, gameTime);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case (EnemyType.Rifleman):
                        {
                            RifleShot.Update(movementTrack, ref HitObjects, ref theEnemies, Johnny, gameTime, ref theBackground, ref FiredBullets);
                            if (HP > 0)
                            {
                                // While alive the Rifleman is marked bullet-proof.
                                bulletProof = true;
                                // StartedJump records whether a jump was under way before Jump
                                // ran. If the jump ends during this frame, reloadtimeup is set to
                                // now, so the rifle can load again straight away.
                                bool StartedJump = false;
                                if (isJumping == true)
                                {
                                    StartedJump = true;
                                }
                                Jump(gameTime);
                                if (isJumping == false && StartedJump == true)
                                {
                                    reloadtimeup = gameTime;
                                }
                            }
                            // An alerted or sound-alerted Rifleman stands still; it never chases.
                            if (alerted || soundAlerted)
                            {
                                moving = false;
                                velocity = Vector2.Zero;
                            }
                            if (HP > 0 && alerted)
                            {
                                // Loading starts the telegraph: the player is targeted at once and
                                // the shot goes off on the first frame after aimerTime. Ready at
                                // 5.0 means it fires just after 6.0, and the next load comes 2
                                // seconds after that.
                                if (Loaded == false && gameTime >= reloadtimeup)
                                {
                                    Loaded = true;
                                    aimerTime = gameTime + 1;
                                    Johnny.TargetJohnny(1, 0.5, gameTime, this);
                                }
                                if (aimerTime < gameTime && Loaded)
                                {
                                    reloadtimeup = reloadtime + gameTime;
                                    Loaded = false;
                                    Events.EnemyShoots.Trigger(center, ThisEnemy);
                                    RifleShot.FireLaser(center, JohnnyPos, ref theEnemies, ref HitObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                                    RifleShot.FadeLaser(0, 0.5, gameTime);
                                    // On a miss the Rifleman drops its visual alert and goes over
                                    // to sound investigation at the spot the player was shot at.
                                    // It sets hasDestination again if it has a DestinationList,
                                    // and pauses it.
                                    if (RifleShot.HitJohnny == false)
                                    {
                                        if (DestinationList != null)
                                        {
                                            hasDestination = true;
                                        }
                                        alerted = false;
                                        alertTimerSet = false;
                                        velocity = Vector2.Zero;
                                        pauseDestination = true;
                                        ((PointEvent)Events.EnemySoundDetect).Trigger(center, ThisEnemy);
                                        soundLoc = JohnnyPos;
                                        soundTimerSet = false;
                                        soundAlerted = true;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            if (ThisEnemy == EnemyType.Rifleman)
            {
                // Destination following runs only for a living Rifleman that has a destination.
                // Sight and sound detection are refreshed on every frame, alive or dead.
                if (hasDestination && HP > 0)
                {
                    DestinationUpdate(movementTrack, gameTime);
                }
                setSight();
                SoundDetection(ref Events, gameTime);
                // Movement is split into as many single-velocity steps as speed says (1 by
                // default), so obstacles are tested after each step and not just once after the
                // full move. Every collision flag is reset at the start of each step.
                for (int a = 0; a < speed; a++)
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
                    // Each axis gets its own test box: the X box uses the new X with the old Y,
                    // the Y box the old X with the new Y. A block on one axis then does not stop
                    // sliding along the other.
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    // The X probe starts one foot-box width left of the last position and runs
                    // three hitbox widths to the right. The Y probe starts one foot-box height
                    // above.
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                    // Dead enemies, and those with CantCollide set, skip the tests against the
                    // player, the background and objects, so they pass through everything.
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
                        CheckBGCollision(ref theBackground, movementTrack);
                        foreach (HitObjects item in HitObjects)
                        {
                            // An object is tested on an axis unless both sides of that axis are
                            // already marked. Only objects with collision set block; any object
                            // inside a probe only marks a nearby side, by comparing the last
                            // position with the object's centre.
                            if (isCollidingRight == false || isCollidingLeft == false)
                            {
                                if (item.collision && item.objectRect.Intersects(CollisionRect))
                                {
                                    if (velocity.X > 0)
                                    {
                                        isCollidingRight = true;
                                    }
                                    else
                                    {
                                        // With zero X velocity an overlap falls to this branch and
                                        // is marked as left. The undo step below ignores it
                                        // because that step needs velocity.X < 0.
                                        isCollidingLeft = true;
                                    }
                                }
                                else if (couldCollideXright == false || couldCollideXleft == false)
                                {
                                    if (CouldCollideX.Intersects(item.objectRect))
                                    {
                                        if (lastposition.X < item.center.X)
                                        {
                                            couldCollideXright = true;
                                        }
                                        else if (lastposition.X > item.center.X)
                                        {
                                            couldCollideXleft = true;
                                        }
                                    }
                                }
                            }
                            if (isCollidingUp == false || isCollidingDown == false)
                            {
                                if (item.collision && item.objectRect.Intersects(YCollisionRect))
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
                                else if (couldCollideYup == false || couldCollideYdown == false)
                                {
                                    if (CouldCollideY.Intersects(item.objectRect))
                                    {
                                        if (lastposition.Y < item.center.Y)
                                        {
                                            couldCollideYdown = true;
                                        }
                                        else if (lastposition.Y > item.center.Y)
                                        {
                                            couldCollideYup = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A blocked axis is undone by taking back the velocity just added. In mid-jump
                    // that velocity component is also zeroed so the jump does not keep pushing
                    // into the obstacle.
                    if (isCollidingUp == true && velocity.Y < 0)
                    {
                        position.Y -= velocity.Y;
                        if (isJumping == true)
                        {
                            velocity.Y = 0;
                        }
                    }
                    else if (isCollidingDown && velocity.Y > 0)
                    {
                        position.Y -= velocity.Y;
                        if (isJumping == true)
                        {
                            velocity.Y = 0;
                        }
                    }
                    if (isCollidingRight && velocity.X > 0)
                    {
                        position.X -= velocity.X;
                        if (isJumping == true)
                        {
                            velocity.X = 0;
                        }
                    }
                    else if (isCollidingLeft && velocity.X < 0)
                    {
                        position.X -= velocity.X;
                        if (isJumping == true)
                        {
                            velocity.X = 0;
                        }
                    }
                    // Any collision ends a current jump through JumpStop and sets wasColliding for
                    // this step.
                    if (isCollidingDown == true || isCollidingLeft == true || isCollidingRight == true || isCollidingUp == true)
                    {
                        JumpStop();
                        wasColliding = true;
                    }
                    else
                    {
                        wasColliding = false;
                    }
                    // lastposition is updated at the end of every step, so the next step's split
                    // boxes and probes are built around the position just accepted.
                    lastposition.X = position.X;
                    lastposition.Y = position.Y;
                }
                posLastUpdate = position;
                // After the loop the hitbox and foot box are rebuilt, and center moves to the foot
                // box's centre, which is where range checks and shots start.
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
                center.X = CollisionRect.Center.X;
                center.Y = CollisionRect.Center.Y;
                shot = false;
                foreach (Bullet item in FiredBullets)
                {
                    // A Rifleman jumps away from any live player bullet (Good) that comes within
                    // 40 pixels of its center, if it is standing and CanDodge is set, and the
                    // dodge alerts it.
                    if (isJumping == false && item.alive == true && item.Good == true && CanDodge == true && Vector2.Distance(item.position, center) < 40)
                    {
                        JumpStart(item);
                        alerted = true;
                    }
                }
                checkAlive(ref Events);
                // isHit is cleared after the hit event fires, so each hit triggers the event and
                // the alert just once.
                if (isHit == true)
                {
                    ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                    alerted = true;
                    isHit = false;
                }
                healthBar.Update(position, gameTime, Depth, HP);
                // Cleared at the end of the frame so it only shows contact with the player made
                // during this update.
                wasCollidingJohnny = false;
            }
            else
            {
                // The other two types use UniversalUpdate for movement, collision and the rest of
                // the frame, after the firing logic above.
                UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
            }
        }
        /// <summary>
        /// A counterattack cancels any pending targeted shot, restarts the reload from now and
        /// takes 1 HP. It then fires the counter laser from the player to this enemy, fading and
        /// expanding it over 0.2 seconds. It uses the JohnnyPos and movementTrack stored by the
        /// last Update.
        /// </summary>
        override public void CounterAttack(ref List<HitObjects> theObjects, ref Player Johnny, ref Background theBackground, double gameTime, ref List<Bullet> FiredBullets)
        {
            fired = false;
            Loaded = false;
            reloadtimeup = reloadtime + gameTime;
            HP--;
            CounterattackShot.FireLaser(JohnnyPos, center, ref theEnemies, ref theObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
            CounterattackShot.FadeLaser(0, 0.2, gameTime);
            CounterattackShot.ExpandLaser(0, 0.2, gameTime);
        }
        /// <summary>
        /// Both lasers are drawn on every call, even when idle, using the offset cached in Update,
        /// and then the base class draws the enemy itself.
        /// </summary>
        override public void Draw(SpriteBatch spritebatch, double gameTime)
        {
            RifleShot.Draw(spritebatch, movementTrack);
            CounterattackShot.Draw(spritebatch, movementTrack);
            base.Draw(spritebatch, gameTime);
        }
    }
}
