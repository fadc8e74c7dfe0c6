/*
 * Runs the pause, death, victory and stats overlays shown over a level. Each frame the game calls
 * Draw, which switches on currentScreen to both read clicks and draw the matching screen, then
 * returns the screen that is current afterwards. The constructor places every button relative to a
 * title position taken from the viewport. The base screen's buttons move currentScreen to the
 * controls list, masteries, inventory, missions or save screen, and those screens mostly return
 * through a shared back button. Exiting, restarting and retrying work only by setting modes and
 * flags on the Controls object passed to Draw, and the stats screen builds its text once, guarded
 * by the public initialized flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class Tasks
    {
        /// <summary>
        /// Names every overlay Draw can show; the value stored in currentScreen picks the switch
        /// branch that runs, so adding a value also needs a case in Draw or nothing is drawn for
        /// it.
        /// </summary>
        public enum PauseScreen
        {
            Base,
            Task,
            Death,
            PostDeath,
            Victory,
            Controls,
            Masteries,
            Stats,
            SaveScreen,
            Inventory,
            Mission
        }

        /// <summary>
        /// Public so other code can jump straight to a screen such as Death, Victory or Stats; Draw
        /// both reads and changes it and returns its final value each frame.
        /// </summary>
        public PauseScreen currentScreen;
        /// <summary>
        /// Lines of text shown on the Task screen, one per row; ViewControls refills it from
        /// scratch so repeated clicks do not stack duplicate lines.
        /// </summary>
        private List<string> TaskList;
        private string CurrentMission;
        private Rectangle viewportRect;
        /// <summary>
        /// Number of mission tabs built in the constructor; the Mission screen never fills more
        /// tabs than this.
        /// </summary>
        int MaxTabs = 2;

        // Victory
        private Texture2D pixel;
        private SpriteFont spriteFont;
        private Vector2 textPos;
        private Vector2 titlePos;
        private SpriteHolder Sprites;

        // Menu Buttons
        private Button ExitButton;
        private Button RestartLevel;
        private Button ViewControls;
        private Button ViewMasteries;
        private Button Inventory;
        private Button CheckJobs;
        private Button BackButton;
        private Button VolumeUp;
        private Button VolumeDown;
        private Button SaveButton;
        private Button DontSaveButton;
        
        // Post Mortem
        private Button Retry;
        private Button Map;
        /// <summary>
        /// Set to true when Restart Level is clicked; this class only ever sets it, never clears
        /// it.
        /// </summary>
        public bool Restart;

        // Interfaces
        private Player Johnny;
        private Interface theInterface;

        // Stats
        public bool initialized;
        private bool NewUnlock;
        private DisplayText EnemiesKilled;
        private DisplayText HostagesTaken;
        private DisplayText ShotsFired;
        private DisplayText EnemyAlerts;
        private DisplayText SoundAlerts;
        private DisplayText MeleeKills;
        private DisplayText HitsTaken;

        // Money
        private DisplayText Money;
        private DisplayText Money2;

        private int Stars;

        // Masteries
        double RatingTimer;
        /// <summary>
        /// How many stars have already fired their reveal event on the Stats screen; it counts up
        /// to Stars one per reveal and is reset to 0 during setup.
        /// </summary>
        int previousStars;

        // Missions
        public List<MissionTab> MissionTabs;

        public Tasks(SpriteHolder sprites, Rectangle vpRect, ref Player JohnJohn, ref Interface interfaces)
        {
            theInterface = interfaces;
            Johnny = JohnJohn;

            TaskList = new List<string>();
            CurrentMission = "No Missions!";

            pixel = sprites.pixel;
            spriteFont = sprites.spriteFont;

            // The overlay backdrop always covers a fixed 800 by 600 area, while button placement
            // below uses the vpRect argument instead.
            viewportRect = new Rectangle(0, 0, 800, 600);
            // Title anchor at a quarter of the width and a twelfth of the height; with an 800 by
            // 600 vpRect at the origin this is (200, 50).
            titlePos = new Vector2(vpRect.X + vpRect.Width / 4, vpRect.Y + vpRect.Height / 12);

            ExitButton = new Button("Exit Level", sprites.Button, sprites.spriteFont, titlePos, Color.White);
            RestartLevel = new Button("Restart Level", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X, titlePos.Y + 100), Color.White);
            ViewControls = new Button("View Controls", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X, titlePos.Y + 200), Color.White);
            // Inventory sits one button width plus 15 pixels to the right of the title column and
            // CheckJobs the same distance to the left, both 50 pixels down, giving a three-column
            // layout.
            Inventory = new Button("Inventory", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X + sprites.Button.Width + 15, titlePos.Y + 50), Color.White);
            CheckJobs = new Button("Check Jobs", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X - sprites.Button.Width - 15, titlePos.Y + 50), Color.White);
            ViewMasteries = new Button("View Masteries", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X + sprites.Button.Width + 15, titlePos.Y + 150), Color.White);
            BackButton = new Button("", sprites.BackButton, sprites.spriteFont, new Vector2(625, 460), Color.White);
            VolumeDown = new Button("", sprites.DownButton, sprites.spriteFont, new Vector2(titlePos.X - 30, titlePos.Y + 330), Color.White);
            VolumeUp = new Button("", sprites.UpButton, sprites.spriteFont, new Vector2(titlePos.X + 30 + (sprites.Button.Width - sprites.UpButton.Width), titlePos.Y + 330), Color.White);
            SaveButton = new Button("Save Changes", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X, titlePos.Y + 150), Color.White);
            DontSaveButton = new Button("Exit", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X, titlePos.Y + 250), Color.White);
            // Retry and Map use twice the title X plus 50, so with a title X of 200 they sit at X
            // 450, right of centre.
            Retry = new Button("Retry", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X + titlePos.X + 50, titlePos.Y + 200), Color.White);
            Map = new Button("Map", sprites.Button, sprites.spriteFont, new Vector2(titlePos.X + titlePos.X + 50, titlePos.Y + 300), Color.White);
            currentScreen = PauseScreen.Base;

            MissionTabs = new List<MissionTab>();
            for(int i = 0;i < MaxTabs;i++)
            {
                // Tabs stack down the left side at Y = (i + 1) * 100 + 100, so with two tabs they
                // sit at Y 200 and 300.
                MissionTabs.Add(new MissionTab(sprites.MissionBoard, sprites.MissionSubBoard, sprites.spriteFont, new Vector2(80, (i + 1) * 100 + 100), Color.White));
            }

            Sprites = sprites;
        }

        public void ClearTaskList()
        {
            TaskList.Clear();
        }

        public void AddTask(string Task)
        {
            TaskList.Add(Task);
        }

        public string mission
        {
            get { return CurrentMission; }
            set { CurrentMission = value; }
        }

        /// <summary>
        /// Switches to the post-death screen and brings the Retry and Map buttons to full opacity
        /// so they show at once.
        /// </summary>
        public void PostDeath()
        {
            currentScreen = PauseScreen.PostDeath;
            Retry.Fade(255);
            Map.Fade(255);
        }

        /// <summary>
        /// Fade level of the Masteries screen, kept apart from the Alpha argument; it climbs by 4
        /// per frame and is reset to 0 when the back button is clicked there.
        /// </summary>
        float alpha = 0;

        /// <summary>
        /// Handles input and drawing for the current overlay in one pass and returns currentScreen
        /// as it stands after any clicks; Alpha is the caller's fade level for backdrops, and
        /// gameTime is compared against stored times for the star reveal.
        /// </summary>
        public PauseScreen Draw(SpriteBatch spriteBatch, byte Alpha, ref Controls theControls, int CurrentLevel, double gameTime)
        {
            switch (currentScreen)
            {
                case PauseScreen.Base:
                    theInterface.FadeInterface(255, 0, gameTime);
                    if (ExitButton.CheckClick(theControls.mouseState))
                    {
                        // Inside a bank level, exiting goes through the save screen first;
                        // anywhere else it returns to level select at once and unpauses the game
                        // clock.
                        if (Johnny.inBankLevel)
                        {
                            currentScreen = PauseScreen.SaveScreen;
                        }
                        else
                        {
                            theControls.SetMode(1, theControls.LevelSelect);
                            theControls.myGameTime.Unpause();
                            theControls.exitlevel = true;
                        }
                        
                    }

                    // Restart leaves through the same exit path as Exit Level, but also raises the
                    // restart flags and names the current level as the exit target.
                    if (RestartLevel.CheckClick(theControls.mouseState))
                    {
                        theControls.SetMode(1, theControls.LevelSelect);
                        Restart = true;
                        theControls.restartLevel = true;
                        // CurrentLevel is cast to the Screens enum, so the int passed in must
                        // match a Screens value for the level being restarted.
                        theControls.setExitLevel((Screens)CurrentLevel);
                        theControls.exitlevel = true;
                    }


                    // Uses else-if so a single frame changes the volume at most once, even if both
                    // buttons report a click.
                    if (VolumeUp.CheckClick(theControls.mouseState))
                    {
                        theControls.Sounds.VolumeUp();
                    }
                    else if (VolumeDown.CheckClick(theControls.mouseState))
                    {
                        theControls.Sounds.VolumeDown();
                    }

                    // Rebuilds the task list from the live key bindings each click, so the Task
                    // screen always shows the keys currently assigned; the empty strings become
                    // blank rows that separate the groups.
                    if (ViewControls.CheckClick(theControls.mouseState))
                    {
                        CurrentMission = "Controls";

                        ClearTaskList();
                        AddTask("Movement:");
                        AddTask("   \"" + theControls.keyDatabase.Up.Key + "\" - Up" + "   \"" + theControls.keyDatabase.Left.Key + "\" - Left" + "   \"" + theControls.keyDatabase.Down.Key + "\" - Down" + "   \"" + theControls.keyDatabase.Right.Key + "\" - Right");
                        AddTask("   \"" + theControls.keyDatabase.Dash.Key + "\" - Dash/Stop Dash");
                        AddTask("");
                        AddTask("Weapons:");
                        AddTask("   \"Left Click\" - Fire Weapon Primary   \"Right Click\" - Fire Weapon Secondary");
                        AddTask("   \"" + theControls.keyDatabase.Reload.Key + "\" - Reload");
                        AddTask("   \"" + theControls.keyDatabase.WeaponSwap.Key + "\",\"Mouse Wheel\", \"Number Key\"  - Weapon Swap");
                        AddTask("");
                        AddTask("Items and Objects:");
                        AddTask("   \"" + theControls.keyDatabase.UseKey1.Key + "\",\"" + theControls.keyDatabase.UseKey2.Key + "\" - Use Object or Cover, Talk to Person");
                        AddTask("   \"" + theControls.keyDatabase.Badge.Key + "\" - Use Badge");
                        AddTask("");
                        AddTask("Hostages:");
                        AddTask("   \"" + theControls.keyDatabase.UseKey1.Key + "\",\"" + theControls.keyDatabase.UseKey2.Key + "\" - Take hostage");
                        AddTask("   \"" + theControls.keyDatabase.Badge.Key + "\" - Dispose hostage");
                        AddTask("");
                        AddTask("Trick Shot:");
                        AddTask("   \"Right Click\" with Revolver - Activate/Exit Trick Shot");
                        AddTask("   Hold \"" + theControls.keyDatabase.TSRotate.Key + "\" - Reverse rotation");
                        
                        currentScreen = PauseScreen.Task;
                    }

                    if(ViewMasteries.CheckClick(theControls.mouseState))
                    {
                        currentScreen = PauseScreen.Masteries;
                    }

                    if (Inventory.CheckClick(theControls.mouseState))
                    {
                        currentScreen = PauseScreen.Inventory;
                    }

                    if (CheckJobs.CheckClick(theControls.mouseState))
                    {
                        currentScreen = PauseScreen.Mission;
                    }

                    CheckJobs.Draw(spriteBatch);
                    RestartLevel.Draw(spriteBatch);

                    // The backdrop is drawn with layer depth 0.0111f between the buttons, so
                    // whether it lands behind them depends on the sort mode the caller began the
                    // batch with.
                    spriteBatch.Draw(pixel, viewportRect, null, new Color(47, 79, 79, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    
                    ExitButton.Draw(spriteBatch);
                    ViewControls.Draw(spriteBatch);
                    ViewMasteries.Draw(spriteBatch);
                    Inventory.Draw(spriteBatch);
                    spriteBatch.DrawString(spriteFont, "Music Volume", new Vector2(titlePos.X + 35, titlePos.Y + 300), Color.White);
                    spriteBatch.DrawString(spriteFont, theControls.Sounds.GetVolume(), new Vector2(titlePos.X + Sprites.UpButton.Width + 20, titlePos.Y + 350), Color.White);
                    VolumeUp.Draw(spriteBatch);
                    VolumeDown.Draw(spriteBatch);
                    break;
                case PauseScreen.Task:
                    theInterface.FadeInterface(255, 0, gameTime);
                    // Text starts at a ninth of the width and a quarter of the height, (88, 150)
                    // for the fixed 800 by 600 area, and each task line below moves down 25
                    // pixels.
                    textPos = new Vector2(viewportRect.X + viewportRect.Width / 9, viewportRect.Y + viewportRect.Height / 4);
                    spriteBatch.Draw(pixel, viewportRect, null, new Color(47, 79, 79, (int)Alpha));

                    BackButton.Draw(spriteBatch);
                    // Ends and restarts the batch, so the backdrop and back button are flushed
                    // first and the text that follows goes into a fresh batch started with default
                    // settings.
                    spriteBatch.End();
                    spriteBatch.Begin();

                    if (BackButton.CheckClick(theControls.mouseState))
                    {
                        currentScreen = PauseScreen.Base;
                    }

                    // Each entry of TaskList is drawn on its own row in list order; an empty list
                    // leaves only the heading and mission name.
                    foreach (string Task in TaskList)
                    {
                        spriteBatch.DrawString(spriteFont, Task, textPos, Color.White);
                        textPos.Y += 25;
                    }

                    spriteBatch.DrawString(spriteFont, "MISSION", titlePos, Color.White, 0, Vector2.Zero, 2f, default(SpriteEffects), 0f);
                    spriteBatch.DrawString(spriteFont, CurrentMission, new Vector2(titlePos.X + spriteFont.MeasureString("MISSION").X + 10, titlePos.Y + 40), Color.White, 0, Vector2.Zero, 1.2f, default(SpriteEffects), 0);
                    break;

                case PauseScreen.Death:
                    // Difficulty 1 selects the standard death art and any other value the
                    // alternate art; the Death screen only draws and takes no input.
                    if (theControls.Difficulty == 1)
                    {
                        spriteBatch.Draw(Sprites.DeathScreen, viewportRect, null, new Color(128, 128, 128, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    }
                    else
                    {
                        spriteBatch.Draw(Sprites.BoyDeathScreen, viewportRect, null, new Color(128, 128, 128, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    }
                    break;
                case PauseScreen.PostDeath:
                    if (theControls.Difficulty == 1)
                    {
                        spriteBatch.Draw(Sprites.DeathScreen, viewportRect, null, new Color(128, 128, 128, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    }
                    else
                    {
                        spriteBatch.Draw(Sprites.BoyDeathScreen, viewportRect, null, new Color(128, 128, 128, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    }

                    // Retry returns to level select but names the level-select value as the exit
                    // level, so the chosen level is entered again.
                    if(Retry.CheckClick(theControls.mouseState))
                    {
                        theControls.SetMode(1, theControls.LevelSelect);
                        theControls.myGameTime.Unpause();
                        theControls.setExitLevel((Screens)theControls.LevelSelect);
                        theControls.exitlevel = true;
                    }
                    Retry.Draw(spriteBatch);

                    // Map takes the same exit path as Retry but sets no exit level.
                    if (Map.CheckClick(theControls.mouseState))
                    {
                        theControls.SetMode(1, theControls.LevelSelect);
                        theControls.myGameTime.Unpause();
                        theControls.exitlevel = true;
                    }
                    Map.Draw(spriteBatch);
                    break;
                case PauseScreen.Victory:
                    if (theControls.Difficulty == 1)
                    {
                        spriteBatch.Draw(Sprites.VictoryScreen, viewportRect, null, new Color(255, 255, 240, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    }
                    else
                    {
                        spriteBatch.Draw(Sprites.BoyVictoryScreen, viewportRect, null, new Color(255, 255, 240, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    }
                    break;
                case PauseScreen.Stats:
                    theInterface.FadeInterface(255, 0, gameTime);

                    // All setup here runs on the first Stats frame only: it records the start
                    // time, works out the star count once, checks mastery unlocks once and
                    // snapshots each event counter into a text item.
                    if (!initialized)
                    {
                        previousStars = 0;
                        RatingTimer = gameTime;
                        initialized = true;
                        Stars = Johnny.Events.CalculateStars();
                        NewUnlock = false;

                        // The unlock check is done once with the star count just calculated, and
                        // its result picks the unlock or lock icon for every later frame.
                        if (Johnny.Masteries.CheckUnlocks(ref Johnny.Events, Stars))
                        {
                            NewUnlock = true;
                        }

                        HitsTaken = new DisplayText("Hits Taken", Johnny.Events.JohnnyGetsHit.Counter.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(60, 180), new Color(139, 0, 0, 255), 290, 0.0011f);
                        ShotsFired = new DisplayText("Shots Fired", Johnny.Events.JohnnyShootsRevolver.Counter.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(60, 200), new Color(0, 0, 0, 255), 290, 0.0011f);
                        EnemiesKilled = new DisplayText("Enemies Defeated", Johnny.Events.EnemyisDead.Counter.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(60, 220), new Color(0, 0, 0, 255), 290, 0.0011f);
                        MeleeKills = new DisplayText("Melee Kills", Johnny.Events.MeleeKill.Counter.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(60, 240), new Color(0, 0, 0, 255), 290, 0.0011f);
                        EnemyAlerts = new DisplayText("Enemies Alerted", Johnny.Events.EnemyAlert.Counter.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(60, 260), new Color(0, 0, 0, 255), 290, 0.0011f);
                        SoundAlerts = new DisplayText("Noise Alerts", Johnny.Events.EnemySoundDetect.Counter.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(60, 280), new Color(0, 0, 0, 255), 290, 0.0011f);
                        HostagesTaken = new DisplayText("Hostages Taken", Johnny.Events.TakesHostage.Counter.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(60, 300), new Color(0, 0, 0, 255), 290, 0.0011f);

                        // The first money line shows the banked amount followed by the amount
                        // Johnny carries, and the second shows their sum; with 100 banked and 40
                        // carried it reads 100 + 40, then 140.
                        Money = new DisplayText("Bank:  $" + Johnny.Masteries.Money.ToString() + "     +", "$" + Johnny.Money.ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(500, 320), new Color(0, 0, 0, 255), 200, 0.0011f);
                        Money2 = new DisplayText("New Total:", "$" + (Johnny.Masteries.Money + Johnny.Money).ToString(), ref Sprites.spriteFont, ref Sprites, new Vector2(500, 340), new Color(0, 0, 0, 255), 200, 0.0011f);
                    }

                    if (NewUnlock)
                    {
                        spriteBatch.Draw(Sprites.UnlockIcon, new Vector2(310, 440), null, new Color(255, 255, 255, (int)Alpha), 0, Vector2.Zero, 1f, default(SpriteEffects), 0.0011f);
                    }
                    else
                    {
                        spriteBatch.Draw(Sprites.LockIcon, new Vector2(310, 440), null, new Color(255, 255, 255, (int)Alpha), 0, Vector2.Zero, 1f, default(SpriteEffects), 0.0011f);
                    }

                    

                    Vector2 spot = new Vector2(185, 370);

                    // Fires the revolver event once for each star as it appears: star n is due one
                    // unit plus n halves after RatingTimer, and previousStars advances so each
                    // star fires only once.
                    if (RatingTimer + (float)previousStars / 2 + 1 < gameTime && previousStars < Stars)
                    {
                        Johnny.Events.JohnnyShootsRevolver.Trigger(new Vector2(), EnemyType.AxeMan);
                        previousStars += 1;
                    }

                    // Star i is drawn once gameTime reaches RatingTimer + i / 2 + 1; with 3 stars
                    // and RatingTimer 10 they appear at 10+1, 10+1.5 and 10+2, and spot moves
                    // right by a star width plus 10 for each one drawn.
                    for (int i = 0;i < Stars;i++)
                    {
                        if (RatingTimer + (float)i / 2 + 1 <= gameTime)
                        {
                            spriteBatch.Draw(Sprites.RatingStar, spot, null, new Color(255, 255, 255, (int)Alpha), 0, Vector2.Zero, 1f, default(SpriteEffects), 0.0011f);
                            spot.X += (Sprites.RatingStar.Width + 10);
                        }
                    }
                    spriteBatch.Draw(Sprites.StatScreenBG, viewportRect, null, new Color(255, 255, 255, (int)Alpha), 0, Vector2.Zero, default(SpriteEffects), 0.0111f);
                    HitsTaken.Draw(0, spriteBatch);
                    EnemiesKilled.Draw(0, spriteBatch);
                    HostagesTaken.Draw(0, spriteBatch);
                    ShotsFired.Draw(0, spriteBatch);
                    MeleeKills.Draw(0, spriteBatch);
                    EnemyAlerts.Draw(0, spriteBatch);
                    SoundAlerts.Draw(0, spriteBatch);
                    Money.Draw(0, spriteBatch);
                    Money2.Draw(0, spriteBatch);
                       // The victory art is laid over the stats with alpha falling as Alpha rises,
                       // so as the stats fade in the victory image fades out; difficulty picks
                       // which art is used.
                       if (theControls.Difficulty == 1)
                       {
                           spriteBatch.Draw(Sprites.VictoryScreen, viewportRect, null, new Color(255, 255, 255, 240 - Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.01111f);
                       }
                       else
                       {
                           spriteBatch.Draw(Sprites.BoyVictoryScreen, viewportRect, null, new Color(255, 255, 240, 255 - Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.01111f);
                       }
                    break;
                case PauseScreen.Masteries:
                    theInterface.FadeInterface(0, 0, gameTime);
                    // With a swap selected, the first back click only cancels the swap; a click
                    // with no swap selected leaves for the base screen and clears Swappable too,
                    // and either way the local fade starts over.
                    if (BackButton.CheckClick(theControls.mouseState))
                    {
                        if (Johnny.Masteries.SwapSelected)
                        {
                            Johnny.Masteries.SwapSelected = false;
                        }
                        else
                        {
                            currentScreen = PauseScreen.Base;
                            Johnny.Masteries.Swappable = false;
                            Johnny.Masteries.SwapSelected = false;
                        }
                        alpha = 0;
                    }
                    // The fade never starts below the caller's Alpha and then climbs 4 per frame,
                    // capped at 255; with Alpha 100 and alpha 0 it jumps to 100 and then reaches
                    // 104.
                    if (alpha < 255)
                    {
                        if (alpha < Alpha)
                        {
                            alpha = Alpha;
                        }
                        if (alpha + 4 > 255)
                        {
                            alpha = 255;
                        }
                        else
                            alpha += 4;
                    }
                    // The masteries backdrop uses the local alpha field, not the Alpha argument,
                    // so it fades in on its own schedule each time the screen opens.
                    spriteBatch.Draw(Sprites.StatScreenBG, viewportRect, null, new Color(255, 255, 255, alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    Johnny.Masteries.Update(theControls.mouseState, theControls.Events);
                    Johnny.Masteries.Draw(spriteBatch,0.011f);
                    BackButton.Draw(spriteBatch);
                break;
                case PauseScreen.SaveScreen:
                    theInterface.FadeInterface(255, 0, gameTime);
                    spriteBatch.Draw(pixel, viewportRect, null, new Color(47, 79, 79, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    // Saving marks the level complete and requests an exit but does not set the
                    // mode or unpause here, unlike the Exit path just below.
                    if (SaveButton.CheckClick(theControls.mouseState))
                    {
                        theControls.Events.LevelComplete = true;
                        theControls.exitlevel = true;
                    }
                    else if (DontSaveButton.CheckClick(theControls.mouseState))
                    {
                        // Exit returns to level select and unpauses, the same path a non-bank Exit
                        // Level click takes.
                        theControls.SetMode(1, theControls.LevelSelect);
                        theControls.myGameTime.Unpause();
                        theControls.exitlevel = true;
                    }
                    String saveInfo = "Note: Saving will erase other checkpoints and save your purchases.";
                    String exitInfo = "Exiting will keep checkpoints, but revert purchases.";
                    // Both notes are centred on the Exit button by subtracting half the measured
                    // text width from the button's centre X.
                    spriteBatch.DrawString(spriteFont, saveInfo, new Vector2(DontSaveButton.selectionRect.Center.X - spriteFont.MeasureString(saveInfo).X / 2, 420), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.01f);
                    spriteBatch.DrawString(spriteFont, exitInfo, new Vector2(DontSaveButton.selectionRect.Center.X - spriteFont.MeasureString(exitInfo).X / 2, 440), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.01f);
                    SaveButton.Draw(spriteBatch);
                    DontSaveButton.Draw(spriteBatch);
                break;
                case PauseScreen.Inventory:
                    if (BackButton.CheckClick(theControls.mouseState))
                    {
                        currentScreen = PauseScreen.Base;
                    }
                    spriteBatch.Draw(pixel, viewportRect, null, new Color(47, 79, 79, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    Johnny.Inventory.Draw(theControls.mouseState, spriteBatch);
                    BackButton.Draw(spriteBatch);
                break;
                case PauseScreen.Mission:
                    if (BackButton.CheckClick(theControls.mouseState))
                    {
                        currentScreen = PauseScreen.Base;
                    }
                    BackButton.Draw(spriteBatch);
                    // Tabs counts how many mission tabs were filled this frame; k is the loop
                    // index for drawing them.
                    int Tabs = 0, k;
                      
                    // Sort level events into mission description tab
                    for (int i = 0; i < Johnny.Events.GlobalEvents.Count; i++)
                    {
                        // Each frame every global event is offered the next free tab; when
                        // CheckMission returns true that tab counts as filled and the next event
                        // is offered the following tab, and once all tabs are taken later events
                        // are skipped.
                        if ((Tabs < MissionTabs.Count) && (Johnny.Events.GlobalEvents[i].CheckMission(MissionTabs[Tabs])))
                        {
                            Tabs++;
                        }
                    }

                    // Only the tabs filled this frame take clicks and are drawn, so unused tabs
                    // stay hidden when fewer missions are available.
                    for (k = 0; k < Tabs; k++)
                    {
                        MissionTabs[k].CheckClick(theControls.mouseState);
                        MissionTabs[k].Draw(spriteBatch);
                    }

                    // The backdrop is drawn after the tabs but with layer depth 0.0111f, so its
                    // place in the stack depends on the batch sort mode.
                    spriteBatch.Draw(pixel, viewportRect, null, new Color(47, 79, 79, (int)Alpha), 0, Vector2.Zero, SpriteEffects.None, 0.0111f);
                    break;
            }
            // Returned after all clicks are handled, so the caller sees any screen change made
            // during this frame.
            return currentScreen;
        }
    }
}
