/*
 * A non-player character built on the Enemies base that can be talked to, shot for money, freed
 * from a hostage timer, or swapped for a hidden enemy. The constructor makes it bulletproof and
 * usable, and makeUsable, makeHostage, SetMoney and AddEnemy then switch on dialogue, the hostage
 * timer, robbery rewards and the hidden-enemy swap. Each frame Update runs the death blink timers
 * and steps movement against Johnny, the background and hit objects. It also applies bullet hits
 * through JohnnyRob, advances the hostage timer, passes Use to the shared DialogueQueue and may
 * replace itself with HiddenEnemy. Draw then picks the icon and sprite row and draws the shadow
 * and ring.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class Civilian : Enemies
    {
        /// <summary>
        /// When true, Draw leaves the sprite row, hostage bar and icon drawing alone, so other code
        /// can drive the animation; the sprite, shadow and ring are still drawn.
        /// </summary>
        public bool animationOverride;
        public bool NoCivRing;
        List<Enemies> theEnemies;
        /// <summary>
        /// Set only by makeUsable; Draw reads Dqueue whenever this is true and HP is above zero, so
        /// Dqueue has to be set along with it.
        /// </summary>
        public bool DialogueSet;
        List<Dialogue> Dialogues;
        DialogueQueue Dqueue;
        bool heldHostage;
        /// <summary>
        /// Draw combines this with hasDialogues to pick the default image while bound: (1,2)
        /// without dialogue, (1,1) with it.
        /// </summary>
        public bool isEnemyHostage;
        /// <summary>
        /// Built by makeHostage; once its Update returns true while the civilian is held, the
        /// civilian counts as freed.
        /// </summary>
        TimerBar hostageTimeBar;
        Controls controls;
        /// <summary>
        /// True from the frame Use is pressed until the controls leave mode 6; it is passed to the
        /// timer bar every frame.
        /// </summary>
        bool constantUse;
        bool Freed;
        public GlobalEvent CivilliansQuest;

        /// <summary>
        /// Draw applies ForcedIcon while gameTime is below ForcedIconTime, or at any time while
        /// ForcedIconBool is set.
        /// </summary>
        public IconType ForcedIcon;
        public double ForcedIconTime;

        /// <summary>
        /// Put in place of this civilian when TriggeringEnemy's HP is exactly 0, or when the
        /// EnemyCount threshold given to AddEnemy is met; both paths need HiddenEnemy and
        /// SpawnedEnemies to be set.
        /// </summary>
        public Enemies HiddenEnemy;
        public Enemies TriggeringEnemy;
        List<Enemies> SpawnedEnemies;
        int spawnAtCivNum;
        EnemyCount enemyCount;
        public bool ForcedIconBool;

        /// <summary>
        /// JohnnyRob pays these per bullet hit; with MoneyPerHit at 0 a hit only adds notoriety.
        /// </summary>
        int NotorietyPerHit = 1;
        int NotorietyPerKill = 5;
        int MoneyPerHit = 0;
        
        /// <summary>
        /// Sets the civilian up like an enemy that bullets cannot hurt and kicks cannot reach.
        /// Position starts at pos plus OMT while FixedPosition keeps pos, e.g. pos (100, 200) and
        /// OMT (-50, 0) give position (50, 200).
        /// </summary>
        public Civilian(MySprite Sprite, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> EnemiesList)
        {
            bulletProof = true;
            // With no delay, blinking starts on the first Update after the one that finds HP at or
            // below zero, provided the civilian is not jumping.
            timeBeforeBlinking = 0;
            eventHolder = events;
            Dialogues = new List<Dialogue>();

            isUsable = true;
            NotHostageable = true;

            Sprites = sprites;
            SpriteSheet = new MySprite(Sprite);

            bulletSprite = sprites.enemyBullet;

            // A speed of 1 makes Update's movement loop run once per frame; the defaults are
            // recorded from these values.
            speed = 1;
            JumpSpeed = 1;
            JumpTimeConst = 1;
            speedDefault = speed;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            theEnemies = EnemiesList;
            rotation = 0;

            position = pos + OMT;
            lastposition = position;
            FixedPosition = pos;
            animationTimer = 0;
            originalMovementTrack = OMT;

            spriteWidth = SpriteSheet.spriteWidth;
            spriteHeight = SpriteSheet.spriteHeight;

            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = HP;

            center.X = SpriteSheet.FootBox(position).Center.X;
            center.Y = SpriteSheet.FootBox(position).Center.Y;

            origin = Vector2.Zero;

            BGheight = events.BGheight();
            // Depth is taken from the sprite's bottom edge, position.Y plus spriteHeight.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            objectRect = SpriteSheet.FootBox(position);
            CollisionRect = SpriteSheet.HitBox(position);
            YCollisionRect = CollisionRect;

            CouldCollideX = CollisionRect;
            // The look-ahead bands are three foot-widths across; Update places them beside the
            // last position to flag objects near enough to be hit next.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;//Could possibly collide that direction (so if you are at the top of the rectangle and you probably won't collide soon, collision in the Y is still false)
            canBeKicked = false;
        }

        /// <summary>
        /// Marks the civilian as talkable. The list is kept by reference, so each Use queues these
        /// same Dialogue objects again, and the given queue is the one Draw polls through
        /// isRunning.
        /// </summary>
        public void makeUsable(List<Dialogue> dial, ref DialogueQueue queue)
        {
            hasDialogues = true;
            Dialogues = new List<Dialogue>();
            isUsable = true;
            DialogueSet = true;
            Dialogues = dial;
            Dqueue = queue;
        }

        /// <summary>
        /// Turns on the hostage flow: after Use, Update puts the controls into mode 6 and frees the
        /// civilian when the timer bar reports completion.
        /// </summary>
        public void makeHostage(double Time, ref Controls theControls)
        {
            hasDialogues = true;
            controls = theControls;
            heldHostage = true;
            isUsable = true;
            hostageTimeBar = new TimerBar(Time, spriteWidth, 20, Sprites);
        }

        public void makeEnemyHostage()
        {

        }

        /// <summary>
        /// Clears bulletProof so bullets damage the civilian, and sets what each hit pays.
        /// </summary>
        public void SetMoney(int MPH, int NPH, int NPK)
        {
            bulletProof = false;
            MoneyPerHit = MPH;
            NotorietyPerHit = NPH;
            NotorietyPerKill = NPK;
        }

        /// <summary>
        /// Runs before the bullet's damage is subtracted, so HP is the value before the hit. HP
        /// exactly 1 with money pays money plus the kill notoriety. Above 1 it pays money, per-hit
        /// notoriety and sets GoldGoldGold, or without money adds per-hit notoriety, sets Wrong and
        /// shows the stun mark. HP 1 without money changes nothing. E.g. SetMoney(10, 2, 7) at HP 3
        /// with damage 1: two hits give 10 money and 2 notoriety each, and the third gives 10 money
        /// and 7 notoriety.
        /// </summary>
        public void JohnnyRob(Player Johnny, double gameTime, EventHolder events)
        {
            if (HP == 1 && MoneyPerHit > 0)
            {
                Johnny.Money += MoneyPerHit;
                Johnny.Notoriety += NotorietyPerKill;
                displayIcon.SetIcon(IconType.MoneyMark, 0.5f, gameTime);
            }
            else if (MoneyPerHit > 0 && HP > 1)
            {
                Johnny.Money += MoneyPerHit;
                Johnny.Notoriety += NotorietyPerHit;
                displayIcon.SetIcon(IconType.MoneyMark, 0.5f, gameTime);
                events.GoldGoldGold = true;
            }
            else if (HP > 1)
            {
                Johnny.Notoriety += NotorietyPerHit;
                events.Wrong = true;
                displayIcon.SetIcon(IconType.StunMark, 0.5f, gameTime);
            }
        }

        /// <summary>
        /// Appends the dialogues only when hasDialogues is set and a queue exists, then clears Used
        /// so one press queues them once.
        /// </summary>
        public void Use()
        {
            if (hasDialogues)
            {
                if (Dqueue != null)
                    Dqueue.Add(Dialogues);
                
            }
            Used = false;
        }

        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Death runs in two stages. The first pass arms blinkTimer; a later pass, when not
            // jumping, starts blinking, turns off all collision and sets deathTimer 0.7 s ahead.
            // E.g. if blinking starts at t=10.0, visibility toggles every 0.1 s and the civilian
            // is removed once gameTime reaches 10.7, about seven toggles later.
            if (HP <= 0 && !blinking)
            {
                if (!blinkTimerSet)
                {
                    blinkTimer = gameTime + timeBeforeBlinking;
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

            if (blinking)
            {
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

            // Cached for Draw's 140-pixel talk range and for kick knockback.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);

            if (hasDestination)
            {
                DestinationUpdate(movementTrack, gameTime);
            }

            // Each of the speed sub-steps moves by the full velocity and resolves collision before
            // the next one.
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

                // Without a sprite sheet, the foot rectangles are placed by hand at 70% of the
                // sprite height.
                if (SpriteSheet == null)
                {
                    CollisionRect.X = (int)position.X;
                    CollisionRect.Y = (int)(lastposition.Y + spriteHeight * 0.7);
                    CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                    CouldCollideX.Y = (int)(lastposition.Y + spriteHeight * 0.7);
                    YCollisionRect.X = (int)lastposition.X;
                    YCollisionRect.Y = (int)(position.Y + spriteHeight * 0.7);
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;
                }
                else
                {
                    // The X rectangle uses the new X with the previous Y, and the Y rectangle the
                    // reverse, so each axis can be blocked on its own.
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                }

                // A dead or non-colliding civilian skips every collision test below and moves by
                // its velocity unhindered.
                if (HP > 0 && !CantCollide)
                {
                    if (Johnny.FootCollision.Intersects(CollisionRect))
                    {
                        wasCollidingJohnny = true;

                        // Touching Johnny blocks only the direction being travelled; with zero
                        // velocity on an axis, no flag is set for it.
                        if (velocity.X > 0)
                        {
                            isCollidingRight = true;
                        }
                        else
                        {
                            if (velocity.X < 0)
                            {
                                isCollidingLeft = true;
                            }
                        }
                    }

                    if (Johnny.FootCollision.Intersects(YCollisionRect))
                    {
                        wasCollidingJohnny = true;

                        if (velocity.Y > 0)
                        {
                            isCollidingDown = true;
                        }
                        else
                        {
                            if (velocity.Y < 0)
                            {
                                isCollidingUp = true;
                            }
                        }
                    }

                    CheckBGCollision(ref theBackground, movementTrack);

                    foreach (HitObjects hit in HitObjects)
                    {
                        // Objects keep being tested on X until both side flags are set.
                        if (!isCollidingRight || !isCollidingLeft)
                        {
                            if (hit.collision && hit.objectRect.Intersects(CollisionRect))//if the object has collision and intersects with the collision rectangle
                            {
                                // Here a zero X velocity sets the left flag.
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
                                // The band only marks which side an object lies on, comparing
                                // lastposition.X with the object's center; an equal X marks
                                // neither side.
                                if (CouldCollideX.Intersects(hit.objectRect))
                                {
                                    if (lastposition.X < hit.center.X)
                                    {
                                        couldCollideXright = true;
                                    }
                                    else if (lastposition.X > hit.center.X)
                                    {
                                        couldCollideXleft = true;
                                    }
                                }
                            }
                        }

                        if (!isCollidingUp || !isCollidingDown)//if it has not yet collided the in this specific direction
                        {
                            if (hit.collision && hit.objectRect.Intersects(YCollisionRect))//if the object has collision and intersects with the Y collision rectangle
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
                                if (CouldCollideY.Intersects(hit.objectRect))
                                {
                                    if (lastposition.Y < hit.center.Y)
                                    {
                                        couldCollideYdown = true;
                                    }
                                    else if (lastposition.Y > hit.center.Y)
                                    {
                                        couldCollideYup = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // A blocked axis undoes this step's move on that axis. Velocity is zeroed only
                // while jumping, so a walking civilian keeps pushing and retries on the next step.
                if (isCollidingUp && velocity.Y < 0)
                {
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

                // Any contact ends a jump and is recorded in wasColliding.
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    JumpStop();
                    wasColliding = true;
                }
                else
                    wasColliding = false;

                // The next sub-step builds its rectangles from this position.
                lastposition = position;
            }

            // The rectangles are rebuilt from the final position, so bullet tests and Draw use
            // where the civilian ended up.
            posLastUpdate = position;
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

            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;

            shot = false;

            // Only alive, non-fist bullets that are Good or marked hitsEnemies count, and only
            // while HP is above zero. A bulletproof civilian absorbs them with no damage or
            // reward.
            foreach (Bullet bullet in FiredBullets)
            {
                if (bullet.Good || bullet.hitsEnemies)
                {
                    if (bullet.alive && !bullet.fistbullet)
                    {
                        if (HP > 0 && bullet.bulletRect.Intersects(objectRect))
                        {
                            if (bulletProof)
                            {
                                bullet.alive = false;
                            }
                            else
                            {
                                // JohnnyRob has to run before HP is lowered so it sees the pre-hit
                                // value.
                                JohnnyRob(Johnny, gameTime, Events);
                                ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                                HP -= bullet.Damage;
                                bullet.alive = false;
                                // The death event fires only when HP lands exactly on zero; the
                                // blink-and-remove sequence at the top of Update starts for any HP
                                // at or below zero.
                                if (HP == 0)
                                {
                                    ((PointEvent)Events.EnemyisDead).Trigger(center, ThisEnemy);
                                    CanDodge = true;
                                    velocity = Vector2.Zero;
                                }
                                shot = true;
                            }
                        }
                    }
                }
            }

            // isHit is cleared here so the hit event fires once per hit; a kick also fires the
            // kick event and calls KickKnockBack from Johnny's cached position.
            if (isHit)
            {
                ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                isHit = false;
                if (isKicked)
                {
                    Events.EnemyisKicked.Trigger(Vector2.Zero, EnemyType.AxeMan);
                    CanDodge = false;
                    KickKnockBack(JohnnyPos, 4, JumpTimeConst);
                    isKicked = false;
                }
            }

            healthBar.Update(position, gameTime, Depth, HP);

            // Pressing Use sets controls mode 6 and keeps constantUse on until the mode changes
            // elsewhere; the timer bar gets that flag each frame. When the bar reports done, HP is
            // set to 0 so the death sequence removes the freed civilian, HostageFreed is raised
            // and the mode returns to 1.
            if (heldHostage)
            {
                if (Used)
                {
                    controls.Mode = 6;
                    constantUse = true;
                }
                if (controls.Mode != 6)
                {
                    constantUse = false;
                }

                if (heldHostage && HP > 0 && hostageTimeBar.Update(constantUse, position, gameTime, Depth))
                {
                    HP = 0;
                    Freed = true;
                    Events.HostageFreed = true;
                    CantCollide = true;
                    velocity = Vector2.Zero;
                    heldHostage = false;
                    controls.Mode = 1;
                }
            }

            // Handled after the hostage block, which needs to see Used before Use clears it.
            if (Used)
            {
                Use();
            }
            
            // Swaps the civilian for HiddenEnemy once TriggeringEnemy's HP is exactly 0. The enemy
            // takes this position and movement track, is alerted and added to SpawnedEnemies, and
            // the civilian is removed; the RemoveThis check keeps this block from adding it twice.
            if (TriggeringEnemy != null && !RemoveThis)
            {
                if (TriggeringEnemy.HP == 0)
                {
                    HiddenEnemy.position = position;
                    HiddenEnemy.originalMovementTrack = movementTrack;
                    HiddenEnemy.alerted = true;
                    HiddenEnemy.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                    SpawnedEnemies.Add(HiddenEnemy);
                    RemoveThis = true;
                    HP = 0;
                    alive = false;
                }
            }

            // The count-based swap fires when no enemies are left, civilians are being counted
            // (not -1), and their count is at or below spawnAtCivNum. E.g. with spawnAtCivNum 2,
            // Enemies 0 and Civillians 2 spawns the enemy, while Civillians 3 waits.
            if (enemyCount != null)
            {
                if (enemyCount.Enemies == 0 && enemyCount.Civillians != -1 && enemyCount.Civillians <= spawnAtCivNum)
                {
                    HiddenEnemy.position = position;
                    HiddenEnemy.originalMovementTrack = movementTrack;
                    HiddenEnemy.alerted = true;
                    HiddenEnemy.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                    SpawnedEnemies.Add(HiddenEnemy);
                    RemoveThis = true;
                    HP = 0;
                    alive = false;
                }
            }

            // Cleared at the end, so the flag stays true only within one Update.
            wasCollidingJohnny = false;
        }

        /// <summary>
        /// Arms the count-based swap. enemyCount is a shared object, so counts changed elsewhere
        /// are seen on each Update, and HiddenEnemy is later added to spawnEnemy.
        /// </summary>
        public void AddEnemy(Enemies enemy, int SpawnAtCivNum, ref EnemyCount enemycount, List<Enemies> spawnEnemy)
        {
            HiddenEnemy = enemy;
            SpawnedEnemies = spawnEnemy;
            enemyCount = enemycount;
            spawnAtCivNum = SpawnAtCivNum;
        }

        /// <summary>
        /// Fist hits test against objectRect, which Update sets to the hit box and Draw replaces
        /// with the ring rectangle, so the area tested depends on when this runs.
        /// </summary>
        public override bool CheckFistBullet(Bullet bullet)
        {
            if (bullet.bulletRect.Intersects(objectRect))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The forced icon is set first, and the talk or quest icon may replace it in the same
        /// call. That replacement needs a living, talkable civilian within 140 pixels of Johnny
        /// while no dialogue runs, and it is skipped while a money mark is still drawn. Quest
        /// states are checked in this order: available, accepted, complete.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            if (visible)
            {
                healthBar.Draw(spritebatch);
                // The icon is created on the first Draw.
                if (displayIcon == null)
                {
                    displayIcon = new Icon(ref Sprites);
                }
                if (ForcedIconTime > gameTime || ForcedIconBool)
                {
                    displayIcon.SetIcon(ForcedIcon, gameTime);
                }
                if (displayIcon.currentIcon != IconType.MoneyMark || !displayIcon.DrawThis)
                {
                        if (HP > 0 && DialogueSet && !Dqueue.isRunning() && Vector2.Distance(JohnnyPos, center) < 140)
                        {
                            if (CivilliansQuest != null && CivilliansQuest.isAvailable())
                            {
                                displayIcon.SetIcon(IconType.QuestAvailable, gameTime);
                            }
                            else if (CivilliansQuest != null && CivilliansQuest.isAccepted())
                            {
                                displayIcon.SetIcon(IconType.QuestAccepted, gameTime);
                            }
                            else if (CivilliansQuest != null && CivilliansQuest.isAtCompletePhase())
                            {
                                displayIcon.SetIcon(IconType.QuestCompleted, gameTime);
                            }
                            else
                            {
                                displayIcon.SetIcon(IconType.TalkIcon, gameTime);
                            }
                        }
                }

                if (!animationOverride)
                {
                    if (heldHostage)
                    {
                        hostageTimeBar.Draw(spritebatch);
                    }
                    displayIcon.Draw(spritebatch, gameTime, Depth, new Vector2(center.X, position.Y));

                    // State rows: a freed civilian plays animation 3 and a dead one shows default
                    // image (1,3).
                    if (Freed)
                    {
                        SpriteSheet.Animate(3, true);
                    }
                    else if (HP <= 0)
                    {
                        SpriteSheet.SetDefaultImage(1, 3);
                    }
                    else if (isEnemyHostage && !hasDialogues)
                    {
                        SpriteSheet.SetDefaultImage(1, 2);
                    }
                    else if (isEnemyHostage && hasDialogues)
                    {
                        SpriteSheet.SetDefaultImage(1, 1);
                    }
                }

                // Snaps drawing to whole pixels: a whole coordinate is copied, otherwise it is
                // rounded, e.g. 12.6 draws at 13, while 12.5 draws at 12 under Math.Round's
                // default round-to-even rule.
                if (position.X == (float)System.Math.Round(position.X))
                {
                    spritepos.X = position.X;
                }
                else
                {
                    spritepos.X = (float)System.Math.Round(position.X);
                }
                if (position.Y == (float)System.Math.Round(position.Y))
                {
                    spritepos.Y = position.Y;
                }
                else
                {
                    spritepos.Y = (float)System.Math.Round(position.Y);
                }

                // The facing set by setSight picks the walk animation: 1 uses animation 1, 0 uses
                // 0, and 2 and 3 share animation 2, with 3 flipped. The animation is stopped
                // whenever vertical velocity is 0 on rows 0 to 2.
                if (!animationOverride)
                {
                    setSight();
                    if (direction == 1)
                    {
                        SpriteSheet.Animate(1, true);
                        SpriteSheet.SetDefaultImage(1, 2);
                        SpriteSheet.PermanentlyFlip = false;
                    }
                    else if (direction == 0)
                    {
                        SpriteSheet.Animate(0, true);
                        SpriteSheet.SetDefaultImage(1, 1);
                        SpriteSheet.PermanentlyFlip = false;
                    }
                    else if (direction == 3)
                    {
                        SpriteSheet.Animate(2, true);
                        SpriteSheet.SetDefaultImage(1, 3);
                        SpriteSheet.PermanentlyFlip = true;
                    }
                    else if (direction == 2)
                    {
                        SpriteSheet.Animate(2, true);
                        SpriteSheet.SetDefaultImage(1, 3);
                        SpriteSheet.PermanentlyFlip = false;
                    }
                    if (velocity.Y == 0 && (SpriteSheet.RowCode == 1 || SpriteSheet.RowCode == 0 || SpriteSheet.RowCode == 2))
                    {
                        SpriteSheet.StopAnimation();
                    }
                }
                SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime);
                // The shadow and ring are drawn while the civilian is alive or standing still, at
                // a layer depth 0.0002 past the sprite's.
                if (alive || velocity == Vector2.Zero)
                {
                    spritebatch.Draw(Sprites.dropshadow, CollisionRect, null, new Color(255, 255, 255, 100), 0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                    // objectRect is reused as the ring's area. Inflate(7, 5) grows each side, so a
                    // 20x8 foot box becomes 34x18, then 34x21 after the extra height.
                    objectRect = CollisionRect;
                    objectRect.Inflate(7, 5);
                    objectRect.Height += 3;
                    if (!NoCivRing)
                        spritebatch.Draw(Sprites.CivRing, objectRect, null, new Color(255, 255, 255, 150), 0.0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                }
            }
        }
    }
}
