/*
 * Owns the start screen, map screen, trick-shot screen and every level, along with the player,
 * weapons, controls and object lists they share through references. Each frame, Update runs the
 * screen named by LevelSelect. Draw renders that screen and stores its return value back into
 * LevelSelect, so the code one Draw returns chooses the screen for the next Update. Codes past the
 * fixed screens index the Levels list. Update also writes checkpoint and end-of-level progress
 * into Data and passes it to the start screen's data manager for the current save file.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JohnnyOutlaw
{
    /// <summary>
    /// handles the screens and level display
    /// </summary>
    class ScreenManager
    {
        #region variables
        #region initial
        //screen display
        Screens currentScreen = Screens.Start;
        /// <summary>
        /// Screen code returned by the last Draw; the start screen returns zero while it stays
        /// open, and codes from 4 upward select Levels[code - 4].
        /// </summary>
        int LevelSelect = 0;

        //sprite lists
        List<Bullet> FiredBullets = new List<Bullet>();
        /// <summary>
        /// These lists are passed by reference to the player, weapons, controls and every screen,
        /// so all levels work on the same list objects.
        /// </summary>
        List<Enemies> Enemies = new List<Enemies>();
        List<HitObjects> Objects = new List<HitObjects>();
        List<Weapons> Inventory = new List<Weapons>();

        //the player
        Player Johnny;

        //the interface
        Interface Interface;

        //graphics
        GraphicsDeviceManager graphics;

        /// <summary>
        /// Pausable game clock; its totalSeconds is the time value handed to every screen.
        /// </summary>
        MyGameTime myGameTime;

        //start screen
        StartScreen StartScreen;

        //map screen
        MapScreen mapScreen;

        //trickshot screen
        TrickShot TrickShot;

        //levels
        List<Level> Levels;
        /// <summary>
        /// Starts as an empty Level so that Update can read its enemyCount before any level is
        /// chosen; after that it is whichever Levels entry is running.
        /// </summary>
        Level currentLevel;
        Wanted Wanted;
        DesertShootout DesertShootout;
        Cowboyopolis GoingToTown;
        BankHeist BankHeist;
        SaloonBrawl SaloonBrawl;
        APrickySituation Pricky;
        TestArena Test;
        CoyoteCanyon Canyon;
        TopDownShooterLevel TopDownShooterLevelTest;
        FortTalon FortTalon;
        BoneOrchard TheBoneOrchard;
        TradingPost TradingPost;
        RustlersRidge Rustlers;
        BountyHunt BountyHunt;
        GunnersRun GunnersRun;
        JacksonsPost JacksonsPost;
        Town Town;
        IntroCinematic IntroCine;
        DesertHideout DesertHideout;
        TrainHeist TrainHeist;

        //viewport
        Rectangle viewportRect;

        //controls
        public Controls controls;

        EventHolder Events;

        //sprites
        SpriteHolder Sprites;

        //sound Banks
        SoundManager soundManager;
        Microsoft.Xna.Framework.Audio.AudioEngine audioEngine;
        Microsoft.Xna.Framework.Audio.SoundBank soundBank;
        #endregion

        /// <summary>
        /// Save data taken from the start screen once a save is chosen; it stays null until then,
        /// so the map and level branches depend on the start screen having returned a non-zero code
        /// first.
        /// </summary>
        SaveData Data;
        #endregion
        #region misc
        public bool makeMeExit = false;
        #endregion
        #region global methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theContent">the game content</param>
        public ScreenManager(ContentManager theContent, GraphicsDeviceManager graphics, Microsoft.Xna.Framework.Audio.AudioEngine audio, Microsoft.Xna.Framework.Audio.SoundBank Sbank, Matrix GlobalTransform)
        {
            Events = new EventHolder();

            Sprites = new SpriteHolder(theContent);

            this.graphics = graphics;

            audioEngine = audio;
            soundBank = Sbank;
            
            //initialize player
            Johnny = new Player(ref Sprites, ref Events, ref graphics, null);

            myGameTime = new MyGameTime();
            
            //initialize viewport
            viewportRect = new Rectangle(0, 0, 800, 600);

            // The lasso is built before the controls exist, so its theControls field is filled in
            // once the controls are created.
            Lasso theLasso = new Lasso(FiredBullets, Sprites.lasso, Sprites.ropesegment, Johnny, controls, ref Enemies, ref Sprites, ref Events, Johnny.movementTrack);

            Johnny.lasso = theLasso;
            //load weapons
            Inventory.Add(new Weapons(Weapons.WeaponTypes.revolver, ref FiredBullets, ref Sprites, ref Johnny, ref theLasso));
            Inventory.Add(new Weapons(Weapons.WeaponTypes.fist, ref FiredBullets, ref Sprites, ref Johnny, ref theLasso));
            
            Inventory.Add(new Weapons(Weapons.WeaponTypes.prickleson, ref FiredBullets, ref Sprites, ref Johnny, ref theLasso));
            Inventory.Add(new Weapons(Weapons.WeaponTypes.shotgun, ref FiredBullets, ref Sprites, ref Johnny, ref theLasso));
            Inventory.Add(new Weapons(Weapons.WeaponTypes.rifle, ref FiredBullets, ref Sprites, ref Events, ref theLasso));

            soundManager = new SoundManager(ref soundBank, ref audioEngine, ref Events, theContent);
            //load controls
            controls = new Controls(graphics, ref Johnny, ref Events, ref Inventory, ref myGameTime, ref FiredBullets, ref Enemies, ref Objects, Sprites, theLasso, GlobalTransform, ref soundManager);
            Inventory[2].SetGeorge(ref Sprites, ref Johnny, ref controls, ref Objects, ref myGameTime, theLasso);
            theLasso.theControls = controls;

            // Dynamite and the lasso weapon take the controls as an argument, so they are added
            // only after the controls are built.
            Inventory.Add(new Weapons(Weapons.WeaponTypes.dynamite, ref Sprites, ref Johnny, ref controls, ref Objects, ref myGameTime, 5.5, theLasso ));
            Inventory.Add(new Weapons(Weapons.WeaponTypes.lasso, ref FiredBullets, ref Sprites, ref Johnny, ref controls, ref Enemies, ref Sprites, ref Events, ref theLasso));

            //load interface
            Interface = new Interface(ref Sprites, theContent, ref Johnny, ref Inventory, ref controls, viewportRect);

            // The start screen gets a back reference to this manager.
            StartScreen = new StartScreen(theContent, controls, ref Events, ref soundManager, ref Sprites);
            StartScreen.screen = this;

            mapScreen = new MapScreen(ref Johnny, theContent, ref controls, ref Enemies, ref FiredBullets, ref Objects, ref Interface, ref Events, ref Sprites, ref soundManager);

            TrickShot = new TrickShot(ref Johnny, ref Enemies, ref FiredBullets, ref Objects, ref controls, ref Interface, ref Sprites, ref Events);


            //Array of levels in order
            Levels = new List<Level>();


            currentLevel = new Level();
            // The order of these additions defines the screen codes: the first entry, Wanted, is
            // code 4, and each later level is one higher, so reordering changes which code opens
            // which level.
            Levels.Add(Wanted = new Wanted(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(DesertShootout = new DesertShootout(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(GoingToTown = new Cowboyopolis(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(BankHeist = new BankHeist(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(FortTalon = new FortTalon(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(TheBoneOrchard = new BoneOrchard(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(Pricky = new APrickySituation(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(Test = new TestArena(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(Canyon = new CoyoteCanyon(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            // The top-down level is the only one that also receives the lasso.
            Levels.Add(TopDownShooterLevelTest = new TopDownShooterLevel(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager, ref theLasso));
            Levels.Add(SaloonBrawl = new SaloonBrawl(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(TradingPost = new TradingPost(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(Rustlers = new RustlersRidge(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(BountyHunt = new BountyHunt(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(GunnersRun = new GunnersRun(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add (JacksonsPost = new JacksonsPost (ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(Town = new Town(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(IntroCine = new IntroCinematic(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(DesertHideout = new DesertHideout(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));
            Levels.Add(TrainHeist = new TrainHeist(ref Johnny, theContent, ref controls, ref FiredBullets, ref Objects, ref Enemies, ref Interface, ref TrickShot, ref Events, ref Sprites, ref soundManager));

        }
        #endregion

        #region screen updating
        /// <summary>
        /// Runs one frame of the screen chosen by the previous Draw. On a level's first frame it
        /// initializes the level and restores checkpoint state instead of running the normal level
        /// update. It then handles mastery saves, checkpoint saves and level exit, in that order.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            
            myGameTime.Update(gameTime);

            // The code from the previous Draw is applied here, so a change of screen takes effect
            // one frame after Draw returns it.
            currentScreen = (Screens)LevelSelect;
            switch (currentScreen)
            {
                case Screens.Start:
                    if (!StartScreen.initialized)
                    {
                        StartScreen.Initialize();
                    }
                    StartScreen.Update();
                    break;
                case Screens.Map:

                    if (!mapScreen.initialized)
                    {
                        // The map is rebuilt from Data whenever it has been marked uninitialized,
                        // which both leaving a level and loading a save do.
                        mapScreen.Initialize(viewportRect, StartScreen.isTesterMode, Data.PreviousLevel, Data.CurrentLevel, Data.CheckPointedLevel, Data.CheckPointNum);
                        mapScreen.setPreviousLevel(Data.PreviousLevel);
                        
                    }
                    mapScreen.Update(myGameTime.totalSeconds);
                    break;
                case Screens.Trickshot:
                    TrickShot.Update(myGameTime);
                    break;
                default:
                    // Codes past the fixed screens map into the Levels list by subtracting 4.
                    currentLevel = Levels[(int)currentScreen - 4];
                    if (!currentLevel.initialized)
                    {
                        // The difficulty is copied to the player before initialization; LoadCP
                        // then restores any checkpoint held in Data, and the movement track is
                        // synced from the level's stored track.
                        Johnny.CurrentDifficulty = controls.Difficulty;
                        currentLevel.Initialize(graphics, ref myGameTime);
                        currentLevel.LoadCP(ref Data);
                        currentLevel.Dialogues.Update(myGameTime.totalSeconds);

                        currentLevel.movementTrack = currentLevel.moveTrack.Track;
                        currentLevel.MovementTrackUpdate(myGameTime.totalSeconds);                        
                    }
                    else
                    {
                        // From the second frame onward, the level runs FirstUpdate, Update and
                        // GeneralUpdate each frame, with the start screen's tester mode passed
                        // through.
                        currentLevel.FirstUpdate(myGameTime.totalSeconds);
                        currentLevel.Update(myGameTime.totalSeconds);
                        currentLevel.GeneralUpdate(myGameTime.totalSeconds, StartScreen.isTesterMode);
                    }

                    // Mastery progress that is flagged for saving is written to the save file
                    // straight away, independent of checkpoints.
                    if (Johnny.Masteries.SaveMe)
                    {
                        Johnny.Masteries.Save(ref this.Data);
                        this.StartScreen.dataManager.SaveYourData(this.Data, StartScreen.currentSaveFile);
                    }
                    // A checkpoint snapshots the player, surviving enemies and objects, shop
                    // items, weapon toggles and globals into Data and writes the file, so that
                    // LoadCP can rebuild the level at this point.
                    if (Events.CPSave)
                    {
                        //save the data
                        Events.Save(Data);
                        // The checkpoint location is made of the previous map level, this level's
                        // code, the checkpoint number and the movement track.
                        Data.PreviousLevel = mapScreen.previousLevelNum;
                        Data.CheckPointedLevel = currentLevel.ScreenCode;
                        Data.CheckPointNum = Events.CPNum;
                        Data.MoveTrack = currentLevel.moveTrack.Track;

                        //johnny save
                        Data.JohnnyPos = Johnny.position;

                        Johnny.Masteries.CPSave(ref this.Data);

                        //enemies save
                        Data.EnemyIDs = new List<int>();
                        // Only living enemies are recorded, by their ID.
                        foreach (Enemies Baddy in Enemies)
                        {
                            if (Baddy.alive)
                            {
                                Data.EnemyIDs.Add(Baddy.ID);
                            }
                        }

                        //hit objects save
                        Data.ObjectData = new List<ObjectSaveData>();
                        // Each object saves its own state first; objects flagged for removal are
                        // left out of the list.
                        foreach (HitObjects Obj in Objects)
                        {
                            Obj.Save();
                            if (!Obj.RemoveThis)
                            {
                                Data.ObjectData.Add(new ObjectSaveData(Obj.ID, Obj.alive));
                            }
                        }

                        //items
                        Data.ItemData = new List<ItemSaveData>();
                        foreach (ShopItem Item in Interface.ShopItems.TheShopItems)
                        {
                            Data.ItemData.Add(new ItemSaveData(Item.ThisItem, Item.Locked, Item.Sold, Item.TempSold));
                        }

                        //weapons
                        if (Data.CPWeaponData != null)
                        {
                            Data.CPWeaponData.Clear();
                        }
                        if (Data.CPWeaponData == null)
                        {
                            Data.CPWeaponData = new List<WeaponSaveData>();
                        }
                        foreach (Weapons weapon in controls.OrganizedInventory)
                        {
                            Data.CPWeaponData.Add(new WeaponSaveData(weapon.isActive, weapon.isSecondaryActive));
                        }
                        //event holders
                        Events.CPSaveGlobals(ref Data);
                        // Checkpoint health, badges, money and notoriety go into separate CP
                        // fields; this class writes Health, Badges, Money and Notoriety only when
                        // a level is completed or in Save.
                        Data.CPHealth = Johnny.HP;
                        Data.CPBadges = Johnny.Badges;
                        Data.CPMoney = Johnny.Money;
                        Data.CPNotoriety = Johnny.Notoriety;

                        Johnny.Inventory.CPSave(ref this.Data, ref Johnny, myGameTime.totalSeconds);
                        Data.Keys = Johnny.Keys;
                        //actually save me
                        StartScreen.dataManager.SaveYourData(Data, StartScreen.currentSaveFile);
                    }

                    // Leaving a level, whether it was finished or not, first resets the level's
                    // events, closes the shop and clears the movement track.
                    if (controls.ExitLevel())
                    {
                        Events.TotalReset(currentLevel.ScreenCode);
                        Data.PreviousLevel = mapScreen.previousLevelNum;
                        Interface.CloseShop(myGameTime.totalSeconds);

                        currentLevel.moveTrack.Track = Vector2.Zero;
                        // A level flagged to restart is initialized again on its next entry; if it
                        // holds the saved checkpoint, the checkpoint number goes back to 0.
                        if (currentLevel.theTasks.Restart)
                        {
                            currentLevel.initialized = false;
                            if (Data.CheckPointedLevel == currentLevel.ScreenCode)
                            {
                                Data.CheckPointNum = 0;
                            }
                        }

                        // Health and notoriety are restored from the values already in Data.
                        Johnny.HP = Data.Health;
                        Johnny.Notoriety = Data.Notoriety;
                        Interface.AddBlackBars(0, .01, myGameTime.totalSeconds);
                        Interface.RemoveText(myGameTime.totalSeconds);

                        // The map rebuilds from Data the next time it is shown.
                        mapScreen.initialized = false;

                        // A completed level commits its progress to Data and to the save file;
                        // otherwise the player's state is rolled back to what Data already holds.
                        if (Events.LevelComplete)
                        {
                            Johnny.Masteries.Save(ref Data);
                            Events.SaveGlobals(ref Data);
                            //money saving
                            if (Johnny.inBankLevel)
                            {
                                // In a bank level the stored previousMoney is added; otherwise the
                                // level's earnings are added to the saved total. Example: with 100
                                // saved and 40 earned, 140 is saved and the player's running Money
                                // goes back to 0.
                                Data.Money = Johnny.Money + Johnny.previousMoney;
                            }
                            else
                            {
                                Data.Money = Johnny.Money + Data.Money;
                            }
                            Johnny.Money = 0;

                            Data.Notoriety = Johnny.Notoriety;
                            
                            //save weapons
                            Data.WeaponData = new List<WeaponSaveData>();
                            // Weapon toggles are stored in OrganizedInventory order, the same
                            // order in which the rollback branch applies them.
                            for (int i = 0; i < controls.OrganizedInventory.Count(); i++)
                            {
                                Data.WeaponData.Add(new WeaponSaveData(controls.OrganizedInventory[i].isActive, controls.OrganizedInventory[i].isSecondaryActive));
                            }


                            //save which items were bought and which are locked
                            //put this after the fact that an item could be bought temporarily but you exited the level
                            //if the item has been temporarily sold, set it to buyable now(since you finished the level
                            //save it
                            Data.ItemData = new List<ItemSaveData>();
                            foreach (ShopItem Item in Interface.ShopItems.TheShopItems)
                            {
                                if (Item.TempSold)
                                {
                                    Item.Unbuy();
                                }
                                Data.ItemData.Add(new ItemSaveData(Item.ThisItem, Item.Locked, Item.Sold, Item.TempSold));
                            }

                            
                            

                            //deal with map level stuff
                            if (mapScreen.LevelUp())
                            {
                                // LevelUp decides whether finishing this level advances the map;
                                // if it does, CurrentLevel goes up by one.
                                Data.CurrentLevel++;
                                Data.PreviousLevel = mapScreen.previousLevelNum;
                            }

                            // Completing a level discards its checkpoint number.
                            Data.CheckPointNum = 0;

                            Johnny.ResetVictory(Data);

                            //save the data to the files
                            Save();
                        }
                        else
                        {
                            //loading all of the event stuff
                            Events.LoadGlobals(Data);

                            //load money
                            Johnny.Money = 0;
                            // The player's running Money restarts at 0, while the saved total is
                            // kept in previousMoney and in the masteries.
                            Johnny.previousMoney = Data.Money;
                            //masteries
                            Johnny.Masteries.Money = Data.Money;
                            Johnny.Masteries.Load(Data);

                            //load badges
                            Johnny.Badges = Data.Badges;

                            //load notoriety
                            Johnny.Notoriety = Data.Notoriety;

                            //load upgrade stuff, if inventory is empty, give starting inventory
                            Johnny.Inventory.Load(ref Data, Johnny);

                            //items only bought temporarily become buyable again
                            foreach (ShopItem Item in Interface.ShopItems.TheShopItems)
                            {
                                if (Item.TempSold)
                                {
                                    Item.Unbuy();
                                }
                            }

                            //load weapons
                            if (Data.WeaponData != null && Data.WeaponData.Count > 0)
                            {
                                for (int i = 0; i < Data.WeaponData.Count; i++)
                                {
                                    // Stored entries beyond the current weapon count are ignored.
                                    if (i > (controls.OrganizedInventory.Count - 1))
                                        break;
                                    controls.OrganizedInventory[i].isActive = Data.WeaponData[i].primaryActive;
                                    controls.OrganizedInventory[i].isSecondaryActive = Data.WeaponData[i].secondaryActive;
                                }
                            }
                            else
                            {
                                // With no stored weapon data, two default entries are written into
                                // Data; the weapons in the controls are left as they are.
                                Data.WeaponData = new List<WeaponSaveData>();
                                Data.WeaponData.Add(new WeaponSaveData(true, false));
                                Data.WeaponData.Add(new WeaponSaveData(true, true));
                            }
                        }
                    }
                    break;
            }
            //sound effects
            soundManager.Update(myGameTime.totalSeconds);
            // Sound and the per-frame event reset run on every screen, after that screen's update.
            Events.Reset(currentLevel.enemyCount);
        }
        #endregion

        #region drawing
        /// <summary>
        /// Draws the active screen and stores its returned code in LevelSelect for the next Update.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            switch (currentScreen)
            {
                case Screens.Start:
                    LevelSelect = StartScreen.Draw(spriteBatch, viewportRect);
                    if (LevelSelect != 0)
                    {
                        // A non-zero code means a save was chosen: its Data becomes the working
                        // copy, globals and the map are rebuilt from it, and the player's stats
                        // and the shop items load from it. The start screen's own selection is
                        // then cleared so the load does not run again.
                        Data = StartScreen.Data;

                        //setting events
                        Events.LoadGlobals(Data);
                        mapScreen.initialized = false;
                        mapScreen.Initialize(viewportRect, StartScreen.isTesterMode, Data.PreviousLevel, Data.CurrentLevel, Data.CheckPointedLevel, Data.CheckPointNum);

                        StartScreen.LevelSelect = 0;

                        Johnny.LoadStats(Data, ref controls);
                        Interface.ShopItems.LoadItems(Data);
                    }
                    break;
                case Screens.Map:
                    LevelSelect = mapScreen.Draw(spriteBatch, viewportRect, myGameTime.totalSeconds);
                    break;
                case Screens.Trickshot:
                    LevelSelect = TrickShot.Draw(spriteBatch, myGameTime.totalSeconds);
                    break;
                default:
                    LevelSelect = currentLevel.Draw(spriteBatch, myGameTime.totalSeconds);
                    // The level is marked uninitialized when it returns a code other than its own
                    // and other than 3, or when the controls report an exit, so that entering it
                    // again runs Initialize.
                    if (currentLevel.ScreenCode != LevelSelect && LevelSelect != 3 || controls.exitedLevel)
                    {
                        controls.exitedLevel = false;
                        currentLevel.initialized = false;
                        currentLevel.failed = false; 
                        Interface.InterfaceColor.A = 255;
                    }
                    break;
            }
            
        }
        #endregion
        #region other
        /// <summary>
        /// Pauses the clock, then updates it once with the current frame time.
        /// </summary>
        public void Pause(GameTime gTime)
        {
            myGameTime.Pause();
            myGameTime.Update(gTime);
        }
        public void UnPause()
        {
            myGameTime.Unpause();
        }

        /// <summary>
        /// Only level screens print timings; screen code 0, the map and the trick-shot screen are
        /// skipped.
        /// </summary>
        public void PrintTimes()
        {
            if (currentLevel != null && (int)currentScreen != 0 && currentScreen != Screens.Map && currentScreen != Screens.Trickshot)
            {
                currentLevel.PrintTimes();
            }
        }
        /// <summary>
        /// Copies health and badges into Data before writing the file, so callers that change other
        /// fields must set them in Data first.
        /// </summary>
        public void Save()
        {
            Data.Health = Johnny.HP;
            Data.Badges = Johnny.Badges;
            StartScreen.dataManager.SaveYourData(Data, StartScreen.currentSaveFile);
        }
        #endregion
    }
}
