/*
 * Builds one enemy class whose constructor picks sprites, speeds, jump and timing constants and
 * flags from an EnemyType code, and whose Update runs a separate per-frame behaviour for each
 * type: chasing, punching, jump kicks, thrown daggers and thorns, contact damage, an eight-way
 * burst, burrowing, or curved flight. Each frame, Update first lets a dead enemy run checkAlive
 * and refreshes Johnny's foot-centre position. It then runs the sight logic and fist placement,
 * then the type's branch, and always ends with UniversalUpdate from the base class. Attacks are
 * never applied directly: they are appended to the shared FiredBullets list, often as a bullet
 * placed at FistPos or right on Johnny. Timing uses absolute gameTime deadlines (reloadtimeup,
 * targetTimer, aimerTime) checked every frame, while fired and fireNumber carry a multi-step
 * attack across frames.
 */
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
    /// <summary>
    /// One class covers every type handled in the constructor's switch; ThisEnemy selects the
    /// branch both at construction and on every Update.
    /// </summary>
    class MeleeEnemy : SightEnemies
    {
        /// <summary>
        /// Spawn point for fist bullets, one foot-box length beyond the foot box in the facing
        /// direction; setFistPos recomputes it each frame the enemy is alive and not cantAlert.
        /// </summary>
        public Vector2 FistPos;
        /// <summary>
        /// Sprite for the punch and kick bullets spawned at FistPos; only the Puncher, KickNickle
        /// and KnifeAgent cases assign it.
        /// </summary>
        public Texture2D fistbulletSprite;
        /// <summary>
        /// Pasqual's underground state: set when it first hides after alerting, it makes Pasqual
        /// follow Johnny with the looping burrow animation, and it clears when Pasqual surfaces to
        /// throw.
        /// </summary>
        public bool burrowing;

        /// <summary>
        /// Builds the enemy of type Enemytype at pos shifted by OMT; Enemytype is cast to EnemyType
        /// without a range check, and Johnny is read here only for CurrentDifficulty.
        /// </summary>
        public MeleeEnemy(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref Player Johnny)
        {
            eventHolder = events;
            Sprites = sprites;
            player = player;
            // Every type gets the same sight and sound distances, 320 and 300.
            sightDistance = 320;
            soundDistance = 300;

            ThisEnemy = (EnemyType)Enemytype;
            rotation = 0f;

            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;

            HP = health;
            MaxHP = HP;
            // position, lastposition and FixedPosition all start at pos + OMT; for example, pos
            // (200, 150) with OMT (-50, 0) places the enemy at (150, 150), and OMT itself is kept
            // as originalMovementTrack.
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            // The generator comes from the EventHolder, and sightcounter starts at a random 0 to
            // 59 (Random.Next excludes its bound), so enemies begin their sight count at different
            // values.
            rand = events.RandomGenerator;
            sightcounter = rand.Next(60);
            // With zero deadlines, the first reload check in Update passes at once, and the dodge
            // check passes as soon as gameTime is above zero.
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;

            // Every type gets an EnemyRing built from the shared ring sprite.
            EnemyRing = new MySprite(sprites.EnemyRing);

            // Each case sets one type's sprite sheet, bullet sprites, speed and timing constants;
            // reloadtime, aimerTimeConst, DodgeTimerConst and JumpTimeConst are durations added to
            // gameTime in Update, so they share its units.
            switch (ThisEnemy)
            {
                // PLAYABLE ENEMIES
                case EnemyType.Puncher:
                    // The Puncher re-aims every 0.5 and jumps at speed 6 with the shortest
                    // JumpTimeConst here, 0.3.
                    SpriteSheet = new MySprite(sprites.Nicknuckle);
                    bulletSprite = sprites.enemyBullet;// Assault rifle bullet
                    fistbulletSprite = sprites.cannonball;// SUper freaking huge cannonball
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5;// Time between firing
                    JumpSpeed = 6;
                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 2;
                    aimerTimeConst = 0.5;
                    break;
                case EnemyType.KickNickle:
                    // KickNickle re-aims only every 1.5 and jumps at speed 5, relying on the
                    // lined-up jump attack in Update.
                    SpriteSheet = new MySprite(sprites.KickNickel);
                    bulletSprite = sprites.enemyBullet;// Assault rifle bullet
                    fistbulletSprite = sprites.cannonball;// SUper freaking huge cannonball
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5;// Time between firing
                    JumpSpeed = 5;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 1.5;
                    break;
                // ENEMY THROWING
                case EnemyType.BadCactus:
                    // BadCactus starts unalerted and unable to see, so in Update it only chases
                    // once it is damaged while collidable, or once alerted.
                    NotHostageable = true;
                    prickleResistant = true;
                    alerted = false;
                    CantSee = true;
                    SpriteSheet = new MySprite(sprites.Badcactus);
                    bulletSprite = sprites.enemyBullet;// Machine gun bullet
                    reloadtime = 1.5;// Time between firing
                    JumpSpeed = 2;
                    speedDefault = 1;
                    // On difficulty 0, BadCactus jumps at speed 3 instead of 2, and the adjusted
                    // value is the one defaultJumpSpeed records after the switch.
                    if (Johnny.CurrentDifficulty == 0)
                    {
                        JumpSpeed = 3;
                    }
                    speed = speedDefault;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 1.5;
                    break;
                case EnemyType.KnifeAgent:
                    SpriteSheet = new MySprite(sprites.KnifeAgent);
                    bulletSprite = sprites.enemyBullet;// Assault rifle bullet
                    fistbulletSprite = sprites.cannonball;// SUper freaking huge cannonball
                    // KnifeAgent's bulletSprite ends as the dagger, which Update throws as a
                    // Tomahawk.
                    bulletSprite = sprites.dagger;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5;// Time between firing
                    JumpSpeed = 6;
                    JumpTimeConst = 0.9;
                    DodgeTimerConst = 2;
                    aimerTimeConst = 0.5;
                    break;
                // FLYING
                case EnemyType.Eagle:
                    // Non Hostageable, Melee Proof
                    NotHostageable = true;
                    // Flying types set both CantCollide and CantCollideEver alongside the
                    // non-hostage and prickle flags.
                    prickleResistant = true;
                    CantCollide = true;
                    CantCollideEver = true;
                    SpriteSheet = new MySprite(sprites.Eagle);
                    bulletSprite = sprites.enemyBullet;// Assault rifle bullet
                    // The Eagle moves at speed 4 and takes a new curve target 0.2 after each curve
                    // ends.
                    speedDefault = 4;
                    speed = speedDefault;
                    JumpSpeed = 6;
                    JumpTimeConst = 2;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 0.2;
                    break;
                case EnemyType.Bat:
                    // Sound Alerts, Only gets alert when Johnny is close
                    CantSee = true;
                    // The Bat starts blind and alerted by sound; Update turns AlertsBySound off on
                    // its first alerted frame.
                    AlertsBySound = true;
                    noExclamation = true;
                    // Non Hostageable, Melee Proof
                    NotHostageable = true;
                    prickleResistant = true;
                    CantCollide = true;
                    CantCollideEver = true;
                    SpriteSheet = new MySprite(sprites.Bat);
                    bulletSprite = sprites.enemyBullet;// Assault rifle bullet
                    // The Bat is the fastest type at speed 5 and waits 0.5 between curves.
                    speedDefault = 5;
                    speed = speedDefault;
                    JumpSpeed = 6;
                    JumpTimeConst = 2;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 0.5;
                    break;
                // Special Enemies
                case EnemyType.Pasqual:
                    NotHostageable = true;
                    // Pasqual cannot be kicked, starts unalerted and blind, and Update drives its
                    // alert purely by distance to Johnny.
                    canBeKicked = false;
                    prickleResistant = true;
                    alerted = false;
                    CantSee = true;
                    SpriteSheet = new MySprite(sprites.Pasquale);
                    bulletSprite = sprites.enemyBullet;// Machine gun bullet
                    speedDefault = 1;
                    speed = speedDefault;
                    // A reloadtime of 3 is the pause between Pasqual's three-throw volleys.
                    reloadtime = 3;
                    JumpSpeed = 2;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 1.5;
                    break;
                case EnemyType.Skeleton:
                    prickleResistant = true;
                    alerted = false;
                    CantSee = true;
                    SpriteSheet = new MySprite(sprites.Skeleton);
                    bulletSprite = sprites.enemyBullet;// Machine gun bullet
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 3;
                    JumpSpeed = 2;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 1.5;
                    // Only the Skeleton sets reviveTime, at 10.
                    reviveTime = 10;
                    break;
                case EnemyType.ChubbyDuncan:
                    NotHostageable = true;
                    prickleResistant = true;
                    alerted = false;
                    CantSee = true;
                    // ChubbyDuncan re-aims every 0.5 while chasing; its attack is the one-time
                    // burst in Update.
                    SpriteSheet = new MySprite(sprites.chubbyduncan);
                    bulletSprite = sprites.enemyBullet;// Machine gun bullet
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5;// Time between firing
                    JumpSpeed = 2;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = .5;
                    break;
                case EnemyType.AxeMan:
                    break;
                case EnemyType.BombAgent:
                    break;
                case EnemyType.SittingDuck:
                    break;
                case EnemyType.TriggerHappy:
                    break;
            }
            // The defaults are saved after the switch, so they include any difficulty adjustment
            // made above.
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            // Without a sprite sheet, the frame size comes from the plain sprite split into a 4 by
            // 5 grid, and the foot box is the bottom 30 percent of the frame: a 100-tall frame at
            // Y 200 gives a foot box from Y 270, 30 high.
            if (SpriteSheet == null)
            {
                spriteWidth = sprite.Width / spriteSheetScaleX;
                spriteHeight = sprite.Height / spriteSheetScaleY;
                objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
                CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (spriteHeight * 0.7)), spriteWidth, (int)(spriteHeight * 0.3));
                spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            }
            else
            {
                // With a sprite sheet, the hit box and foot box come from the sheet's HitBox and
                // FootBox for the current position, and the frame size from the sheet.
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
                spriteWidth = SpriteSheet.Width;
                spriteHeight = SpriteSheet.Height;
            }
            // The health bar takes the sprite width, so it has to be built after the size is
            // known.
            healthBar = new HealthBar(HP, spriteWidth, 10, sprites);
            // center is the middle of the frame in world space and origin the middle in local
            // space; a 64 by 96 frame at (100, 50) gives center (132, 98) and origin (32, 48).
            center.X = (position.X + (spriteWidth / 2));
            center.Y = position.Y + (spriteHeight / 2);
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            // Draw depth is taken from the frame's bottom edge, position.Y + spriteHeight, not
            // from its top.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            // Rectangle is a struct, so these are copies of the foot box; CouldCollideX is widened
            // and CouldCollideY made taller, both to three times the hit-box width, such as 120
            // for a 40-wide hit box.
            YCollisionRect = CollisionRect;

            CouldCollideX = CollisionRect;
            CouldCollideX.Width = objectRect.Width * 3;

            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
        }
        /// <summary>
        /// Places FistPos one foot-box length beyond the foot box's centre in the facing direction:
        /// 0 below, 1 above, 2 left, any other value right, with screen Y growing downward. A foot
        /// box (100, 200, 40, 12) has centre (120, 206); direction 0 gives (120, 218) and direction
        /// 2 gives (80, 206).
        /// </summary>
        public void setFistPos()
        {
            if (direction == 0)
            {
                FistPos.X = CollisionRect.Center.X;
                FistPos.Y = (CollisionRect.Center.Y) + CollisionRect.Height;
            }
            else
                if (direction == 1)
                {
                    FistPos.X = CollisionRect.Center.X;
                    FistPos.Y = (CollisionRect.Center.Y) - CollisionRect.Height;
                }
                else
                    if (direction == 2)
                    {
                        FistPos.X = CollisionRect.Center.X - CollisionRect.Width;
                        FistPos.Y = CollisionRect.Center.Y;
                    }
                    else
                    {
                        FistPos.X = CollisionRect.Center.X + CollisionRect.Width;
                        FistPos.Y = CollisionRect.Center.Y;
                    }
        }

        /// <summary>
        /// Runs one frame for this enemy; the type branches only start movement, jumps and attacks
        /// and append bullets, and the shared per-frame work is left to UniversalUpdate at the end.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // A dead enemy runs checkAlive first, but the code below still runs; most branches
            // test HP themselves, and ChubbyDuncan uses HP <= 0 to trigger its burst.
            if (!(HP > 0))
            {
                checkAlive(ref Events);
            }
            // Johnny's foot-box centre is the target of every chase, distance check and contact
            // bullet this frame.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);

            // A cantAlert enemy skips all type behaviour and gets only UniversalUpdate.
            if (!cantAlert)
            {
                if (HP > 0)
                {
                    SightUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground);
                    // FistPos is refreshed only while HP is above zero, so a dead enemy keeps its
                    // last one.
                    setFistPos();
                }
                //Jump update
                if (DodgeTimer < gameTime || HP == 0)
                {
                    // Dodging becomes available once the DodgeTimer deadline has passed, or at
                    // exactly zero HP; several branches below force it back to false.
                    CanDodge = true;
                }
                switch (ThisEnemy)
                {
                    // Normal Melee Enemies
                    case EnemyType.Puncher:
                        #region Puncher
                        if (HP > 0)
                        {
                            if (Johnny.CurrentDifficulty == 0)
                            {
                                // On difficulty 0 the Puncher never dodges, overriding the flag
                                // set just above.
                                CanDodge = false;
                            }
                            #region Movement
                            // The Puncher chases only when it is more than 50 from Johnny and not
                            // stopped, attacking or jumping, and re-aims at most every 0.5 with
                            // Move's velocity raised by half; between 50 and 75 it stands still
                            // but can still start a punch.
                            if (!NormalMoveStop && alerted && !fired && !isJumping && Vector2.Distance(JohnnyPos, center) > 50)
                            {
                                // Aim the sight towards Johnny, easier said than done
                                if (aimerTime <= gameTime && !targetAcquired)
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                    Move(JohnnyPos);
                                    velocity.X *= 1.5f;
                                    velocity.Y *= 1.5f;
                                }
                            }
                            //Jump update
                            Jump(gameTime);
                            #endregion
                            #region Attack
                            // Fire off attack
                            // Fire gun
                            if (HP > 0 && alerted)
                            {
                                // Loaded is rebuilt every frame from the deadline, so it is true
                                // only while gameTime has reached reloadtimeup.
                                Loaded = false;
                                if (gameTime >= reloadtimeup)
                                {
                                    Loaded = true;
                                }
                                // Within 75, and only while on the ground and loaded, it halts and
                                // winds up for 0.5.
                                if (!isJumping && Loaded && !fired && Vector2.Distance(JohnnyPos, center) < 75)
                                {
                                    targetTimer = gameTime + 0.5;
                                    fired = true;
                                    velocity = Vector2.Zero;
                                }
                                if (fired)
                                {

                                    // The punch runs in two steps 0.5 apart: step 1 spawns the
                                    // fist bullet, and step 2 resets and starts the reload.
                                    // Triggered at 10.0, the fist appears at 10.5 and the reset
                                    // comes at 11.0, so the next wind-up can start at 12.5 and
                                    // punches land at least 2.5 apart.
                                    if (gameTime >= targetTimer)
                                    {
                                        fireNumber += 1;
                                        targetTimer = gameTime + 0.5;
                                        if (fireNumber == 1)
                                        {
                                            // The SetTime call that follows reaches this bullet as
                                            // FiredBullets[Count - 1], so nothing may be added
                                            // between the two lines.
                                            FiredBullets.Add(new Bullet(fistbulletSprite, FistPos, false, 1, false));
                                            // Really huge bullets, VERY slow
                                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                                        }
                                        if (fireNumber == 2)
                                        {
                                            fireNumber = 0;
                                            reloadtimeup = gameTime + reloadtime;
                                            fired = false;
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        break;
                    #endregion
                    case EnemyType.KickNickle:
                        #region KickNickle
                        if (HP > 0)
                        {
                            // KickNickle chases beyond 50 with GoofyMove every 1.5, without the
                            // Puncher's speed boost.
                            if (alerted  && !fired && !isJumping  && Vector2.Distance(JohnnyPos, center) > 50)
                            {
                                // Aim the sight towards Johnny, easier said than done
                                if (aimerTime <= gameTime && !targetAcquired)
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                    GoofyMove(JohnnyPos);
                                }
                            }
                        }
                        if (HP > 0 && alerted)
                        {
                            Loaded = false;
                            if (gameTime >= reloadtimeup)
                            {
                                Loaded = true;
                            }
                            // While colliding during a jump or on the frame after one, a fist
                            // bullet is added at FistPos on every frame the condition holds.
                            if (wasColliding && (wasJumping || isJumping))
                            {
                                FiredBullets.Add(new Bullet(fistbulletSprite, FistPos, false, 1, false));   
                            }
                            // Under 75 it starts a 0.4 wind-up punch; otherwise, while loaded and
                            // idle, it checks whether Johnny is lined up with its hit box so it
                            // can jump at him.
                            if (!isJumping && Loaded && !fired && Vector2.Distance(JohnnyPos, center) < 75)
                            {
                                targetTimer = gameTime + 0.4;
                                fired = true;
                                velocity = Vector2.Zero;
                            }
                            else
                            if (!isJumping && Loaded && !fired)
                            {
                                // If Johnny's centre is within the hit box's horizontal span, it
                                // jumps vertically (0 when his Y is larger, else 1); if he is
                                // instead within the vertical span, it jumps sideways (3 when his
                                // X is larger, else 2), matching setFistPos's direction codes.
                                // Either jump restarts the reload wait.
                                if (Johnny.center.X < objectRect.X + objectRect.Width && Johnny.center.X > objectRect.X)
                                {
                                    reloadtimeup = gameTime + reloadtime;
                                    if (Johnny.center.Y > center.Y)
                                    {
                                        JumpStart(0, false);
                                    }
                                    else
                                        JumpStart(1, false);
                                }
                                else
                                    if (Johnny.center.Y < objectRect.Y + objectRect.Height && Johnny.center.Y > objectRect.Y)
                                    {
                                        reloadtimeup = gameTime + reloadtime;
                                        if (Johnny.center.X > center.X)
                                        {
                                            JumpStart(3, false);
                                        }
                                        else
                                            JumpStart(2, false);
                                    }
                                // DamageJump is set every time this branch runs, including when
                                // Johnny lines up on neither axis and no jump starts.
                                DamageJump = true;
                            }
                            // The punch steps wait while airborne; otherwise they follow the
                            // Puncher's sequence, with a 0.4 first wind-up and 0.5 spacing after
                            // it.
                            if (fired && !isJumping)
                            {

                                if (gameTime >= targetTimer)
                                {
                                    fireNumber += 1;
                                    targetTimer = gameTime + 0.5;
                                    if (fireNumber == 1)
                                    {
                                        FiredBullets.Add(new Bullet(fistbulletSprite, FistPos, false, 1, false));
                                        // Really huge bullets, VERY slow
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                                    }
                                    if (fireNumber == 2)
                                    {
                                        fireNumber = 0;
                                        reloadtimeup = gameTime + reloadtime;
                                        fired = false;
                                    }
                                }
                            }
                        }
                        // Jump is advanced every frame here, outside the HP and alert checks.
                        Jump(gameTime);
                        break;
                    #endregion
                    // Throwing Enemies
                    case EnemyType.BadCactus:
                        #region BadCactus
                        if (HP > 0)
                        {
                            // BadCactus never dodges.
                            CanDodge = false;
                            // It chases once it has lost HP while collidable, or once alerted;
                            // both destination flags are cleared every such frame, so MoveStart
                            // toward Johnny replaces any destination it held.
                            if ((!CantCollide && HP < MaxHP && HP > 0) || alerted)
                            {
                                PermanentDestination = false;
                                hasDestination = false;
                                if (aimerTime <= gameTime)
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                    MoveStart(JohnnyPos);
                                    // On each re-aim, every 1.5, speed becomes 3 on difficulty 0
                                    // and 4 otherwise, overriding its speedDefault of 1.
                                    if (Johnny.CurrentDifficulty == 0)
                                    {
                                        speed = 3;
                                    }
                                    else
                                    {
                                        speed = 4;
                                    }
                                }
                            }
                            if (wasCollidingJohnny)
                            {
                                // Touching Johnny raises SpikeDamage and adds a bullet right on
                                // his foot centre, once for every frame of contact.
                                Events.SpikeDamage = true;
                                FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));    
                            }
                        }
                        break;
                    #endregion
                    case EnemyType.ChubbyDuncan:
                        #region ChubbyDuncan
                        if (HP > 0)
                        {
                            // ChubbyDuncan never dodges and chases under the same conditions as
                            // BadCactus, but re-aims every 0.5 at a fixed speed of 3.
                            CanDodge = false;
                            if ((!CantCollide && HP < MaxHP && HP > 0) || alerted)
                            {
                                PermanentDestination = false;
                                hasDestination = false;
                                if (aimerTime <= gameTime)
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                    MoveStart(JohnnyPos);
                                    speed = 3;
                                }
                            }
                        }
                        // The burst fires when it touches Johnny while alive, or as soon as HP is
                        // zero or below from any cause, since this test sits outside the HP check.
                        // HP is then forced to 0, and fired guards against a repeat; this case
                        // never clears it.
                        if (!fired && ((wasCollidingJohnny && HP > 0) || (HP <= 0)))
                        {
                            fired = true;
                            HP = 0;
                            // center is re-taken from the hit box, so the burst starts from the
                            // body's middle where it stands now.
                            center = new Vector2((float)objectRect.Center.X, (float)objectRect.Center.Y);
                            Events.BarrelExplode = true;
                            // Need this many tomahawks
                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X, center.Y - 1.0f), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //This first one to my knowledge the top one for now
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            // Each of the eight thorns is set up through the last list element
                            // right after its Add, with speed 6, SetTime 0.5 and hitsEnemies, so
                            // the burst can also strike other enemies.
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;

                            // The targets differ from center by at most one unit per axis, so the
                            // eight thorns differ only in direction: the four sides and the four
                            // diagonals.
                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X + 1.0f, center.Y - 1.0f), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //This one is the top right corner
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;

                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X + 1.0f, center.Y), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //This is the right
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;

                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X + 1.0f, center.Y + 1.0f), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //This is the bottom right corner
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;

                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X, center.Y + 1.0f), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //This is for the bottom
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;

                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X - 1.0f, center.Y + 1.0f), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //This one is the bottom left corner
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;

                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X - 1.0f, center.Y), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //This is the left
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;

                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, new Vector2(center.X - 1.0f, center.Y - 1.0f), false, true, 1, movementTrack, gameTime, ref FiredBullets));
                            //Top left corner
                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 0.5);
                            FiredBullets[FiredBullets.Count - 1].hitsEnemies = true;
                        }
                        break;
                    #endregion
                    case EnemyType.KnifeAgent:
                        #region KnifeAgent
                        // This difficulty check sits outside the HP test, so on difficulty 0
                        // KnifeAgent never dodges.
                        if (Johnny.CurrentDifficulty == 0)
                        {
                            CanDodge = false;
                        }
                        if (HP > 0)
                        {
                            #region Movement
                            // KnifeAgent chases beyond 50 with GoofyMove every 0.5, with velocity
                            // raised by half like the Puncher's.
                            if (alerted && !fired && !isJumping && Vector2.Distance(JohnnyPos, center) > 50)
                            {
                                // Aim the sight towards Johnny, easier said than done
                                if (aimerTime <= gameTime && !targetAcquired)
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                    GoofyMove(JohnnyPos);
                                    velocity.X *= 1.5f;
                                    velocity.Y *= 1.5f;
                                }
                            }
                            #endregion
                        }
                        if (HP > 0 && alerted)
                        {
                            Loaded = false;
                            if (gameTime >= reloadtimeup)
                            {
                                Loaded = true;
                            }
                            // As with KickNickle, colliding during a jump or on the frame after
                            // one adds a fist bullet each frame, which is how the flying kick
                            // hits.
                            if (wasColliding && (wasJumping || isJumping))
                            {
                                FiredBullets.Add(new Bullet(fistbulletSprite, FistPos, false, 1, false));
                            }
                            // Under 75 it winds up for 0.4 but leaves AttackType unchanged, so the
                            // close attack repeats whichever of kick or throw was chosen last.
                            if (!isJumping && Loaded && !fired && Vector2.Distance(JohnnyPos, center) < 75)
                            {
                                targetTimer = gameTime + 0.4;
                                fired = true;
                                velocity = Vector2.Zero;
                            }
                            // Beyond 75 the attack is chosen here; fired is set first, so the
                            // choice runs once per reload.
                            if (!isJumping && Loaded && !fired)
                            {
                                fired = true;
                                // Randomly choose between thrown knife, or a flying kick
                                if (Vector2.Distance(JohnnyPos, center) > 400)
                                {
                                    if (rand.Next(1) == 0)
                                    {
                                        // This branch drops the attack: it clears fired and
                                        // Loaded, restarts the reload wait and halts in place.
                                        fired = false;
                                        Loaded = false;
                                        reloadtimeup = reloadtime + gameTime;
                                        MoveStop = true;
                                        velocity = Vector2.Zero;
                                    }
                                    else
                                    {
                                        targetTimer = gameTime + 0.4;
                                        AttackType = 1;
                                        MoveStop = true;
                                        velocity = Vector2.Zero;
                                    }
                                }
                                else
                                {
                                    // Random.Next(3) returns 0, 1 or 2, so within 400 the flying
                                    // kick (AttackType 0) is chosen one time in three and the
                                    // dagger throw two times in three; both halt for a 0.4
                                    // wind-up.
                                    if (rand.Next(3) == 0)
                                    {
                                        targetTimer = gameTime + 0.4;
                                        AttackType = 0;
                                        MoveStop = true;
                                        velocity = Vector2.Zero;
                                    }
                                    else
                                    {
                                        targetTimer = gameTime + 0.4;
                                        AttackType = 1;
                                        MoveStop = true;
                                        velocity = Vector2.Zero;
                                    }
                                }
                            }
                            // When the wind-up ends, movement resumes and the reload starts;
                            // AttackType 0 jumps at Johnny's current foot centre with DamageJump
                            // set, and any other value raises the throw event and throws a dagger
                            // from center toward him.
                            if (fired && gameTime > targetTimer)
                            {
                                MoveStop = false;
                                Loaded = false;
                                fired = false;
                                reloadtimeup = gameTime + reloadtime;
                                if (AttackType == 0)
                                {
                                    JumpStart(JohnnyPos);
                                    DamageJump = true;
                                }
                                else
                                {
                                    Events.EnemyThrows.Trigger(center, EnemyType.KnifeAgent);
                                    FiredBullets.Add((Bullet)new Tomahawk(1, bulletSprite, center, JohnnyPos, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                }
                            }
                        }
                        // Jump is down here
                        Jump(gameTime);
                        // Jump is advanced every frame here, outside the HP and alert checks.
                        break;
                    #endregion
                    #region Special Enemies
                    case EnemyType.Pasqual:
                        // Pasqual never dodges, and velocity is zeroed and MoveStop set every
                        // frame; only the burrowing block lifts MoveStop and calls MoveStart.
                        CanDodge = false;
                        velocity = Vector2.Zero;
                        if (HP > 0)
                        {
                            // Behaviour
                            if (!alerted)
                            {
                                // Alert turns on within 150 of the foot-box centre and off only
                                // beyond 250, so between the two the current state holds; losing
                                // alert plays row 0 backwards and rests on frame (1, 1).
                                if (Vector2.Distance(JohnnyPos, new Vector2((float)CollisionRect.Center.X, (float)CollisionRect.Center.Y)) < 150)
                                {
                                    alerted = true;
                                }
                            }
                            if (alerted)
                            {
                                if (Vector2.Distance(JohnnyPos, new Vector2((float)CollisionRect.Center.X, (float)CollisionRect.Center.Y)) > 250)
                                {
                                    alerted = false;
                                    SpriteSheet.ReverseAnimate(0, false);
                                    SpriteSheet.SetDefaultImage(1, 1);
                                }
                            }
                            MoveStop = true;
                            #region Burrowing and Popping up
                            // Whenever the sheet is idle or still playing the burrow, Pasqual is
                            // bulletProof; the first such frame after alerting starts burrowing,
                            // and while burrowing it heads for Johnny and loops animation 3.
                            if (!SpriteSheet.isAnimating || (SpriteSheet.isAnimating && burrowing))// If it's not doing anything, or if it's still burrowing back, check bullet proof
                            {
                                bulletProof = true;
                                if (alerted && !burrowing)
                                {
                                    burrowing = true;
                                }
                                if (burrowing)
                                {
                                    MoveStop = false;
                                    MoveStart(JohnnyPos);
                                    SpriteSheet.Animate(3, true);
                                }
                            }
                            #endregion
                            // FIRING
                            if (alerted)
                            {
                                // Loaded becomes true here and is cleared only after the third
                                // throw, so one volley runs per reload.
                                if (gameTime >= reloadtimeup)
                                    Loaded = true;
                                // Gets back up
                                if (Loaded)
                                {
                                    // Once loaded it loses its bullet proofing and, on the first
                                    // such frame, surfaces by playing row 0 forward, rests on
                                    // frame (1, 2) and winds up 0.5 before its first throw.
                                    bulletProof = false;
                                    if (!fired)
                                    {
                                        burrowing = false;
                                        SpriteSheet.Animate(0, false);
                                        SpriteSheet.SetDefaultImage(1, 2);
                                        targetTimer = gameTime + 0.5;
                                        fired = true;
                                    }
                                }
                                if (fired)
                                {
                                    // Throws come every 0.5 and each plays animation 1: surfacing
                                    // at 10.0 gives throws at 10.5, 11.0 and 11.5, then a reload
                                    // of 3 until 14.5.
                                    if (gameTime >= targetTimer)
                                    {
                                        SpriteSheet.Animate(1, false);
                                        fireNumber++;
                                        targetTimer = gameTime + 0.5;
                                        if (fireNumber == 1)
                                        {
                                            Events.EnemyThrows.Trigger(center, EnemyType.KnifeAgent);
                                            // The target is stored as Johnny.position minus
                                            // movementTrack, and the current movementTrack is
                                            // added back on each throw, so throws 2 and 3 reuse
                                            // throw 1's spot as the track shifts. The offset from
                                            // center is rotated by a random angle of -10 to 9
                                            // degrees here and -20 to 19 later, since Random.Next
                                            // excludes its upper bound.
                                            targetPos = Johnny.position - movementTrack;
                                            Vector2 target = targetPos + movementTrack - center;
                                            target = Vector2.Transform(target, Matrix.CreateRotationZ(MathHelper.ToRadians(rand.Next(-10, 10))));
                                            target += center;
                                            FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, target, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        }
                                        else
                                            if (fireNumber == 2)
                                            {
                                                Events.EnemyThrows.Trigger(center, EnemyType.KnifeAgent);
                                                Vector2 target = targetPos + movementTrack - center;
                                                target = Vector2.Transform(target, Matrix.CreateRotationZ(MathHelper.ToRadians(rand.Next(-20, 20))));
                                                target += center;
                                                FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, target, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            }
                                            else
                                                if (fireNumber == 3)
                                                {
                                                    Events.EnemyThrows.Trigger(center, EnemyType.KnifeAgent);
                                                    Vector2 target = targetPos + movementTrack - center;
                                                    target = Vector2.Transform(target, Matrix.CreateRotationZ(MathHelper.ToRadians(rand.Next(-20, 20))));
                                                    target += center;
                                                    FiredBullets.Add((Bullet)new Tomahawk(1, Sprites.Thorn, center, target, false, false, 1, movementTrack, gameTime, ref FiredBullets));

                                                    // After the third throw it resets the count, starts
                                                    // the reload, and sinks with row 0 reversed to rest
                                                    // on frame (1, 1).
                                                    fireNumber = 0;
                                                    reloadtimeup = gameTime + reloadtime;
                                                    Loaded = false;
                                                    fired = false;
                                                    SpriteSheet.ReverseAnimate(0, false);
                                                    SpriteSheet.SetDefaultImage(1, 1);
                                                }
                                    }
                                }
                            }
                            // Contact adds a bullet on Johnny every frame they touch, whether
                            // Pasqual is surfaced or burrowed.
                            if (wasCollidingJohnny)
                            {
                                FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));
                            }
                        }
                        else
                        {
                            // A dead Pasqual stops animating and shows frame (1, 3).
                            SpriteSheet.StopAnimation();
                            SpriteSheet.SetDefaultImage(1, 3);
                        }
                        break;
                    #endregion
                    case EnemyType.Skeleton:
                        #region Skeleton
                        if (HP > 0)
                        {
                            if (aimerTime <= gameTime)
                            {
                                // The Skeleton only wanders here: Random.Next(1, 3) yields 1 or 2,
                                // so AVeryGoofyMove is called again after 1 or 2 of gameTime.
                                aimerTime = gameTime + rand.Next(1, 3);
                                AVeryGoofyMove();
                            }
                            Jump(gameTime);
                        }
                        break;
                    #endregion
                    #region Flying
                    case EnemyType.Eagle:
                        #region Eagle
                        if (HP > 0)
                        {
                            //Jump update
                            Jump(gameTime);
                            // Curve movement update
                            if (alerted)
                            {
                                // While a curve runs, aimerTime keeps being pushed forward, so the
                                // next target is taken aimerTimeConst (0.2) after the curve ends;
                                // MoveCurve is called on every curving frame and again once that
                                // pause has passed.
                                if (isCurving)// Acquire new target while the movement is curving
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                }
                                if (isCurving || (!isCurving && gameTime >= aimerTime))// Acquire new target after it's finished any movement
                                {
                                    // MoveCurve to Johnny's position
                                    MoveCurve(JohnnyPos, 0.5f);
                                }
                            }
                            // The Eagle's contact damage is a bullet placed on Johnny for every
                            // frame they touch.
                            if (wasCollidingJohnny)
                            {
                                FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));    
                            }
                        }
                        break;
                    #endregion
                    case EnemyType.Bat:
                        #region Bat
                        if (HP > 0)
                        {
                            // The first alerted frame turns AlertsBySound off and plays animation
                            // 5, locked until it finishes.
                            if (AlertsBySound && alerted)
                            {
                                AlertsBySound = false;// This behaviour will cancel itself
                                SpriteSheet.Animate(5, false);// Animates the "?"
                                SpriteSheet.LockTilFinished = true;
                            }
                            if (!alerted)
                            {
                                // Unalerted, the Bat is pinned at Elevation 70; once alerted and
                                // still above 30 with no fall running, SetFall brings it down to
                                // 30 over 0.5.
                                Elevation = 70;
                            }
                            else
                            {
                                // Check the elevation, if it's the height of a normal enemy
                                // Then start dropping the shadow
                                if (alerted && Elevation > 30 && !falling)
                                {
                                    // Drop to 30, in 0.5 seconds, SAME TIME as normal bat shadow goes down, halved, growing to normal size
                                    SetFall(Elevation, 30, 0.5, 1, 1, 255, 255, shadowAlpha, shadowAlpha);
                                }
                            }
                            //Jump update
                            Jump(gameTime);
                            // Curve movement update
                            if (alerted)
                            {
                                // Targeting works as for the Eagle, but with 0.5 between curves
                                // and 0.2 passed to MoveCurve.
                                if (isCurving)// Acquire new target while the movement is curving
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                }
                                if (isCurving || (!isCurving && gameTime >= aimerTime))// Acquire new target after it's finished any movement
                                {
                                    // MoveCurve to Johnny's position
                                    MoveCurve(JohnnyPos, 0.2f);
                                }
                            }
                            // Unlike the Eagle, the Bat deals contact damage only while alerted.
                            if (wasCollidingJohnny && alerted)
                            {
                                FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));
                            }
                        }
                        break;
                    #endregion
                    #endregion
                    case EnemyType.AxeMan:
                        break;
                    case EnemyType.BombAgent:
                        break;
                    case EnemyType.SittingDuck:
                        break;
                    case EnemyType.TriggerHappy:
                        break;
                }
            }
            // Runs on every frame after the type branch, whether the enemy is alive, dead or
            // cantAlert.
            UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
        }

        /// <summary>
        /// Forwards to the base implementation unchanged.
        /// </summary>
        public override void CheckShotgunHit(double gameTime, Vector2 JohnnyCenter)
        {
            base.CheckShotgunHit(gameTime, JohnnyCenter);
        }

        /// <summary>
        /// Pasqual skips base.Draw; when visible, it draws its sheet at position with Depth,
        /// rotation 0 and a zero origin, then its health bar.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            if (ThisEnemy != EnemyType.Pasqual)
                base.Draw(spritebatch, gameTime);
            else
            {
                if (visible)
                {
                    // Draw it at the bottom most;
                    SpriteSheet.Draw(position, Depth, 0f, Vector2.Zero, spritebatch, gameTime);
                    healthBar.Draw(spritebatch);
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default: none of the sprites, rectangles or health bar that
        /// the other constructor builds are created.
        /// </summary>
        public MeleeEnemy()
        {
        }
    }
}
