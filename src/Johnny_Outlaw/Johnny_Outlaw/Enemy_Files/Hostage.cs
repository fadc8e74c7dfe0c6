/*
 * Moves an enemy that Johnny holds as a hostage or has caught with the lasso, and turns it back
 * into an ordinary enemy when the hold ends. Update moves it in speed-sized steps, following
 * Johnny's input or heading toward the lasso, and resolves collisions against the background,
 * Johnny's feet, hit objects and other enemies. It applies bullet damage to tempHP rather than HP.
 * HostageUpdate reads what Update left behind (distance, slide result, HP, tempHP, wasKicked).
 * When the hold ends, it marks this object for removal and appends a replacement enemy to the list
 * it is given. ForceRelease makes the same swap directly on the list stored at construction.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Derives from Enemies, so it sits in the same enemy lists and takes the same Update and
    /// collideWith calls; both constructors set isHostage.
    /// </summary>
    class Hostage : Enemies

    {
        #region Variables
        /// <summary>
        /// Johnny's position at the moment the hostage was created.
        /// </summary>
        Vector2 LastJohnnyPos;
        /// <summary>
        /// Enemy list passed by reference at construction. ForceRelease removes this object from it
        /// and appends the replacement, whereas HostageUpdate works on whatever list it is handed.
        /// </summary>
        List<Enemies> Enemieslist;
        /// <summary>
        /// Both constructors set this to the same object as the inherited eventHolder. It raises
        /// the shot and hit events and is passed by reference to replacement enemies.
        /// </summary>
        EventHolder Events;
        /// <summary>
        /// The player holding the hostage. His input flags drive free movement, and his hasHostage
        /// flag is cleared when the hold ends.
        /// </summary>
        Player Johnny;
        /// <summary>
        /// Cleared at the start of every Update and set only when that Update processes a kick.
        /// HostageUpdate reads it to mark the dead replacement as hit and kicked.
        /// </summary>
        bool wasKicked;
        /// <summary>
        /// Copy of the latest movementTrack given to Update. Replacements spawn at position minus
        /// this value; for example, position (300,200) with track (50,0) gives (250,200).
        /// </summary>
        Vector2 MovementTrack;
        /// <summary>
        /// Set during a step when this hostage's rectangles hit a collidable enemy. It is cleared
        /// once the crash is passed to lasso.CrashEnemy.
        /// </summary>
        public bool enemyCrash;
        /// <summary>
        /// The enemy most recently hit in a crash, passed with this object to lasso.CrashEnemy.
        /// </summary>
        Enemies enemyThatWasCrashed;
        List<Enemies> Crashees;
        /// <summary>
        /// Counts consecutive Update calls in which overlapping is set but no overlap with other
        /// enemies is found. Reaching 3 clears overlapping.
        /// </summary>
        public int numOfCycles;
        /// <summary>
        /// True until the first Update, which then forces the health bar fully opaque once.
        /// </summary>
        bool firstHealthUpdate;
        /// <summary>
        /// The gameTime value from the latest Update. HostageUpdate schedules the corpse's blink
        /// and death timers from it.
        /// </summary>
        public double BlinkTime;
        /// <summary>
        /// The enemy object this hostage was made from. On a normal release the same object goes
        /// back into the enemy list with this hostage's state copied onto it.
        /// </summary>
        Enemies EnemyHolder;
        #endregion

        /// <summary>
        /// Builds a free hostage from an existing enemy, taking the type as an explicit argument.
        /// It starts neither lassoed nor overlapping and copies Johnny's speed, so Update's step
        /// loop keeps pace with him.
        /// </summary>
        public Hostage(Enemies theEnemy, EnemyType Enemytype, Texture2D Sprite, ref SpriteHolder sprites, int health, int maxHealth, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> EnemiesList, Player player, Lasso lasso, MySprite mysprite)
        {
            EnemyHolder = theEnemy;
            eventHolder = events;
            firstHealthUpdate = true;
            this.lasso = lasso;
            enemyCrash = false;
            sliding = false;
            Johnny = player;
            isHostage = true;
            LastJohnnyPos = player.position;
            speed = player.speed;
            ThisEnemy = Enemytype;
            Enemieslist = EnemiesList;
            Sprites = sprites;
            bulletSprite = sprites.enemyBullet;
            Events = events;
            rotation = 0;

            JumpSpeed = 5;
            JumpTimeConst = 1;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            // A plain texture is read as a grid of 4 columns by 5 rows; a 256 by 320 texture gives
            // 64 by 64 frames.
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;

            sprite = Sprite;
            position = pos;
            lastposition = pos;
            FixedPosition = pos;
            Loaded = true;
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;

            originalMovementTrack = OMT;
            SpriteSheet = mysprite;

            if (sprite != null)
            {
                spriteWidth = sprite.Width / spriteSheetScaleX;
                spriteHeight = sprite.Height / spriteSheetScaleY;
                center.X = pos.X + spriteWidth / 2;
                center.Y = pos.Y + spriteHeight / 2;
                origin.X = (spriteWidth / 2);
                origin.Y = (spriteHeight / 2);
            }

            // A MySprite, when given, overrides the frame size taken from the texture and centres
            // the hostage on its foot box.
            if (mysprite != null)
            {
                SpriteSheet = mysprite;
                spriteWidth = SpriteSheet.Width;
                spriteHeight = SpriteSheet.Height;
                CollisionRect = SpriteSheet.FootBox(position);
                objectRect = SpriteSheet.HitBox(position);
                center.X = CollisionRect.Center.X;
                center.Y = CollisionRect.Center.Y;
            }
            EnemyRing = new MySprite(sprites.EnemyRing);
            // Created after spriteWidth is final, so the bar matches the frame width.
            healthBar = new HealthBar(maxHealth, spriteWidth, 10, sprites);
            HP = health;
            tempHP = health;
            MaxHP = maxHealth;
            BGheight = events.BGheight();
            // Depth comes from the sprite's bottom edge (position.Y + spriteHeight), not its top.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            // These rectangles are rebuilt from spriteWidth and spriteHeight and replace the
            // sprite-sheet boxes set above. The foot rectangle is the bottom 30% of the frame: a
            // height of 64 gives an offset of 44 (int of 44.8) and a height of 19.
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (spriteHeight * 0.70)), spriteWidth, (int)(spriteHeight * 0.30));
            // The Y rectangle and both look-ahead rectangles start as copies of the foot
            // rectangle. The look-ahead ones are stretched to three frame widths, for example 192
            // for a 64-wide frame.
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            CouldCollideX.Width =  objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
            lassoed = false;
            overlapping = false;
            numOfCycles = 0;



        }
        /// <summary>
        /// Builds a hostage already caught by the lasso. The type and shield come from the given
        /// enemy, and it starts alerted, lassoed and prickle resistant.
        /// </summary>
        public Hostage(Enemies theEnemy, Texture2D Sprite, ref SpriteHolder sprites, int health, int maxHealth, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> EnemiesList, Player player, Lasso lasso, bool pingas, MySprite mysprite)
        {
            eventHolder = events;
            firstHealthUpdate = true;
            alerted = true;
            numOfCycles = 0;
            sliding = false;
            Johnny = player;
            isHostage = true;
            LastJohnnyPos = player.position;
            speed = player.speed;
            ThisEnemy = theEnemy.ThisEnemy;
            EnemyHolder = theEnemy;
            // A shielded enemy keeps a ThornShield while it is held.
            if (theEnemy.hasShield)
            {
                AddShield(sprites.ThornShield);
            }
            Sprites = sprites;
            bulletSprite = sprites.enemyBullet;
            Events = events;
            rotation = 0;

            JumpSpeed = 5;
            JumpTimeConst = 1;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;

            sprite = Sprite;
            position = pos;
            lastposition = pos;
            FixedPosition = pos;
            Loaded = true;
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;

            // Kept so the hostage can carry the enemy's original track; HostageUpdate later hands
            // replacements MovementTrack instead.
            originalMovementTrack = OMT;

            EnemyRing = new MySprite(sprites.EnemyRing);

            if (sprite != null)
            {
                spriteWidth = sprite.Width / spriteSheetScaleX;
                spriteHeight = sprite.Height / spriteSheetScaleY;
                center.X = pos.X + spriteWidth / 2;
                center.Y = pos.Y + spriteHeight / 2;
                origin.X = (spriteWidth / 2);
                origin.Y = (spriteHeight / 2);
            }

            if (mysprite != null)
            {
                SpriteSheet = mysprite;
                spriteWidth = SpriteSheet.Width;
                spriteHeight = SpriteSheet.Height;
                CollisionRect = SpriteSheet.FootBox(position);
                objectRect = SpriteSheet.HitBox(position);
                center.X = CollisionRect.Center.X;
                center.Y = CollisionRect.Center.Y;
            }

            healthBar = new HealthBar(maxHealth, spriteWidth, 10, sprites);
            HP = health;
            tempHP = health;
            MaxHP = maxHealth;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (spriteHeight * 0.70)), spriteWidth, (int)(spriteHeight * 0.30));
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;

            // Starting lassoed makes Update pull the hostage toward the lasso instead of following
            // Johnny's input, and makes Johnny's bullets hurt it.
            lassoed = true;
            this.lasso = lasso;
            prickleResistant = true;





        }
        /// <summary>
        /// Decides in each call whether the hold ends by release or by death, then swaps this
        /// object for a regular enemy in theEnemies. The replacement is always appended, so it is
        /// configured through theEnemies[theEnemies.Count - 1]. Anything added to the list between
        /// the Add and those lines would receive the settings instead.
        /// </summary>
        public override void HostageUpdate(MyGameTime gameTime, ref List<Enemies> theEnemies)
        {
            // StunSlideUpdate runs only while sliding, and a true result on its own counts as a
            // release.
            bool oofa = false;
            if (sliding)
                oofa = StunSlideUpdate();
            // Parsed as ((far away or Johnny jumping) and not lassoed) or slide result. With
            // spriteHeight 64 the hostage is dropped once its center is 128 or more from Johnny's.
            // A lassoed hostage is released here only by the slide result.
            if ((Vector2.Distance(center, Johnny.center) >= spriteHeight * 2 || Johnny.isJumping) && !lassoed || oofa == true)
            {
                // Damage taken while held is tracked in tempHP, so it becomes the real HP handed
                // to the restored enemy.
                HP = tempHP;
                RemoveThis = true;
                // Unless mounted, the original enemy object is reused: its velocity is cleared,
                // and position, health and track are copied from this hostage.
                if (!onhorse)
                {
                    theEnemies.Add(EnemyHolder);
                    EnemyHolder.alive = alive;
                    EnemyHolder.velocity = Vector2.Zero;
                    EnemyHolder.HP = HP;
                    EnemyHolder.originalMovementTrack = MovementTrack;
                    EnemyHolder.position = position;
                    EnemyHolder.lastposition = lastposition;
                    // Updating the restored enemy's health bar at once makes it show the HP just
                    // copied.
                    EnemyHolder.healthBar.Update(position, gameTime.totalSeconds, Depth, HP);
                    // A hostage falling to its death passes that fall on. The restored enemy is
                    // dead, bullet proof and never collides, and it heads permanently toward the
                    // AmbushRect corner instead of patrolling.
                    if (fallingdeath)
                    {
                        EnemyHolder.isCollidingDown = false;
                        EnemyHolder.isCollidingLeft = false;
                        EnemyHolder.isCollidingRight = false;
                        EnemyHolder.isCollidingUp = false;
                        EnemyHolder.sliding = false;
                        EnemyHolder.HP = 0;
                        EnemyHolder.bulletProof = true;
                        EnemyHolder.fallingdeath = true;
                        EnemyHolder.alive = false;
                        EnemyHolder.CantCollide = true;
                        EnemyHolder.CantCollideEver = true;
                        EnemyHolder.Patrols = false;
                        EnemyHolder.AddDestination(new Vector3(AmbushRect.X, AmbushRect.Y, 0), MovementTrack);
                        EnemyHolder.PermanentDestination = true;
                    }

                }
                else
                {

                    // A mounted hostage is replaced by a new horse enemy at position minus the
                    // track. The horse is alerted but dead, and it takes over the lasso and the
                    // destination list.
                    HorseEnemies EnemyHolderHorse = new HorseEnemies((int)ThisEnemy, ref Sprites, MaxHP, position - MovementTrack, MovementTrack, ref Events, ref Johnny);
                    theEnemies.Add(EnemyHolderHorse);
                    EnemyHolderHorse.lasso = lasso;
                    EnemyHolderHorse.alerted = true;
                    EnemyHolderHorse.HP = 0;
                    EnemyHolderHorse.DestinationList = DestinationList;
                    EnemyHolderHorse.alive = false;
                }
                alive = false;
                // These lines act on whichever enemy either branch just appended.
                theEnemies[theEnemies.Count - 1].healthBar.MakeVisible();
                theEnemies[theEnemies.Count - 1].UnloadGun(gameTime.totalSeconds);
                // On release, Johnny's hostage flag is cleared only when this hostage was his.
                if (isJohnnysHostage == true) Johnny.hasHostage = false;
                theEnemies[theEnemies.Count - 1].UpdateMovementTrack(MovementTrack, gameTime.totalSeconds, ref Johnny);
            }
            else if (HP <= 0 || tempHP <= 0 && !sliding && !lassoed)
            {
                // Reached when HP <= 0, or when tempHP <= 0 while neither sliding nor lassoed,
                // because && binds tighter than ||. The original object is marked dead, and a
                // fresh enemy of a class chosen by type is appended instead.
                EnemyHolder.alive = false;
                alive = false;
                RemoveThis = true;
                // Each case builds a new enemy at position minus MovementTrack with MaxHP as its
                // maximum, then copies the current HP into it.
                switch(ThisEnemy)
                {
                    case EnemyType.Skeleton:
                        {
                            {
                                MeleeEnemy EnemyHolderMelee = new MeleeEnemy((int)ThisEnemy, ref Sprites, MaxHP, position - MovementTrack, MovementTrack, ref Events, ref Johnny);
                                theEnemies.Add(EnemyHolderMelee);
                                EnemyHolderMelee.HP = HP;
                            }
                            break;
                        }
                    case EnemyType.Puncher:
                    case EnemyType.AxeMan:
                    case EnemyType.BadCactus:
                    case EnemyType.Eagle:
                    case EnemyType.Bat:
                    case EnemyType.Pasqual:
                    case EnemyType.KnifeAgent:
                    case EnemyType.KickNickle:
                        {
                            {
                                MeleeEnemy EnemyHolderMelee = new MeleeEnemy((int)ThisEnemy, ref Sprites, MaxHP, position - MovementTrack, MovementTrack, ref Events, ref Johnny);
                                theEnemies.Add(EnemyHolderMelee);
                                theEnemies[theEnemies.Count - 1].alerted = true;
                                EnemyHolderMelee.HP = HP;
                            }
                            break;
                        }
                    case EnemyType.BombAgent:
                    case EnemyType.SittingDuck:
                    case EnemyType.TriggerHappy:
                    case EnemyType.KidVengeance:
                        {
                            {
                                MoreEnemies EnemyHolderMore = new MoreEnemies((int)ThisEnemy, ref Sprites, MaxHP, position - MovementTrack, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                                theEnemies.Add(EnemyHolderMore);
                                theEnemies[theEnemies.Count - 1].alerted = true;
                                EnemyHolderMore.HP = HP;
                            }
                            break;
                        }
                    case EnemyType.Rifleman:
                    case EnemyType.SuperBanditoJoe:
                    case EnemyType.SuperDancinDick:
                        {
                            {
                                DetectEnemies EnemyHolderDetect = new DetectEnemies((int)ThisEnemy, ref Sprites, MaxHP, position - MovementTrack, MovementTrack, ref theEnemies, ref Events, ref Johnny);
                                theEnemies.Add(EnemyHolderDetect);
                                theEnemies[theEnemies.Count - 1].alerted = true;
                                EnemyHolderDetect.HP = HP;
                            }
                            break;
                        }
                    // Any type not listed above becomes a SightEnemies.
                    default:
                        {
                            SightEnemies EnemyHolderSight = new SightEnemies((int)ThisEnemy, ref Sprites, MaxHP, position - MovementTrack, MovementTrack, ref Events, ref Johnny);
                            theEnemies.Add(EnemyHolderSight);
                            theEnemies[theEnemies.Count - 1].alerted = true;
                            EnemyHolderSight.HP = HP;
                            break;
                        }
                }
                // Whatever class was chosen, the appended enemy gets the latest track, any carried
                // item, the ability to dodge and the alerted flag.
                theEnemies[theEnemies.Count - 1].UpdateMovementTrack(MovementTrack, gameTime.totalSeconds, ref Johnny);
                if (hasItem)
                {
                    theEnemies[theEnemies.Count - 1].AddItem(theItem);
                }
                theEnemies[theEnemies.Count - 1].CanDodge = true;
                theEnemies[theEnemies.Count - 1].alerted = true;
                // True only if the last Update processed a kick, so the replacement takes over the
                // hit and kicked state.
                if (wasKicked)
                {
                    theEnemies[theEnemies.Count - 1].isHit = true;
                    theEnemies[theEnemies.Count - 1].isKicked = true;
                }
                // Unlike the release branch, death always clears Johnny's hostage flag.
                Johnny.hasHostage = false;
                // A hostage that died while neither lassoed nor sliding leaves a corpse. Skeletons
                // only stop colliding; every other type blinks, times out and stops colliding and
                // dodging.
                if (!lassoed && !sliding)
                {
                    switch (ThisEnemy)
                    {
                        case EnemyType.Skeleton:
                        {
                            theEnemies[theEnemies.Count - 1].CantCollideEver = true;
                            theEnemies[theEnemies.Count - 1].CantCollideJohnny = true;
                            break;
                        }
                        default:
                        {
                            theEnemies[theEnemies.Count - 1].blinking = true;
                            theEnemies[theEnemies.Count - 1].deathTimerSet = true;
                            theEnemies[theEnemies.Count - 1].blinkTimerSet = true;
                            // Both timers count from the last Update's time: with BlinkTime 10.0
                            // the blink timer is 10.2 and the death timer 11.6.
                            theEnemies[theEnemies.Count - 1].blinkTimer = BlinkTime + 0.2;
                            theEnemies[theEnemies.Count - 1].deathTimer = BlinkTime + 1.6;
                            theEnemies[theEnemies.Count - 1].CanDodge = false;
                            theEnemies[theEnemies.Count - 1].canBeKicked = false;
                            theEnemies[theEnemies.Count - 1].CantCollide = true;
                            theEnemies[theEnemies.Count - 1].CantCollideEver = true;
                            theEnemies[theEnemies.Count - 1].CantCollideJohnny = true;
                            // Overrides the HP copied in the switch above.
                            theEnemies[theEnemies.Count - 1].HP = 0;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Moves the hostage for one frame, resolves collisions step by step, applies bullets and
        /// kicks, and updates tempHP, alive and the health bar. Inside this method the Johnny and
        /// Events parameters shadow the fields of the same names.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> theEnemies)
        {
            // If Johnny no longer holds a hostage and this one is neither lassoed nor sliding,
            // both health values drop to 0, and HostageUpdate turns that into a death.
            if (Johnny.hasHostage == false && lassoed == false && sliding == false)
            {
                HP = 0;
                tempHP = 0;
            }
            // Stored for HostageUpdate, which times the corpse from it.
            BlinkTime = gameTime;
            // Reset every frame, so a kick is reported for one frame only.
            wasKicked = false;
            JohnnyPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);
            MovementTrack = movementTrack;
            // A free hostage jumps, shows hurt blinking and copies Johnny's direction input, one
            // unit per axis per step.
            if (!lassoed && !sliding)
            {
                Jump(gameTime);
                hurtBlinkTime = 0.2;
                HurtUpdate(gameTime);
                // The hurt state is cleared whenever Johnny's wasUsing flag is off.
                if (!Johnny.wasUsing)
                {
                    isHurt = false;
                }
                // MoveStop freezes a free hostage by zeroing its velocity.
                if (!MoveStop)
                {
                    if (!isJumping)
                    {
                        // Vertical input is ignored while Johnny is blocked in that direction,
                        // unless the hostage was colliding with him. Opposite inputs held together
                        // cancel to 0.
                        if ((Johnny.JohnnyUp || Johnny.hostageMoveUp) && (!Johnny.hasCollidedUp || wasCollidingJohnny))
                        {
                            velocity.Y = -1;
                        }
                        else if ((Johnny.JohnnyDown || Johnny.hostageMoveDown) && (!Johnny.hasCollidedDown || wasCollidingJohnny))
                        {
                            velocity.Y = 1;
                        }
                        else velocity.Y = 0;
                        if ((Johnny.JohnnyUp && Johnny.JohnnyDown) || (Johnny.hostageMoveUp && Johnny.hostageMoveDown))
                        {
                            velocity.Y = 0;
                        }


                        // The same rules apply horizontally. For example, Left held with Johnny
                        // not blocked on the left gives -1, but holding Right as well resets it to
                        // 0.
                        if ((Johnny.JohnnyLeft || Johnny.hostageMoveLeft) && (!Johnny.hasCollidedLeft || wasCollidingJohnny))
                        {
                            velocity.X = -1;
                        }
                        else if ((Johnny.JohnnyRight || Johnny.hostageMoveRight) && (!Johnny.hasCollidedRight || wasCollidingJohnny))
                        {
                            velocity.X = 1;
                        }
                        else velocity.X = 0;
                        if ((Johnny.JohnnyLeft && Johnny.JohnnyRight) || (Johnny.hostageMoveLeft && Johnny.hostageMoveRight))
                        {
                            velocity.X = 0;
                        }
                        wasCollidingJohnny = false;
                    }
                }
                else velocity = Vector2.Zero;

            }
            // A lassoed hostage heads straight for the lasso's next point in one step. A center of
            // (100,100) and a next point of (110,96) give velocity (10,-4) with speed 1.
            if (lassoed && !sliding)
            {
                if (lasso != null)
                {
                    {
                        velocity = (lasso.nextposition) - center;
                        speed = 1;
                        tempVelocity = (lasso.nextposition) - center;
                    }
                }
            }

            // The loop runs speed times, adding the whole velocity each step. A free hostage with
            // unit velocity therefore moves Johnny's speed in pixels per frame, checking
            // collisions after every pixel.
            for (int i = 0; i < speed; i++)
            {

                // All collision flags are reset per step, so each push-back reflects only what
                // that step hit.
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
                // The axes are tested separately. CollisionRect uses the new X with the old Y, and
                // YCollisionRect the old X with the new Y, so a diagonal move blocked on one axis
                // still advances on the other. The look-ahead rectangles sit one width or height
                // before the old position.
                if (SpriteSheet == null)
                {
                    CollisionRect.X = (int)position.X;
                    CollisionRect.Y = (int)(lastposition.Y + (spriteHeight * 0.70));

                    CouldCollideX.X = (int)(lastposition.X) - objectRect.Width;
                    CouldCollideX.Y = (int)(lastposition.Y + (spriteHeight * 0.70));

                    YCollisionRect.X = (int)lastposition.X;
                    YCollisionRect.Y = (int)(position.Y + (spriteHeight * 0.70));

                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;
                }
                else
                {
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    CouldCollideX.X = (int)(lastposition.X) - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)(lastposition.X);
                    CouldCollideY.Y = (int)(lastposition.Y) - CollisionRect.Height;
                }


                // Background collision is skipped while Johnny rides a horse.
                if (!Johnny.onHorse)
                    CheckBGCollision(ref theBackground, movementTrack);

                // Johnny's feet block a free hostage, with the direction taken from the sign of
                // velocity; zero velocity counts as left or up.
                if (!CantCollideJohnny)
                {
                    if (Johnny.FootCollision.Intersects(CollisionRect) && !lassoed && !sliding && !onhorse)
                    {
                        if (velocity.X > 0)
                        {
                            isCollidingRight = true;
                        }
                        else isCollidingLeft = true;
                    }
                    if (Johnny.FootCollision.Intersects(YCollisionRect) && !lassoed && !sliding && !onhorse)
                    {
                        if (velocity.Y > 0)
                        {
                            isCollidingDown = true;
                        }
                        else isCollidingUp = true;
                    }
                }
                // Hit objects with collision set block the hostage. Objects it only comes near set
                // the could-collide flags, according to which side of their center the old
                // position lies. Each axis stops checking once both of its directions are flagged.
                foreach (HitObjects hitobject in HitObjects)
                {
                    if (!(isCollidingRight && isCollidingLeft))
                    {
                        if (hitobject.collision == true && hitobject.objectRect.Intersects(CollisionRect))
                        {
                            if (velocity.X > 0)
                                isCollidingRight = true;
                            else
                                isCollidingLeft = true;
                        }
                        else
                        if (!(couldCollideXright && couldCollideXleft))
                        {
                            if (CouldCollideX.Intersects(hitobject.objectRect))
                            {
                                if (lastposition.X < hitobject.center.X )
                                    couldCollideXright = true;
                                else if (lastposition.X > hitobject.center.X )
                                    couldCollideXleft = true;
                            }
                        }
                    }
                    if (!(isCollidingUp && isCollidingDown))
                    {
                        if (hitobject.collision == true && hitobject.objectRect.Intersects(YCollisionRect))
                        {
                            if (velocity.Y > 0)
                                isCollidingDown = true;
                            else
                                isCollidingUp = true;
                        }
                        else
                        {
                            if (!(couldCollideYup && couldCollideYdown))
                            {
                                if (CouldCollideY.Intersects(hitobject.objectRect))
                                {
                                    if (lastposition.Y < hitobject.center.Y )
                                        couldCollideYdown = true;
                                    else if (lastposition.Y > hitobject.center.Y )
                                        couldCollideYup = true;
                                }
                            }
                        }
                    }

                }

                // Other enemies are ignored while this hostage is overlapping or has
                // bulletFriction set. Enemies that are overlapping or have CantCollide set never
                // block, and each blocking enemy is recorded as a crash.
                if (!overlapping)
                {
                    if (!bulletFriction)
                    {
                        foreach (Enemies enemy in theEnemies)
                        {
                            if (enemy != this && !enemy.overlapping)
                            {
                                if (enemy.CantCollide == false && enemy.CollisionRect.Intersects(CollisionRect))
                                {
                                    if (velocity.X > 0)
                                    {
                                        isCollidingRight = true;
                                        enemyCrash = true;
                                        enemyThatWasCrashed = enemy;
                                    }
                                    else
                                    {
                                        isCollidingLeft = true;
                                        enemyCrash = true;
                                        enemyThatWasCrashed = enemy;
                                    }
                                }
                                else
                                {
                                    if (!(couldCollideXright && couldCollideXleft))
                                    {
                                        if (CouldCollideX.Intersects(enemy.CollisionRect))
                                        {
                                            if (lastposition.X < enemy.center.X )
                                            {
                                                couldCollideXright = true;
                                            }
                                            else if (lastposition.X > enemy.center.X)
                                            {
                                                couldCollideXleft = true;
                                            }
                                        }
                                    }
                                }
                                if (enemy.CantCollide == false && enemy.CollisionRect.Intersects(YCollisionRect))
                                {
                                    if (velocity.Y > 0)
                                    {
                                        isCollidingDown = true;
                                        enemyCrash = true;
                                        enemyThatWasCrashed = enemy;
                                    }
                                    else
                                    {
                                        isCollidingUp = true;
                                        enemyCrash = true;
                                        enemyThatWasCrashed = enemy;
                                    }
                                }
                                else
                                {
                                    if (!(couldCollideYup && couldCollideYdown))
                                    {
                                        if (CouldCollideY.Intersects(enemy.CollisionRect))
                                        {
                                            if (lastposition.Y < enemy.center.Y)
                                            {
                                                couldCollideYdown = true;
                                            }
                                            else if (lastposition.Y > enemy.center.Y )
                                            {
                                                couldCollideYup = true;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }



                // On a blocked axis the step along it is undone. A sliding hostage then bounces.
                // Above speed 5 it loses one tempHP; the blocked component is reversed and halved,
                // the other halved, and StunSlide restarts with friction of velocity/60. For
                // example, (0,8) moving down becomes (0,-4) with friction of about (0,-0.067).
                if (isCollidingUp == true && velocity.Y < 0)
                {
                    position.Y = position.Y - velocity.Y; 
                    if (isJumping)
                        velocity.Y = 0;
                    // Crashes into enemies skip the bounce; they are passed to the lasso below.
                    if (sliding && !enemyCrash)
                    {
                        if (!shotgun && !kick)
                        {
                            if (Vector2.Distance(velocity, Vector2.Zero) > 5)
                                tempHP--;
                            velocity.Y *= -0.5f;
                            velocity.X *= 0.5f;
                            Vector2 friction = Vector2.Divide(velocity, 60);
                            StunSlide(velocity, friction);
                        }
                        else
                        {
                            // During a shotgun or kick slide the blocked component is dropped
                            // instead of reflected, and the inherited friction is kept on the free
                            // axis only.
                            StunSlide(new Vector2(velocity.X, 0), new Vector2(friction.X, 0));
                        }
                    }
                }
                else if (isCollidingDown == true && velocity.Y > 0)
                {
                    // Same handling as above for a downward block.
                    position.Y = position.Y - velocity.Y;
                    if (isJumping)
                        velocity.Y = 0;
                    if (sliding && !enemyCrash)
                    {
                        if (!shotgun && !kick)
                        {
                            if (Vector2.Distance(velocity, Vector2.Zero) > 5)
                                tempHP--;
                            velocity.Y *= -0.5f;
                            velocity.X *= 0.5f;
                            Vector2 friction = Vector2.Divide(velocity, 60);
                            StunSlide(velocity, friction);
                        }
                        else
                        {
                            StunSlide(new Vector2(velocity.X, 0), new Vector2(friction.X, 0));
                        }
                    }
                }
                // Horizontal blocks mirror the vertical ones with the axes swapped.
                if (isCollidingRight == true && velocity.X > 0)
                {
                    position.X = position.X - velocity.X; 
                    if (isJumping)
                        velocity.X = 0;
                    if (sliding && !enemyCrash)
                    {
                        if (!shotgun && !kick)
                        {
                            if (Vector2.Distance(velocity, Vector2.Zero) > 5)
                                tempHP--;
                            velocity.X *= -0.5f;
                            velocity.Y *= 0.5f;
                            Vector2 friction = Vector2.Divide(velocity, 60);
                            StunSlide(velocity, friction);
                        }
                        else
                        {
                            StunSlide(new Vector2(0, velocity.Y), new Vector2(0, friction.Y));
                        }
                    }
                }
                else if (isCollidingLeft == true && velocity.X < 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping)
                        velocity.X = 0;
                    if (sliding && !enemyCrash)
                    {
                        if (!shotgun && !kick)
                        {
                            if (Vector2.Distance(velocity, Vector2.Zero) > 5)
                                tempHP--;
                            velocity.X *= -0.5f;
                            velocity.Y *= 0.5f;
                            Vector2 friction = Vector2.Divide(velocity, 60);
                            StunSlide(velocity, friction);
                        }
                        else 
                        {
                            StunSlide(new Vector2(0, velocity.Y), new Vector2(0, friction.Y));
                        }
                    }
                }

                // A lassoed hostage that hits an enemy is pushed back by the whole step, and the
                // pair is passed to lasso.CrashEnemy. Clearing the flag reports each crash once.
                if (enemyCrash && !sliding && lassoed)
                {
                    position -= velocity;
                    lasso.CrashEnemy(this, enemyThatWasCrashed);
                    enemyCrash = false;
                }

                // A sliding hostage reports the crash without being pushed back.
                if (enemyCrash && sliding)
                {

                    enemyCrash = false;
                    lasso.CrashEnemy(this, enemyThatWasCrashed);
                    
                }


                // Any contact stops an ongoing jump and is recorded in wasColliding.
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    JumpStop();
                    wasColliding = true;
                }
                else wasColliding = false;

                // lastposition advances every step, so the next step's axis tests start from here.
                lastposition = position;
            }
            // After the loop, the hit box, foot box and center follow the final position.
            posLastUpdate = position;
            if (SpriteSheet == null)
            {
                objectRect.X = (int)position.X;
                objectRect.Y = (int)position.Y;

                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(position.Y + (spriteHeight * 0.70));
            }
            else
            {
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
            }
            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;

            // Reset every frame and set again only when an enemy bullet lands this frame.
            shot = false;

            if (!MoveStop)
            {
                foreach (Bullet bullet in FiredBullets)
                {
                    // Enemy bullets that are not fist bullets reduce tempHP while HP is above 0. A
                    // lasso bullet does not hurt a lassoed hostage, and non-damage bullets,
                    // bulletFriction, shotgun and kick block the damage. Dummy bullets hurt
                    // without raising the shot event.
                    if (bullet.Good == false && bullet.alive == true && bullet.fistbullet == false)
                    {
                        if (HP > 0)
                        {
                            if (bullet.bulletRect.Intersects(objectRect))
                            {
                                if ((!bullet.isLasso || !lassoed) && (!bullet.nonDamage && !bulletFriction))
                                {
                                    if (!shotgun && !kick)
                                    {
                                        tempHP -= bullet.Damage;
                                        if (!bullet.dummy)
                                        {
                                            ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                                        }
                                        shot = true;
                                        bullet.alive = false;
                                    }
                                }
                            }
                        }
                    }
                    // While lassoed, Johnny's own non-lasso bullets also hurt the hostage. If it
                    // survives, a push of length 2 along the bullet's direction is added and
                    // bulletFriction is set, which turns off enemy collision in later Updates.
                    if (lassoed)
                    {
                        if (bullet.Good == true)
                        {
                            if (bullet.bulletRect.Intersects(objectRect) && bullet.alive == true && !bullet.isLasso)
                            {
                                tempHP -= bullet.Damage;
                                ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                                if (tempHP > 0 && HP > 0)
                                {
                                    bulletFriction = true;
                                    velocity += Vector2.Multiply(Vector2.Normalize(bullet.velocity), 2);
                                }
                                bullet.alive = false;
                            }
                        }
                    }
                    // Johnny's non-dummy bullets touching a free or sliding hostage set catchMe
                    // and let the bullet apply its special hit.
                    if  (((!lassoed || sliding) && (bullet.bulletRect.Intersects(objectRect) && bullet.Good == true && bullet.alive == true) && !bullet.dummy))
                    {
                        catchMe = true;
                        bullet.SpecialHit(this);
                    }
                }
            }
            // A hit raises the hit event once. A kick also knocks the hostage back from Johnny's
            // feet and records wasKicked for HostageUpdate.
            if (isHit == true)
            {
                ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                isHit = false;
                if (isKicked == true)
                {
                    CanDodge = false;
                    KickKnockBack(JohnnyPos, 4, JumpTimeConst);
                    wasKicked = true;
                    isKicked = false;
                }
            }
            // Only an exact 0 triggers this. A negative tempHP is left to HostageUpdate's own
            // tempHP <= 0 check, which applies when the hostage is not sliding or lassoed.
            if (tempHP == 0 && alive == true && lassoed == false)
            {
                alive = false;
                Johnny.hasHostage = false;
                CanDodge = true;
                velocity = Vector2.Zero;

                
            }
            
            // The bar shows tempHP, the health left while held, rather than HP.
            healthBar.Update(position, gameTime, Depth, tempHP);
            if (firstHealthUpdate == true)
            {
                healthBar.Alpha = 255;
                firstHealthUpdate = false;
            }
            // overlapping is dropped after 3 consecutive frames without overlap; any overlap
            // restarts the count.
            if (overlapping)
            {
                if (!isOverlappingWithOtherEnemies(theEnemies))
                    numOfCycles++;
                else numOfCycles = 0;
                if (numOfCycles == 3)
                {
                    overlapping = false;
                    numOfCycles = 0;
                }
            }

        }
        /// <summary>
        /// Swaps this hostage for a regular enemy in the list stored at construction, without
        /// HostageUpdate's distance or health checks. The current HP goes in the constructor slot
        /// where HostageUpdate passes MaxHP. The last list element then gets any carried item and
        /// has its gun unloaded.
        /// </summary>
        public override void ForceRelease(MyGameTime gameTime)
        {
            Enemieslist.Remove(this);
            // Types not listed, including Skeleton, KickNickle and the Rifleman group, become a
            // base Enemies that is not marked alerted.
            switch (ThisEnemy)
            {
                case EnemyType.Puncher:
                case EnemyType.AxeMan:
                case EnemyType.BadCactus:
                case EnemyType.Eagle:
                case EnemyType.Bat:
                case EnemyType.Pasqual:
                case EnemyType.KnifeAgent:
                    {
                        Enemieslist.Add(new MeleeEnemy((int)ThisEnemy, ref Sprites, HP, position - MovementTrack, MovementTrack, ref Events, ref Johnny));
                        Enemieslist[Enemieslist.Count - 1].alerted = true;
                        break;
                    }
                case EnemyType.BombAgent:
                case EnemyType.SittingDuck:
                case EnemyType.TriggerHappy:
                case EnemyType.KidVengeance:
                    {
                        Enemieslist.Add(new MoreEnemies((int)ThisEnemy, ref Sprites, HP, position - MovementTrack, MovementTrack, ref Events, ref Enemieslist, ref gameTime));
                        Enemieslist[Enemieslist.Count - 1].alerted = true;
                        break;
                    }
                default:
                    {
                        Enemieslist.Add(new Enemies((int)ThisEnemy, ref Sprites, HP, position - MovementTrack, MovementTrack, ref Events));
                        break;
                    }
            }
            if (hasItem)
            {
                Enemieslist[Enemieslist.Count - 1].AddItem(theItem);
            }
            Enemieslist[Enemieslist.Count - 1].UnloadGun(gameTime.totalSeconds);
            Johnny.hasHostage = false;
            
            


            
        } 
        
        /// <summary>
        /// Empty override, so collision notifications from other enemies have no effect on a
        /// hostage.
        /// </summary>
        public override void collideWith(Enemies enemy)
        {

        }


    }
}
