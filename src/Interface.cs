/*
 * Draws the in-game heads-up display each frame and runs the timed screen effects behind it:
 * interface fade, a full-screen colour overlay, letterbox bars, tip boxes, key tutorials,
 * level-name text and a buff timer. Other game code starts an effect by calling a setter such as
 * FadeInterface, FadeOut, AddBlackBars, SetTipText or SetKeyTutorial, which records a target, an
 * end time and a per-frame step. Draw then advances each effect by one step per call and snaps it
 * to its target once the end time has passed. Draw also polls the mouse, updates an open shop, and
 * reads the Player, Controls and current weapon to draw hearts, energy, badges, money, keys,
 * counters and the weapon icon. Stop clears every effect and display flag between scenes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Holds references to the player, controls and sprite holder passed in at construction, so the
    /// values it draws are read live from those objects every Draw.
    /// </summary>
    class Interface
    {
        #region Class Specific Elements
        #region Sprites and Classes

        /// <summary>
        /// Screen area used to right-align money and keys, to give the black bars their width and
        /// the bottom bar its Y, and to size the full-screen fade-out overlay.
        /// </summary>
        public Rectangle ViewportRect;
        SpriteHolder Sprites;
        Player Johnny;
        List<Weapons> Inventory;
        /// <summary>
        /// Refreshed from controls.currentWeapon at the start of the player GUI section of each
        /// Draw; the weapon icon switch, DrawWeapon and the crosshair choice all read it.
        /// </summary>
        Weapons currentWeapon;
        Controls controls;
        #endregion

        #region Positions
        Vector2 HealthBarLocation;
        Vector2 EnergyBarLocation;
        Vector2 RevolverPos;
        /// <summary>
        /// Overwritten from Mouse.GetState every Draw, then shifted by half the crosshair size just
        /// before drawing, so by the end of Draw it holds the crosshair's top-left corner rather
        /// than the cursor point.
        /// </summary>
        Vector2 mousePos;
        Vector2 reloadPos;
        Vector2 BadgeIconPos;
        #endregion

        #region Textures
        Texture2D HealthBar;
        Texture2D HealthBorder;
        Texture2D AlertLife;
        Texture2D AlertLifeBorder;
        Texture2D EnergyBar;
        Texture2D RevolverBarrel;
        Texture2D AmmoSprite;
        Texture2D Crosshairs;
        Texture2D HolsterCrossHairs;
        Texture2D Reloading;
        Texture2D Fist;
        Texture2D George;
        Texture2D GeorgeTalk;
        Texture2D BadgeIcon;
        Texture2D ShotgunBarrel;
        Texture2D ShotgunShell1;
        Texture2D ShotgunShell2;
        Texture2D Lasso;
        Texture2D pixel;
        Texture2D InventoryRing;
        Texture2D TimerBar1;
        Texture2D TimerBar2;
        Texture2D TimerBar3;
        Texture2D TimerBar4;

        Texture2D KeySpacebar;
        Texture2D KeyShift;
        Texture2D KeyKey;
        Texture2D KeyDirections;
        Texture2D MouseLeft;
        Texture2D MouseRight;
        Texture2D CurrentKeyImage;

        Vector2 KeyDrawPos;
        /// <summary>
        /// Game time in seconds until which the key tutorial box is drawn; SetTipText sets it to
        /// the current time, and RemoveText and Stop set it to 0, either of which ends the
        /// tutorial.
        /// </summary>
        public double keyDuration;
        #endregion

        #region Movement
        /// <summary>
        /// Bindings shown by the key tutorial; entry i is labelled at KeyNamePos[i], so
        /// SetKeyTutorial clears and fills both lists together.
        /// </summary>
        List<KeyBinding> TheKeys = new List<KeyBinding>();
        /// <summary>
        /// End time of George's speech bubble; TalkStart marks that the bubble has been timed, and
        /// it is cleared only while the revolver icon is drawn, so the bubble replays after the
        /// revolver has been shown again.
        /// </summary>
        double Talktimer;
        bool TalkStart;

        #endregion

        #region Input
        MouseState mouseState;
        #endregion

        #region Shop Interface

        public ShopInterface CurrentShop;
        public ItemDatabase ShopItems;
        #endregion

        #region Fade In/Black Bars
        /// <summary>
        /// Interface fade: alpha is the current opacity copied into InterfaceColor, originalAlpha
        /// the value when the fade began, cumulativeFading the running sum of fadingPerFrame steps,
        /// and fadingInterval the game time at which alpha snaps to targetAlpha.
        /// </summary>
        bool fading;
        double fadingInterval;
        double fadingPerFrame;
        double cumulativeFading;
        byte alpha;
        byte originalAlpha;
        public Color InterfaceColor;
        byte targetAlpha;

        /// <summary>
        /// Same scheme for the full-screen overlay; fadeoutColor starts as the default all-zero
        /// Color, so its alpha is 0 and nothing covers the screen until FadeOut is called.
        /// </summary>
        bool outfading;
        double outfadingInterval;
        double outfadingPerFrame;
        double cumulativeoutFading;
        byte fadeoutalpha;
        byte fadeoutoriginalAlpha;
        public Color fadeoutColor;
        byte fadeouttargetAlpha;

        /// <summary>
        /// Letterbox state: BarRectangle spans the viewport width and its Height is the thickness
        /// of each bar, and the one rectangle is drawn first at the top and then at the bottom.
        /// </summary>
        bool barring;
        double barInterval;
        double barPerFrame;
        double cumulativeBar;
        double originalBar;
        Rectangle BarRectangle;
        double DesiredBarSize;
        #endregion

        #region Level Name
        DisplayText LevelName;
        Vector2 LevelNamePos;
        #endregion

        #region Timer
        /// <summary>
        /// Drawn every Draw before the bars; created at the viewport centre in the constructor.
        /// </summary>
        public Timer theTimer;
        /// <summary>
        /// FPScounter counts FPSCount calls since the last publish, FPS holds the last published
        /// count, and minuteTimer is the game time of the next publish, one second after the
        /// previous one.
        /// </summary>
        double FPScounter;
        double FPS;
        double minuteTimer;
        #endregion

        #region Tip Boxes
        /// <summary>
        /// TipPos is set to TipPos1 or TipPos2 by SetTipText; TipAlpha is the box and text alpha
        /// and is counted down once tipDuration has passed.
        /// </summary>
        string TipText;
        byte TipAlpha;
        double tipDuration;
        bool Tipping;
        Vector2 TipPos = new Vector2(120, 470);
        Vector2 TipPos1 = new Vector2(120, 470);
        Vector2 TipPos2 = new Vector2(300, 350);
        #endregion

        #region Skull/Alert Life
        public bool ShowAlertLife;
        /// <summary>
        /// Translucent white (alpha 100) for surplus energy ticks; it does not follow the interface
        /// fade.
        /// </summary>
        Color SurplusBarColor;
        #endregion

        #region Johnny GUI Items
        MySprite Key;
        #endregion

        #region Boss Bar
        /// <summary>
        /// Draw reads theBoss.HP and theBoss.MaxHP while ShowBossBar is true, so theBoss has to be
        /// assigned before the flag is set; LockBossBar switches the fill from red to translucent
        /// grey.
        /// </summary>
        public bool ShowBossBar;
        public bool LockBossBar;
        public Enemies theBoss;
        #endregion

        #region Enemy Spawner References
        public bool ShowEnemySpawner;
        /// <summary>
        /// ManualSpawnCount is shown in place of the spawner count when no spawner is set or the
        /// spawner has no enemies left.
        /// </summary>
        EnemySpawner theSpawner;
        public int ManualSpawnCount;
        #endregion

        #region Enemy and Civilian Counters
        public bool ShowCivCount;
        /// <summary>
        /// Shared by ShowCivs and ShowEnemies, so whichever was called last supplies both the
        /// civilian and enemy counts.
        /// </summary>
        EnemyCount Counter;
        public bool ShowEnemyCount;
        #endregion

        #region Gun Stuff
        /// <summary>
        /// Anchor of the bottom-right weapon area; the barrel, ammo offsets, inventory ring, buff
        /// timer and hover rectangle are all placed relative to this point.
        /// </summary>
        int GunBarrelX = 630;
        int GunBarrelY = 460;
        #endregion

        #region Inventory Menu Details
        /// <summary>
        /// Fade of the weapon area while the player or cursor is over it. inventoryAlpha starts at
        /// the byte default 0, so unless Stop has set it to 255, the first Draw with no hover and
        /// no interface fade starts a fade up to 255.
        /// </summary>
        bool inventoryFading;
        byte inventoryAlpha;
        double inventoryFadingInterval;
        double inventoryFadingPerFrame;
        bool useInventoryAlpha;
        Color InventoryColor;
        byte inventoryOrigAlpha;
        byte targetInventoryAlpha;
        #endregion

        //Special Checks
        public bool isBankLevel;
        #endregion





        /// <summary>
        /// The ref parameters only pass references; the constructor keeps the player, weapon list,
        /// controls and sprite holder and reads them later, and builds its own ItemDatabase and
        /// Timer from them. Asset names are relative to the ContentManager's root directory.
        /// </summary>
        public Interface(ref SpriteHolder sprites, ContentManager theContent, ref Player thePlayer, ref List<Weapons> WeaponsList, ref Controls thecontrols,Rectangle VPRect)
        {
            ShowBossBar = false;
            

            Key = new MySprite(sprites.Key);
            ShopItems = new ItemDatabase(ref sprites, ref thePlayer, ref thecontrols);
            ViewportRect = VPRect;
            // Bars start at zero height, so nothing is letterboxed until AddBlackBars is called.
            BarRectangle = new Rectangle(0, 0, VPRect.Width, 0);
            Sprites = sprites;
            alpha = 255;
            // The interface starts fully opaque; FadeInterface changes alpha and InterfaceColor.A
            // from here.
            InterfaceColor = new Color(255, 255, 255, (int)alpha);
            SurplusBarColor = new Color(255, 255, 255, 100);
            // Level names are placed one fifth across and one third down the viewport.
            LevelNamePos = new Vector2(VPRect.Width/5, VPRect.Height/3);
            theTimer = new Timer(new Vector2(VPRect.Width / 2, VPRect.Height / 2), ref Sprites);
            Johnny = thePlayer;
            Inventory = WeaponsList;
            controls = thecontrols;
            
            //Load our Content
            #region Loaders
            pixel = theContent.Load<Texture2D>("Tiles\\pixel");
            HealthBar = theContent.Load<Texture2D>("Sprite\\LifeHeart");
            HealthBorder = theContent.Load<Texture2D>("Sprite\\LifeHeartBorder");
            AlertLife = theContent.Load<Texture2D>("Sprite\\AlertLife");
            AlertLifeBorder = theContent.Load<Texture2D>("Sprite\\AlertLifeBorder");
            EnergyBar = theContent.Load<Texture2D>("Sprite\\EnergyBar");
            RevolverBarrel = theContent.Load<Texture2D>("Sprite\\GunBarrel");
            AmmoSprite = theContent.Load<Texture2D>("Sprite\\Ammo");
            Crosshairs = theContent.Load<Texture2D>("Sprite\\CrossHairs");
            HolsterCrossHairs = theContent.Load<Texture2D>("Sprite\\HolsterCrosshairs");
            Reloading = theContent.Load<Texture2D>("Sprite\\Reloading");
            Fist = theContent.Load<Texture2D>("Sprite\\Fist");
            George = theContent.Load<Texture2D>("Sprite\\George");
            GeorgeTalk = theContent.Load<Texture2D>("Sprite\\GeorgeSpeak");
            BadgeIcon = theContent.Load<Texture2D>("Sprite\\BadgeIcon");
            ShotgunBarrel = theContent.Load<Texture2D>("Sprite\\ShotgunBarrel");
            ShotgunShell1 = theContent.Load<Texture2D>("Sprite\\ShotgunShell1");
            ShotgunShell2 = theContent.Load<Texture2D>("Sprite\\ShotgunShell2");
            Lasso = theContent.Load<Texture2D>("Sprite\\LassoIcon");
            InventoryRing = theContent.Load<Texture2D>("Sprite\\inventoryring");
            TimerBar1 = theContent.Load<Texture2D>("Sprite\\TimerBar1");
            TimerBar2 = theContent.Load<Texture2D>("Sprite\\TimerBar2");
            TimerBar3 = theContent.Load<Texture2D>("Sprite\\TimerBar3");
            TimerBar4 = theContent.Load<Texture2D>("Sprite\\TimerBar4");
            KeySpacebar = theContent.Load<Texture2D>("Sprite\\Interface\\KeyboardKeySpacebar");
            KeyKey = theContent.Load<Texture2D>("Sprite\\Interface\\KeyboardKey");
            KeyShift = theContent.Load<Texture2D>("Sprite\\Interface\\KeyboardKeyShift");
            KeyDirections = theContent.Load<Texture2D>("Sprite\\Interface\\KeyboardKeyDirections");
            MouseLeft = theContent.Load<Texture2D>("Sprite\\Interface\\MouseButtonLeft");
            MouseRight = theContent.Load<Texture2D>("Sprite\\Interface\\MouseButtonRight");
            #endregion

            #region Vector Initialisation
            // HealthBarLocation, EnergyBarLocation and BadgeIconPos are reassigned at the start of
            // their sections in every Draw, so these starting values only hold until the first
            // Draw.
            HealthBarLocation = new Vector2(-50, 10);
            EnergyBarLocation = new Vector2(0, 100);
            BadgeIconPos = new Vector2(0, 75);
            // Reads the mouse once so mousePos is valid before the first Draw polls it.
            mouseState = Mouse.GetState();
            mousePos = new Vector2(mouseState.X, mouseState.Y);
            RevolverPos = new Vector2(GunBarrelX, GunBarrelY);
            reloadPos = new Vector2(625, 510);
            #endregion
        }

        /// <summary>
        /// Replaces any previous level name with a new one that starts fully transparent
        /// NavajoWhite and is asked to fade to alpha 240.
        /// </summary>
        public void AddText(string text, double duration, double gameTime)
        {
            LevelName = new DisplayText(text, ref Sprites.spriteFontLevelName, ref Sprites, LevelNamePos, new Color(Color.NavajoWhite.R, Color.NavajoWhite.G, Color.NavajoWhite.B, (byte)0), true, 0.0089f);
            LevelName.FadeText((byte)240, 2, gameTime);
            LevelName.AddColorBack(1, 2, Color.Black);
            // A nonzero duration attaches a timer of duration + 2 seconds, the extra 2 matching
            // the value passed to FadeText. A duration of 0 attaches no timer, so the text stays
            // until RemoveText or Stop changes it.
            if (duration != 0)
            {
                LevelName.AddTimer(duration + 2, gameTime);
            }
        }

        /// <summary>
        /// Ends three overlays at once: the level name gets a zero timer, the tip box is hidden,
        /// and the key tutorial's end time is set to 0.
        /// </summary>
        public void RemoveText(double gameTime)
        {
            if (LevelName != null)
            {
                LevelName.AddTimer(0, gameTime);
            }

            Tipping = false;
            keyDuration = 0;
        }

        //Text being displayed by key strokes
        public void SetTipText(string tipText, double gameTime, double duration, byte Alpha, bool Top)
        {
            // Top selects the higher position TipPos2 (300,350); otherwise the lower TipPos1
            // (120,470) is used. tipDuration is when the countdown fade begins. Setting
            // keyDuration to now ends any key tutorial, because Draw needs keyDuration >= gameTime
            // and also no active tip.
            TipPos = TipPos1;
            if (Top)
            {
                TipPos = TipPos2;
            }
            Tipping = true;
            TipText = tipText;
            TipAlpha = Alpha;
            tipDuration = gameTime + duration;
            keyDuration = gameTime;
        }

        public void SetKeyTutorial(KeyBinding Key, double gameTime, string tipText, double duration, byte Alpha)
        {
            // Clears Tipping because Draw only shows the tutorial while no tip is active, and
            // resets TipAlpha to 255 because the tutorial box is drawn with TipAlpha.
            Tipping = false;
            TipAlpha = 255;
            TipText = tipText;
            KeyNamePos.Clear();
            TheKeys.Clear();
            // Bindings are compared by reference with the key database. Passing the Up binding
            // selects the four-direction graphic and labels all four movement bindings.
            if (Key == controls.keyDatabase.Up)
            {
                CurrentKeyImage = KeyDirections;
                TheKeys.Add(controls.keyDatabase.Up);
                TheKeys.Add(controls.keyDatabase.Down);
                TheKeys.Add(controls.keyDatabase.Left);
                TheKeys.Add(controls.keyDatabase.Right);

                // Each label is centred horizontally on KeyOriginPos.X, or 54 px to its left or
                // right; the up label is 32 px below the origin and the rest are 85 px below. All
                // four are centred vertically using the height of the passed key's own text.
                KeyNamePos.Add(new Vector2(KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString(controls.keyDatabase.Up.Key.ToString()).X / 2, KeyOriginPos.Y + 32 - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).Y / 2));
                KeyNamePos.Add(new Vector2(KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString(controls.keyDatabase.Down.Key.ToString()).X / 2, KeyOriginPos.Y + 85 - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).Y / 2));
                KeyNamePos.Add(new Vector2(KeyOriginPos.X - 54 - (float)Sprites.spriteFont.MeasureString(controls.keyDatabase.Left.Key.ToString()).X / 2, KeyOriginPos.Y + 85 - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).Y / 2));
                KeyNamePos.Add(new Vector2(KeyOriginPos.X + 54 - (float)Sprites.spriteFont.MeasureString(controls.keyDatabase.Right.Key.ToString()).X / 2, KeyOriginPos.Y + 85 - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).Y / 2));
            }
            else
            {
                TheKeys.Add(Key);
                // LeftShift and Space get their wide key images; the label is centred horizontally
                // on the origin and vertically at half the image height.
                if (Key.Key == Keys.LeftShift)
                {
                    CurrentKeyImage = KeyShift;
                    KeyNamePos.Add(new Vector2(KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).X / 2, KeyOriginPos.Y + CurrentKeyImage.Height / 2 - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).Y / 2));

                }
                else if (Key.Key == Keys.Space)
                {
                    CurrentKeyImage = KeySpacebar;
                    KeyNamePos.Add(new Vector2(KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).X / 2, KeyOriginPos.Y + CurrentKeyImage.Height / 2 - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).Y / 2));

                }
                else if (Key.Key == Keys.None)
                {
                    // Mouse buttons are bound with Keys.None. LeftClick selects the left-button
                    // image and any other Keys.None binding the right-button image. Draw skips
                    // names for Keys.None, so only the image is shown for mouse bindings.
                    if (Key == controls.keyDatabase.LeftClick)
                    {
                        CurrentKeyImage = MouseLeft;
                        KeyNamePos.Add(new Vector2(KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString("Left Click").X / 2, KeyOriginPos.Y + CurrentKeyImage.Height / 2 - (float)Sprites.spriteFont.MeasureString("Left Click").Y / 2));

                    }
                    else
                    {
                        CurrentKeyImage = MouseRight;
                        KeyNamePos.Add(new Vector2(KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString("Right Click").X / 2, KeyOriginPos.Y + CurrentKeyImage.Height / 2 - (float)Sprites.spriteFont.MeasureString("Right Click").Y / 2));

                    }
                }
                else
                {
                    CurrentKeyImage = KeyKey;
                    KeyNamePos.Add(new Vector2(KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).X / 2, KeyOriginPos.Y + CurrentKeyImage.Height / 2 - (float)Sprites.spriteFont.MeasureString(Key.Key.ToString()).Y / 2));

                }
            }


            // Centres the image horizontally on KeyOriginPos (650,200); a 100 px wide image, for
            // example, is drawn from x 600.
            KeyDrawPos = new Vector2(KeyOriginPos.X - CurrentKeyImage.Width / 2, KeyOriginPos.Y);

            keyDuration = gameTime + duration;
        }

        //Methods for displaying certain UI elements
        public void FadeInterface(byte targetAlpha, double duration, double gameTime)
        {
            // Records the target and the end time and restarts the accumulator; Draw applies the
            // step each frame until fadingInterval passes, then sets alpha to the target.
            this.targetAlpha = targetAlpha;
            cumulativeFading = 0;
            fading = true;
            fadingInterval = duration + gameTime;
            // The step assumes 60 Draw calls per second: fading from 255 to 50 over 1 s gives
            // (-205 / 1) / 60 ≈ -3.42 per frame, which adds up to -205 after 60 frames.
            fadingPerFrame = ((targetAlpha - alpha) / duration) / 60;

            // With a zero duration the division above gives an infinity or NaN, so the step is
            // replaced by the whole difference and the end time is now. The next Draw reaches the
            // target either through that step or through the snap.
            if (duration == 0)
            {
                fadingPerFrame = targetAlpha - alpha;
            }
            // Draw computes alpha as originalAlpha plus the accumulated steps, so this base must
            // be saved before any step is applied.
            originalAlpha = alpha;
        }

        public void FadeOut(byte targetAlpha, double duration, double gameTime, Color color)
        {
            // The colour's own alpha is replaced by the fade. With zero duration the overlay alpha
            // is set immediately and no timed fade is started.
            fadeoutColor = color;
            fadeouttargetAlpha = targetAlpha;
            if (duration == 0)
            {
                fadeoutalpha = targetAlpha;
                fadeoutColor.A = targetAlpha;
            }
            else
            {
                cumulativeoutFading = 0;
                outfading = true;
                outfadingInterval = duration + gameTime;
                // Same 60-per-second step as FadeInterface: 0 to 255 over 2 s gives 255 / 2 / 60 =
                // 2.125 per frame.
                outfadingPerFrame = ((fadeouttargetAlpha - fadeoutalpha) / duration) / 60;
                fadeoutoriginalAlpha = fadeoutalpha;
            }
        }

        public void FadeInventory(byte TargetAlpha, double gameTime)
        {
            // Starts only when no interface fade is running or the interface is fully opaque. It
            // resets cumulativeFading, the same accumulator the interface fade uses.
            if (!fading || alpha == 255)
            {
                cumulativeFading = 0;
                inventoryFading = true;
                inventoryFadingInterval = gameTime + 0.5;
                // The duration is fixed at 0.5 s: fading 255 to 150 gives (-105 / 0.5) / 60 = -3.5
                // per frame, about 30 frames.
                inventoryFadingPerFrame = ((TargetAlpha - inventoryAlpha) / 0.5) / 60;
                inventoryOrigAlpha = inventoryAlpha;
                targetInventoryAlpha = TargetAlpha;
            }
        }

        /// <summary>
        /// targetHeight is the thickness of each bar. Going from 0 to 60 over 1 s gives 60 / 1 / 60
        /// = 1 px per frame; a zero duration applies the whole difference in one step.
        /// </summary>
        public void AddBlackBars(int targetHeight, double duration, double gameTime)
        {
            cumulativeBar = 0;
            barring = true;
            barInterval = gameTime + duration;
            barPerFrame = ((targetHeight - BarRectangle.Height) / duration) / 60;
            originalBar = BarRectangle.Height;
            DesiredBarSize = targetHeight;
            if (duration == 0)
            {
                barPerFrame = targetHeight - BarRectangle.Height;
            }
        }

        //Main draw call for the interface
        public void Draw(SpriteBatch spriteBatch, MyGameTime GameTime, ref DialogueQueue dialogues)
        {
            #region Local Variables

            // Draw also acts as the per-frame update: it advances fades, polls the mouse and
            // updates the shop, so the step sizes above hold only with one call per frame. All
            // timing uses GameTime.totalSeconds.
            double gameTime = GameTime.totalSeconds;

            #endregion

            #region UI Elements

            #region Timer/Level Name
            // Stop sets LevelName to null, which hides the level name until AddText creates a new
            // one.
            if (LevelName != null)
            {
                LevelName.Draw(gameTime, spriteBatch);
            }

            
           
            #endregion

            #region Normal Text


            //Get the key duration of the tipbox working
            if (keyDuration >= gameTime && !Tipping)
            {
                // Drawn while keyDuration lies ahead and no tip is active. The layer depths
                // (0.0068 to 0.0071) put the text over the box only if the caller's
                // SpriteBatch.Begin sorts by depth.
                spriteBatch.Draw(CurrentKeyImage, KeyDrawPos, null, new Color(255, 255, 255, 255), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.007f);
                // KeyNamePos[i] belongs to TheKeys[i]; bindings with Keys.None get no text.
                for (int i = 0; i < TheKeys.Count(); i++)
                {
                    if (TheKeys[i].Key != Keys.None)
                    {

                        spriteBatch.DrawString(Sprites.spriteFont, TheKeys[i].Key.ToString(), KeyNamePos[i], Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0069f);
                    }


                }
                // The box is 250 px wide and centred on KeyOriginPos.X, starts 50 px above the
                // origin and is the image height plus 130 px tall. The tip text is centred 70 px
                // above the box's bottom edge.
                Rectangle TipRec = new Rectangle((int)KeyOriginPos.X - 125, (int)KeyOriginPos.Y - 50, 250, CurrentKeyImage.Height + 130);
                spriteBatch.Draw(Sprites.Talkbox, TipRec, null, new Color(255, 255, 255, (int)TipAlpha), 0.0f, Vector2.Zero, SpriteEffects.None, 0.0071f);
                Vector2 TipPos = new Vector2(((int)KeyOriginPos.X - (float)Sprites.spriteFont.MeasureString(TipText).X / 2), TipRec.Y + TipRec.Height - 70);
                spriteBatch.DrawString(Sprites.spriteFont, TipText, TipPos, Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0.0068f);


            }


            // While a dialogue runs and the tip is at the lower position, the tip is neither drawn
            // nor aged, so its fade waits for the dialogue. The upper position keeps drawing.
            if (Tipping)
            {
                #region Drawing/Print Code for Tips
                if (dialogues.isRunning() && TipPos == TipPos1) {}
                else
                {
                // After tipDuration the alpha drops 5 per frame, so 51 frames from 255. The
                // comparison is done in int, so the byte does not wrap, and reaching 0 ends the
                // tip.
                if (tipDuration <= gameTime)
                {
                    if (TipAlpha - 5 > 0)
                    {
                        TipAlpha -= 5;
                    }
                    else
                    {
                        TipAlpha = 0;
                        Tipping = false;
                    }
                }
                // The text is centred on the Tipbox texture's own size at TipPos; the box is then
                // stretched to the text width plus 20 px on each side, so box and text share a
                // centre.
                Vector2 TipPosText = new Vector2(TipPos.X + Sprites.Tipbox.Width / 2 - Sprites.spriteFont.MeasureString(TipText).X / 2, TipPos.Y + Sprites.Tipbox.Height / 2 - Sprites.spriteFont.MeasureString(TipText).Y / 2);
                Vector2 TipDimension = Sprites.spriteFont.MeasureString(TipText);
                Rectangle TipRec = new Rectangle((int)TipPosText.X - 20, (int)TipPos.Y, (int)TipDimension.X + 40, Sprites.Tipbox.Height);
                spriteBatch.Draw(Sprites.Tipbox, TipRec, null, new Color(255, 255, 255, (int)TipAlpha), 0.0f, Vector2.Zero,  SpriteEffects.None, 0.007f);
                spriteBatch.DrawString(Sprites.spriteFont, TipText, TipPosText, new Color(0, 0, 0, (int)TipAlpha));
                }
                #endregion
            }
            #endregion

            #region Black Bars/Fading/Outfading
            theTimer.Draw(spriteBatch, gameTime);

            //Draw Black Bars
            if (barring)
            {
                // Past barInterval the height snaps to DesiredBarSize; before it, the rounded step
                // sum is added to the starting height. barring stays set afterwards, so the bars
                // keep drawing at their final height until Stop.
                if (barInterval <= gameTime)
                {
                    BarRectangle.Height = (int)DesiredBarSize;
                }
                else if (barInterval >= gameTime)
                {
                    cumulativeBar += barPerFrame;
                    BarRectangle.Height = (int)(Math.Round(cumulativeBar)+originalBar);
                }
                else
                {
                    if (BarRectangle.Height <= 0)
                    {
                        barring = false;
                    }
                }
                // One rectangle serves both bars: Y is 0 for the top draw and is then moved so the
                // bottom bar ends at the viewport's bottom edge.
                BarRectangle.Y = 0;
                spriteBatch.Draw(pixel, BarRectangle, null, Color.Black, 0.0f, Vector2.Zero, SpriteEffects.None, 0.009f);
                BarRectangle.Y = ViewportRect.Height - BarRectangle.Height;
                spriteBatch.Draw(pixel, BarRectangle, null, Color.Black, 0.0f, Vector2.Zero, SpriteEffects.None, 0.009f);
                
            }

            //Draw Interface
            if (fading)
            {
                // Any running interface fade cancels the inventory fade, since both use
                // cumulativeFading.
                inventoryFading = false;
                if (fadingInterval >= gameTime)
                {
                    
                    cumulativeFading += fadingPerFrame;

                    // The clamp tests the current alpha plus one step; otherwise alpha is the base
                    // plus the truncated sum. With base 255 and a sum of -3.42, (int)-3.42 is -3,
                    // giving 252.
                    if (fadingPerFrame + alpha > 255)
                    {
                        alpha = 255;
                    }
                    else if (fadingPerFrame + alpha < 0)
                    {
                        alpha = 0;
                    }
                    else
                    {
                        alpha = (byte)((int)cumulativeFading + originalAlpha);
                    }
                    InterfaceColor.A = alpha;
                    
                }
                else
                {
                    // Once the end time has passed, alpha is set exactly to the target, which
                    // absorbs any rounding left over from the per-frame steps.
                    alpha = targetAlpha;
                    InterfaceColor.A = alpha;
                    fading = false;
                }
            }

            //Draw OutFading
            if (outfading)
            {
                // Same accumulate, clamp and snap sequence as the interface fade, applied to the
                // overlay colour's alpha.
                if (outfadingInterval >= gameTime)
                {
                    cumulativeoutFading += outfadingPerFrame;

                    if (outfadingPerFrame + fadeoutalpha > 255)
                    {
                        fadeoutalpha = 255;
                    }
                    else if (outfadingPerFrame + fadeoutalpha < 0)
                    {
                        fadeoutalpha = 0;
                    }
                    else
                    {
                        fadeoutalpha = (byte)((int)cumulativeoutFading + fadeoutoriginalAlpha);
                    }
                    fadeoutColor.A = fadeoutalpha;
                }
                else
                {
                    fadeoutalpha = fadeouttargetAlpha;
                    fadeoutColor.A = fadeoutalpha;
                    outfading = false;
                }
            }
            // The overlay covers the whole viewport in fadeoutColor whenever its alpha is nonzero,
            // including after a finished fade.
            if (fadeoutColor.A != 0)
            {
                spriteBatch.Draw(pixel, ViewportRect, null, fadeoutColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.009f);
            }
            #endregion

            #endregion

            #region Input Controls

            // The mouse is polled here in screen coordinates; the hover test, the shop update and
            // the crosshair all use this reading.
            mouseState = Mouse.GetState();
            mousePos.X = mouseState.X;
            mousePos.Y = mouseState.Y;

            //Get Inventory Fading Go
            Rectangle GunBarrelRec = new Rectangle(GunBarrelX, GunBarrelY, RevolverBarrel.Width, RevolverBarrel.Height);
            // The hover rectangle uses the revolver barrel's size at the anchor, whatever weapon
            // is held. Hovering at full opacity starts a fade to 150; leaving while not at 255
            // starts one back to 255. Both require that neither fade is running, so each change
            // starts once.
            if (!fading && (GunBarrelRec.Intersects(Johnny.FootCollision) || GunBarrelRec.Contains(new Point((int)mousePos.X, (int)mousePos.Y))) && !inventoryFading && inventoryAlpha == 255)
            {
                FadeInventory(150, gameTime);
                useInventoryAlpha = true;
            }
            else if (!fading && !GunBarrelRec.Intersects(Johnny.FootCollision) && !GunBarrelRec.Contains(new Point((int)mousePos.X, (int)mousePos.Y)) && !inventoryFading && inventoryAlpha != 255)
            {
                FadeInventory(255, gameTime);
                

                useInventoryAlpha = true;
            }

            //Override
            if (fading || alpha != 255)
            {
                // While the whole interface is fading or below full opacity, the weapon area
                // follows InterfaceColor and ignores inventoryAlpha.
                useInventoryAlpha = false;
            }

            //Progress the Inventory Fading
            if (inventoryFading && !GameTime.Paused)
            {
                // Progress stops while the game is paused. Otherwise it uses the same accumulate,
                // clamp and snap steps as the interface fade, and also adds to cumulativeFading.
                if (inventoryFadingInterval >= gameTime)
                {

                    cumulativeFading += inventoryFadingPerFrame;

                    if (inventoryFadingPerFrame + inventoryAlpha > 255)
                    {
                        inventoryAlpha = 255;
                    }
                    else if (inventoryFadingPerFrame + alpha < 0)
                    {
                        inventoryAlpha = 0;
                    }
                    else
                    {
                        inventoryAlpha = (byte)((int)cumulativeFading + inventoryOrigAlpha);
                    }


                }
                else
                {
                    inventoryAlpha = targetInventoryAlpha;
                    inventoryFading = false;
                }
            }
            #endregion

            #region Shop Interface
            // The shop is updated and drawn through the same spriteBatch. If the update closes the
            // shop, CloseShop restores the interface and controls.EndDialogue is raised.
            if (CurrentShop != null)
            {
                if (CurrentShop.isOpen)
                {

                    CurrentShop.Update(spriteBatch, mouseState, ref Johnny, ref controls, gameTime);

                    //Check if it has closed
                    if (!CurrentShop.isOpen)
                    {
                        CloseShop(gameTime);
                        controls.EndDialogue = true;
                    }


                }
            }
            #endregion

            #region Player GUI

            currentWeapon = controls.currentWeapon;   

            // Each heart stands for 2 HP, and X advances 55 px on each even i starting from -40.
            // With HP 3 and HPMax 6: a full heart at x 15 (i=2), a half heart plus border at 70
            // (i=4), and an empty border at 125 (i=6).
            HealthBarLocation.X = -40;
            HealthBarLocation.Y = 10;
            for (int i = 1; i <= Johnny.HPMax; i++)
            {
                if (i % 2 == 0)
                {
                    HealthBarLocation.X += 55;
                }
                // Only reached for an even i when HP is odd; the left half of the heart texture is
                // drawn under the border.
                if (i == Johnny.HP + 1 && Johnny.HP % 2 != 0)
                {
                    spriteBatch.Draw(HealthBar, HealthBarLocation, new Rectangle(0, 0, HealthBar.Width / 2, HealthBar.Height), InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
                    spriteBatch.Draw(HealthBorder, HealthBarLocation, null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
                }
                else if (Johnny.HP >= i && i % 2 == 0)
                {
                    spriteBatch.Draw(HealthBar, HealthBarLocation, null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);

                }
                else if (i % 2 == 0)
                    spriteBatch.Draw(HealthBorder, HealthBarLocation, null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
            }
            //Draw the Energy Bar
            EnergyBarLocation.X = 25;
            // One 2x18 tick is drawn per loop step while i < Energy * 10, each 4 px to the right
            // of the last, starting at x 29. A product of 2.5 gives three ticks.
            EnergyBarLocation.Y = 83;
            for (double i = 0; i < Johnny.Energy * 10; i++)
            {
                EnergyBarLocation.X += 4;
                spriteBatch.Draw(EnergyBar, new Rectangle((int)EnergyBarLocation.X, (int)EnergyBarLocation.Y, 2, 18), null, InterfaceColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.02f);

            }
            // Surplus ticks carry on from where the energy ticks ended, drawn in the translucent
            // SurplusBarColor.
            for (double i = 0; i < Johnny.SurplusEnergy * 10; i++)
            {
                EnergyBarLocation.X += 4;
                spriteBatch.Draw(EnergyBar, new Rectangle((int)EnergyBarLocation.X, (int)EnergyBarLocation.Y, 2, 18), null, SurplusBarColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.02f);
            }
            // End caps at x 24 and 152 frame the bar.
            spriteBatch.Draw(EnergyBar, new Rectangle(24, 80, 3, 24), null, InterfaceColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.02f);
            spriteBatch.Draw(EnergyBar, new Rectangle(152, 80, 3, 24), null, InterfaceColor, 0.0f, Vector2.Zero, SpriteEffects.None, 0.02f);


            //Draw the Badges
            BadgeIconPos.X = -10;
            // Slots are 35 px apart starting at x 25. The BadgeIcon texture holds the empty badge
            // in its left half and the earned badge in its right half.
            BadgeIconPos.Y = 58;
            for (int i = 0; i < Johnny.BadgesMax; i++)
            {
                BadgeIconPos.X += 35;
                if (Johnny.Badges > i)
                {
                    spriteBatch.Draw(BadgeIcon, BadgeIconPos, new Rectangle(BadgeIcon.Width / 2, 0, BadgeIcon.Width / 2, BadgeIcon.Height), InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
                }
                else
                {
                    spriteBatch.Draw(BadgeIcon, BadgeIconPos, new Rectangle(0, 0, BadgeIcon.Width / 2, BadgeIcon.Height), InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
                }
            }

            //Draw Money
            string Money;
            // On a bank level the previous money total is shown, and Draw sets the player's
            // inBankLevel flag every frame from isBankLevel.
            if (isBankLevel)
            {
                Money = "$" + Johnny.previousMoney;
                Johnny.inBankLevel = true;
            }
            else
            {
                Johnny.inBankLevel = false;
                Money = "$" + Johnny.Money;
            }
            int MoneyWidth = (int)Sprites.spriteFont.MeasureString(Money).X;
            // Right-aligned so that the text ends 20 px from the viewport's right edge.
            spriteBatch.DrawString(Sprites.spriteFont, Money, new Vector2(ViewportRect.Width - 20 - MoneyWidth, 10), InterfaceColor);

            //Draw Keys
            string KeysText = "x" + Johnny.Keys;
            // The key count is placed 20 px to the left of the money text, and the key icon
            // directly left of the count.
            int KeysWidth = (int)Sprites.spriteFont.MeasureString(KeysText).X;
            spriteBatch.DrawString(Sprites.spriteFont, KeysText, new Vector2(ViewportRect.Width - 20 - MoneyWidth - 20 - KeysWidth, 10), InterfaceColor);
            // HealthBarLocation.Y is still 10 here from the hearts loop; the alert-life section
            // below changes it to 90, so this line must run first.
            Key.Draw(new Vector2(ViewportRect.Width - 20 - MoneyWidth - 20 - KeysWidth - Key.Width, HealthBarLocation.Y), 0.02f, 0.0f, Vector2.Zero, spriteBatch, gameTime, InterfaceColor);

            //Draw Alert Life
            if (ShowAlertLife)
            {
                // One icon per AlertsMax, 55 px apart from x 15 at y 90; filled up to Alerts,
                // bordered beyond.
                HealthBarLocation.X = -40;
                HealthBarLocation.Y = 90;
                for (int i = 1; i <= Johnny.AlertsMax; i++)
                {
                    HealthBarLocation.X += 55;
                    if (Johnny.Alerts >= i)
                    {
                        spriteBatch.Draw(AlertLife, HealthBarLocation, null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
                    }
                    else
                    {
                        spriteBatch.Draw(AlertLifeBorder, HealthBarLocation, null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
                    }

                }


            }
            #endregion

            #region Boss Fight Bar
            if (ShowBossBar)
            {
                if (theBoss.HP >= 0)
                {

                    // Multiplying before the integer division keeps precision: a 400 px border
                    // with HP 30 of MaxHP 120 gives 12000 / 120 = 100 px. The fill starts just to
                    // the right of the left end cap.
                    int width = ((Sprites.BarBorder.Width) * theBoss.HP) / theBoss.MaxHP;

                    if (LockBossBar)
                    {
                        spriteBatch.Draw(Sprites.pixel, new Rectangle(37 + Sprites.BarEnd.Width, 550, width, 24), null, new Color(128, 128, 128, 150), 0, Vector2.Zero, SpriteEffects.None, 0.0300001f);
                    }
                    else
                    {
                        spriteBatch.Draw(Sprites.pixel, new Rectangle(37 + Sprites.BarEnd.Width, 550, width, 24), null, new Color(128, 0, 0, (int)InterfaceColor.A), 0, Vector2.Zero, SpriteEffects.None, 0.0300001f);
                    }
                }
                // The frame and both end caps are drawn even when HP is below 0 and no fill is
                // drawn; the left cap is flipped to mirror the right one.
                spriteBatch.Draw(Sprites.BarBorder, new Vector2(77, 547), null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
                spriteBatch.Draw(Sprites.BarEnd, new Vector2(37, 541), null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0.01f);
                spriteBatch.Draw(Sprites.BarEnd, new Vector2(533, 541), null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
            }
            #endregion

            #region GUI Elements

            // Every counter below shares the spot just under the energy bar. Spawner count, manual
            // count and civilian count exclude each other in that order; the enemy count and
            // notoriety are drawn there too when set.
            string Num;
            //Draw Enemies Remaining (Skull Icon)
            if (ShowEnemySpawner && theSpawner !=null && theSpawner.EnemiesRemaining() > 0)
            {
                Num = "x" + theSpawner.EnemiesRemaining();
                spriteBatch.Draw(Sprites.SkullIcon, new Vector2(25, EnergyBarLocation.Y + EnergyBar.Height + 5), null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);
                spriteBatch.DrawString(Sprites.spriteFont, Num, new Vector2(25 + Sprites.SkullIcon.Width + 2, EnergyBarLocation.Y + EnergyBar.Height + 7), InterfaceColor);
            }
            else if (ShowEnemySpawner && ManualSpawnCount > 0)
            {
                Num = "x" + ManualSpawnCount;
                spriteBatch.Draw(Sprites.SkullIcon, new Vector2(25, EnergyBarLocation.Y + EnergyBar.Height + 5), null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);
                spriteBatch.DrawString(Sprites.spriteFont, Num, new Vector2(25 + Sprites.SkullIcon.Width + 2, EnergyBarLocation.Y + EnergyBar.Height + 7), InterfaceColor);
            }
            else if (ShowCivCount && Counter.Civillians > 0)
            {
                Num = "x" + Counter.Civillians;
                spriteBatch.Draw(Sprites.CivIcon, new Vector2(25, EnergyBarLocation.Y + EnergyBar.Height + 5), null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);
                spriteBatch.DrawString(Sprites.spriteFont, Num, new Vector2(25 + Sprites.CivIcon.Width + 2, EnergyBarLocation.Y + EnergyBar.Height + 7), InterfaceColor);
            }

            // The enemy counter turns itself off once the count reaches 0, so ShowEnemies has to
            // be called again to show it.
            if (ShowEnemyCount)
            {
                if (Counter.Enemies == 0)
                {
                    ShowEnemyCount = false;
                }
                else
                {
                    Num = "x" + Counter.Enemies;
                    spriteBatch.Draw(Sprites.SkullIcon, new Vector2(25, EnergyBarLocation.Y + EnergyBar.Height + 5), null, InterfaceColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);
                    spriteBatch.DrawString(Sprites.spriteFont, Num, new Vector2(25 + Sprites.SkullIcon.Width + 2, EnergyBarLocation.Y + EnergyBar.Height + 7), InterfaceColor);
                }
            }

            //Notoriety
            if (Johnny.Notoriety > 0)
            {
                Num = Johnny.Notoriety + "%";
                // Notoriety is drawn with a copy of InterfaceColor's components, so it follows the
                // interface fade.
                spriteBatch.Draw(Sprites.SkullIcon, new Vector2(25, EnergyBarLocation.Y + EnergyBar.Height + 5), null, new Color((int)InterfaceColor.R, (int)InterfaceColor.G, (int)InterfaceColor.B, (int)InterfaceColor.A), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);
                spriteBatch.DrawString(Sprites.spriteFont, Num, new Vector2(25 + Sprites.SkullIcon.Width + 2, EnergyBarLocation.Y + EnergyBar.Height + 7), new Color((int)InterfaceColor.R, (int)InterfaceColor.G, (int)InterfaceColor.B, (int)InterfaceColor.A));

            }
            #endregion

            #region Draw Gun Barrel
            //Draw Ammo Count
            RevolverPos.X = GunBarrelX;
            // Resets the barrel position, because the revolver ammo drawing below moves
            // RevolverPos from shell to shell.
            RevolverPos.Y = GunBarrelY;

            //Inventory!
            if (Johnny.Inventory.SelectedItem != null)
            {
                // The selected inventory item sits in a ring overlapping the barrel's bottom-right
                // corner, 30 px in from each edge, and is centred in the ring; nothing is drawn
                // when its amount is 0.
                if (Johnny.Inventory.SelectedItem.CurrentAmount > 0)
                {
                    Vector2 InventoryRingPos = new Vector2(RevolverPos.X + RevolverBarrel.Width - 30, RevolverPos.Y + RevolverBarrel.Height - 30);
                    spriteBatch.Draw(InventoryRing, InventoryRingPos, null, Color.White, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03001f);
                    Johnny.Inventory.SelectedItem.Sprite.Draw(new Vector2(InventoryRingPos.X + InventoryRing.Width / 2 - Johnny.Inventory.SelectedItem.Sprite.Width / 2, InventoryRingPos.Y + InventoryRing.Height / 2 - Johnny.Inventory.SelectedItem.Sprite.Height / 2), 0.02f, 0.0f, Vector2.Zero, spriteBatch, gameTime);
                }
            }
            // The weapon area uses the interface colour, or its own alpha while the hover fade is
            // in effect.
            InventoryColor = InterfaceColor;
            if (useInventoryAlpha)
            {
                InventoryColor.A = inventoryAlpha;
            }

            if (!Johnny.onHorse && !Johnny.PongJohnny)
            {
                // Cases are the integer values of the weapon enum: 0 revolver, 1 fist, 2 George, 3
                // shotgun, 6 lasso. Any other value draws no icon here.
                switch ((int)currentWeapon.thisWeapon)
                {
                    case 0:
                        TalkStart = false;

                        spriteBatch.Draw(RevolverBarrel, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);

                        // Up to six shells are drawn at fixed offsets around the cylinder, each
                        // needing one more round; Ammo 4, for example, draws shells at (+47,+4),
                        // (+11,+23), (+13,+66) and (+47,+83).
                        if (currentWeapon.Ammo > 0)
                        {
                            RevolverPos.X = GunBarrelX + 47;
                            RevolverPos.Y = GunBarrelY + 4;
                            spriteBatch.Draw(AmmoSprite, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);

                            if (currentWeapon.Ammo > 1)
                            {
                                RevolverPos.X = GunBarrelX + 11;
                                RevolverPos.Y = GunBarrelY + 23;
                                spriteBatch.Draw(AmmoSprite, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);

                                if (currentWeapon.Ammo > 2)
                                {
                                    RevolverPos.X = GunBarrelX + 13;
                                    RevolverPos.Y = GunBarrelY + 66;
                                    spriteBatch.Draw(AmmoSprite, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);

                                    if (currentWeapon.Ammo > 3)
                                    {
                                        RevolverPos.X = GunBarrelX + 47;
                                        RevolverPos.Y = GunBarrelY + 83;
                                        spriteBatch.Draw(AmmoSprite, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);

                                        if (currentWeapon.Ammo > 4)
                                        {
                                            RevolverPos.X = GunBarrelX + 81;
                                            RevolverPos.Y = GunBarrelY + 66;
                                            spriteBatch.Draw(AmmoSprite, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);

                                            if (currentWeapon.Ammo > 5)
                                            {
                                                RevolverPos.X = GunBarrelX + 83;
                                                RevolverPos.Y = GunBarrelY + 23;
                                                spriteBatch.Draw(AmmoSprite, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.02f);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        break;
                    case 1:
                        spriteBatch.Draw(Fist, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);

                        break;
                    case 2:

                        // The bubble is timed on the first frame George is shown and drawn above
                        // and to the left of the icon for 2 seconds.
                        if (!TalkStart)
                        {
                            TalkStart = true;
                            Talktimer = gameTime + 2;
                        }

                        spriteBatch.Draw(George, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                        if (gameTime < Talktimer)
                        {
                            spriteBatch.Draw(GeorgeTalk, new Vector2(RevolverPos.X - GeorgeTalk.Width, RevolverPos.Y - GeorgeTalk.Height), null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                        }
                        break;

                    case 3:
                        spriteBatch.Draw(ShotgunBarrel, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);

                        // Separate overlays are drawn for one and two loaded shells; any other
                        // ammo count shows only the bare barrel.
                        if (currentWeapon.Ammo == 2)
                        {
                            spriteBatch.Draw(ShotgunShell2, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.025f);
                        }
                        else if (currentWeapon.Ammo == 1)
                        {
                            spriteBatch.Draw(ShotgunShell1, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.025f);
                        }

                        break;

                    case 6:
                        spriteBatch.Draw(Lasso, RevolverPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                        break;
                }



            }

            // Called even on horseback or in Pong mode, with the movement track and the
            // weapon-area colour.
            currentWeapon.DrawWeapon(spriteBatch, controls.movementTrack, InventoryColor);

            //Draw Reload Icon
            if (controls.startReload)
            {
                // Drawn at a fixed point just below the barrel while controls report a reload.
                spriteBatch.Draw(Reloading, reloadPos, null, InventoryColor, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.01f);
            }
            #endregion

            #region Buff Timer
            // Drawn after the weapon icon, at the same layer depth as the barrel.
            BuffTimerUpdate(gameTime, spriteBatch); 
            #endregion

            #region Draw the Cross Hairs
            // The offset centres the crosshair texture on the cursor. It does not build up across
            // frames, because mousePos is reloaded from the mouse every Draw.
            if (!currentWeapon.holster)
            {
                mousePos.X -= Crosshairs.Width / 2;
                mousePos.Y -= Crosshairs.Height / 2;
                spriteBatch.Draw(Crosshairs, mousePos, null, Color.White, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.005f);
            }
            else
            {
                mousePos.X -= HolsterCrossHairs.Width / 2;
                mousePos.Y -= HolsterCrossHairs.Height / 2;
                spriteBatch.Draw(HolsterCrossHairs, mousePos, null, Color.White, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.005f);
            }
            #endregion
        }

        /// <summary>
        /// Draws four stacked segments around the barrel while a buff is active. progressionValue
        /// is the fraction of the buff remaining, falling from 1 to 0, and the highest remaining
        /// segment fades out across its quarter.
        /// </summary>
        public void BuffTimerUpdate(double gameTime, SpriteBatch spriteBatch)
        {
            Vector2 Pos = new Vector2(GunBarrelX - 15, GunBarrelY - 13);
            if (Johnny.buffStartTime + Johnny.buffDuration >= gameTime)
            {
                // Example: start 10, duration 8, time 13 leaves 5 s, giving 0.625. That falls in
                // the 0.5 branch: alpha = (0.125 / 0.25) * 255 = 127, so TimerBar3 is half
                // transparent and bars 2 and 1 are solid.
                double progressionValue = (Johnny.buffStartTime + Johnny.buffDuration - gameTime) / Johnny.buffDuration;

                //Works backwards
                byte alpha = 255;

                if (progressionValue >= 0.75)
                {
                    alpha = (byte)(((progressionValue - 0.75) / 0.25) * 255);
                    spriteBatch.Draw(TimerBar4, Pos, null, new Color(255, 255, 255, (int)alpha), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                    spriteBatch.Draw(TimerBar3, Pos, null, new Color(255, 255, 255, 255), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                    spriteBatch.Draw(TimerBar2, Pos, null, new Color(255, 255, 255, 255), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                    spriteBatch.Draw(TimerBar1, Pos, null, new Color(255, 255, 255, 255), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                }
                else if (progressionValue >= 0.5)
                {
                    alpha = (byte)(((progressionValue - 0.5) / 0.25) * 255);
                    spriteBatch.Draw(TimerBar3, Pos, null, new Color(255, 255, 255, (int)alpha), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                    spriteBatch.Draw(TimerBar2, Pos, null, new Color(255, 255, 255, 255), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                    spriteBatch.Draw(TimerBar1, Pos, null, new Color(255, 255, 255, 255), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                }
                else if (progressionValue >= 0.25)
                {
                    alpha = (byte)(((progressionValue - 0.25) / 0.25) * 255);
                    spriteBatch.Draw(TimerBar2, Pos, null, new Color(255, 255, 255, (int)alpha), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                    spriteBatch.Draw(TimerBar1, Pos, null, new Color(255, 255, 255, 255), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                }
                else
                {
                    alpha = (byte)((progressionValue / 0.25) * 255);
                    spriteBatch.Draw(TimerBar1, Pos, null, new Color(255, 255, 255, (int)alpha), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.03f);
                }

            }

            
        }

        /// <summary>
        /// Shows the live remaining count of the given spawner.
        /// </summary>
        public void ShowSpawner(ref EnemySpawner Espawn)
        {
            ShowEnemySpawner = true;
            theSpawner = Espawn;
        }

        public void ShowSpawner(int ManualEnemySpawn)
        {
            // Clears any spawner so that the fixed manual count is shown instead.
            theSpawner = null;
            ShowEnemySpawner = true;
            ManualSpawnCount = ManualEnemySpawn;
        }

        public void ShowCivs(ref EnemyCount theCounter)
        {
            // Both counter methods store the same object; each sets only its own display flag.
            Counter = theCounter;
            ShowCivCount = true;
        }

        public void ShowEnemies(ref EnemyCount theCounter)
        {
            Counter = theCounter;
            ShowEnemyCount = true;
        }

        /// <summary>
        /// Returns every overlay and display flag to its idle state between scenes: opaque
        /// interface and inventory, no bars, tips, tutorial, level name, boss bar, counters or
        /// overlay.
        /// </summary>
        public void Stop()
        {
            ShowAlertLife = false;
            inventoryFading = false;
            inventoryAlpha = 255;
            Tipping = false;
            LevelName = null;
            barring = false;
            originalBar = 0;
            originalAlpha = 255;
            alpha = 255;
            BarRectangle.Height = 0;
            InterfaceColor.A = alpha;
            fading = false;
            ShowBossBar = false;
            ShowEnemySpawner = false;
            ShowCivCount = false;
            ShowEnemyCount = false;
            LockBossBar = false;
            isBankLevel = false;
            keyDuration = 0;
            fadeoutalpha = 0;
            fadeoutColor.A = 0;
            outfading = false;
        }

        /// <summary>
        /// Creates a new shop each time and dims the interface to alpha 50 over 1 s; Draw then
        /// updates the shop while isOpen is true.
        /// </summary>
        public void OpenShop(ShopType Type, double gameTime)
        {
            CurrentShop = new ShopInterface(Type, ShopItems, ref Sprites);
            CurrentShop.isOpen = true;

            FadeInterface(50, 1, gameTime);
        }

        public void CloseShop(double gameTime)
        {
            // Does nothing when no shop exists. Otherwise it marks the shop closed and fades the
            // interface back to full opacity over 1 s.
            if (CurrentShop != null)
            {
                CurrentShop.isOpen = false;
                FadeInterface(255, 1, gameTime);
            }

        }

        /// <summary>
        /// Counts calls and publishes the count once per second, capped at 60. The first call
        /// publishes 0, because minuteTimer starts at 0.
        /// </summary>
        public double FPSCount(double gameTime)
        {
            if (gameTime >= minuteTimer)
            {
                FPS = FPScounter;
                if (FPS > 60)
                {
                    FPS = 60;
                }
                FPScounter = 0;
                minuteTimer = gameTime + 1;
            }

            FPScounter++;
            return FPS;
        }
        #region Key Tutorial Positions
        /// <summary>
        /// Field initialisers run before the constructor body wherever they appear, so these are
        /// ready before SetKeyTutorial or Draw use them.
        /// </summary>
        Vector2 KeyOriginPos = new Vector2(650, 200);
        List<Vector2> KeyNamePos = new List<Vector2>();
        #endregion
    }



}
