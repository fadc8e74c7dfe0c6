/*
 * Base class for the game's enemies. It holds every per-enemy flag, timer and rectangle, and runs
 * the shared per-frame logic that subclasses build on. UpdateMovementTrack shifts the enemy when
 * the world offset changes, and stores that shift in xDistance and yDistance. UniversalUpdate
 * reads those values through SoundDetection. It then moves the enemy in substeps against the
 * player, hit objects and background, resolves bullet hits, dodges and deaths, and runs the death,
 * revive, fall and hurt timers. Draw picks a sprite frame from the same flags and paints the
 * sprite, icon, ground ring and shadow. Every timer holds an absolute gameTime in seconds, and
 * later calls compare the current gameTime against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Depth, DrawThis and SetDepth come from GameObject. The IComparable implementation ranks
    /// enemies by HP and by whether they are alive (see CompareTo).
    /// </summary>
    class Enemies: GameObject, IComparable<Enemies>
    {
        #region Constants
        /// <summary>
        /// The direction codes 0 to 3 are stored in the int fields direction, Direction and
        /// LockedDirection, and passed to setDirection. The sides enum lists the same names in the
        /// same order, so casting between the two keeps the values.
        /// </summary>
        public const int DOWN = 0;
        public const int UP = 1;
        public const int LEFT = 2;
        public const int RIGHT = 3;
        public enum sides { DOWN, UP, LEFT, RIGHT };
        #endregion

        #region Declarations
        public MySprite HorseSprite;
        public bool RemoveThis;
        public bool UpdateNoMatterWhat = false;
        public SpriteHolder Sprites;
        public Texture2D sprite;
        public Texture2D bulletSprite;
        public MySprite SpriteSheet;
        public MySprite GunSmoke;
        public MySprite GunSmoke2;
        public MySprite EnemyRing;
        public MySprite ShieldSprite;
        public bool onhorse = false;
        public bool CantSee = false;
        public bool isBoss = false;
        public bool alive = true;

        public double SightCheckTime = 0.5;
       
        //positional variables
        public Vector2 position;
        /// <summary>
        /// Position at the end of the previous collision substep. Each substep tests the X move
        /// with the old Y and the Y move with the old X, so both axes are checked on their own.
        /// </summary>
        public Vector2 lastposition;
        /// <summary>
        /// Copy of position taken after all substeps of an update. UpdateMovementTrack shifts it by
        /// the same delta as position.
        /// </summary>
        public Vector2 posLastUpdate;
        public Vector2 center;
        /// <summary>
        /// The world offset seen on the previous UpdateMovementTrack call. Subtracting the new
        /// offset from it gives the per-call shift in xDistance and yDistance.
        /// </summary>
        public Vector2 originalMovementTrack;
        public Vector2 FixedPosition;
        /// <summary>
        /// The shift from the most recent UpdateMovementTrack call. SoundDetection also subtracts
        /// it from soundLoc, so a remembered sound point scrolls with the world.
        /// </summary>
        public float xDistance;
        public float yDistance;

        //velocity variables
        public Vector2 velocity;
        /// <summary>
        /// Extra velocity added for one UniversalUpdate only. It is cleared after the substep loop,
        /// so callers must set it again each frame.
        /// </summary>
        public Vector2 BonusVelocity;
        /// <summary>
        /// Working vectors for MoveCurve: the perpendicular start velocity, the turning point it
        /// curves toward, and the per-call change between them.
        /// </summary>
        Vector2 recipVelocity; Vector2 savedVelocity; Vector2 perFrameVelocity;
        public bool isCurving = false;
        public bool reverseCurve = false;
        public bool MoveStop = false;
        /// <summary>
        /// gameTime after which MovementCheck clears MoveStop. Until then, MovementCheck zeroes
        /// velocity on every call.
        /// </summary>
        public double MoveStopTimer = 0;
        public bool NormalMoveStop = false;

        
        public int HP;
        public int MaxHP;
        public bool hasHostage = false;
        public bool NotHostageable = false;
        /// <summary>
        /// Seconds an enemy lies down at HP 0 before it gets full HP back. Zero means the normal
        /// blink-and-remove death, and also lets checkAlive fire the death event.
        /// </summary>
        public double reviveTime = 0d;
        public bool AlertsBySound = false;

        public DialogueQueue theDialogues;
        public Civilian HostageCiv;
        public List<Dialogue> HostageDialogues;
        public Item HostageItem;
        public bool HostageSpecial = false;

        public bool SelfDestruct = false;
        
        public Rectangle objectRect;

        //Destination
        public bool pauseDestination = false;
        public bool PermanentDestination = false;
        public bool hasDestination = false;
        public bool destinationSet = false;
        public bool destinationTimerSet = false;
        public double destinationTimer = 0;
        /// <summary>
        /// Offset added on top of the scrolled head waypoint. DestinationUpdate nudges it while the
        /// player is out of sight and clears it when the route ends.
        /// </summary>
        public Vector3 DestinationAdjustment = new Vector3();
        /// <summary>
        /// Current target. X and Y are screen coordinates. A non-zero Z makes this a wait point: Z
        /// is the wait in seconds, and X is used as the facing direction while waiting.
        /// </summary>
        public Vector3 Destination;
        /// <summary>
        /// Queue of waypoints in world-offset-free coordinates. The head is re-read and scrolled
        /// every DestinationUpdate, and it is rotated to the tail when Patrols is set.
        /// </summary>
        public List<Vector3> DestinationList;
        /// <summary>
        /// When positive, scales the velocity that MoveStart computes toward each waypoint. For
        /// example, 2 doubles the speed.
        /// </summary>
        public double destinationSpeed = 0;

        /// <summary>
        /// Horizontal and vertical distances from the foot-box centre to the last target given to
        /// MoveStart or JumpStart(Vector2).
        /// </summary>
        public float adjacent;
        public float opposite;
        public bool Patrols = false;

        //direction
        public bool fixeddirection = false;
        /// <summary>
        /// Facing direction, stored as one of the codes DOWN, UP, LEFT or RIGHT. It selects the
        /// sprite row, the gun smoke offset and the ring texture.
        /// </summary>
        public int direction;

        //declaration of specific enemy type
        public EnemyType ThisEnemy;

        //for use if there are many enemeis
        public bool cantAlert = false;
        public bool alerted = false;
        public bool soundAlerted = false;
        public bool subSoundAlert = false;
        public bool subSoundAlert2 = false;
        public bool fallingdeath = false;

        //is the enemy moving
        public bool moving = false;

        //jumping - enemy sidesteps to dodge bullets
        public bool isJumping = false;
        public bool wasJumping = false;
        public bool DamageJump = false;
        /// <summary>
        /// The random generator taken from the EventHolder in the constructor, so all enemies draw
        /// from the same source.
        /// </summary>
        public Random rand;
        public int randNumber;
        /// <summary>
        /// gameTime at which the current jump ends. Jump sets it the first time it sees isJumping.
        /// </summary>
        public double JumpTime = 0;
        public bool JumpTimerSet = false;
        /// <summary>
        /// Set by Jump to gameTime plus DodgeTimerConst. StunEnemy and StopMovement push it later.
        /// </summary>
        public double DodgeTimer = 0;
        public bool CanDodge = true;

        //reloading
        public double reloadtimeup = 0;
        public double originalReloadTime = 0;
        public bool Loaded = true;
        public bool shot = false;

        //target
        public Vector2 targetPos;
        public Vector2 JohnnyPos;

        //display icon
        public Icon displayIcon;

        //Special Conditions
        public bool longerBullets = false;
        public double bulletTime = 0;

        public bool dynamited = false;

        //constants
        public int speed;
        public int speedDefault;

        public int JumpSpeed;
        public int defaultJumpSpeed;

        /// <summary>
        /// Jump length in seconds. KickKnockBack overwrites it, and Jump and JumpStop restore it
        /// from DefaultJumpTimeConst.
        /// </summary>
        public double JumpTimeConst;
        public double DefaultJumpTimeConst;
        public double DodgeTimerConst;

        public double reloadtime;

        public bool HandSwap = false;

        //if rect is non-zero, the enemy covers the rect, is invisible until the player passes the rect, after which the enemy moves away
        public Rectangle AmbushRect;
        /// <summary>
        /// Ambush rectangle position without the world offset. AmbushUpdate adds the current offset
        /// to it every call.
        /// </summary>
        public Vector2 OriginalRectPos;

        /// <summary>
        /// Direction code used for the escape jump when an ambush is sprung.
        /// </summary>
        public int Direction;

        //if the enemy can collide with things
        public bool CantCollide = false;
        /// <summary>
        /// Keeps CantCollide on when a jump ends. Jump only clears CantCollide when this is false.
        /// It is set for dying, reviving and cliff-falling enemies.
        /// </summary>
        public bool CantCollideEver = false;
        /// <summary>
        /// Recomputed every UpdateMovementTrack: true while this foot box overlaps the player's
        /// foot collision rectangle.
        /// </summary>
        public bool CantCollideJohnny = false;

        //also used for boss aiming
        public bool isAiming = false;
        public Rectangle aimerRect;
        public double aimerTime = 0;
        public bool targetAcquired = false;
        public Texture2D aimerSprite;
        public double targetTimer = 0;

        public bool fired = false;
        public int fireNumber = 0;

        public double aimerTimeConst;
        public int AttackType = 0;

        public bool isUsable = false;
        public bool hasDialogues = false;

        public bool Used = false;

        public bool bulletProof = false;
        public bool prickleResistant = false;
        public bool prickled = false;

        public bool revivetimeSet = false;

        public double reviveTimer = 0;

        public bool hasShield = false;

        /// <summary>
        /// Sprite alpha. FallUpdate drives it during falls, and Draw copies it to the sprite sheet.
        /// </summary>
        public byte alpha = 255;
        public byte shadowAlpha = 100;

        public bool isCollidingUp;
        public bool isCollidingDown;
        public bool isCollidingLeft;
        public bool isCollidingRight;

        /// <summary>
        /// Foot box used for the X test: new X with the previous Y. YCollisionRect is the Y test
        /// box (previous X, new Y). CouldCollideX and CouldCollideY are widened probes that record
        /// nearby obstacles for dodge choices.
        /// </summary>
        public Rectangle CollisionRect;
        public Rectangle YCollisionRect;
        public Rectangle CouldCollideX;
        public Rectangle CouldCollideY;
        public bool couldCollideXleft = false;
        public bool couldCollideXright = false;
        public bool couldCollideYup = false;
        public bool couldCollideYdown = false;
        public bool wasColliding = false;
        public bool wasCollidingJohnny = false;

        /// <summary>
        /// Set when a substep was blocked on the other axis. On the next frame it raises a
        /// fractional velocity on this axis to a full unit, so the enemy slides along the obstacle
        /// instead of creeping.
        /// </summary>
        bool AmplifyX = false;
        bool AmplifyY = false;

        public bool catchMe = false;

        public bool isKicked = false;
        public bool isHit = false;

        public bool hasItem;
        public Item theItem;

        public HealthBar healthBar;

        //spirte sheet
        public Vector2 spritepos;
        public Rectangle spriteRect;
        public float scale = 1f;
        public Rectangle aimerSpriteRect;
        /// <summary>
        /// Columns and rows of the plain texture atlas. The constructor fixes them at 4 by 5 and
        /// divides the texture size by them to get one frame.
        /// </summary>
        public int spriteSheetScaleX;
        public int spriteSheetScaleY;
        public int spriteWidth;
        public int spriteHeight;
        /// <summary>
        /// Walk frame index, 0 to 3, used when there is no SpriteSheet. It advances every 0.3 s
        /// while moving.
        /// </summary>
        public int animationNumber;
        public double animationTimer;
        public float rotation;
        public int BGheight;
        public Vector2 origin;
        public bool mirrored = false;

        public bool alertTimerSet = false;

        public bool shotgun = false;

        public bool Stunned;
        public bool HitStunned;

        public bool kick = false;
        public bool noExclamation = false;
        public bool canBeKicked = true;

        /// <summary>
        /// Height above the ground in pixels. Draw lifts the sprite by it, and SetFall and
        /// FallUpdate animate it.
        /// </summary>
        public double Elevation;
        public Rectangle ShadowRect;
        Vector2 GunPos;
        Vector2 GunPos2;
        public Vector2 GunPosLeft1;
        public Vector2 GunPosLeft2;
        public Vector2 GunPosDown;
        public Vector2 GunPosDown2;

        public bool falling;
        /// <summary>
        /// Per-frame changes computed by SetFall from a fall length in seconds at 60 steps per
        /// second.
        /// </summary>
        public double alphaPerFrame;
        public double shadowAlphaPerFrame;
        public float scalePerFrame;
        public double dropDistPerFrame;
        /// <summary>
        /// Double accumulators behind the byte alphas, so fractional per-frame changes add up
        /// instead of being truncated every frame.
        /// </summary>
        public double cumulativeAlpha;
        public double cumulativeShadowAlpha;
        public double ElevationDestination;

        public Lasso lasso;
        public bool isHostage = false;
        public bool sliding = false;
        /// <summary>
        /// Subtracted from tempVelocity on each StunSlideUpdate. It must have the same signs as the
        /// slide velocity to slow it down.
        /// </summary>
        public Vector2 friction;
        /// <summary>
        /// Slide or knockback velocity kept apart from velocity. StunSlide, bullet knockback and
        /// KickedOnHorse all write it.
        /// </summary>
        public Vector2 tempVelocity;
        public bool bulletFriction = false;
        /// <summary>
        /// Signs of the starting slide velocity. StunSlideUpdate uses them to detect when both
        /// components have crossed zero.
        /// </summary>
        public bool positiveX;
        public bool positiveY;
        public bool lassoed = false;
        public bool slidefirstrun = false;

        public bool overlapping = false;

        public bool TurnHostage = false;

        public int tempHP;
        public int tempDamage;

        public int oldDirection;

        /// <summary>
        /// Distance used by sight checks in subclasses. setSightDistance sets it.
        /// </summary>
        public int sightDistance;
        public int sightcounter;

        public bool lostJohnnySight = false;

        /// <summary>
        /// Where the player was last known to be. A bullet hit sets it to the bullet's start point;
        /// a melee hit sets it to the player's foot centre minus the world offset.
        /// </summary>
        public Vector2 LastJohnnyPos;
        public Vector2 LastEnemyPos;
        /// <summary>
        /// Radius in pixels within which triggered point events, or another enemy's alert, can be
        /// heard.
        /// </summary>
        public int soundDistance;

        public Vector2 soundLoc;
        public double soundTimer;
        public bool soundTimerSet;

        public Player player;
        public double blinkTimer;

        public double deathTimer;

        /// <summary>
        /// The hurt tint alternates its alpha every hurtBlinkTime seconds until unHurtTimer passes.
        /// </summary>
        public double hurtBlinkTimer = 0;
        public double unHurtTimer = 0;
        public Color HurtColor = Color.Silver;
        public byte HurtAlpha = 0;
        public double hurtBlinkTime = 0.1;
        public bool isHurt = false;

        /// <summary>
        /// For mounted enemies: once the number of waypoints reached is at least the number still
        /// queued, the enemy is killed and usually removed.
        /// </summary>
        public bool dieAfterPath = true;
        public int pathsHit = 0;

        public bool alphaset;

        public bool blinking = false;
        public bool blinkTimerSet = false;
        /// <summary>
        /// Seconds a dead enemy lies still before it starts blinking out.
        /// </summary>
        public double timeBeforeBlinking = 1d;
        public bool visible = true;

        public bool deathTimerSet = false;

        public bool isJohnnysHostage = false;

        public bool punchSlide = false;

        public bool punchingOnDeath = false;

        public bool NicksKnuckleBool = false;
        public bool beenKicked = false;

        public bool AtFiringPause = false;
        public bool pastBeginningPause = false;

        public Vector2 JumpedFromPos;

        public int LockedDirection;

        public bool trips = false;
        public bool hastripped = false;

        public EventHolder eventHolder;
        #endregion

        public Enemies()
        {
        }

        /// <summary>
        /// Builds an enemy of the given type at pos + OMT, where OMT is the world offset at spawn
        /// time. The type picks the texture, speed, reload, jump and dodge timings, and the frame
        /// size is derived from the texture. The events holder supplies the shared random
        /// generator, the background height and the depth lookup, so it must already be set up.
        /// </summary>
        public Enemies(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events)
        {
            eventHolder = events;
            TurnHostage = false;
            sliding = false;
            Sprites = sprites;

            // The int is cast straight to EnemyType, so the caller's number has to match the
            // enum's order.
            ThisEnemy = (EnemyType)Enemytype;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;

            direction = DOWN;

            // Spawn coordinates are stored in screen space: the local position plus the current
            // offset. originalMovementTrack records that offset so the next UpdateMovementTrack
            // shifts only by the difference.
            position = pos + OMT;
            lastposition = pos + OMT;
            posLastUpdate = position;
            FixedPosition = pos + OMT;
            Loaded = true;

            rand = events.RandomGenerator;

            reloadtimeup = 0;
            DodgeTimer = 0;

            animationTimer = 0;

            originalMovementTrack = OMT;

            // Only the six types listed here get a texture and timings in this constructor.
            // Subclasses for other types set their own values after calling a constructor.
            switch (ThisEnemy)
            {
                case EnemyType.LongRange:
                    sprite = sprites.longrange;
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;

                    reloadtime = 1.25;

                    JumpSpeed = 4;

                    JumpTimeConst = 0.5;
                    DodgeTimerConst = 3d;
                    break;

                case EnemyType.Gunslinger:
                    sprite = sprites.gunslinger;
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;

                    reloadtime = 1.5;

                    JumpSpeed = 5;

                    JumpTimeConst = 0.3;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 1.5;
                    break;

                case EnemyType.Thug:
                    sprite = sprites.thug;
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;

                    reloadtime = 3;

                    JumpSpeed = 4;

                    JumpTimeConst = 1;
                    DodgeTimerConst = 4;
                    break;

                case EnemyType.Bushwhacker:
                    sprite = sprites.bushwhacker;
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;

                    reloadtime = 0.5;

                    JumpSpeed = 4;

                    JumpTimeConst = 0.5;
                    DodgeTimerConst = 3d;
                    break;

                case EnemyType.Coyote:
                    sprite = sprites.coyote;
                    bulletSprite = sprites.enemyBullet;

                    speedDefault = 1;
                    speed = speedDefault;

                    reloadtime = 2d;

                    JumpSpeed = 6;

                    JumpTimeConst = 0.5;

                    DodgeTimerConst = 3d;
                    aimerTimeConst = 0.5;
                    break;

                case EnemyType.Hostage:
                    sprite = sprites.hostagebandito;
                    bulletSprite = sprites.enemyBullet;

                    speed = 1;
                    speedDefault = speed;

                    reloadtime = 2d;

                    JumpSpeed = 2;

                    JumpTimeConst = 0.5;
                    DodgeTimerConst = 3d;
                    break;
            }

            // The default jump values are copied after the switch, so Jump, JumpStop and
            // KickKnockBack always restore the type's values.
            defaultJumpSpeed = JumpSpeed;

            DefaultJumpTimeConst = JumpTimeConst;

            // Frame size comes from the atlas grid. A 128 by 200 texture gives 32 by 40 frames
            // with the 4 by 5 grid.
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;

            // The health bar is as wide as one frame and 10 pixels tall. It is updated with the
            // enemy's HP every UniversalUpdate.
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = HP;

            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;

            BGheight = events.BGheight();

            // Draw order is taken from the sprite's bottom edge, so enemies lower on screen draw
            // in front.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // The foot box covers the bottom 30 percent of the frame. For a 40-pixel-high frame it
            // starts 28 pixels below position and is 12 pixels high.
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (float)spriteHeight * 0.7), spriteWidth, (int)((float)spriteHeight * 0.3));
            
            YCollisionRect = CollisionRect;
            // The probe boxes start as copies of the foot box and are stretched to three sprite
            // widths. The substep loop later moves them to the previous position.
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
        }

        /// <summary>
        /// Turns on the longer-bullet mode and stores its extra time in bulletTime. Firing code
        /// elsewhere reads both fields.
        /// </summary>
        public void LongerBullets(double extraTime)
        {
            longerBullets = true;
            bulletTime = extraTime;
        }

        public void ChangeType(EnemyType DesiredType) { ThisEnemy = DesiredType; }

        /// <summary>
        /// Swaps the atlas texture and rebuilds every size-dependent value the constructor derives:
        /// frame size, origin, depth, the hit, foot and probe rectangles, and center. The 4 by 5
        /// grid is kept.
        /// </summary>
        public void ChangeSprite(Texture2D spt)
        {
            sprite = spt;

            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;

            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (float)spriteHeight * 0.7), spriteWidth, (int)((float)spriteHeight * 0.3));
            
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;

            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;
        }

        /// <summary>
        /// Hides the enemy as an ambusher. It cannot collide, be taken hostage, see or be shot
        /// until AmbushUpdate finds the player inside the rectangle. The rectangle is given without
        /// the world offset.
        /// </summary>
        public void SetAmbush(int X, int Y, int Width, int Height, int direction)
        {
            CantCollide = true;
            NotHostageable = true;
            AmbushRect.X = X;
            AmbushRect.Y = Y;
            AmbushRect.Width = Width;
            AmbushRect.Height = Height;
            Direction = direction;
            OriginalRectPos = new Vector2((float)X, (float)Y);
            CantSee = true;
            this.bulletProof = true;
        }

        /// <summary>
        /// Keeps screen coordinates in step with the scrolling world. It adds the change in
        /// movementTrack since the last call to every stored position, then rebuilds the foot and
        /// hit boxes and center. It also releases an expired MoveStop, checks the ambush, and kills
        /// a dynamited enemy whose detonator the player no longer holds. For example, an offset
        /// going from (0,0) to (-5,0) gives xDistance 5 and moves position.X 5 pixels left.
        /// </summary>
        public virtual void UpdateMovementTrack(Vector2 movementTrack, double gameTime, ref Player Johnny)
        {
            xDistance = originalMovementTrack.X - movementTrack.X;
            yDistance = originalMovementTrack.Y - movementTrack.Y;
            originalMovementTrack.X = movementTrack.X;
            originalMovementTrack.Y = movementTrack.Y;

            position.X -= xDistance;
            position.Y -= yDistance;
            lastposition.X -= xDistance;
            lastposition.Y -= yDistance;
            
            // Without a SpriteSheet, the foot box is placed by the fixed 70 percent rule. With
            // one, the sheet's FootBox and HitBox for this position are used.
            if (SpriteSheet == null)
            {
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(position.Y + (float)spriteHeight * 0.7);
            }
            else
            {
                CollisionRect = SpriteSheet.FootBox(position);
                objectRect = SpriteSheet.HitBox(position);
            }

            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;

            posLastUpdate.X -= xDistance;
            posLastUpdate.Y -= yDistance;

            // MovementCheck's return value is ignored here. The call matters only for its side
            // effects: zeroing velocity while stopped and clearing MoveStop once MoveStopTimer
            // passes.
            MovementCheck(gameTime);
            AmbushUpdate(movementTrack, gameTime);
            // Once dynamited, the enemy is set to 0 HP as soon as the player's hasPlunger flag is
            // false.
            if (dynamited && !Johnny.hasPlunger)
            {
                HP = 0;
            }

            if (CollisionRect.Intersects(Johnny.FootCollision))
            {
                CantCollideJohnny = true;
            }
            else
            {
                CantCollideJohnny = false;
            }
        }

        /// <summary>
        /// Per-type behaviour hook; the base version does nothing. It takes the same arguments as
        /// UniversalUpdate, so a subclass can run its own logic alongside the shared update.
        /// </summary>
        public virtual void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets,
            ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {

        }

        /// <summary>
        /// Lets an idle enemy react to noise. It only runs for an enemy that can see or alerts by
        /// sound, is not yet alerted, is alive and is not an ambusher. Three sources can raise
        /// soundAlerted: a triggered point event within soundDistance, the player within 60 pixels,
        /// or another enemy's alert within soundDistance. A sound-alerting enemy becomes fully
        /// alerted. Any other enemy turns to look, then turns back.
        /// </summary>
        public void SoundDetection(ref EventHolder Events, double gameTime)
        {
            if ((!CantSee || AlertsBySound) && !alerted && HP > 0 && AmbushRect.Width == 0)
            {
                if (!soundAlerted)
                {
                    // Only the first triggered event in range is taken, which is why the loop
                    // breaks. The proximity and alert checks below can still overwrite soundLoc in
                    // the same call.
                    foreach (PointEvent S in Events.PEventList)
                    {
                        if (S.wasTriggered && Vector2.Distance(center, S.LastLocation) <= soundDistance)
                        {
                            velocity = Vector2.Zero;
                            pauseDestination = true;

                            Events.EnemySoundDetect.Trigger(center, ThisEnemy);

                            soundLoc = S.LastLocation;
                            soundAlerted = true;
                            break;
                        }
                    }

                    // Very close range counts as a heard sound even without an event, and the
                    // player's position is used as the sound location.
                    if (Vector2.Distance(JohnnyPos, center) <= 60f)
                    {
                        velocity = Vector2.Zero;
                        pauseDestination = true;

                        Events.EnemySoundDetect.Trigger(center, ThisEnemy);

                        soundLoc = JohnnyPos;
                        soundAlerted = true;
                    }

                    if (Events.EnemyIsAlerted.wasTriggered)
                    {
                        if (Vector2.Distance(center, Events.EnemyIsAlerted.LastLocation) <= soundDistance)
                        {
                            velocity = Vector2.Zero;
                            pauseDestination = true;

                            Events.EnemySoundDetect.Trigger(center, ThisEnemy);

                            soundLoc = JohnnyPos;
                            soundAlerted = true;
                        }
                    }
                }

                // This is not an else branch, so an enemy that heard something in this call starts
                // reacting at once.
                if (soundAlerted)
                {
                    if (AlertsBySound)
                    {
                        alerted = true;
                    }
                    else
                    {
                        // The remembered sound point is scrolled like a position, so it stays on
                        // the same spot in the world.
                        soundLoc.X -= xDistance;
                        soundLoc.Y -= yDistance;

                        // First phase: remember the current facing and wait 0.5 s before turning
                        // toward the sound.
                        if (!soundTimerSet)
                        {
                            oldDirection = direction;
                            soundTimer = gameTime + 0.5;
                            soundTimerSet = true;
                        }

                        else if (gameTime >= soundTimer && direction == oldDirection)
                        {
                            sightcounter = 0;
                            direction = setSight(soundLoc);

                            if (direction == oldDirection) { oldDirection = 5; }

                            soundTimerSet = false;
                            subSoundAlert = true;
                            subSoundAlert2 = true;
                        }

                        // Second phase: while turned away from the remembered facing, hold for 3
                        // s. Then restore the old facing, resume the route and clear every sound
                        // flag. soundTimerSet is reused for this second timer.
                        if (direction != oldDirection)
                        {

                            if (!soundTimerSet)
                            {
                                soundTimer = gameTime + 3;
                                soundTimerSet = true;
                            }

                            if (gameTime >= soundTimer)
                            {
                                if (oldDirection != 5)
                                {
                                    direction = oldDirection;
                                }
                                pauseDestination = false;
                                soundAlerted = false;
                                soundTimerSet = false;
                                subSoundAlert = false;
                                subSoundAlert2 = false;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps a point to the direction code whose axis carries the larger offset from center.
        /// Ties go to the horizontal. For example, center (100,100) and location (130,80) is
        /// up-right with |30| &gt;= |20|, so the result is RIGHT.
        /// </summary>
        public virtual int setSight(Vector2 location)
        {
            if (location.X >= center.X && location.Y >= center.Y)
            {
                //more right
                if (Math.Abs(location.X - center.X) >= Math.Abs(location.Y - center.Y))
                { return RIGHT; }
                //else down
                else return DOWN;
            }

            else if (location.X >= center.X && location.Y < center.Y)
            {
                //more right
                if (Math.Abs(location.X - center.X) >= Math.Abs(location.Y - center.Y))
                { return RIGHT; }
                //else up
                else return UP;
            }

            else if (location.X < center.X && location.Y >= center.Y)
            {
                //more left
                if (Math.Abs(location.X - center.X) >= Math.Abs(location.Y - center.Y))
                { return LEFT; }
                //else down
                else return DOWN;
            }

            else
            {
                //more left
                if (Math.Abs(location.X - center.X) >= Math.Abs(location.Y - center.Y))
                { return LEFT; }
                //else up
                else return UP;
            }
        }

        /// <summary>
        /// Sets the sight range that subclasses read from sightDistance.
        /// </summary>
        public void setSightDistance(int sightDistance) { this.sightDistance = sightDistance; }

        /// <summary>
        /// Shared per-frame update for every enemy type. The order is: death, revive and blink
        /// timers, the fall step, waypoints, facing, hurt tint and hearing; then collision-resolved
        /// movement in speed substeps; then bullet hits, death bookkeeping and melee hit reactions;
        /// then the health bar. Subclasses call it from their own update, and must call Jump
        /// themselves for jumps to end.
        /// </summary>
        public virtual void UniversalUpdate(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets,
            ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Tripping enemies skip the blink-out death. They stay visible and are removed only
            // after they have fallen below screen y 600.
            if (!trips)
            {
                // Death handling starts once HP is gone, unless blinking has already begun or the
                // enemy is falling off a cliff.
                if (HP <= 0 && !blinking && !fallingdeath)
                {
                    // Mounted enemies start blinking at once and are removed 0.7 s later. All
                    // collision, kicking and dodging is turned off first.
                    if (onhorse)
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
                    else if (this.reviveTime > 0)
                    {
                        // Revive path. The first call slows the sprite animation to 0.15 s per
                        // frame and turns off collisions. When reviveTimer passes, HP is refilled,
                        // the enemy is made idle and collidable again, and the lying-down row 4 is
                        // played in reverse, with LockTilFinished set so other animations wait for
                        // it.
                        if (!revivetimeSet)
                        {
                            SpriteSheet.SetFrameTime(0.15);
                            CantCollide = true;
                            CantCollideEver = true;
                            CantCollideJohnny = true;
                            revivetimeSet = true;
                            reviveTimer = gameTime + this.reviveTime;
                        }

                        if (revivetimeSet && reviveTimer <= gameTime)
                        {
                            SpriteSheet.ResetFrameTime();
                            isKicked = false;
                            CantCollide = false;
                            CantCollideEver = false;
                            CantCollideJohnny = false;
                            alerted = false;
                            revivetimeSet = false;
                            this.alive = true;
                            HP = MaxHP;
                            SpriteSheet.ReverseAnimate(4, false);
                            SpriteSheet.LockTilFinished = true;
                        }
                    }
                    else
                    {
                        // Normal death: lie still for timeBeforeBlinking seconds. A dead enemy
                        // still in a knockback jump waits until the jump ends. Then it blinks for
                        // 0.4 s before removal.
                        if (!blinkTimerSet)
                        {
                            blinkTimer = gameTime + timeBeforeBlinking;
                            blinkTimerSet = true;
                        }

                        else if (blinkTimer <= gameTime && !isJumping)
                        {
                            blinking = true;
                            deathTimer = gameTime + 0.4;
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

                // Visibility toggles every 0.1 s while blinking, and Draw skips the sprite on
                // invisible frames.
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
            }
            else
            {
                visible = true;
                if (position.Y > 600 && HP <= 0)
                {
                    this.alive = false;
                    RemoveThis = true;
                }
            }

            // FallUpdate runs every frame and does nothing unless a fall is active or has just
            // finished.
            FallUpdate();

            // A dead tripping enemy is forced to slide straight down 5 pixels per frame until the
            // off-screen check above removes it.
            if (trips && HP <= 0)
            {
                velocity.X = 0f;
                velocity.Y = 5f;
                speed = 1;
            }

            // Waypoints are followed only while alive, or while walking to a cliff edge after a
            // fatal slide.
            if (hasDestination && (HP > 0 || fallingdeath))
            {
                DestinationUpdate(movementTrack, gameTime);
            }

            setSight();
            HurtUpdate(gameTime);
            SoundDetection(ref Events, gameTime);

            // Alerting a hostage-taker costs the hostage: the civilian is killed and the event
            // holder's Wrong flag is set.
            if (hasHostage && this.alerted)
            {
                hasHostage = false;
                HostageCiv.ForceDeath();
                Events.Wrong = true;
            }

            // HitStunned only lasts as long as the MoveStop from StunEnemy. Once MovementCheck has
            // released it, the flag drops.
            if (HitStunned && !MoveStop)
            {
                HitStunned = false;
            }

            // This local copy shadows the field of the same name. It keeps the velocity from
            // before the slide rounding and BonusVelocity, so both changes last for this update
            // only.
            Vector2 tempVelocity = this.velocity;

            // When the previous frame was blocked on Y, a sub-unit X speed is raised to a full
            // unit in the same direction. For example, velocity.X 0.3 becomes 1, so the enemy
            // slides past the corner.
            if (AmplifyX)
            {
                if (velocity.X < 0f && velocity.X > -1f) velocity.X = -1f;
                else if (velocity.X > 0 && velocity.X < 1f) velocity.X = 1f;
            }
            if (AmplifyY)
            {
                if (velocity.Y < 0f && velocity.Y > -1f) velocity.Y = -1f;
                else if (velocity.Y > 0 && velocity.Y < 1f) velocity.Y = 1f;
            }

            this.velocity += BonusVelocity;

            // Each substep starts with all contact flags cleared, so a flag set below only
            // describes this one step.
            for (int i = 0; i < this.speed; i++)
            {
                this.isCollidingUp = false;
                this.isCollidingDown = false;
                this.isCollidingLeft = false;
                this.isCollidingRight = false;
                this.couldCollideXleft = false;
                this.couldCollideXright = false;
                this.couldCollideYup = false;
                this.couldCollideYdown = false;

                this.position.X += this.velocity.X;
                this.position.Y += this.velocity.Y;

                // The X box takes the new X with the previous Y, and the Y box the previous X with
                // the new Y. A blocked axis can then be undone on its own, and the other axis
                // still moves.
                if (SpriteSheet == null)
                {
                    CollisionRect.X = (int)position.X;
                    CollisionRect.Y = (int)(lastposition.Y + (float)spriteHeight * 0.7);
                    CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                    CouldCollideX.Y = (int)(lastposition.Y + (float)spriteHeight * 0.7);
                    YCollisionRect.X = (int)lastposition.X;
                    YCollisionRect.Y = (int)(position.Y + (float)spriteHeight * 0.7);
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;
                }
                else
                {
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                }

                // Dead enemies and enemies with collisions off skip all contact tests, except
                // tripping ones, which keep colliding while they fall.
                if ((this.HP > 0 || trips) && !this.CantCollide)
                {
                    // Touching the player blocks the enemy on the axis it is moving along. A
                    // mounted enemy also goes through KickedOnHorse, which either gets kicked or
                    // tramples the player.
                    if (Johnny.FootCollision.Intersects(CollisionRect))
                    {
                        wasCollidingJohnny = true;
                        if (velocity.X > 0) { isCollidingRight = true; }
                        else if (velocity.X < 0) { isCollidingLeft = true; }

                        if (onhorse) KickedOnHorse(gameTime, Johnny);
                    }

                    if (Johnny.FootCollision.Intersects(YCollisionRect))
                    {
                        wasCollidingJohnny = true;
                        if (velocity.Y > 0) { isCollidingDown = true; }
                        else if (velocity.Y < 0) { isCollidingUp = true; }

                        if (onhorse) KickedOnHorse(gameTime, Johnny);
                    }
                    // Background walls and cliffs are not tested while the player rides a horse,
                    // or once the enemy is falling to its death.
                    if (!Johnny.onHorse && !fallingdeath)
                        CheckBGCollision(ref theBackground, movementTrack);

                    // The hostage the player holds counts as an obstacle. The test is skipped
                    // while the player has the plunger.
                    if (Johnny.hasHostage && !Johnny.hasPlunger)
                    {
                        HostageCollisionCheck(Johnny.JohnnysHostage);
                    }
                    foreach (HitObjects ho in HitObjects)
                    {
                        // Once both X contact flags are set, the remaining hit objects are skipped
                        // for X. A mounted enemy keeps testing.
                        if (!isCollidingRight || !isCollidingLeft || onhorse)
                        {
                            if (ho.collision && ho.objectRect.Intersects(CollisionRect))
                            {
                                if (velocity.X > 0) { isCollidingRight = true; }
                                else { isCollidingLeft = true; }
                            }
                            else if (!couldCollideXright || !couldCollideXleft)
                            {
                                // No contact, but the wide probe overlaps an object. Remember
                                // which side it lies on, so JumpStart(Bullet) dodges away from it
                                // and does not jump into it.
                                if (this.CouldCollideX.Intersects(ho.objectRect))
                                {
                                    if (lastposition.X < ho.center.X) { couldCollideXright = true; }
                                    else if (lastposition.X > ho.center.X) { couldCollideXleft = true; }
                                }
                            }
                        }
                        if (!isCollidingUp || !isCollidingDown || onhorse)
                        {
                            if (ho.collision && ho.objectRect.Intersects(YCollisionRect))
                            {
                                if (velocity.Y > 0) { isCollidingDown = true; }
                                else { isCollidingUp = true; }
                            }
                            else if (!couldCollideYup || !couldCollideYdown)
                            {
                                if (this.CouldCollideY.Intersects(ho.objectRect))
                                {
                                    if (lastposition.Y < ho.center.Y) { couldCollideYdown = true; }
                                    else if (lastposition.Y > ho.center.Y) { couldCollideYup = true; }
                                }
                            }
                        }
                    }
                }

                AmplifyX = false;
                AmplifyY = false;

                // Mounted enemies ignore contacts. For the others, a blocked axis is stepped back
                // by this substep's velocity, and the other axis is marked for rounding on the
                // next frame. A jump blocked on an axis loses that axis entirely.
                if (!onhorse)
                {
                    if (isCollidingUp && velocity.Y < 0f)
                    {
                        AmplifyX = true;
                        position.Y = position.Y - velocity.Y;
                        if (isJumping) { velocity.Y = 0f; }
                    }
                    else if (isCollidingDown && velocity.Y > 0f)
                    {
                        AmplifyX = true;
                        position.Y = position.Y - velocity.Y;
                        if (isJumping) { velocity.Y = 0f; }
                    }

                    if (isCollidingRight && velocity.X > 0f)
                    {
                        AmplifyY = true;
                        position.X = position.X - velocity.X;
                        if (isJumping) { velocity.X = 0f; }
                    }
                    else if (isCollidingLeft && velocity.X < 0f)
                    {
                        AmplifyY = true;
                        position.X = position.X - velocity.X;
                        if (isJumping) { velocity.X = 0f; }
                    }

                    // Any contact cancels a jump in progress through JumpStop, which also zeroes
                    // velocity for the remaining substeps.
                    if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                    {
                        JumpStop();
                        wasColliding = true;
                    }
                    else wasColliding = false;
                }
                
                lastposition = position;
            }

            // The velocity from before rounding and bonus comes back. A jump cut short by a
            // collision is overwritten here too, though JumpStop has already cleared isJumping.
            velocity = tempVelocity;
            BonusVelocity = Vector2.Zero;
            
            posLastUpdate = position;
            // The final boxes are rebuilt from the settled position, so bullet tests, center and
            // the next frame all use the position after all substeps.
            if (SpriteSheet == null)
            {
                objectRect.X = (int)position.X;
                objectRect.Y = (int)position.Y;
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(position.Y + (float)spriteHeight * 0.7);
            }
            else
            {
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
            }

            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;

            shot = false;

            foreach (Bullet B in FiredBullets)
            {
                // A shield absorbs any player bullet that reaches the foot box, and the enemy
                // takes no damage. Unreflected dynamite is left alone. Reflected dynamite breaks
                // the shield through CheckShield and then explodes.
                if (this.hasShield)
                {
                    if (B.Good && B.alive && !this.CantCollide)
                    {
                        if (B.bulletRect.Intersects(CollisionRect))
                        {
                            if (B.Type == BulletType.Dynamite && B.reflected)
                            {
                                if (CheckShield())
                                {
                                    B.killBullet(gameTime);
                                }
                            }
                            else if (B.Type != BulletType.Dynamite)
                            {
                                B.killBullet();
                            }

                        }

                    }
                }
                else
                {
                    // An alerted enemy that can dodge jumps aside when a player bullet comes
                    // within 100 pixels of its centre. JumpStart(Bullet) picks the side.
                    if (!this.CantCollide && this.alerted && !this.isJumping && B.alive && B.Good && this.CanDodge && Vector2.Distance(B.position, center) < 100 && !blinking)
                    {
                        JumpStart(B);
                    }

                    // A hit needs a live, non-dummy bullet that belongs to the player or hits
                    // enemies, an enemy that still has HP, and an overlap with the foot box.
                    if ((B.Good || B.hitsEnemies) && B.alive && this.HP > 0 && B.bulletRect.Intersects(CollisionRect) && !B.dummy)
                    {
                        // Dynamite only explodes on contact once it has been reflected. Its damage
                        // is handled by the explosion, not here.
                        if (B.Type == BulletType.Dynamite)
                        {
                            if (B.reflected) B.killBullet(gameTime);
                        }
                        else
                        {
                            // Bulletproof enemies, such as hidden ambushers, and falling enemies
                            // take no damage. SpecialHit below still runs for them.
                            if (!this.bulletProof && !falling)
                            {
                                Events.EnemyisShot.Trigger(center, ThisEnemy);

                                this.HP -= B.Damage;
                                if (this.HP > 0)
                                {
                                    // A surviving enemy is knocked back once: movement stops, a
                                    // jump in progress ends, and a slide of 3 pixels per frame
                                    // along the bullet's direction is stored in tempVelocity. The
                                    // enemy is added to the player's lasso list, which is created
                                    // first if missing. A jumping KickNickle is not knocked back.
                                    if (!this.bulletFriction && canBeKicked && (ThisEnemy != EnemyType.KickNickle || !isJumping))
                                    {
                                        this.bulletFriction = true;
                                        this.MoveStop = true;
                                        JumpStop();
                                        this.tempVelocity = Vector2.Multiply(Vector2.Normalize(B.velocity), 3);
                                        if (Johnny.lasso.theseEnemies == null) Johnny.lasso.theseEnemies = new List<Enemies>();
                                        Johnny.lasso.theseEnemies.Add(this);
                                    }
                                }
                                else
                                {
                                    velocity = Vector2.Zero;
                                }

                                // An unaware enemy that is shot becomes alerted. It waits a full
                                // reload before firing back, and remembers the bullet's starting
                                // point as the player's position.
                                if (!this.alerted)
                                {
                                    reloadtimeup = gameTime + this.reloadtime;
                                    this.alerted = true;
                                    this.LastJohnnyPos = new Vector2((float)B.origStartPos.X, (float)B.origStartPos.Y);
                                }
                                if (!B.dummy) B.alive = false;
                                this.shot = true;
                            }
                        }

                        // Runs for every hit that passed the checks above, including dynamite and
                        // hits on bulletproof enemies, so each bullet type can add its own effect.
                        B.SpecialHit(this);
                    }
                }
            }

            // Death bookkeeping runs after bullets so that a lethal hit this frame is handled in
            // the same update.
            checkAlive(ref Events);

            if (!CantCollide && !falling)
            {
                // isHit is raised by melee paths such as CheckShotgunHit. The enemy becomes
                // alerted and stores the player's foot centre without the world offset. A kick
                // also halves the reload wait, blocks dodging and knocks the enemy back at speed
                // 4.
                if (isHit)
                {
                    Events.EnemyisHit.Trigger(center, ThisEnemy);

                    LastJohnnyPos = new Vector2(Johnny.FootCollision.Center.X - movementTrack.X, Johnny.FootCollision.Center.Y - movementTrack.Y);
                    alerted = true;
                    isHit = false;
                    if (isKicked)
                    {
                        Events.EnemyisKicked.Trigger(center, EnemyType.AxeMan);

                        reloadtimeup = gameTime + reloadtime / 2d;
                        CanDodge = false;
                        KickKnockBack(JohnnyPos, 4, this.JumpTimeConst);
                        isKicked = false;
                    }
                }
            }

            if (healthBar != null) healthBar.Update(position, gameTime, Depth, this.HP);

            // Cleared at the end so the flag only reports contact from this update.
            wasCollidingJohnny = false;
        }

        /// <summary>
        /// Sets a unit-axis velocity that walks center toward destination, one pixel per substep
        /// per axis, with 1-pixel slack. For example, center.X 100 and destination.X 100.5 gives
        /// velocity.X 1, then 0 because the gap is within 1. Does nothing while MoveStop is set.
        /// </summary>
        public void Move(Vector2 destination)
        {
            if (MoveStop)
            {
                return;
            }

            else
            {
                if (destination.X < center.X)
                {
                    velocity.X = -1;
                    if (1 >= center.X - destination.X)
                    {
                        velocity.X = 0;
                    }
                }
                else if (destination.X > center.X)
                {
                    velocity.X = 1;
                    if (1 >= destination.X - center.X)
                    {
                        velocity.X = 0;
                    }
                }
                else velocity.X = 0;

                if (destination.Y < center.Y)
                {
                    velocity.Y = -1;
                    if (1 >= center.Y - destination.Y)
                    {
                        velocity.Y = 0;
                    }
                }
                else if (destination.Y > center.Y)
                {
                    velocity.Y = 1;

                    if (1 >= destination.Y - center.Y)
                    {
                        velocity.Y = 0;
                    }
                }
                else velocity.Y = 0;

                moving = true;
            }
        }

        /// <summary>
        /// Pushes the enemy straight away from the given point as a jump of Jumptime seconds at
        /// Speed substeps per frame. A point left or right of the central half-width band pushes
        /// horizontally; otherwise the push is vertical. MoveStop is not checked, so knockback
        /// works on stopped enemies. Jump ends it and restores the defaults.
        /// </summary>
        public virtual void KickKnockBack(Vector2 JohnnyPos, int Speed, double Jumptime)
        {
            JumpTimeConst = Jumptime;
            speed = Speed;
            isJumping = true;
            if (JohnnyPos.X <= center.X - objectRect.Width / 2)
            {
                velocity.X = 1;
                velocity.Y = 0;
            }
            else if (JohnnyPos.X >= center.X + objectRect.Width / 2)
            {
                velocity.X = -1;
                velocity.Y = 0;
            }
            else if (JohnnyPos.Y <= CollisionRect.Center.Y)
            {
                velocity.X = 0;
                velocity.Y = 1;
            }
            else
            {
                velocity.X = 0;
                velocity.Y = -1;
            }
        }

        /// <summary>
        /// Unit-speed jump in a direction code. Any value other than DOWN, UP or RIGHT goes left.
        /// offCollision turns collisions off for the jump, and Jump restores them unless
        /// CantCollideEver is set. Dodging is blocked until something sets CanDodge again.
        /// </summary>
        public void JumpStart(int Direction, bool offCollision)
        {
            if (MoveStop)
            {
                return;
            }

            else
            {
                CanDodge = false;
                CantCollide = offCollision;
                isJumping = true;
                speed = JumpSpeed;
                if (Direction == DOWN)
                {
                    velocity.X = 0;
                    velocity.Y = 1;
                }
                else if (Direction == UP)
                {
                    velocity.X = 0;
                    velocity.Y = -1;
                }
                else if (Direction == RIGHT)
                {
                    velocity.X = 1;
                    velocity.Y = 0;
                }
                else
                {
                    velocity.X = -1;
                    velocity.Y = 0;
                }
            }
        }

        /// <summary>
        /// Jumps toward a point. The two distances are divided by their sum, so the absolute
        /// components add up to 1. For example, a target 30 right and 10 up gives (0.75, -0.25).
        /// The step count per frame is JumpSpeed.
        /// </summary>
        public void JumpStart(Vector2 jumpTarget)
        {
            if (MoveStop) { return; }

            else
            {
                Vector2 CollisionCenter = new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y);
                speed = JumpSpeed;
                isJumping = true;

                adjacent = (float)Vector2.Distance(CollisionCenter, new Vector2(jumpTarget.X, CollisionCenter.Y));
                opposite = (float)Vector2.Distance(new Vector2(jumpTarget.X, CollisionCenter.Y), jumpTarget);

                if (jumpTarget.X > CollisionCenter.X && jumpTarget.Y < CollisionCenter.Y)
                    velocity = new Vector2(adjacent / (adjacent + opposite), -(opposite / (adjacent + opposite)));
                else if (jumpTarget.X >= CollisionCenter.X && jumpTarget.Y >= CollisionCenter.Y)
                    velocity = new Vector2(adjacent / (adjacent + opposite), opposite / (adjacent + opposite));
                else if (jumpTarget.X < CollisionCenter.X && jumpTarget.Y > CollisionCenter.Y)
                    velocity = new Vector2(-(adjacent / (adjacent + opposite)), opposite / (adjacent + opposite));
                else velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));
            }
        }

        /// <summary>
        /// Gives velocity the same sum-to-one direction as JumpStart(Vector2) without starting a
        /// jump. A target within 1 pixel on both axes, after truncation to int, yields zero
        /// velocity, which avoids dividing 0 by 0. A NaN distance throws an ArgumentException, and
        /// a NaN velocity is reset to zero.
        /// </summary>
        public void MoveStart(Vector2 jumpTarget)
        {
            if (MoveStop)
            {
                return;
            }

            else
            {
                Vector2 CollisionCenter = new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y);

                adjacent = (float)Vector2.Distance(CollisionCenter, new Vector2(jumpTarget.X, CollisionCenter.Y));
                opposite = (float)Vector2.Distance(new Vector2(jumpTarget.X, CollisionCenter.Y), jumpTarget);
                
                // A float compares unequal to itself only when it is NaN, so this catches NaN in
                // the target or in the centre.
                if (adjacent != adjacent || opposite != opposite)
                {
                    throw new ArgumentException("NaN");
                }

                if ((int)adjacent == 0 && (int)opposite == 0)
                    velocity = Vector2.Zero;

                else
                {
                    if (jumpTarget.X > CollisionCenter.X && jumpTarget.Y < CollisionCenter.Y)
                        velocity = new Vector2(adjacent / (adjacent + opposite), -(opposite / (adjacent + opposite)));
                    else if (jumpTarget.X >= CollisionCenter.X && jumpTarget.Y >= CollisionCenter.Y)
                        velocity = new Vector2(adjacent / (adjacent + opposite), opposite / (adjacent + opposite));
                    else if (jumpTarget.X < CollisionCenter.X && jumpTarget.Y > CollisionCenter.Y)
                        velocity = new Vector2(-(adjacent / (adjacent + opposite)), opposite / (adjacent + opposite));
                    else velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));
                }
                if (velocity != velocity) velocity = Vector2.Zero;
            }
        }

        /// <summary>
        /// Wanders roughly toward the target. Each axis keeps the sign MoveStart chose (a zero X or
        /// Y takes the negative side), gets a random magnitude from 0 to 99, and the result is
        /// normalised to length 1. Does nothing while the player is out of sight or the enemy is
        /// stopped.
        /// </summary>
        public void GoofyMove(Vector2 target)
        {
            if (lostJohnnySight)
            {
                return;
            }

            else
            {
                MoveStart(target);

                if (MoveStop) return;

                if (velocity.X > 0)
                {
                    velocity.X = rand.Next(100);
                }
                else velocity.X = -rand.Next(100);

                if (velocity.Y > 0)
                {
                    velocity.Y = rand.Next(100);
                }
                else velocity.Y = -rand.Next(100);

                if (velocity != Vector2.Zero) velocity = Vector2.Normalize(velocity);
                if (velocity != velocity) velocity = Vector2.Zero;
            }
        }

        /// <summary>
        /// Random wander: half the time the enemy stands still; otherwise it walks at unit length
        /// in a random direction. Each axis sign and size is drawn separately, 0 to 99 before
        /// normalising.
        /// </summary>
        public void AVeryGoofyMove()
        {
            if (MoveStop) return;

            if (rand.Next(2) == 0) velocity = Vector2.Zero;
            else
            {
                if (rand.Next(2) == 0) velocity.X = rand.Next(100);
                else velocity.X = -rand.Next(100);
                if (rand.Next(2) == 0) velocity.Y = rand.Next(100);
                else velocity.Y = -rand.Next(100);
            }
            if (velocity != Vector2.Zero) velocity = Vector2.Normalize(velocity);
            if (velocity != velocity) velocity = Vector2.Zero;
        }

        /// <summary>
        /// Returns a vector perpendicular to the direction toward the target, with the side picked
        /// at random. For example, direction (0.75, -0.25) gives (-0.25, -0.75) or (0.25, 0.75).
        /// Calling it also leaves MoveStart's direction in velocity.
        /// </summary>
        public Vector2 FindRecip(Vector2 jumpTarget)
        {
            Vector2 recip = new Vector2();
            MoveStart(jumpTarget);

            if (rand.Next(2) == 0)
            {
                recip.Y = -velocity.X;
                recip.X = velocity.Y;
            }
            else
            {
                recip.Y = velocity.X;
                recip.X = -velocity.Y;
            }


            return recip;
        }

        /// <summary>
        /// Curves the enemy around toward a target over CurveDuration seconds, assuming one call
        /// per frame at 60 per second. The first call starts sideways, on a random perpendicular,
        /// and sets the turning point to twice the target direction minus that perpendicular. Each
        /// call then steps velocity by perFrameVelocity until X passes the turning point, steps
        /// back until X returns to the start, and ends. For example, a perpendicular of (0,1), a
        /// target direction of (1,0) and a duration of 1 s give a per-call step of about (0.0167,
        /// -0.0167) and a turning point of (2,-1).
        /// </summary>
        public void MoveCurve(Vector2 Target, float CurveDuration)
        {
            if (MoveStop) return;

            if (!isCurving)
            {
                isCurving = true;
                reverseCurve = false;
                recipVelocity = FindRecip(Target);
                savedVelocity = velocity;
                perFrameVelocity.X = (savedVelocity.X - recipVelocity.X) / 60f / CurveDuration;
                perFrameVelocity.Y = (savedVelocity.Y - recipVelocity.Y) / 60f / CurveDuration;

                velocity = recipVelocity;
                savedVelocity = velocity + (perFrameVelocity * 60f * CurveDuration * 2f);
            }

            if (isCurving)
            {
                if (reverseCurve)
                {
                    velocity.X -= perFrameVelocity.X;
                    velocity.Y -= perFrameVelocity.Y;
                    if ((perFrameVelocity.X < 0f && velocity.X >= recipVelocity.X) ||
                        (perFrameVelocity.X > 0f && velocity.X <= recipVelocity.X)) isCurving = false;
                }
                else
                {
                    velocity += perFrameVelocity;
                    if ((perFrameVelocity.X > 0 && velocity.X >= savedVelocity.X) ||
                        (perFrameVelocity.X < 0 && velocity.X <= savedVelocity.X)) reverseCurve = true;
                }
            }

            if (velocity != velocity)
            {
                velocity = Vector2.Zero;
                isCurving = false;
            }
        }

        /// <summary>
        /// Dodge jump against an incoming bullet. A mostly horizontal bullet makes the enemy jump
        /// vertically; a mostly vertical one makes it jump sideways. The side is away from an
        /// obstacle found by the probes, or random if none was found. If the bullet's Y equals
        /// center.Y, none of the branches runs and velocity is left as it was. JumpSpeed substeps
        /// per frame apply.
        /// </summary>
        public void JumpStart(Bullet incomingBullet)
        {
            if (MoveStop) { return; }

            else
            {
                isJumping = true;
                speed = JumpSpeed;

                randNumber = rand.Next(2);

                if (incomingBullet.position.Y > center.Y && Math.Abs(incomingBullet.velocity.X) > Math.Abs(incomingBullet.velocity.Y))
                {
                    if (couldCollideYup)
                    {
                        velocity.X = 0;
                        velocity.Y = 1;
                    }
                    else if (couldCollideYdown)
                    {
                        velocity.X = 0;
                        velocity.Y = -1;
                    }
                    else if (randNumber == 1)
                    {
                        velocity.X = 0;
                        velocity.Y = 1;
                    }
                    else
                    {
                        velocity.X = 0;
                        velocity.Y = -1;
                    }
                }

                else if (incomingBullet.position.Y > center.Y && Math.Abs(incomingBullet.velocity.X) <= Math.Abs(incomingBullet.velocity.Y))
                {
                    if (couldCollideXright)
                    {
                        velocity.X = -1;
                        velocity.Y = 0;
                    }
                    else if (couldCollideXleft)
                    {
                        velocity.X = 1;
                        velocity.Y = 0;
                    }
                    else if (randNumber == 1)
                    {
                        velocity.X = 1;
                        velocity.Y = 0;
                    }
                    else
                    {
                        velocity.X = -1;
                        velocity.Y = 0;
                    }
                }

                else if (incomingBullet.position.Y < center.Y && Math.Abs(incomingBullet.velocity.X) <= Math.Abs(incomingBullet.velocity.Y))
                {
                    if (couldCollideXright)
                    {
                        velocity.X = -1;
                        velocity.Y = 0;
                    }
                    else if (couldCollideXleft)
                    {
                        velocity.X = 1;
                        velocity.Y = 0;
                    }
                    else if (randNumber == 1)
                    {
                        velocity.X = 1;
                        velocity.Y = 0;
                    }
                    else
                    {
                        velocity.X = -1;
                        velocity.Y = 0;
                    }
                }

                else if (incomingBullet.position.Y < center.Y && Math.Abs(incomingBullet.velocity.X) > Math.Abs(incomingBullet.velocity.Y))
                {
                    if (couldCollideYup)
                    {
                        velocity.X = 0;
                        velocity.Y = 1;
                    }
                    else if (couldCollideYdown)
                    {
                        velocity.X = 0;
                        velocity.Y = -1;
                    }
                    else if (randNumber == 1)
                    {
                        velocity.X = 0;
                        velocity.Y = 1;
                    }
                    else
                    {
                        velocity.X = 0;
                        velocity.Y = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Must be called every frame while jumping. The first call starts the JumpTimeConst
        /// countdown and pauses waypoints. When it runs out, the enemy lands: velocity and speed
        /// are reset, collisions come back unless CantCollideEver is set, the firing sequence
        /// restarts, and a full reload begins. wasJumping tells the caller whether this frame was
        /// part of a jump.
        /// </summary>
        public void Jump(double gameTime)
        {
            wasJumping = false;

            if (isJumping)
            {
                wasJumping = true;
                if (!JumpTimerSet)
                {
                    JumpTime = gameTime + JumpTimeConst;
                    DodgeTimer = gameTime + DodgeTimerConst;
                    CanDodge = false;

                    JumpTimerSet = true;
                    pauseDestination = true;
                }
                if (gameTime >= JumpTime)
                {
                    pauseDestination = false;
                    isJumping = false;
                    if (!CantCollideEver) CantCollide = false;
                    fired = false;
                    fireNumber = 0;
                    reloadtimeup = reloadtime + gameTime;
                    speed = speedDefault;
                    velocity = Vector2.Zero;
                    JumpTimerSet = false;
                    JumpTimeConst = DefaultJumpTimeConst;
                    this.DamageJump = false;
                }
            }
        }

        /// <summary>
        /// Cancels a jump at once, for example on a collision. It restores the jump-related
        /// defaults without touching reload or firing state. CantCollide is cleared even when
        /// CantCollideEver is set, unlike in Jump. Does nothing when not jumping.
        /// </summary>
        public void JumpStop()
        {
            if (isJumping)
            {
                JumpTimerSet = false;
                JumpTimeConst = DefaultJumpTimeConst;
                isJumping = false;
                CantCollide = false;
                speed = speedDefault;
                pauseDestination = false;
                velocity = Vector2.Zero;
                DamageJump = false;
            }
        }

        public virtual void HostageUpdate(MyGameTime gameTime, ref List<Enemies> theEnemies) { }

        /// <summary>
        /// Subclasses override this to react to a facing change. The base version only stores it.
        /// </summary>
        public virtual void setDirection(int Direction) { direction = Direction; }

        /// <summary>
        /// Updates the facing. While moving, the facing follows the larger velocity component, with
        /// ties going horizontal. When standing alerted, not firing and not frozen by gun smoke, it
        /// first turns around if the player is behind. It then faces the player by where the
        /// player's X lies relative to the foot box: above or below inside its width, otherwise
        /// left or right.
        /// </summary>
        public virtual void setSight()
        {
            if ((!alerted && velocity != Vector2.Zero) || (alerted && velocity != Vector2.Zero))
            {
                if (Math.Abs(velocity.X) >= Math.Abs(velocity.Y))
                {
                    if (velocity.X > 0)
                        setDirection(RIGHT);
                    else setDirection(LEFT);
                }
                else
                {
                    if (velocity.Y < 0)
                        setDirection(UP);
                    else setDirection(DOWN);
                }
            }
            else if (!fired && alerted && velocity == Vector2.Zero && !fixeddirection)
            {
                if (direction == UP && JohnnyPos.Y > center.Y)
                {
                    direction = DOWN;
                }
                else if (direction == DOWN && JohnnyPos.Y < center.Y)
                {
                    direction = UP;
                }
                else if (direction == LEFT && JohnnyPos.X > center.X)
                {
                    direction = RIGHT;
                }
                else if (direction == RIGHT && JohnnyPos.X < center.X)
                {
                    direction = LEFT;
                }
                if (JohnnyPos.X >= CollisionRect.X && JohnnyPos.X <= CollisionRect.X + CollisionRect.Width)
                {
                    if (JohnnyPos.Y > CollisionRect.Center.Y)
                    {
                        direction = DOWN;
                    }
                    else
                    {
                        direction = UP;
                    }
                }
                else if (JohnnyPos.X >= CollisionRect.X + CollisionRect.Width)
                {
                    direction = RIGHT;
                }
                else if (JohnnyPos.X <= CollisionRect.X)
                {
                    direction = LEFT;
                }
            }
        }

        /// <summary>
        /// Replaces the route with a single waypoint. A wait point (non-zero Z) ignores the offset,
        /// since its X and Y hold a facing and a duration. The list stores the waypoint without the
        /// offset, because DestinationUpdate adds the live world offset each frame.
        /// </summary>
        public void AddDestination(Vector3 destination, Vector2 OMT)
        {
            DestinationList = new List<Vector3>();
            if (destination.Z != 0) { OMT = Vector2.Zero; }

            Destination = new Vector3(destination.X + OMT.X, destination.Y + OMT.Y, destination.Z);
            DestinationList.Add(destination);
            destinationSet = false;
            hasDestination = true;
            pauseDestination = false;
            this.DestinationAdjustment = Vector3.Zero;
        }

        /// <summary>
        /// Replaces the route with the caller's list; the list object itself is kept, not a copy.
        /// Loops makes DestinationUpdate rotate reached waypoints to the back so the patrol
        /// repeats. An empty list leaves the current route unchanged.
        /// </summary>
        public void AddDestinations(List<Vector3> Destinations, Vector2 OMT, bool Loops)
        {
            if (Destinations.Count != 0)
            {
                DestinationList = new List<Vector3>();
                DestinationList = Destinations;
                if (Destinations[0].Z != 0) { OMT = Vector2.Zero; }

                Destination = new Vector3(DestinationList[0].X + OMT.X, DestinationList[0].Y + OMT.Y, DestinationList[0].Z);
                this.hasDestination = true;
                this.destinationSet = false;
                this.pauseDestination = false;
                Patrols = Loops;
                this.DestinationAdjustment = Vector3.Zero;
            }
        }

        /// <summary>
        /// Follows the waypoint queue one step per frame. The head is re-read every call and turned
        /// into screen space with the current offset. A new heading is computed only when
        /// destinationSet is false. A wait point stops the enemy for Z seconds facing X. A walk
        /// point is reached when the target lies inside a trimmed foot box. Reached points are
        /// dropped, or rotated when patrolling, and the route ends when the list empties.
        /// </summary>
        public void DestinationUpdate(Vector2 movementTrack, double gameTime)
        {
            // A paused or stopped enemy loses its heading, so it recomputes one once it can move
            // again.
            if (pauseDestination || velocity == Vector2.Zero)
            {
                destinationSet = false;
            }

            if (DestinationList.Count > 0)
            {
                Destination = new Vector3(DestinationList[0].X, DestinationList[0].Y, DestinationList[0].Z);

                if (Destination.Z == 0)
                {
                    Destination.X += movementTrack.X;
                    Destination.Y += movementTrack.Y;
                    Destination += DestinationAdjustment;
                }
            }

             if (!pauseDestination && !isJumping)
            {
                if (Destination.Z == 0 && !destinationSet)
                {
                    if (this.onhorse)
                    {
                        this.AtFiringPause = false;
                    }
                    //if index 0 is zero then no idle time in destination
                    destinationSet = true;

                    MoveStart(new Vector2(Destination.X, Destination.Y));

                    if (destinationSpeed > 0)
                    {
                        velocity.X *= (float)destinationSpeed;
                        velocity.Y *= (float)destinationSpeed;
                    }

                    // With the player out of sight and a single waypoint left, the target is
                    // pushed 50 times the current velocity ahead. The push is dropped once it
                    // would leave the background bounds. X is replaced on each new heading while Y
                    // accumulates.
                    if (lostJohnnySight && DestinationList.Count == 1)
                    {
                        DestinationAdjustment.X = 50f * velocity.X;
                        DestinationAdjustment.Y += 50f * velocity.Y;

                        if (DestinationAdjustment.X + DestinationList[0].X <= 0f ||
                            DestinationAdjustment.X + DestinationList[0].X >= eventHolder.BGwidth() ||
                            DestinationAdjustment.Y + DestinationList[0].Y <= 0f ||
                            DestinationAdjustment.Y + DestinationList[0].Y >= eventHolder.BGheight())
                            DestinationAdjustment = Vector3.Zero;
                    }
                }

                Rectangle newCollision = CollisionRect;

                // Foot boxes wider or taller than 50 pixels are trimmed to a third on that axis
                // before the arrival test. For example, width 60 is inflated by -20 on each side,
                // leaving 20.
                if (CollisionRect.Width > 50) newCollision.Inflate(-(CollisionRect.Width * 2 / 3 / 2), 0);
                if (CollisionRect.Height > 50) newCollision.Inflate(0, -(CollisionRect.Height * 2 / 3 / 2));

                // For a wait point, the timer starts on the first frame. Mounted enemies also mark
                // that they are at a firing pause, which the walk-point branch clears on the next
                // heading.
                if (Destination.Z != 0)
                {
                    if (!destinationTimerSet)
                    {
                        destinationTimer = Destination.Z + gameTime;
                        destinationTimerSet = true;
                        if (this.onhorse)
                        {
                            if (!AtFiringPause)
                                AtFiringPause = true;
                        }
                    }

                    if (destinationTimerSet)
                    {
                        velocity = Vector2.Zero;
                        setDirection((int)Destination.X);
                        if (gameTime >= destinationTimer)
                        {
                            // Mounted enemies count visited points. Once the count reaches the
                            // number still queued, the rider dies, and is removed unless it trips.
                            if (onhorse && dieAfterPath)
                            {
                                pathsHit++;

                                if (pathsHit >= DestinationList.Count)
                                {
                                    this.alive = false;
                                    this.HP = 0;
                                    if (!trips) RemoveThis = true;
                                }
                            }
                            destinationSet = false;
                            destinationTimerSet = false;

                            // Patrolling copies the head to the tail before removing it, so the
                            // loop never runs dry.
                            if (this.Patrols) DestinationList.Add(new Vector3(DestinationList[0].X, DestinationList[0].Y, DestinationList[0].Z));
                            DestinationList.Remove(DestinationList[0]);

                            if (DestinationList.Count == 0)
                            {
                                velocity = Vector2.Zero;
                                hasDestination = false;
                            }
                        }
                    }
                }
                else if (newCollision.Contains((int)Destination.X, (int)Destination.Y))
                {
                    if (lostJohnnySight)
                    {
                        destinationSet = false;
                    }

                    destinationSet = false;

                    if (this.Patrols) DestinationList.Add(new Vector3(DestinationList[0].X, DestinationList[0].Y, DestinationList[0].Z));
                    
                    DestinationList.Remove(DestinationList[0]);

                    if (DestinationList.Count == 0)
                    {
                        velocity = Vector2.Zero;
                        this.hasDestination = false;
                        DestinationAdjustment = Vector3.Zero;
                    }
                    if (onhorse && dieAfterPath)
                    {
                        pathsHit++;

                        if (pathsHit >= DestinationList.Count)
                        {
                            this.alive = false;
                            this.HP = 0;
                            if(!trips)
                                RemoveThis = true;
                        }
                    }
                }
            }
            // Alerted enemies drop their route unless it is permanent, or they are searching for a
            // player they lost sight of.
            if (alerted && !PermanentDestination && !lostJohnnySight) { hasDestination = false; }
        }

        /// <summary>
        /// One-time death bookkeeping, guarded by alive. An elevated enemy drops to the ground over
        /// 0.2 s. A held hostage is freed and given its dialogues. Unless the enemy trips, it is
        /// marked dead and alerted, its jump and route are cancelled, and the death event fires
        /// only for enemies that cannot revive.
        /// </summary>
        public void checkAlive(ref EventHolder events)
        {
            if (HP <= 0 && alive)
            {
                if (Elevation > 0d)
                {
                    SetFall(Elevation, 0d, 0.2, scale, 1d, alpha, 255, shadowAlpha, 150);
                }

                if (hasHostage)
                {
                    if (HostageCiv.alive)
                    {
                        HostageCiv.makeUsable(HostageDialogues, ref theDialogues);
                    }
                }

                if (!trips)
                {
                    alerted = true;
                    this.alive = false;
                    this.fired = false;
                    if(reviveTime == 0)
                        events.EnemyisDead.Trigger(center, ThisEnemy);
                    CanDodge = true;
                    JumpStop();
                    this.hasDestination = false;
                    this.PermanentDestination = false;
                    this.velocity = Vector2.Zero;
                    MoveStop = false;
                }
                
            }
        }

        /// <summary>
        /// Kills the enemy at once without firing the death event or starting a fall. It then
        /// follows the same cleanup as checkAlive, so it is left to the blink-out path in
        /// UniversalUpdate.
        /// </summary>
        public void ForceDeath()
        {
            if (HP >= 0 && alive)
            {
                HP = 0;
                alerted = true;
                this.alive = false;
                this.fired = false;
                CanDodge = true;
                JumpStop();
                this.hasDestination = false;
                this.PermanentDestination = false;
                this.velocity = Vector2.Zero;
                MoveStop = false;
            }
        }

        /// <summary>
        /// Empties the gun and starts a full reload from now.
        /// </summary>
        public void UnloadGun(double gameTime)
        {
            this.Loaded = false;
            this.fired = false;
            this.reloadtimeup = gameTime + this.reloadtime;
        }

        /// <summary>
        /// Stuns for duration seconds. If a shot was in progress, the reload restarts from now; in
        /// every case it is pushed back by duration. An enemy that is not alerted instead waits
        /// exactly duration. For example, gameTime 10, reloadtime 1.5, duration 2 and fired gives
        /// reloadtimeup 13.5, or 12 if not alerted. Movement and dodging are blocked until
        /// MovementCheck releases them.
        /// </summary>
        public virtual void StunEnemy(double gameTime, double duration)
        {
            this.HitStunned = true;
            this.Loaded = false;
            if (fired)
            {
                reloadtimeup = gameTime + reloadtime;
            }
            fired = false;
            fireNumber = 0;
            reloadtimeup += duration;
            if (!alerted)
            {
                reloadtimeup = gameTime + duration;
            }
            CanDodge = false;
            DodgeTimer += duration;
            velocity = Vector2.Zero;
            MoveStop = true;
            MoveStopTimer = gameTime + duration;
        }

        /// <summary>
        /// Freezes movement and dodging for duration seconds without touching the gun.
        /// </summary>
        public void StopMovement(double gameTime, double duration)
        {
            MoveStop = true;
            velocity = Vector2.Zero;
            CanDodge = false;
            DodgeTimer = gameTime + duration;
            MoveStopTimer = gameTime + duration;
        }

        /// <summary>
        /// While MoveStop is set, keeps velocity at zero and clears the stop once MoveStopTimer has
        /// passed. Returns true when the enemy may move this call.
        /// </summary>
        public bool MovementCheck(double gameTime)
        {
            if (MoveStop)
            {
                velocity = Vector2.Zero;
                moving = false;
                if (gameTime > MoveStopTimer)
                {
                    MoveStop = false;
                    return true;
                }
                else return false;
            }
            else return true;
        }

        /// <summary>
        /// A hidden ambusher is drawn at the top depth of 1, and a cliff-falling enemy at a fixed
        /// 0.9991. Otherwise depth follows the sprite's bottom edge.
        /// </summary>
        public override void SetDepth()
        {
            if (AmbushRect.Width > 0 && !alerted)
            {
                Depth = 1f;
            }

            else if (fallingdeath)
            {
                Depth = 0.9991f;
            }
            else
            {
                Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            }
        }

        /// <summary>
        /// Paints one frame when the region from 100 pixels above and left of position to the foot
        /// box's lower right passes DrawThis. It paints the health bar, lasso mark, gun smoke,
        /// status icon and carried key. It then chooses a frame from the state flags, either on the
        /// plain 4 by 5 atlas or on the SpriteSheet, and draws the body, horse, shield and hurt
        /// tint. Outside the culling test it adds the ground ring and shadow for living or stopped
        /// enemies on foot. Draw also writes some state: fixeddirection, CantCollide and rotation
        /// on dead movers, and the start of a cliff fall.
        /// </summary>
        public virtual void Draw(SpriteBatch spritebatch, double gameTime)
        {
            if(DrawThis(new Vector2(position.X - 100, position.Y - 100), new Vector2(CollisionRect.Right, CollisionRect.Bottom)))
            {
                // Enemies that cannot be alerted get their health bar refreshed here as well as in
                // the update.
                if (healthBar != null && cantAlert) healthBar.Update(position, gameTime, Depth, this.HP);
                if (healthBar != null && !onhorse && !this.isBoss) healthBar.Draw(spritebatch);
                if (this.lassoed && !this.sliding)
                {
                    spritebatch.Draw(Sprites.lassoicon, new Rectangle((int)this.position.X, (int)this.position.Y + this.spriteHeight * 3 / 5, this.spriteWidth, 5),
                       null, Color.White, 0, Vector2.Zero, SpriteEffects.None, Depth - 0.0001f);
                }

                // fixeddirection is true only while a gun smoke animation plays, and it stops
                // setSight from turning a standing enemy until the smoke ends.
                fixeddirection = false;

                if (GunSmoke != null && GunSmoke.isAnimating)
                {
                    GetGunsmokePos();

                    GunSmoke.Draw(GunPos, Depth - 0.011f, 0, Vector2.Zero, spritebatch, gameTime);

                    fixeddirection = true;
                }
                if (GunSmoke2 != null && GunSmoke2.isAnimating)
                {
                    GetGunsmoke2Pos();

                    GunSmoke2.Draw(GunPos2, Depth - 0.011f, 0, Vector2.Zero, spritebatch, gameTime);

                    fixeddirection = true;
                }

                // Icon priority, highest first: stun or slide, searching for the player (pulsing),
                // alerted, fading sound mark, fresh sound mark, then the hostage marks. Dead
                // enemies stop their icon. The icon object is created on first use.
                if (!this.noExclamation)
                {
                    if (this.displayIcon == null) this.displayIcon = new Icon(ref Sprites);

                    if (this.HP > 0)
                    {
                        if (this.Stunned || this.sliding || this.HitStunned)
                        {
                            this.displayIcon.SetIcon(IconType.StunMark, gameTime);
                        }
                        else if (this.lostJohnnySight)
                        {
                            this.displayIcon.SetIcon(IconType.AlertMark, gameTime);
                            this.displayIcon.SetPulse();
                        }
                        else if (this.alerted)
                        {
                            this.displayIcon.SetIcon(IconType.AlertMark, 2, gameTime);
                        }
                        else if (this.subSoundAlert)
                        {
                            // subSoundAlert2 makes the reset and restart of the 3 s fade happen
                            // only on the first frame after the turn toward a sound.
                            if (this.subSoundAlert2)
                            {
                                this.displayIcon.SetIcon(IconType.SoundAlertMark, gameTime);
                                this.displayIcon.Reset();
                                this.displayIcon.FadeOut(3, gameTime);
                                this.subSoundAlert2 = false;
                            }

                            displayIcon.DrawThis = true;
                            this.displayIcon.FadeOut(3, gameTime);
                        }
                        else if (this.soundAlerted && this.HP > 0)
                        {
                            this.displayIcon.Reset();
                            this.displayIcon.SetIcon(IconType.SoundAlertMark, gameTime);
                        }
                        else if (!this.alerted && this.HostageSpecial)
                        {
                            if (this.hasHostage)
                            {
                                this.displayIcon.SetIcon(IconType.EnemyHostageMark, gameTime);
                            }
                            else
                                this.displayIcon.SetIcon(IconType.RedArrow, gameTime);
                        }
                    }

                    else
                    {
                        this.displayIcon.Stop();
                    }
                    this.displayIcon.Draw(spritebatch, gameTime, Depth, new Vector2(this.center.X, this.position.Y));
                }

                if (this.hasItem && !this.hasShield)
                {
                    if (this.theItem.ThisItem == Item.ItemType.Key)
                    {
                        spritebatch.Draw(Sprites.key, new Vector2(center.X - (float)(0.5 * Sprites.key.Width),
                            center.Y - Sprites.key.Height - (float)this.Elevation),
                            null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None,
                            Depth - 0.001f);
                    }
                }

                // Plain-atlas frames. A dead enemy uses column 1 of row 4. Alive, row 3 is the
                // jump, row 4 is aiming, rows 1, 0 and 2 are up, down and sideways, and the column
                // cycles 0 to 3 every 0.3 s while moving. Right is the left row mirrored.
                if (SpriteSheet == null && visible)
                {
                    if (HP <= 0)
                    {
                        spriteRect.X = spriteWidth;
                        spriteRect.Y = spriteHeight * 4;
                        // A dead enemy still moving, for example knocked back by a lethal hit,
                        // loses collision and spins 0.17 radians per frame.
                        if (!alive)
                        {
                            if (velocity.X != 0 || velocity.Y != 0)
                            {
                                CantCollide = true;
                                rotation += 0.17f;
                            }
                        }
                    }

                    else
                    {
                        if (gameTime >= animationTimer)
                        {
                            animationTimer = gameTime + 0.3;
                            if (animationNumber >= 3)
                            {
                                animationNumber = 0;
                            }
                            else animationNumber++;
                        }

                        if (isJumping)
                        {
                            spriteRect.Y = spriteHeight * 3;
                        }
                        else if (targetAcquired)
                        {
                            spriteRect.Y = spriteHeight * 4;
                        }
                        else if (direction == UP)
                        {
                            spriteRect.Y = spriteHeight;
                        }
                        else if (direction == DOWN)
                        {
                            spriteRect.Y = 0;
                        }
                        else if (direction == RIGHT)
                        {
                            spriteRect.Y = spriteHeight * 2;
                        }
                        else if (direction == LEFT)
                        {
                            spriteRect.Y = spriteHeight * 2;
                        }

                        if (direction == RIGHT)
                        {
                            mirrored = true;
                        }

                        if (velocity == Vector2.Zero) animationNumber = 0;
                        spriteRect.X = animationNumber * spriteWidth;
                    }
                }

                else if(visible)
                {
                    // PermanentlyFlip is reset every frame, and only the branches facing right set
                    // it again.
                    SpriteSheet.alpha = this.alpha;
                    SpriteSheet.PermanentlyFlip = false;
                    // The dead pose applies to every dead enemy, except a Puncher still in its
                    // first attack. That case falls through to the living branch, so
                    // CustomAnimation can finish the punch.
                    if (HP <= 0 && (!fired || ThisEnemy != EnemyType.Puncher || fireNumber != 1))
                    {
                        // A cliff-bound enemy starts falling once it stands still at the end of
                        // its route: it drops 30 pixels over 0.5 s and fades from opaque to clear.
                        // FallUpdate then removes it.
                        if (fallingdeath)
                        {
                            if(!hasDestination && velocity == Vector2.Zero && !falling)
                            {
                                eventHolder.EnemyFalls.Trigger(center, ThisEnemy);
                                this.SetFall(0, -30, 0.5, 1, 0.1, 255, 0, 0, 0);
                            }
                        }
                        else if (reviveTime > 0)
                        {
                            // Reviving enemies play the lie-down row 4 once and then hold frame 4
                            // of row 5. The check on the default row keeps the animation from
                            // restarting every frame.
                            if (SpriteSheet.checkDefaultRow() != 5)
                            {
                                SpriteSheet.StopAnimation();
                                SpriteSheet.Animate(4, false);
                                SpriteSheet.SetDefaultImage(4, 5);
                            }
                            
                        }
                        else
                        {
                            SpriteSheet.SetDefaultImage(2, 5);
                            SpriteSheet.StopAnimation();
                        }
                        if (!alive)
                        {
                            if (!trips)
                            {
                                if (velocity.X != 0 || velocity.Y != 0)
                                {
                                    CantCollide = true;
                                    rotation += 0.17f;
                                }
                            }
                        }
                    }

                    else
                    {
                        // A damage jump shows a still hurt frame from row 7 chosen by facing; an
                        // ordinary jump or fall loops row 3.
                        if (isJumping || falling)
                        {
                            if (DamageJump)
                            {
                                SpriteSheet.StopAnimation();
                                if (direction == UP)
                                {
                                    SpriteSheet.SetDefaultImage(3, 7);
                                }
                                else if (direction == LEFT)
                                {
                                    SpriteSheet.SetDefaultImage(1, 7);
                                }
                                else if (direction == RIGHT)
                                {
                                    SpriteSheet.SetDefaultImage(1, 7);
                                    SpriteSheet.PermanentlyFlip = true;
                                }
                                else
                                {
                                    SpriteSheet.SetDefaultImage(2, 7);
                                }
                            }
                            else
                            {
                                SpriteSheet.Animate(3, true);
                                if (direction == RIGHT)
                                {
                                    SpriteSheet.PermanentlyFlip = true;
                                }
                            }
                        }

                        else if (CustomAnimation()) ; 

                        else if (isHostage && SpriteSheet.spriteSheetScaleY >= 6)
                        {
                            if (sliding)
                            {
                                SpriteSheet.Animate(3, true);
                            }
                            else
                            {
                                SpriteSheet.Animate(5, true);
                                SpriteSheet.SetDefaultImage(1, 6);
                            }
                        }

                        else if (direction == UP)
                        {
                            SpriteSheet.Animate(1, true);
                            SpriteSheet.SetDefaultImage(1, 2);
                            // The shield sprite copies the body's idle frame and flip so both face
                            // the same way.
                            if (this.hasShield || this.ShieldSprite != null && this.ShieldSprite.isAnimating)
                            {
                                this.ShieldSprite.SetDefaultImage(1, 2);
                                this.ShieldSprite.PermanentlyFlip = false;
                            }
                        }
                        else if (direction == DOWN)
                        {
                            SpriteSheet.Animate(0, true);
                            SpriteSheet.SetDefaultImage(1, 1);
                            if (this.hasShield || this.ShieldSprite != null && this.ShieldSprite.isAnimating)
                            {
                                this.ShieldSprite.SetDefaultImage(1, 1);
                                this.ShieldSprite.PermanentlyFlip = false;
                            }
                        }
                        else if (direction == RIGHT)
                        {
                            SpriteSheet.Animate(2, true);
                            SpriteSheet.SetDefaultImage(1, 3);
                            SpriteSheet.PermanentlyFlip = true;
                            if (this.hasShield || this.ShieldSprite != null && this.ShieldSprite.isAnimating)
                            {
                                this.ShieldSprite.SetDefaultImage(1, 3);
                                this.ShieldSprite.PermanentlyFlip = true;
                            }
                        }
                        else if (direction == LEFT)
                        {
                            SpriteSheet.Animate(2, true);
                            SpriteSheet.SetDefaultImage(1, 3);
                            if (this.hasShield || this.ShieldSprite != null && this.ShieldSprite.isAnimating)
                            {
                                this.ShieldSprite.SetDefaultImage(1, 3);
                                this.ShieldSprite.PermanentlyFlip = false;
                            }
                        }

                        // Sound-alerting enemies that are not yet alerted show frame 1 of row 6
                        // whatever their facing.
                        if (!alerted && AlertsBySound)
                        {
                            SpriteSheet.SetDefaultImage(1, 6);
                        }

                        // Looping walk animations stop when the enemy stands, so the default idle
                        // frame shows instead.
                        if (velocity == Vector2.Zero && SpriteSheet.isLooping && !falling) SpriteSheet.StopAnimation();
                    }
                }

                // The drawing position is snapped to whole pixels with Math.Round, so the sprite
                // does not blur between pixels.
                if (position.X == Math.Round(position.X))
                {
                    spritepos.X = position.X;
                }
                else
                    spritepos.X = (float)Math.Round(position.X);

                if (position.Y == Math.Round(position.Y))
                {
                    spritepos.Y = position.Y;
                }
                else
                    spritepos.Y = (float)Math.Round(position.Y);

                if (SpriteSheet == null && visible)
                {
                    // A dead enemy still in a jump is drawn around its frame centre, using the
                    // half-size origin, so the rotation spins it in place, at a fixed depth of
                    // 0.0311.
                    if (HP <= 0 && isJumping)
                    {
                        Depth = 0.0311f;
                        spritebatch.Draw(sprite, new Vector2(spritepos.X + spriteWidth / 2, spritepos.Y + spriteHeight / 2),
                                         new Rectangle?(spriteRect), new Color(255, 255, 255, (int)alpha), rotation,
                                         origin, scale, SpriteEffects.None, Depth);
                    }

                    else if (mirrored)
                    {
                        spritebatch.Draw(sprite, new Vector2(spritepos.X, spritepos.Y - (float)Elevation),
                                         new Rectangle?(spriteRect), new Color(255, 255, 255, (int)alpha), rotation,
                                         new Vector2(0f, 0f), scale, SpriteEffects.FlipHorizontally, Depth);
                    }
                    else
                    {
                        spritebatch.Draw(sprite, new Vector2(spritepos.X, spritepos.Y - (float)Elevation),
                                         new Rectangle?(spriteRect), new Color(255, 255, 255, (int)alpha), rotation,
                                         new Vector2(0f, 0f), scale, SpriteEffects.None, Depth);
                    }
                    mirrored = false;

                }

                else if(visible)
                {
                    if (HP <= 0 && isJumping)
                    {
                        MoveStop = false;
                        Depth = 0.0311f;
                    }
                    // A mounted, non-tripping rider is drawn with the horse just behind it (Depth
                    // + 0.0001). A Puncher in its first attack leaves the horse at JumpedFromPos
                    // and plays row 0 on it.
                    if (onhorse && !trips)
                    {
                        if (ThisEnemy == EnemyType.Puncher && fireNumber == 1)
                        {
                            SpriteSheet.Draw(new Vector2(spritepos.X, spritepos.Y - (float)Elevation),
                                         Depth, rotation, new Vector2(0f, 0f), spritebatch, gameTime);

                            HorseSprite.Animate(0, true);
                            HorseSprite.Draw(JumpedFromPos, this.Depth + 0.0001f, 0, Vector2.Zero, spritebatch, gameTime);
                        }
                        else if (trips)
                        {
                            if (HP > 0)
                            {
                                SpriteSheet.Animate(0, true);
                                SpriteSheet.SetDefaultImage(1, 1);
                            }
                            else
                            {
                                SpriteSheet.StopAnimation();
                                SpriteSheet.SetDefaultImage(2, 5);
                            }
                        }
                        else
                        {
                            SpriteSheet.StopAnimation();
                            SpriteSheet.SetDefaultImage(1, 2);
                            HorseSprite.Animate(0, true);
                            HorseSprite.Draw(spritepos, this.Depth + 0.0001f, 0, Vector2.Zero, spritebatch, gameTime);
                        }
                    }

                    // The shield is drawn in front of the body when facing up and behind it
                    // otherwise.
                    if (this.hasShield && !falling)
                    {
                        if (direction == UP)
                        {
                            ShieldSprite.Draw(position, Depth + 0.001f, 0, Vector2.Zero, spritebatch, gameTime);
                        }
                        else ShieldSprite.Draw(position, Depth - 0.001f, 0, Vector2.Zero, spritebatch, gameTime);
                    }

                    // While hurt, the body is drawn tinted silver with the blinking HurtAlpha.
                    if (isHurt)
                    {
                        HurtColor.A = HurtAlpha;
                        SpriteSheet.Draw(new Vector2(spritepos.X, spritepos.Y - (float)Elevation),
                                     Depth, rotation, new Vector2(0f, 0f), spritebatch, gameTime, HurtColor);
                    }

                    else
                    {
                        SpriteSheet.Draw(new Vector2(spritepos.X, spritepos.Y - (float)Elevation),
                                     Depth, rotation, new Vector2(0f, 0f), spritebatch, gameTime);
                    }
                }
                
            }

            // The ground ring and shadow are drawn even when the body is culled or invisible, for
            // living or stopped enemies that are not mounted.
            if ((alive || velocity == Vector2.Zero) && !onhorse)
            {
                ShadowRect = CollisionRect;
                // In the air, the shadow shrinks with scale and stays centred on the foot box. The
                // shrink is taken as an absolute value, so a scale above 1 also shifts the
                // rectangle up and left.
                if (Elevation > 0)
                {
                    ShadowRect.Height = (int)(ShadowRect.Height * scale);
                    ShadowRect.Width = (int)(ShadowRect.Width * scale);

                    ShadowRect.Y -= Math.Abs((ShadowRect.Height - CollisionRect.Height) / 2);
                    ShadowRect.X -= Math.Abs((ShadowRect.Width - CollisionRect.Width) / 2);
                }
                else
                {
                    // The ring rectangle grows from the foot box. For example, 32 by 12 inflated
                    // by 20 and 14 becomes 72 by 40, and then 43 tall. objectRect is overwritten
                    // here, and UpdateMovementTrack and the update restore it from the sheet or
                    // position.
                    objectRect = CollisionRect;
                    objectRect.Inflate(20, 14);
                    objectRect.Height += 3;

                    if (isJohnnysHostage)
                    {
                        spritebatch.Draw(Sprites.CivRing, objectRect, null, new Color(255, 255, 255, 190), 0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                    }
                    else if (HP > 0 && !isBoss)
                    {
                        if (!alerted)
                        {
                            if (direction == DOWN)
                            {
                                spritebatch.Draw(Sprites.EnemyRingDown, objectRect, null, new Color(255, 255, 255, 180),
                                    0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                            }
                            else if (direction == UP)
                            {
                                spritebatch.Draw(Sprites.EnemyRingUp, objectRect, null, new Color(255, 255, 255, 180),
                                    0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                            }
                            else if (direction == LEFT)
                            {
                                spritebatch.Draw(Sprites.EnemyRingLeft, objectRect, null, new Color(255, 255, 255, 180),
                                    0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                            }
                            else if (direction == RIGHT)
                            {
                                spritebatch.Draw(Sprites.EnemyRingRight, objectRect, null, new Color(255, 255, 255, 180),
                                    0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                            }

                            // Enemies with a special hostage task get a second, larger and fully
                            // opaque ring on top of the normal one.
                            if (HostageSpecial)
                            {
                                objectRect.Inflate(20, 14);
                                objectRect.Height += 3;
                                if (direction == DOWN)
                                {
                                    spritebatch.Draw(Sprites.EnemyRingDown, objectRect, null, new Color(255, 255, 255, 255),
                                        0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                                }
                                else if (direction == UP)
                                {
                                    spritebatch.Draw(Sprites.EnemyRingUp, objectRect, null, new Color(255, 255, 255, 255),
                                        0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                                }
                                else if (direction == LEFT)
                                {
                                    spritebatch.Draw(Sprites.EnemyRingLeft, objectRect, null, new Color(255, 255, 255, 255),
                                        0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                                }
                                else if (direction == RIGHT)
                                {
                                    spritebatch.Draw(Sprites.EnemyRingRight, objectRect, null, new Color(255, 255, 255, 255),
                                        0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                                }
                            }
                        }

                        else
                        {
                            // Alerted enemies use the EnemyRing sprite and start an alpha fade to
                            // 120 over 1 s whenever the ring is back at full alpha and not fading.
                            if (EnemyRing != null)
                            {
                                if (EnemyRing.alpha == 255 && !EnemyRing.alphaShifting)
                                {
                                    EnemyRing.alpha = 180;
                                    EnemyRing.changeAlpha(120, 1d, gameTime);
                                }
                                EnemyRing.Draw(objectRect, Depth + 0.0002f, 0, Vector2.Zero, spritebatch, gameTime);
                            }
                        }
                    }
                }
                spritebatch.Draw(Sprites.dropshadow, ShadowRect, null, new Color(255, 255, 255, (int)shadowAlpha), 0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
            }
        }

        /// <summary>
        /// Gives the enemy an item to carry. The item is marked as alive but not yet existing in
        /// the world, so code elsewhere can release it. Draw shows keys above the head unless a
        /// shield is up.
        /// </summary>
        public virtual void AddItem(Item item)
        {
            theItem = item;
            theItem.Exists = false;
            theItem.alive = true;
            hasItem = true;
        }

        /// <summary>
        /// Marks the enemy as a special hostage target that carries the given item.
        /// </summary>
        public virtual void AddHostageItem(Item theItem)
        {
            HostageSpecial = true;
            HostageItem = theItem;
        }

        public virtual void AddHostageDialogues(List<Dialogue> theDialogues, bool selfDestruct)
        {
            HostageSpecial = true;
            HostageDialogues = theDialogues;
            SelfDestruct = selfDestruct;
        }

        /// <summary>
        /// Links a civilian as this enemy's hostage. checkAlive frees the civilian with these
        /// dialogues on death, and UniversalUpdate kills it if the enemy is alerted.
        /// </summary>
        public virtual void AddHostageAndHostageDialogues(Civilian theHostage, List<Dialogue> Dialogues, DialogueQueue Dqueue, bool selfDestruct)
        {
            theDialogues = Dqueue;
            HostageCiv = theHostage;
            HostageCiv.isEnemyHostage = true;
            hasHostage = true;
            HostageSpecial = true;
            HostageDialogues = Dialogues;
            SelfDestruct = selfDestruct;
        }

        /// <summary>
        /// Punch test against the full hit box, not the foot box. Returns true when the hit lands
        /// and subtracts the bullet's damage. Death bookkeeping is left to the next update.
        /// </summary>
        public virtual bool CheckFistBullet(Bullet bullet)
        {
            if (!bulletProof && bullet.bulletRect.Intersects(objectRect))
            {
                HP -= bullet.Damage;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Shotgun blast from the player. An enemy that is not yet alerted loses 2 HP, an alerted
        /// one loses 1. It is knocked back at speed 5 for 0.6 s, its reload restarts, and isHit and
        /// isKicked make the next update alert it and trigger the hit and kick events.
        /// </summary>
        public virtual void CheckShotgunHit(double gameTime, Vector2 JohnnyCenter)
        {
            if (!bulletProof)
            {
                if (!alerted) HP--;
                this.reloadtimeup = gameTime + this.reloadtime;
                this.CanDodge = false;
                KickKnockBack(JohnnyCenter, 5, 0.6);
                HP--;
                if (!(HP > 0))
                {
                    this.alive = false;
                }
                isHit = true;
                this.isKicked = true;
            }
        }

        /// <summary>
        /// Beam hit. Damage applies when the beam's line passes close enough to the hit box centre,
        /// as measured by the laser's CheckShortestDistance. The enemy is alerted, the shot event
        /// fires, and death is checked at once.
        /// </summary>
        public virtual void CheckRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
            if (!bulletProof)
            {
                if (Laser.CheckShortestDistance(Laser.slope, Laser.yIntercept, objectRect.Center, objectRect.Width))
                {
                    HP -= Laser.Damage;
                    alerted = true;
                    Events.EnemyisShot.Trigger(center, ThisEnemy);
                    checkAlive(ref Events);
                    velocity = Vector2.Zero;
                }
            }
        }

        /// <summary>
        /// Beams fired by enemies hurt this enemy the same way as the player's beam.
        /// </summary>
        public virtual void CheckEnemyRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
            CheckRifleHit(Laser, ref Events);
        }

        /// <summary>
        /// Plays the shield's current row once as its break animation and removes the shield. The
        /// base version always reports a break.
        /// </summary>
        public virtual bool CheckShield()
        {
            ShieldSprite.Animate(ShieldSprite.RowCode, false);
            hasShield = false;
            return true;
        }

        /// <summary>
        /// Explosion at the given point. A shield is broken but does not block the damage. The
        /// enemy is knocked away from the blast, loses ExplosionDamage and is checked for death.
        /// bulletProof is not consulted.
        /// </summary>
        public virtual void CheckExplosion(Vector2 center, int ExplosionDamage, int jumpspeed, double jumpTime, ref EventHolder events)
        {
            if (hasShield)
            {
                ShieldSprite.Animate(ShieldSprite.RowCode, false);
                hasShield = false;
            }
            KickKnockBack(center, jumpspeed, jumpTime);
            HP -= ExplosionDamage;
            checkAlive(ref events);
        }

        /// <summary>
        /// The shield gets its own MySprite built from the given one, so its animation state is
        /// kept per enemy.
        /// </summary>
        public virtual void AddShield(MySprite theSprite)
        {
            hasShield = true;
            ShieldSprite = new MySprite(theSprite);
        }

        /// <summary>
        /// Background collision for one substep. A sliding enemy that touches a cliff, on either
        /// axis, gives up all collision and patrolling and walks to its death. The cliff point,
        /// minus the world offset, is stored in AmbushRect's X and Y. Otherwise wall overlaps set
        /// the contact flag on the axis being moved.
        /// </summary>
        public virtual void CheckBGCollision(ref Background theBackground, Vector2 movementTrack)
        {
            bool Abyss = false;
            if (this.sliding)
            {
                Vector2 cliffCheck = theBackground.IntersectsCliff(CollisionRect, movementTrack);
                if (cliffCheck == Vector2.Zero)
                {
                    cliffCheck = theBackground.IntersectsCliff(YCollisionRect, movementTrack);
                }
                if (cliffCheck != Vector2.Zero)
                {
                    velocity = Vector2.Zero;
                    fallingdeath = true;
                    this.Patrols = false;
                    CantCollide = true;
                    CantCollideEver = true;
                    CantCollideJohnny = true;

                    AmbushRect.X = (int)(cliffCheck.X - movementTrack.X);
                    AmbushRect.Y = (int)(cliffCheck.Y - movementTrack.Y);
                    Abyss = true;
                }
            }
            if (!Abyss)
            {
                if (!isCollidingRight || !isCollidingLeft)
                {
                    if (theBackground.IntersectsBG(CollisionRect, movementTrack, true))
                    {
                        if (velocity.X > 0)
                        {
                            isCollidingRight = true;
                        }
                        else { isCollidingLeft = true; }
                    }
                }

                if (!isCollidingUp || !isCollidingDown)
                {
                    if (theBackground.IntersectsBG(YCollisionRect, movementTrack, true))
                    {
                        if (velocity.Y > 0)
                        {
                            isCollidingDown = true;
                        }
                        else { isCollidingUp = true; }
                    }
                }
            }
        }
        /// <summary>
        /// Springs an ambush once the player's position enters the scrolled AmbushRect. The enemy
        /// becomes alerted and vulnerable, jumps out in Direction with collisions off, and waits
        /// one jump length before firing. A zero-sized rectangle contains no point, so ordinary
        /// enemies never trigger here.
        /// </summary>
        public void AmbushUpdate(Vector2 movementTrack, double gameTime)
        {
            if (!alerted)
            {
                AmbushRect.X = (int)(OriginalRectPos.X) + (int)movementTrack.X;
                AmbushRect.Y = (int)(OriginalRectPos.Y) + (int)movementTrack.Y;

                if (AmbushRect.Contains((int)JohnnyPos.X, (int)JohnnyPos.Y))
                {
                    CantCollide = true;
                    alerted = true;
                    bulletProof = false;
                    reloadtimeup = JumpTimeConst + gameTime;
                    JumpStart(Direction, true);
                }
            }
        }

        /// <summary>
        /// Starts a stun slide. Movement is blocked, speed drops to one step, and StunSlideUpdate
        /// decays the given velocity by friction each call. The starting signs are recorded so the
        /// end can be detected.
        /// </summary>
        public void StunSlide(Vector2 velocity, Vector2 friction)
        {
            this.MoveStop = true;
            this.sliding = true;
            this.speed = 1;
            this.friction = friction;
            this.velocity = velocity;
            this.positiveX = false;
            this.positiveY = false;
            if (velocity.X >= 0f) this.positiveX = true;
            if (velocity.Y >= 0f) this.positiveY = true;
            this.slidefirstrun = true;
            tempVelocity = velocity;
        }

        /// <summary>
        /// Applies one step of friction and reports whether the slide is over, meaning both
        /// components have reached or crossed zero from their starting signs. For example, velocity
        /// (6,0) with friction (2,0) gives 4, 2, then 0, so it returns true on the third call.
        /// </summary>
        public bool StunSlideUpdate()
        {
            tempVelocity -= this.friction;
            this.velocity = tempVelocity;
            if (this.positiveX && this.positiveY && this.velocity.X <= 0 && this.velocity.Y <= 0) return true;
            else if (this.positiveX && !this.positiveY && this.velocity.X <= 0 && this.velocity.Y >= 0) return true;
            else if (!this.positiveX && this.positiveY && this.velocity.X >= 0 && this.velocity.Y <= 0) return true;
            else if (!this.positiveX && !this.positiveY && this.velocity.X >= 0 && this.velocity.Y >= 0) return true;
            else return false;
        }

        /// <summary>
        /// Lifts MoveStop immediately; the gameTime parameter is not read. Always returns true.
        /// </summary>
        public bool stopStun(MyGameTime gameTime)
        {
             
            MoveStop = false;
            return true;
        }

        public virtual void ForceRelease(MyGameTime gameTime) { }

        /// <summary>
        /// True when another enemy's foot box overlaps either of this enemy's axis boxes. The enemy
        /// is skipped by reference, so a list containing this enemy is fine.
        /// </summary>
        public bool isOverlappingWithOtherEnemies(List<Enemies> theseEnemies)
        {
            foreach (Enemies otherEnemy in theseEnemies)
            {
                if (otherEnemy != this)
                {
                    if (otherEnemy.CollisionRect.Intersects(this.CollisionRect))
                    {
                        return true;
                    }
                    else if (otherEnemy.CollisionRect.Intersects(this.YCollisionRect))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Treats the player's hostage as a wall, on the axis being moved. The hostage itself
        /// (isJohnnysHostage) skips the test.
        /// </summary>
        public virtual void HostageCollisionCheck(Enemies JohnnyHostage)
        {
            if (!isJohnnysHostage)
            {
                if (JohnnyHostage.CollisionRect.Intersects(CollisionRect))
                {
                    if (velocity.X > 0)
                    {
                        isCollidingRight = true;
                    }
                    else { isCollidingLeft= true; }
                }

                if (JohnnyHostage.CollisionRect.Intersects(YCollisionRect))
                {
                    if (velocity.Y > 0)
                    {
                        isCollidingDown = true;
                    }
                    else { isCollidingUp = true; }
                }
            }
        }

        public virtual void collideWith(Enemies enemy)
        {

        }

        /// <summary>
        /// Starts or extends the hurt tint. A new hurt starts at alpha 50 and blinks from the next
        /// interval; a repeat hit only pushes the end to 0.4 s from now.
        /// </summary>
        public void getHurt(double gametime)
        {
            if (!isHurt)
            {
                isHurt = true;
                hurtBlinkTimer = gametime + hurtBlinkTime;
                HurtColor = Color.Silver;
                HurtAlpha = 50;
            }
            unHurtTimer = gametime + 0.4;
        }

        /// <summary>
        /// Alternates the hurt alpha between 160 and 90 every hurtBlinkTime seconds. The blink
        /// timer advances by a fixed step instead of jumping to now, so missed intervals are
        /// toggled one per call.
        /// </summary>
        public void HurtUpdate(double gametime)
        {
            if(isHurt)
            {
                if(gametime > hurtBlinkTimer)
                {
                    hurtBlinkTimer += hurtBlinkTime;
                    if (HurtAlpha == 160) { HurtAlpha = 90; }
                    else { HurtAlpha = 160; }
                }
                if(gametime >= unHurtTimer)
                {
                    isHurt = false;
                }
            }
        }

        /// <summary>
        /// Contact with a mounted enemy. If the player touched it during a kick jump, the rider is
        /// kicked off once: a sideways velocity of 11 in the player's facing direction is stored,
        /// the enemy joins its lasso's list, and the player's jump ends. Otherwise a living or
        /// tripping rider that is not a hostage, lassoed or kicked dies on contact, and a player
        /// who is not invincible loses 1 HP and gets 1 s of invincibility.
        /// </summary>
        public virtual void KickedOnHorse(double gametime, Player Johnny)
        {
            if (Johnny.kickJump)
            {
                if (!beenKicked)
                {
                    Vector2 tempVelocity;
                    if (Johnny.FacingRight) tempVelocity = new Vector2(11, 0);
                    else tempVelocity = new Vector2(-11, 0);
                    this.tempVelocity = tempVelocity;
                    if (this.lasso.theseEnemies == null) this.lasso.theseEnemies = new List<Enemies>();
                    this.lasso.theseEnemies.Add(this);
                    this.kick = true;
                    Johnny.isJumping = false;
                    Johnny.kickJump = false;
                    this.beenKicked = true;
                }
            }
            else
            {
                if ((HP > 0 || trips) && !isHostage && !lassoed && !this.kick)
                {
                    HP = 0;
                    if (!Johnny.invincible)
                    {
                        Johnny.HP--;
                        Johnny.InvincibilityStart(1d, gametime);
                    }
                }
            }
        }

        /// <summary>
        /// Frame overrides checked before the normal walking frames. Knife and bomb agents hold an
        /// attack frame while firing. A Puncher's first attack loops rows 6 to 8 by facing, with
        /// left's row flipped for right. An aiming Coyote holds frame 1 of row 5.
        /// </summary>
        public virtual bool CustomAnimation() //do your animations and return false if nothing customized happened
        {
            if (this.fired && (ThisEnemy == EnemyType.KnifeAgent || ThisEnemy == EnemyType.BombAgent))
            {
                if (AttackType == 1)
                {
                    SpriteSheet.SetDefaultImage(1, 9);
                }
                else
                    SpriteSheet.SetDefaultImage(1, 5);
                return true;
            }

            else if (this.fired && ThisEnemy == EnemyType.Puncher && this.fireNumber == 1)
            {
                if (direction == UP)
                {
                    SpriteSheet.Animate(7, true);
                    SpriteSheet.SetDefaultImage(1, 8);
                }
                else if (direction == DOWN)
                {
                    SpriteSheet.Animate(6, true);
                    SpriteSheet.SetDefaultImage(1, 7);
                }
                else if (direction == LEFT)
                {
                    SpriteSheet.Animate(8, true);
                    SpriteSheet.SetDefaultImage(1, 9);
                }
                else
                {
                    SpriteSheet.Animate(8, true);
                    SpriteSheet.SetDefaultImage(1, 9);
                    SpriteSheet.PermanentlyFlip = true;
                }
                return true;
            }

            else if (this.targetAcquired && ThisEnemy == EnemyType.Coyote)
            {
                SpriteSheet.SetDefaultImage(1, 5);
                if (direction == RIGHT)
                {
                    SpriteSheet.PermanentlyFlip = true;
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Hook for types that explode on death; the base version does nothing.
        /// </summary>
        public virtual void ExplodingDeath() { }

        /// <summary>
        /// Hook for types that strike back; the base version does nothing.
        /// </summary>
        public virtual void CounterAttack(ref List<HitObjects> theObjects, ref Player Johnny, ref Background theBackground, double gameTime, ref List<Bullet> FiredBullets)
        {

        }

        /// <summary>
        /// Places the first gun smoke relative to position using the per-type offsets. Facing up
        /// parks it off screen at (-100,-100). Facing right mirrors the left offset across the hit
        /// box: the right edge minus the smoke width minus the left X offset.
        /// </summary>
        public virtual void GetGunsmokePos()
        {
            if (GunSmoke != null)
            {
                if (direction == DOWN)
                {
                    GunPos = position + GunPosDown;
                }
                else if (direction == UP)
                {
                    GunPos.X = -100f;
                    GunPos.Y = -100f;
                }
                else if (direction == LEFT)
                {
                    GunPos = position + GunPosLeft1;
                }
                else if (direction == RIGHT)
                {
                    GunPos.Y = position.Y + GunPosLeft1.Y;
                    GunPos.X = objectRect.X + objectRect.Width - GunSmoke.Width - GunPosLeft1.X;
                }
            }
        }

        /// <summary>
        /// Same placement rules as GetGunsmokePos for the second muzzle, using the second set of
        /// offsets and the first smoke's width.
        /// </summary>
        public virtual void GetGunsmoke2Pos()
        {
            if (GunSmoke != null)
            {
                if (direction == DOWN)
                {
                    GunPos2 = position + GunPosDown2;
                }
                else if (direction == UP)
                {
                    GunPos2.X = -100f;
                    GunPos2.Y = -100f;
                }
                else if (direction == LEFT)
                {
                   GunPos2 = position + GunPosLeft2;
                }
                else if (direction == RIGHT)
                {
                    GunPos2.Y = position.Y + GunPosLeft2.Y;
                    GunPos2.X = objectRect.X + objectRect.Width - GunSmoke.Width - GunPosLeft2.X;
                }
            }
        }

        /// <summary>
        /// Starts a fall. Elevation, alpha, shadow alpha and scale move linearly from start to end
        /// values over FallTime seconds at 60 steps per second. For example, elevation 20 to 0 over
        /// 0.2 s drops about 1.67 pixels per step. Except for bats, the enemy cannot see, be
        /// alerted or move meanwhile, and non-bosses forget that they were alerted. Requires a
        /// SpriteSheet.
        /// </summary>
        public void SetFall(double StartingElevation, double EndingElevation, double FallTime, double startScale, double endScale, byte startAlpha,
            byte endAlpha, byte startShadowAlpha, byte endShadowAlpha)
        {
            if (this.ThisEnemy != EnemyType.Bat)
            {
                if (!isBoss)
                {
                    alerted = false;
                }
                cantAlert = true;
                MoveStop = true;
                CantSee = true;
            }

            falling = true;
            Elevation = StartingElevation;
            ElevationDestination = EndingElevation;

            // The per-frame changes are signed end-minus-start, so rising falls and fade-ins work
            // as well. The byte operands are promoted to int before subtracting.
            dropDistPerFrame = (EndingElevation - StartingElevation) / FallTime / 60;

            this.alpha = startAlpha;
            this.shadowAlpha = startShadowAlpha;
            cumulativeAlpha = startAlpha;
            cumulativeShadowAlpha = startShadowAlpha;
            alphaPerFrame = (endAlpha - startAlpha) / FallTime / 60;
            shadowAlphaPerFrame = (endShadowAlpha - startShadowAlpha) / FallTime / 60;

            float dist = (float)(endScale - startScale);
            scalePerFrame = (float)(dist / FallTime / 60);
            
            // The sprite sheet takes relative scale changes, so the first step moves it from the
            // current scale to startScale.
            this.SpriteSheet.ChangeScale((float)(startScale - scale));
            this.scale = (float)startScale;
        }

        /// <summary>
        /// One fall step while elevated, while falling to death, or while climbing. It keeps
        /// collision off and advances elevation, scale (only above 1), alpha and shadow alpha. On
        /// reaching the destination a death fall removes the enemy, and any other fall snaps to a
        /// normal grounded look. On the first call after a finished fall, the flags set by SetFall
        /// are undone.
        /// </summary>
        public void FallUpdate()
        {
            if ((Elevation > 0f && falling) || (fallingdeath && falling) || (falling && dropDistPerFrame > 0))
            {
                CantCollide = true;
                Elevation += dropDistPerFrame;
                if (scale > 1f)
                {
                    scale += scalePerFrame;
                }

                // When the next step would leave 0 to 255, alpha is pinned to the bound and the
                // accumulator stops, so it is not reused.
                if (alpha + alphaPerFrame > 255)
                    alpha = 255;
                else if (alpha + alphaPerFrame < 0)
                    alpha = 0;
                else
                {
                    cumulativeAlpha += alphaPerFrame;
                    alpha = (byte)cumulativeAlpha;
                }

                // The shadow is capped at 150, which is the opacity it is set to on landing.
                if (shadowAlpha + shadowAlphaPerFrame > 150)
                    shadowAlpha = 150;
                else
                {
                    cumulativeShadowAlpha += shadowAlphaPerFrame;
                    shadowAlpha = (byte)cumulativeShadowAlpha;
                }

                if (Elevation <= ElevationDestination)
                {
                    if (fallingdeath)
                    {
                        this.RemoveThis = true;
                    }
                    else
                    {
                        alpha = 255;
                        shadowAlpha = 150;
                        Elevation = ElevationDestination;
                        scale = 1;
                    }
                }

                this.SpriteSheet.ChangeScale(scalePerFrame);
                this.SpriteSheet.alpha = alpha;
            }
            else if(this.falling)
            {
                CantCollide = false;
                CantSee = false;
                cantAlert = false;
                MoveStop = false;
                falling = false;
            }
        }

        /// <summary>
        /// Orders enemies by HP; the cases where HP differs are not settled by alive. A living
        /// enemy also ranks above a dead one whatever their HP. For example, a living enemy with 3
        /// HP compares greater than one with 5 HP that is dead. Two dead enemies compare equal.
        /// </summary>
        public int CompareTo(Enemies other)
        {
            if (HP > other.HP || (alive && !other.alive))
            {
                return 1;
            }

            else if ((HP == other.HP && alive && other.alive) || (!alive && !other.alive))
            {
                return 0;
            }

            else return -1;
        }

        /// <summary>
        /// Comparison for sorting by descending X: an enemy further left compares greater, so
        /// sorting with it puts the rightmost enemy first.
        /// </summary>
        public static int CompareXPos(Enemies object1, Enemies object2)
        {
            if (object1.position.X < object2.position.X)
            {
                return 1;
            }

            else if (object1.position.X == object2.position.X)
            {
                return 0;
            }

            else return -1;
        }
    }
}
