/*
 * Runs a boss enemy that cycles between jump charges at Johnny, a rock-spike path and thorn
 * volleys, and takes bullet damage only while stunned. In this class bulletProof is cleared only
 * when the boss is stunned, which happens when it stops after hitting a wall or object. Each frame
 * Update runs in a fixed order: the HP-quarter phase check, the active attack, the choice of a new
 * attack once the reload delay ends, boulder culling, the death blink, a sub-stepped move with
 * collision, and then bullet hits. The flags fired and otherFired share the counter fireNumber,
 * and KickKnockBack clears all three. Draw picks one of three sprite sheets from that same state.
 */
using System;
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
    /// The shared lists handed to the constructor (the enemy list, EnemySpawnlist, theObjects and
    /// ObjectSpawnlist) are stored as references, not copied. Boulders, targets and babies added
    /// through them, and enemies damaged through them, are seen by whatever else holds those lists.
    /// </summary>
    class BigBadCactus :Enemies
    {
        /// <summary>
        /// The enemy list passed by ref to the constructor. The movement loop walks it to prickle
        /// other enemies, and it is handed by ref to every Kickable boulder the boss spawns.
        /// </summary>
        List<Enemies> theEnemies;

        /// <summary>
        /// Seconds the boss stays stunned and open to bullets after a collision stop. It is 2 by
        /// default, and the constructor lowers it to 1.5 when difficulty is 1.
        /// </summary>
        private double StunTime = 2;
        /// <summary>
        /// Game time at which the current stun ends. It starts at 0, so the check in Update keeps
        /// clearing Stunned and restoring bulletProof on every frame until the first stun sets a
        /// later time.
        /// </summary>
        private double StunTimeUp;
        /// <summary>
        /// Kickable boulders created together with each CaveIn. Update removes dead ones each frame
        /// and kills any boulder whose hit box overlaps a boulder kept earlier in the list, so
        /// stacked drops leave only one.
        /// </summary>
        public List<HitObjects> SpawnedBoulders = new List<HitObjects>();
        /// <summary>
        /// True once reloadtimeup has been armed. Without it the idle delay would be pushed forward
        /// every frame and no attack would ever be chosen. It is cleared when the attack is picked.
        /// </summary>
        private bool reloadtimeSet;

        /// <summary>
        /// HP from the previous update. The phase check only runs on an update where HP differs
        /// from this value, so each change in HP is looked at once.
        /// </summary>
        private int LastHP;
        private Controls theControls;

        private MySprite RunSprite;
        private MySprite DeathSprite;
        public bool BountyMode;
        public List<DoorTarget> doorTargets;
        /// <summary>
        /// Set on each phase change and cleared once bounty mode has spawned that phase's door
        /// targets. It keeps the spawn from repeating while fireNumber stays at 5.
        /// </summary>
        private bool phasechange;
        public List<Enemies> EnemySpawnlist;
        /// <summary>
        /// Baby cacti waiting to enter play. Bounty phase spawns and the difficulty-1 stun throws
        /// add to it, and a phase change in bounty mode clears it. It is copied into EnemySpawnlist
        /// when every door target of a bounty phase is dead.
        /// </summary>
        public List<Enemies> CactiBabies;
        /// <summary>
        /// The code checks for 0 and 1. A value of 1 shortens the stun, adds an aimed thorn to
        /// every volley and allows baby cactus drops when stunned. Any value other than 0 also
        /// halves the volley interval to 0.5 seconds.
        /// </summary>
        private int difficulty;
        /// <summary>
        /// Threequarter's hp = 0;
        /// half hp = 1;
        /// quarter hp = 2
        /// </summary>
        private int PhaseNum;
        /// <summary>The boss cactus' flower rocks and exposed crystals</summary>
        public List<HitObjects> theObjects;
        /// <summary>
        /// Spawn list passed by ref to every CaveIn this boss creates, together with that CaveIn's
        /// boulder.
        /// </summary>
        public List<HitObjects> ObjectSpawnlist;
        /// <summary>rock mine pathway</summary>
        private bool otherFired;
        /// <summary>
        /// Johnny's position with the movement track taken out, stored when the spike path begins.
        /// Each step adds the current track back before moving, so the path still heads to where he
        /// stood even if the view has scrolled since.
        /// </summary>
        private Vector2 oldJohnnyPos;

                /// <summary>
                /// Wires the boss to the shared lists, events and controls, then fixes its stats:
                /// bullet-proof, prickle-resistant, not kickable and not hostageable, with a boss
                /// flag and ID -1. HP, MaxHP and LastHP all start at the given health. The world
                /// position is pos plus OMT, and the same sum seeds lastposition and FixedPosition
                /// so the first collision pass has a previous position to fall back to.
                /// </summary>
                public BigBadCactus(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT,
                    ref EventHolder events, ref List<Enemies> Enemies, ref Controls Contrls,
                    List<Enemies> EnemySpawnList, List<HitObjects> ObjectList, List<HitObjects> ObjectSpawnList, bool bountyMode, int Difficulty)
                {
                    difficulty = Difficulty;
                    // Difficulty 1 shortens the stun window before anything else uses StunTime.
                    if (difficulty == 1)
                    {
                        StunTime = 1.5;
                    }
                    CactiBabies = new List<Enemies>();
                    EnemySpawnlist = EnemySpawnList;
                    ObjectSpawnlist = ObjectSpawnList;
                   
                    theObjects = ObjectList;
                    BountyMode = bountyMode;
                    eventHolder = events;
                    canBeKicked = false;
                    theControls = Contrls;
                    Sprites = sprites;
                    theEnemies = Enemies;
                    rotation = 0;
                    spriteSheetScaleX = 4;
                    spriteSheetScaleY = 5;
                    this.isBoss = true;
                    //creates his position
                    position = pos + OMT;
                    lastposition = pos + OMT; //sets a starting point to use when resolving collisions;
                    FixedPosition = pos + OMT;
                    Loaded = true;
                    
                                        // rand only picks the attack type after the reload delay.
                                        // Boulder patterns and stun throws draw from
                                        // Events.RandomGenerator instead.
                                        rand = new Random();
                    reloadtimeup = 0;
                    DodgeTimer = 0;
                    animationTimer = 0;
                    originalMovementTrack = OMT;
                    NotHostageable = true;
                    bulletProof = true;
                    prickleResistant = true;
                    //gets the cactus texture
                    sprite = sprites.bigbadcactus;
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;//enemy movement rate
                    speed = speedDefault;//changes movement rate to default
                    // reloadtime (3) is the idle wait in seconds before each attack choice, and
                    // aimerTimeConst (1.5) is the interval between re-aims at Johnny while
                    // walking. JumpSpeed starts at 5 and is raised to 7 in Update once HP is at or
                    // below half.
                    reloadtime = 3;
                    JumpSpeed = 5;
                    JumpTimeConst = 99;
                    DodgeTimerConst = 1.5;
                    aimerTimeConst = 1.5;
                    PhaseNum = 0;
                    defaultJumpSpeed = JumpSpeed;
                    DefaultJumpTimeConst = JumpTimeConst;
                    // All three sheets cut the same texture with identical rectangles and differ
                    // only in their last value. SpriteSheet covers walking, stun and the frozen
                    // death frame. RunSprite covers jumps and standing volleys. DeathSprite plays
                    // the death animation until blinking starts.
                    SpriteSheet = new MySprite(sprites.bigbadcactus, 4, 8, 1, new Rectangle(0, 50, 100, 50), new Rectangle(0, 50, 100, 50), new Rectangle(0, 0, 100, 100), 0.3);
                    RunSprite = new MySprite(sprites.bigbadcactus, 4, 8, 1, new Rectangle(0, 50, 100, 50), new Rectangle(0, 50, 100, 50), new Rectangle(0, 0, 100, 100), 0.1);
                    DeathSprite = new MySprite(sprites.bigbadcactus, 4, 8, 1, new Rectangle(0, 50, 100, 50), new Rectangle(0, 50, 100, 50), new Rectangle(0, 0, 100, 100), 0.8);
                    // The hit box and foot box come from the sheet at the start position.
                    // Collision with Johnny, objects, other enemies and bullets in Update all uses
                    // the foot box, CollisionRect.
                    objectRect = SpriteSheet.HitBox(position);
                    CollisionRect = SpriteSheet.FootBox(position);
                    spriteWidth = SpriteSheet.Width;
                    spriteHeight = SpriteSheet.Height;
                    healthBar = new HealthBar(health, spriteWidth, 10, sprites);
                    HP = health;
                    LastHP = HP;
                    MaxHP = HP;
                    center.X = position.X + (spriteWidth / 2);
                    center.Y = position.Y + (spriteHeight / 2);
                    origin.X = spriteWidth / 2;
                    origin.Y = spriteHeight / 2;
                    BGheight = events.BGheight();
                    // Draw depth is taken from the foot line, position.Y plus the sprite height,
                    // so the boss layers by where it stands.
                    Depth = eventHolder.FindDepth(position.Y + spriteHeight);
                    YCollisionRect = this.CollisionRect;
                    // Look-ahead boxes start as copies of the foot box and are stretched to three
                    // hit-box widths on their axis. The movement loop repositions them each
                    // sub-step to flag objects that are near but not yet touching.
                    CouldCollideX = this.CollisionRect;
                    CouldCollideX.Width = objectRect.Width * 3;
                    CouldCollideY = this.CollisionRect;
                    CouldCollideY.Height = objectRect.Width * 3;
                    doorTargets = new List<DoorTarget>();
                    ID = -1;
                    
                }
        /// <summary>
        /// Runs the boss for one frame. Nothing happens while cantAlert is set. Phase changes and
        /// attacks also need HP above zero and alerted, and alerted is set when a hit is reported
        /// at the end of this method. Johnny's foot centre is read first because every attack aims
        /// at it.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
                {
                    JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);

                    // alive drops as soon as HP is zero, but the boss is only flagged for removal
                    // after the blink and death timers further down.
                    if (!(HP > 0))
                    {
                        alive = false;
                    }
                    if (!cantAlert)
                    {

                        if (HP > 0 && alerted)
                        {
                            //phase checking
                            if (LastHP != HP && ((HP <= MaxHP * 3 / 4 && PhaseNum == 0) || (HP <= MaxHP / 2 && PhaseNum == 1) || (HP <= MaxHP / 4 && PhaseNum == 2)))
                            {
                                // A phase change cancels any jump and kick, kills every object
                                // flagged bulletDepthflag, and starts the thorn volley through
                                // fired. It also walks the boss toward Johnny, and the first
                                // volley waits four seconds.
                                PhaseNum++;
                                fired = true;
                                isKicked = false;
                                JumpStop();
                                foreach (HitObjects o in theObjects)
                                {
                                    if (o.bulletDepthflag)
                                    {
                                        o.HP = 0;
                                    }
                                }
                                MoveStart(JohnnyPos);
                                targetTimer = gameTime + 4;
                                // In bounty mode the boss is sent to a fixed point offset by the
                                // movement track and held there with PermanentDestination. The
                                // first volley then waits eleven seconds instead of four.
                                if (BountyMode)
                                {
                                    AddDestination(new Vector3(440, 400, 0), movementTrack);
                                    PermanentDestination = true;
                                    MoveStart(new Vector2(500 + movementTrack.X, 400 + movementTrack.Y));
                                    targetTimer = gameTime + 11;
                                }
                                // Each new phase starts un-stunned, bullet-proof and at default
                                // speed, even if the damage that caused it came during a stun.
                                Stunned = false;
                                bulletProof = true;
                                speed = speedDefault;
                                phasechange = true;
                            }
                            // Recorded after the phase check so the next frame reacts only to new
                            // damage.
                            LastHP = HP;
                            if (HP <= MaxHP / 2)
                            {
                                JumpSpeed = 7;
                            }
                            // Bounty phases run through this block while the volley is active.
                            // After the fifth volley, door targets and baby cacti are spawned by
                            // HP band. The volley then keeps firing until every target has been
                            // destroyed.
                            if (BountyMode && fired)
                            {
                                // fireNumber is read here before the volley code below increments
                                // it, so this fires on the first frame after the fifth volley was
                                // counted. phasechange limits it to once per phase, and the hold
                                // on the destination is released at the same time.
                                if (phasechange&&fireNumber==5)
                                {
                                    PermanentDestination = false;
                                    CactiBabies.Clear();
                                    phasechange = false;
                                    // HP bands are tested from lowest upward. At or below a
                                    // quarter gives four targets and eight babies. At or below
                                    // half gives three targets and four babies. At or below three
                                    // quarters gives two targets and four babies.
                                    if (HP <= MaxHP / 4)
                                    {
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 5, theBackground.GetCoordinate(4, 7), ref Events, ref theControls.myGameTime));
                                        // Each target is read back from the end of HitObjects
                                        // right after Add. doorTargets therefore holds the same
                                        // objects the level updates, and their alive flags can be
                                        // watched below.
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 5, theBackground.GetCoordinate(8, 3.8), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 0.15, theBackground.GetCoordinate(4, 3.8), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 0.15, theBackground.GetCoordinate(8, 7), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        // The babies are only constructed here and kept in
                                        // CactiBabies. They do not join EnemySpawnlist until all
                                        // of this phase's targets are dead.
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(2, 2), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(10, 2), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(2, 10), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(10, 10), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(1, 5), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(1, 8), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(11, 5), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(11, 8), movementTrack, ref Events, ref Johnny));
                                    }
                                    else if (HP <= MaxHP / 2)
                                    {
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 0.2, theBackground.GetCoordinate(4, 7), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 0.2, theBackground.GetCoordinate(8, 3.8), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 0.2, theBackground.GetCoordinate(2.2, 2), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(2, 2), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(10, 2), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(2, 10), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(10, 10), movementTrack, ref Events, ref Johnny));                         
                                    }
                                    else if (HP <= MaxHP *3/ 4)
                                    {
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 0.2, theBackground.GetCoordinate(4, 3.8), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        HitObjects.Add(new DoorTarget(Sprites.CactusFlower, 0.2, theBackground.GetCoordinate(8, 7), ref Events, ref theControls.myGameTime));
                                        doorTargets.Add((DoorTarget)HitObjects[HitObjects.Count - 1]);
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(2, 2), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(10, 2), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(2, 10), movementTrack, ref Events, ref Johnny));
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 1, theBackground.GetCoordinate(10, 10), movementTrack, ref Events, ref Johnny));
                                    }
                                    // Each new target gets the current movement track and Johnny
                                    // before its first update.
                                    foreach (DoorTarget dt in doorTargets)
                                    {
                                        dt.MovementTrackUpdate(movementTrack, ref Johnny);
                                    }
                                }
                                // Counts dead targets. Example: with three targets and two dead,
                                // nothing happens. When all are dead, they are flagged for removal
                                // and permanent death, and the list is emptied. The volley then
                                // stops with fireNumber back at 0, and the waiting babies are
                                // queued for spawning. The alive check keeps a dying boss from
                                // releasing them.
                                if (doorTargets != null && doorTargets.Count > 0 && alive)
                                {
                                    int tempToRemove = 0;
                                    foreach (DoorTarget dt in doorTargets)
                                    {
                                        DoorTarget d = dt;
                                        if (!d.alive)
                                        {
                                            tempToRemove++;

                                        }
                                    }
                                    if (tempToRemove == doorTargets.Count)
                                    {
                                        foreach (DoorTarget dt in doorTargets)
                                        {
                                            DoorTarget d = dt;
                                            d.RemoveThis = true;
                                            d.permanentDeath = true;
                                        }
                                        doorTargets.Clear();
                                        fired = false;
                                        fireNumber = 0;
                                        EnemySpawnlist.AddRange(CactiBabies);
                                    }
                                }
                            }
                            // Thorn volley: each time targetTimer passes, the boss stops in place
                            // and fires. The next volley is scheduled 1 second later on difficulty
                            // 0 and 0.5 seconds later otherwise.
                            if (fired)
                            {
                                if (gameTime > targetTimer)
                                {
                                    if (difficulty == 0)
                                    {
                                        targetTimer = gameTime + 1;
                                    }
                                    else
                                    {
                                        targetTimer = gameTime + 0.5;
                                    }
                                    isJumping = false;
                                    velocity = Vector2.Zero;
                                    // Difficulty 1 adds a thorn aimed at Johnny to every volley,
                                    // at a third of its starting velocity.
                                    if (difficulty == 1)
                                    {
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), JohnnyPos, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        // The division runs first, then the multiply, so a
                                        // velocity of (6, 0) becomes (2, 0). The same scaling
                                        // pattern sets a third, half or two thirds speed on the
                                        // throws below.
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 2;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                    }
                                    // Volleys alternate on fireNumber parity. Even volleys throw
                                    // four thorns along the axes at two thirds speed, plus an
                                    // aimed thorn at half speed on difficulty 0. Odd volleys throw
                                    // four diagonal thorns at a third. Each target point sits one
                                    // pixel from the boss's foot centre, which gives the throw its
                                    // direction.
                                    if (fireNumber % 2 == 0)
                                    {
                                        if (difficulty == 0)
                                        {
                                            FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), JohnnyPos, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 3;
                                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                        }
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X + 1, CollisionRect.Center.Y), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 4;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X - 1, CollisionRect.Center.Y), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 4;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y + 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 4;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 4;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                    }
                                    else
                                    {
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X + 1, CollisionRect.Center.Y + 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 2;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X + 1, CollisionRect.Center.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 2;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X - 1, CollisionRect.Center.Y + 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 2;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                        FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, new Vector2(CollisionRect.Center.X, CollisionRect.Center.Y), new Vector2(CollisionRect.Center.X - 1, CollisionRect.Center.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                        FiredBullets[FiredBullets.Count - 1].velocity = FiredBullets[FiredBullets.Count - 1].velocity / 6 * 2;
                                        FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 5);
                                    }
                                    
                                    // Outside bounty mode, volleys 8, 12, 16 and so on also drop
                                    // boulders around Johnny, in one of three patterns picked at
                                    // random. These are the counts at least 5 that divide by 4, so
                                    // count 4 is skipped.
                                    if (BountyMode == false && fireNumber >= 5 && fireNumber % 4 == 0)
                                    {
                                        int toThrow = Events.RandomGenerator.Next(3);
                                        if (toThrow == 0)
                                        {
                                            // Every CaveIn gets a fresh Kickable by ref, and the
                                            // same boulder is also kept in SpawnedBoulders for the
                                            // overlap cull. The drop point is Johnny's foot centre
                                            // less half the drop-shadow size, which centres the
                                            // shadow on him, with the movement track subtracted.
                                            // Pattern 0 drops five: one on Johnny and four at the
                                            // diagonal corners 100 pixels away.
                                            HitObjects registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            SpawnedBoulders.Add(registered);
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            SpawnedBoulders.Add(registered);
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 + 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            SpawnedBoulders.Add(registered);
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            SpawnedBoulders.Add(registered);
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 + 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            SpawnedBoulders.Add(registered);
                                        }
                                        else if (toThrow == 1)
                                        {
                                            // Pattern 1 drops six: the four diagonal corners plus
                                            // points 130 pixels straight above and below Johnny,
                                            // leaving his own spot clear.
                                            HitObjects registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            SpawnedBoulders.Add(registered);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            SpawnedBoulders.Add(registered);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 + 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            SpawnedBoulders.Add(registered);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            SpawnedBoulders.Add(registered);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 + 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            SpawnedBoulders.Add(registered);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 0 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 + 130 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                            registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            SpawnedBoulders.Add(registered);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 0 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 130 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        }
                                        else if (toThrow == 2)
                                        {
                                            // Pattern 2 drops a single boulder on Johnny.
                                            HitObjects registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                            SpawnedBoulders.Add(registered);
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        }
                                    }
                                    // Incremented after firing, so the parity and boulder checks
                                    // above saw the number of volleys fired before this one.
                                    fireNumber++;
                                }

                            }
                            else
                            {
                                // Stun trigger: the boss is not already stunned, and its last
                                // movement hit something other than Johnny and left velocity at
                                // zero. While jumping, the collision code zeroes velocity on a
                                // blocked axis and calls JumpStop, which is how a charge into a
                                // wall leads here.
                                if (!Stunned && !wasCollidingJohnny && wasColliding&&velocity==Vector2.Zero)
                                {
                                    Events.EnemyShootsShotgun.Trigger(Vector2.Zero, EnemyType.AxeMan);
                                    int toThrow;
                                    // Difficulty 1 draws from five outcomes, which adds the two
                                    // baby cactus drops (3 and 4). Otherwise only the three
                                    // boulder patterns can come up.
                                    if (difficulty == 1)
                                    {
                                        toThrow = Events.RandomGenerator.Next(5);
                                    }
                                    else
                                    {
                                        toThrow = Events.RandomGenerator.Next(3);
                                    }
                                    // Pattern 0 here drops three boulders: on Johnny, 100 pixels
                                    // up-left of him and 100 pixels down-right.
                                    if (toThrow == 0)
                                    {
                                        HitObjects registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        SpawnedBoulders.Add(registered);
                                        registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        SpawnedBoulders.Add(registered);
                                        registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 + 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        SpawnedBoulders.Add(registered);
                                    }
                                    else if (toThrow == 1)
                                    {
                                        // Pattern 1 drops four: the up-left and up-right corners
                                        // plus points 130 pixels above and below Johnny.
                                        HitObjects registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        SpawnedBoulders.Add(registered);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        SpawnedBoulders.Add(registered);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 100 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 100 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        SpawnedBoulders.Add(registered);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 0 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 + 130 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                        registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        SpawnedBoulders.Add(registered);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 + 0 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - 130 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                    }
                                    else if (toThrow == 2)
                                    {
                                        HitObjects registered = new Kickable(Sprites.BoulderKick, 160, this.position, ref Events, ref theControls.myGameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref Sprites);
                                        SpawnedBoulders.Add(registered);
                                        HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - movementTrack.Y), 3, 0, 1, false, ref ObjectSpawnlist, ref registered, ref Sprites, ref FiredBullets, ref Events, ref theControls.myGameTime));
                                    }
                                    else if (toThrow == 3)
                                    {
                                        // Options 3 and 4 add a MeleeEnemy at Johnny's foot centre
                                        // to CactiBabies and give it the same SetFall call. The
                                        // two differ only in their first and third constructor
                                        // values.
                                        CactiBabies.Add(new MeleeEnemy(8, ref Sprites, 2,JohnnyPos, movementTrack, ref Events, ref Johnny));
                                        CactiBabies[CactiBabies.Count-1].SetFall(200, 0, 1, 2, 1, 0, 255, 255, 100);
                                        
                                    }
                                    else if (toThrow == 4)
                                    {
                                        CactiBabies.Add(new MeleeEnemy(28, ref Sprites, 1, JohnnyPos, movementTrack, ref Events, ref Johnny));
                                        CactiBabies[CactiBabies.Count - 1].SetFall(200, 0, 1, 2, 1, 0, 255, 255, 100);
                                        
                                    }
                                    // Whatever was thrown, the boss stays stunned and loses
                                    // bullet-proofing for StunTime seconds, the only window in
                                    // which bullets cost it HP.
                                    Stunned = true;
                                    StunTimeUp = StunTime + gameTime;
                                    bulletProof = false;            
                                }
                                if (StunTimeUp <= gameTime)
                                {
                                    Stunned = false;
                                    bulletProof = true;
                                }
                                // Outside a volley, the boss re-targets Johnny every
                                // aimerTimeConst seconds when it is neither jumping nor stunned,
                                // walking toward his current foot centre.
                                if (!isJumping && !Stunned && aimerTime <= gameTime)
                                {
                                    aimerTime = gameTime + aimerTimeConst;
                                    MoveStart(JohnnyPos);

                                }
                            }
                            // Jump and FallUpdate run every frame, whichever attack state is
                            // active.
                            Jump(gameTime);
                            FallUpdate();

                            // wasCollidingJohnny was set during the previous update's movement
                            // loop and is cleared at the end of Update, so contact is handled one
                            // frame later. On contact, unless Johnny is invincible, a bullet is
                            // added at his foot centre. He is then knocked back from the boss
                            // centre and made to jump, and the controls mode is switched.
                            if (!Johnny.invincible && wasCollidingJohnny)
                            {

                                FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));


                                Johnny.KickKnockBack(center);
                                theControls.SetMode(4, theControls.LevelSelect);
                                Johnny.Jump(gameTime);
                            }
                            // Rock-spike path: a step runs each time targetTimer passes, counted
                            // by fireNumber from 0 up to 7. Steps 0 and 3 call SetFall with 0 and
                            // then 80 or 100. Steps 1 and 4 pass the current Elevation and 0, and
                            // Draw raises the walking sprite by Elevation. The remaining steps
                            // only wait 0.3 seconds.
                            if (otherFired)
                            {
                                if (gameTime >= targetTimer)
                                {
                                    if (fireNumber == 0)
                                    {
                                        SetFall(0, 80, 0.3, 1, 1, 255, 255, shadowAlpha, shadowAlpha);
                                        targetTimer = gameTime + 0.3;
                                    }
                                    else if (fireNumber == 1)
                                    {
                                        SetFall(Elevation, 0, 0.2, 1, 1, 255, 255, shadowAlpha, shadowAlpha);
                                        targetTimer = gameTime + 0.2;
                                    }
                                    else if (fireNumber == 3)
                                    {
                                        SetFall(0, 100, 0.3, 1, 1, 255, 255, shadowAlpha, shadowAlpha);
                                        targetTimer = gameTime + 0.3;
                                    }
                                    else if (fireNumber == 4)
                                    {
                                        SetFall(Elevation, 0, 0.2, 1, 1, 255, 255, shadowAlpha, shadowAlpha);
                                        targetTimer = gameTime + 0.3;
                                    }
                                    else
                                    {
                                        targetTimer = gameTime + 0.3;
                                    }
                                    fireNumber++;
                                    // From the step that brings fireNumber to 2 onward, the boss
                                    // is pointed at the stored spot and a delayed spike is placed
                                    // ahead of it along velocity, 100 pixels per count. With
                                    // velocity (1, 0) and fireNumber 3, the spike lands 300 pixels
                                    // right of the centre. Counts 2 to 7 give six spikes in all.
                                    if (fireNumber > 1)
                                    {
                                        MoveStop = false;
                                        MoveStart(oldJohnnyPos + movementTrack);
                                        Tomahawk spike = new Tomahawk(1, Sprites.RockSpike, Vector2.Zero, Vector2.Zero, false, true, 1, movementTrack, gameTime, ref FiredBullets);
                                        HitObjects.Add(new DelayBullet(new Vector2(center.X + velocity.X * 100 * fireNumber, center.Y + velocity.Y * 100 * fireNumber), movementTrack, spike, Sprites.RockSpikeDirt, 1, 1, 10, ref theControls.myGameTime, ref Events, ref FiredBullets, false));
                                        // The Tomahawk is handed to DelayBullet as a reference, so
                                        // setting absorbsBullets after the call still reaches the
                                        // queued spike.
                                        spike.absorbsBullets = true;
                                        
                                    }
                                    // MoveStart set velocity only so the spike could be placed
                                    // along it. Velocity is zeroed and MoveStop set right after,
                                    // keeping the boss still between steps.
                                    MoveStop = true;
                                    velocity = Vector2.Zero;
                                    // Count 7 ends the path, resets the shared counter, and frees
                                    // the boss to move and to arm the reload delay again.
                                    if (fireNumber == 7)
                                    {
                                        fireNumber = 0;
                                        otherFired = false;
                                        MoveStop = false;
                                    }
                                }
                            }
                            // With no attack running, the reload delay of reloadtime seconds is
                            // armed once the boss is neither stunned nor jumping. When the delay
                            // expires, a new attack is chosen.
                            if (!fired && !otherFired)
                            {
                                if (!Stunned && !isJumping && reloadtimeSet == false)
                                {
                                    reloadtimeSet = true;
                                    reloadtimeup = gameTime + reloadtime;
                                }
                                if (reloadtimeup <= gameTime && reloadtimeSet == true)
                                {
                                    reloadtimeSet = false;
                                    // rand.Next(4) returns 0 to 3. A 0 (one chance in four) starts
                                    // the spike path toward Johnny's track-free position. Any of 1
                                    // to 3 starts a jump at his foot centre.
                                    AttackType = rand.Next(4);
                                    fireNumber = 0;
                                    switch (AttackType)
                                    {
                                        case 0:
                                            oldJohnnyPos = Johnny.position - movementTrack;
                                            otherFired = true;
                                            break;
                                        default:
                                            JumpStart(JohnnyPos);
                                            break;
                                    }
                                }

                            }


                        }
                        // Culls boulders: dead ones are removed, and each live one is tested
                        // against the rectangles of boulders already kept this pass. An
                        // overlapping boulder is killed and removed. For example, with A, B and C
                        // where B overlaps A, A is kept, B goes, and C is tested only against A.
                        // i-- revisits the index the next boulder shifted into.
                        List<Rectangle> BouldersRects = new List<Rectangle>();
                        for (int i = 0; i < SpawnedBoulders.Count; i++)
                        {
                            if (!SpawnedBoulders[i].alive)
                            {
                                SpawnedBoulders.Remove(SpawnedBoulders[i]);
                                i--;
                            }
                            else
                            {
                                bool boulderRemoved = false;
                                foreach (Rectangle r in BouldersRects)
                                {
                                    if (SpawnedBoulders[i].objectRect.Intersects(r))
                                    {
                                        SpawnedBoulders[i].alive = false;
                                        SpawnedBoulders.Remove(SpawnedBoulders[i]);
                                        i--;
                                        boulderRemoved = true;
                                        break;
                                    }
                                }
                                if (!boulderRemoved)
                                    BouldersRects.Add(SpawnedBoulders[i].objectRect);
                            }

                        }



                        //Blinking Effect on death
                        if (HP <= 0 && !blinking)
                        {
                            // When HP first reaches zero, a 2.4-second timer starts. Once it
                            // expires and the boss is not mid-jump, it stops colliding and being
                            // kickable and starts blinking. The death timer is then set for 1.5
                            // seconds.
                            if (!blinkTimerSet)
                            {
                                blinkTimer = gameTime + 2.4;
                                blinkTimerSet = true;
                            }
                            else if (blinkTimer <= gameTime && !isJumping)
                            {
                                blinking = true;
                                deathTimer = gameTime + 1.5;
                                deathTimerSet = true;
                                CantCollideEver = true;
                                CantCollide = true;
                                CantCollideJohnny = true;
                                canBeKicked = false;
                                CanDodge = false;
                                visible = true;
                                blinkTimer = gameTime + 0.1;
                            }
                        }

                        if (blinking)
                        {
                            // Blinking toggles visible every 0.1 seconds until the death timer
                            // removes the boss.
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
                        // A destination, such as the bounty-mode point set on a phase change, is
                        // followed only while HP is above zero.
                        if (hasDestination && HP > 0)
                        {
                            DestinationUpdate(movementTrack, gameTime);
                        }

					    setSight();
                        // Moves in speed sub-steps of one velocity each, with speed 1 by default,
                        // and tests each axis on its own. CollisionRect uses the new X with the
                        // last Y, and YCollisionRect uses the last X with the new Y. A block on
                        // one axis therefore undoes only that axis, and the boss slides along
                        // walls.
                        for (int i = 0; i < speed; i++)
                        {
                            
                            // Flags are cleared on every sub-step, so wasColliding below reflects
                            // only the last one.
                            isCollidingUp = false;
                            isCollidingDown = false;
                            isCollidingLeft = false;
                            isCollidingRight = false;
                            couldCollideXleft = false;
                            couldCollideXright = false;
                            couldCollideYup = false;
                            couldCollideYdown = false;
                            //calculate new position if NOT colliding on the next update
                            position.X = position.X + velocity.X;
                            position.Y = position.Y + velocity.Y;
                            //set next update collision rectangles
                            CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                            // The look-ahead boxes are placed from lastposition, the X box
                            // starting one foot-box width to the left and the Y box one foot-box
                            // height above.
                            CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                            CouldCollideX.Y = CollisionRect.Y;
                            YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                            CouldCollideY.X = (int)lastposition.X;
                            CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                            // Collision is skipped for a dead boss and while CantCollide is set,
                            // which the death sequence sets.
                            if (HP > 0 && !CantCollide)
                            {

                                //calculate collisions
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

                                foreach (HitObjects h in HitObjects)
                                {

                                    // Solid kickable objects touching the foot box are destroyed
                                    // by setting their HP to 0, so the boss tramples boulders
                                    // instead of stopping. Among hit objects, only non-kickable
                                    // ones block its movement.
                                    if (h.collision && h.objectRect.Intersects(this.CollisionRect) && h.isKickable)
                                    {
                                        h.HP = 0;
                                    }
                                    else if (!h.isKickable)
                                    {
                                        if (!isCollidingRight || !isCollidingLeft)
                                        {
                                            if (h.collision && h.objectRect.Intersects(CollisionRect))
                                            {
                                                // A solid overlap blocks the side the boss is
                                                // heading toward. When velocity.X is 0, the left
                                                // side is the one flagged.
                                                if (velocity.X > 0)
                                                {
                                                    isCollidingRight = true;
                                                }
                                                else
                                                {

                                                    isCollidingLeft = true;
                                                }
                                            }
                                            else if ((!couldCollideXright || !couldCollideXleft))
                                            {
                                                if (CouldCollideX.Intersects(h.objectRect))
                                                {
                                                    // Near-miss flags record which side a close object
                                                    // lies on, by comparing lastposition with that
                                                    // object's centre. An object exactly level with it
                                                    // sets neither flag.
                                                    if (lastposition.X < h.center.X)
                                                    {
                                                        couldCollideXright = true;
                                                    }
                                                    else if (lastposition.X > h.center.X)
                                                    {
                                                        couldCollideXleft = true;
                                                    }
                                                }
                                            }
                                        }
                                        if ((!isCollidingUp || !isCollidingDown))
                                        {
                                            if (h.collision && h.objectRect.Intersects(YCollisionRect))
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
                                            else if ((!couldCollideYup || !couldCollideYdown))
                                            {
                                                if (CouldCollideY.Intersects(h.objectRect))
                                                {
                                                    if (lastposition.Y < h.center.Y)
                                                    {
                                                        couldCollideYdown = true;
                                                    }
                                                    else if (lastposition.Y > h.center.Y)
                                                    {
                                                        couldCollideYup = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Other enemies without prickleResistant that overlap the foot box
                            // lose 10 HP on every sub-step. If still alive, they are checked for
                            // death and marked as hit and kicked.
                            foreach (Enemies e in theEnemies)
                            {
                                if (this != e && e.prickleResistant == false && e.objectRect.Intersects(CollisionRect) || isHostage)
                                {
                                    //prickles enemies that walk upon it
                                    if (e.isHostage)
                                        tempHP -= 10;
                                    else
                                        e.HP -= 10;

                                    if (e.alive)
                                    {
                                        e.checkAlive(ref Events);
                                        e.isHit = true;
                                        e.isKicked = true;
                                    }
                                }
                            }

                            // A blocked axis is stepped back by that axis of velocity, which
                            // returns it to its value before this sub-step. During a jump, the
                            // blocked component is also zeroed, which can leave velocity at zero
                            // for the stun check.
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

                            // Any block ends the jump and sets wasColliding. The stun trigger
                            // reads it on the next frame, before that frame's movement.
                            if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                            {
                                JumpStop();
                                wasColliding = true;
                            }
                            else
                            {
                                wasColliding = false;
                            }

                            // Saved after resolution so the next sub-step's cross-axis boxes start
                            // from a position that did not collide.
                            lastposition = position;
                        }

                        // The hit box, foot box and centre are rebuilt from the final position.
                        // From here on, center follows the foot box rather than the sprite centre
                        // set in the constructor.
                        posLastUpdate = position;
                        objectRect = SpriteSheet.HitBox(position);
                        CollisionRect = SpriteSheet.FootBox(position);
                        center.X = CollisionRect.Center.X;
                        center.Y = CollisionRect.Center.Y;

                        // Only the first good, live bullet touching the foot box is handled each
                        // frame, and the loop breaks after it. That bullet is always consumed. A
                        // dummy does nothing more. A real bullet costs HP only while bulletProof
                        // is off, and otherwise it plays a wood hit sound.
                        shot = false;
                        foreach (Bullet b in FiredBullets)
                        {

                            if (b.Good && b.alive && HP > 0 && b.bulletRect.Intersects(CollisionRect))
                            {
                                b.alive = false;
                                if (!b.dummy)
                                {
                                    if (!bulletProof)
                                    {
                                        Events.EnemyisShot.Trigger(center, EnemyType.BadCactus);
                                        
                                        HP -= b.Damage;
                                        getHurt(gameTime);
                                    }
                                    else
                                    {
                                        Events.ObjectHit.Trigger(center, SoundEvent.SoundSet.Wood);
                                    }
                                    shot = true;
                                }
                                break;
                            }


                        }
                        HurtUpdate(gameTime);
                        checkAlive(ref Events);
                        // A reported hit sets alerted, which the attack block requires, so a boss
                        // that has never been hit stays idle. The hit and kick events play once
                        // each, and their flags are cleared.
                        if (isHit)
                        {
                            Events.EnemyisHit.Trigger(center, EnemyType.BadCactus);
                            alerted = true;
                            isHit = false;
                            if (isKicked)
                            {
                                Events.EnemyisKicked.Trigger(center, EnemyType.AxeMan);
                                isKicked = false;
                            }
                        }

                        healthBar.Update(position, gameTime, Depth, HP);
                        // Cleared last, so the next frame's contact and stun checks see only what
                        // this frame's movement found.
                        wasCollidingJohnny = false;
                    }
                }
        /// <summary>
        /// Chooses an animation from the state Update keeps, then draws one of the three sheets at
        /// the position rounded to whole pixels. The drop shadow is drawn over the foot box last.
        /// </summary>
        public override void Draw(SpriteBatch spritebatch, double gameTime)
                {
                    if (healthBar != null && !isBoss)
                    {
                        healthBar.Draw(spritebatch);
                    }
                    if (lassoed && !sliding)
                    {
                        // The lasso strip is a 5-pixel band across the sprite at three fifths of
                        // its height, drawn at a depth just off the body's depth.
                        spritebatch.Draw(Sprites.lassoicon, new Rectangle((int)position.X, (int)position.Y + (spriteHeight * 3 / 5), spriteWidth, 5), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, Depth - 0.0001f);
                    }
                    if (!noExclamation)
                    {
                        if (displayIcon == null)
                        {
                            displayIcon = new Icon(ref Sprites);
                        }
                        // A stun or slide swaps in the stun mark before the icon is drawn above
                        // the head.
                        if (Stunned || sliding)
                        {
                            displayIcon.SetIcon(IconType.StunMark, gameTime);
                        }
                        displayIcon.Draw(spritebatch, gameTime, Depth, new Vector2(center.X, position.Y));
                    }
                    if (visible)
                    {
                        SpriteSheet.alpha = alpha;
                        SpriteSheet.PermanentlyFlip = false;
                        // A dead boss plays row 7 on DeathSprite while SpriteSheet is parked on
                        // its default image (3, 8). The drawing code below stops using DeathSprite
                        // once blinking starts, so that parked frame is what blinks.
                        if (!(HP > 0))
                        {
                            DeathSprite.Animate(7, true);
                            SpriteSheet.Animate(7, true);
                            SpriteSheet.SetDefaultImage(3, 8);
                            SpriteSheet.StopAnimation();

                        }
                        else if (fired && velocity == Vector2.Zero)
                        {
                            // Standing through a volley faces up and plays RunSprite row 4, the
                            // same row as an upward jump.
                            direction = 0;
                            RunSprite.Animate(4, true);
                        }
                        else
                        {
                            if (Stunned)
                            {
                                SpriteSheet.Animate(3, true);

                            }
                            else if (isJumping)
                            {
                                if (direction == 1)
                                {

                                    RunSprite.Animate(5, true);
                                }
                                else if (direction == 0)//up
                                {

                                    RunSprite.Animate(4, true);
                                }
                                else if (direction == 3)//right
                                {

                                    RunSprite.Animate(6, true);
                                    RunSprite.PermanentlyFlip = true;
                                }
                                else if (direction == 2)//left
                                {
                                    RunSprite.Animate(6, true);
                                    RunSprite.PermanentlyFlip = false;
                                }
                            }
                            else
                            {
                                // Walking rows play only while targetAcquired is false. Right
                                // reuses the left row 2, flipped.
                                if (!targetAcquired)
                                {
                                    if (direction == 1)
                                    {
                                        SpriteSheet.Animate(1, true);
                                        SpriteSheet.SetDefaultImage(1, 2);
                                    }
                                    else if (direction == 0)
                                    {
                                        SpriteSheet.Animate(0, true);
                                        SpriteSheet.SetDefaultImage(1, 1);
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
                                    }
                                }
                            }
                            // A boss that has stopped and is not stunned freezes SpriteSheet on
                            // its current frame.
                            if (velocity == Vector2.Zero && !Stunned)
                            {
                                SpriteSheet.StopAnimation();
                            }
                        }
                    }

                    // Snaps the draw position to whole pixels. Math.Round sends halves to the even
                    // number, so 12.6 draws at 13 and 12.5 draws at 12.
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
                    if (SpriteSheet == null && visible)
                    {
                        // Without a sprite sheet, the raw texture is drawn with spriteRect. It is
                        // centred on origin when dying mid-jump and flipped when mirrored is set,
                        // and mirrored is then cleared.
                        if (HP <= 0 && isJumping)
                        {
                            spritebatch.Draw(sprite, new Vector2(spritepos.X + spriteWidth / 2, spritepos.Y + spriteHeight / 2), spriteRect, new Color(255, 255, 255, (int)alpha), rotation, origin, scale, SpriteEffects.None, Depth);
                        }
                        else if (mirrored)
                        {
                            spritebatch.Draw(sprite, spritepos, spriteRect, new Color(255, 255, 255, (int)alpha), rotation, Vector2.Zero, scale, SpriteEffects.FlipHorizontally, Depth);

                        }
                        else
                        {
                            spritebatch.Draw(sprite, spritepos, spriteRect, new Color(255, 255, 255, (int)alpha), rotation, Vector2.Zero, scale, SpriteEffects.None, Depth);
                        }
                        mirrored = false;
                    }
                    else if (visible)
                    {
                        // While hurt, whichever sheet is chosen is tinted with HurtColor at
                        // HurtAlpha. In this branch SpriteSheet is not raised by Elevation.
                        if (isHurt)
                        {
                            if (HP <= 0 && !blinking)
                                DeathSprite.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime, new Color((int)HurtColor.R, (int)HurtColor.G, (int)HurtColor.B, (int)HurtAlpha));
                            else if (isJumping)
                                RunSprite.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime, new Color((int)HurtColor.R, (int)HurtColor.G, (int)HurtColor.B, (int)HurtAlpha));
                            else
                                SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime, new Color((int)HurtColor.R, (int)HurtColor.G, (int)HurtColor.B, (int)HurtAlpha));

                        }
                        else
                        {
                            // When not hurt, RunSprite also covers standing volleys, and
                            // SpriteSheet is drawn raised by Elevation.
                            if (HP <= 0 && !blinking)
                                DeathSprite.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime);
                            else if (isJumping || (velocity == Vector2.Zero && fired))
                                RunSprite.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime);
                            else
                                SpriteSheet.Draw(new Vector2(spritepos.X, spritepos.Y - (float)Elevation), Depth, rotation, Vector2.Zero, spritebatch, gameTime);
                        }
                    }

                    // The shadow fills the foot box at alpha 100. It is drawn while alive or while
                    // velocity is zero, so a dead boss keeps its shadow once it stops moving.
                    if (alive || velocity == Vector2.Zero)
                    {
                        spritebatch.Draw(Sprites.dropshadow, CollisionRect, null, new Color(255, 255, 255, 100), 0, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
                    }
                }
        
        /// <summary>
        /// Cancels both the thorn volley and the spike path and zeroes their shared counter before
        /// the base knockback. With neither flag set, the next Update re-arms the reload delay and
        /// picks a fresh attack instead of resuming one midway.
        /// </summary>
        public override void KickKnockBack(Vector2 JohnnyPos, int Speed, double Jumptime)
        {
            otherFired = false;
            fired = false;
            fireNumber = 0;
            base.KickKnockBack(JohnnyPos, Speed, Jumptime);
        }
    }
}
