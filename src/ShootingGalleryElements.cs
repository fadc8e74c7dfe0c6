/*
 * Times when gallery enemies appear and when they can be hit. Each SynchedEnemy holds offsets for
 * when its enemy shows and when it is done, plus a queue of windows in which it is activated.
 * Initialize turns those offsets into absolute game times. ShootingGallerySynchronizer starts
 * every SynchedEnemy at once, adds their enemies to the level's enemy list, and updates them each
 * frame. It also counts finished and defeated enemies and reports when all of them are finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

//objects for shooting gallery levels
//these objects trigger certain enemy behaviors at specific gametimes

namespace JohnnyOutlaw
{
    class SynchedEnemy
    {
        public GalleryEnemies theEnemy;

        double startTime, finishTime;

        /// <summary>
        /// Each Vector2 is one window: X is the activation offset and Y the deactivation offset, in
        /// game time.
        /// </summary>
        List<Vector2> Activations;

        Vector2 CurrentActivation;

        double originalStartTime;

        bool initialized;

        public bool Finished;
        bool Started;

        public SynchedEnemy(GalleryEnemies Enemy, double Start, double Finish, List<Vector2> activations)
        {
            theEnemy = Enemy;

            startTime = Start;
            finishTime = Finish;

            Activations = activations;

            // The list must not be empty. The first window is copied here and removed in
            // Initialize, and since the list is the caller's own, it is used up as windows pass.
            CurrentActivation = Activations[0];

            theEnemy.pauseDestination = true;

            theEnemy.bulletProof = true;
        }

        public void Initialize(double GameTime)
        {
            initialized = true;

            // Offsets become absolute times. Example: Initialize at 10 with Start 2, Finish 20 and
            // windows (1,3),(2,4) gives start 12, finish 30 and a first window from 11 to 13.
            startTime += GameTime;
            finishTime += GameTime;

            CurrentActivation.X += (float)GameTime;
            CurrentActivation.Y += (float)GameTime;
            Activations.RemoveAt(0);

            originalStartTime = GameTime;

            theEnemy.visible = false;
        }

        public void Update(double gameTime)
        {
            if (initialized && !Finished)
            {
                // Finish time overrides any open window: the enemy is hidden and deactivated even
                // in the middle of a window.
                if (gameTime > finishTime)
                {
                    Finished = true;

                    theEnemy.visible = false;

                    Deactivate();
                }
                else if (gameTime > startTime)
                {
                    if (!Started)
                    {
                        Started = true;

                        theEnemy.visible = true;
                        theEnemy.pauseDestination = false;
                    }
                    //this activates/deactivates an enemy at its designated times
                    if (gameTime > CurrentActivation.Y)
                    {
                        Deactivate();

                        if (Activations.Count > 0)
                        {
                            // Later windows are offset from the update that closed the previous
                            // one, not from Initialize; in the example, if the update past 13
                            // comes at 13.02, the next window runs from 15.02 to 17.02.
                            CurrentActivation = Activations[0];
                            CurrentActivation.X += (float)gameTime;
                            CurrentActivation.Y += (float)gameTime;
                            Activations.RemoveAt(0);
                        }
                        else
                        {
                            // When the last window closes, the enemy counts as finished but stays
                            // visible, unlike on the finish-time path.
                            Finished = true;
                        }
                    }
                    else if (gameTime > CurrentActivation.X)
                    {
                        // Activate runs on every update inside a window, not just once.
                        Activate();
                    }
                }


            }

        }

        public void Activate()
        {
            theEnemy.Activated = true;
            theEnemy.bulletProof = false;
            
            //disable bouncing for puncher...so dumb
            if (theEnemy.ThisEnemy != EnemyType.Puncher)
            {
                // Enemies other than Puncher are halted in place while active; a Puncher keeps
                // moving.
                theEnemy.velocity = Vector2.Zero;
                theEnemy.pauseDestination = true;
            }
        }

        public void Deactivate()
        {
            theEnemy.Activated = false;
            theEnemy.bulletProof = true;
            theEnemy.pauseDestination = false;
        }
    }

    //used for organizing enemy activation
    //will be called when the level becomes active at "Start"
    //will end at Finish
    //causes Activate to be called on the Enemy at arbitrary gameTimes
    class ShootingGallerySynchronizer
    {
        //holds all the synced enemies for this level
        List<SynchedEnemy> SynchList;

        int totalEnemies;

        public bool Started;

        public int hitCounter;

        public ShootingGallerySynchronizer(List<SynchedEnemy> theEnemies)
        {
            SynchList = theEnemies;

            totalEnemies = SynchList.Count;
        }

        /// <summary>
        /// The Started flag makes this run only once; it adds each enemy to the level's list and
        /// gives it the current movement track.
        /// </summary>
        public void Start(double gameTime, Vector2 movementTrack, ref List<Enemies> TheEnemies, ref Player Johnny)
        {
            if (!Started)
            {
                Started = true;

                foreach (SynchedEnemy enemy in SynchList)
                {
                    enemy.Initialize(gameTime);

                    TheEnemies.Add(enemy.theEnemy);

                    enemy.theEnemy.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                }
            }

        }

        public bool Update(double gameTime)
        {
            if (Started)
            {
                int finishedCounter = 0;
                // hitCounter is rebuilt from HP on each update and counts every enemy at or below
                // zero HP, whether finished or not.
                hitCounter = 0;

                foreach (SynchedEnemy enemy in SynchList)
                {
                    
                        enemy.Update(gameTime);

                        if (enemy.Finished)
                            finishedCounter++;

                        if (enemy.theEnemy.HP <= 0)
                            hitCounter++;                
                }

                // With an empty list, this is true on the first update after Start.
                if (finishedCounter == SynchList.Count)
                {
                    return true;
                }
            }

            return false;
        }

        //called by an event to determine if enough enemies have been hit
        public bool CheckComplete(int DesiredHits)
        {
            if (hitCounter >= DesiredHits)
            {
                return true;
            }

            return false;
        }

        //empties the synchronized Enemy Lists after a level is rebooted
        public void Clear(ref List<Enemies> TheEnemies)
        {
            for (int i = 0; i < SynchList.Count; i++)
            {
                TheEnemies.Remove(SynchList[i].theEnemy);
            }
            // SynchList is emptied but Started stays set, so a later call to Start does nothing.
            SynchList.Clear();
        }
    }
}
