/*
 * Runs a boss enemy whose single Update call per frame drives everything it does: a short stun
 * with bullet immunity after each HP loss, a summoning phase once HP falls to three quarters, a
 * big boulder at one quarter HP that splits into four medium boulders which each burst into eight
 * small ones, and a random pick of four attacks on a reload cycle. Projectiles go into the
 * FiredBullets list and hazards into the HitObjects list the caller passes each frame, and
 * summoned minions go into the list handed to the constructor. After attacking, the boss moves in
 * speed-sized steps with per-axis collision, then takes bullet hits and refreshes its health bar.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.Collections.Generic;


namespace JohnnyOutlaw
{
    /// <summary>
    /// A boss that cannot be kicked, taken hostage or hurt by prickles; every behaviour lives in
    /// Update, which does nothing while cantAlert is true.
    /// </summary>
    class Bigfoot : Enemies
    {
        //health holder
        private int LastHP;
        /// <summary>
        /// Kept only to hand to the cave-ins and delayed rock spikes this boss creates.
        /// </summary>
        private MyGameTime myGameTime;
        private List<Enemies> theEnemies;
        /// <summary>
        /// The caller's list of spawned enemies; minions summoned in the first phase are appended
        /// here so the caller runs them.
        /// </summary>
        private List<Enemies> SpawnedEnemies;
        //timers
        private bool Stunned;
        /// <summary>
        /// Length of a stun in gameTime units: a hit noticed at 10.0 keeps the boss stunned and
        /// bullet-proof until 11.0.
        /// </summary>
        private double StunTime = 1;
        private double StunTimeUp;

        /// <summary>
        /// Chosen with rand.Next(4), so it is 0 to 3 and selects one of the four cases of the
        /// attack switch.
        /// </summary>
        private int AttackType;
        /// <summary>
        /// True while a reload deadline is pending, so the deadline is set once per idle period
        /// instead of being pushed back every frame.
        /// </summary>
        private bool reloadtimeSet;

        /// <summary>
        /// Player centre captured when an attack is chosen, with movementTrack subtracted so it
        /// stays fixed to the level; the spike-line attack adds the current movementTrack back to
        /// aim at where the player stood.
        /// </summary>
        private Vector2 oldJohnnyPos;

        //Spawn Enemies
        private bool SummoningFriends;
        /// <summary>
        /// Drives the summoning phase: its Active and Finished flags gate the phase and its Update
        /// reports on which frames a minion appears.
        /// </summary>
        private EnemySpawner FriendSpawner1;
        private EnemySpawner FriendSpawner2;
        /// <summary>
        /// Taken from the constructor argument and passed to the spawner's Update each frame.
        /// </summary>
        private int currentEnemies;
        /// <summary>
        /// Set when summoning ends so the end-of-phase step runs only once, even though the spawner
        /// stays Finished.
        /// </summary>
        private bool Phase1Done;

        //Boulder pounding!
        private List<Tomahawk> BoulderList;
        /// <summary>
        /// Holds the medium boulder most recently created, so it can be reset and added to
        /// BoulderList on the following lines.
        /// </summary>
        private Tomahawk theBoulder; //holds every boulder as it is created
        /// <summary>
        /// Stays null until HP drops to a quarter; being non-null afterwards is what stops it being
        /// thrown again.
        /// </summary>
        private Tomahawk BigBoulder;
        /// <summary>
        /// Set once the big boulder dies, so its four-way split happens only once.
        /// </summary>
        private bool BigBoulderFired;


        /// <summary>
        /// The starting spot is pos offset by OMT, and position, lastposition and FixedPosition all
        /// begin there.
        /// </summary>
        public Bigfoot(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> Enemies, ref List<Enemies> SpawnEnemies, ref MyGameTime GameTime, ref int CurrentEnemies)
        {
            eventHolder = events;
            canBeKicked = false;
            BoulderList = new List<Tomahawk>();
            myGameTime = GameTime;
            Sprites = sprites;
            theEnemies = Enemies;
            SpawnedEnemies = SpawnEnemies;
            CantCollide = false;
            currentEnemies = CurrentEnemies;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            bulletProof = false;
            prickleResistant = true;
            NotHostageable = true;
            sprite = sprites.bigfoot;
            bulletSprite = sprites.enemyBullet;
            speedDefault = 1;
            speed = speedDefault;
            reloadtime = 2;
            JumpSpeed = 4;
            JumpTimeConst = 99;
            DodgeTimerConst = 1.5;
            aimerTimeConst = 1.5;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            // The sheet is four frames across and five down, so a 400 by 500 sheet gives 100 by
            // 100 frames.
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            LastHP = health;
            MaxHP = health;
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // Only the bottom 30% of the frame collides: for a frame 100 high the rectangle starts
            // 70 below the top and is 30 tall.
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (spriteHeight * .7)), spriteWidth, (int)(spriteHeight * .3));
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // Look-ahead boxes three object widths in size, used to note kickable objects that are
            // near but not yet touching; CouldCollideY's height is also three times the width.
            CouldCollideX.Width = objectRect.Width*3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;

        }
        /// <summary>
        /// Steps run in a fixed order each frame: stun and aim timers, summoning, the boulder
        /// chain, the regular attack, stepped movement, then bullet hits, the alive check and the
        /// health bar.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // Aimed attacks target the centre of the player's foot rectangle, not the centre of
            // the player sprite.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            // Marking the boss dead does not end this update; the HP checks further down are what
            // gate the regular attacks and bullet damage.
            if (HP <= 0)
            {
                alive = false;
            }
            if (!cantAlert)
            {

                if (HP != 0)
                {//timers, this controls bosses behaviour
                    // Any HP loss stuns the boss and makes it bullet-proof for StunTime, so after
                    // the first hit bullets do no damage until the stun ends.
                    if (LastHP != HP)
                    {//stun bigfoot when hit
                        LastHP = HP;
                        Stunned = true;
                        bulletProof = true;
                        StunTimeUp = gameTime + StunTime;
                    }
                    if (Stunned && StunTimeUp <= gameTime)
                    {//timer for bigfoot being out of attack
                        Stunned = false;
                        bulletProof = false;
                    }
                    // While free, the boss re-aims its walk at the player every aimerTimeConst
                    // (1.5) units; summoning or an attack in progress keeps the old target.
                    if (!SummoningFriends && !fired && aimerTime <= gameTime)
                    {//track timer for bigfoot movements
                        aimerTime = gameTime + aimerTimeConst;
                        MoveStart(JohnnyPos);
                    }
                    Jump(gameTime);
                }

                //Spawn summoning update of boss, and summons the enemies he needs
                if (!FriendSpawner1.Active && !FriendSpawner1.Finished && HP <= MaxHP * .75)
                {
                    FriendSpawner1.Active = true;
                    SummoningFriends = true;
                    bulletProof = true;
                    Stunned = false;
                    velocity = Vector2.Zero;
                }
                if (FriendSpawner1.Active && !FriendSpawner1.Finished)
                {
                    // center - movementTrack turns the boss's current centre back into level
                    // coordinates for the new minion, which gets movementTrack as its own offset;
                    // it starts alerted so it goes straight for the player.
                    if (FriendSpawner1.Update(gameTime, movementTrack, JohnnyPos, currentEnemies))
                    {
                        SpawnedEnemies.Add(new Enemies(5, ref Sprites, 5, center - movementTrack, movementTrack, ref Events));
                        SpawnedEnemies[SpawnedEnemies.Count-1].alerted = true;
                    }
                }
                //Finishes the summoning of bigfoot
                if (FriendSpawner1.Finished && !Phase1Done)
                {

                    Phase1Done = true;
                    SummoningFriends = false;
                    bulletProof = false;
                }
                // At a quarter of max HP (10 of 40) the big boulder is thrown at the player once;
                // the current attack is dropped and reloadtimeSet cleared, so the next regular
                // attack waits a full reload.
                if (BigBoulder==null && HP <= MaxHP * .25)
                {
                    FiredBullets.Add(
                        BigBoulder = new Tomahawk(2, Sprites.BoulderM, center, new Vector2(JohnnyPos.X, JohnnyPos.Y), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                    BigBoulder.Reset(3);
                    // Dividing by speed and doubling rescales the velocity: a velocity of (6, 0)
                    // at speed 3 becomes (4, 0).
                    BigBoulder.velocity = (BigBoulder.velocity / BigBoulder.speed)*2;
                    fired = false;
                    Loaded = false;
                    reloadtimeSet = false;
                    velocity = Vector2.Zero;
                }
                //Fires boulders in 4 directions once the big boulder is gone
                if (BigBoulder != null && !BigBoulderFired && !BigBoulder.alive)
                {
                    BigBoulderFired = true;
                    FiredBullets.Add(
                        theBoulder = new Tomahawk(2, Sprites.BoulderM, BigBoulder.position, new Vector2(BigBoulder.position.X + 1, BigBoulder.position.Y + 1), false, false, 1, movementTrack, gameTime,ref FiredBullets));
                    theBoulder.Reset(1);
                    // Tracked in BoulderList so it later bursts into small boulders like the
                    // others.
                    BoulderList.Add(theBoulder);
                    FiredBullets.Add(
                       theBoulder = new Tomahawk(2, Sprites.BoulderM, BigBoulder.position, new Vector2(BigBoulder.position.X + 1, BigBoulder.position.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                    theBoulder.Reset(1);
                    BoulderList.Add(theBoulder);
                    FiredBullets.Add(
                        theBoulder = new Tomahawk(2, Sprites.BoulderM, BigBoulder.position, new Vector2(BigBoulder.position.X - 1, BigBoulder.position.Y + 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                    theBoulder.Reset(1);
                    BoulderList.Add(theBoulder);
                    FiredBullets.Add(
                        theBoulder = new Tomahawk(2, Sprites.BoulderM, BigBoulder.position, new Vector2(BigBoulder.position.X - 1, BigBoulder.position.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                    theBoulder.Reset(1);
                    BoulderList.Add(theBoulder);
                }
                BoulderList.Sort();
                //Fires boulders in eight directions once they dissapear
                for (int i = BoulderList.Count() - 1; i >= 0; i--)
                {
                    if (BoulderList[i].alive == false)
                    {
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X + 1, BoulderList[i].position.Y), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X - 1, BoulderList[i].position.Y), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X, BoulderList[i].position.Y + 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X, BoulderList[i].position.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X + 1, BoulderList[i].position.Y + 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X + 1, BoulderList[i].position.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X - 1, BoulderList[i].position.Y + 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        FiredBullets.Add(new Tomahawk(1, Sprites.BoulderS, BoulderList[i].position, new Vector2(BoulderList[i].position.X - 1, BoulderList[i].position.Y - 1), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        BoulderList.Remove(BoulderList[i]);
                    }

                }
               
                // Regular attacks pause during summoning and need HP above zero.
                if (HP > 0 && !SummoningFriends)
                {
                    // On the first idle frame the next attack is scheduled reloadtime (2) units
                    // ahead: idle at 5.0 means an attack starts on the first frame at or after
                    // 7.0.
                    if (!fired && !reloadtimeSet)
                    {
                        reloadtimeSet = true;
                        reloadtimeup = gameTime + reloadtime;
                    }
                    if (!fired && reloadtimeup <= gameTime && reloadtimeSet)
                    {
                        reloadtimeSet = false;
                        AttackType = rand.Next(4);
                        fired = true;
                        oldJohnnyPos = Johnny.center - movementTrack;

                    }
                    // fired stays true until the chosen attack completes; attacks 0 and 1 finish
                    // in one frame, while 2 and 3 run over several frames paced by targetTimer and
                    // counted by fireNumber.
                    if (fired)
                    {
                       //Types of Attack
                        switch (AttackType)
                        {
                            // Throws one medium boulder at the player and is done; the boulder
                            // joins BoulderList so it bursts into eight when it dies.
                            case 0:
                                {
                                    FiredBullets.Add(
                                         theBoulder = new Tomahawk(2, Sprites.BoulderM, center, new Vector2(JohnnyPos.X, JohnnyPos.Y), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                    theBoulder.Reset(1);
                                    BoulderList.Add(theBoulder);
                                    fireNumber = 0;
                                    fired = false;
                                }
                                break;
                            case 1:
                                {
                                    // Subtracting half the drop shadow's size centres the cave-in
                                    // on the player, and subtracting movementTrack places it in
                                    // level coordinates.
                                    HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - movementTrack.Y), 3, 0, 1
                                , false, ref Sprites, ref FiredBullets, ref Events, ref myGameTime));
                                    fired = false;
                                }
                                break;
                            // Lays six rock spikes, one every 0.3 units, marching out from the
                            // boss toward where the player stood when the attack was chosen.
                            case 2:
                                {
                                    if (gameTime >= targetTimer)
                                    {
                                        fireNumber++;
                                        targetTimer = gameTime + .3;
                                        // MoveStart is used only for a direction: the velocity it
                                        // sets places the spike and is then cleared, so the boss
                                        // stays put. Spike n lands at center + velocity * 100 * n,
                                        // so a velocity of (1, 0) puts the third spike 300 to the
                                        // right.
                                        MoveStart(oldJohnnyPos + movementTrack);
                                        HitObjects.Add(new DelayBullet(new Vector2(center.X + velocity.X * 100 * fireNumber, center.Y + velocity.Y * 100 * fireNumber)
                                            , movementTrack, new Tomahawk(1, Sprites.RockSpike, Vector2.Zero, Vector2.Zero, false, false, 1, movementTrack, gameTime, ref FiredBullets), Sprites.RockSpikeDirt
                                            , 1, 1, 10, ref myGameTime, ref Events, ref FiredBullets, false));
                                        velocity = Vector2.Zero;
                                        // After the sixth spike the attack ends and the counter
                                        // resets for the next attack.
                                        if (fireNumber == 6)
                                        {
                                            fireNumber = 0;
                                            fired = false;
                                        }
                                    }

                                }
                                break;
                            // Two beats: at fireNumber 0 four spikes ring the player, then 0.5
                            // units later, at fireNumber 1, a cave-in drops on the player and the
                            // attack ends.
                            case 3:
                                {
                                    if (gameTime >= targetTimer)
                                    {
                                        if (fireNumber == 1)
                                        {
                                            HitObjects.Add(new CaveIn(new Vector2(JohnnyPos.X - Sprites.dropshadow.Width / 2 - movementTrack.X, JohnnyPos.Y - Sprites.dropshadow.Height / 2 - movementTrack.Y), 3, .5, 1,
                                                false, ref Sprites, ref FiredBullets, ref Events, ref myGameTime));
                                            fireNumber = 0;
                                            fired = false;
                                        }
                                        else
                                        {
                                            // Spikes sit 40 to either side and 70 above and below
                                            // the player's foot centre; the left one also
                                            // subtracts the dirt width because positions are left
                                            // edges, and the upper and lower ones subtract half of
                                            // it to centre.
                                            HitObjects.Add(new DelayBullet(new Vector2(JohnnyPos.X + 40, JohnnyPos.Y)
                                            , movementTrack, new Tomahawk(1, Sprites.RockSpike, Vector2.Zero, Vector2.Zero, false, false, 1, movementTrack, gameTime, ref FiredBullets), Sprites.RockSpikeDirt
                                            , 1, .5, 10, ref myGameTime, ref Events, ref FiredBullets, false));
                                            HitObjects.Add(new DelayBullet(new Vector2(JohnnyPos.X - 40 - Sprites.RockSpikeDirt.Width, JohnnyPos.Y)
                                            , movementTrack, new Tomahawk(1, Sprites.RockSpike, Vector2.Zero, Vector2.Zero, false, false, 1, movementTrack, gameTime, ref FiredBullets), Sprites.RockSpikeDirt
                                            , 1, .5, 10, ref myGameTime, ref Events, ref FiredBullets, false));
                                            HitObjects.Add(new DelayBullet(new Vector2(JohnnyPos.X - (Sprites.RockSpikeDirt.Width/2), JohnnyPos.Y + 70)
                                            , movementTrack, new Tomahawk(1, Sprites.RockSpike, Vector2.Zero, Vector2.Zero, false, false, 1, movementTrack, gameTime, ref FiredBullets), Sprites.RockSpikeDirt
                                            , 1, .5, 10, ref myGameTime, ref Events, ref FiredBullets, false));
                                            HitObjects.Add(new DelayBullet(new Vector2(JohnnyPos.X - (Sprites.RockSpikeDirt.Width / 2), JohnnyPos.Y - 70)
                                            , movementTrack, new Tomahawk(1, Sprites.RockSpike, Vector2.Zero, Vector2.Zero, false, false, 1, movementTrack, gameTime, ref FiredBullets), Sprites.RockSpikeDirt
                                            , 1, .5, 10, ref myGameTime, ref Events, ref FiredBullets, false));
                                            fireNumber++;
                                            targetTimer = gameTime + .5;
                                        }
                                            
                                    }

                                }
                                break;

                            default:
                                {
                                }
                                break;
                        }
                    }
                }
                

                //Movement pattern
                if (hasDestination && HP > 0)
                {
                    DestinationUpdate(movementTrack, gameTime);

                }
                


                setSight();
                //movement
                for (int s = 0; s < speed; s++)
                {
                    isCollidingUp = false;
                    isCollidingDown = false;
                    isCollidingLeft = false;
                    isCollidingRight = false;
                    couldCollideXleft = false;
                    couldCollideXright = false;
                    couldCollideYup = false;
                    couldCollideYdown = false;
                    position.X = position.X + velocity.X;
                    position.Y = position.Y + velocity.Y;
                    // Each axis gets its own rectangle: CollisionRect takes the new X with the
                    // last Y and YCollisionRect the new Y with the last X, so a block on one axis
                    // undoes only that axis.
                    CollisionRect.X = (int)position.X;
                    CollisionRect.Y = (int)(lastposition.Y + (spriteHeight * .7));
                    CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                    CouldCollideX.Y = (int)(lastposition.Y + (spriteHeight * .7));
                    YCollisionRect.X = (int)lastposition.X;
                    YCollisionRect.Y = (int)(position.Y + (spriteHeight * .7));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;

                    // Collisions are tested only while alive and moving.
                    if (HP > 0 && velocity != Vector2.Zero)
                    {
                        ///////////COLLISION DETECTION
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
                        foreach (HitObjects otherobj in HitObjects)
                        {

                            //object on top of enemies rectangle logic controls
                            if (otherobj.isKickable)
                            {
                                // A kickable object touching the boss's feet is destroyed and
                                // stuns the boss for StunTime; this stun does not make it
                                // bullet-proof. The break stops checking other objects for this
                                // step.
                                if (!isCollidingRight || !isCollidingLeft)
                                {
                                    if (otherobj.collision && otherobj.objectRect.Intersects(CollisionRect))
                                    {
                                        otherobj.HP = 0;
                                        Stunned = true;
                                        otherobj.hasHit = true;
                                        StunTimeUp = gameTime + StunTime;
                                        break;
                                       
                                    }
                                    if (!couldCollideXright || !couldCollideXleft)
                                    {
                                        // Near-miss flags record which side a nearby object lies
                                        // on, comparing the boss's last position with the object's
                                        // centre.
                                        if (CouldCollideX.Intersects(otherobj.objectRect))
                                        {
                                            if (lastposition.X < otherobj.center.X)
                                            {
                                                couldCollideXright = true;
                                            }
                                            else if (lastposition.X > otherobj.center.X)
                                            {
                                                couldCollideXleft = true;
                                            }
                                        }
                                    }
                                }

                                if (!isCollidingUp || !isCollidingDown)
                                {
                                    if (otherobj.collision && otherobj.objectRect.Intersects(YCollisionRect))
                                    {
                                        otherobj.HP = 0;
                                        Stunned = true;
                                        otherobj.hasHit = true;
                                        StunTimeUp = gameTime + StunTime;
                                        break;
                                    }
                                    if (!couldCollideYup || !couldCollideYdown)
                                    {
                                        if (CouldCollideY.Intersects(otherobj.objectRect))
                                        {
                                            if (lastposition.Y < otherobj.center.Y)
                                            {
                                                couldCollideYdown = true;
                                            }
                                            else if (lastposition.Y > otherobj.center.Y)
                                            {
                                                couldCollideYup = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    ///////////COLLISION RESPONSE
                    if (isCollidingUp && velocity.Y < 0)
                    {
                        position.Y = position.Y - (velocity.Y);
                        if (isJumping) { velocity.Y = 0; }
                    }
                    else if (isCollidingDown && velocity.Y > 0)
                    {
                        position.Y = position.Y - (velocity.Y);
                        if (isJumping) { velocity.Y = 0; }
                    }
                    if (isCollidingRight && velocity.X > 0)
                    {
                        position.X = position.X - (velocity.X);
                        if (isJumping) { velocity.X= 0; }
                    }
                    else if (isCollidingLeft && velocity.X < 0)
                    {
                        position.X = position.X - (velocity.X);
                        if (isJumping) { velocity.X = 0; }
                    }
                    // Any contact ends a jump.
                    if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                    {
                        JumpStop();
                        wasColliding = true;
                    }
                    else { wasColliding = false; }
                    // Saved after every step because the next step builds its rectangles from it.
                    lastposition = position;
                }
                // Rectangles and centre are synced to the final position once stepping is done,
                // before bullets are tested against objectRect.
                posLastUpdate = position;
                objectRect.X = (int)position.X;
                objectRect.Y = (int)position.Y;
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(position.Y + (spriteHeight * .7));
                center.X = position.X + spriteWidth / 2;
                center.Y = position.Y + spriteHeight / 2;
                shot = false;
                // Every live player bullet overlapping the boss is spent and reported, even while
                // bullet-proof; otherwise each lowers HP by one, so three bullets in one frame
                // cost three HP before the next frame's stun check.
                foreach (Bullet bullet in FiredBullets)
                {
                    if (bullet.Good && bullet.alive && HP > 0 && bullet.bulletRect.Intersects(objectRect))
                    {
                        bullet.alive = false;
                        ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                        if (!bulletProof)
                        {//bigfoot cant be killed at these points.
                          HP--; 
                        }
                        shot = true;
                    }
                }
                // A hit reported through isHit raises the hit event once and alerts the boss; the
                // flags are cleared so it is not reported again.
                if (isHit)
                {
                    ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                    alerted = true;
                    isHit = false;
                    if (isKicked)
                    {
                        isKicked = false;
                    }
                }

                checkAlive(ref Events);
                healthBar.Update(position, gameTime, Depth, HP);

            }

        }
    }
}
