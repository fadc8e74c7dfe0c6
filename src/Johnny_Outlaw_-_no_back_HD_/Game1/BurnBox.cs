/*
 * Runs a timed flame hazard and moves a group of enemies as one. BurnBox steps each Update through
 * Phase 0 (idle), 1 (warning, with a looping animation and the FlameStoke event) and 2 (burning,
 * with the FlameBurst event and damage). Each phase's length comes from DownTime, WarningTime and
 * BurnTime, measured against gameTime.totalSeconds. A linked SpikeSwitch or the Triggered flag can
 * drive the phases in place of those timers. Synchronizer sends every enemy in its list toward the
 * same far-off horizontal target, flips direction and speeds up when one of them collides, and
 * sets Finished once none is alive.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class BurnBox : HitObjects
    {
        Player Johnny;
        List<Enemies> theEnemies;
        SpriteHolder Sprites;
        bool BurnOn;
        /// <summary>
        /// Set on the first update the player's feet overlap the flames, so damage lands only on a
        /// second consecutive overlapping update.
        /// </summary>
        bool PrickedJohnny;

        /// <summary>
        /// Shared enemy cooldown: after any enemy is hurt, no enemy is hurt again for one second of
        /// game time.
        /// </summary>
        double DmgTimer;

        public double WarningTime;
        public double BurnTime;
        public double DownTime;
        /// <summary>
        /// Absolute gameTime.totalSeconds at which the current wait ends; it counts only while
        /// timerSet is true.
        /// </summary>
        double Timer;
        bool timerSet;
        /// <summary>
        /// A triggerOnly box never leaves Phase 0 by its own timer; it waits for Triggered.
        /// </summary>
        public bool triggerOnly;
        /// <summary>
        /// A triggerOnly box consumes this on its next Update: the flag is cleared and the box
        /// jumps to Phase 1, even from mid-burn.
        /// </summary>
        public bool Triggered;
        public int Phase;
        SpikeSwitch TheSwitch;

        /// <summary>
        /// A positive delayStartTime arms the Phase 0 timer in advance, so the first warning starts
        /// after that delay instead of after DownTime. The box collides, cannot be kicked, is
        /// invincible with one HP, and takes its draw depth from the bottom edge of its sprite.
        /// </summary>
        public BurnBox(MySprite objectSprite, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref List<Enemies> enemies, ref Player thePlayer, ref MyGameTime GTime, double delayStartTime, double warningTime, double burnTime, double downTime)
        {
            SpriteSheet = new MySprite(objectSprite);
            if (delayStartTime > 0)
            {
                timerSet = true;
                Timer = GTime.totalSeconds + delayStartTime;
            }
            WarningTime = warningTime;
            BurnTime = burnTime;
            DownTime = downTime;
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            Sprites = sprites;
            theEnemies = enemies;
            collision = true;
            isKickable = false;
            HP = 1;
            invincible = true;
            holdsItems = false;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = true;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = Vector2.Zero;
            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
            Phase = 0;
        }

        /// <summary>
        /// Once a switch is attached, no down or burn timer is armed, so the switch alone starts
        /// the warning and ends the burn.
        /// </summary>
        public void AddSwitch(ref SpikeSwitch ASwitch)
        {
            TheSwitch = ASwitch;
        }
        public override void Update(Vector2 movementTrack)
        {
            lastposition = position;
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            // Clearing timerSet lets Phase 1 arm a fresh WarningTime deadline on this same update.
            if (triggerOnly)
            {
                if(Triggered)
                {
                    BurnOn = false;
                    Triggered = false;
                    Phase = 1;
                    timerSet = false;
                }
            }
            else if(TheSwitch != null)
            {
                if (TheSwitch.On && Phase == 0)
                {
                    Phase = 1;
                }
                else if (!TheSwitch.On && (Phase == 2 || Phase == 1))
                {
                    if(Phase == 2)
                    {
                    SpriteSheet.ReverseAnimate(1, false);
                    SpriteSheet.SetDefaultImage(1, 1);
                    Phase = 0;
                    }
                    if (Phase == 1)
                    {
                        Phase = 0;
                    }
                }
            }
            switch (Phase)
            {
                case 0:
                    BurnOn = false;
                    // Waits for any backward animation to finish. Without a switch, it then arms
                    // the DownTime deadline. A triggerOnly box sets timerSet with no deadline, so
                    // this block does not repeat.
                    if (!timerSet && !SpriteSheet.isAnimating)
                    {
                        SpriteSheet.ReverseAnimate(0, false);
                        if (TheSwitch == null)
                        {
                            if (!triggerOnly) { Timer = gameTime.totalSeconds + DownTime; }
                            timerSet = true;
                        }
                    }
                    // Example: if DownTime is 2 and the timer is armed at totalSeconds 10, Timer
                    // becomes 12, and the first update at or after 12 starts the warning.
                    if (timerSet && Timer <= gameTime.totalSeconds && !triggerOnly)
                    {
                        Phase = 1;
                        timerSet = false;
                    }
                    break;
                case 1:
                    if (!timerSet)
                    {
                        Events.FlameStoke = true;
                        Timer = gameTime.totalSeconds + WarningTime;
                        timerSet = true;
                        SpriteSheet.Animate(0, true);
                    }
                    if (timerSet && Timer <= gameTime.totalSeconds)
                    {
                        Phase = 2;
                        timerSet = false;
                    }
                    break;
                case 2:
                    // Runs on the first burning update only. Animation 1 plays once, and the
                    // isAnimating check below then switches to the looping animation 2.
                    if (!BurnOn)
                    {
                        Events.FlameBurst = true;
                        SpriteSheet.Animate(1, false);
                        SpriteSheet.SetDefaultImage(3, 2);
                    }
                    BurnOn = true;
                    if (!timerSet)
                    {
                        // A switched box gets no burn deadline, so it keeps burning until the
                        // switch goes off.
                        if (TheSwitch == null)
                        {
                            Timer = gameTime.totalSeconds + BurnTime;
                            timerSet = true;
                        }
                    }
                    if (!SpriteSheet.isAnimating)
                    {
                        SpriteSheet.Animate(2, true);
                    }
                    // Phase 0 waits for this backward animation to end before it plays its own.
                    if (timerSet && Timer <= gameTime.totalSeconds)
                    {
                        SpriteSheet.ReverseAnimate(1, false);
                        SpriteSheet.SetDefaultImage(1, 1);
                        Phase = 0;
                        timerSet = false;
                    }
                    break;
            }
            if (BurnOn)
            {
                // An enemy is hurt only if it is alive, not jumping, not pushed by BonusVelocity
                // and not prickleResistant; hostages lose tempHP instead of HP. The cooldown is
                // checked before the loop, so every such enemy overlapping on the same update is
                // hurt.
                if (DmgTimer <= gameTime.totalSeconds)
                {
                    foreach (Enemies enemy in theEnemies)
                    {
                        if (enemy.HP > 0 && !enemy.isJumping && enemy.BonusVelocity == Vector2.Zero && !enemy.prickleResistant)
                        {
                            if (enemy.CollisionRect.Intersects(Hitbox))
                            {
                                if (enemy.isHostage) { enemy.tempHP--; }
                                else { enemy.HP--; }
                                DmgTimer = gameTime.totalSeconds + 1d;
                                enemy.prickled = true;
                                Events.SpikeDamage = true;
                            }
                        }

                    }
                }
                // PrickedJohnny is held false while the player is invincible, so after each hit
                // the two-update count starts over.
                if (!Johnny.invincible)
                {
                    if (Johnny.FootCollision.Intersects(Hitbox) && Johnny.HP > 0)
                    {
                        if (PrickedJohnny)
                        {
                            Events.SpikeDamage = true;
                            Johnny.HP--;
                            Johnny.InvincibilityStart(Johnny.invincibilityLength, gameTime.totalSeconds);
                        }
                        PrickedJohnny = true;
                    }
                    else { PrickedJohnny = false; }
                }
                else { PrickedJohnny = false; }

            }
        }
    }

    class Synchronizer
    {
        List<Enemies> SynchList;
        bool Reversal;
        int aliveCount;
        public bool Finished;
        /// <summary>
        /// Direction of the next leg to queue: true queues a leg 10000 to the left, false a leg to
        /// the right. It flips after each queued leg.
        /// </summary>
        bool direction;
        public bool initialized;
        /// <summary>
        /// Makes sure the forced reversal for a lone survivor happens once.
        /// </summary>
        bool finalReversal;

        double speedIncrement;
        double currentSpeed;
        double maxSpeed;
        double DelayTime;


        public Synchronizer(List<Enemies> theSynchedEnemies)
        {
            SynchList = theSynchedEnemies;
            maxSpeed = 3;
            speedIncrement = .2;
        }

        /// <summary>
        /// Each enemy gets two waypoints: a point 60 above its center with movementTrack
        /// subtracted, then the same point 10000 to one side. The group rises, then travels
        /// sideways together at speed 0.3.
        /// </summary>
        public void Initiate(bool Direction, Vector2 movementTrack)
        {
            initialized = true;
            direction = Direction;
            currentSpeed = 0.3;
            foreach (Enemies enemy in SynchList)
            {
                enemy.PermanentDestination = true;
                enemy.destinationSpeed = currentSpeed;
                if (direction)
                {
                    enemy.AddDestinations(new List<Vector3>
                    {
                        new Vector3(enemy.center.X - movementTrack.X, enemy.center.Y - movementTrack.Y - 60, 0),
                        new Vector3(enemy.center.X - movementTrack.X - 10000, enemy.center.Y - movementTrack.Y - 60, 0)
                    }, movementTrack, false);
                }
                else
                {
                    enemy.AddDestinations(new List<Vector3>
                    {
                        new Vector3(enemy.center.X - movementTrack.X, enemy.center.Y - movementTrack.Y-60, 0),
                        new Vector3(enemy.center.X - movementTrack.X + 10000, enemy.center.Y - movementTrack.Y-60, 0)
                    }, movementTrack, false);
                }
            }
            direction = !direction;
        }
        public void Update(Vector2 movementTrack, double gameTime)
        {
            // The first Update starts the group, always heading left first.
            if (!initialized) { Initiate(true, movementTrack); }
            if (!Finished)
            {
                Reversal = false;
                aliveCount = 0;
                foreach (Enemies enemy in SynchList)
                {
                    enemy.cantAlert = true;
                    enemy.alerted = false;
                    // A colliding enemy with vertical velocity below 0.5 forces a reversal.
                    // DelayTime then blocks reversals from further collisions for one second.
                    if (enemy.wasColliding)
                    {
                        if (enemy.velocity.Y < .5 && gameTime > DelayTime)
                        {
                            Reversal = true;
                            DelayTime = gameTime + 1;
                        }
                    }
                    if (enemy.HP > 0)
                    {
                        aliveCount++;
                    }
                }
                if (aliveCount == 0) { Finished = true; }
                else if (aliveCount == 1 && !finalReversal)
                {
                    finalReversal = true;
                    Reversal = true;
                }
                if (Reversal)
                {
                    // Speed grows by 0.2 while it is below 3. Starting from 0.3, thirteen
                    // reversals give about 2.9, and the fourteenth gives about 3.1, where the
                    // speed stays.
                    if (currentSpeed < maxSpeed) { currentSpeed += speedIncrement; }
                    foreach (Enemies enemy in SynchList)
                    {
                        enemy.destinationSpeed = currentSpeed;
                        if (direction)
                        {
                            enemy.AddDestinations(new List<Vector3>
                            {
                                new Vector3(enemy.center.X - movementTrack.X, enemy.center.Y - movementTrack.Y - 60, 0),
                                new Vector3(enemy.center.X - movementTrack.X - 10000, enemy.center.Y - movementTrack.Y - 60, 0)
                            }, movementTrack, false);
                        }
                        else
                        {
                            enemy.AddDestinations(new List<Vector3>
                            {
                                new Vector3(enemy.center.X - movementTrack.X, enemy.center.Y - movementTrack.Y-60, 0),
                                new Vector3(enemy.center.X - movementTrack.X + 10000, enemy.center.Y - movementTrack.Y-60, 0)
                            }, movementTrack, false);
                        }
                    }
                    direction = !direction;
                }
                Reversal = false;
            }
        }
    }
}
