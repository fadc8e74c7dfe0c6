/*
 * Holds the player character's stats, timers and per-frame logic, built on XNA framework types:
 * movement with collision and screen scrolling, hostage taking, enemy-bullet hits and parries, and
 * drawing. The virtual Update moves the character in speed sub-steps. Each sub-step places probe
 * rectangles one step ahead of the foot box and tests them against objects, the background,
 * enemies and, on a horse, walls. It then splits the motion into the character's own screen
 * movement (PosX/PosY) and world scrolling handed to MovementTrack (MtX/MtY). The second Update
 * overload runs punch timers, invincibility, bullet hits and buff expiry. Draw picks one animation
 * from the state flags, sets the speech icon and clears isCrouching, so cover crouching has to be
 * set again by Update before each Draw; Move flags and directional speeds are likewise one-frame
 * inputs that Update consumes and resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Derives from GameObject, which supplies ID and Depth, and overrides SetDepth below; one
    /// instance is built with the full constructor and reused across levels through Reset,
    /// ResetVictory and StopActions.
    /// </summary>
    class Player : GameObject
    {
        /// <summary>
        /// Shared event holder used to signal hits, hostage taking, parries and punch combos; its
        /// ComboCounter is added into this player's ComboCounter on every movement Update.
        /// </summary>
        public EventHolder Events;
        public GraphicsDeviceManager graphics;
        /// <summary>
        /// Read only when a hostageable enemy is used, to choose between planting dynamite and
        /// taking a hostage, so it must be set by then.
        /// </summary>
        public Weapons currentWeapon;
        public SpriteHolder Sprites;
        public Texture2D sprite, punchSprite, jumpSprite, kickSprite, crouchSprite, georgeSprite, holdgeorgeSprite, holdgeorgepunchSprite;
        public Icon JohnnysIcon;
        /// <summary>
        /// speed is the number of movement sub-steps per Update, not a pixel count: each sub-step
        /// moves by the directional speeds, so speed 2 with speeds of 1 moves 2 pixels per frame;
        /// Jump raises it to 5 to 8 and HorseJump to 11, and StopActions restores defaultspeed.
        /// </summary>
        public int HP, HPMax, speed = 2, defaultspeed,
                    Notoriety, Alerts, AlertsMax, LastHP;
        public MasteryTree Masteries;
        public Inventory Inventory;
        /// <summary>
        /// Energy regains 0.02 per recovery tick while below EnergyMax; SurplusEnergy is spent
        /// before Energy by deductEnergy.
        /// </summary>
        public double Energy, EnergyMax, SurplusEnergy;
        public bool EnergyStop;
        public bool InfiniteEnergyTrickshot;
        public bool MoveStop;
        public double MoveStopTime;
        public int Money, previousMoney, Badges, BadgesMax, Keys;
        /// <summary>
        /// Time of the next energy recovery tick, compared with the total game seconds in Update.
        /// </summary>
        public double EnergyRecovery;
        /// <summary>
        /// PunchTime ends the current punch 0.4 s after it starts, DoublePunchTime closes the 0.8 s
        /// second-punch window, and ComboPunchTime resets PunchCounter after 0.8 s without a new
        /// punch.
        /// </summary>
        public double PunchTime;
        public bool PunchTimerSet;
        public double DoublePunchTime;
        public bool DoublePunchTimerSet;
        public double ComboPunchTime;
        public int PunchCounter, ComboCounter;
        double ComboResetTime = 3;
        public double JumpTime;
        public bool JumpTimerSet, isJumping, JumpOverride;
        public bool KnockedBack, invincible, counterinvincible;
        /// <summary>
        /// Length in seconds used by getHitOnHorse; invincibleTimeUp is the time at which
        /// Invincibility ends the current invincible spell.
        /// </summary>
        public double invincibilityLength = 1, invincibleTimeUp;
        /// <summary>
        /// isUsing is a one-frame request that the movement Update reads and then clears.
        /// </summary>
        public bool isUsing, wasUsing;
        /// <summary>
        /// The single object being used while isUsing stays set, so holding use never triggers two
        /// objects in the same frame.
        /// </summary>
        HitObjects UsedObject;
        public bool isTargetted;
        double TargetTime;
        /// <summary>
        /// canCounterAttack opens once the targeting flash time passes, unless wastedCounterAttack
        /// is set, and closes when the targeting time runs out.
        /// </summary>
        public bool canCounterAttack, wastedCounterAttack, HasCounterAttack;
        double FlashTime;
        public Enemies TargettingEnemy;

        /// <summary>
        /// Passed to the background intersection test for every walking probe; CheckEnemies turns
        /// all enemy collision and enemy touch flags on or off.
        /// </summary>
        public bool CheckCliffs = true;
        public bool CheckEnemies = true;

        /// <summary>
        /// Rebuilt in every movement Update; couldUse keeps the previous frame's canUse so the use
        /// icon does not drop for a single frame.
        /// </summary>
        public bool canUse, couldUse, canKick;

        /// <summary>
        /// position is the sprite's top-left on screen, center is the middle of the foot box,
        /// movementTrack is this frame's copy of the world offset, and oldposition serves as the
        /// scratch position during the sub-step loop.
        /// </summary>
        public Vector2 position, center, movementTrack, oldposition, fistPos, GunPos;
        /// <summary>
        /// Waypoints in world coordinates; the current movementTrack is added to the first entry
        /// whenever it is used.
        /// </summary>
        public List<Vector2> DestinationList;
        public Vector2 Destination;
        public bool pauseDestination;
        public bool hasDestination;
        /// <summary>
        /// Hitbox and FootCollision are rebuilt from the sprite on each move; UseBox is the foot
        /// box grown by 10 pixels on every side and is used for interaction tests.
        /// </summary>
        public Rectangle Hitbox, FootCollision, UseBox;
        public int footboxHeight, footboxWidth;

        /// <summary>
        /// Facing code written by SetFistBox: 1 right, 3 left, 0 up, 2 down.
        /// </summary>
        public int direction = 1;

        //collision
        public Rectangle rightDetection, leftDetection, upDetection, downDetection;
        /// <summary>
        /// Diagonal probes, placed only while both of their directions are being walked.
        /// </summary>
        public Rectangle rightupDetection, rightdownDetection, leftupDetection, leftdownDetection;
        public bool hasCollidedUp, hasCollidedDown, hasCollidedRight, hasCollidedLeft;
        /// <summary>
        /// Per-frame totals: PosX/PosY are the character's own screen motion, and MtX/MtY are world
        /// scrolling with the opposite sign of the character's motion.
        /// </summary>
        public float PosX, PosY, MtX, MtY;
        /// <summary>
        /// One-frame switches that make world scrolling move the character instead, on both axes or
        /// on one; DestinationUpdate sets posOnly so scripted walks never scroll the world.
        /// </summary>
        public bool posOnly, XposOnly, YposOnly;
        public bool ObjectCollided;

        /// <summary>
        /// Snapshot of the raw move requests, taken before bonuses and cancellation of opposite
        /// directions.
        /// </summary>
        public bool JohnnyUp, JohnnyDown, JohnnyRight, JohnnyLeft;
        /// <summary>
        /// Move requests for one frame, set by input code or Move and cleared at the end of the
        /// movement Update.
        /// </summary>
        public bool MoveUp, MoveDown, MoveRight, MoveLeft;
        //facingvars
        public bool FacingUp, FacingDown, FacingRight, FacingLeft, LockDirection;
        //bonus speeds
        public float bonusUp, bonusDown, bonusRight, bonusLeft;
        /// <summary>
        /// Pixels per sub-step in each direction; raised by bonuses or reduced by cancellation
        /// within a frame, and reset to 1 after every movement Update.
        /// </summary>
        public float upSpeed = 1, downSpeed = 1, leftSpeed = 1, rightSpeed = 1;
        private float defaultUpSpeed = 1, defaultDownSpeed = 1;

        public bool inBankLevel = false;

        /// <summary>
        /// When forceIcon is set, forcedIcon overrides every other speech icon in Draw.
        /// </summary>
        public bool isWalking, forceIcon;
        public IconType forcedIcon;
        //animation stuff
        public bool isColliding, canCrouch,
                    isCrouching, wasCrouching, CineCrouch, isPunching, isDoublePunching, isStiffarming, isKicking;
        public bool hasHostage, hasPlunger;
        public Enemies JohnnysHostage;

        public bool hasDoubleGun, hasSarsaparilla;
        public bool SpaceInvaderJohnny, PongJohnny;

        public GeorgePrickleson TheTrueGeorge;
        public bool hasGeorge, throwsGeorge;

        public Vector2 spritePos;
        public int spriteSheetScaleX, spriteSheetScaleY, spriteWidth, spriteHeight;
        public Rectangle spritesheetreader;
        /// <summary>
        /// Walking frame counter: animationNumber cycles 0 to 3, advancing once every 0.25 s of
        /// game time.
        /// </summary>
        public double animationTimer;
        public int animationNumber;

        public Color JohnnyColor, HatColor;

        public Texture2D HorseSprite;
        public int HorsespriteWidth, HorsespriteHeight;
        public Rectangle Horsespritesheetreader;


        //Animations
        public MySprite JohnnySprite, JohnnyPunch, JohnnyKick, JohnnyJump, JohnnyGeorge,
                            JohnnyGeorgePunch, JohnnyCrouch, JohnnyCounter, JohnnyHorse, JohnnyOffHorse,
                            HorsesSprite, JohnnySecondPunch, GunSmoke, BulletPopLarge, JohnnysHat;

        Texture2D bulletSprite;

        /// <summary>
        /// facingrow is the sprite row chosen in Draw (0 right, 1 left, 2 down, 3 up);
        /// tempdirection uses the same codes for SetFistBox and for drawing while the direction is
        /// locked.
        /// </summary>
        public int facingrow, tempdirection;
        /// <summary>
        /// Set when no gun effect is playing, so the next Draw reapplies the facing row to the body
        /// and hat sprites once.
        /// </summary>
        public bool ForceDirection;
        /// <summary>
        /// Interval between alpha flips while hit-invincible, and the time of the next flip.
        /// </summary>
        public double flickerTime = .1, flickerTimeUp;

        public bool onPlatform;
        public Platform Platform;
        public Lasso lasso;

        //Various
        public bool hostageMoveRight, hostageMoveLeft, hostageMoveUp, hostageMoveDown;

        /// <summary>
        /// wasOnHorse lets Update swap the body animation only on the frame onHorse changes.
        /// </summary>
        public bool onHorse = false, wasOnHorse = false;
        /// <summary>
        /// Viewport size used for the scrolling centre lines and the screen edges on horseback.
        /// </summary>
        public Vector2 VPSize = new Vector2(800, 600);

        /// <summary>
        /// Collided with only while onHorse, so it must be set before riding.
        /// </summary>
        public List<NickTDSWall> walls;

        public bool kickJump = false;

        /// <summary>
        /// While quickDodging is set, an enemy bullet touching the foot box is parried instead of
        /// doing damage; quickDodgeTimer is when the dodge ends.
        /// </summary>
        public bool quickDodging; public double quickDodgeTimer;

        /// <summary>
        /// Copies saved progress into the player and the weapon slots. Saved money goes to the
        /// mastery tree and to previousMoney while Money restarts at 0, so Money counts only what
        /// is earned after loading. With saved weapon data, slot i of controls.Inventory takes the
        /// saved primary and secondary flags, so controls.Inventory must hold at least
        /// WeaponData.Count entries. With null or empty data, only slots 0 and 1 start active and
        /// no slot has its secondary active.
        /// </summary>
        public void LoadStats(SaveData Data, ref Controls controls)
        {
            Masteries.Money = Data.Money;

            // Masteries.Load runs before Inventory.Load, which takes Data by reference together
            // with this player.
            Masteries.Load(Data);
            Inventory.Load(ref Data, this);

            //johnnys things
            HP = Data.Health;
            previousMoney = Data.Money;
            Money = 0;
            Badges = Data.Badges;
            //Set weapons
            if (Data.WeaponData != null && Data.WeaponData.Count > 0)
            {
                for (int i = 0; i < Data.WeaponData.Count; i++)
                {
                    controls.Inventory[i].isActive = Data.WeaponData[i].primaryActive;
                    controls.Inventory[i].isSecondaryActive = Data.WeaponData[i].secondaryActive;
                }
            }
            else
            {
                for (int i = 0; i < controls.Inventory.Count; i++)
                {
                    if (i == 0 || i == 1)
                    {
                        controls.Inventory[i].isActive = true;
                        controls.Inventory[i].isSecondaryActive = false;
                    }
                    else
                    {
                        controls.Inventory[i].isActive = false;
                        controls.Inventory[i].isSecondaryActive = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds every animation from the shared SpriteHolder and sets the starting stats: 10 HP,
        /// 3 alerts, 3 badges at most, 3 energy and speed 2. The punch, kick, jump and crouch
        /// animations pass identical rectangles, so collision boxes keep the same size across those
        /// poses. JohnnySprite starts as the on-foot animation, and Update swaps it when onHorse
        /// changes.
        /// </summary>
        public Player(ref SpriteHolder sprites, ref EventHolder events, ref GraphicsDeviceManager Graphics, Lasso lasso)
        {
            facingrow = 0;
            this.lasso = lasso;
            ID = -1;
            graphics = Graphics;
            Sprites = sprites;
            sprite = sprites.JohnnySprite;
            punchSprite = sprites.JohnnyPunch;
            jumpSprite = sprites.JohnnyJump;
            kickSprite = sprites.JohnnyKick;
            crouchSprite = sprites.JohnnyCrouch;
            georgeSprite = sprites.GeorgeSprite;
            holdgeorgeSprite = sprites.JohnnyGeorge;
            holdgeorgepunchSprite = sprites.JohnnyGeorgePunch;
            HorseSprite = sprites.onHorseSprite;
            Masteries = new MasteryTree(ref sprites);
            Inventory = new Inventory(ref sprites);

            float spriteAnimationRatio = 1;

            JohnnyPunch = new MySprite(sprites.JohnnyPunch, 1, 4, spriteAnimationRatio, new Rectangle(33, 0, 33, 100), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .3);

            JohnnySecondPunch = new MySprite(sprites.JohnnySecondPunch, 1, 4, spriteAnimationRatio, new Rectangle(33, 0, 33, 100), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .3);

            JohnnyJump = new MySprite(sprites.JohnnyJump, 1, 4, spriteAnimationRatio, new Rectangle(33, 0, 33, 100), new Rectangle(33, 70, 33, 30), new Rectangle(0, -7, 100, 100), .30);

            JohnnyKick = new MySprite(sprites.JohnnyKick, 1, 4, spriteAnimationRatio, new Rectangle(33, 0, 33, 100), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .3);

            JohnnyCrouch = new MySprite(sprites.JohnnyCrouch, 1, 4, spriteAnimationRatio, new Rectangle(33, 0, 33, 100), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .3);

            JohnnyGeorge = new MySprite(sprites.JohnnyGeorge, 4, 4, spriteAnimationRatio, new Rectangle(33, 0, 33, 100), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .3);

            JohnnyGeorgePunch = new MySprite(sprites.JohnnyGeorgePunch, 4, 4, spriteAnimationRatio, new Rectangle(33, -20, 33, 120), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .3);

            JohnnyCounter = new MySprite(sprites.JohnnyCounter, 4, 4, spriteAnimationRatio, new Rectangle(-30, -30, 160, 190), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .17);

            JohnnyOffHorse = new MySprite(sprites.JohnnySprite, 4, 4, spriteAnimationRatio, new Rectangle(-30, -30, 160, 190), new Rectangle(33, 70, 33, 30), new Rectangle(0, 2, 100, 100), .17);

            JohnnyHorse = new MySprite(sprites.JohnnySprite, 4, 4, HorseEnemies.resizeratio, new Rectangle(33, 0, 33, 100), new Rectangle(33, -20, 33, 120), new Rectangle(0, 2, 100, 100), .20);

            // JohnnySprite and JohnnyOffHorse are the same object, so later SetDefaultImage and
            // Animate calls on JohnnySprite also change the on-foot animation.
            JohnnySprite = JohnnyOffHorse;
            HorsesSprite = new MySprite(sprites.onHorseSprite, 2, 1, HorseEnemies.resizeratio, new Rectangle(0, 0, 100, 100), new Rectangle(0, 0, 100, 100),
                                        new Rectangle(-72, 27, 100, 100), .20);
            GunSmoke = new MySprite(sprites.GunSmoke);
            BulletPopLarge = new MySprite(sprites.BulletPopLarge);
            JohnnysHat = new MySprite(sprites.JohnnysHat);
            CounterIcon = new MySprite(sprites.AlarmCircle);
            bulletSprite = sprites.bullet;
            Events = events;

            //Johnny things
            HP = 10;
            LastHP = HP;
            HPMax = 10;
            AlertsMax = 3;


            Money = 0;
            Badges = 0;
            BadgesMax = 3;
            previousMoney = Money;

            EnergyMax = 3;
            Energy = EnergyMax;
            SurplusEnergy = 0;
            defaultspeed = 2;
            speed = defaultspeed;

            position = Vector2.Zero;
            oldposition = position;
            JohnnyColor = Color.White;
            JohnnysIcon = new Icon(ref sprites);
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 4;
            animationTimer = 0;
            animationNumber = 0;
            // spriteWidth is still 0 at this point, so spritePos starts at position itself.
            spritePos = new Vector2(position.X - spriteWidth / 3, position.Y);

            // The raw sheet is cut 4 by 4, so one frame is a quarter of the texture each way; for
            // example, a 400×400 sheet gives 100×100 frames. Both values are replaced below by
            // JohnnySprite's own frame size.
            spriteHeight = sprite.Height / spriteSheetScaleY;
            spriteWidth = sprite.Width / spriteSheetScaleX;

            spritesheetreader = new Rectangle(0, 0, spriteWidth, spriteHeight);

            HorsespriteHeight = HorseSprite.Height;
            // The horse sheet holds two frames side by side, so one frame is half the width and
            // the full height.
            HorsespriteWidth = HorseSprite.Width / 2;
            Horsespritesheetreader = new Rectangle(0, 0, HorsespriteWidth, HorsespriteHeight);

            EnergyRecovery = 0;
            Hitbox = JohnnySprite.HitBox(position);
            FootCollision = JohnnySprite.FootBox(position);
            // For example, a 33×30 foot box gives a 53×50 UseBox. Later code moves only X and Y,
            // so the size fixed here lasts for the life of the player.
            UseBox = new Rectangle(FootCollision.X - 10, FootCollision.Y - 10, FootCollision.Width + 20, FootCollision.Height + 20);
            footboxHeight = FootCollision.Height;
            footboxWidth = FootCollision.Width;
            spriteHeight = JohnnySprite.spriteHeight;
            spriteWidth = JohnnySprite.spriteWidth;
            // All eight probes start as copies of the foot box; Update moves only their X and Y,
            // so they always keep the foot box size.
            rightDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            leftDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            upDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            downDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            rightupDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            rightdownDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            leftupDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            leftdownDetection = new Rectangle(FootCollision.X, FootCollision.Y, FootCollision.Width, FootCollision.Height);
            hostageMoveDown = false;
            hostageMoveLeft = false;
            hostageMoveRight = false;
            hostageMoveUp = false;

            kickJump = false;
        }

        /// <summary>
        /// Leaves every reference field null, while Reset, both Update methods and Draw dereference
        /// the sprites, Events and Masteries, so those have to be assigned before an instance built
        /// this way is used.
        /// </summary>
        public Player()
        {

        }

        /// <summary>
        /// Prepares the player for a new level: clears waypoints, refills alerts, HP and energy,
        /// centres the character in the 800×600 view and faces right. position is the sprite's
        /// top-left, so half the frame size is subtracted; a 100×100 frame starts at (350, 250).
        /// Buff start and length are zeroed, so the next combat Update with gameTime above 0
        /// removes any active buff. StopActions runs last and clears the action flags.
        /// </summary>
        public void Reset()
        {
            hasDestination = false;
            if (DestinationList != null)
            {
                DestinationList.Clear();
            }
            Alerts = AlertsMax;
            speed = 2;
            hasGeorge = false;
            // The cast to int keeps the start position on whole pixels, so the probes built from
            // it line up with the integer rectangles.
            position = new Vector2((int)(400 - .5 * spriteWidth),
                                    (int)(300 - .5 * spriteHeight));
            FootCollision = JohnnySprite.FootBox(position);
            center.X = FootCollision.Center.X;
            center.Y = FootCollision.Center.Y;

            Keys = 0;

            // Places the fist just past the right edge of the foot box, matching the right-facing
            // row set below.
            fistPos.X = FootCollision.X + FootCollision.Width;
            fistPos.Y = center.Y - 10;
            HP = HPMax;

            Energy = EnergyMax;

            inBankLevel = false;

            facingrow = 0;
            FacingRight = true;

            CheckCliffs = true;
            CheckEnemies = true;
            // SetDefaultImage is called with facingrow + 1 throughout this class wherever Animate
            // receives facingrow itself.
            JohnnySprite.SetDefaultImage(1, facingrow + 1);
            JohnnysHat.SetDefaultImage(1, facingrow + 1);
            JohnnysHat.RowCode = facingrow;

            Platform = null;
            onPlatform = false;

            quickDodging = false;

            counterinvincible = false;

            buffDuration = 0;
            buffStartTime = 0;

            JohnnysHostage = null;

            StopActions();
        }

        /// <summary>
        /// Carries the results of a finished level into the save data. Mastery money and
        /// previousMoney take the saved money, the badges earned are written into Data, and the
        /// inventory is saved. HP and energy are refilled, and keys are dropped.
        /// </summary>
        public void ResetVictory(SaveData Data)
        {
            Masteries.Money = Data.Money;
            previousMoney = Data.Money;
            HP = HPMax;
            Energy = EnergyMax;
            Data.Badges = Badges;
            Keys = 0;
            Inventory.Save(ref Data);

            StopActions();
        }

        /// <summary>
        /// Ends every ongoing action and mode flag and restores defaultspeed and the white tint;
        /// waypoints, facing, HP and position are left unchanged. Reset and ResetVictory both end
        /// with this call.
        /// </summary>
        public void StopActions()
        {
            speed = defaultspeed;
            isJumping = false;
            JumpTimerSet = false;
            EnergyStop = false;
            isPunching = false;
            isKicking = false;
            isUsing = false;
            isCrouching = false;
            invincible = false;
            hasHostage = false;
            canUse = false;
            canKick = false;
            canCrouch = false;
            hasPlunger = false;
            couldUse = false;
            isDoublePunching = false;
            SpaceInvaderJohnny = false;
            PongJohnny = false;
            onHorse = false;
            isTargetted = false;
            canCounterAttack = false;
            JohnnyColor = Color.White;
            HatColor = JohnnyColor;
        }

        /// <summary>
        /// Per-frame movement pass. Requested directions are combined with bonus speeds, and
        /// opposite directions cancel. The character then moves in speed sub-steps; each one places
        /// probes one step ahead of the foot box, sets the hasCollided flags from objects,
        /// background, enemies or walls, and advances each free direction either on screen or by
        /// scrolling the world. After the loop the totals are applied, speeds return to 1, nearby
        /// enemies may be talked to or taken hostage, and the move requests are cleared.
        /// </summary>
        public virtual void Update(ref MyGameTime GameTime, MovementTrack MovementTrack,
                                ref List<HitObjects> Shootables, ref List<Enemies> Enemies, ref Background theBackground,
                                ref List<Bullet> FiredBullets, ref DialogueQueue Dqueue, ref Controls theControls)
        {
            // Swaps to the horse animation only on the frame onHorse becomes true; the next block
            // swaps back on the frame it becomes false.
            if (onHorse && !wasOnHorse)
            {
                JohnnySprite = JohnnyHorse;
                wasOnHorse = true;
            }

            if (!onHorse && wasOnHorse)
            {
                JohnnySprite = JohnnyOffHorse;
                wasOnHorse = false;
            }

            // This method only adds to ComboCounter and never resets it.
            ComboCounter += Events.ComboCounter;

            Rectangle BackgroundRect = theBackground.BackgroundRect;

            double totalseconds = GameTime.totalSeconds;
            // When the tick time has passed and Energy is below max, the next tick is set 0.05 s
            // ahead (0.007 s with sarsaparilla) and 0.02 is added unless EnergyStop holds it; a
            // held tick is still spent. At most one tick applies per call, so normal recovery
            // gives about 0.4 energy per second, and refilling from 0 to 3 takes roughly 7.5 s.
            if (totalseconds >= EnergyRecovery && Energy < EnergyMax)
            {
                if (hasSarsaparilla)
                {
                    EnergyRecovery = .007 + totalseconds;
                }
                else EnergyRecovery = .05 + totalseconds;
                if (!EnergyStop)
                {
                    Energy += 0.02;
                }
            }
            // While a stop from StopMovement is active, all move requests and any jump are dropped
            // before they are read below. The stop lifts on the first call at or after
            // MoveStopTime, and that call still discards its requests.
            if (MoveStop)
            {
                isJumping = false;
                MoveUp = false;
                MoveDown = false;
                MoveRight = false;
                MoveLeft = false;
                if (totalseconds >= MoveStopTime)
                {
                    MoveStop = false;
                }
            }
            // HorseJump and deductEnergy subtract without a floor, so Energy is raised back to 0
            // here.
            if (Energy < 0)
            {
                Energy = 0;
            }

            movementTrack = MovementTrack.Track;
            // canUse, canKick and canCrouch are rebuilt from scratch below, and couldUse keeps
            // last frame's canUse for the icon in Draw.
            couldUse = canUse;
            canUse = false;
            canKick = false;
            canCrouch = false;
            PosX = 0;
            PosY = 0;
            MtX = 0;
            MtY = 0;
            // oldposition becomes the scratch position that the sub-steps advance and build probes
            // from; position itself changes only after the loop.
            oldposition = position;

            isWalking = false;
            if (MoveUp || MoveDown || MoveLeft || MoveRight)
            {
                isWalking = true;
            }

            //only change mults for speed not for collision
            float OutcomeYPos = 0;

            JohnnyUp = MoveUp;
            JohnnyDown = MoveDown;
            JohnnyLeft = MoveLeft;
            JohnnyRight = MoveRight;

            // A requested direction has its bonus overwritten with OutcomeYPos, which is 0 here.
            // As a result, only bonuses set from outside for directions that are not requested
            // take effect. Such a bonus either adds to the speed of a requested direction or
            // switches an unrequested one on at the bonus speed. Up is checked before down, and
            // only one of the pair gets its bonus.
            if (MoveUp)
            {
                bonusUp = OutcomeYPos;
            }
            if (MoveDown)
            {
                bonusDown = OutcomeYPos;
            }
            if (MoveRight)
            {
                bonusRight = OutcomeYPos;
            }
            if (MoveLeft)
            {
                bonusLeft = OutcomeYPos;
            }
            //add bonuses
            if (bonusUp > 0)
            {
                if (MoveUp)
                {
                    upSpeed += bonusUp;
                }
                else
                {
                    MoveUp = true;
                    upSpeed = bonusUp;
                }
            }
            else if (bonusDown > 0)
            {
                if (MoveDown)
                {
                    downSpeed += bonusDown;
                }
                else
                {
                    MoveDown = true;
                    downSpeed = bonusDown;
                }
            }
            // Same rule on the horizontal axis: right is checked before left, and only one of the
            // two gets its bonus.
            if (bonusRight > 0)
            {
                if (MoveRight)
                {
                    rightSpeed += bonusRight;
                }
                else
                {
                    rightSpeed = bonusRight;
                    MoveRight = true;
                }
            }
            else if (bonusLeft > 0)
            {
                if (MoveLeft)
                {
                    leftSpeed += bonusLeft;
                }
                else
                {
                    leftSpeed = bonusLeft;
                    MoveLeft = true;
                }
            }

            // Opposite requests cancel by speed. With left 1.5 and right 1, only left remains, at
            // 0.5 per sub-step; with equal speeds neither axis direction moves.
            if (MoveLeft && MoveRight)
            {
                if (leftSpeed > rightSpeed)
                {
                    MoveRight = false;
                    leftSpeed -= rightSpeed;
                }
                else if (rightSpeed > leftSpeed)
                {
                    MoveLeft = false;
                    rightSpeed -= leftSpeed;
                }
                else
                {
                    MoveRight = false;
                    MoveLeft = false;
                }
            }
            if (MoveUp && MoveDown)
            {
                if (upSpeed > downSpeed)
                {
                    MoveDown = false;
                    upSpeed -= downSpeed;
                }
                else if (downSpeed > upSpeed)
                {
                    MoveUp = false;
                    downSpeed -= upSpeed;
                }
                else
                {
                    MoveUp = false;
                    MoveDown = false;
                }
            }

            // Bonuses last one frame, so they must be set again before each Update to keep
            // applying.
            bonusUp = 0;
            bonusDown = 0;
            bonusLeft = 0;
            bonusRight = 0;



            // The bound is re-read on every pass, so DestinationUpdate setting speed to 1 during
            // the first pass stops the loop after that single step. Each pass moves by the
            // directional speeds: speed 2 with speeds of 1 gives 2 pixels per frame, and a jump at
            // speed 5 gives 5.
            for (int i = 0; i < speed; i++)
            {
                Hitbox = JohnnySprite.HitBox(oldposition);
                FootCollision = JohnnySprite.FootBox(oldposition);

                UseBox.X = FootCollision.X - 10;
                UseBox.Y = FootCollision.Y - 10;
                // center follows the scratch position through the loop, so the horizontal
                // scrolling checks below see the progress already made this frame.
                center.X = oldposition.X + (footboxWidth / 2);
                center.Y = oldposition.Y + (footboxHeight / 2);

                float detectionRight = rightSpeed;
                float detectionUp = upSpeed;
                float detectionLeft = leftSpeed;
                float detectionDown = downSpeed;

                // Fractional speeds are rounded up so each probe reaches at least as far as the
                // step it guards; for example, 1.5 becomes 2, while 1 stays 1.
                if (detectionRight != (int)detectionRight)
                {
                    detectionRight = (int)detectionRight + 1;
                }
                if (detectionLeft != (int)detectionLeft)
                {
                    detectionLeft = (int)detectionLeft + 1;
                }
                if (detectionUp != (int)detectionUp)
                {
                    detectionUp = (int)detectionUp + 1;
                }
                if (detectionDown != (int)detectionDown)
                {
                    detectionDown = (int)detectionDown + 1;
                }
                // Only the diagonal being walked has its probe moved. The other diagonal probes
                // keep old positions but are tested only under the same direction pairs below.
                // After cancellation, up and down can never both be set.
                if (MoveRight && MoveUp)
                {
                    //x increases to the right
                    rightupDetection.X = (int)(FootCollision.X + detectionRight);
                    //y decreases as it goes up
                    rightupDetection.Y = (int)(FootCollision.Y - detectionUp);
                }
                else if (MoveRight && MoveDown)
                {
                    //x increases to the right
                    rightdownDetection.X = (int)(FootCollision.X + detectionRight);
                    //y increases as it goes down
                    rightdownDetection.Y = (int)(FootCollision.Y + detectionDown);
                }
                if (MoveLeft && MoveUp)
                {
                    //x decreases to the left
                    leftupDetection.X = (int)(FootCollision.X - detectionLeft);
                    //y decreases as it goes up
                    leftupDetection.Y = (int)(FootCollision.Y - detectionUp);
                }
                else if (MoveLeft && MoveDown)
                {
                    //x decreases to the left
                    leftdownDetection.X = (int)(FootCollision.X - detectionLeft);
                    //y increases as it goes down
                    leftdownDetection.Y = (int)(FootCollision.Y + detectionDown);
                }
                //x decreases to the left
                leftDetection.X = (int)(FootCollision.X - detectionLeft);
                // The four straight probes are repositioned on every pass, whether or not their
                // direction is being walked, because enemies and walls also test them to flag
                // touching without blocking.
                leftDetection.Y = FootCollision.Y;
                //x increases to the right
                rightDetection.X = (int)(FootCollision.X + detectionRight);
                rightDetection.Y = FootCollision.Y;
                //y decreases as it goes up
                upDetection.X = FootCollision.X;
                upDetection.Y = (int)(FootCollision.Y - detectionUp);
                //y increases as it goes down
                downDetection.X = FootCollision.X;
                downDetection.Y = (int)(FootCollision.Y + detectionDown);

                // Collision flags are judged afresh on each sub-step; ObjectCollided is cleared
                // only after the loop, so a hit on any step counts for the jump check.
                isColliding = false;
                hasCollidedUp = false;
                hasCollidedDown = false;
                hasCollidedLeft = false;
                hasCollidedRight = false;
                // Runs before the collision tests so scripted walking sets its Move flags and
                // posOnly for this step; the diagonal probes above were placed using the flags
                // from before this call.
                DestinationUpdate(movementTrack);
                // Releases the locked object once use is no longer held; isUsing itself is cleared
                // at the end of this method.
                if (!isUsing)
                {
                    UsedObject = null;
                }
                foreach (HitObjects thisTickObject in Shootables)
                {
                    //if is usable but not stoned
                    if (!thisTickObject.collision && i == 0 && thisTickObject.isUsable)
                    {
                        // Usable objects without collision are tested only on the first sub-step,
                        // so each object is used at most once per frame, and UsedObject restricts
                        // use to the first matching object in list order.
                        if (thisTickObject.objectRect.Intersects(UseBox))
                        {

                            canUse = true;
                            if (isUsing && (UsedObject == null || UsedObject == thisTickObject))
                            {
                                UsedObject = thisTickObject;
                                thisTickObject.UseObject();
                            }
                        }
                    }
                    //used for non pit object collision e.g shootables
                    if (!thisTickObject.CantCollideJohnny && thisTickObject.collision)
                    {
                        // Proximity is reset only for collidable objects and only set again on the
                        // first sub-step, so it reflects the frame's starting spot.
                        thisTickObject.isColliding = false;

                        if (i == 0)
                        {
                            if (thisTickObject.objectRect.Intersects(UseBox))
                            {
                                thisTickObject.isColliding = true;
                                isColliding = true;
                                if (thisTickObject.isUsable)
                                {
                                    canUse = true;
                                    if (isUsing && (UsedObject == null || UsedObject == thisTickObject))
                                    {
                                        UsedObject = thisTickObject;
                                        thisTickObject.UseObject();
                                    }
                                }
                                if (thisTickObject.isKickable)
                                {
                                    canKick = true;
                                }
                                if (thisTickObject.Crouchable)
                                {
                                    canCrouch = true;
                                }
                            }
                            // Cover crouching needs a crouchable object in the use range while the
                            // character is standing still, not direction-locked and not dodging.
                            // isCrouching set here is read and cleared by Draw.
                            if (thisTickObject.isColliding && thisTickObject.Crouchable
                                && !isWalking && !LockDirection && !quickDodging)
                            {
                                thisTickObject.UsedAsCover = true;
                                isCrouching = true;
                            }
                            else
                            {
                                thisTickObject.UsedAsCover = false;
                            }
                        }
                        // An object blocks a direction only when that direction is being walked
                        // and its probe overlaps; every block also sets ObjectCollided.
                        if (MoveUp)
                        {
                            if (thisTickObject.objectRect.Intersects(upDetection))
                            {
                                hasCollidedUp = true;
                                ObjectCollided = true;
                            }
                        }
                        if (MoveDown && thisTickObject.objectRect.Intersects(downDetection))
                        {
                            hasCollidedDown = true;
                            ObjectCollided = true;
                        }
                        if (MoveLeft && thisTickObject.objectRect.Intersects(leftDetection))
                        {
                            hasCollidedLeft = true;
                            ObjectCollided = true;
                        }
                        if (MoveRight && thisTickObject.objectRect.Intersects(rightDetection))
                        {
                            hasCollidedRight = true;
                            ObjectCollided = true;
                        }
                        //corner not detecting: Moving up and right
                        //Resolved: Detection for moving up and right did not include detectionright
                        if (MoveRight && MoveUp && !hasCollidedUp && !hasCollidedRight)
                        {
                            // A diagonal hit counts only when neither straight probe already
                            // blocked, and it blocks only the vertical axis. Pushing right and up
                            // into a corner therefore stops upward motion while the character
                            // still slides right.
                            if (thisTickObject.objectRect.Intersects(rightupDetection))
                            {
                                hasCollidedUp = true;
                                ObjectCollided = true;
                            }
                        }
                        if (MoveRight && MoveDown && !hasCollidedDown && !hasCollidedRight)
                        {
                            if (thisTickObject.objectRect.Intersects(rightdownDetection))
                            {
                                hasCollidedDown = true;
                                ObjectCollided = true;
                            }
                        }
                        if (MoveLeft && MoveUp && !hasCollidedUp && !hasCollidedLeft)
                        {
                            if (thisTickObject.objectRect.Intersects(leftupDetection))
                            {
                                hasCollidedUp = true;
                                ObjectCollided = true;
                            }
                        }
                        if (MoveLeft && MoveDown && !hasCollidedDown && !hasCollidedLeft)
                        {
                            if (thisTickObject.objectRect.Intersects(leftdownDetection))
                            {
                                hasCollidedDown = true;
                                ObjectCollided = true;
                            }
                        }
                    }
                }

                // The background blocks only on foot; on horseback the walls list below takes its
                // place.
                if (!onHorse)
                {
                    //Collision detection for walls
                    if (!(hasCollidedUp) && MoveUp
                    && theBackground.IntersectsBG(upDetection, movementTrack, CheckCliffs))
                    {
                        hasCollidedUp = true;
                        ObjectCollided = true;
                    }
                    if (!(hasCollidedDown) && MoveDown
                        && theBackground.IntersectsBG(downDetection, movementTrack, CheckCliffs))
                    {
                        hasCollidedDown = true;
                        ObjectCollided = true;
                    }
                    if (!(hasCollidedLeft) && MoveLeft && theBackground.IntersectsBG(leftDetection, movementTrack, CheckCliffs))
                    {
                        hasCollidedLeft = true;
                        ObjectCollided = true;
                    }
                    if (!(hasCollidedRight) && MoveRight
                        && theBackground.IntersectsBG(rightDetection, movementTrack, CheckCliffs))
                    {
                        hasCollidedRight = true;
                        ObjectCollided = true;
                    }
                    // Diagonal background hits follow the same rule as objects: they are tested
                    // only when neither straight direction is blocked, and they stop vertical
                    // motion only.
                    if (!(hasCollidedRight) && !(hasCollidedUp) && MoveRight && MoveUp)
                    {
                        if (theBackground.IntersectsBG(rightupDetection, movementTrack, CheckCliffs))
                        {
                            hasCollidedUp = true;
                            ObjectCollided = true;
                        }
                    }
                    if (!(hasCollidedRight) && !(hasCollidedDown) && MoveRight && MoveDown)
                    {
                        if (theBackground.IntersectsBG(rightdownDetection, movementTrack, CheckCliffs))
                        {
                            hasCollidedDown = true;
                            ObjectCollided = true;
                        }
                    }
                    if (!(hasCollidedLeft) && !(hasCollidedUp) && MoveLeft && MoveUp)
                    {
                        if (theBackground.IntersectsBG(leftupDetection, movementTrack, CheckCliffs))
                        {
                            hasCollidedUp = true;
                            ObjectCollided = true;
                        }
                    }
                    if (!(hasCollidedLeft) && !(hasCollidedDown) && MoveLeft && MoveDown)
                    {
                        if (theBackground.IntersectsBG(leftdownDetection, movementTrack, CheckCliffs))
                        {
                            hasCollidedDown = true;
                            ObjectCollided = true;
                        }
                    }
                }

                // Skipping this block also skips the touch flags, so with CheckEnemies off no
                // enemy counts as touching for the jump stun or for interaction.
                if (CheckEnemies)
                {
                    foreach (Enemies E in Enemies)
                    {
                        Enemies thisEnemy = E;
                        // These enemies never block but are still flagged as touching when their
                        // collision rectangle overlaps the foot box.
                        if (thisEnemy.CantCollideEver)
                        {
                            if (thisEnemy.CollisionRect.Intersects(FootCollision))
                            {
                                E.wasCollidingJohnny = true;
                            }
                        }

                        // Overlapping a probe flags the enemy as touching even if that direction
                        // is not being walked. Upward contact blocks even on a horse, while the
                        // other directions block only on foot. With kickJump set, every blocking
                        // contact calls KickJump. ObjectCollided is never set here, so enemy
                        // contact alone does not end a jump through the check after the loop.
                        if (!thisEnemy.CantCollide && !thisEnemy.CantCollideJohnny)
                        {
                            if (MoveUp && thisEnemy.CollisionRect.Intersects(upDetection))
                            {
                                E.wasCollidingJohnny = true;
                                hasCollidedUp = true;
                                if (kickJump)
                                    KickJump(GameTime.totalSeconds, thisEnemy);
                            }
                            else if (thisEnemy.CollisionRect.Intersects(upDetection))
                            {
                                E.wasCollidingJohnny = true;
                            }
                            if (MoveDown && thisEnemy.CollisionRect.Intersects(downDetection))
                            {
                                E.wasCollidingJohnny = true;
                                if(!onHorse)
                                    hasCollidedDown = true;
                                if (kickJump)
                                    KickJump(GameTime.totalSeconds, thisEnemy);
                            }
                            else if (thisEnemy.CollisionRect.Intersects(downDetection))
                            {
                                E.wasCollidingJohnny = true;
                            }
                            if (MoveLeft && thisEnemy.CollisionRect.Intersects(leftDetection))
                            {
                                E.wasCollidingJohnny = true;
                                if (!onHorse)
                                    hasCollidedLeft = true;
                                if (kickJump)
                                    KickJump(GameTime.totalSeconds, thisEnemy);
                            }
                            else if (thisEnemy.CollisionRect.Intersects(leftDetection))
                            {
                                E.wasCollidingJohnny = true;
                            }
                            if (MoveRight && thisEnemy.CollisionRect.Intersects(rightDetection))
                            {
                                E.wasCollidingJohnny = true;
                                if (!onHorse)
                                    hasCollidedRight = true;
                                if (kickJump)
                                    KickJump(GameTime.totalSeconds, thisEnemy);
                            }
                            else if (thisEnemy.CollisionRect.Intersects(rightDetection))
                            {
                                E.wasCollidingJohnny = true;
                            }
                            // Right-up and right-down are exclusive (else if), and a diagonal
                            // contact counts only when neither of its straight directions already
                            // blocked.
                            if (MoveRight && MoveUp
                                && thisEnemy.CollisionRect.Intersects(rightupDetection))
                            {
                                if (!(hasCollidedUp) && !(hasCollidedRight))
                                {
                                    E.wasCollidingJohnny = true;
                                    if (!onHorse)
                                        hasCollidedUp = true;
                                    if (kickJump)
                                        KickJump(GameTime.totalSeconds, thisEnemy);
                                }
                            }
                            else if (MoveRight && MoveDown
                                && thisEnemy.CollisionRect.Intersects(rightdownDetection))
                            {
                                if (!(hasCollidedDown) && !(hasCollidedRight))
                                {
                                    E.wasCollidingJohnny = true;
                                    if (!onHorse)
                                        hasCollidedDown = true;
                                    if (kickJump)
                                        KickJump(GameTime.totalSeconds, thisEnemy);
                                }
                            }
                            if (MoveLeft && MoveUp && thisEnemy.CollisionRect.Intersects(leftupDetection))
                            {
                                if (!hasCollidedUp && !(hasCollidedLeft))
                                {
                                    E.wasCollidingJohnny = true;
                                    if (!onHorse)
                                        hasCollidedUp = true;
                                    if (kickJump)
                                        KickJump(GameTime.totalSeconds, thisEnemy);
                                }
                            }
                            else if (MoveLeft && MoveDown && thisEnemy.CollisionRect.Intersects(leftdownDetection))
                            {
                                if (!hasCollidedDown && !(hasCollidedLeft))
                                {
                                    E.wasCollidingJohnny = true;
                                    if (!onHorse)
                                        hasCollidedDown = true;
                                    if (kickJump)
                                        KickJump(GameTime.totalSeconds, thisEnemy);
                                }
                            }
                        }
                        //Silver Spurs mastery - Jump on Axemen.
                        if (E.wasCollidingJohnny && Masteries.SilverSpurs.Mastered && isJumping)
                        {
                            // wasCollidingJohnny is not cleared in this method, so a flag left
                            // from an earlier frame also triggers this. It stuns for 1.5 s, ends
                            // the jump and signals the kick; because isJumping becomes false, only
                            // the first such enemy on a sub-step is stunned.
                            E.StunEnemy(GameTime.totalSeconds, 1.5);
                            isJumping = false;
                            Events.EnemyisKicked.Trigger(Vector2.Zero, EnemyType.AxeMan);
                        }
                    }
                }

                // On horseback, walls block in every direction, using the same
                // straight-then-diagonal rules as enemies, and mark themselves as touching.
                if (onHorse)
                {
                    foreach (NickTDSWall W in walls)
                    {
                        if (MoveUp && W.CollisionRect.Intersects(upDetection))
                        {
                            W.wasCollidingJohnny = true;
                            hasCollidedUp = true;
                        }
                        else if (W.CollisionRect.Intersects(upDetection))
                        {
                            W.wasCollidingJohnny = true;
                        }
                        if (MoveDown && W.CollisionRect.Intersects(downDetection))
                        {
                            W.wasCollidingJohnny = true;
                            hasCollidedDown = true;
                        }
                        else if (W.CollisionRect.Intersects(downDetection))
                        {
                            W.wasCollidingJohnny = true;
                        }
                        if (MoveLeft && W.CollisionRect.Intersects(leftDetection))
                        {
                            W.wasCollidingJohnny = true;
                            hasCollidedLeft = true;
                        }
                        else if (W.CollisionRect.Intersects(leftDetection))
                        {
                            W.wasCollidingJohnny = true;
                        }
                        if (MoveRight && W.CollisionRect.Intersects(rightDetection))
                        {
                            W.wasCollidingJohnny = true;
                            hasCollidedRight = true;
                        }
                        else if (W.CollisionRect.Intersects(rightDetection))
                        {
                            W.wasCollidingJohnny = true;
                        }
                        if (MoveRight && MoveUp
                            && W.CollisionRect.Intersects(rightupDetection))
                        {
                            if (!(hasCollidedUp) && !(hasCollidedRight))
                            {
                                W.wasCollidingJohnny = true;
                                hasCollidedUp = true;
                            }
                        }
                        else if (MoveRight && MoveDown
                            && W.CollisionRect.Intersects(rightdownDetection))
                        {
                            if (!(hasCollidedDown) && !(hasCollidedRight))
                            {
                                W.wasCollidingJohnny = true;
                                hasCollidedDown = true;
                            }
                        }
                        if (MoveLeft && MoveUp
                            && W.CollisionRect.Intersects(leftupDetection))
                        {
                            if (!(hasCollidedUp) && !(hasCollidedLeft))
                            {
                                W.wasCollidingJohnny = true;
                                hasCollidedUp = true;
                            }
                        }
                        else if (MoveLeft && MoveDown
                            && W.CollisionRect.Intersects(leftdownDetection))
                        {
                            if (!(hasCollidedDown) && !(hasCollidedLeft))
                            {
                                W.wasCollidingJohnny = true;
                                hasCollidedDown = true;
                            }
                        }
                    }
                }

                //After creating collision rectangles and checking for intersections
                //Move in one increment per iteration
                if (MoveUp && !(hasCollidedUp))
                {
                    // oldposition always advances so the next sub-step probes from the new spot.
                    // On foot, the character moves on screen while the background top is at or
                    // below the view's top edge or the character's start position is below the
                    // vertical centre line; otherwise the world scrolls instead. On a horse the
                    // world never scrolls, and upward motion stops once the start-of-frame
                    // position reaches the top.
                    oldposition.Y -= upSpeed;
                    //what is happening here is
                    //if the background position is less than zero
                    //we push up johnny and the background together until
                    //Johnny is at centerline
                    if (!onHorse)
                    {
                        if (BackgroundRect.Y >= 0 || position.Y > VPSize.Y / 2 - (.5 * footboxHeight))
                        {
                            PosY -= upSpeed;
                        }
                        else
                        {
                            MtY += upSpeed;
                        }
                    }
                    else
                    {
                        if (position.Y > 0)
                        {
                            PosY -= upSpeed;
                        }
                    }
                }
                if (MoveDown && !(hasCollidedDown))
                {
                    // Mirror of the upward case. On foot, the character moves on screen while the
                    // background bottom is at or above the 600-pixel view bottom or the character
                    // is above the centre line, and otherwise MtY goes negative to scroll the
                    // world up. On a horse, motion stops at the view height minus the foot box
                    // height.
                    oldposition.Y += downSpeed;
                    //if the background position in y+ the height of the background is
                    //less than the height of the background
                    //we push don johnny and the background together until
                    //Johnny is at centerline
                    if (!onHorse)
                    {
                        if (BackgroundRect.Bottom <= VPSize.Y || position.Y < VPSize.Y / 2 - (.5 * footboxHeight))
                        {
                            PosY += downSpeed;
                        }
                        else
                        {
                            MtY -= downSpeed;
                        }

                    }
                    else
                    {
                        if (position.Y < VPSize.Y - footboxHeight)
                        {
                            PosY += downSpeed;
                        }
                    }
                }
                if (MoveLeft && !(hasCollidedLeft))
                {
                    // On foot, the character moves on screen while the background's left edge plus
                    // XMod is at or right of 0 or the center is right of the 400-pixel midline.
                    // Otherwise MtX grows and the world moves right. On a horse, motion stops at
                    // the left edge.
                    oldposition.X -= leftSpeed;
                    //if the background position in x is larger than equal to zero
                    //or the center of johnny is larger than half the width of the viewport
                    //we only move johnny left
                    if (!onHorse)
                    {
                        if (BackgroundRect.X + theBackground.XMod >= 0 || center.X > (VPSize.X / 2))
                        {
                            PosX -= leftSpeed;
                        }
                        //Else we move the world right and johnny stays put
                        else
                        {
                            MtX += leftSpeed;
                        }
                    }
                    else
                    {
                        if (position.X > 0)
                        {
                            PosX -= leftSpeed;
                        }
                    }
                }
                if (MoveRight && !(hasCollidedRight))
                {
                    // On foot, the character moves on screen while the background's right edge is
                    // at or left of the view's right edge or the center is left of the midline.
                    // Otherwise the world scrolls left by making MtX negative. On a horse, motion
                    // stops one foot box width from the right edge.
                    oldposition.X += rightSpeed;
                    //if the x position of the background plus the width of the background
                    //is larger than the width of the viewport or the x position of the
                    //player is smaller than half the view port
                    //we move the player and not the background
                    if (!onHorse)
                    {
                        if (BackgroundRect.Right <= VPSize.X || center.X < (VPSize.X / 2))
                        {
                            PosX += rightSpeed;
                        }
                        else
                        {
                            MtX -= rightSpeed;
                        }
                    }
                    else
                    {
                        if (position.X < (VPSize.X - footboxWidth))
                        {
                            PosX += rightSpeed;
                        }
                    }
                }
            }

            // A jump ends only when an object or the background blocked in the direction being
            // faced; enemy and wall blocks never set ObjectCollided. JumpOverride spares one such
            // collision and is then consumed.
            if (hasCollidedUp || hasCollidedDown || hasCollidedLeft || hasCollidedRight)
            {
                if (ObjectCollided && !JumpOverride)
                {
                    if (isJumping && ((hasCollidedUp && FacingUp)
                    || (hasCollidedDown && FacingDown)
                    || (hasCollidedLeft && FacingLeft)
                    || (hasCollidedRight && FacingRight)))
                    {
                        isJumping = false;
                    }
                }
                JumpOverride = false;
            }
            // Cleared once per frame, after the jump check has read it.
            ObjectCollided = false;
            //collision controls the movement of the world versus the player.
            //if the moving world thing is going on cancel the collision
            //code, in this case there is no collision in the viewport so the
            //if statements are needed to control arguments
            if (posOnly)
            {
                // Subtracting the scroll turns it back into on-screen motion; walking left 2
                // pixels while the world would scroll gives MtX = 2, and position.X falls by 2.
                // Each flag lasts one frame and is cleared here.
                position.X -= MtX;
                position.Y -= MtY;
                posOnly = false;
            }
            else
            {
                if (XposOnly)
                {
                    position.X -= MtX;
                    XposOnly = false;
                }
                else
                {
                    // World scroll is handed to the movement track only for axes not forced onto
                    // the position.
                    MovementTrack.ChangeX(MtX);
                }
                if (YposOnly)
                {
                    position.Y -= MtY;
                    YposOnly = false;
                }
                else
                {
                    MovementTrack.ChangeY(MtY);
                }
            }
            // The character's own motion is applied once, after all sub-steps, and every box is
            // rebuilt from the final position so the interaction checks below use it.
            position.X += PosX;
            position.Y += PosY;
            FootCollision = JohnnySprite.FootBox(position);
            Hitbox = JohnnySprite.HitBox(position);
            UseBox.X = FootCollision.X - 10;
            UseBox.Y = FootCollision.Y - 10;
            center.X = FootCollision.Center.X;
            center.Y = FootCollision.Center.Y;
            // Directional speeds return to 1, so any bonus or cancellation lasts a single frame.
            upSpeed = 1;
            downSpeed = 1;
            rightSpeed = 1;
            leftSpeed = 1;

            // Runs once per frame after movement, using the final UseBox and the touch flags from
            // the sub-steps. Talkable enemies with dialogues that cannot be taken hostage only get
            // Used set; enemies that can be taken hostage can be captured.
            foreach (Enemies E in Enemies)
            {
                Enemies thisEnemy = E;
                if (thisEnemy.NotHostageable && thisEnemy.isUsable)
                {
                    if (thisEnemy.hasDialogues && (thisEnemy.CollisionRect.Intersects(UseBox) ||
                        E.wasCollidingJohnny))
                    {
                        canUse = true;
                        if (isUsing)
                        {
                            thisEnemy.Used = true;
                        }
                    }
                }
                // A hostage can be taken only from a living, unalerted, non-falling enemy without
                // dynamite, and only while the character carries neither the GeorgePrickleson
                // object nor another hostage.
                if (!thisEnemy.NotHostageable && !thisEnemy.dynamited && !thisEnemy.alerted && !hasGeorge
                    && !hasHostage && thisEnemy.HP > 0 && !thisEnemy.falling)
                {
                    if (thisEnemy.CollisionRect.Intersects(UseBox) || E.wasCollidingJohnny)
                    {
                        canUse = true;
                        if (thisEnemy.isUsable && isUsing)
                        {
                            thisEnemy.Used = true;
                        }
                        //temporary code for hostages doing stuff

                        else if (isUsing)
                        {
                            // A use that does not just talk to the enemy acts through the current
                            // weapon: dynamite is planted, and every other weapon takes a hostage.
                            switch (currentWeapon.thisWeapon)
                            {
                                case (Weapons.WeaponTypes.dynamite):
                                    if (!thisEnemy.dynamited)
                                    {
                                        // Ammo is spent, and the plunger state is entered, only
                                        // when PutDynamiteDownHisPants reports success.
                                        if (currentWeapon.DynaThrow.PutDynamiteDownHisPants(thisEnemy, ref Shootables, ref Events, ref Enemies))
                                        {
                                            currentWeapon.Ammo--;
                                            hasHostage = true;
                                            hasPlunger = true;
                                        }
                                    }
                                    break;
                                default:
                                    Events.TakesHostage.Trigger(center, EnemyType.LongRange);
                                    // Special hostages with their own dialogues are not carried. A
                                    // Civilian is built from the enemy's sheet and MaxHP, placed
                                    // at the enemy's position minus movementTrack, and given those
                                    // dialogues, while hasHostage stays false. With SelfDestruct,
                                    // an EnemyCommands entry for the civilian is appended to the
                                    // dialogues before they are attached.
                                    if (thisEnemy.HostageSpecial && !thisEnemy.hasHostage && thisEnemy.HostageDialogues != null)
                                    {
                                        JohnnysHostage = thisEnemy;
                                        Civilian tempCiv;
                                        Enemies.Add(tempCiv = new Civilian(thisEnemy.SpriteSheet, ref Sprites, thisEnemy.MaxHP,
                                                                    thisEnemy.position - movementTrack, movementTrack,
                                                                    ref Events, ref Enemies));
                                        if (thisEnemy.SelfDestruct)
                                        {
                                            thisEnemy.HostageDialogues.Add(new EnemyCommands(tempCiv, Enemies));
                                        }
                                        tempCiv.makeUsable(thisEnemy.HostageDialogues, ref Dqueue);
                                        tempCiv.SpriteSheet.SetDefaultImage(1, 6);
                                    }
                                    else
                                    {
                                        // A Hostage built from the enemy is appended to Enemies,
                                        // using its sprite sheet when it has one and its plain
                                        // sprite otherwise, so Enemies[Count - 1] is that new
                                        // entry. It is marked as the player's hostage and receives
                                        // the enemy's item, and the original's HP is set to 0
                                        // before removal.
                                        hasHostage = true;
                                        if (thisEnemy.SpriteSheet != null)
                                        {
                                            Enemies.Add(new Hostage(thisEnemy, thisEnemy.ThisEnemy, thisEnemy.SpriteSheet.SpriteSheet, ref Sprites,
                                                            thisEnemy.HP, thisEnemy.MaxHP, thisEnemy.position,
                                                            movementTrack, ref Events, ref Enemies, this, lasso, thisEnemy.SpriteSheet));
                                        }
                                        else
                                        {
                                            Enemies.Add(new Hostage(thisEnemy, thisEnemy.ThisEnemy, thisEnemy.sprite, ref Sprites,
                                                            thisEnemy.HP, thisEnemy.MaxHP, thisEnemy.position,
                                                            movementTrack, ref Events, ref Enemies, this, lasso, thisEnemy.SpriteSheet));
                                        }
                                        Enemies[Enemies.Count - 1].isJohnnysHostage = true;
                                        JohnnysHostage = Enemies[Enemies.Count - 1];
                                        if (thisEnemy.hasItem)
                                        {
                                            Enemies[Enemies.Count - 1].AddItem(thisEnemy.theItem);
                                        }

                                        thisEnemy.HP = 0;
                                        // When the captured enemy was itself holding a civilian,
                                        // that civilian becomes usable with the enemy's hostage
                                        // dialogues.
                                        if (thisEnemy.hasHostage)
                                        {
                                            thisEnemy.HostageCiv.makeUsable(thisEnemy.HostageDialogues, ref Dqueue);
                                        }
                                    }
                                    // Both branches remove the original enemy, so the list now
                                    // differs from when the foreach started.
                                    Enemies.Remove(thisEnemy);
                                    break;
                            }
                        }
                        // Leaves the loop after the first eligible enemy in reach, whether or not
                        // anything was used. This also stops the foreach before it resumes over a
                        // list that gained or lost entries above, which would make its enumerator
                        // throw.
                        break;
                    }
                }
            }
            // Use is a one-frame request; it must be set again for the next Update to act on it.
            isUsing = false;

            //reset movement
            MoveUp = false;
            MoveDown = false;
            MoveRight = false;
            MoveLeft = false;

            // Refreshes the fist and gun positions from the final foot box for this frame.
            SetFistBox();

        }

        /// <summary>
        /// Chooses fist and gun-effect positions from the facing: tempdirection when on foot,
        /// facingrow while jumping. Codes 0, 1, 3 and 2 mean right, left, up and down, and map to
        /// direction 1, 3, 0 and 2. Any other code leaves all three values unchanged.
        /// </summary>
        public void SetFistBox()
        {
            if ((tempdirection == 0 && !isJumping) || (isJumping && facingrow == 0))
            {
                GunPos.X = FootCollision.Center.X - 6;
                GunPos.Y = FootCollision.Y - GunSmoke.Height;
                fistPos.X = FootCollision.X + FootCollision.Width;
                fistPos.Y = center.Y - 10;
                direction = 1;
            }
            else if ((tempdirection == 1 && !isJumping) || (isJumping && facingrow == 1))
            {
                GunPos.X = FootCollision.Center.X - GunSmoke.Width + 6;
                GunPos.Y = FootCollision.Y - GunSmoke.Height;
                fistPos.X = FootCollision.X - 11;
                fistPos.Y = center.Y - 10;
                direction = 3;
            }
            else if ((tempdirection == 3 && !isJumping) || (isJumping && facingrow == 3))
            {
                // Facing up has no gun effect position, so GunPos is moved off-screen to (-100,
                // -100).
                GunPos.X = -100;
                GunPos.Y = -100;
                fistPos.X = center.X;
                fistPos.Y = center.Y - 20;
                direction = 0;
            }
            else if ((tempdirection == 2 && !isJumping) || (isJumping && facingrow == 2))
            {
                GunPos.X = FootCollision.Center.X - GunSmoke.Width;
                GunPos.Y = FootCollision.Y - GunSmoke.Height + 10;
                fistPos.X = center.X;
                fistPos.Y = center.Y + 20;
                direction = 2;
            }
        }

        /// <summary>
        /// Combat pass: times punches and combos, runs invincibility and the dodge timer, resolves
        /// enemy bullets touching the foot box, and expires buffs. It reads isPunching, set
        /// elsewhere, and clears it when the punch time runs out.
        /// </summary>
        public void Update(ref List<Bullet> FiredBullets, ref List<Enemies> theEnemies,
                            ref List<HitObjects> theObjects, ref Background theBG, double gameTime)
        {
            // Arms a new punch only when the previous one's timer has ended: the punch lasts 0.4 s
            // and energy recovery is held meanwhile.
            if (isPunching && !PunchTimerSet)
            {
                PunchTime = gameTime + 0.4;
                PunchTimerSet = true;
                ComboPunchTime = gameTime + 0.8;
                EnergyStop = true;
                // Punches at 0, 0.5 and 1.0 s stay inside each 0.8 s combo window, so the third
                // one sets QuickDraw; a gap longer than 0.8 s returns the counter to 0 first.
                PunchCounter++;
                if (PunchCounter == 3)
                {
                    Events.QuickDraw = true;
                }
                // The first punch opens a 0.8 s second-punch window and the next punch closes it,
                // so the flag alternates between punches.
                if (!DoublePunchTimerSet)
                {
                    DoublePunchTimerSet = true;
                    DoublePunchTime = gameTime + 0.8;
                }
                else
                {
                    DoublePunchTimerSet = false;
                }
            }

            // Ending the punch also ends any kick or double punch and releases energy recovery.
            if (PunchTimerSet && gameTime >= PunchTime)
            {
                PunchTimerSet = false;
                isPunching = false;
                isDoublePunching = false;
                isKicking = false;
                EnergyStop = false;
            }

            if (DoublePunchTimerSet && gameTime > DoublePunchTime)
            {
                DoublePunchTimerSet = false;

            }

            // ComboPunchTime was just moved ahead on a new punch, so this resets the counter only
            // after a pause.
            if (gameTime > ComboPunchTime)
            {
                PunchCounter = 0;
            }

            Invincibility(gameTime);
            if (quickDodging && gameTime > quickDodgeTimer)
            {
                quickDodging = false;
            }
            // The counter shot is added after the loop because adding to FiredBullets inside the
            // foreach would make its enumerator throw.
            Bullet counterAttackBullet = null;
            foreach (Bullet B in FiredBullets)
            {
                //If Bullet is from enemy type or is primary of long range type or enemy
                if (!B.selfCheck && B.alive && !B.Good)
                {
                    // Only live enemy bullets count, and they hit the foot box rather than Hitbox.
                    if (B.bulletRect.Intersects(FootCollision))
                    {
                        //parry
                        if (quickDodging)
                        {
                            // A parried tomahawk flies back as a friendly projectile, faster by
                            // (speed + 1) / speed; at speed 2 the velocity is multiplied by 1.5.
                            if (B.Type == BulletType.Tomawhawk)
                            {
                                B.alive = true;
                                Events.MetalHit = true;
                                B.velocity = -B.velocity;
                                Events.MetalHit = true;
                                B.Good = true;
                                B.velocity /= speed;
                                B.velocity *= speed + 1;
                                B.Reset(2);
                                CounterInvincibilityStart(.5, gameTime, 0);
                            }
                            else if (B.Type == BulletType.Dynamite)
                            {
                                // A parried dynamite stays alive and is marked reflected and
                                // friendly, with its velocity unchanged here.
                                B.reflected = true;
                                B.alive = true;
                                Events.MetalHit = true;
                                B.Good = true;
                                CounterInvincibilityStart(.5, gameTime, 0);
                            }
                            else
                            {
                                Events.MetalHit = true;
                                Events.JohnnyShootsRevolver.Trigger(Vector2.Zero, EnemyType.KickNickle);
                                // Any other parried bullet is removed and replaced by a friendly
                                // shot at speed 7 from the character's centre toward the bullet's
                                // starting point shifted by movementTrack.
                                counterAttackBullet = new Bullet(bulletSprite, center, B.origStartPos + movementTrack, true, 1, movementTrack, gameTime);
                                counterAttackBullet.ChangeSpeed(7);
                                B.RemoveThis = true;
                                CounterInvincibilityStart(.5, gameTime, 1);
                            }
                            // One parry per dodge: the dodge ends here, and the counter
                            // invincibility just started lets later bullets in this same loop pass
                            // without effect.
                            quickDodging = false;

                        }
                        else if (B.Type == BulletType.Dynamite)
                        {
                            // Unparried dynamite is ended through killBullet with the time, even
                            // while invincible, and deals no damage here.
                            B.killBullet(gameTime);
                        }
                        else if (!invincible)
                        {
                            // Damage and a one-second invincibility apply only while not already
                            // invincible; while invincible, bullets pass through untouched and
                            // stay alive.
                            HP -= B.Damage;
                            Events.JohnnyisShot = true;
                            InvincibilityStart(1, gameTime);
                            B.killBullet();
                        }
                    }
                }
            }
            if (counterAttackBullet != null)
            {
                FiredBullets.Add(counterAttackBullet);
            }
            // Buffs last until gameTime passes buffStartTime + buffDuration; both buffs then end
            // together.
            if (gameTime > buffStartTime + buffDuration)
            {
                hasDoubleGun = false;
                hasSarsaparilla = false;
            }
            // Records HP as it stands after this frame's hits.
            LastHP = HP;
        }

        public void HorseLevelUpdate(ref MyGameTime GameTime, MovementTrack MovementTrack,
                                ref List<HitObjects> Shootables, ref List<Enemies> Enemies, ref Background theNewPosition)
        {
        }

        /// <summary>
        /// Signals the hit, makes the character invincible for the given length and tints body and
        /// hat silver; Invincibility then flickers the alpha until invincibleTimeUp.
        /// </summary>
        public void InvincibilityStart(double duration, double gametime)
        {
            Events.JohnnyGetsHit.Trigger(Vector2.Zero, EnemyType.SuperDancinDick);
            invincibleTimeUp = gametime + duration;
            invincible = true;
            JohnnyColor = Color.Silver;
            HatColor = Color.Silver;
            JohnnysHat.Animate(facingrow, false);
        }
        //countertype == 0 Tomawhawk counterattack, == 1 counterattack enemybullet
        public void CounterInvincibilityStart(double duration, double gametime, int CounterType)
        {
            // Set first so Invincibility skips the flicker for a counter. A bullet counter also
            // starts BulletPopLarge and, unless facing up, switches to row 0 with tempdirection 2.
            // SetFistBox then moves GunPos to where the pop is drawn.
            counterinvincible = true;
            if (CounterType == 0)
            {
                if (!(facingrow == 3))
                {
                    JohnnyCounter.SetDefaultImage(2, 2);
                    JohnnysHat.SetDefaultImage(1, 3);
                }
                else
                {
                    JohnnyCounter.SetDefaultImage(2, 2);
                    JohnnysHat.SetDefaultImage(1, 2);
                }
            }
            else
            {
                BulletPopLarge.Animate(0, false);
                if (!(facingrow == 3))
                {
                    facingrow = 0;
                    tempdirection = 2;
                    JohnnyCounter.SetDefaultImage(1, 2);
                    JohnnysHat.SetDefaultImage(1, 3);
                }
                else
                {
                    JohnnyCounter.SetDefaultImage(1, 2);
                    JohnnysHat.SetDefaultImage(1, 2);
                }
                SetFistBox();
            }
            invincibleTimeUp = gametime + duration;
            invincible = true;
        }

        /// <summary>
        /// The flicker alternates alpha every flickerTime (0.1 s): the silver tint starts at 255
        /// and drops to 50, then goes to 160, then back to 50, with the hat using 160 and 230.
        /// Counter invincibility skips the flicker. When time is up, both tints return to opaque
        /// white.
        /// </summary>
        public void Invincibility(double gametime)
        {
            if (invincible)
            {
                if (!counterinvincible)
                {
                    if (gametime > flickerTimeUp)
                    {
                        flickerTimeUp = gametime + flickerTime;
                        if (JohnnyColor.A == 255 || JohnnyColor.A == 160)
                        {
                            JohnnyColor.A = 50;
                            HatColor.A = 160;
                        }
                        else
                        {
                            JohnnyColor.A = 160;
                            HatColor.A = 230;
                        }
                    }
                }
                if (gametime >= invincibleTimeUp)
                {
                    invincible = false;
                    counterinvincible = false;
                    JohnnyColor = Color.White;
                    JohnnyColor.A = 255;
                    HatColor = Color.White;
                    HatColor.A = 255;
                }

            }

        }

        /// <summary>
        /// The caller's list itself is kept, not a copy, so DestinationUpdate removes reached
        /// waypoints from that same list. An empty list throws at index 0. OMT offsets only this
        /// first Destination; later updates use the current movementTrack.
        /// </summary>
        public void AddDestinations(List<Vector2> Destinations, Vector2 OMT)
        {
            DestinationList = new List<Vector2>();
            DestinationList = Destinations;
            Destination = DestinationList[0] + OMT;
            hasDestination = true;
        }

        /// <summary>
        /// Called on every movement sub-step. While waypoints remain and are not paused, speed
        /// drops to 1 and posOnly is set, so the walk moves the character rather than the world. A
        /// waypoint counts as reached once the foot box contains it. After the last one, speed
        /// returns to 2.
        /// </summary>
        public void DestinationUpdate(Vector2 movementTrack)
        {
            if (hasDestination && !pauseDestination)
            {
                speed = 1;
                posOnly = true;
                Destination = DestinationList[0] + movementTrack;
                Move(Destination);

                if (FootCollision.Contains((int)Destination.X, (int)Destination.Y))
                {
                    DestinationList.Remove(DestinationList[0]);
                    if (DestinationList.Count == 0)
                    {
                        hasDestination = false;
                        speed = 2;
                    }
                }
            }

        }

        /// <summary>
        /// Sets move and facing flags toward a point without clearing earlier move flags.
        /// Horizontal facing is set first, and vertical facing replaces it only when the vertical
        /// distance is larger. A point 10 right and 30 below makes the character walk right and
        /// down while facing down. An axis already aligned gets no movement on that axis.
        /// </summary>
        public void Move(Vector2 destination)
        {
            //Either the direction faced is next to Johnny or just to his diagonal direction
            if (destination.X > FootCollision.Center.X)
            {
                MoveRight = true;
                FacingRight = true;
                FacingLeft = false;
                FacingDown = false;
                FacingUp = false;
            }
            else if (destination.X < FootCollision.Center.X)
            {
                MoveLeft = true;
                FacingLeft = true;
                FacingRight = false;
                FacingDown = false;
                FacingUp = false;
            }
            if (destination.Y > FootCollision.Center.Y)
            {
                MoveDown = true;
                if (Math.Abs(destination.Y - FootCollision.Center.Y) > Math.Abs(destination.X - FootCollision.Center.X))
                {
                    FacingDown = true;
                    FacingLeft = false;
                    FacingRight = false;
                    FacingUp = false;
                }
            }
            else if (destination.Y < FootCollision.Center.Y)
            {
                MoveUp = true;
                if (Math.Abs(destination.Y - FootCollision.Center.Y) > Math.Abs(destination.X - FootCollision.Center.X))
                {
                    FacingUp = true;
                    FacingLeft = false;
                    FacingRight = false;
                    FacingDown = false;
                }
            }
            isWalking = true;
        }

        /// <summary>
        /// The first call arms the jump: speed becomes 5, or 6 with CoyoteSpeed, plus 2 with
        /// sarsaparilla. The jump lasts 2 / speed seconds, so speeds 5, 6, 7 and 8 give 0.4, 0.33,
        /// 0.29 and 0.25 s, and faster jumps are shorter. Returns true while the jump runs and
        /// false once it ends, restoring speed 2 and energy recovery.
        /// </summary>
        public bool Jump(double gameTime)
        {
            speed = 5;
            double jumptime = .5;
            if (Masteries.CoyoteSpeed.Mastered)
            {
                speed++;
            }
            if(hasSarsaparilla)
            {
                speed += 2;
            }
            jumptime = 2 / (double)speed;
            if (!JumpTimerSet)
            {
                isCrouching = false;
                JumpTime = gameTime + jumptime;
                JumpTimerSet = true;
                EnergyStop = true;
                isJumping = true;
            }

            // && binds tighter than ||, so the jump ends either when its time is up or when
            // isJumping was cleared elsewhere, such as by a collision or StopMovement.
            if (JumpTimerSet && gameTime >= JumpTime || !isJumping)
            {
                speed = 2;
                JumpTimerSet = false;
                isJumping = false;
                EnergyStop = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Horse jump: speed 11 for 0.25 s, costing 0.5 energy when armed. It clears vertical
        /// facing and sets kickJump so enemy contact calls KickJump. Returns false once it ends,
        /// restoring speed 2.
        /// </summary>
        public bool HorseJump(double gameTime)
        {
            speed = 11;
            if (!JumpTimerSet)
            {
                isCrouching = false;
                JumpTime = gameTime + .25;
                JumpTimerSet = true;
                EnergyStop = true;
                isJumping = true;
                Energy -= .5;
                FacingUp = false;
                FacingDown = false;
                kickJump = true;
            }

            if ((JumpTimerSet && gameTime >= JumpTime) || !isJumping)
            {
                speed = 2;
                JumpTimerSet = false;
                isJumping = false;
                EnergyStop = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The stop is enforced at the start of each movement Update until MoveStopTime passes.
        /// </summary>
        public void StopMovement(double Duration, double gameTime)
        {
            MoveStop = true;
            MoveStopTime = Duration + gameTime;
        }

        /// <summary>
        /// difference points from the incoming position to the character, so the facing flags are
        /// turned away from the source. One axis dominates when it is more than twice the other;
        /// otherwise two flags are set. Differences of (10, -30) give up, (30, -10) give right, and
        /// (20, -20) give right and up. Equal positions fall into the right-and-up case.
        /// </summary>
        public void KickKnockBack(Vector2 incomingPos)
        {
            KnockedBack = true;
            Vector2 difference = center - incomingPos;

            if (difference.X >= 0)
            {
                if (difference.Y <= 0)
                {
                    if (Math.Abs(difference.X) * 2 < Math.Abs(difference.Y))
                    {
                        FacingRight = false;
                        FacingLeft = false;
                        FacingUp = true;
                        FacingDown = false;
                    }
                    else if (Math.Abs(difference.X) > Math.Abs(difference.Y) * 2)
                    {
                        FacingRight = true;
                        FacingLeft = false;
                        FacingUp = false;
                        FacingDown = false;
                    }
                    else
                    {
                        FacingRight = true;
                        FacingLeft = false;
                        FacingUp = true;
                        FacingDown = false;
                    }
                }
                else
                {
                    if (Math.Abs(difference.X) * 2 < Math.Abs(difference.Y))
                    {
                        FacingRight = false;
                        FacingLeft = false;
                        FacingUp = false;
                        FacingDown = true;
                    }
                    else if (Math.Abs(difference.X) > Math.Abs(difference.Y) * 2)
                    {
                        FacingRight = true;
                        FacingLeft = false;
                        FacingUp = false;
                        FacingDown = false;
                    }
                    else
                    {
                        FacingRight = true;
                        FacingLeft = false;
                        FacingUp = false;
                        FacingDown = true;
                    }
                }
            }
            else
            {
                if (difference.Y <= 0)
                {
                    if (Math.Abs(difference.X) * 2 < Math.Abs(difference.Y))
                    {
                        FacingRight = false;
                        FacingLeft = false;
                        FacingUp = true;
                        FacingDown = false;
                    }
                    else if (Math.Abs(difference.X) > Math.Abs(difference.Y) * 2)
                    {
                        FacingRight = false;
                        FacingLeft = true;
                        FacingUp = false;
                        FacingDown = false;
                    }
                    else
                    {
                        FacingRight = false;
                        FacingLeft = true;
                        FacingUp = true;
                        FacingDown = false;
                    }
                }
                else
                {
                    if (Math.Abs(difference.X) * 2 < Math.Abs(difference.Y))
                    {
                        FacingRight = false;
                        FacingLeft = false;
                        FacingUp = false;
                        FacingDown = true;
                    }
                    else if (Math.Abs(difference.X) > Math.Abs(difference.Y) * 2)
                    {
                        FacingRight = false;
                        FacingLeft = true;
                        FacingUp = false;
                        FacingDown = false;
                    }
                    else
                    {
                        FacingRight = false;
                        FacingLeft = true;
                        FacingUp = false;
                        FacingDown = true;
                    }
                }
            }
        }

        /// <summary>
        /// Draw clears isCrouching after every frame, so a toggle to true lasts only until the next
        /// draw.
        /// </summary>
        public void Crouch()
        {
            isCrouching = !isCrouching;
        }

        /// <summary>
        /// Depth is derived from the sprite's bottom edge, so characters lower on screen get a
        /// different depth from those above.
        /// </summary>
        public override void SetDepth()
        {
            Depth = Events.FindDepth((position.Y) + spriteHeight);
        }

        /// <summary>
        /// Chooses the facing row, then draws exactly one body pose in this priority: counter,
        /// quick dodge, Pong mode, horse, punch or kick, jump, crouch, walking, idle. Gun effects
        /// lock the facing while they play. The speech icon is then chosen, and isCrouching is
        /// cleared after being read.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, double gameTime)
        {
            // Alpha and flip are reset on every draw, so changes made by other code last only one
            // frame.
            JohnnySprite.alpha = 255;
            JohnnySprite.PermanentlyFlip = false;

            spritesheetreader.X = 0;
            //Dropshadow
            spriteBatch.Draw(Sprites.dropshadow, FootCollision, null, new Color(255, 255, 255, 100), 0, Vector2.Zero,
                                        SpriteEffects.None, Depth + .02f);
            // Facing priority is up, or any horse riding, then down, which Space Invader mode also
            // forces, then left, then right. Each case re-applies the row to body and hat.
            if (!LockDirection)
            {
                // Reapplies the stored facing row once after a gun effect ends, before the flags
                // are checked.
                if (ForceDirection)
                {
                    ForceDirection = false;
                    JohnnySprite.Animate(facingrow, true);
                    JohnnySprite.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.RowCode = facingrow;
                }
                if (!SpaceInvaderJohnny && (FacingUp || onHorse))
                {
                    spritesheetreader.Y = (spriteHeight * 3);
                    facingrow = 3;
                    JohnnySprite.Animate(facingrow, true);
                    JohnnySprite.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.RowCode = facingrow;
                }
                else if (FacingDown || SpaceInvaderJohnny)
                {
                    spritesheetreader.Y = (spriteHeight * 2);
                    facingrow = 2;
                    JohnnySprite.Animate(facingrow, true);
                    JohnnySprite.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.RowCode = facingrow;
                }
                else if (FacingLeft)
                {
                    spritesheetreader.Y = (spriteHeight);
                    facingrow = 1;
                    JohnnySprite.Animate(facingrow, true);
                    JohnnySprite.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.RowCode = facingrow;
                }
                else if (FacingRight)
                {
                    spritesheetreader.Y = (spriteHeight * 0);
                    facingrow = 0;
                    JohnnySprite.Animate(facingrow, true);
                    JohnnySprite.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.SetDefaultImage(1, facingrow + 1);
                    JohnnysHat.RowCode = facingrow;
                }
            }
            else
            {
                // While a gun effect is playing, the pose follows tempdirection, so the character
                // keeps facing the shot.
                JohnnySprite.Animate(tempdirection, true);
                JohnnySprite.SetDefaultImage(1, tempdirection + 1);
                JohnnysHat.SetDefaultImage(1, tempdirection + 1);
                JohnnysHat.RowCode = tempdirection;
            }
            spritePos.X = (position.X);
            spritePos.Y = (position.Y);

            // The lock is set here but read at the top of the next Draw, so it takes effect one
            // frame after an effect starts and is lifted one frame after the effect ends.
            if (BulletPopLarge.isAnimating)
            {
                BulletPopLarge.Draw(GunPos, Depth - .011f, 0, Vector2.Zero, spriteBatch, gameTime);
                LockDirection = true;
            }
            else if (GunSmoke.isAnimating)
            {
                GunSmoke.Draw(GunPos, Depth - .011f, 0, Vector2.Zero, spriteBatch, gameTime);
                LockDirection = true;
            }
            else
            {
                LockDirection = false;
                ForceDirection = true;
            }

            // During a parried hit, the spinning counter icon is still drawn at its current angle,
            // without advancing it.
            if(quickDodging && counterinvincible)
            {
                CounterIcon.Draw(new Vector2(spritePos.X, spritePos.Y - 20), Depth - .0002f, counterRotation, 
                                    Vector2.Zero, spriteBatch, gameTime);   
            }
            // The counter pose uses hat row 3, or row 4 when facing up, replacing the row set
            // above.
            if (counterinvincible)
            {
                JohnnyCounter.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                if (!(facingrow == 3))
                {
                    JohnnysHat.SetDefaultImage(1, 3);
                }
                else
                {
                    JohnnysHat.SetDefaultImage(1, 4);
                }
                JohnnysHat.Draw(new Vector2(spritePos.X, spritePos.Y), Depth - .0001f, 0, Vector2.Zero, spriteBatch, gameTime, HatColor);
            }
            else if (quickDodging)
            {
                // The counter icon spins by 0.1 on every draw while dodging.
                counterRotation += .1f;
                CounterIcon.Draw(new Vector2(spritePos.X, spritePos.Y - 20), Depth - .0002f, counterRotation, 
                                    Vector2.Zero, spriteBatch, gameTime);
                // Side facings reuse one fixed row of the counter sheet, while up and down use
                // their own row; the pose animates only while walking.
                if (facingrow == 0 || facingrow == 1)
                {
                    JohnnyCounter.SetDefaultImage(1, 3);
                    if (isWalking)
                    {
                        JohnnyCounter.Animate(3, true);
                    }
                    else
                    {
                        JohnnyCounter.StopAnimation();
                    }
                    JohnnysHat.SetDefaultImage(1, 3);
                }
                else
                {
                    JohnnyCounter.SetDefaultImage(1, facingrow + 1);
                    if (isWalking)
                    {
                        JohnnyCounter.Animate(facingrow, true);
                    }
                    else
                    {
                        JohnnyCounter.StopAnimation();
                    }
                    JohnnysHat.SetDefaultImage(1, facingrow + 1);
                }
                JohnnyCounter.Draw(spritePos, Depth , 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                JohnnysHat.Draw(new Vector2(spritePos.X + 2, spritePos.Y + 2), Depth - .0001f, 0, 
                                Vector2.Zero, spriteBatch, gameTime, HatColor);
            }
            else if (PongJohnny)
            {
                JohnnyPunch.SetDefaultImage(1, 1);
                JohnnyPunch.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
            }
            else if (onHorse)
            {
                // On horseback the rider stays on a still frame while the horse sprite animates,
                // drawn at a slightly larger depth than the rider.
                JohnnySprite.StopAnimation();
                JohnnySprite.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                HorsesSprite.Animate(0, true);
                HorsesSprite.Draw(spritePos, Depth + .00001f, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
            }
            else if (isPunching)
            {
                // Kick takes priority over double punch, and double punch over the plain punch.
                if (isKicking)
                {
                    JohnnyKick.Animate(facingrow, true);
                    JohnnyKick.SetDefaultImage(1, facingrow + 1);
                    JohnnyKick.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                }
                else if (isDoublePunching)
                {
                    JohnnySecondPunch.Animate(facingrow, true);
                    JohnnySecondPunch.SetDefaultImage(1, facingrow + 1);
                    JohnnySecondPunch.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                }
                else
                {
                    JohnnyPunch.Animate(facingrow, true);
                    JohnnyPunch.SetDefaultImage(1, facingrow + 1);
                    JohnnyPunch.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                }
            }
            else if (isJumping)
            {
                JohnnyJump.Animate(facingrow, true);
                JohnnyJump.SetDefaultImage(1, facingrow + 1);
                JohnnyJump.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
            }
            else if (CineCrouch || isCrouching)
            {
                // CineCrouch is cleared once drawn, so it has to be set again for every frame it
                // should last.
                CineCrouch = false;
                JohnnyCrouch.Animate(facingrow, true);
                JohnnyCrouch.SetDefaultImage(1, facingrow + 1);
                JohnnyCrouch.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
            }
            else if (isWalking)
            {
                // Advances one walking frame every 0.25 s: 0, 1, 2, 3, then back to 0. The frame
                // offset feeds spritesheetreader.
                if (gameTime >= animationTimer)
                {
                    animationTimer = gameTime + .25;
                    if (animationNumber >= 3)
                    {
                        animationNumber = 0;
                    }
                    else
                    {
                        animationNumber++;
                    }

                }
                spritesheetreader.X = (animationNumber * spriteWidth);
                //check to see if hes carrying georgeSprite Prickels
                if (hasGeorge)
                {
                    if (isStiffarming)
                    {
                        JohnnyGeorgePunch.Animate(facingrow, true);
                        JohnnyGeorgePunch.SetDefaultImage(1, facingrow + 1);
                        JohnnyGeorgePunch.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                    }
                    else
                    {
                        JohnnyGeorge.Animate(facingrow, true);
                        JohnnyGeorge.SetDefaultImage(1, facingrow + 1);
                        JohnnyGeorge.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                    }
                }
                else
                {
                    JohnnySprite.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                    JohnnysHat.Draw(spritePos, Depth - .0001f, 0, Vector2.Zero, spriteBatch, gameTime, HatColor);
                }
            }
            else
            {
                // Idle resets the walking cycle. While carrying the GeorgePrickleson object, the
                // raw sheets are drawn with spritesheetreader at column 0 and the row set by the
                // facing.
                animationNumber = 0;
                spritesheetreader.X = 0;
                if (hasGeorge)
                {
                    if (isStiffarming)
                    {
                        spriteBatch.Draw(holdgeorgepunchSprite, spritePos, spritesheetreader, JohnnyColor,
                        0, Vector2.Zero, 1, SpriteEffects.None, Depth);
                    }
                    else
                    {
                        spriteBatch.Draw(holdgeorgeSprite, spritePos, spritesheetreader, JohnnyColor,
                        0, Vector2.Zero, 1, SpriteEffects.None, Depth);
                    }
                }
                else
                {
                    JohnnySprite.StopAnimation();
                    JohnnySprite.Draw(spritePos, Depth, 0, Vector2.Zero, spriteBatch, gameTime, JohnnyColor);
                    JohnnysHat.Draw(spritePos, Depth - .0001f, 0, Vector2.Zero, spriteBatch, gameTime, HatColor);
                }
            }

            //Johnny's speaking icon
            if (forceIcon)
            {
                // Icon priority: a forced icon, then the targeted state, hostage or plunger mark,
                // kick, use, and duck; at most one is set per draw. The targeted state sets no
                // icon here, because TargetJohnny already set one.
                JohnnysIcon.SetIcon(forcedIcon, gameTime);
            }
            else if (isTargetted)
            {
                // The counter window opens once the flash time passes, unless it was already
                // wasted, and closes together with the targeted state when the targeting time
                // passes.
                if (FlashTime < gameTime && !wastedCounterAttack)
                {
                    canCounterAttack = true;
                }
                if (TargetTime < gameTime)
                {
                    isTargetted = false;
                    canCounterAttack = false;
                }
            }
            else if (hasHostage)
            {
                if (hasPlunger)
                {
                    JohnnysIcon.SetIcon(IconType.PlungerMark, gameTime);
                }
                else
                {
                    JohnnysIcon.SetIcon(IconType.HostageMark, gameTime);
                }
            }
            else if (canKick)
            {
                JohnnysIcon.SetIcon(IconType.KickMark, gameTime);
            }
            else if (couldUse || canUse)
            {
                JohnnysIcon.SetIcon(IconType.UseMark, gameTime);
            }
            else if (canCrouch && !isCrouching && !isJumping)
            {
                JohnnysIcon.SetIcon(IconType.DuckMark, gameTime);
            }
            // wasCrouching keeps this frame's crouch for other code, and isCrouching is cleared so
            // Update must set it again.
            wasCrouching = isCrouching;
            isCrouching = false;
            JohnnysIcon.Draw(spriteBatch, gameTime, Depth, new Vector2(center.X, position.Y));
        }

        /// <summary>
        /// Surplus is spent first, and any excess over it is absorbed rather than passed on: with
        /// 0.3 surplus, a cost of 0.5 leaves surplus at 0 and Energy unchanged.
        /// InfiniteEnergyTrickshot skips the cost entirely.
        /// </summary>
        public void deductEnergy(double value)
        {
            if (!InfiniteEnergyTrickshot)
            {
                if (SurplusEnergy > 0)
                {
                    SurplusEnergy -= value;
                    if (SurplusEnergy < 0)
                        SurplusEnergy = 0;
                }
                else Energy -= value;
            }
        }

        /// <summary>
        /// Hits during invincibility are ignored; otherwise the character loses 1 HP and becomes
        /// invincible for invincibilityLength seconds.
        /// </summary>
        public void getHitOnHorse(double gameTime)
        {
            if (invincible)
                return;
            HP -= 1;
            InvincibilityStart(invincibilityLength, gameTime);
        }

        /// <summary>
        /// Hands the kick to the enemy, passing this player so the enemy can react to it.
        /// </summary>
        public void KickJump(double gameTime, Enemies enemy)
        {
            enemy.KickedOnHorse(gameTime, this);
        }

        //the icons things
        public void TargetJohnny(double StartupTime, double FlashingTime, double gameTime, Enemies theEnemy)
        {
            // Marks the player as targeted by an enemy. TargetTime ends the targeted state and
            // FlashTime opens the counter window, both measured from now. With startup 1.0 and
            // flashing 0.6 at time 10, countering is possible from 10.6 to 11.0.
            TargettingEnemy = theEnemy;
            isTargetted = true;
            wastedCounterAttack = false;
            TargetTime = StartupTime + gameTime;
            FlashTime = gameTime + FlashingTime;
            JohnnysIcon.SetIcon(IconType.TargettedMark, StartupTime, FlashingTime, gameTime);
        }

        public int CurrentDifficulty;
        /// <summary>
        /// This class only reads these to expire the double gun and sarsaparilla buffs, and zeroes
        /// them in Reset.
        /// </summary>
        public double buffDuration;
        public double buffStartTime;

        /// <summary>
        /// Raised by one on each PowerUp call; this class never reads it.
        /// </summary>
        public int powerlevel = 0;
        public void PowerUp()
        {
            powerlevel++;
        }
        /// <summary>
        /// Rotation passed to CounterIcon, advanced only while quick-dodging without a parry.
        /// </summary>
        public float counterRotation;
        /// <summary>
        /// Built from the AlarmCircle sprite in the constructor and drawn above the character
        /// during a quick dodge.
        /// </summary>
        public MySprite CounterIcon;
    }
}
