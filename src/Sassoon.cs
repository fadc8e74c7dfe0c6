/*
 * Implements a wall rectangle that stops bullets, a checkpoint that saves progress when used, the
 * Sassoon boss enemy, and a bullet that falls from a height. Sassoon.Update runs once per frame.
 * It reads Johnny's foot position, moves the boss between three fixed shooting spots, and adds
 * daggers, bullets or dynamite to the shared FiredBullets list. It then scans that same list for
 * bullets that hit the boss. HP thresholds move the boss through phases 0 to 3, and each phase
 * after 0 adds a shield that only reflected dynamite can break. FallingBullet lowers its elevation
 * as it travels and only collides with ground objects once it is low enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;


namespace JohnnyOutlaw
{
    /// <summary>
    /// Static rectangular blocker; testIntersect is called with a bullet list and marks every
    /// overlapping bullet dead.
    /// </summary>
    class NickTDSWall
    {
        public Rectangle CollisionRect;
        public bool wasCollidingJohnny = false;
        public NickTDSWall(Rectangle WallArea)
        {
            CollisionRect = WallArea;
        }
        /// <summary>
        /// Checks each bullet against CollisionRect. Matching bullets stay in the list; only their
        /// alive flag is cleared.
        /// </summary>
        public void testIntersect(List<Bullet> bulletList)
        {
            foreach (Bullet bullet in bulletList)
            {
                if (bullet.bulletRect.Intersects(CollisionRect))
                    bullet.alive = false;
            }

        }
    }
    /// <summary>
    /// Usable checkpoint object. When the player uses it, it records its number in EventHolder for
    /// a save and then turns itself off.
    /// </summary>
    class CheckPoint : HitObjects
    {
        //checkpoint
        private int cpID;
        private int difficulty;
        private Player Johnny;
        /// <summary>
        /// CPNum becomes the number written to Events.CPNum on use. Difficulty decides whether
        /// using the checkpoint refills the player's HP. thePlayer is kept so Update can change its
        /// HP.
        /// </summary>
        public CheckPoint(int CPNum, MySprite objectSprite, Boolean Alive, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, int Difficulty, ref Player thePlayer)
        {
            cpID = CPNum;
            Johnny = thePlayer;
            difficulty = Difficulty;
            // A copy is made of the passed sprite, so later SetDefaultImage and Animate calls here
            // affect only this checkpoint.
            SpriteSheet = new MySprite(objectSprite);
            gameTime = GameTime;
            position = pos;
            // Snaps the vertical position to the top of the sprite's hitbox at that spot, and the
            // fixed and last positions are copied from the snapped value.
            position.Y = SpriteSheet.HitBox(position).Y;
            lastposition = position;
            FixedPosition = position;
            //behaviour overwrites 
            invincible = true;
            reflective = false;
            alive = Alive;
            isCover = false;
            holdsItems = false;
            collision = true;
            isUsable = true;
            // A checkpoint created already spent shows the same frame and animation row that
            // SetDeath and a use switch to.
            if (!Alive)
            {
                SpriteSheet.SetDefaultImage(4, 2);
                SpriteSheet.Animate(1, true);
            }
            //original position of the upper left screen corner
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;

            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            // Depth is keyed to the sprite's bottom edge, so objects lower on screen sort in
            // front.
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = Vector2.Zero;
            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
        }
        /// <summary>
        /// Puts the checkpoint into the spent state: not alive, not usable, spent frame shown. It
        /// does not touch the save flags.
        /// </summary>
        public override void SetDeath()
        {
            alive = false;
            isUsable = false;
            SpriteSheet.SetDefaultImage(4, 2);
            SpriteSheet.Animate(1, true);
        }
        /// <summary>
        /// movementTrack is not used here. Position stays fixed, and only depth and center are
        /// refreshed after a pending use is handled.
        /// </summary>
        public override void Update(Vector2 movementTrack)
        {

            // Used is read and then cleared below in the same call, so a use is acted on in
            // exactly one frame.
            if (Used)
            {
                // Only difficulty 0 restores full HP. At other difficulties, using the checkpoint
                // only saves.
                if (difficulty == 0)
                {
                    Johnny.HP = Johnny.HPMax;
                }
                // Sets the save request flag together with this checkpoint's number for the event
                // holder to act on.
                Events.CPSave = true;
                Events.CPNum = cpID;
                alive = false;
                isUsable = false;
                SpriteSheet.Animate(1, true);
            }
            // Cleared every frame whether or not it was set, so a single use cannot trigger a
            // second save.
            Used = false;
            if (!undrawable)
            {
                // While drawable, depth is recomputed from the bottom edge each frame, minus
                // depthMod, which shifts it slightly shallower.
                Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
            }
            lastposition = position;

            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);
        }

    }
    /// <summary>
    /// Boss enemy. Phases 0 to 3 are chosen from HP. It picks one of three shooting spots, stops,
    /// runs one attack pattern, then picks again. While shielded, it throws dynamite that must be
    /// reflected back to break the shield.
    /// </summary>
    class Sassoon : Enemies
    {
        private int LastHP;
        private Interface theinterface;
        private int difficulty;
        /// <summary>
        /// 0 until HP reaches 70% of max, 1 until 30%, 2 until HP is clamped at 1, then 3, which is
        /// the only phase in which HP can reach 0.
        /// </summary>
        private int Phase;
        /// <summary>
        /// Most recent dynamite thrown in the shielded bomb attack. CheckShield removes it on a
        /// reflected hit, and Update watches its alive flag to end the attack.
        /// </summary>
        private EnemyDynamite TheBomb;
        /// <summary>
        /// Screen points the boss walks to before each attack, all on the same row.
        /// </summary>
        private List<Vector2> ShootPos;
        private List<Enemies> TheEnemies;
        /// <summary>
        /// Reflected-dynamite hits needed to break the current shield: 1 in phase 1, 3 in phase 2,
        /// 4 in phase 3. bombHitNum is reset to this when a thrown bomb dies.
        /// </summary>
        int bombHitMax;
        /// <summary>
        /// True after a bomb attack and false after a shielded gun volley, so while shielded the
        /// boss never rolls two gun volleys in a row.
        /// </summary>
        private bool justthrewbomb = false;
        /// <summary>
        /// Index into ShootPos of the last spot chosen. -1 means none yet, so the first roll always
        /// adds a destination.
        /// </summary>
        private int previousPos = -1;
        
        /// <summary>
        /// Countdown of reflected hits left on the shield; CheckShield decrements it and reports a
        /// break when it reaches 0.
        /// </summary>
        private int bombHitNum = 1;
        //constructor
        public Sassoon(ref SpriteHolder sprites, Vector2 pos,
            Vector2 OMT, ref EventHolder events, ref List<Enemies> theEnemies, ref Interface theInterface, int Difficulty)
        {
            // All attack and phase logic in Update is skipped until alerted becomes true. Update
            // sets it when the boss is hit.
            alerted = false;
            Phase = 0; // Start phase 0
            TheEnemies = theEnemies;
            difficulty = Difficulty;
            theinterface = theInterface;
            eventHolder = events;
            canBeKicked = false;
            Sprites = sprites;
            rotation = 0f;
            PermanentDestination = true;
            DestinationList = new List<Vector3>();

            isBoss = true;
            // OMT, the movement track at creation, is added so the spawn point is stored in the
            // same shifted coordinates used by position.
            position = pos + OMT;
            lastposition = pos + OMT;

            FixedPosition = pos + OMT;

            Loaded = true;
            rand = new Random();

            GunSmoke = new MySprite(Sprites.GunSmoke);
            GunPosDown = new Vector2(20, 30);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;

            originalMovementTrack = OMT;
            NotHostageable = true;
            //defining behaviors (this is where AI is written)
            bulletProof = false;
            prickleResistant = true;
            bulletSprite = sprites.enemyBullet;

            //The pre-condition: Starts advancing towards you, then stop to shoot
            speedDefault = 1;
            // speed is the number of movement and collision sub-steps per frame in Update. With 1,
            // velocity is applied once per frame.
            speed = speedDefault;
            reloadtime = 3;
            JumpSpeed = 5;
            JumpTimeConst = 1;
            DodgeTimerConst = 1.5;
            aimerTimeConst = 1.5;
            Loaded = false;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            //ecapsulating the Enemy class
            SpriteSheet = new MySprite(sprites.Sassoon);
            // objectRect is the full body hitbox. CollisionRect is the foot box used for walls,
            // Johnny and incoming bullets.
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            //sprite width and height isnt the same as facesprite
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            // With 50 HP, the integer thresholds in Update are 50*7/10 = 35 for phase 1 and
            // 50*3/10 = 15 for phase 2.
            int hpmax = 50;

            healthBar = new HealthBar(hpmax, spriteWidth, 10, sprites);
            HP = hpmax;
            LastHP = HP;
            MaxHP = HP;

            center.X = (position.X + (spriteWidth / 2));
            center.Y = (position.Y + (spriteHeight / 2));
            origin.X = (spriteWidth / 2);
            origin.Y = (spriteHeight / 2);

            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // The look-ahead boxes start as copies of the foot box and are widened (X) or made
            // taller (Y) to three times the hitbox width. Update repositions them each sub-step.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
            eventHolder = events;
            // Three spots 80 pixels apart at the same height. Update picks among them with
            // rand.Next(3).
            ShootPos = new List<Vector2>() { 
                    new Vector2(280,135),
                    new Vector2(360,135),
                    new Vector2(440,135)};
            ID = -1;
        }

        /// <summary>
        /// Returns true while an attack is in progress. Types 0 to 2 (dagger throws) show one frame
        /// and types 3 and 4 (gun volleys) show another. Shield-forced types 5 and 6 keep the
        /// current frame but still return true.
        /// </summary>
        public override bool CustomAnimation()
        {
            //switch animation if fired
            if (fired)
            {
                switch (AttackType)
                {
                    case 0:
                    case 1:
                    case 2:
                        SpriteSheet.SetDefaultImage(2, 2);
                        break;
                    case 3:
                    case 4:
                        SpriteSheet.SetDefaultImage(1, 2);
                        break;
                }
                return true;
            }
            else return false;

        }
        /// <summary>
        /// Called when reflected dynamite hits the shielded boss. Each call adds 1 to fireNumber,
        /// which makes it even again so the bomb branch in Update throws the next bomb. Example in
        /// phase 2: bombHitNum 3 to 2, the bomb is removed with a metal sound and false is
        /// returned. The third hit reaches 0, ends the attack and returns true.
        /// </summary>
        public override bool CheckShield()
        {
            fireNumber++;
            bombHitNum--;
            if (bombHitNum == 0)
            {
                fireNumber = 0;
                Loaded = false;
                fired = false;
                return true;
            }

            // On hits short of the break, the bomb is removed instead of being detonated, and the
            // caller does not kill the bullet.
            TheBomb.RemoveThis = true;
            eventHolder.MetalHit = true;
            return false;

        }
        /// <summary>
        /// An explosion drops the shield at once, whatever bombHitNum is, and then applies full
        /// damage.
        /// </summary>
        public override void CheckExplosion(Vector2 center, int ExplosionDamage, int jumpspeed, double jumpTime, ref EventHolder events)
        {
            if (hasShield)
            {
                ShieldSprite.Animate(ShieldSprite.RowCode, false);

                hasShield = false;
            }
            HP -= ExplosionDamage;
            // In phase 2, HP cannot fall below 1, so an explosion cannot skip phase 3.
            if (Phase == 2 && HP < 1) HP = 1;
            checkAlive(ref events);

        }

        //begin update method (this is where all the logic is done)
        public override void Update(Vector2 movementTrack, ref Player Johnny,
             ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects,
            double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            //updates Johnny's pos for targeting purposes
            JohnnyPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);

            //destinations define your code under here///////////////////
            if (!cantAlert)
            {
                // Phase changes, movement choice and attacks only run while the boss has HP and
                // has been alerted.
                if (HP >= 1 && alerted)
                {

                    // The checks run in order on the same frame. A single hit from 36 to 14 HP
                    // therefore sets Phase 1 and then Phase 2 before any attack runs.
                    if (Phase == 0 && HP <= MaxHP * 7/10)
                    {
                       
                        // Each phase change resets the attack state (fired, Loaded, fireNumber)
                        // and destination flags, so the new shield phase starts with a fresh move
                        // and attack.
                        bombHitNum = 1;
                        bombHitMax = 1;
                        Phase = 1;
                        AddShield(Sprites.ThornShield);
                        fireNumber = 0;
                        fired = false;
                        Loaded = false;
                        hasDestination = false;
                        MoveStop = false;
                    }
                    // Phase 2 needs three reflected bombs to break its shield.
                    if (Phase == 1 && HP <= MaxHP * 3/10)
                    {
                        
                        Phase = 2;
                        bombHitNum = 3;
                        bombHitMax = 3;
 
                        AddShield(Sprites.ThornShield);
                        fireNumber = 0;
                        fired = false;
                        Loaded = false;
                        hasDestination = false;
                        MoveStop = false;

                    }
                    // Phase 2 HP is clamped at 1, so reaching exactly 1 is the signal for the
                    // final phase. That phase needs four reflected bombs.
                    if (Phase == 2 & HP == 1)
                    {
                      
                        Phase = 3;
                        bombHitNum = 4;
                        bombHitMax = 4;
                        
                        AddShield(Sprites.ThornShield);
                        fireNumber = 0;
                        fired = false;
                        Loaded = false;
                        hasDestination = false;
                        MoveStop = false;
                    }
                   
                    // Walking speed between shooting spots. It is slowest while shielded and
                    // fastest when the player's CurrentDifficulty is 1. Phase 0 does not set it
                    // here.
                    if (Phase == 1)
                    {
                        if (hasShield)
                        {
                            destinationSpeed = 1;
                        }
                        else if (Johnny.CurrentDifficulty == 1)
                        {
                            destinationSpeed = 2;
                        }
                        else
                        {
                            destinationSpeed = 1.5;
                        }
                    }
                    else if (Phase == 2)
                    {
                        if (hasShield)
                        {
                            destinationSpeed = 1;
                        }
                        else if (Johnny.CurrentDifficulty == 1)
                        {
                            destinationSpeed = 3;
                        }
                        else
                        {
                            destinationSpeed = 2;
                        }
                    }
                    else if (Phase == 3)
                    {
                        if (hasShield)
                        {
                            destinationSpeed = 1.5;
                        }
                        else if (Johnny.CurrentDifficulty == 1)
                        {
                            destinationSpeed = 3;
                        }
                        else
                        {
                            destinationSpeed = 2;
                        }
                    }
                    LastHP = HP;

                    //define your custom update logic here.
                    theinterface.LockBossBar = false;
                    // The boss health bar is locked only while the boss is bullet-proof and is
                    // unlocked again every frame.
                    if (bulletProof)
                    {
                        theinterface.LockBossBar = true;
                    }

                    // When the boss has no destination and is not stopped for an attack, it rolls
                    // a new spot. If the roll repeats the current spot, no destination is added
                    // and the boss attacks from where it stands. Loaded is set in both cases.
                    if (!hasDestination && !MoveStop)
                    {
                        int p = rand.Next(3);
                        if (previousPos != p)
                        {
                            previousPos = p;
                            AddDestination(new Vector3(ShootPos[p].X, ShootPos[p].Y, 0), movementTrack);
                        }
                        Loaded = true;
                    }
                    //random number decides what to do
                    if (Loaded && !fired)
                    {
                        // The first shot or throw of every attack waits 0.5 seconds after the
                        // attack is chosen.
                        targetTimer = gameTime + 0.5;
                        fired = true;
                        velocity = Vector2.Zero;
                        fireNumber = 0;

                        // Rolls 0 to 4. While shielded, this roll is overridden with 6, which
                        // forces a bomb, unless the previous shielded attack was already a bomb.
                        AttackType = rand.Next(5);
                        if ((!justthrewbomb) && hasShield)
                        {
                            AttackType = 6;
                        }

                    }

                    // Cleared every frame. The attack branches set them again while they run, so
                    // the boss stops walking only during an active attack.
                    MoveStop = false;
                    pauseDestination = false;
                    //pick a number and switch
                    if (fired && !isJumping)
                    {

                        //if shielded override attack
                        if (((Phase == 2) || (Phase == 1) || (Phase == 3)) && hasShield)
                        {
                            // Shielded attacks. Rolls 1 to 4 become a three-shot gun volley,
                            // tagged 5 so later frames stay in this case. Roll 0 and the forced 6
                            // fall to the bomb branch.
                            switch (AttackType)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 5:
                                    MoveStop = true;
                                    pauseDestination = true;
                                    AttackType = 5;
                                    // Shots are spaced 0.4 seconds apart. After the third shot the
                                    // attack ends, and justthrewbomb is cleared so the next
                                    // shielded roll is a bomb again.
                                    if (gameTime >= targetTimer)
                                    {
                                        
                                        GunSmoke.Animate(0, false);
                                        fireNumber++;
                                        // The bullet is aimed at a point 5 pixels below the boss
                                        // center, and its speed is then set to 4.
                                        FiredBullets.Add(new Bullet(bulletSprite, center,
                                            new Vector2(center.X, center.Y + 5), false, 1,
                                            movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                        FiredBullets[FiredBullets.Count - 1].Reset(4);
                                        targetTimer = gameTime + 0.4;
                                        Events.EnemyShoots.Trigger(center, EnemyType.SittingDuck);
                                        if (fireNumber == 3)
                                        {
                                           
                                            justthrewbomb = false;
                                            fireNumber = 0;
                                            Loaded = false;
                                            fired = false;
                                        }
                                    }
                                    break;
                                // Bomb attack. A bomb is thrown whenever fireNumber is even.
                                // Throwing makes it odd, and a reflected hit passed to CheckShield
                                // makes it even again, so only one bomb is in play at a time.
                                default:
                                    MoveStop = true;
                                    pauseDestination = true;
                                    justthrewbomb = true;
                                    if (fireNumber % 2 == 0)
                                    {
                                        Events.EnemyThrows.Trigger(center, EnemyType.KnifeAgent);
                                        fireNumber++;
                                      
                                        // The new dynamite is stored in TheBomb and added to the
                                        // shared bullet list in one expression. It starts flying
                                        // toward Johnny's center.
                                        FiredBullets.Add(TheBomb = new EnemyDynamite(center,
                                        Johnny.center, false, 4, 160, 160, ref Sprites, ref Events,
                                        ref HitObjects, ref TheEnemies, ref theBackground,
                                        ref FiredBullets, ref Johnny, movementTrack, this));

                                        // From the second throw of a sequence on (fireNumber 3, 5,
                                        // ...), the bomb is redirected at Johnny's feet, rotated
                                        // by a random angle from -10 to 9 degrees around the boss
                                        // center.
                                        if (fireNumber > 2)
                                        {
                                            targetPos = JohnnyPos - center;
                                            targetPos = Vector2.Transform(targetPos,
                                               Matrix.CreateRotationZ(MathHelper.ToRadians(rand.Next(-10, 10))));
                                            targetPos += center;
                                            TheBomb.MoveToDest(targetPos, 200, movementTrack, 9);
                                        }
                                    }
                                    // If the current bomb dies, the attack ends and the hit
                                    // countdown goes back to the phase maximum, so the player must
                                    // land every required reflection again.
                                    if (TheBomb != null && !TheBomb.alive)
                                    {
                                        fireNumber = 0;
                                        bombHitNum = bombHitMax;
                                        Loaded = false;
                                        fired = false;
                                    }



                                    break;
                            }
                        }
                        else
                        {
                            // Unshielded attacks, selected by the 0 to 4 roll.
                            switch (AttackType)
                            {
                                // Two daggers, thrown from 10 pixels either side of center, aimed
                                // at Johnny's feet rotated by +10 and -10 degrees around the boss
                                // center. One throw ends the attack.
                                case 0:
                                case 1:
                                    MoveStop = true;
                                    pauseDestination = true;

                                    if (gameTime >= targetTimer)
                                    {

                                        Events.EnemyThrows.Trigger(center, EnemyType.KnifeAgent);
                                        // Rotates the vector from the boss to Johnny, then moves
                                        // it back to world space. For example, a target 100 pixels
                                        // to the right and rotated 10 degrees lands about (98.5,
                                        // 17.4) from center.
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos,
                                           Matrix.CreateRotationZ(MathHelper.ToRadians(10)));
                                        targetPos += center;
                                        FiredBullets.Add(new Tomahawk(1, Sprites.dagger,
                                            new Vector2(center.X + 10, center.Y), 
                                            targetPos, false, false, 1, movementTrack, gameTime,
                                            ref FiredBullets));
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos,
                                           Matrix.CreateRotationZ(MathHelper.ToRadians(-10)));
                                        targetPos += center;
                                        FiredBullets.Add(new Tomahawk(1, Sprites.dagger,
                                            new Vector2(center.X - 10, center.Y), 
                                            targetPos, false, false, 1, movementTrack, gameTime,
                                            ref FiredBullets));

                                        reloadtimeup = reloadtime + gameTime;
                                        fireNumber = 0;
                                        Loaded = false;
                                        fired = false;
                                    }
                                    break;
                                // Wider spread: daggers at +21 and -21 degrees plus a third aimed
                                // straight at Johnny's feet, all thrown on the same frame.
                                case 2:
                                    MoveStop = true;
                                    pauseDestination = true;

                                    if (gameTime >= targetTimer)
                                    {

                                        Events.EnemyThrows.Trigger(center, EnemyType.KnifeAgent);
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos,
                                           Matrix.CreateRotationZ(MathHelper.ToRadians(21)));
                                        targetPos += center;
                                        FiredBullets.Add(new Tomahawk(1, Sprites.dagger,
                                            new Vector2(center.X + 10, center.Y), 
                                            targetPos, false, false, 1, movementTrack, gameTime,
                                            ref FiredBullets));
                                        targetPos = JohnnyPos - center;
                                        targetPos = Vector2.Transform(targetPos,
                                           Matrix.CreateRotationZ(MathHelper.ToRadians(-21)));
                                        targetPos += center;
                                        FiredBullets.Add(new Tomahawk(1, Sprites.dagger,
                                            new Vector2(center.X - 10, center.Y), 
                                            targetPos, false, false, 1, movementTrack, gameTime,
                                            ref FiredBullets));
                                        reloadtimeup = reloadtime + gameTime;
                                        FiredBullets.Add(new Tomahawk(1, Sprites.dagger,
                                            center, 
                                            JohnnyPos, false, false, 1, movementTrack, gameTime,
                                            ref FiredBullets));
                                        fireNumber = 0;
                                        Loaded = false;
                                        fired = false;
                                    }
                                    break;
                                // Three bullets at speed 4, 0.5 seconds apart. Each is aimed 5
                                // pixels below center like the shielded volley.
                                case 3:
                                    MoveStop = true;
                                    pauseDestination = true;
                                    if (gameTime >= targetTimer)
                                    {
                                       
                                        GunSmoke.Animate(0, false);
                                        fireNumber++;
                                        FiredBullets.Add(new Bullet(bulletSprite, center,
                                            new Vector2(center.X, center.Y + 5), false, 1,
                                            movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                        FiredBullets[FiredBullets.Count - 1].Reset(4);
                                        targetTimer = gameTime + 0.5;
                                        Events.EnemyShoots.Trigger(center, EnemyType.SittingDuck);
                                        if (fireNumber == 3)
                                        {
                                            fireNumber = 0;
                                            Loaded = false;
                                            fired = false;
                                        }
                                    }
                                    break;
                                // Six faster bullets at speed 6, 0.3 seconds apart, giving a
                                // 1.5-second burst after the initial 0.5-second delay. Reset is
                                // not called on these bullets.
                                case 4:
                                    MoveStop = true;
                                    pauseDestination = true;
                                    if (gameTime >= targetTimer)
                                    {
                                        fireNumber++;
                                        GunSmoke.Animate(0, false);
                                        FiredBullets.Add(new Bullet(bulletSprite, center,
                                            new Vector2(center.X, center.Y + 5), false, 1,
                                            movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                                        Events.EnemyShoots.Trigger(center, EnemyType.SittingDuck);
                                        targetTimer = gameTime + 0.3;
                                        if (fireNumber == 6)
                                        {
                                            fireNumber = 0;
                                            Loaded = false;
                                            fired = false;
                                        }
                                    }
                                    break;
                            }
                        }
                    }


                }
            }

            // Death sequence: on the first frame at HP 0 or less, a 2.4-second timer is armed.
            // When it expires and the boss is not jumping, blinking starts and all collision is
            // turned off.
            if (HP <= 0 && !blinking)
            {
                if (!blinkTimerSet)
                {
                    blinkTimer = gameTime + 2.4;
                    blinkTimerSet = true;
                }
                else if (blinkTimer <= gameTime && !isJumping)
                {
                    // Blinking lasts 1.5 seconds, toggling visibility every 0.1 seconds, which
                    // gives about 15 toggles before removal.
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
                if (blinkTimer <= gameTime)
                {
                    blinkTimer = gameTime + 0.1;
                    visible = !visible;
                }
            }
            // Once the death timer passes, the boss is flagged not alive and marked for removal
            // from the enemy list.
            if (deathTimerSet)
            {
                if (deathTimer <= gameTime)
                {
                    alive = false;
                    RemoveThis = true;

                }
            }


            // Walking toward the chosen spot only happens while the boss has HP. pauseDestination,
            // set by the attacks, is cleared each frame before this.
            if (hasDestination && HP > 0)
            {
                DestinationUpdate(movementTrack,gameTime);
            }
            //destinations stop under here/////////////////////
            //update collisionrect, Center,XYvelocity,lastPos, collision stuff

            for (int p = 0; p < speed; p++)
            {

                // Collision flags are rebuilt from scratch on every sub-step, so a blocked
                // direction only lasts while the overlap does.
                isCollidingUp = false;
                isCollidingDown = false;
                isCollidingLeft = false;
                isCollidingRight = false;
                couldCollideXleft = false;
                couldCollideXright = false;
                couldCollideYup = false;
                couldCollideYdown = false;
                //move using velocity
                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;
                ////for collision & updating center pos
                CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                //could collide detection for stopping when movint away from co,ver
                CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                CouldCollideX.Y = CollisionRect.Y;
                // Separate boxes for horizontal and vertical movement: CollisionRect uses the new
                // X with the old Y, and YCollisionRect uses the old X with the new Y. Each axis
                // can then be blocked on its own.
                YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                CouldCollideY.X = (int)lastposition.X;
                CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;

                // Dead or non-colliding bosses skip all blocking checks and move freely.
                if (HP > 0 && !CantCollide)
                {
                    
                    // Touching Johnny's feet blocks the boss in the direction it was moving on
                    // that axis.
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
                    //boundary check

                    CheckBGCollision(ref theBackground, movementTrack);


                    // The checks for each axis are skipped only once both sides of that axis are
                    // already flagged. A horizontal overlap with zero X velocity counts as a left
                    // collision.
                    foreach (HitObjects hit in HitObjects)
                    {
                        if (!isCollidingRight || !isCollidingLeft)
                        {
                            if (hit.collision && hit.objectRect.Intersects(CollisionRect))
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
                                // Objects inside the look-ahead box are classified by whether the
                                // boss is left or right of their center.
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
                        if (!isCollidingUp || !isCollidingDown)
                        {
                            if (hit.collision && hit.objectRect.Intersects(YCollisionRect))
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
                // A blocked axis undoes that sub-step's move. Velocity is only zeroed when
                // jumping, so a walking boss keeps pushing and is undone again each step.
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

                //if colliding on any side, stop jumping
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    // Any contact ends a jump and is remembered in wasColliding.
                    JumpStop();
                    wasColliding = true;
                }
                else
                {
                    wasColliding = false;
                }
                // lastposition advances per sub-step, so the next sub-step's axis boxes start from
                // the position that was accepted.
                lastposition = position;
            }
            posLastUpdate = position;
            //update hitbox and rects
            objectRect = SpriteSheet.HitBox(position);
            // The rects and center are rebuilt from the final position. Incoming bullets are
            // tested against this foot box, not the larger hitbox.
            CollisionRect = SpriteSheet.FootBox(position);
            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;


            //bullet detection and damage

            shot = false;

            // Every bullet in the shared list is checked, including the boss's own. The Good and
            // hitsEnemies flags filter out hostile ones.
            foreach (Bullet bullet in FiredBullets)
            {
                // While shielded, ordinary player bullets are destroyed without damage. Only
                // reflected dynamite counts, through CheckShield. Dynamite that has not been
                // reflected passes through.
                if (hasShield)
                {
                    if (bullet.Good && bullet.alive && !CantCollide && bullet.bulletRect.Intersects(CollisionRect))
                    {
                        if (bullet.Type == BulletType.Dynamite && bullet.reflected)
                        {
                            if(CheckShield()) bullet.killBullet(gameTime);
                        }
                        else if(!(bullet.Type == BulletType.Dynamite)) bullet.killBullet();
                    }

                }
                else
                {


                    // Without a shield, player bullets and bullets flagged to hit enemies can
                    // damage the boss while it has HP. Dummy bullets are ignored.
                    if ((bullet.Good || bullet.hitsEnemies) && bullet.alive && HP > 0 &&
                    bullet.bulletRect.Intersects(CollisionRect) && !bullet.dummy)
                    {

                        // Dynamite is never subtracted from HP here. Reflected dynamite is
                        // detonated with killBullet(gameTime), and any blast damage arrives
                        // through CheckExplosion.
                        if (bullet.Type == BulletType.Dynamite)
                        {
                            if (bullet.reflected)
                            {
                                bullet.killBullet(gameTime);
                            }


                        }
                        else
                        {
                            // Damage is skipped while bullet-proof or falling. In that case the
                            // bullet is not consumed either.
                            if (!bulletProof && !falling)
                            {
                                Events.EnemyisShot.Trigger(center, ThisEnemy);
                                HP -= bullet.Damage;
                                if (!bullet.dummy)
                                    bullet.alive = false;
                                shot = true;
                            }

                        }
                        // Called for every bullet that reached the boss under these conditions,
                        // whether or not it did damage.
                        bullet.SpecialHit(this);

                    }
                }
            }

            //hurt update determines if damage taken is enough to keep Enemy hurting
            HurtUpdate(gameTime);

            //checks alive
            if (Phase == 2 && HP < 1) HP = 1;
            // The same phase-2 floor used in CheckExplosion is reapplied after bullet damage and
            // HurtUpdate, before the alive check.
            checkAlive(ref Events);

            // A registered hit alerts the boss, which turns on its attack logic from the next
            // frame.
            if (isHit)
            {
                Events.EnemyisHit.Trigger(center, ThisEnemy);
                alerted = true;
                isHit = false;
                if (isKicked)
                {
                    Events.EnemyisKicked.Trigger(center, EnemyType.AxeMan);
                    isKicked = false;
                }

            }
            healthBar.Update(position, gameTime, Depth, HP);
            // Cleared at the end of the frame, so it only reports contact with Johnny from this
            // frame's movement.
            wasCollidingJohnny = false;


        }
    }



    //fallingBullet that have the fake depth stuff
    class FallingBullet : Bullet
    {
        /// <summary>
        /// Scale bounds are stored but not read by the methods shown here.
        /// </summary>
        private int minScale;
        private int maxScale;
        /// <summary>
        /// Below this elevation the bullet collides with non-reflective objects. Above it, the
        /// bullet only checks reflective objects while moving horizontally.
        /// </summary>
        private int KillingHeight;
        /// <summary>
        /// Straight-line distance from start to end. It is used to turn distance travelled into a 0
        /// to 1 fraction of the fall.
        /// </summary>
        private float Distance;
        private float distanceTravelled;
        private int originalElevation;
        public FallingBullet(Texture2D loadedTexture, Vector2 startPos, Vector2 endPos, int maxHeight, int maxscale, int minscale,
            bool isGood, int dam, Vector2 OMT, double gameTime)
        {
            // maxHeight is the starting elevation. Update lowers Elevation linearly to 0 at the
            // end point.
            originalElevation = maxHeight;
            KillingHeight = 40;
            Elevation = maxHeight;
            minScale = minscale;
            maxScale = maxscale;
            Distance = Vector2.Distance(startPos, endPos);

            Good = isGood;

            start = startPos;
            end = endPos;
            position = startPos;
            sprite = loadedTexture;
            bulletRect.X = ((int)(startPos.X - sprite.Width / 2));
            bulletRect.Y = ((int)(startPos.Y - sprite.Height / 2));
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;
            alive = true;
            dummy = false;
            fistbullet = false;
            originalMovementTrack = OMT;
            // Sets the timeout 999 seconds ahead, so this bullet normally dies from landing, not
            // from time.
            traveltime = gameTime + 999;
            Damage = dam;
            sightBullet = false;
            speed = 6;

            // Right-triangle legs between start and end: horizontal (adjacent), vertical
            // (opposite) and the direct distance.
            adjacent = (float)Vector2.Distance(startPos, new Vector2(endPos.X, startPos.Y));
            hypoteneuse = (float)Vector2.Distance(startPos, endPos);
            opposite = (float)Vector2.Distance(new Vector2(endPos.X, startPos.Y), endPos);
            // The quadrant is chosen from the end point's position relative to the start. Example:
            // start (0,0), end (30,-40) gives (30/70, -40/70). After normalizing this becomes
            // (0.6, -0.8), and times speed 6 it becomes (3.6, -4.8).
            if (endPos.X > startPos.X && endPos.Y < startPos.Y)
                velocity = new Vector2(adjacent / (adjacent + opposite),
                 -(opposite / (adjacent + opposite)));
            else if (endPos.X >= startPos.X && endPos.Y >= startPos.Y)
                velocity = new Vector2(adjacent / (adjacent + opposite),
                 (opposite / (adjacent + opposite)));
            else if (endPos.X < startPos.X && endPos.Y > startPos.Y)
                velocity = new Vector2(-(adjacent / (adjacent + opposite)),
                 (opposite / (adjacent + opposite)));
            else
                velocity = new Vector2(-(adjacent / (adjacent + opposite)),
                 -(opposite / (adjacent + opposite)));
            velocity.Normalize();
            velocity *= speed;
            // The start is stored minus the movement track at creation. Update adds the current
            // track back, so the start point shifts by any change in movementTrack since the
            // bullet was fired.
            start -= originalMovementTrack;
        }
        /// <summary>
        /// Each call lowers the elevation, then moves the bullet along X and then Y in unit steps,
        /// checking reflections and hits, and finally sets the draw depth.
        /// </summary>
        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects,
             double gameTime, ref EventHolder Events, ref Background theBackground, 
            ref List<Bullet> FiredBullets)
        {

            bool returnvalue = false;
            //death check - times out
            if (gameTime >= traveltime && !pongbullet && !nonDamage)
            {
                alive = false;
            }
            // Cleared each frame, so reflected only means a reflection happened during this call.
            reflected = false;
            //height change code
            distanceTravelled = Vector2.Distance(start + movementTrack, position);
            // Example: Distance 200, travelled 50, fraction 0.25. With originalElevation 100,
            // Elevation becomes 75.
            float fraction = distanceTravelled / Distance;
            Elevation = (int)(originalElevation - originalElevation * fraction);
            // The bullet dies once its elevation drops below 1, which is about when it reaches the
            // end point.
            if (Elevation < 1)
            {
                alive = false;
            }

            //movement logic////////////////////
            //save last position for collision stuff
            for(int i = 0; i <= (Math.Abs(velocity.X));i++)
            {
                // Runs floor(|vx|) + 1 steps. The first step moves by the fractional part, then
                // whole-pixel steps follow. Example: vx 3.6 moves 0.6, then 1, 1, 1, which totals
                // 3.6.
                lastposition = position;
                //update X position
                if (i != 0)
                {
                    // Only reached when i > 0, which needs |velocity.X| of at least 1, so the
                    // division never divides by zero.
                    position.X = position.X + velocity.X / Math.Abs(velocity.X);
                }
                else
                {
                    position.X = position.X + (velocity.X - (int)velocity.X);
                }
                bulletRect.X = (int)position.X - bulletRect.Width / 2;
                hasCollided = false;
                // The horizontal pass checks only reflective objects, and it does so at any
                // elevation.
                if (!unreflectable)
                {
                    foreach (HitObjects HO in Hitobjects)
                    {
                        HitObjects hit = HO;
                        if (hit.reflective)
                        {
                            // One reflection per frame. Later overlaps in the same frame only push
                            // the bullet back to its last position.
                            if (bulletRect.Intersects(hit.Hitbox))
                            {
                                if (!reflected && !hasCollided)
                                {
                                    Events.MetalHit = true;
                                    reflected = true;
                                    hasCollided = true;
                                    // Flipping X mid-loop makes the remaining whole-pixel steps
                                    // move the other way.
                                    velocity.X = -velocity.X;
                                    // Some reflectors also switch the bullet's side and let the
                                    // object change its velocity.
                                    if (hit.reflectChangeType)
                                    {
                                        Good = !Good;
                                        ChangeVelocity(hit);
                                    }
                                }
                                // Steps back out of the reflector. The break leaves only the
                                // object loop; the step loop goes on.
                                position.X = lastposition.X;
                                bulletRect.X = (int)lastposition.X - bulletRect.Width / 2;
                                break;
                            }
                        }


                    }
                }
            }
           
            // Same stepping scheme as X, but it stops once the bullet dies from a hit.
            for (int i = 0; i <= (Math.Abs(velocity.Y)); i++)
            {
                if (alive)
                {
                    lastposition = position;
                    if (i != 0)
                    {
                        position.Y = position.Y + velocity.Y / Math.Abs(velocity.Y);
                    }
                    else
                    {
                        position.Y = position.Y + (velocity.Y - (int)velocity.Y);
                    }
                    //collision check////////////
                    //update rect Y and X
                    bulletRect.Y = (int)position.Y - bulletRect.Height / 2;
                    
                    //Check reflective and collisions
                    if (Elevation < KillingHeight)
                    {
                    // Non-reflective collisions and vertical reflections only apply near the
                    // ground, below KillingHeight.
                    foreach (HitObjects HO in Hitobjects)
                    {
                        HitObjects hit = HO;
                        // Only solid, alive bullet targets that do not ignore bullets can be hit;
                        // reflective objects are handled in the else branch.
                        if (alive && !hit.reflective && hit.collision && !hit.ignoreBullets)
                        {
                            if (bulletRect.Intersects(hit.Hitbox))
                            {
                                //damage damagables
                                if (alive && !hit.invincible && hit.alive)
                                {
                                    // Damages a living, non-invincible object once and ends the
                                    // bullet. The hit animation plays only if the object has a
                                    // sprite and the damage is positive.
                                    hit.HP = hit.HP - Damage;
                                    if (hit.SpriteSheet != null && Damage > 0)
                                    {
                                        hit.HitAnimate();
                                    }
                                    alive = false;
                                    break;
                                }
                                //kill bullets
                                else if (alive && hit.invincible)
                                {
                                    // Invincible objects absorb the bullet without taking damage.
                                    alive = false;
                                    break;
                                }
                                //kill badguys' bullets against covers
                                else if (alive && hit.UsedAsCover && !Good)
                                {
                                    // Enemy bullets stop at objects used as cover. Player bullets
                                    // pass over them.
                                    alive = false;
                                    break;
                                }
                                //otherwise, set depth to under if passes through
                                //set Bullets depth to under, to make it look like
                                //bullet is hitting cover
                                if (hit.Crouchable || hit.bulletDepthflag)
                                {
                                    // A bullet passing over crouchable or flagged objects gets the
                                    // shallower depth below, so it is drawn in front of the cover.
                                    DepthChange = true;
                                }

                            }
                        }
                        //reflect bullet if reflective hit
                        else if (hit.reflective && !unreflectable)
                        {
                            // Vertical reflection mirrors the X case. Here the side switch does
                            // not call ChangeVelocity.
                            if (bulletRect.Intersects(hit.Hitbox))
                            {
                                if (!reflected && !hasCollided)
                                {
                                    if (hit.reflectChangeType)
                                    {
                                        Good = !Good;
                                    }
                                    Events.MetalHit = true;
                                    velocity.Y = -velocity.Y;
                                    reflected = true;
                                    hasCollided = true;
                                }
                                position.Y = lastposition.Y;
                                bulletRect.Y = (int)lastposition.Y - bulletRect.Height/2;
                                break;
                            }
                        }
                    }
                    }
                    //update center (so we can update depth
                    if (sprite != null)
                    {
                        // Center follows position while a sprite exists. Depth is computed from
                        // position, not center.
                        center = position;
                    }
                }
            }
            //increments speed counter as less time is left
            if (reflected)
            {
                // Pong bullets gain 1 speed on every fifth reflection, up to 10. The direction is
                // kept by normalizing before scaling.
                timesreflectedcounter++;
                if (pongbullet)
                {
                    if (timesreflectedcounter % 5 == 0 && speed < 10)
                    {
                        speed++;
                        velocity.Normalize();
                        velocity *= speed;
                    }

                }
                // Each reflection shortens the remaining travel time to 60% of the last value. For
                // example, 1.0 becomes 0.6 and then 0.36.
                traveltimeConst = 0.6 * traveltimeConst;

                hasReflected = true;
                Reset(traveltimeConst);
            }

            //use depthchange if hitting crouchable object or
            //update with FindDepth - notice the -0.1f to make the bullets
            //shallower, making the bullets visible over the cover
            if (!sightBullet)
            {
                // Cover overlap gives a depth taken from the bullet's middle minus 0.1, which
                // makes it shallower. Otherwise Elevation is added to the bottom Y fed to
                // FindDepth.
                if (DepthChange)
                {
                    Depth = Events.FindDepth(position.Y + sprite.Height / 2) - 0.1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + sprite.Height + Elevation);
                }
            }
            // Synced at the end so the next frame's stepping starts from the final position.
            lastposition = position;
            return returnvalue;
        }
    }

}
