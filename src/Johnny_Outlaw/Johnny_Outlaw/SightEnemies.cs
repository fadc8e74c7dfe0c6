/*
 * Runs sight, pursuit and shooting for one enemy of a chosen type, and feeds shots into the shared
 * bullet list. The constructor sets per-type tuning values and builds hit, foot and proximity
 * rectangles. Each frame, Update first calls SightUpdate. SightUpdate casts a sight bullet toward
 * Johnny inside a facing cone until alerted becomes true. After that, the per-type branch in
 * Update calls CheckJohnnySight before each shot. CheckJohnnySight either confirms the target or
 * records the last known position and queues a path there. State shared across calls includes
 * alerted, lostJohnnySight, LastJohnnyPos, reloadtimeup, fired and fireNumber; UniversalUpdate
 * runs last on every call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Enemy whose firing depends on a traced line of sight to Johnny rather than only on distance.
    /// </summary>
    class SightEnemies : Enemies
    {
        /// <summary>
        /// Leaves every field at its default; nothing in this class gives the enemy a type, sprite
        /// or rectangles until the full constructor runs.
        /// </summary>
        public SightEnemies()
        { //default constructor for quick-initiation
        }

        /// <summary>
        /// Enemytype is cast to EnemyType, and every per-type value below depends on it. pos is
        /// offset by OMT, the original movement track, so the spawn point, last position and
        /// FixedPosition all share the same shifted origin.
        /// </summary>
        public SightEnemies(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref Player player)
        {
            eventHolder = events;
            sliding = false;
            Sprites = sprites; //let the bandito get a reference to the sprites
            this.player = player; //for sound distance calculations
            // sightDistance is used both as the radius in SightUpdate and as the step cap for
            // every sight-bullet trace loop.
            sightDistance = 320;
            soundDistance = 300;
            // A value that matches no case in the switch leaves SpriteSheet, reload and jump
            // values unset from this constructor.
            ThisEnemy = (EnemyType)Enemytype;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            // Example: pos (100, 50) with OMT (-20, 0) places the enemy at (80, 50).
            position = pos + OMT; //position of bandito
            lastposition = pos + OMT; //last known position
            FixedPosition = pos + OMT; //Fixed position - used for walking around and shooting the player, etc
            Loaded = true; //if bandito is loaded.
            rand = events.RandomGenerator; //get a reference to the event holder random variable
            // Starting in 0..59 staggers when sightcounter next wraps to 0. Enemies created
            // together therefore trace their sight rays on different frames; a start of 45 first
            // reaches 0 after 14 updates.
            sightcounter = rand.Next(60);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            GunSmoke = new MySprite(sprites.GunSmoke);

            EnemyRing = new MySprite(sprites.EnemyRing);

            // Each case picks a sprite sheet, reload delay in seconds, jump speed and jump and
            // dodge timings; only Gunslinger and Coyote set aimerTimeConst here.
            switch (ThisEnemy)
            {
                case EnemyType.LongRange:
                    {
                        SpriteSheet = new MySprite(sprites.Longrange);
                        bulletSprite = sprites.enemyBullet; //bullet sprite
                        speedDefault = 1; //movement speed
                        speed = speedDefault; //actual speed
                        reloadtime = 1.25; //1.25 second reload time
                        JumpSpeed = 4;
                        JumpTimeConst = .5;
                        DodgeTimerConst = 3;
                        GunPosLeft1 = new Vector2(-5f, 27f);
                        GunPosDown = new Vector2(41f, 37f);
                        break;
                    }
                case EnemyType.Gunslinger:
                    {
                        SpriteSheet = new MySprite(sprites.Gunslinger);
                        bulletSprite = sprites.enemyBullet; //bullet sprite
                        speedDefault = 1; //movement speed
                        speed = speedDefault; //actual speed
                        reloadtime = 1.5; //1.5 second reload time
                        JumpSpeed = 5;
                        JumpTimeConst = .3;
                        DodgeTimerConst = 1.5;
                        aimerTimeConst = 1.5;
                        GunPosLeft1 = new Vector2(-5f, 27f);
                        GunPosDown = new Vector2(41f, 37f);
                        break;
                    }
                case EnemyType.Thug:
                    {
                        SpriteSheet = new MySprite(sprites.Thug);
                        bulletSprite = sprites.enemyBullet; //bullet sprite
                        speedDefault = 1; //movement speed
                        speed = speedDefault; //actual speed
                        reloadtime = 2.5; //2.5 second reload time
                        JumpSpeed = 5;
                        JumpTimeConst = .6;
                        DodgeTimerConst = 4;
                        break;
                    }
                case EnemyType.Bushwhacker:
                    {
                        SpriteSheet = new MySprite(sprites.Agent);
                        bulletSprite = sprites.enemyBullet; //bullet sprite
                        speedDefault = 1; //movement speed
                        speed = speedDefault; //actual speed
                        reloadtime = 2.0; //2 second reload time
                        JumpSpeed = 4;
                        // Bushwhacker's jump time is 7.0, far above the other types' values of 0.3
                        // to 0.6.
                        JumpTimeConst = 7.0;
                        DodgeTimerConst = 4;
                        GunPosLeft1 = new Vector2(-5f, 27f);
                        GunPosDown = new Vector2(41f, 37f);
                        break;
                    }
                case EnemyType.Coyote:
                    {
                        SpriteSheet = new MySprite(sprites.Coyote);
                        bulletSprite = sprites.enemyBullet; //bullet sprite
                        speedDefault = 1; //movement speed
                        speed = speedDefault; //actual speed
                        reloadtime = 2.0; //2 second reload time
                        JumpSpeed = 6;
                        JumpTimeConst = .5;
                        DodgeTimerConst = 3;
                        aimerTimeConst = .5;
                        NotHostageable = true;
                        break;
                    }
                case EnemyType.Hostage:
                    {
                        SpriteSheet = new MySprite(sprites.Hostagebandito);
                        bulletSprite = sprites.enemyBullet; //bullet sprite
                        // Assigned in the reverse order of the other cases, but both fields still
                        // end up as 1.
                        speed = 1; //actual speed
                        speedDefault = speed; //movement speed
                        reloadtime = 2.0; //2 second reload time
                        JumpSpeed = 2;
                        JumpTimeConst = .5;
                        DodgeTimerConst = 3;
                        break;
                    }
            }
            // Copies of the per-type jump and reload values; CheckJohnnySight uses
            // originalReloadTime to undo the SightCheckTime override once Johnny is seen again.
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            originalReloadTime = reloadtime;
            // Reached when no case above created a sprite sheet. Frame size then comes from the
            // base sprite cut into a 4 by 5 grid; a 256x250 sheet gives 64x50 frames.
            if (SpriteSheet == null)
            {
                spriteWidth = sprite.Width / spriteSheetScaleX; //this is the width of the sprite with scaling
                spriteHeight = sprite.Height / spriteSheetScaleY; //this is the height of the sprite with scaling
                objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight); //this is the rectange of the object on the screen
                // The foot box is the bottom 30% of the frame. With a height of 50, it starts 35
                // pixels below the top and is 15 pixels tall.
                CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * 0.7), spriteWidth,
                    (int)(spriteHeight * 0.3)); //footbox
                spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            }
            else
            {
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
                spriteWidth = SpriteSheet.Width;
                spriteHeight = SpriteSheet.Height;
            }
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = HP;
            BGheight = events.BGheight(); //this is the last known background height
            // Depth is taken at the bottom edge of the sprite, so enemies standing lower on screen
            // get a depth from a larger Y.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight); //set the depth equal to the position of the bandito +  his height
            // These three rectangles are rebuilt from position and the frame size whichever branch
            // ran above, so the final hit box is the full frame and the foot box is its bottom
            // 30%.
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight); //this is the rectange of the object on the screen
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * 0.7), spriteWidth, (int)(spriteHeight * 0.3));
            // YCollisionRect and both CouldCollide rectangles start as copies of the foot box;
            // Rectangle is a struct, so later edits to one do not change the others.
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // Widened to three frame widths from the same left edge; with a 64-pixel frame that is
            // 192 pixels.
            CouldCollideX.Width = objectRect.Width * 3; //sprites width * three
            CouldCollideY = CollisionRect;
            // The height is also set from objectRect.Width, so a 64-pixel-wide frame gives a
            // 192-pixel-tall box regardless of frame height.
            CouldCollideY.Height = objectRect.Width * 3;
        }

        /// <summary>
        /// Detection pass that can flip alerted to true; it does nothing once the enemy is alerted,
        /// when CantSee is set, or when Johnny's feet are 320 or more pixels from center.
        /// </summary>
        public void SightUpdate(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground)
        {
            if (!CantSee && !alerted && Vector2.Distance(JohnnyPos, center) < sightDistance)
            { //if bandito can see
                // The angle uses Johnny's center, while the range checks use JohnnyPos, his
                // foot-box center.
                double xDiff = Johnny.center.X - center.X;
                double yDiff = Johnny.center.Y - center.Y;
                double distance = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
                // Asin yields -90..90 degrees, so the sign of xDiff is needed to tell left from
                // right. If both centers coincide, 0/0 gives NaN, every cone comparison below is
                // false and no ray is cast.
                double angleRadians = Math.Asin(yDiff / distance); //place angle roughly in the first two quadrants (so up y is negative)
                float angleDegrees = (float)angleRadians;
                angleDegrees = MathHelper.ToDegrees(angleDegrees);
                // Together with the flip below, this maps the result to a counter-clockwise angle
                // with up at 90. Johnny level and to the right gives 360, directly above gives 90,
                // to the left gives 180, and up-left at 30 degrees gives 210 then 150.
                if (angleDegrees < 0 && xDiff < 0) //if angle is in first quadrant
                {
                    angleDegrees = 180 - angleDegrees; //move it to second quadrant
                }
                else
                {
                    if (angleDegrees < 0) //if angle is in fourth quadrant
                    {
                        angleDegrees = 360 + angleDegrees; //move it to third quadrant
                    }
                    if (xDiff < 0) //if angle is in second quadrant
                    {
                        angleDegrees = 180 - angleDegrees; //move it to 3rd quadrant
                    }
                }
                // Final range is (0, 360]: right is 360 (not 0), up 90, left 180, down 270.
                angleDegrees = 360 - angleDegrees; //turn angle for y-going-down
                Bullet TestBullet;
                int i;

                //fairly long distance to be reduced by sightDistance factor
                if (Vector2.Distance(JohnnyPos, center) >= 100)
                {
                    // At 100 pixels or more the cones are 120 degrees wide: direction 1 is centred
                    // on 90 (up), 2 on 180 (left), 0 on 270 (down), and 3 on 0/360 (right), split
                    // into two ranges across the wrap.
                    if ((angleDegrees <= 240 && angleDegrees >= 120 && direction == 2) || (angleDegrees <= 150 && angleDegrees >= 30 && direction == 1)
                        || (angleDegrees <= 60 && angleDegrees >= 0 && direction == 3) || (angleDegrees <= 360 && angleDegrees >= 300 && direction == 3)
                        || (angleDegrees <= 330 && angleDegrees >= 210 && direction == 0))
                    {
                        // The bullet is built whenever Johnny is inside the cone, but it is traced
                        // only on the frame sightcounter wraps to 0.
                        TestBullet = new Bullet(bulletSprite, center, JohnnyPos, false, 0, movementTrack, gameTime);
                        TestBullet.makeThisASightBullet(Johnny);
                        // One trace per 30 calls while Johnny stays in the cone; the counter keeps
                        // its value when he leaves, so the next wrap is not reset.
                        sightcounter = (sightcounter + 1) % 30; //create 2 bullets each second at a max - reduce load
                        if (sightcounter == 0)
                        {
                            // At most sightDistance steps, ending early when the bullet dies by
                            // hitting something; running out of steps without a hit leaves alerted
                            // false.
                            for (i = 0; TestBullet.alive && i < sightDistance; i++)
                            { //loop through until collision
                                // alerted takes each step's result, so it stays false unless a
                                // step reports Johnny, and a true result ends the loop.
                                alerted = TestBullet.Update(movementTrack, ref HitObjects, gameTime, ref Events, ref theBackground, ref FiredBullets);
                                if (alerted)
                                { //if Johnny spotted
                                    ((PointEvent)Events.EnemyAlert).Trigger(center, ThisEnemy); //trigger the event
                                    Events.EnemyIsAlerted.Trigger(center, ThisEnemy);
                                    // The foot position is stored with movementTrack subtracted,
                                    // making it independent of the current offset.
                                    // CheckJohnnySight reads it back to plan a route.
                                    LastJohnnyPos = new Vector2(Johnny.FootCollision.Center.X - movementTrack.X, Johnny.FootCollision.Center.Y - movementTrack.Y);
                                    i = sightDistance;
                                    break;
                                }
                            }
                        }
                    }
                }
                //Really close pistoleros are detected easier
                else
                {
                    // Under 100 pixels the cones widen to 180 degrees around the same facings; for
                    // direction 3, 0..90 and 270..360 together cover the right half.
                    if ((angleDegrees <= 270 && angleDegrees >= 90 && direction == 2) || (angleDegrees <= 180 && angleDegrees >= 0 && direction == 1)
                        || (angleDegrees <= 90 && angleDegrees >= 0 && direction == 3) || (angleDegrees <= 360 && angleDegrees >= 270 && direction == 3)
                        || (angleDegrees <= 360 && angleDegrees >= 180 && direction == 0))
                    {
                        // Same trace as the far branch, including the shared sightcounter
                        // throttle.
                        TestBullet = new Bullet(bulletSprite, center, JohnnyPos, false, 0, movementTrack, gameTime);
                        TestBullet.makeThisASightBullet(Johnny);
                        sightcounter = (sightcounter + 1) % 30; //create 2 bullets each second at a max - reduce load
                        if (sightcounter == 0)
                        {
                            for (i = 0; TestBullet.alive && i < sightDistance; i++)
                            { //loop through until collision
                                alerted = TestBullet.Update(movementTrack, ref HitObjects, gameTime, ref Events, ref theBackground, ref FiredBullets);
                                if (alerted)
                                { //if Johnny spotted
                                    ((PointEvent)Events.EnemyAlert).Trigger(center, ThisEnemy); //trigger the event
                                    Events.EnemyIsAlerted.Trigger(center, ThisEnemy);
                                    LastJohnnyPos = new Vector2(Johnny.FootCollision.Center.X - movementTrack.X, Johnny.FootCollision.Center.Y - movementTrack.Y);
                                    // Setting i to sightDistance ends the loop after this step,
                                    // with the same effect as the break in the far branch.
                                    i = sightDistance; //jump out of loop
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when Johnny is visible, and plans a chase when he is not; the Update
        /// branches call it only while the gun is loaded.
        /// </summary>
        public virtual bool CheckJohnnySight(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground)
        {
            // A crouching Johnny counts as seen without a trace, and LastJohnnyPos, LastEnemyPos
            // and reloadtime are left as they were.
            if (Johnny.isCrouching)
            {
                return true;
            }
            // The sight bullet is traced at most sightDistance steps, and the first step that
            // reports Johnny returns true.
            Bullet SightBullet = new Bullet(bulletSprite, center, JohnnyPos, false, 0, movementTrack, gameTime);
            SightBullet.makeThisASightBullet(Johnny);
            //find out if it's on screen
            for (int i = 0; SightBullet.alive && i < sightDistance; i++)
            { //loop through until collision
                // Seeing Johnny records where both were, offset-free, and clears hasDestination so
                // any chase toward an old position is no longer marked active.
                if (SightBullet.Update(movementTrack, ref HitObjects, gameTime, ref Events, ref theBackground, ref FiredBullets))
                { //if Johnny spotted
                    lostJohnnySight = false;
                    LastJohnnyPos = new Vector2(Johnny.FootCollision.Center.X - movementTrack.X, Johnny.FootCollision.Center.Y - movementTrack.Y);
                    LastEnemyPos = new Vector2(objectRect.Center.X - movementTrack.X, objectRect.Center.Y - movementTrack.Y);
                    hasDestination = false;
                    // Restores the reload delay the constructor stored, undoing the SightCheckTime
                    // value set on a miss.
                    reloadtime = originalReloadTime;
                    return true;
                }
            }
            ((PointEvent)Events.EnemyLosesSight).Trigger(center, ThisEnemy); //trigger the event
            // Reached when the trace dies or runs out of steps without finding Johnny; the
            // EnemyLosesSight event above fires on every such call.
            lostJohnnySight = true;
            // Any reload delay computed from reloadtime uses SightCheckTime until Johnny is seen
            // again.
            reloadtime = SightCheckTime;
            // Vector2.Zero marks "never recorded", so a last sighting at exactly (0, 0) would not
            // start a chase.
            if (!hasDestination && LastJohnnyPos != Vector2.Zero)
            {
                // The chase moves one unit faster than the normal speed; with speedDefault 1 it is
                // 2.
                destinationSpeed = speedDefault + 1;
                if (DestinationList == null)
                {
                    DestinationList = new List<Vector3>();
                }
                // Any earlier route is dropped before the new one is added.
                DestinationList.Clear();
                // Tile size is read from background layer 1 for both axes.
                float TilesX = (LastJohnnyPos.X / (float)theBackground.GetTileWidth(1));
                float TilesY = (LastJohnnyPos.Y / (float)theBackground.GetTileHeight(1));
                // Snaps the last sighting to the center of its tile. With 32-pixel tiles, X = 100
                // gives 3.125 tiles, then 3 * 32 + 16 = 112; snapping 112 again gives 112, so
                // repeated misses do not drift the point.
                Vector2 newpos = new Vector2((int)TilesX * (float)theBackground.GetTileWidth(1) + (float)theBackground.GetTileWidth(1) / 2,
                    (int)TilesY * (float)theBackground.GetTileHeight(1) + (float)theBackground.GetTileHeight(1) / 2);
                LastJohnnyPos = newpos;
                // With a recorded enemy position, the route runs from where the enemy last saw
                // Johnny to the snapped point; without one, the snapped point is the only
                // destination.
                if (LastEnemyPos != Vector2.Zero)
                {
                    List<Vector3> tempList = new List<Vector3>();
                    tempList.Add(new Vector3(LastEnemyPos.X, LastEnemyPos.Y, 0));
                    tempList.Add(new Vector3(LastJohnnyPos.X, LastJohnnyPos.Y, 0));
                    AddDestinations(tempList, movementTrack, false);
                }
                else
                {
                    AddDestination(new Vector3(LastJohnnyPos.X, LastJohnnyPos.Y, 0), movementTrack);
                }
            }
            // Also returned when a chase was already planned, in which case nothing is re-queued.
            return false;
        }

        /// <summary>
        /// Per-frame driver: JohnnyPos is refreshed first because SightUpdate, CheckJohnnySight and
        /// every per-type branch read it.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // JohnnyPos is Johnny's foot-box center, not his sprite center.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            // When cantAlert is set, sight, dodging, firing and the death check are all skipped,
            // and only UniversalUpdate runs.
            if (!cantAlert)
            { //if bandito can be alerted
                if (HP > 0) //if bandito can alert Johnny, move, etc
                    SightUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground);
                //Update the sight
                if (DodgeTimer < gameTime || HP == 0)
                { //if enough time has passed
                    // CanDodge is set once the dodge timer has passed, or immediately at exactly 0
                    // HP; it is not cleared here.
                    CanDodge = true;
                }
                if (HP <= 0)
                    checkAlive(ref Events);
                // Hostage has no case here, so it only gets sight, dodge and death handling.
                switch (ThisEnemy)
                {
                    case EnemyType.LongRange:
                        {
                            if (HP > 0)
                            {
                                // LongRange closes in only beyond 350 pixels and fires only inside
                                // 450, so between those it keeps still and shoots.
                                if (!lostJohnnySight && alerted && !isJumping
                                    && Vector2.Distance(JohnnyPos, center) > 350)
                                {
                                    // Move is re-aimed at most once per aimerTimeConst seconds,
                                    // and not while targetAcquired is set.
                                    if (aimerTime <= gameTime && !targetAcquired)
                                    {
                                        aimerTime = gameTime + aimerTimeConst;
                                        Move(JohnnyPos);
                                    }
                                }
                                else if (!isJumping && !lostJohnnySight)
                                {
                                    // Outside that range it stops, unless it is jumping or has
                                    // lost sight; a lost-sight enemy keeps whatever movement its
                                    // chase route set.
                                    moving = false;
                                    velocity = Vector2.Zero;
                                }
                                Jump(gameTime);
                            }
                            if (HP > 0 && alerted)
                            {
                                // Loaded is recomputed from the reload deadline on every frame
                                // rather than kept from the last frame.
                                Loaded = false;
                                if (gameTime >= reloadtimeup) Loaded = true;
                                if (Loaded)
                                {
                                    // Called every frame while loaded. Seeing Johnny beyond 450
                                    // pixels neither fires nor unloads, so the next frame checks
                                    // again.
                                    if (CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground))
                                    {
                                        if (Vector2.Distance(JohnnyPos, center) < 450)
                                        {
                                            // Example: with reloadtime 1.25 and gameTime 10.0, the
                                            // next shot is possible from 11.25.
                                            reloadtimeup = reloadtime + gameTime;
                                            Loaded = false;
                                            Events.EnemyShoots.Trigger(center, ThisEnemy); //notify gunshot
                                            FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                                            // Difficulty 0 sets bullet speed 4; otherwise the
                                            // Bullet constructor's own speed stands.
                                            if (Johnny.CurrentDifficulty == 0)
                                            {
                                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                            }
                                            GunSmoke.Animate(0, false);
                                        }
                                    }
                                    else
                                    {
                                        // Runs when the sight check fails, after CheckJohnnySight
                                        // has already swapped reloadtime to SightCheckTime and
                                        // possibly queued a chase.
                                        UnloadGun(gameTime);
                                    }
                                }
                            }
                        }
                        break;
                    case EnemyType.Bushwhacker:
                        {
                            if (HP > 0)
                            {
                                // Bushwhacker stops advancing within 250 pixels and during a
                                // volley (fired), and also whenever NormalMoveStop is set.
                                if (!lostJohnnySight && !NormalMoveStop && alerted && !fired && !isJumping
                                    && Vector2.Distance(JohnnyPos, center) > 250)
                                {
                                    Move(JohnnyPos);
                                }
                                else
                                {
                                    moving = false;
                                }
                                Jump(gameTime);
                            }
                            // With NormalMoveStop set, neither single shots nor volleys run.
                            if (HP > 0 && alerted && !NormalMoveStop)
                            {
                                Loaded = false;
                                if (gameTime >= reloadtimeup) Loaded = true;
                                if (Loaded && !fired)
                                {
                                    if (CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref eventHolder, ref theBackground))
                                    {
                                        if (Vector2.Distance(JohnnyPos, center) < 450)
                                        {
                                            // A coin flip picks either one fast aimed shot or a
                                            // three-shot volley at a fixed point.
                                            if (rand.Next(2) == 0)
                                            {
                                                reloadtimeup = reloadtime + gameTime;
                                                Loaded = false;
                                                Events.EnemyShoots.Trigger(center, ThisEnemy); //notify gunshot
                                                FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack,
                                                    gameTime));
                                                // Speed 5 normally and 4 at difficulty 0.
                                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(5);
                                                if (Johnny.CurrentDifficulty == 0)
                                                {
                                                    FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                                }
                                                GunSmoke.Animate(0, false);
                                            }
                                            else
                                            {
                                                // Starting a volley does not change reloadtimeup;
                                                // the reload is set only after the third volley
                                                // shot.
                                                fired = true;
                                                // The aim point is frozen offset-free from Johnny's
                                                // center at this moment, and the volley keeps firing
                                                // there even if he moves.
                                                targetPos = Johnny.center - movementTrack;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        UnloadGun(gameTime);
                                    }
                                }
                                // This block runs on any frame fired is set, regardless of Loaded,
                                // so the volley completes once started.
                                if (fired)
                                {
                                    velocity = Vector2.Zero;
                                    MoveStop = true;
                                    // Shots are spaced 0.3 s apart. Starting at t=10.0 with an
                                    // expired timer, shots land near 10.0, 10.3 and 10.6, then
                                    // reloading ends near 12.6 with reloadtime 2.0.
                                    if (targetTimer < gameTime)
                                    {
                                        targetTimer = .3 + gameTime;
                                        fireNumber++;
                                        Events.EnemyShoots.Trigger(center, ThisEnemy); //notify gunshot
                                        // Adding movementTrack back converts the frozen point to
                                        // the current offset.
                                        FiredBullets.Add(new Bullet(bulletSprite, center, targetPos + movementTrack, false, 1, movementTrack, gameTime));
                                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(6);
                                        if (Johnny.CurrentDifficulty == 0)
                                        {
                                            FiredBullets[FiredBullets.Count - 1].ChangeSpeed(5);
                                        }
                                        GunSmoke.Animate(0, false);
                                        // After the third shot the counter and flag reset and the
                                        // normal reload applies.
                                        if (fireNumber == 3)
                                        {
                                            fireNumber = 0;
                                            reloadtimeup = reloadtime + gameTime;
                                            Loaded = false;
                                            fired = false;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case EnemyType.Gunslinger:
                        {
                            if (HP > 0)
                            {
                                // Gunslinger closes in beyond 250 pixels, fires inside 450 and
                                // otherwise stands.
                                if (!lostJohnnySight && alerted && !isJumping
                                    && Vector2.Distance(JohnnyPos, center) > 250)
                                {
                                    Move(JohnnyPos);
                                }
                                else
                                {
                                    moving = false;
                                }
                                Jump(gameTime);
                            }
                            if (HP > 0 && alerted)
                            {
                                Loaded = false;
                                if (gameTime >= reloadtimeup) Loaded = true;
                                if (Loaded)
                                {
                                    if (CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref eventHolder, ref theBackground))
                                    {
                                        if (Vector2.Distance(JohnnyPos, center) < 450)
                                        {
                                            reloadtimeup = reloadtime + gameTime;
                                            Loaded = false;
                                            Events.EnemyShoots.Trigger(center, ThisEnemy); //notify gunshot
                                            FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack,
                                                gameTime));
                                            // Speed 5 at difficulty 0; no speed change otherwise.
                                            if (Johnny.CurrentDifficulty == 0)
                                            {
                                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(5);
                                            }
                                            GunSmoke.Animate(0, false);
                                        }
                                    }
                                    else
                                    {
                                        UnloadGun(gameTime);
                                    }
                                }
                            }
                        }
                        break;
                    case EnemyType.Thug:
                        {
                            if (HP > 0)
                            {
                                // Thug closes in only beyond 200 pixels. Unlike the other types,
                                // its loaded check sits inside the HP test.
                                if (!lostJohnnySight && alerted && !isJumping
                                    && Vector2.Distance(JohnnyPos, center) > 200)
                                {
                                    Move(JohnnyPos);
                                }
                                else
                                {
                                    moving = false;
                                }
                                Jump(gameTime);
                                // The alerted test is inside the Loaded check, so an unalerted
                                // Thug never traces sight or unloads.
                                Loaded = false;
                                if (gameTime >= reloadtimeup) Loaded = true;
                                if (Loaded && alerted)
                                {
                                    if (CheckJohnnySight(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref eventHolder, ref theBackground))
                                    {
                                        // Inside 250 pixels the Thug fires a two-wave spread; from
                                        // 250 to 600 it throws dynamite instead.
                                        if (Vector2.Distance(JohnnyPos, center) < 250 && alerted)
                                        {
                                            fired = true;
                                            // The first wave fires three bullets, rotated +21 and
                                            // -21 degrees about center plus one straight at
                                            // Johnny. The second wave follows at least 0.1 s
                                            // later.
                                            if (fireNumber == 0)
                                            {
                                                velocity = Vector2.Zero;
                                                // Each rotated target is built by taking Johnny's
                                                // offset from center, rotating it about the Z axis,
                                                // then adding center back so the bullet still starts
                                                // at the enemy.
                                                targetPos = JohnnyPos - center;
                                                targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(21)));
                                                targetPos += center;
                                                FiredBullets.Add(new Bullet(bulletSprite, center, targetPos, false, 1, movementTrack, gameTime));
                                                FiredBullets[FiredBullets.Count - 1].velocity =
                                                    FiredBullets[FiredBullets.Count - 1].velocity / 6f * 6f;
                                                // Every shotgun bullet is given SetTime with
                                                // gameTime and 1.0.
                                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 1.0);
                                                targetPos = JohnnyPos - center;
                                                targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-21)));
                                                targetPos += center;
                                                FiredBullets.Add(new Bullet(bulletSprite, center, targetPos, false, 1, movementTrack, gameTime));
                                                FiredBullets[FiredBullets.Count - 1].velocity =
                                                    FiredBullets[FiredBullets.Count - 1].velocity / 6f * 6f;
                                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 1.0);

                                                // Only the first wave raises the shotgun event; the
                                                // second wave raises none.
                                                Events.EnemyShootsShotgun.Trigger(center, ThisEnemy); //notify gunshot
                                                FiredBullets.Add(new Bullet(bulletSprite, center, JohnnyPos, false, 1, movementTrack, gameTime));
                                                FiredBullets[FiredBullets.Count - 1].velocity =
                                                    FiredBullets[FiredBullets.Count - 1].velocity / 6f * 6f;
                                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 1.0);
                                                fireNumber++;
                                                // reloadtimeup is untouched, so the gun stays loaded
                                                // and the next frames re-check sight for the second
                                                // wave.
                                                targetTimer = gameTime + 0.1;
                                            }
                                            else if (targetTimer <= gameTime)
                                            {
                                                // Second wave at ±11 degrees, reached when Johnny is
                                                // still seen within 250 pixels after the 0.1 s gap;
                                                // he must be back inside that range for it to fire.
                                                targetPos = JohnnyPos - center;
                                                targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(11)));
                                                targetPos += center;
                                                FiredBullets.Add(new Bullet(bulletSprite, center, targetPos, false, 1, movementTrack, gameTime));
                                                FiredBullets[FiredBullets.Count - 1].velocity =
                                                    FiredBullets[FiredBullets.Count - 1].velocity / 6f * 6f;
                                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 1.0);
                                                targetPos = JohnnyPos - center;
                                                targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-11)));
                                                targetPos += center;
                                                FiredBullets.Add(new Bullet(bulletSprite, center, targetPos, false, 1, movementTrack, gameTime));
                                                FiredBullets[FiredBullets.Count - 1].velocity =
                                                    FiredBullets[FiredBullets.Count - 1].velocity / 6f * 6f;
                                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 1.0);

                                                // Ends the spread: five bullets in total, then the
                                                // normal reload.
                                                fired = false;
                                                fireNumber = 0;
                                                reloadtimeup = reloadtime + gameTime;
                                                Loaded = false;
                                            }
                                        }
                                        else if (Vector2.Distance(JohnnyPos, center) < 600 && alerted && !fired)
                                        {
                                            // Not taken mid-spread, because fired is still true
                                            // then; the dynamite is aimed at Johnny's sprite
                                            // center, not his feet.
                                            FiredBullets.Add(new EnemyDynamite(center, Johnny.center, true, 3, 160, 160, ref Sprites, ref Events, ref HitObjects,
                                                ref EnemyList, ref theBackground, ref FiredBullets, ref Johnny, movementTrack, this));
                                            fired = false;
                                            fireNumber = 0;
                                            reloadtimeup = reloadtime + gameTime;
                                            Loaded = false;
                                        }
                                    }
                                    else
                                    {
                                        UnloadGun(gameTime);
                                    }
                                }
                            }
                        }
                        break;
                    case EnemyType.Coyote:
                        {
                            if (HP > 0)
                            {
                                // Coyote calls Jump before its decisions, so isJumping below
                                // reflects this frame's jump state.
                                Jump(gameTime);
                                if (alerted)
                                {
                                    // Coyote re-aims its walk every aimerTimeConst (0.5 s) while
                                    // neither jumping nor aiming.
                                    if (!isJumping && !targetAcquired)
                                    {
                                        if (aimerTime <= gameTime)
                                        {
                                            aimerTime = gameTime + aimerTimeConst;
                                            Move(JohnnyPos);
                                        }
                                    }
                                    else
                                    {
                                        moving = false;
                                    }
                                    // Coyote reloads with a strict greater-than test, and Loaded
                                    // stays true across frames until a leap consumes it.
                                    if (gameTime > reloadtimeup && !Loaded)
                                    {
                                        Loaded = true;
                                    }
                                    if (wasCollidingJohnny)
                                    {
                                        // Adds a bullet at Johnny's feet through the five-argument
                                        // constructor on every frame wasCollidingJohnny is set.
                                        FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));
                                    }
                                    // The aim phase starts only when the gun is loaded, the enemy
                                    // is within 350 pixels, not colliding, not jumping and not
                                    // already aiming.
                                    if (Loaded && !wasColliding && !targetAcquired && Vector2.Distance(JohnnyPos, center) < 350 && !isJumping)
                                    {
                                        ((PointEvent)Events.EnemyAiming).Trigger(center, ThisEnemy);
                                        targetAcquired = true;
                                        velocity = Vector2.Zero;
                                        // Stands still for one second before leaping.
                                        targetTimer = gameTime + 1.0;
                                    }
                                    if (targetAcquired && gameTime > targetTimer)
                                    {
                                        targetAcquired = false;
                                        // The leap targets Johnny's position at the moment the
                                        // second ends, not where he was when aiming began.
                                        JumpStart(JohnnyPos);
                                    }
                                    else if (Loaded && isJumping)
                                    {
                                        // The frame a loaded Coyote is found jumping, the load is
                                        // spent. Leaping at t=6.0 reloads at 8.0 with reloadtime
                                        // 2.0.
                                        targetAcquired = false;
                                        Loaded = false;
                                        reloadtimeup = gameTime + reloadtime;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            // Runs even when cantAlert skipped everything above.
            UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
        }

        /// <summary>
        /// The stored direction selects which cone SightUpdate tests: 0 down, 1 up, 2 left, 3
        /// right.
        /// </summary>
        public override void setDirection(int direction)
        {
            this.direction = direction;
        }
    }
}
