/*
 * Runs the title screen as a four-page state machine: a Start menu, a save-slot Load page, a
 * Difficulty choice for new saves, and a key-rebinding Controls page. Each frame, Update reads
 * input through the shared controls object, moves the crosshair and, depending on currentPage,
 * switches pages, loads or creates save data, or edits key bindings. Draw must follow Update,
 * because it renders the frame state Update computed; it returns LevelSelect. LevelSelect stays 0
 * until a save is loaded (1) or a new game is created (21), and Draw then clears initialized. The
 * screen field is never assigned here, so the owner must set it before the Exit button can be
 * used.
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
using Microsoft.Win32;

namespace JohnnyOutlaw
{
    class StartScreen
    {
        /// <summary>
        /// Set true by Initialize and cleared either by the exit input on the Load page or by Draw
        /// once LevelSelect is nonzero, so the owner can read it to tell whether the screen is
        /// still active.
        /// </summary>
        public bool initialized;       
        public enum ScreenPage
        {
            Start,
            Load,
            Difficulty,
            Controls
        }
        
        /// <summary>
        /// Selects the branch taken by both Update and Draw; the constructor and Initialize both
        /// reset it to Start.
        /// </summary>
        private ScreenPage currentPage; //page keeper
        public DataManager dataManager = new DataManager();
        public SaveData Data; //hold loaded data
        /// <summary>
        /// Defaults to the first slot and is replaced by the selected slot's SaveFile on the Load
        /// page; the Difficulty page creates its new save under this name.
        /// </summary>
        public string currentSaveFile; 
        public readonly string Save1Filename = "SaveFile1.lst";
        public readonly string Save2Filename = "SaveFile2.lst"; //file names
        public readonly string Save3Filename = "SaveFile3.lst";
        public readonly string SettingsFilename = "Settings.lst";

        /// <summary>
        /// Set true through the debug area and false through the Start button, and copied into
        /// controls.Testermode each time.
        /// </summary>
        public bool isTesterMode; //tester determines how the game is presented

        //Graphics
        private SpriteHolder Sprites;
        Texture2D StartScreenBG; //background
        Texture2D StartBtn;
        Texture2D ExitBtn;
        Texture2D crosshairs;
        Texture2D Button;
        Texture2D SmallButton;
        Texture2D SurveyBtn;
        Texture2D ControlsBtn;
        Texture2D BTNframe;
        Button LoadButton; //loading
        Button DeleteButton;
        /// <summary>
        /// True only while the crosshair overlaps one of the Start page's menu buttons; Draw then
        /// draws BTNframe over FrameRect.
        /// </summary>
        private bool drawButtonFrame = false;

        //Control
        private Controls controls;
        /// <summary>
        /// Centered on the mouse in Update and hit-tested with Intersects, so the menu buttons
        /// react as soon as any part of the crosshair touches them.
        /// </summary>
        Rectangle Crosshairs; //crosshairs
        Rectangle StartButton; //buttons
        Rectangle ExitButton;
        Rectangle SurveyButton;
        Rectangle ControlsButton;
        /// <summary>
        /// An undrawn strip beside the menu column: it starts at x = 50 + ExitBtn.Width, is
        /// StartBtn.Width wide and 600 tall, and is tested against the mouse point rather than the
        /// crosshair rectangle.
        /// </summary>
        Rectangle DebugButton;
        Rectangle FrameRect;
        private bool wasPressed;
        ButtonGroup LoadButtons; //buttons for selecting saves
        private LoadButton Save1;
        private LoadButton Save2;
        private LoadButton Save3; 
        DifficultyButton BoyMode, ManMode; //difficulty mode
        /// <summary>
        /// Zero while the player is still choosing; 1 means an existing save was loaded and 21
        /// means a new game was just created, and Draw returns it to the caller.
        /// </summary>
        public int LevelSelect = 0; //level initialization

        //Controls
        KeyDatabase keyDatabase;
        Button MainControls, MapControls, DialogueControls, TrickshotControls;
        ButtonGroup ControlButtons; //button for selecting controls to change
        Button ResetButton, BackButton;

        //Screen
        public ScreenManager screen;

        SettingsData settingsData;

        private EventHolder Events;
        private SoundManager soundManager;

        /// <summary>
        /// Loads textures, lays out every button, marks each save slot Active according to whether
        /// its file exists, starts the background music, and then prepares the settings file, loads
        /// it, and loads the key bindings from it in that order.
        /// </summary>
        public StartScreen(ContentManager theContent, Controls controls, ref EventHolder TheEvents, ref SoundManager sounds, ref SpriteHolder sprites)
        {
            currentPage = ScreenPage.Start;
            currentSaveFile = Save1Filename;
            Sprites = sprites;
            this.controls = controls; //load up page
            Events = TheEvents;
            soundManager = sounds;
             
            StartScreenBG = theContent.Load<Texture2D>("Backgrounds\\StartScreenBG");
            StartBtn = theContent.Load<Texture2D>("Backgrounds\\StartBTN");
            ExitBtn = theContent.Load<Texture2D>("Backgrounds\\ExitBTN");
            SurveyBtn = theContent.Load<Texture2D>("Backgrounds\\SurveyBTN");
            ControlsBtn = theContent.Load<Texture2D>("Backgrounds\\ControlsBTN");
            Button = theContent.Load<Texture2D>("Sprite\\Interface\\Button");
            BTNframe = theContent.Load<Texture2D>("Backgrounds\\BTNframe");
            SmallButton = sprites.SmallButton;
            crosshairs = theContent.Load<Texture2D>("Sprite\\crosshairs");
            controls.SetMode(0, 0);
            Crosshairs = new Rectangle(0, 0, crosshairs.Width, crosshairs.Height);
            // The menu buttons form a column at x = 50 with tops 80 pixels apart (250, 330, 410,
            // 490); the Controls and Survey rectangles borrow ExitBtn's size.
            StartButton = new Rectangle(50, 250, StartBtn.Width, StartBtn.Height);
            ExitButton = new Rectangle(50, 330, ExitBtn.Width, ExitBtn.Height);
            ControlsButton = new Rectangle(50, 410, ExitBtn.Width, ExitBtn.Height);
            SurveyButton = new Rectangle(50, 490, ExitBtn.Width, ExitBtn.Height);
            DebugButton = new Rectangle(50 + ExitBtn.Width, 0, StartBtn.Width, 600);
            LoadButton = new Button("Start", Button, Sprites.spriteFont, new Vector2(50, 450), Color.NavajoWhite);
            DeleteButton = new Button("Erase", Button, Sprites.spriteFont, new Vector2(300, 450), Color.NavajoWhite);
            //load buttons
            Save1 = new LoadButton(Save1Filename, 1,ref Sprites, new Vector2(50, 50), Color.White);
            // Active mirrors whether the slot's file exists at construction; the Load page
            // refreshes it every frame.
            Save1.Active = dataManager.SaveExists(Save1Filename);
            Save2 = new LoadButton(Save2Filename, 2, ref Sprites, new Vector2(300, 50), Color.White);
            Save2.Active = dataManager.SaveExists(Save2Filename);
            Save3 = new LoadButton(Save3Filename, 3, ref Sprites, new Vector2(550, 50), Color.White);
            Save3.Active = dataManager.SaveExists(Save3Filename);
            // Grouping the three slots lets SelectedButton report which slot was picked; the Load
            // page treats a null SelectedButton as no slot chosen.
            LoadButtons = new ButtonGroup(new List<Button> { Save1, Save2, Save3 });
            //difficulty buttons
            BoyMode = new DifficultyButton("Boy Mode", theContent.Load<Texture2D>("Backgrounds\\BoyMode"), sprites,sprites.spriteFont, new Vector2(10, 40), Color.White);
            ManMode = new DifficultyButton("Man Mode", theContent.Load<Texture2D>("Backgrounds\\ManMode"), sprites, sprites.spriteFont, new Vector2(440, 40), Color.White);
            //control buttons
            BackButton = new Button("Back", Button, sprites.spriteFont, new Vector2(40, 500), Color.White);
            ResetButton = new Button("Restore Default", Button, sprites.spriteFont, new Vector2(400, 500), Color.White);
            MainControls = new Button("Main", SmallButton, Sprites.spriteFont, new Vector2(20,20), Color.White);
            DialogueControls = new Button("Dialogues", SmallButton, Sprites.spriteFont, new Vector2(SmallButton.Width + 40, 20), Color.White);
            MapControls = new Button("Map", SmallButton, Sprites.spriteFont, new Vector2(SmallButton.Width * 2 + 60, 20), Color.White);
            TrickshotControls = new Button("Trick Shot", SmallButton, Sprites.spriteFont, new Vector2(SmallButton.Width * 3 + 80, 20), Color.White);
            // The four tab buttons on the Controls page; whichever is Selected decides which key
            // set is edited and drawn.
            ControlButtons = new ButtonGroup(new List<Button> {MainControls, DialogueControls, MapControls, TrickshotControls});

            // The key database is taken from controls, so bindings edited here are the same object
            // the controls use.
            keyDatabase = controls.keyDatabase;
            soundManager.setBGMusic(soundManager.AWellTravelledMan);
            
            // The settings file is initialized before LoadSettings reads it, and keyDatabase must
            // already be assigned above, because LoadKeyDatabase consumes the loaded settings.
            dataManager.InitializeSettingsData(SettingsFilename);
            settingsData = DataManager.LoadSettings(SettingsFilename);
            keyDatabase.LoadKeyDatabase(settingsData, dataManager, SettingsFilename);
        }

        /// <summary>
        /// Re-enters the screen on the Start page with a fresh crosshair rectangle and marks it
        /// active again.
        /// </summary>
        public void Initialize()
        {
            initialized = true;
            currentPage = ScreenPage.Start;
            Crosshairs = new Rectangle(0, 0, crosshairs.Width, crosshairs.Height);
        }

        public void Update()
        {
            // Refreshes the mouse state and position that every page below reads.
            controls.StartScreenInput();

            //basic input positions
            Crosshairs.X = (int)controls.mousePos.X - crosshairs.Width / 2;
            Crosshairs.Y = (int)controls.mousePos.Y - crosshairs.Height / 2;
            

            switch (currentPage) //depends on page
            {
                case ScreenPage.Start:
                    // Remembers last frame's highlighted button (Empty if none was highlighted),
                    // so a change in highlight can be detected after this frame's hover checks.
                    Rectangle oldFrame = FrameRect;
                    if (!drawButtonFrame) { oldFrame = Rectangle.Empty; }
                    drawButtonFrame = false;
                    // The Load page's Start button is also polled here and, when clicked, loads
                    // currentSaveFile into Data without changing page.
                    if (LoadButton.CheckClick(controls.mouseState))
                    {
                        Data = DataManager.LoadData(currentSaveFile);
                    }

                    //if click start button
                    if (Crosshairs.Intersects(StartButton))
                    {
                        drawButtonFrame = true;
                        FrameRect = StartButton;
                        if (controls.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            soundManager.soundBank.PlayCue("EnemyGunshot");
                            
                            isTesterMode = false;
                            controls.Testermode = false; //load into the game proper
                            currentPage = ScreenPage.Load;
                        }
                    }
                    //click the debug area: the game in tester mode
                    if (DebugButton.Contains(controls.mousePos) && controls.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        isTesterMode = true;
                        controls.Testermode = true;
                        currentPage = ScreenPage.Load;
                    }
                    //click exit button
                    if (Crosshairs.Intersects(ExitButton))
                    {
                        drawButtonFrame = true;
                        FrameRect = ExitButton;
                        if (controls.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            soundManager.soundBank.PlayCue("EnemyGunshot");
                            // Only sets a flag on the screen manager, which is expected to handle
                            // the actual exit.
                            screen.makeMeExit = true; //leave game
                        }
                    }
                    if (Crosshairs.Intersects(ControlsButton))
                    {
                        drawButtonFrame = true;
                        FrameRect = ControlsButton;
                        if (controls.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            soundManager.soundBank.PlayCue("EnemyGunshot");
                            currentPage = ScreenPage.Controls;
                        }
                    }
                    // Example: moving from the Start button to the Exit button changes FrameRect
                    // from StartButton to ExitButton, so the reload cue plays once. Staying on one
                    // button plays nothing. Leaving all buttons sets FrameRect to Empty, which
                    // differs from the old frame and plays the cue again.
                    if (!drawButtonFrame) { FrameRect = Rectangle.Empty; }
                    if (FrameRect != oldFrame)
                    {
                        soundManager.soundBank.PlayCue("StartReload");
                    }
                    if (controls.mouseState.LeftButton == ButtonState.Released)
                    {
                        wasPressed = true;
                    }
                    break;

                case ScreenPage.Load:
                    // The exit input only marks the screen inactive; currentPage stays on Load.
                    if (controls.CheckExit())
                    {
                        initialized = false;
                    }
                    LoadButtons.CheckClick(controls.mouseState);
                    // Re-checking every frame keeps each slot's Active flag correct right after an
                    // erase or a new save.
                    foreach (LoadButton button in LoadButtons.ButtonList)
                    {
                        button.Active = dataManager.SaveExists(button.SaveFile);
                    }
                    // With a slot selected, Start either sends an empty slot to the Difficulty
                    // page or loads the existing save, sets LevelSelect to 1 and copies the saved
                    // difficulty into controls. The else-if means Erase is only considered in
                    // frames where Start was not clicked.
                    if (LoadButton.CheckClick(controls.mouseState) && LoadButtons.SelectedButton != null)
                    {
                        currentSaveFile = LoadButtons.SelectedButton.SaveFile;
                        if (!dataManager.CheckSaveExists(currentSaveFile))
                        {
                            currentPage = ScreenPage.Difficulty;
                        }
                        else
                        {
                            LevelSelect = 1;
                            Data = DataManager.LoadData(currentSaveFile);
                            controls.Difficulty = Data.Difficulty;
                        }
                    }
                    else if (DeleteButton.CheckClick(controls.mouseState) && LoadButtons.SelectedButton != null)
                    {
                        currentSaveFile = LoadButtons.SelectedButton.SaveFile;
                        dataManager.Erase(currentSaveFile);
                    }
                    break;

                case ScreenPage.Difficulty:
                    // Comparing highlighted with wasHighlighted plays each difficulty's cue only
                    // on the frame it becomes highlighted; if both change at once, Man Mode's cue
                    // wins.
                    if (ManMode.highlighted && !ManMode.wasHighlighted)
                    {
                        soundManager.soundBank.PlayCue("ManMode");
                    }
                    else if (BoyMode.highlighted && !BoyMode.wasHighlighted)
                    {
                        soundManager.soundBank.PlayCue("BoyMode");
                    }
                    // Man Mode creates the save with 1 and Boy Mode with 0; both then reload it,
                    // so controls.Difficulty comes from the saved data. LevelSelect 21 makes Draw
                    // close the screen.
                    if (ManMode.CheckClick(controls.mouseState))
                    {
                        dataManager.InitializeSaveData(currentSaveFile, 1);
                        Data = DataManager.LoadData(currentSaveFile);
                        LevelSelect = 21;
                        controls.Difficulty = Data.Difficulty;
                      }
                    if (BoyMode.CheckClick(controls.mouseState))
                    {
                        dataManager.InitializeSaveData(currentSaveFile, 0);
                        Data = DataManager.LoadData(currentSaveFile);
                        LevelSelect = 21;
                        controls.Difficulty = Data.Difficulty;
                    }
                    break;

                case ScreenPage.Controls:
                    ControlButtons.CheckClick(controls.mouseState); //mode select
                    // Reads the keyboard directly so ClickUpdate sees this frame's keys for
                    // rebinding.
                    controls.keyboardState = Keyboard.GetState();
                    // The else-if chain updates at most one key set per frame, in the order Main,
                    // Map, Dialogues, Trickshot, whereas Draw tests each tab independently.
                    if (MainControls.Selected)
                    {
                        keyDatabase.ClickUpdate(KeyDatabase.ControlMode.Regular, controls.mouseState, controls.keyboardState);
                    }
                    else if (MapControls.Selected)
                    {
                        keyDatabase.ClickUpdate(KeyDatabase.ControlMode.Map, controls.mouseState, controls.keyboardState);
                    }
                    else if (DialogueControls.Selected)
                    {
                        keyDatabase.ClickUpdate(KeyDatabase.ControlMode.Dialogues, controls.mouseState, controls.keyboardState);
                    }
                    else if (TrickshotControls.Selected)
                    {
                        keyDatabase.ClickUpdate(KeyDatabase.ControlMode.Trickshot, controls.mouseState, controls.keyboardState);
                    }
                    // Bindings are written to the settings file only here, so changes from editing
                    // or Reset last beyond this session only after Back is clicked.
                    if (BackButton.CheckClick(controls.mouseState))
                    {
                        keyDatabase.SaveKeyDatabase(settingsData, dataManager, SettingsFilename);
                        currentPage = ScreenPage.Start;
                    }
                    if (ResetButton.CheckClick(controls.mouseState))
                    {
                        keyDatabase.Reset();
                    }
                    break;
            }
        }

        /// <summary>
        /// The layer depths used below (frame .1, buttons .2, background 1, crosshair 0) set the
        /// drawing order only when the caller's SpriteBatch sorts by depth.
        /// </summary>
        public int Draw(SpriteBatch spriteBatch, Rectangle viewportRect)
        {
            switch (currentPage)// depends on the page
            {
                case ScreenPage.Start:
                    if (drawButtonFrame) { spriteBatch.Draw(BTNframe, FrameRect, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, .1f); }
                    spriteBatch.Draw(StartScreenBG,viewportRect, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 1f);
                    spriteBatch.Draw(StartBtn, StartButton, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, .2f);
                    spriteBatch.Draw(ExitBtn, ExitButton, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, .2f);
                    spriteBatch.Draw(ControlsBtn, ControlsButton, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, .2f);
                    break;

                case ScreenPage.Load:
                    LoadButton.Draw(spriteBatch);
                    DeleteButton.Draw(spriteBatch);
                    LoadButtons.Draw(spriteBatch);
                    // Clearing initialized in the same call that returns a nonzero LevelSelect
                    // lets the caller see both the choice and the screen's end together.
                    if (LevelSelect != 0)
                    {
                        initialized = false; //exit screen
                    }
                    break;

                case ScreenPage.Difficulty:
                    ManMode.Draw(spriteBatch);
                    BoyMode.Draw(spriteBatch);
                    if (LevelSelect != 0)
                    {
                        initialized = false;
                    }
                    break;

                case ScreenPage.Controls:
                    ControlButtons.Draw(spriteBatch);
                    if (MainControls.Selected)
                    {
                        keyDatabase.Draw(KeyDatabase.ControlMode.Regular, spriteBatch);
                    }
                    if (MapControls.Selected)
                    {
                        keyDatabase.Draw(KeyDatabase.ControlMode.Map, spriteBatch);
                    }
                    if (DialogueControls.Selected)
                    {
                        keyDatabase.Draw(KeyDatabase.ControlMode.Dialogues, spriteBatch);
                    }
                    if (TrickshotControls.Selected)
                    {
                        keyDatabase.Draw(KeyDatabase.ControlMode.Trickshot, spriteBatch);
                    }
                    BackButton.Draw(spriteBatch);
                    ResetButton.Draw(spriteBatch);
                    break;
            }
            // Drawn on every page with depth 0, so it sits above everything else under depth
            // sorting.
            spriteBatch.Draw(crosshairs, new Vector2(controls.mouseState.X, controls.mouseState.Y), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0f); //mouse
            return LevelSelect; //return choice
        }
        /// <summary>
        /// Reads the default value of the current user's http open command and returns the text
        /// between its first pair of quotes. For example, a value of "C:\b\browser.exe" -- "%1"
        /// gives C:\b\browser.exe. Any failure, such as a missing key, a null value or no quote in
        /// the value, is caught and returns an empty string.
        /// </summary>
        private static string GetDefaultBrowserPath()
        {
            string urlAssociation = @"Software\Classes\http\shell\open\command";

            try
            {
                //the default value holds the quoted path of the exe
                RegistryKey commandKey = Registry.CurrentUser.OpenSubKey(urlAssociation, false);
                return ((string)commandKey.GetValue(null, null)).Split('"')[1];
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
