/*
 * Turns raw mouse and keyboard state into player actions and mode changes for the game's screens.
 * Each frame updateStates copies the last snapshot into the previous fields and reads new ones,
 * and the edge checks (Pressed, LeftClicked, RightClicked) compare the two, so it must run exactly
 * once per frame before any check. GetInput dispatches on Mode: normal play runs movement, actions
 * and weapon input in that order, while other modes handle knockback, dialogue, held use, counter
 * drills and the trick shot. The class writes straight into the shared Player, event flags, bullet
 * list and weapons it was handed.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// reads the mouse and keyboard and turns them into Johnny's actions
    /// modes: 0 title, 1 game, 3 trick shot, 4 knocked back, 5 dialogue, 6 hold to use, 7 counter drill, 8 trick shot drill
    /// </summary>
    class Controls
    {
        #region variables
        //devices
        public MouseState mouseState;
        public KeyboardState keyboardState;
        /// <summary>
        /// Last frame's snapshots; without them a held key would count as a new press on every
        /// frame.
        /// </summary>
        MouseState previousMouseState;
        KeyboardState previousKeyboardState;
        /// <summary>
        /// Mouse position in screen pixels, taken from the current snapshot.
        /// </summary>
        public Vector2 mousePos;
        public KeyDatabase keyDatabase;

        //shared game objects
        Player Johnny;
        public EventHolder Events;
        public List<Weapons> Inventory;
        public MyGameTime myGameTime;
        public List<Bullet> FiredBullets;
        List<Enemies> Enemies;
        List<HitObjects> Objects;
        SpriteHolder Sprites;
        Lasso lasso;
        ConeDetection shotgunCone;
        public SoundManager Sounds;
        public Matrix GlobalTransform;
        /// <summary>
        /// Offset handed on to every weapon and bullet call; GetInput overwrites it each frame with
        /// the value from its caller.
        /// </summary>
        public Vector2 movementTrack;

        //modes and screens
        public int Mode;
        /// <summary>
        /// Screen or level number; StartTrickShot and ExitLevel change it as well as SetMode and
        /// SetLevel.
        /// </summary>
        public int LevelSelect;
        public int Difficulty;
        public bool Testermode;
        public bool Paused;
        /// <summary>
        /// exitlevel requests leaving; ExitLevel consumes it and raises exitedLevel in its place.
        /// </summary>
        public bool exitlevel;
        public bool exitedLevel;
        public bool restartLevel;
        /// <summary>
        /// Where ExitLevel sends the game; it falls back to the map after each exit.
        /// </summary>
        int exitTarget = (int)Screens.Map;

        //weapons
        public bool AutoReload = true;
        /// <summary>
        /// Blocks every weapon change while set; ExitLevel clears it.
        /// </summary>
        public bool BlockWeaponswap;
        /// <summary>
        /// True while a reload is in progress; it keeps Reload being called each frame and stops
        /// the left button from firing.
        /// </summary>
        public bool startReload;

        //trick shot
        public TrickshotAimer aimer;
        /// <summary>
        /// Set once the trick shot has fired its bullets.
        /// </summary>
        public bool endMode;
        /// <summary>
        /// Whether the aimer's speeds are currently negated, so TrickShotInput flips them only when
        /// the rotate key changes state.
        /// </summary>
        bool aimerReversed;
        /// <summary>
        /// Points marked during the trick shot; a bullet is fired at each when the shot ends.
        /// </summary>
        List<Vector2> trickShots = new List<Vector2>();

        //dialogue
        public bool EndDialogue;

        //debug timings
        public double PreMovementUpdateTime, MovementUpdateTime, WeaponUpdateTime, JumpCrouchTime;
        #endregion

        /// <summary>
        /// Keeps references to the shared game objects. Inventory must be non-empty and ordered so
        /// the shotgun sits at its WeaponTypes value, since both are read here; the starting weapon
        /// is Inventory[0], written onto Johnny.
        /// </summary>
        public Controls(GraphicsDeviceManager graphics, ref Player Johnny, ref EventHolder Events, ref List<Weapons> Inventory, ref MyGameTime myGameTime,
                        ref List<Bullet> FiredBullets, ref List<Enemies> Enemies, ref List<HitObjects> Objects, SpriteHolder Sprites, Lasso theLasso,
                        Matrix GlobalTransform, ref SoundManager soundManager)
        {
            this.Johnny = Johnny;
            this.Events = Events;
            this.Inventory = Inventory;
            this.myGameTime = myGameTime;
            this.FiredBullets = FiredBullets;
            this.Enemies = Enemies;
            this.Objects = Objects;
            this.Sprites = Sprites;
            this.GlobalTransform = GlobalTransform;
            lasso = theLasso;
            Sounds = soundManager;
            keyDatabase = new KeyDatabase(Sprites);
            shotgunCone = new ConeDetection(200, 45, Inventory[(int)Weapons.WeaponTypes.shotgun], Sprites.AmmoSprite, Johnny, theLasso);
            currentWeapon = Inventory[0];
        }

        #region properties
        /// <summary>
        /// No state of its own: reads and writes Johnny.currentWeapon, so a weapon set here is the
        /// one the player object uses.
        /// </summary>
        public Weapons currentWeapon
        {
            get { return Johnny.currentWeapon; }
            set { Johnny.currentWeapon = value; }
        }

        /// <summary>
        /// the inventory by weapon type, so index i is always the same weapon
        /// </summary>
        public List<Weapons> OrganizedInventory
        {
            // Builds a fresh list on every read; OrderBy is stable, so weapons of the same type
            // keep their inventory order.
            get { return Inventory.OrderBy(weapon => (int)weapon.thisWeapon).ToList(); }
        }
        #endregion

        #region devices
        /// <summary>
        /// Must run once per frame before any edge check; a second call in the same frame would
        /// make the previous and current snapshots equal and drop every press.
        /// </summary>
        public void updateStates()
        {
            previousMouseState = mouseState;
            previousKeyboardState = keyboardState;
            mouseState = Mouse.GetState();
            keyboardState = Keyboard.GetState();
            mousePos = new Vector2(mouseState.X, mouseState.Y);
        }

        public void StartScreenInput()
        {
            updateStates();
        }

        bool Pressed(Keys key)
        {
            // True only on the first frame the key is down, so holding it acts once.
            return keyboardState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key);
        }

        bool Held(KeyBinding binding)
        {
            // Level check: true on every frame the bound key is down.
            return keyboardState.IsKeyDown(binding.Key);
        }

        bool LeftClicked()
        {
            // Edge check for the button going down, like Pressed.
            return mouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released;
        }

        bool RightClicked()
        {
            return mouseState.RightButton == ButtonState.Pressed && previousMouseState.RightButton == ButtonState.Released;
        }
        #endregion

        #region title and map
        public bool CheckExit()
        {
            return Pressed(keyDatabase.ExitMap.Key);
        }

        public bool CheckSelecting()
        {
            // Either of the two enter-level bindings counts.
            return Pressed(keyDatabase.EnterLevel1.Key) || Pressed(keyDatabase.EnterLevel2.Key);
        }

        public void movementControls(double gameTime)
        {
            // Map movement: only the held direction keys, with no dash or facing update.
            Johnny.MoveUp = Held(keyDatabase.Up);
            Johnny.MoveDown = Held(keyDatabase.Down);
            Johnny.MoveLeft = Held(keyDatabase.Left);
            Johnny.MoveRight = Held(keyDatabase.Right);
        }

        public void updateDialogues(DialogueQueue Dialogues, double gameTime)
        {
            DialogueInput(Dialogues, gameTime, keyDatabase.MapSkipDialogue);
        }

        void DialogueInput(DialogueQueue Dialogues, double gameTime, KeyBinding skipKey)
        {
            // Nothing to read while no dialogue runs.
            if (!Dialogues.isRunning())
                return;
            // The branches form a priority order, so at most one dialogue action happens per
            // frame; a skip that is not allowed falls through to the next check.
            if (Pressed(skipKey.Key) && Dialogues.isSkippable())
            {
                Dialogues.End();
            }
            else if (Pressed(keyDatabase.SuperSkipDialogue.Key) && Dialogues.isSuperSkippable())
            {
                Dialogues.SuperSkip(gameTime);
            }
            else if (Pressed(keyDatabase.Up.Key))
            {
                Dialogues.CycleUp();
            }
            else if (Pressed(keyDatabase.Down.Key))
            {
                Dialogues.CycleDown();
            }
        }
        #endregion

        #region modes and levels
        public void SetMode(int mode, int levelSelect)
        {
            // Entering trick shot mode from another mode clears the previous shot's marks and
            // flags; calling it again while already in mode 3 leaves them.
            if (mode == 3 && Mode != 3)
            {
                endMode = false;
                aimerReversed = false;
                trickShots.Clear();
            }
            Mode = mode;
            LevelSelect = levelSelect;
        }

        public void SetLevel(int level)
        {
            LevelSelect = level;
        }

        public void setExitLevel(Screens level)
        {
            exitTarget = (int)level;
        }

        public bool ExitLevel()
        {
            // One-shot: returns true only on the first call after exitlevel is set.
            if (!exitlevel)
                return false;
            // Clears pause, reload and swap-blocking state so the next screen starts from normal
            // play.
            exitlevel = false;
            exitedLevel = true;
            Paused = false;
            myGameTime.Unpause();
            BlockWeaponswap = false;
            AutoReload = true;
            startReload = false;
            SetMode(1, exitTarget);
            // The target is used once; a later exit goes to the map unless setExitLevel is called
            // again.
            exitTarget = (int)Screens.Map;
            return true;
        }

        public void LassoUpdate()
        {
            lasso.Update();
        }
        #endregion

        #region gameplay
        public void GetInput(double gameTime, DialogueQueue Dialogues, Tasks theTasks, Vector2 movementTrack, ref Background background, ref Interface theInterface, bool CheckTime)
        {
            // Snapshots are refreshed first so all later checks in this call see the same input.
            updateStates();
            this.movementTrack = movementTrack;

            // Runs before the pause check, so a dialogue ended by this flag also ends the pause in
            // the same call.
            if (EndDialogue)
            {
                EndDialogue = false;
                Dialogues.End();
            }
            // The pause lasts only while a dialogue runs; once it stops, game time resumes.
            if (Paused && !Dialogues.isRunning())
            {
                Paused = false;
                myGameTime.Unpause();
            }

            switch (Mode)
            {
                case 1:
                    // Opening the pause menu queues its dialogue and skips the rest of this
                    // frame's play input.
                    if (Pressed(keyDatabase.Menu1.Key) || Pressed(keyDatabase.Menu2.Key))
                    {
                        Dialogues.Add(new TaskCommands(theTasks, true, Tasks.PauseScreen.Base));
                        return;
                    }
                    // Movement may return early during a dash without stopping actions or weapons,
                    // and weapon swaps happen before firing.
                    Movement(gameTime);
                    Actions(gameTime);
                    WeaponInput(gameTime, ref background);
                    break;
                case 3:
                    TrickShotInput(gameTime);
                    break;
                case 4:
                    //knocked back: carried along the way Johnny was hit
                    if (Johnny.Jump(gameTime))
                    {
                        MoveFacing();
                    }
                    else
                    {
                        // Jump returned false: the knockback is over, so control goes back to
                        // normal play on the same level.
                        Johnny.KnockedBack = false;
                        SetMode(1, LevelSelect);
                    }
                    break;
                case 5:
                    DialogueInput(Dialogues, gameTime, keyDatabase.SkipDialogue);
                    break;
                case 6:
                    //holding the use key on a door or a hostage
                    if (!Held(keyDatabase.UseKey1) && !Held(keyDatabase.UseKey2))
                    {
                        // Both use keys released: back to play. Mode is set directly, so SetMode's
                        // trick shot reset is not involved.
                        Mode = 1;
                    }
                    break;
                case 7:
                    // Counter drill: only the first use key is read, and it always tries a
                    // counter.
                    if (Pressed(keyDatabase.UseKey1.Key))
                    {
                        Counter(gameTime);
                    }
                    break;
                case 8:
                    // Trick shot drill: a right click starts the shot, with the same checks as in
                    // play.
                    if (RightClicked())
                    {
                        StartTrickShot();
                    }
                    break;
            }
        }

        void Movement(double gameTime)
        {
            // Dash state carries over from frames where the jump timer is already running.
            bool dashing = Johnny.JumpTimerSet;
            if (Pressed(keyDatabase.Dash.Key))
            {
                // Pressing dash during a dash clears isJumping; the jump update below still runs
                // this frame.
                if (dashing)
                {
                    Johnny.isJumping = false;
                }
                else
                {
                    dashing = true;
                    Events.JohnnyJumpStart = true;
                }
            }
            if (dashing)
            {
                // While the dash or horse jump reports it is still going, Johnny is carried along
                // his facing and the direction keys are ignored; on the call that returns false
                // the finish event is raised and normal movement runs at once.
                if (Johnny.onHorse ? Johnny.HorseJump(gameTime) : Johnny.Jump(gameTime))
                {
                    MoveFacing();
                    return;
                }
                Events.JohnnyJumpFinish = true;
            }

            bool up = Held(keyDatabase.Up), down = Held(keyDatabase.Down);
            // In these two modes only left and right movement is allowed.
            if (Johnny.SpaceInvaderJohnny || Johnny.PongJohnny)
            {
                up = down = false;
            }
            Johnny.MoveUp = up;
            Johnny.MoveDown = down;
            Johnny.MoveLeft = Held(keyDatabase.Left);
            Johnny.MoveRight = Held(keyDatabase.Right);
            // Facing only changes while some direction is held, so Johnny keeps his last facing
            // when standing; diagonals leave two facing flags set.
            if (Johnny.MoveUp || Johnny.MoveDown || Johnny.MoveLeft || Johnny.MoveRight)
            {
                Johnny.FacingUp = Johnny.MoveUp;
                Johnny.FacingDown = Johnny.MoveDown;
                Johnny.FacingLeft = Johnny.MoveLeft;
                Johnny.FacingRight = Johnny.MoveRight;
            }
        }

        void MoveFacing()
        {
            // Turns the facing flags into movement, so a dash or knockback keeps going the way
            // Johnny faced.
            Johnny.MoveUp = Johnny.FacingUp;
            Johnny.MoveDown = Johnny.FacingDown;
            Johnny.MoveLeft = Johnny.FacingLeft;
            Johnny.MoveRight = Johnny.FacingRight;
        }

        /// <summary>
        /// use, talk, hostages, cover, counters, badges and items
        /// </summary>
        void Actions(double gameTime)
        {
            // UseKey2 always uses; UseKey1 uses only where canUse is set and otherwise tries a
            // counter.
            if (Pressed(keyDatabase.UseKey2.Key) || (Pressed(keyDatabase.UseKey1.Key) && Johnny.canUse))
            {
                Johnny.isUsing = true;
            }
            else if (Pressed(keyDatabase.UseKey1.Key))
            {
                Counter(gameTime);
            }
            // Holding the first use key also crouches wherever canCrouch allows, on every frame it
            // is held.
            Johnny.wasUsing = Held(keyDatabase.UseKey1);
            Johnny.isCrouching = Johnny.wasUsing && Johnny.canCrouch;

            if (Pressed(keyDatabase.Badge.Key))
            {
                // With a hostage the badge key lets go of the hostage instead of healing.
                if (Johnny.hasHostage)
                {
                    Johnny.hasHostage = false;
                }
                else if (Johnny.Badges > 0 && Johnny.HP < Johnny.HPMax)
                {
                    Johnny.Badges--;
                    // A badge heals 2 HP capped at HPMax: at HP 5 of 6 it gives 6; at full HP no
                    // badge is spent.
                    Johnny.HP = MathHelper.Min(Johnny.HP + 2, Johnny.HPMax);
                    Events.HPrecovery = true;
                }
            }
            if (Pressed(keyDatabase.UseItem.Key))
            {
                Johnny.Inventory.UseItem(ref Johnny, gameTime, ref Events);
            }
        }

        /// <summary>
        /// energy a counter or a kick takes; the prickle masteries make it cheaper as Johnny is hurt
        /// </summary>
        double Cost(Mastery mastery)
        {
            // Unmastered costs 1; mastered costs the HP fraction, e.g. HP 3 of HPMax 6 costs 0.5,
            // so the cost falls as Johnny is hurt.
            return mastery.Mastered ? (double)Johnny.HP / Johnny.HPMax : 1;
        }

        void Counter(double gameTime)
        {
            // No new counter starts during one, and with too little energy the press does nothing.
            if (!Johnny.quickDodging && Johnny.Energy >= Cost(Johnny.Masteries.PrickleBlock))
            {
                Johnny.deductEnergy(Cost(Johnny.Masteries.PrickleBlock));
                Johnny.quickDodging = true;
                // The timer is set 0.3 past the current gameTime.
                Johnny.quickDodgeTimer = gameTime + .3;
            }
        }

        void WeaponInput(double gameTime, ref Background background)
        {
            //swapping
            List<Weapons> weapons = OrganizedInventory;
            // -1 means no swap requested this frame.
            int next = -1;
            // If the current weapon is not found this gives -1, and a forward step from -1 lands
            // on index 0.
            int current = weapons.IndexOf(currentWeapon);
            // Scrolling down or the swap key moves forward through the sorted list, scrolling up
            // moves back.
            int wheel = mouseState.ScrollWheelValue - previousMouseState.ScrollWheelValue;
            if (Pressed(keyDatabase.WeaponSwap.Key) || wheel < 0)
                next = NextWeapon(weapons, current, 1);
            else if (wheel > 0)
                next = NextWeapon(weapons, current, -1);
            // Number keys 1, 2, ... pick sorted index 0, 1, ...; a key for an inactive weapon is
            // ignored, and a valid one overrides the wheel.
            for (int i = 0; i < weapons.Count; i++)
            {
                if (Pressed(Keys.D1 + i) && weapons[i].isActive)
                    next = i;
            }
            // Swapping resets the old weapon's reload timer and cancels any reload in progress.
            if (next >= 0 && next != current && !BlockWeaponswap)
            {
                currentWeapon.SwapOut();
                currentWeapon.reloadTimeUp = 0;
                startReload = false;
                currentWeapon = weapons[next];
                Events.WeaponSwap = true;
            }

            //reloading
            if (startReload || (currentWeapon.MaxAmmo > 0 && currentWeapon.Ammo < currentWeapon.MaxAmmo
                && (Pressed(keyDatabase.Reload.Key) || (AutoReload && currentWeapon.Ammo == 0))))
            {
                // A reload starts on the reload key or, with AutoReload, on an empty weapon, only
                // when MaxAmmo is above 0 and ammo is below it; once started it keeps running each
                // frame while Reload returns true and ammo is below max.
                startReload = currentWeapon.Ammo < currentWeapon.MaxAmmo && currentWeapon.Reload(gameTime, Events);
                if (!startReload)
                    currentWeapon.reloadTimeUp = 0;
            }

            //what the weapon does every frame
            switch (currentWeapon.thisWeapon)
            {
                // Per-frame updates for the selected weapon, run whether or not a button was
                // clicked.
                case Weapons.WeaponTypes.prickleson:
                    currentWeapon.GeorgeTosser.Update(mouseState, movementTrack, ref Events, ref Enemies, ref FiredBullets, ref background);
                    break;
                case Weapons.WeaponTypes.dynamite:
                    currentWeapon.DynaThrow.updateDynamite(mouseState, movementTrack, ref Events, ref Enemies, ref FiredBullets, ref background);
                    break;
                case Weapons.WeaponTypes.rifle:
                    currentWeapon.updateLaser(movementTrack, ref Objects, ref Enemies, ref Johnny, gameTime, ref background);
                    break;
                case Weapons.WeaponTypes.lasso:
                    // The lasso is released on the frame the left button goes up.
                    if (mouseState.LeftButton == ButtonState.Released && previousMouseState.LeftButton == ButtonState.Pressed)
                        currentWeapon.ReleaseLasso();
                    break;
            }

            // Firing waits until any reload finishes.
            if (LeftClicked() && !startReload)
                Fire(gameTime, ref background);
            // Secondary fire also needs the weapon's secondary action to be active.
            if (RightClicked() && currentWeapon.isSecondaryActive)
                SecondaryFire(gameTime);
        }

        int NextWeapon(List<Weapons> weapons, int current, int step)
        {
            for (int i = 1; i <= weapons.Count; i++)
            {
                // Steps around the list with wraparound; adding Count before the second modulo
                // keeps negatives in range. For Count 4, current 0 and step -1: (0 - 1) % 4 = -1,
                // then (-1 + 4) % 4 = 3.
                int index = ((current + step * i) % weapons.Count + weapons.Count) % weapons.Count;
                if (weapons[index].isActive)
                    return index;
            }
            // Every other slot is checked once and the current one last, so -1 comes back only
            // when no weapon is active.
            return -1;
        }

        /// <summary>
        /// turns Johnny towards the mouse
        /// </summary>
        void Aim()
        {
            // Picks the larger axis of the offset from Johnny's center to the mouse, ties going
            // horizontal: at (30, -10) horizontal wins, giving 0 and facing right. Screen Y grows
            // downward, so a larger positive Y gives 2, facing down.
            Vector2 aim = mousePos - Johnny.center;
            if (System.Math.Abs(aim.X) >= System.Math.Abs(aim.Y))
                Johnny.tempdirection = aim.X >= 0 ? 0 : 1;
            else
                Johnny.tempdirection = aim.Y >= 0 ? 2 : 3;
            // Exactly one facing flag ends up set, and the fist box follows it.
            Johnny.FacingRight = Johnny.tempdirection == 0;
            Johnny.FacingLeft = Johnny.tempdirection == 1;
            Johnny.FacingDown = Johnny.tempdirection == 2;
            Johnny.FacingUp = Johnny.tempdirection == 3;
            Johnny.SetFistBox();
        }

        void Fire(double gameTime, ref Background background)
        {
            Weapons weapon = currentWeapon;
            switch (weapon.thisWeapon)
            {
                case Weapons.WeaponTypes.revolver:
                    // An empty revolver does nothing on click; reloading is handled in
                    // WeaponInput.
                    if (weapon.Ammo > 0)
                    {
                        Aim();
                        weapon.Fire(Johnny.center, mousePos, true, movementTrack, gameTime);
                        Johnny.GunSmoke.Animate(0, false);
                        Events.JohnnyShootsRevolver.Trigger(Johnny.center, EnemyType.LongRange);
                    }
                    break;
                case Weapons.WeaponTypes.fist:
                    // A new punch waits until the current one ends; a punch while the double-punch
                    // timer runs becomes a double punch.
                    if (!Johnny.isPunching)
                    {
                        Aim();
                        weapon.Fire(Johnny.fistPos, mousePos, true, movementTrack, gameTime);
                        Johnny.isPunching = true;
                        Johnny.isDoublePunching = Johnny.DoublePunchTimerSet;
                        Events.JohnnyPunch = true;
                    }
                    break;
                case Weapons.WeaponTypes.shotgun:
                    if (weapon.Ammo > 0)
                    {
                        // Shotgun and rifle spend their ammo here, while the cone or laser call
                        // resolves the hits.
                        weapon.Ammo--;
                        shotgunCone.CheckCone(mousePos, Johnny.center, ref FiredBullets, ref Enemies, ref Objects, ref Events, gameTime, movementTrack, ref background, this, 1);
                    }
                    break;
                case Weapons.WeaponTypes.rifle:
                    if (weapon.Ammo > 0)
                    {
                        weapon.Ammo--;
                        weapon.FireLaser(Johnny.center, mousePos, ref Enemies, ref Objects, ref Johnny, movementTrack, gameTime, ref background);
                    }
                    break;
                case Weapons.WeaponTypes.prickleson:
                    // Throwing needs George in hand.
                    if (Johnny.hasGeorge)
                        weapon.Fire(Johnny.center, mousePos, true, movementTrack, gameTime);
                    break;
                default:
                    // Any other weapon fires straight at the mouse with no extra checks.
                    weapon.Fire(Johnny.center, mousePos, true, movementTrack, gameTime);
                    break;
            }
        }

        void SecondaryFire(double gameTime)
        {
            Weapons weapon = currentWeapon;
            switch (weapon.thisWeapon)
            {
                case Weapons.WeaponTypes.revolver:
                    // The revolver's right click starts a trick shot.
                    StartTrickShot();
                    break;
                case Weapons.WeaponTypes.fist:
                    // A kick uses the same cost rule as a counter, with the PrickleKick mastery,
                    // and cannot start during a punch.
                    if (!Johnny.isPunching && Johnny.Energy >= Cost(Johnny.Masteries.PrickleKick))
                    {
                        Aim();
                        Johnny.deductEnergy(Cost(Johnny.Masteries.PrickleKick));
                        weapon.FireKick(Johnny.fistPos, true);
                        Johnny.isPunching = true;
                        Johnny.isKicking = true;
                        Events.JohnnyKick = true;
                    }
                    break;
                case Weapons.WeaponTypes.rifle:
                    weapon.ChargeLaser(Johnny.center, mousePos, movementTrack);
                    break;
                case Weapons.WeaponTypes.dynamite:
                    weapon.DynaThrow.SetFuse();
                    break;
                case Weapons.WeaponTypes.lasso:
                    weapon.LassoRightClick();
                    break;
            }
        }
        #endregion

        #region trick shot
        /// <summary>
        /// what LevelCommands does for a scripted trick shot
        /// </summary>
        void StartTrickShot()
        {
            // No trick shot without the revolver selected, at least one bullet and some energy;
            // game time is paused until the shot ends.
            if (currentWeapon.thisWeapon != Weapons.WeaponTypes.revolver || currentWeapon.Ammo == 0 || Johnny.Energy <= 0)
                return;
            aimer = new TrickshotAimer(Sprites.TrickEnd, Sprites.TrickSegment, Sprites.AmmoSprite, Sprites.TrickStar, Johnny, this, .6f, .002f, 50, .75f, 0, 4.5f, 230);
            // Switches LevelSelect to the trick shot screen; Mode is not changed here.
            LevelSelect = (int)Screens.Trickshot;
            Events.TrickShotStart = true;
            myGameTime.Pause();
        }

        void TrickShotInput(double gameTime)
        {
            // Held state is compared with the stored direction, so the speeds flip once when the
            // rotate key goes down and once when it comes up.
            if (Held(keyDatabase.TSRotate) != aimerReversed)
            {
                aimerReversed = !aimerReversed;
                aimer.rotationSpeed = -aimer.rotationSpeed;
                aimer.rotationSpeedAccel = -aimer.rotationSpeedAccel;
                aimer.maxspeed = -aimer.maxspeed;
            }
            // Each left click spends one bullet and records the aimer's target, or the aimer's own
            // position when no target is set.
            if (LeftClicked() && currentWeapon.Ammo > 0)
            {
                currentWeapon.TrickFire(aimer.position, aimer.TargPos);
                currentWeapon.Ammo--;
                trickShots.Add(aimer.TargPos != Vector2.Zero ? aimer.TargPos : aimer.position);
            }
            // The shot ends on right click, an empty revolver, or running out of both energy and
            // surplus energy unless trick shot energy is infinite.
            if (RightClicked() || currentWeapon.Ammo == 0 || (Johnny.Energy <= 0 && Johnny.SurplusEnergy <= 0 && !Johnny.InfiniteEnergyTrickshot))
            {
                //time starts again and a bullet flies at every mark
                foreach (Vector2 target in trickShots)
                {
                    // Every bullet starts at Johnny's center, one per recorded mark, with the shot
                    // event raised for each.
                    FiredBullets.Add(new Bullet(currentWeapon.AmmoSprite, Johnny.center, target, true, 1, movementTrack, gameTime));
                    Events.JohnnyShootsRevolver.Trigger(Johnny.center, EnemyType.LongRange);
                }
                trickShots.Clear();
                // Both lists are cleared so the next trick shot starts empty.
                currentWeapon.TshotTargets.Clear();
                endMode = true;
            }
        }
        #endregion
    }
}
