/*
 * Runs one playable level: it holds the player, enemies, objects, bullets, triggers, checkpoints
 * and the scrolling layers, and drives them each frame. FirstUpdate reads input, moves the player
 * and refreshes the scroll vector `movementTrack`. GeneralUpdate then pushes that vector to every
 * object, enemy and bullet, updates them, and culls what has been removed. It also moves staged
 * spawns into the live lists and checks for defeat. Draw renders the layers back to front and
 * returns the level-select value. When CheckTime is set, each update stage is timed with a
 * Stopwatch, and PrintTimes writes the timings to the console.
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

using System.Diagnostics;

using System.Xml.Serialization;

namespace JohnnyOutlaw
{
    class Level
    {
        //objeccts
        public Player Johnny;
        /// <summary>
        /// Events, Sprites, controls and the live lists are assigned from outside; Initialize calls
        /// Clear on the lists, so they must be set first.
        /// </summary>
        public EventHolder Events;
        public SpriteHolder Sprites;
        public SoundManager soundManager;
        public MyGameTime myGameTime;
        public DialogueQueue Dialogues;
        public Tasks theTasks;
        public Controls controls;
        public Interface Interface;

        /// <summary>
        /// The live lists are rebuilt in place each frame: entries flagged RemoveThis are dropped
        /// during GeneralUpdate.
        /// </summary>
        public List<Bullet> FiredBullets;
        public List<HitObjects> Objects;
        public List<Enemies> theEnemies;

        /// <summary>
        /// Recounted from zero on every unpaused GeneralUpdate, then copied into enemyCount.
        /// </summary>
        public int CurrentEnemies;
        public int CurrentCivillians;

        /// <summary>
        /// Staging lists: new enemies and objects are added here during updates and moved into the
        /// live lists only after the enemy loop, so the live lists are not grown while they are
        /// being walked.
        /// </summary>
        public List<Enemies> EnemySpawnList = new List<Enemies>();
        public List<HitObjects> ObjectSpawnList = new List<HitObjects>();

        public List<Trigger> Triggers = new List<Trigger>();

        //CP
        public List<CheckPoint> CPList = new List<CheckPoint>();

        //Trick shot
        public TrickShot TrickShot;

        //platforms
        public List<Platform> PlatformList = new List<Platform>();

        //enemy count
        public EnemyCount enemyCount = new EnemyCount();

        //background
        public Rectangle viewportRect = new Rectangle(0, 0, 1000, 800);
        /// <summary>
        /// Scroll offset copied from moveTrack.Track each unpaused frame; entity positions are
        /// shifted by it, and subtracting it turns a screen position back into a level position.
        /// </summary>
        public Vector2 movementTrack = Vector2.Zero;
        public MovementTrack moveTrack;
        public Background Background;
        public int BackgroundHeight;
        public int BackgroundWidth;
        public Background Foreground;
        public Background ForeForeground;
        public WeatherLayer weatherLayer;

        //Variables
        public int ScreenCode;

        /// <summary>
        /// With the default 1000-pixel viewportRect width, the enemy update range in GeneralUpdate
        /// is 3 * 1000 = 3000 pixels from Johnny.
        /// </summary>
        public bool initialized = false;
        public bool completed = false;
        public bool failed;

        /// <summary>
        /// Turns on per-stage Stopwatch timing in FirstUpdate and GeneralUpdate; the results are
        /// read by PrintTimes.
        /// </summary>
        public bool CheckTime = false;
        private double MTupdateTime;
        private double EnemyUpdateTime;
        private double ObjectUpdateTime;
        private double BulletUpdateTime;
        private double JohnnyUpdateTime;
        private double ControlUpdateTime;
        private double Johnny2UpdateTime;
        private double OtherUpdateTime;
        private Stopwatch stopwatch;
        /// <summary>
        /// Vertical scroll position of the repeating background; it grows by 5 per GeneralUpdate
        /// and wraps at the background height.
        /// </summary>
        public Vector2 offset = Vector2.Zero;

        public float HorseBorderWidth;

        public bool displayRepeatingBackgrounds = false;
        public Background RepeatingbackBround;

        /// <summary>
        /// Queues the victory sequence: skipping is locked, the music matches the difficulty, and
        /// the steps run in queue order, ending with the Victory screen and then the Stats screen.
        /// </summary>
        public void Complete(ref Controls controls, ref EventHolder Events)
        {
            this.Dialogues.NoSkipping = true;

            // Difficulty 0 picks the Boy track and any other value picks the Man track; false is
            // passed as the second argument to setBGMusic.
            if (controls.Difficulty == 0)
                soundManager.setBGMusic(soundManager.BoyVictory, false, myGameTime.totalSeconds);
            else
                soundManager.setBGMusic(soundManager.ManVictory, false, myGameTime.totalSeconds);

            // The black bars are added directly, before the queued interface command runs.
            this.Interface.AddBlackBars(0, 1, myGameTime.totalSeconds);
            Dialogues.Add(new InterfaceCommands(ref Interface, 0, 1));
            Dialogues.Add(new Dialogue(2));
            Dialogues.Add(new InterfaceCommands(ref Interface, 0, 0, Color.Black));
            Dialogues.Add(new TaskCommands(theTasks, true, Tasks.PauseScreen.Victory, ref controls));
            Dialogues.Add(new TaskCommands(theTasks, true, Tasks.PauseScreen.Stats, ref controls));
        }

        /// <summary>
        /// Starts the defeat sequence once Johnny's HP is zero or below. It does nothing after the
        /// level is completed, or after failed has already been set, so the queue is filled only
        /// once.
        /// </summary>
        public virtual void CheckFail(ref Controls controls)
        {
            if (Johnny.HP <= 0 && !failed && !completed)
            {
                this.Dialogues.NoSkipping = true;
                // Set before anything is queued, so later frames with HP still at or below zero
                // skip this block.
                failed = true;

                if (controls.Difficulty == 0)
                    soundManager.setBGMusic(soundManager.BoyDefeat, false, myGameTime.totalSeconds);
                else
                    soundManager.setBGMusic(soundManager.ManDefeat, false, myGameTime.totalSeconds);

                // Queued in order: an interface command, dialogue 2, then the Death screen and the
                // PostDeath screen.
                Dialogues.Add(new InterfaceCommands(ref Interface, 0, 1));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new TaskCommands(theTasks, true, Tasks.PauseScreen.Death));
                Dialogues.Add(new TaskCommands(theTasks, true, Tasks.PauseScreen.PostDeath));
            }
        }

        /// <summary>
        /// Resets the level for a new run. It stores the shared game clock, rebuilds the Tasks
        /// helper around the current sprites, viewport, player and interface, and switches controls
        /// to mode 1 for this ScreenCode. It then empties the bullet, object, enemy, trigger,
        /// checkpoint and platform lists, resets events for this screen, and gives a fresh
        /// EnemyCount whose StartEnemies is re-read on the next GeneralUpdate.
        /// </summary>
        public virtual void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            myGameTime = gameTime;
            theTasks = new Tasks(Sprites, viewportRect, ref Johnny, ref Interface);

            controls.SetMode(1, ScreenCode);

            FiredBullets.Clear();
            Objects.Clear();
            theEnemies.Clear();
            Triggers.Clear();
            CPList.Clear();
            PlatformList.Clear();
            Events.TotalReset(this.ScreenCode);
            enemyCount = new EnemyCount();
        }

        /// <summary>
        /// Restores state from a save. If the save holds a checkpoint in this level, player stats,
        /// inventory, masteries, scroll position, events, weapons, enemies and objects are restored
        /// from it. Otherwise only the weapon flags are loaded from the save's general weapon data.
        /// </summary>
        public virtual void LoadCP(ref SaveData Data)
        {
            completed = false;
            this.Interface.Stop();

            // A pending level restart discards the checkpoint by zeroing CheckPointNum, so the
            // branch below falls through to the fresh-start path. Both paths clear restartLevel,
            // so a restart request is used only once.
            if (Data.CheckPointedLevel == this.ScreenCode && Data.CheckPointNum > 0 && controls.restartLevel)
            {
                Data.CheckPointNum = 0;
                controls.restartLevel = false;
            }
            else controls.restartLevel = false;

            // A checkpoint counts only when it was saved in this same level and its number is
            // above 0.
            if (Data.CheckPointedLevel == this.ScreenCode && Data.CheckPointNum > 0)
            {
                Johnny.HP = Data.CPHealth;
                Johnny.Badges = Data.CPBadges;
                Johnny.Keys = Data.Keys;
                Johnny.Money = Data.CPMoney;
                Johnny.Notoriety = Data.CPNotoriety;
                Johnny.Inventory.CPLoad(ref Data, ref Johnny, myGameTime.totalSeconds);
                Johnny.Masteries.CPLoad(Data);
                moveTrack.Track = Data.MoveTrack;
                // The scroll track and Johnny's position are restored together, so his position
                // matches the restored track.
                Johnny.position = Data.JohnnyPos;
                Events.Load(Data);
                Events.CPLoadGlobals(Data);
                foreach (Weapons component in controls.Inventory)
                {
                    Weapons temp = component;
                    temp.isActive = false;
                    temp.isSecondaryActive = false;
                }
                // Saved weapon entry z maps to inventory slot z by position.
                for (int z = 0; z < Data.CPWeaponData.Count; z++)
                {
                    controls.Inventory[z].isActive = Data.CPWeaponData[z].primaryActive;
                    controls.Inventory[z].isSecondaryActive = Data.CPWeaponData[z].secondaryActive;
                }

                // Every enemy with a real ID (not -1) is first marked dead and for removal; only
                // the ones listed in the save are revived below. Enemies with ID -1 are left as
                // they are.
                int q = 0;
                for (; q < theEnemies.Count; q++)
                {
                    if (theEnemies[q].ID != -1)
                    {
                        theEnemies[q].RemoveThis = true;
                        theEnemies[q].HP = 0;
                        theEnemies[q].alive = false;
                    }
                }

                // Saved enemy IDs are used as positions in theEnemies. Negative IDs and IDs past
                // the end of the list are skipped, and revived enemies come back at MaxHP.
                foreach (int index in Data.EnemyIDs)
                {
                    if (index >= 0)
                    {
                        if (theEnemies.Count <= index) continue;
                        theEnemies[index].RemoveThis = false;
                        theEnemies[index].HP = theEnemies[index].MaxHP;
                        theEnemies[index].alive = true;
                    }
                }

                // Same pattern for objects: flag every object with an ID for removal, then restore
                // the saved ones.
                q = 0;
                for (; q < Objects.Count; q++)
                {
                    if (Objects[q].ID != -1)
                    {
                        Objects[q].RemoveThis = true;
                    }
                }

                // The saved ObjectID is used directly as a position in Objects. A saved object
                // that was dead gets SetDeath, so it stays in the list in its dead state instead
                // of being removed.
                foreach (ObjectSaveData component in Data.ObjectData)
                {
                    if (component.ObjectID != -1)
                    {
                        Objects[component.ObjectID].RemoveThis = false;

                        Objects[component.ObjectID].alive = component.ObjectAlive;

                        if (!component.ObjectAlive)
                        {
                            Objects[component.ObjectID].SetDeath();
                        }
                    }
                }
            }
            else
            {
                // Fresh start: the weapon flags come from the save's general WeaponData rather
                // than the checkpoint copy.
                foreach (Weapons component in controls.Inventory)
                {
                    Weapons temp = component;
                    temp.isActive = false;
                    temp.isSecondaryActive = false;
                }
                for (int z = 0; z < Data.WeaponData.Count; z++)
                {
                    controls.Inventory[z].isActive = Data.WeaponData[z].primaryActive;
                    controls.Inventory[z].isSecondaryActive = Data.WeaponData[z].secondaryActive;
                }
            }
        }

        /// <summary>
        /// Sends the current scroll vector to every object, enemy and bullet, so each can recompute
        /// its on-screen placement before its own update runs.
        /// </summary>
        public virtual void MovementTrackUpdate(double gameTime)
        {
            foreach (HitObjects component in Objects)
            {
                component.MovementTrackUpdate(movementTrack, ref Johnny);
            }


            foreach (Enemies component in theEnemies)
            {
                component.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
            }

            foreach (Bullet component in FiredBullets)
            {
                component.MovementTrackUpdate(movementTrack);
            }
        }

        /// <summary>
        /// First half of a frame. Input is read even while paused; the player update, the track
        /// refresh and the triggers run only when not paused.
        /// </summary>
        public virtual void FirstUpdate(double gameTime)
        {
            if (CheckTime)
            {
                stopwatch = new Stopwatch();
                stopwatch.Start();
            }
            // CheckTime is passed on, so controls can fill in its own sub-timings, which
            // PrintTimes shows.
            controls.GetInput(gameTime, Dialogues, theTasks, movementTrack, ref Background, ref Interface, CheckTime);
            if (CheckTime)
            {
                ControlUpdateTime = stopwatch.Elapsed.TotalMilliseconds;
                stopwatch.Reset();
            }
            

            if (!controls.Paused)
            {
                if (CheckTime) stopwatch.Start();
                // Johnny moves before moveTrack.Update, so the track reflects this frame's
                // movement when it is copied into movementTrack.
                Johnny.Update(ref myGameTime, moveTrack, ref Objects, ref theEnemies, ref Background, ref FiredBullets, ref Dialogues, ref controls);

                moveTrack.Update();
                movementTrack = moveTrack.Track;



                if (CheckTime)
                {
                    JohnnyUpdateTime = stopwatch.Elapsed.TotalMilliseconds;
                    stopwatch.Reset();
                }


                // Triggers test Johnny's foot-box center against the track that was just
                // refreshed.
                foreach (Trigger component in Triggers)
                {
                    component.Update(movementTrack, Johnny.FootCollision.Center);
                }
            }
        }

        /// <summary>
        /// Empty in this class; it is virtual so a derived level can add its own per-frame logic.
        /// </summary>
        public virtual void Update(double gameTime) { }

        /// <summary>
        /// Second half of a frame. While not paused, it runs in order: the scroll update, objects,
        /// bullets, enemies (with drops, culling and counting), staged spawns, Johnny's second
        /// update and the fail check. Enemy counts, dialogues and the repeating background advance
        /// even while paused.
        /// </summary>
        public virtual void GeneralUpdate(double gameTime, bool TesterMode)
        {
            if (!controls.Paused)
            {
                if (CheckTime)
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();
                }

                MovementTrackUpdate(gameTime);

                if (CheckTime)
                {
                    MTupdateTime = stopwatch.Elapsed.TotalMilliseconds;
                    stopwatch.Reset();
                }

                if (CheckTime) stopwatch.Start();
                // Objects with velocity get the collision-aware update, which receives the enemy
                // and object lists; the rest get only the scroll update.
                for (int i = 0; i < Objects.Count; i++)
                {
                    if (Objects[i].hasVelocity)
                    {
                        Objects[i].VelocityUpdate(movementTrack, ref theEnemies, ref Objects, ref Johnny);
                    }
                    else
                    {
                        Objects[i].Update(movementTrack);
                    }
                    if (Objects[i].RemoveThis)
                    {
                        // After removal, i-- makes the element that shifted into slot i get
                        // updated on the next pass instead of being skipped.
                        Objects[i] = null;
                        Objects.Remove(Objects[i]);
                        i--;
                    }
                }

                if (CheckTime)
                {
                    ObjectUpdateTime = stopwatch.Elapsed.TotalMilliseconds;
                    stopwatch.Reset();
                }



                if (CheckTime) stopwatch.Start();
                for (int i = 0; i < FiredBullets.Count; i++)
                {
                    // Fist bullets use their own update, which gets the enemies and Johnny; the
                    // other bullets get the scroll, events and background.
                    if (FiredBullets[i].fistbullet)
                    {
                        FiredBullets[i].UpdateFist(ref Objects, ref theEnemies, ref Johnny, gameTime, ref FiredBullets);
                    }
                    else FiredBullets[i].Update(movementTrack, ref Objects, gameTime, ref Events, ref Background, ref FiredBullets);
                    if (FiredBullets[i].RemoveThis)
                    {
                        FiredBullets[i] = null;
                        FiredBullets.Remove(FiredBullets[i]);
                        i--;
                    }
                }

                if (CheckTime)
                {
                    BulletUpdateTime = stopwatch.Elapsed.TotalMilliseconds;
                    stopwatch.Reset();
                }


                if (CheckTime) stopwatch.Start();
                // The counters start from zero here because only enemies that survive this loop
                // are counted again.
                CurrentEnemies = 0;
                CurrentCivillians = 0;
                for (int i = 0; i < theEnemies.Count; i++)
                {
                    // While a dialogue runs, no enemy may become alerted. Enemies that are already
                    // alerted are frozen, and unalerted ones keep updating.
                    if (Dialogues.isRunning())
                        theEnemies[i].cantAlert = true;
                    else theEnemies[i].cantAlert = false;

                    if ((!Dialogues.isRunning() && theEnemies[i].alerted) || !theEnemies[i].alerted)
                    {
                        // Enemies farther than three viewport widths from Johnny skip their update
                        // unless UpdateNoMatterWhat is set.
                        if(theEnemies[i].UpdateNoMatterWhat ||
                            Vector2.Distance(theEnemies[i].center, Johnny.center) <= this.viewportRect.Width * 3)
                            theEnemies[i].Update(movementTrack, ref Johnny, ref FiredBullets, ref Objects, gameTime, ref Events, ref Background, theEnemies);
                    }

                    if (theEnemies[i].isHostage)
                    {
                        // A hostage update may append to EnemySpawnList; those enemies join the
                        // live list after this loop.
                        theEnemies[i].HostageUpdate(myGameTime, ref EnemySpawnList);
                    }

                    // A dead enemy drops its item once: hasItem is cleared first, and a drop
                    // happens only if the carried item is still alive.
                    if (theEnemies[i].HP <= 0 && !theEnemies[i].alive)
                    {
                        if (theEnemies[i].hasItem)
                        {
                            theEnemies[i].hasItem = false;
                            if (theEnemies[i].theItem.alive)
                            {
                                // A rider on horseback drops a new Powerup at its position, which
                                // is added to Objects. Otherwise the carried item is placed in the
                                // level.
                                if (theEnemies[i].onhorse)
                                {
                                    theEnemies[i].theItem = new Powerup(ref Sprites, theEnemies[i].position, ref Johnny, ref myGameTime, ref Events);
                                    theEnemies[i].theItem.Exists = true;
                                    Objects.Add(theEnemies[i].theItem);
                                }
                                else
                                {
                                    // Centers the item on the enemy's collision box in level
                                    // coordinates. Example: box center (500, 400), track (-200, 0)
                                    // and a 20x20 item give 500 + 200 - 10 = 690 and 400 - 0 - 10
                                    // = 390.
                                    theEnemies[i].theItem.FixedPosition = new Vector2(theEnemies[i].CollisionRect.Center.X - movementTrack.X - theEnemies[i].theItem.objectRect.Width / 2, theEnemies[i].CollisionRect.Center.Y - movementTrack.Y - theEnemies[i].theItem.objectRect.Height / 2);
                                    theEnemies[i].theItem.Exists = true;
                                    theEnemies[i].theItem.position = theEnemies[i].theItem.FixedPosition;
                                    theEnemies[i].theItem.objectRect = theEnemies[i].theItem.SpriteSheet.FootBox(theEnemies[i].theItem.position);
                                }
                            }
                        }
                    }

                    // A dead enemy stays in the list, and is drawn, until it leaves the viewport
                    // or is flagged RemoveThis; i-- then keeps the next enemy from being skipped.
                    if ((!theEnemies[i].alive || theEnemies[i].HP <= 0) && (!theEnemies[i].objectRect.Intersects(viewportRect) || theEnemies[i].RemoveThis))
                    {
                        theEnemies[i] = null;
                        theEnemies.Remove(theEnemies[i]);
                        i--;
                    }
                    else
                    {
                        // Enemies that remain and have HP above 0 are counted: non-usable ones as
                        // enemies and usable ones as civilians.
                        if (theEnemies[i].isUsable == false && theEnemies[i].HP > 0)
                        {
                            CurrentEnemies++;
                        }
                        else if (theEnemies[i].HP > 0)
                        {
                            CurrentCivillians++;
                        }
                    }
                }

                controls.LassoUpdate();

                // Each staged enemy is given the current track before joining the live list, and
                // is counted by the same usable rule.
                foreach (Enemies component in EnemySpawnList)
                {
                    component.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                    theEnemies.Add(component);
                    if (component.isUsable)
                        CurrentCivillians++;
                    else CurrentEnemies++;
                }

                EnemySpawnList.Clear();


                // Staged objects are added first and then given the current track.
                foreach (HitObjects component in ObjectSpawnList)
                {
                    Objects.Add(component);
                    component.MovementTrackUpdate(this.movementTrack, ref Johnny);
                }

                ObjectSpawnList.Clear();

                if (CheckTime)
                {
                    EnemyUpdateTime = stopwatch.Elapsed.TotalMilliseconds;
                    stopwatch.Reset();
                }



                if (CheckTime) stopwatch.Start();
                Johnny.Update(ref FiredBullets, ref theEnemies, ref Objects, ref Background, gameTime);

                // Both branches call CheckFail the same way, so TesterMode has no effect here.
                if (TesterMode == false)
                {
                    CheckFail(ref controls);
                }
                else
                {
                    CheckFail(ref controls);
                }

                if (CheckTime)
                {
                    Johnny2UpdateTime = stopwatch.Elapsed.TotalMilliseconds;
                    stopwatch.Reset();
                }
            }



            if (CheckTime) stopwatch.Start();
            enemyCount.Civillians = CurrentCivillians;
            enemyCount.Enemies = CurrentEnemies;

            // StartEnemies is -1 until the first GeneralUpdate after a new EnemyCount; that
            // frame's enemy count becomes the level's starting total.
            if (enemyCount.StartEnemies == -1)
            {
                enemyCount.StartEnemies = CurrentEnemies;
            }
            Dialogues.Update(gameTime);

            if (CheckTime)
            {
                OtherUpdateTime = stopwatch.Elapsed.TotalMilliseconds;
                stopwatch.Reset();
            }

            if (this.displayRepeatingBackgrounds)
            {
                // Example: with an 800-pixel-high background, an offset of 803 wraps to 3, so the
                // scroll never drifts past one image height.
                offset.Y += 5;
                //if the background is off the screen, move the bgy down
                if (offset.Y > this.RepeatingbackBround.GetHeight())
                    offset.Y -= this.RepeatingbackBround.GetHeight();
            }
                
        }
        /// <summary>
        /// Draws the level back to front: background, objects, enemies, Johnny, triggers, bullets,
        /// foreground layers, repeating background, weather, interface, then dialogues. It returns
        /// controls.LevelSelect to the caller.
        /// </summary>
        public virtual int Draw(SpriteBatch spriteBatch, double gameTime)
        {
            Background.Draw(spriteBatch, movementTrack);


            foreach (HitObjects component in Objects)
            {
                component.Draw(spriteBatch);
            }


            foreach (Enemies component in theEnemies)
            {
                // Each enemy's draw depth is set just before it is drawn; Johnny does the same
                // below.
                component.SetDepth();
                component.Draw(spriteBatch, gameTime);

            }

            

            Johnny.SetDepth();
            Johnny.Draw(spriteBatch, gameTime);

            foreach (Trigger c in Triggers)
                c.Draw(spriteBatch, gameTime);


            foreach (Bullet component in FiredBullets)
            {
                component.Draw(spriteBatch, ref Sprites, ref Events);
            }

            Foreground.Draw(spriteBatch, movementTrack);

            if(this.ForeForeground != null)
                ForeForeground.Draw(spriteBatch, movementTrack);

            if (this.displayRepeatingBackgrounds)
            {
                // Three copies stacked upward from the offset, one image height apart, fill the
                // screen while offset.Y stays between 0 and the height.
                this.RepeatingbackBround.Draw(spriteBatch, offset);
                this.RepeatingbackBround.Draw(spriteBatch, offset + new Vector2(0, -RepeatingbackBround.BackgroundRect.Height));
                this.RepeatingbackBround.Draw(spriteBatch, offset + new Vector2(0, -RepeatingbackBround.BackgroundRect.Height * 2));
            }
            // The weather layer is created on the first Draw if none was assigned.
            if (weatherLayer == null)
                weatherLayer = new WeatherLayer(ref Sprites);
            weatherLayer.Draw(spriteBatch, gameTime, .03105f, movementTrack);

            Interface.Draw(spriteBatch, myGameTime, ref Dialogues);

            Dialogues.Draw(spriteBatch, gameTime, ref controls);
            
            // When LevelSelect becomes 3, the trick shot is set up once. The flag is cleared
            // whenever LevelSelect is anything else, so coming back to 3 sets it up again.
            if (controls.LevelSelect == 3 && !this.TrickShot.initialized)
            {
                this.TrickShot.Initialize(ScreenCode, movementTrack, Background, Foreground, gameTime, ref Dialogues, ref theTasks, ref soundManager);
                TrickShot.initialized = true; 
            }
            else if (controls.LevelSelect != 3) this.TrickShot.initialized = false;

            return controls.LevelSelect;
        }

        /// <summary>
        /// Prints the timings taken under CheckTime. If the controls stage took more than 5 ms,
        /// only the controls total and its sub-stages are printed; otherwise every stage is
        /// printed.
        /// </summary>
        public void PrintTimes()
        {
            if (ControlUpdateTime > 5)
            {
                Console.WriteLine("Controls Update: " + ControlUpdateTime);


                Console.WriteLine(" C PreMove Update: " + controls.PreMovementUpdateTime);
                Console.WriteLine(" C Move Update: " + controls.MovementUpdateTime);
                Console.WriteLine(" C Weapon Update: " + controls.WeaponUpdateTime);
                Console.WriteLine(" C Jumpcrouch Update: " + controls.JumpCrouchTime);

            }
            else
            {
                Console.WriteLine("     Johnny Update: " + JohnnyUpdateTime);
                Console.WriteLine("     MT Update: " + MTupdateTime);
                Console.WriteLine("     Object Update: " + ObjectUpdateTime);
                Console.WriteLine("     Enemy Update: " + EnemyUpdateTime);
                Console.WriteLine("     Bullet Update: " + BulletUpdateTime);
                Console.WriteLine("     Controls Update: " + ControlUpdateTime);
                Console.WriteLine("     Johnny2 Update: " + Johnny2UpdateTime);
                Console.WriteLine("     Other Update: " + OtherUpdateTime);
            }
        }


    }
}
