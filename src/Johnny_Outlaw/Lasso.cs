/*
 * Controls the player's lasso: a spinning swing started by startSwing, a straight throw started by
 * RightClick, the catching of enemies as hostages, and releasing or crashing those hostages into
 * walls and other enemies. Catch, swing-after-throw, crash and bullet-swap calls mostly set flags
 * or queue items (runFinalCatch, runFinalCatchDuo, runFinalSwing, theseEnemies, bulletToAdd).
 * Update then applies them, creating new bullets and swapping enemies for Hostage wrappers in the
 * shared EnemyList. The bullet field always refers to the current lasso projectile, and each new
 * projectile replaces it. hasBullet and hasHostage gate which actions are allowed next, and Update
 * clears them once the projectile or hostage is gone.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class Lasso
    {
        private int damage;
        /// <summary>
        /// True while a lasso projectile is out; it blocks new swings and throws. Update clears it
        /// once the current bullet is no longer alive.
        /// </summary>
        public bool hasBullet;
        public static float FRICTIONCOEFICCIENT = .1f;
        /// <summary>
        /// Set on a catch; lets Update kill the catching bullet once, the first time the hostage is
        /// seen sliding.
        /// </summary>
        private bool bullettracker;
        private List<Bullet> bulletList;
        private Texture2D bulletSprite;
        private Texture2D segmentSprite;
        private LassoBullet bullet;
        private Player Johnny;
        public Controls theControls;
        public bool hasHostage;
        /// <summary>
        /// The enemy currently held. After a catch it refers to the Hostage wrapper that replaced
        /// the original enemy in EnemyList.
        /// </summary>
        private Enemies hostage;
        private List<Enemies> EnemyList;
        private SpriteHolder Sprites;
        private Vector2 movementTrack;
        private EventHolder Events;
        private bool runFinalCatch;
        private float truetheta;
        public Vector2 nextposition;
        private bool runFinalCrash;
        private Vector2 crashVelocity;
        /// <summary>
        /// Enemies struck by a thrown hostage, queued by CrashEnemy and turned into sliding
        /// hostages on the next Update; null when nothing is queued.
        /// </summary>
        public List<Enemies> theseEnemies;
        public List<Vector2> theseVelocities;
        /// <summary>
        /// Counts consecutive Updates in which the hostage overlaps no other enemy; three in a row
        /// clear its overlapping flag.
        /// </summary>
        private int numOfCycles;
        /// <summary>
        /// Set by stopSwing while holding a hostage; makes Update watch for the moment the swing
        /// angle reaches the mouse direction.
        /// </summary>
        private bool hasReleased;
        private bool runFinalCatchDuo;
        private bool runFinalSwing;
        private Bullet bulletToAdd;

        public Lasso(List<Bullet> bulletList, Texture2D bulletSprite, Texture2D segmentSprite, Player Johnny, Controls theControls,
            ref List<Enemies> EnemyList,ref SpriteHolder Sprites,ref EventHolder Events,Vector2 movementTrack)
        {
            this.bulletList = bulletList;
            this.bulletSprite = bulletSprite;
            this.Johnny = Johnny;
            this.theControls = theControls;
            this.hasHostage = false;
            this.EnemyList = EnemyList;
            this.Sprites = Sprites;
            this.Events = Events;
            this.movementTrack = movementTrack;
            this.runFinalCatch = false;
            this.nextposition = new Vector2();
            this.theseEnemies = new List<Enemies>();
            this.theseVelocities = new List<Vector2>();
            this.numOfCycles = 0;
            bullettracker = false;
            this.hasReleased = false;
            this.runFinalCatchDuo = false;
            damage = 0;
            hasBullet = false;
            runFinalSwing = false;
            this.segmentSprite = segmentSprite;
        }

        /// <summary>
        /// Direction 1 gives a start angle of 180 and -1 gives 0. Nothing starts while a hostage is
        /// held or another projectile is out.
        /// </summary>
        public void startSwing(int direction)
        {
            if (!hasHostage && !hasBullet)
            {
                double theta;
                theta = direction * 90 + 90;
                bullet = new LassoBullet(bulletSprite, segmentSprite, Johnny, theControls, 3, .05f, 50, .75f, (float)theta, 7, 150, this);
                bulletList.Add(bullet);
                hasBullet = true;
            }
        }

        /// <summary>
        /// Letting go kills an empty swing, but a thrown lasso or one holding a hostage is left
        /// alive.
        /// </summary>
        public void stopSwing()
        {
            if (bullet != null)
            {
                if (!bullet.isThrow)
                {
                    if (!hasHostage)
                        bullet.killBullet();
                }
            }

            if (hasHostage)
            {
                // The hasReleased guard applies the speed-up only once per hold: double maxspeed
                // and eight times the rotation acceleration.
                if (!hasReleased)
                {
                    bullet.maxspeed *= 2;
                    bullet.rotationSpeedAccel *= 8;
                }
                hasReleased = true;
            }
        }

        /// <summary>
        /// An enemy can be caught if it is kickable and not already a hostage, or if catchMe is
        /// set. When a hostage is already held, the new enemy is crashed into instead of caught.
        /// The catch itself is deferred to Update through runFinalCatch.
        /// </summary>
        public void CatchEnemy(Enemies enemy,LassoBullet lasso)
        {
            if ((!enemy.isHostage && enemy.canBeKicked)|| enemy.catchMe)
            {
                if (!hasHostage)
                {
                    runFinalCatch = true;
                    hostage = enemy;
                    bullet = lasso;
                    truetheta = lasso.theta;
                    enemy.overlapping = enemy.isOverlappingWithOtherEnemies(EnemyList);
                    bullettracker = true;
                }
                else
                    CrashEnemy(enemy,lasso);
            }
        }



        /// <summary>
        /// The throw counterpart of CatchEnemy; it defers to Update through runFinalCatchDuo, which
        /// turns the throw into a return trip.
        /// </summary>
        public void CatchEnemyWithAStraightThrow(Enemies enemy, ThrowBullet throwbullet)
        {
            if ((!enemy.isHostage && enemy.canBeKicked)|| enemy.catchMe)
            {
                if (!hasHostage)
                {
                    runFinalCatchDuo = true;
                    hostage = enemy;
                    bullet = throwbullet;
                    truetheta = throwbullet.theta;
                    enemy.overlapping = enemy.isOverlappingWithOtherEnemies(EnemyList);
                    bullettracker = true;
                }
                else
                    CrashEnemy(enemy, (LassoBullet)throwbullet);
            }
        }

        public void Update()
        {
            if (!hasHostage)
                hasReleased = false;

            if (hasReleased)
            {
                float mouseAngle, newRotAngle, newRotAngleProduct;
                Vector2 theTravel, theNewTravel;
                // Gives the mouse direction from the player in degrees, in the range 0–360. The
                // +180 and -180 cancel out, and negatives wrap: a mouse straight above gives Atan2
                // = -90, which becomes 270.
                mouseAngle = MathHelper.ToDegrees((float)Math.Atan2(theControls.mousePos.Y - Johnny.center.Y, theControls.mousePos.X - Johnny.center.X)) + 180;
                mouseAngle -= 180;
                if (mouseAngle < 0)
                    mouseAngle += 360;

                newRotAngle = MathHelper.ToDegrees(bullet.theta);
                // Releases when the swing angle (bullet.theta is in radians) lies just past the
                // mouse angle, within two rotation steps. The hostage keeps its speed but is
                // redirected from its own center toward the mouse, with one sixtieth of that
                // velocity as the per-step travel.
                if (newRotAngle > mouseAngle && newRotAngle < mouseAngle + (bullet.rotationSpeed * 2))
                {
                    hasHostage = false;
                    hostage.sliding = true;
                    mouseAngle = (float)Math.Atan2(theControls.mousePos.Y - hostage.center.Y, theControls.mousePos.X - hostage.center.X);
                    theNewTravel = new Vector2((float)(Math.Cos(mouseAngle) * Vector2.Distance(Vector2.Zero, hostage.velocity)),
                        (float)(Math.Sin(mouseAngle) * Vector2.Distance(Vector2.Zero, hostage.velocity)));
                    theTravel = Vector2.Divide(theNewTravel, 60);

                    hostage.StunSlide(theNewTravel, theTravel);
                    hasReleased = false;
                    bullet.killBullet();
                }
                
            }

            // Set by AfterThrow: replaces the finished throw with a swing that starts at the
            // hostage's angle from the player plus 180 degrees and carries the hostage's collision
            // rectangle.
            if (runFinalSwing)
            {
                bullet.alive = false;
                float mouseAngle;
                mouseAngle = MathHelper.ToDegrees((float)Math.Atan2(hostage.center.Y - Johnny.center.Y, hostage.center.X - Johnny.center.X)) + 180;
                bullet = new LassoBullet(bulletSprite, segmentSprite, Johnny, theControls, 3, .05f, 50, .75f, (float)mouseAngle, 5, 150, this);
                bullet.bulletRect = hostage.CollisionRect;
                bulletList.Add(bullet);
                bullet.hasHostage = true;
                runFinalSwing = false;
            }
            if (runFinalCatch)
            {
                bool isOverLapping = hostage.overlapping;
                float mouseAngle;
                // The new swing starts where the caught enemy is: at its current angle and
                // distance, with half the old rotation speed and the old accelerations.
                mouseAngle = MathHelper.ToDegrees((float)Math.Atan2(hostage.center.Y - Johnny.center.Y, hostage.center.X - Johnny.center.X)) + 180;
                float newDistance = Vector2.Distance(hostage.center, Johnny.center);
                bullet = new LassoBullet(bulletSprite, segmentSprite, Johnny, theControls, (bullet.rotationSpeed / 2), bullet.rotationSpeedAccel,
                    newDistance, bullet.distanceFromCenterAccel, (float)mouseAngle, 5, 150, this, hostage, bullet.distanceFromCenterStart);
                bullet.bulletRect = hostage.CollisionRect;
                bulletList.Add(bullet);
                this.hasHostage = true;

                Hostage newHostage;
                
                // A first catch swaps the enemy for a Hostage wrapper: the wrapper is added, any
                // item is moved across, and the original is removed. An enemy that is already a
                // Hostage is reattached to this lasso instead.
                if (!hostage.isHostage)
                {
                    newHostage = new Hostage(hostage, hostage.sprite, ref Sprites, hostage.HP, hostage.MaxHP, hostage.position,
                        Johnny.movementTrack, ref Events, ref EnemyList, Johnny, this, false, hostage.SpriteSheet);
                    EnemyList.Add(newHostage);
                    if (hostage.hasItem)
                    {
                        EnemyList[EnemyList.Count - 1].AddItem(hostage.theItem);
                    }
                    EnemyList.Remove(hostage);
                    hostage = newHostage;
                }
                else
                {
                    hostage.lassoed = true;
                    hostage.lasso = this;
                    hostage.sliding = false;
                }

                this.runFinalCatch = false;
                // The DummyBullet is built while the enemy's original overlap state is restored.
                // Overlapping is then forced true until the three-cycle check below clears it, so
                // the new hostage does not crash into enemies it already touches.
                hostage.overlapping = isOverLapping;
                DummyBullet dummybullet = new DummyBullet(hostage, bulletSprite, Johnny.movementTrack);
                bulletList.Add(dummybullet);
                hostage.overlapping = true;
            }

            if (runFinalCatchDuo)
            {
                bullet.alive = false;
                // Making the speed negative before copying it gives the new ThrowBullet a
                // returning speed, and returnTrip is also set.
                if (bullet.speed > 0)
                    bullet.speed = -bullet.speed;
                runFinalCatchDuo = false;
                bool isOverLapping = hostage.overlapping;
                float mouseAngle;
                mouseAngle = MathHelper.ToDegrees((float)Math.Atan2(hostage.center.Y - Johnny.center.Y, hostage.center.X - Johnny.center.X)) + 180;
                float newDistance = Vector2.Distance(hostage.center, Johnny.center);
                bullet = new ThrowBullet(bulletSprite, segmentSprite, Johnny, theControls, mouseAngle, bullet.maxDistance,
                    bullet.minDistance, bullet.speed, this,hostage);
                bullet.distanceFromCenter = newDistance;
                bullet.returnTrip = true;
                this.hasHostage = true;
                bullet.hasHostage = true;
                bulletList.Add(bullet);

                Hostage newHostage;
                if (!hostage.isHostage)
                {
                    newHostage = new Hostage(hostage, hostage.sprite, ref Sprites, hostage.HP, hostage.MaxHP, hostage.position,
                        Johnny.movementTrack, ref Events, ref EnemyList, Johnny, this, false, hostage.SpriteSheet);
                    EnemyList.Add(newHostage);
                    if (hostage.hasItem)
                    {
                        EnemyList[EnemyList.Count - 1].AddItem(hostage.theItem);
                    }
                    EnemyList.Remove(hostage);
                    hostage = newHostage;
                }
                else
                {
                    hostage.lassoed = true;
                    hostage.lasso = this;
                    hostage.sliding = false;
                    hostage.healthBar.Alpha = 255;
                }

                this.runFinalCatch = false;
                hostage.overlapping = isOverLapping;
                DummyBullet dummybullet = new DummyBullet(hostage, bulletSprite, Johnny.movementTrack);
                bulletList.Add(dummybullet);
                hostage.overlapping = true;
            }


            if (hasHostage)
            {
                // A hostage at 0 HP ends the projectile. A projectile that ends while the hostage
                // still has HP leaves the hostage sliding with its last velocity at one sixtieth
                // per step.
                if (hostage.HP == 0)
                {
                    bullet.alive = false;
                }
                if (bullet.alive == false)
                    hasHostage = false;
                if (bullet.alive == false && hostage.HP != 0)
                {
                    Vector2 theTravel, theNewTravel;
                    theNewTravel = hostage.velocity;
                    theTravel = Vector2.Divide(theNewTravel, 60);
                    hostage.sliding = true;
                    hostage.StunSlide(theNewTravel, theTravel);
                }
            }

            if (theseEnemies != null)
            {
                foreach (Enemies enemy in theseEnemies)
                {
                    // Each queued enemy becomes a sliding Hostage moving at the tempVelocity set
                    // by CrashEnemy, and it loses tempDamage from tempHP. Removing from EnemyList
                    // here is allowed because the loop walks theseEnemies, not EnemyList.
                    if (enemy.canBeKicked && !enemy.onhorse)
                    {
                        Hostage newSquishedHostage = new Hostage(enemy, enemy.sprite, ref Sprites, enemy.HP, enemy.MaxHP, enemy.position,
                            Johnny.movementTrack, ref Events, ref EnemyList, Johnny, this, false, enemy.SpriteSheet);
                        EnemyList.Add(newSquishedHostage);

                        if (enemy.hasItem)
                        {
                            EnemyList[EnemyList.Count - 1].AddItem(enemy.theItem);
                        }
                        enemy.HP = 0;
                        enemy.alive = false;
                        EnemyList.Remove(enemy);
                        newSquishedHostage.velocity = enemy.tempVelocity;

                        Vector2 theTravel = Vector2.Zero;
                        // With bulletFriction, travel per step is velocity/20, three times the
                        // usual velocity/60. The flag is moved from the old enemy to the new
                        // hostage.
                        if (enemy.bulletFriction)
                        {
                            newSquishedHostage.bulletFriction = true;
                            enemy.bulletFriction = false;
                            theTravel = Vector2.Divide(newSquishedHostage.velocity, 20);
                        }
                        else
                        {
                            theTravel = Vector2.Divide(newSquishedHostage.velocity, 60);
                        }
                        
                        newSquishedHostage.StunSlide(newSquishedHostage.velocity, theTravel);
                        newSquishedHostage.overlapping = true;
                        newSquishedHostage.tempHP -= enemy.tempDamage;
                        DummyBullet dummybullet = new DummyBullet(newSquishedHostage, bulletSprite, Johnny.movementTrack);
                        bulletList.Add(dummybullet);
                        newSquishedHostage.overlapping = true;
                        newSquishedHostage.shotgun = enemy.shotgun;
                        newSquishedHostage.kick = enemy.kick;
                    }
                    else if (enemy.canBeKicked)
                    {
                        Hostage newSquishedHostage = new Hostage(enemy, enemy.sprite, ref Sprites, enemy.HP, enemy.MaxHP, enemy.position,
                            Johnny.movementTrack, ref Events, ref EnemyList, Johnny, this, false, enemy.SpriteSheet);
                        newSquishedHostage.onhorse = true;
                        newSquishedHostage.DestinationList = enemy.DestinationList;
                        EnemyList.Add(newSquishedHostage);


                        if (enemy.hasItem)
                        {
                            EnemyList[EnemyList.Count - 1].AddItem(enemy.theItem);
                        }
                        enemy.HP = 0;
                        enemy.alive = false;
                        EnemyList.Remove(enemy);
                        newSquishedHostage.velocity = enemy.tempVelocity;
                        
                        Vector2 theTravel;
                        theTravel = Vector2.Divide(newSquishedHostage.velocity, 60);
                        newSquishedHostage.StunSlide(newSquishedHostage.velocity, theTravel);
                        newSquishedHostage.overlapping = true;
                        newSquishedHostage.tempHP -= enemy.tempDamage;
                        DummyBullet dummybullet = new DummyBullet(newSquishedHostage, bulletSprite, Johnny.movementTrack);
                        bulletList.Add(dummybullet);
                        newSquishedHostage.overlapping = true;
                        newSquishedHostage.shotgun = enemy.shotgun;
                        newSquishedHostage.kick = enemy.kick;
                        newSquishedHostage.HorseSprite = enemy.HorseSprite;
                        enemy.alive = false;
                        enemy.HP = 0;
                        enemy.RemoveThis = true;
                        newSquishedHostage.punchSlide = enemy.punchSlide;
                        newSquishedHostage.JumpedFromPos = enemy.JumpedFromPos;
                        newSquishedHostage.fired = enemy.fired;
                        newSquishedHostage.fireNumber = enemy.fireNumber;
                    }
                }
                theseEnemies = null;
            }

            if (hostage != null)
            {
                if (hostage.overlapping)
                {
                    // Any frame with an overlap resets the count, so overlapping clears only after
                    // three clean Updates in a row.
                    if(!hostage.isOverlappingWithOtherEnemies(EnemyList))
                        numOfCycles += 1;
                    else
                        numOfCycles = 0;
                    if(numOfCycles == 3)
                    {
                        hostage.overlapping = false;
                        numOfCycles = 0;
                    }
                }
                if (hostage.sliding && this.bullettracker == true)
                {
                    bullettracker = false;
                    bullet.alive = false;
                }
            }

            if (bullet != null)
            {
                // Flips the radius acceleration so the lasso grows toward a mouse that is farther
                // away and shrinks toward a nearer one. While the left button is up, the condition
                // holds on every call, so the sign alternates each Update.
                if (((Vector2.Distance(theControls.mousePos, Johnny.center) > Vector2.Distance(bullet.center, Johnny.center)) && bullet.distanceFromCenterAccel < 0) ||
                    ((Vector2.Distance(theControls.mousePos, Johnny.center) < Vector2.Distance(bullet.center, Johnny.center)) && bullet.distanceFromCenterAccel > 0)
                    || theControls.mouseState.LeftButton != ButtonState.Pressed)
                {
                    bullet.distanceFromCenterAccel = -bullet.distanceFromCenterAccel;
                }
                if (bullet.alive == false && hasBullet)
                {
                    hasBullet = false;
                }
            }
            // A bullet queued by changeBullet is added only here, at the end of Update.
            if(bulletToAdd != null)
            {
                bulletList.Add(bulletToAdd);
                bulletToAdd = null;
            }
        }

        /// <summary>
        /// A held hostage hitting a side wall loses 1 tempHP if faster than 5 and bounces back at
        /// half speed. For example, velocity (8, 2) has length about 8.25, so the hostage loses 1
        /// and the velocity becomes (-4, 1). The lasso then lets go.
        /// </summary>
        public void CollisionWallX()
        {
            if (this.hasHostage)
            {
                if (Vector2.Distance(hostage.velocity, Vector2.Zero) > 5)
                    hostage.tempHP -= 1;
                hostage.velocity.X *= -.5f;
                hostage.velocity.Y *= .5f;
                Vector2 theTravel = Vector2.Divide(hostage.velocity, 60);
                hostage.StunSlide(this.hostage.velocity, theTravel);
                hasHostage = false;
            }
        }

        /// <summary>
        /// The same as CollisionWallX with the axes swapped: Y is reversed and halved, and X is
        /// halved.
        /// </summary>
        public void CollisionWallY()
        {
            if (hasHostage)
            {
                if (Vector2.Distance(hostage.velocity, Vector2.Zero) > 5)
                    hostage.tempHP -= 1;
                hostage.velocity.Y *= -.5f;
                hostage.velocity.X *= .5f;
                Vector2 theTravel = Vector2.Divide(hostage.velocity, 60);
                hostage.StunSlide(this.hostage.velocity, theTravel);
                hasHostage = false;
            }
        }

        /// <summary>
        /// The held hostage hits another enemy. Nothing happens if either is already overlapping or
        /// if they are the same enemy; in that case the current bullet is kept alive instead.
        /// Marking the hostage as overlapping stops the same contact from counting again until
        /// Update clears it.
        /// </summary>
        public void CrashEnemy(Enemies enemy, LassoBullet lasso)
        {
            if (!hostage.overlapping &&!enemy.overlapping && enemy != hostage)
            {
                hostage.overlapping = true;
                if (!enemy.isHostage)
                {
                    // Steps the enemy back by one move, stops it and ends any jump. The hostage
                    // then takes 1 tempHP and rebounds at a quarter speed, so (8, 0) becomes (-2,
                    // 0).
                    enemy.position = enemy.position - (enemy.velocity * (float)enemy.speed);
                    enemy.MoveStop = true;
                    enemy.JumpStop();
                    hostage.tempHP -= 1;
                    damage = 1;
                    crashVelocity = Vector2.Multiply(hostage.velocity, .75f);

                    hostage.velocity.Y *= -.25f;
                    hostage.velocity.X *= -.25f;
                    Vector2 theTravel = Vector2.Divide(hostage.velocity, 60);
                    hostage.StunSlide(hostage.velocity, theTravel);
                    // A struck enemy with HP left is queued for conversion in Update; one at 0 HP
                    // is only marked as kicked.
                    if (enemy.HP > 0)
                    {
                        if (theseEnemies == null)
                            theseEnemies = new List<Enemies>();
                        theseEnemies.Add(enemy);
                    }
                    else
                    {
                        enemy.isKicked = true;
                    }
                }
                else if (!enemy.overlapping)
                {
                    // Two hostages exchange velocities.
                    Vector2 tempvelocity = hostage.velocity;
                    hostage.velocity = enemy.velocity;
                    enemy.velocity = tempvelocity;
                    enemy.overlapping = true;
                }
            }
            else
                bullet.alive = true;
        }

        /// <summary>
        /// A thrown hostage that is no longer held hits an enemy. Its velocity is first restored
        /// from tempVelocity, and only kickable enemies are moved, damaged or queued.
        /// </summary>
        public void CrashEnemy(Enemies thrownhostage, Enemies enemy)
        {
            if (!thrownhostage.overlapping)
            {
                if (!enemy.isHostage)
                {
                    thrownhostage.overlapping = true;
                    thrownhostage.velocity = thrownhostage.tempVelocity;
                    if(enemy.canBeKicked)
                    {
                        enemy.position = enemy.position - (enemy.velocity * (float)enemy.speed);
                        enemy.MoveStop = true;
                        enemy.JumpStop();
                    }
                    
                    float velDist = Vector2.Distance(thrownhostage.velocity, Vector2.Zero);
                    // Damage needs a speed above 5 and is skipped when shotgun and kick are both
                    // set. The enemy's tempDamage records whether it takes the hit later in
                    // Update.
                    if(velDist > 5 && !(thrownhostage.shotgun && thrownhostage.kick))
                    {
                        thrownhostage.tempHP -= 1;
                        
                        if(enemy.canBeKicked)
                            enemy.tempDamage = 1;
                    }
                    else
                    {
                        if (enemy.canBeKicked)
                            enemy.tempDamage = 0;
                    }

                    if(enemy.canBeKicked)
                        enemy.tempVelocity = Vector2.Multiply(thrownhostage.velocity, .75f);

                    thrownhostage.velocity.Y *= -.25f;
                    thrownhostage.velocity.X *= -.25f;
                    Vector2 theTravel = Vector2.Divide(thrownhostage.velocity, 60);
                    thrownhostage.StunSlide(thrownhostage.velocity, theTravel);
                    if(enemy.HP > 0 && enemy.canBeKicked)
                    {
                        if (theseEnemies == null)
                            theseEnemies = new List<Enemies>();
                        theseEnemies.Add(enemy);
                    }
                    else
                    {
                        if (enemy.canBeKicked)
                            enemy.isKicked = true;
                    }
                }
                else if(!enemy.overlapping)
                {
                    Vector2 tempvelocity = thrownhostage.velocity;
                    thrownhostage.velocity = enemy.velocity;
                    // Only a kickable enemy receives the thrower's velocity; otherwise just the
                    // thrower takes the other's velocity.
                    if (enemy.canBeKicked)
                    {
                        enemy.velocity = tempvelocity;
                        enemy.overlapping = true;
                    }
                }
            }
        }

        public void CrashEnemyTNT(HitObjects theObject)
        {

        }

        public void CrashTNTTNT(HitObjects theObject, HitObjects theOtherObject)
        {

        }

        public void CrashTNTWall()
        {

        }

        /// <summary>
        /// Keeps the current lasso projectile alive after an enemy bullet touches it.
        /// </summary>
        public void CrashEnemyBullet()
        {
            this.bullet.alive = true;
        }

        /// <summary>
        /// Throws toward the mouse when no projectile is out. 200, 50 and 6 fill the argument
        /// positions that runFinalCatchDuo fills from maxDistance, minDistance and speed.
        /// </summary>
        public void RightClick()
        {
            if(!hasBullet)
            {
                hasBullet = true;
                double theta;
                theta = MathHelper.ToDegrees((float)Math.Atan2(theControls.mousePos.Y - Johnny.center.Y, theControls.mousePos.X - Johnny.center.X)) + 180;
                if (theta < 0)
                    theta += 360;
                ThrowBullet newBullet = new ThrowBullet(bulletSprite, segmentSprite, Johnny, theControls, (float)theta, 200, 50, 6, this);
                bullet = newBullet;
                bulletList.Add(newBullet);
            }
                

        }

        /// <summary>
        /// Called when a throw ends; while a hostage is held, Update turns the throw into a swing.
        /// </summary>
        public void AfterThrow()
        {
            if(hasHostage)
            {
                runFinalSwing = true;
            }
        }


        public void UpdatePositions(Vector2 nextPosition,LassoBullet dahBullet)
        {
            this.nextposition = nextPosition;
        }

        /// <summary>
        /// Replaces the current projectile at once, but adds the new one to bulletList only at the
        /// end of the next Update.
        /// </summary>
        public void changeBullet(ThrowBullet newBullet)
        {
            bullet.alive = false;
            bullet = newBullet;
            bulletToAdd = newBullet;
        }
    }
}
