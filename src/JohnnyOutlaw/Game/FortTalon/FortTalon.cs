/*
 * Builds and runs the Fort Talon level. Initialize loads the tile maps and the enemy and object
 * files, then places doors, watchtowers, a cannonball trap, a Tri-Cannon boss, a trickshot
 * challenge and a football minigame, wiring each into the shared Objects, theEnemies and Triggers
 * lists. Update polls those triggers and flags every frame and starts each stage when its
 * condition holds. Progress moves through one-way flags: the trickshot door's death starts the
 * trickshot, clearing it hands Johnny George and queues a long cutscene through Dialogues, and
 * carrying George down the field turns the receiver's health bar into a distance meter. LoadCP
 * only removes anything once Initialize has created the objects it removes.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JohnnyOutlaw;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Fields keep direct handles on the triggers, spawners, doors and enemies that Update checks
    /// later. The same objects also sit in the shared Objects, Triggers or theEnemies lists, and
    /// the fields let Update read their state without searching those lists.
    /// </summary>
    class FortTalon : Level
    {
        /// <summary>
        /// Entering BSstarter switches the cannonball trap on and BSender switches it off. Update
        /// only advances the spawners while the first is triggered and the second is not.
        /// </summary>
        Trigger BSstarter;
        Trigger BSender;

        /// <summary>
        /// The three rows of the trap. They are advanced only inside the BSstarter/BSender window,
        /// so outside it this class makes them do nothing.
        /// </summary>
        BulletSpawner BulletSpawn1;
        BulletSpawner BulletSpawn2;
        BulletSpawner BulletSpawn3;

        /// <summary>
        /// The Tri-Cannon boss and the trigger that alerts it and shows its health bar. LoadCP
        /// removes both once a save is past the first checkpoint.
        /// </summary>
        TriCannon triCannon;
        Trigger CannonStarter;

        /// <summary>
        /// When this door stops being alive, the trickshot challenge begins.
        /// </summary>
        Door TrickShotDoor;

        /// <summary>
        /// Set once when the trickshot starts and never cleared, so the setup block runs a single
        /// time. It also stops Update from hiding the boss bar afterwards, which leaves the bar
        /// free for the football game.
        /// </summary>
        bool TrickshotEvent;
        /// <summary>
        /// The four trickshot targets. All must be dead when the queued commands finish, or
        /// Johnny's HP is set to zero.
        /// </summary>
        Enemies TSenemy1, TSenemy2, TSenemy3, TSenemy4;

        /// <summary>
        /// Closed as part of the trickshot setup.
        /// </summary>
        Door FortDoor;

        /// <summary>
        /// BoomCannon's isKickable doubles as the flag that the post-trickshot cutscene has already
        /// been queued. Once the cannon is kicked it launches cannonballs. GeorgesChest is acted on
        /// by a queued command in that cutscene.
        /// </summary>
        HitObjects BoomCannon;
        LockedChest GeorgesChest;

        /// <summary>
        /// Kept so StopSight can be set on these two towers once George is freed. Update never
        /// touches the third tower built in Initialize.
        /// </summary>
        WatchTower WatchTower1;
        WatchTower WatchTower2;

        /// <summary>
        /// For the football minigame, ThePlayers are the StoppinSal enemies from the enemy file,
        /// and each one is told about TheReceiver and the whole team. TheReceiver stays out of
        /// theEnemies until FBStart fires.
        /// </summary>
        List<FootballGoon> ThePlayers;
        FootballGoon TheReceiver;
        Trigger FBStart;
        /// <summary>
        /// EndZone and EndZone2 mark the two ends of the field. The Y values of their centres scale
        /// the progress meter shown through TheReceiver's HP, and reaching EndZone2 opens FBExit.
        /// </summary>
        Trigger EndZone;
        Trigger EndZone2;
        /// <summary>
        /// Civilians that join theEnemies together with TheReceiver. They are animated while
        /// Johnny, holding George, is inside CheerZone.
        /// </summary>
        List<Civilian> CheerSquad;
        Trigger CheerZone;
        Door FBExit;

        /// <summary>
        /// Only stores the shared references the game hands in; nothing is loaded until Initialize.
        /// Johnny is assigned before MovementTrack is built, because the track is created from that
        /// field.
        /// </summary>
        public FortTalon(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets;
            Objects = objectlist;
            this.theEnemies = enemylist;
            Johnny = thePlayer;
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            // ScreenCode identifies this level, and LoadCP compares it with the level stored in a
            // save.
            ScreenCode = 8;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);

            // Set the Background Sprite and Load the Tile Map (Map Reader)
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("FortTalon"), ref Objects, graphics, Events);

            // The map size read here feeds the outer walls, the ForeForeground reader (each
            // dimension divided by 80) and Events.setBGHeight.
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();

            // Loading a Special Foreground
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("FortTalon", true), graphics, ref Triggers, ref Background, Events);
            ForeForeground = new ForerGroundReader().ReadIn("FortTalon", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);

            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            Johnny.Reset();
            // The track is set to the negated X of column 10 and to 600 minus the map height.
            // movementTrack copies it because Vector2 is a value type, so a later change to
            // moveTrack.Track has to be copied again, as the trickshot setup does.
            moveTrack.Track = new Vector2(-Background.GetX(10), -BackgroundHeight + 600);
            // After Reset, Johnny's start is pushed 200 px further down.
            Johnny.position.Y += 200;
            movementTrack = this.moveTrack.Track;

            // Enemies and objects are read after the camera is placed, because both readers
            // receive movementTrack and BackgroundHeight.
            new EnemyReader().ReadIn("FortTalon", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);

            new ObjectReader().ReadIn("FortTalon", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // Four one-pixel walls frame the map: the left edge, top edge, right edge and bottom
            // edge, each spanning the full height or width.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // Making dialogue

            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            // The opening queue holds a white dialogue step built with 1, then the level title
            // shown for 4.0.
            Dialogues.Add(new Dialogue(1, ref Sprites, false, Color.White));
            Dialogues.Add(new InterfaceCommands(ref Interface, "- Fort Talon -", 4.0));

            // Football Game

            TheReceiver = new FootballGoon(19,ref Sprites, 100, Background.GetCoordinate(36.0,19.0), movementTrack, ref Events, ref Johnny, ref controls, ref Objects, ref theEnemies, ref myGameTime, ref Background);
            // Gathers every StoppinSal enemy loaded by EnemyReader. The cast assumes each one is a
            // FootballGoon, and any other type would throw InvalidCastException. If none were
            // loaded the list stays empty and the loop below does nothing.
            ThePlayers = new List<FootballGoon>();
            foreach (Enemies e in this.theEnemies)
            {
                if (e.ThisEnemy == EnemyType.StoppinSal)
                {
                    ThePlayers.Add((FootballGoon)e);
                }
            }
            foreach (FootballGoon f in ThePlayers)
            {
                // Each goon receives the receiver and the full team list, including itself.
                f.SetReceiver(TheReceiver, ThePlayers);
            }

            // Four cheer civilians near rows 60 to 62.5. They are not added to theEnemies here,
            // only when FBStart fires.
            CheerSquad = new List<Civilian>();
            CheerSquad.Add(new Civilian(Sprites.TioPepe, ref Sprites, 1, Background.GetCoordinate(33.0, 61.0), movementTrack, ref Events, ref theEnemies));
            CheerSquad.Add(new Civilian(Sprites.TioPepe, ref Sprites, 1, Background.GetCoordinate(32.5, 60.0), movementTrack, ref Events, ref theEnemies));
            CheerSquad.Add(new Civilian(Sprites.TioPepe, ref Sprites, 1, Background.GetCoordinate(32.0, 61.5), movementTrack, ref Events, ref theEnemies));
            CheerSquad.Add(new Civilian(Sprites.TioPepe, ref Sprites, 1, Background.GetCoordinate(33.1, 62.5), movementTrack, ref Events, ref theEnemies));
            Objects.Add(FBExit = new Door(Sprites.Fragilerock, true, false, Background.GetCoordinate(32.0, 70.0), ref Events, ref myGameTime, true, ref Johnny));
            // All four zones share column 34 and a 480 by 320 size, so they differ only in row.
            // EndZone (row 18) and EndZone2 (row 65) bound the distance measured at the end of
            // Update.
            Triggers.Add(FBStart = new Trigger(new Rectangle(Background.GetX(34), Background.GetY(22), 480, 320), false));
            Triggers.Add(EndZone = new Trigger(new Rectangle(Background.GetX(34), Background.GetY(18), 480, 320), true));
            Triggers.Add(EndZone2 = new Trigger(new Rectangle(Background.GetX(34), Background.GetY(65), 480, 320), true));
            Triggers.Add(CheerZone = new Trigger(new Rectangle(Background.GetX(34), Background.GetY(62), 480, 320), true));

            // The army variable is reused for both talkers. Each civilian is added to theEnemies
            // before the variable is reassigned, and makeUsable links its own line list to the
            // shared Dialogues queue.
            Civilian army;
            List<Dialogue> ArmyDialogue, OldManDialogue;

            // Here Y is the map height minus GetY(5), a form used for several placements, while
            // other objects use GetCoordinate directly.
            this.theEnemies.Add(army = new Civilian(Sprites.armyhostage, ref Sprites, 5, new Vector2(this.Background.GetX(18), this.Background.GetHeight() - this.Background.GetY(5)),
                movementTrack, ref Events,ref this.theEnemies));
            ArmyDialogue = new List<Dialogue>();
            ArmyDialogue.Add(new Dialogue(Character.Johnny, "Hm. Looks like the demo's over.", 10, ref Sprites, true));
            ArmyDialogue.Add(new Dialogue(Character.Johnny, "Guess I'd better go fill out that survey.", 10, ref Sprites, true));
            army.makeUsable(ArmyDialogue, ref this.Dialogues);

            this.theEnemies.Add(army = new Civilian(Sprites.armyhostage, ref Sprites, 5, new Vector2(this.Background.GetX(6) +30, this.Background.GetHeight() - this.Background.GetY(11)),
                movementTrack, ref Events, ref this.theEnemies));
            OldManDialogue = new List<Dialogue>();
            OldManDialogue.Add(new Dialogue(Character.Bandit, "That little sheriff came banging at our gate, saying bandits were out to get him.", 10, ref Sprites, true));
            OldManDialogue.Add(new Dialogue(Character.Bandit, "No problem, right?", 10, ref Sprites, true));
            OldManDialogue.Add(new Dialogue(Character.Bandit,"Next thing you know, we've got the biggest, meanest pack of outlaws bearing down on us.", 10, ref Sprites, true));
            OldManDialogue.Add(new Dialogue(Character.Bandit,"Wonder what they were after.", 10, ref Sprites, true));
            army.makeUsable(OldManDialogue, ref this.Dialogues);

// In test mode the two fort gate halves at columns 15 and 16 use the Door overload that takes 2.0,
// controls and sprites, instead of the overload with two flags.
if(controls.Testermode)
            {
                Objects.Add(new Door(Sprites.TalonLeft, 2.0, new Vector2(Background.GetX(15)-1, Background.GetHeight() - Background.GetY(8)), ref Events, ref myGameTime, false, ref controls, ref Sprites, ref Johnny));
                Objects.Add(new Door(Sprites.TalonRight, 2.0, new Vector2(Background.GetX(16)-1, Background.GetHeight() - Background.GetY(8)), ref Events, ref myGameTime, false, ref controls, ref Sprites, ref Johnny));
            }
            else
            {
                Objects.Add(new Door(Sprites.TalonLeft, true, false, new Vector2(Background.GetX(15)-1, Background.GetHeight() - Background.GetY(8)), ref Events, ref myGameTime, false, ref Johnny));
                Objects.Add(new Door(Sprites.TalonRight, true, false, new Vector2(Background.GetX(16)-1, Background.GetHeight() - Background.GetY(8)), ref Events, ref myGameTime, false, ref Johnny));
            }
            // The cabin doors at rows 5, 12 and 16 of column 15 share one placement rule: one
            // pixel left and up of the tile, lowered by the height of the door's foot box.
            // FortDoor is closed by the trickshot setup, and TrickShotDoor's death starts that
            // setup.
            Objects.Add(FortDoor = new Door(Sprites.CabinDoor, 0.6, new Vector2(Background.GetX(15) - 1,
                Background.GetY(5) - 1 + Sprites.CabinDoor.FootBox(Background.GetCoordinate(0, 0)).Height), ref Events, ref myGameTime,
                false, ref controls, ref Sprites, ref Johnny));
            Objects.Add(TrickShotDoor = new Door(Sprites.CabinDoor, true, true, new Vector2(Background.GetX(15) - 1,
                Background.GetY(12) - 1 + Sprites.CabinDoor.FootBox(Background.GetCoordinate(0, 0)).Height), ref Events, ref myGameTime,
                false, ref Johnny));
            this.Objects.Add(new Door(Sprites.CabinDoor, ref Johnny, new Vector2(Background.GetX(15) - 1,
                Background.GetY(16) - 1 + Sprites.CabinDoor.FootBox(Background.GetCoordinate(0, 0)).Height), ref Events, ref myGameTime,
                false, ref Sprites));
            Objects.Add(new Door(Sprites.CabinDoor, 2.0, new Vector2(Background.GetX(8) - 1, Background.GetY(12) - 1 + Sprites.CabinDoor.FootBox(Background.GetCoordinate(0, 0)).Height),
                ref Events, ref myGameTime, false, ref controls, ref Sprites, ref Johnny));
            Objects.Add(new Door(Sprites.CabinDoor, 2.0, new Vector2(Background.GetX(7) - 1, Background.GetY(17) - 1 + Sprites.CabinDoor.FootBox(Background.GetCoordinate(0, 0)).Height),
                ref Events, ref myGameTime, false, ref controls, ref Sprites, ref Johnny));

            Objects.Add(new Fire(Sprites.TalonFlag, ref Sprites, Background.GetCoordinate(21.0, 15.0), ref Events, ref theEnemies, ref Johnny, ref myGameTime, true));

            // Update sets isKickable to true only after the trickshot is cleared, then fires this
            // cannon whenever it is kicked.
            Objects.Add(BoomCannon = new HitObjects(Sprites.Cannon, 0, Background.GetCoordinate(17.8, 9), true, false, false, true, ref Events, ref myGameTime));
            // Watch Towers
            Objects.Add(WatchTower1 = new WatchTower(Sprites.Watchtower, 270, 140, 0.02f, 1, this.Background.GetCoordinate(11.0, 21.0), ref Sprites, ref Events, ref myGameTime, ref FiredBullets, ref Johnny, 180f, 50f,false));
            Objects.Add(WatchTower2 = new WatchTower(Sprites.Watchtower, 270, 140, 0.02f, 1, this.Background.GetCoordinate(18.0, 21.0), ref Sprites, ref Events, ref myGameTime, ref FiredBullets, ref Johnny, 310f, 180f,false));
            Objects.Add(new WatchTower(Sprites.Watchtower, 270, 130, 0.016f, 1, this.Background.GetCoordinate(14.5, 0), ref Sprites, ref Events,
            ref gameTime, ref FiredBullets, ref Johnny, 270, 90,false));

            // The chest holds no item. A HitObjectCommands step in the cutscene acts on it just
            // before George's first line.
            Objects.Add(GeorgesChest = new LockedChest(Sprites.Lockedchest, Item.ItemType.None, 1, Background.GetCoordinate(14.0, 16.0), ref Johnny, ref Sprites,
                ref Objects, ref Events, ref myGameTime, false, ref Background, ref theEnemies));
            // Bullet Spawners
            Triggers.Add(BSstarter = new Trigger(Background.GetRectangle(12.0, 22.0, 6.0, 1.0), false));
            // Three spawners are built. The first two, on rows 22 and 26, run from column 11 plus
            // 50 px to column 17. The third runs back from column 17 plus 40 px to column 13, 40
            // px higher. Each adds its own cannon objects to Objects through AddCanons, and its
            // speed is set afterwards (4, 3 and 4).
            BulletSpawn1 = new BulletSpawner(BulletSpawner.BulletType.normal, Sprites.cannonball,
                new Vector2(Background.GetX(11) + 50, Background.GetHeight() - Background.GetY(22)),
                new Vector2(Background.GetX(17), Background.GetHeight() - Background.GetY(22)), new Vector2(0, -50), 0, 0, .8, ref Events, true, true);
            BulletSpawn1.AddCanons(Sprites.Cannon, this.moveTrack.Track, ref this.myGameTime, ref this.Objects);// add own cannons
            BulletSpawn1.SetSpeed(4);
            BulletSpawn2 = new BulletSpawner(BulletSpawner.BulletType.normal, Sprites.cannonball,
                new Vector2(Background.GetX(11) + 50, Background.GetHeight() - Background.GetY(26)),
                new Vector2(Background.GetX(17), Background.GetHeight() - Background.GetY(26)), new Vector2(0, 80), 3, 0, .45, ref Events, true, true);
            BulletSpawn2.AddCanons(Sprites.Cannon, this.moveTrack.Track, ref this.myGameTime, ref this.Objects);
            BulletSpawn2.SetSpeed(3);
            BulletSpawn3 = new BulletSpawner(BulletSpawner.BulletType.normal, Sprites.cannonball,
                new Vector2(Background.GetX(17) + 40, Background.GetHeight() - Background.GetY(26) - 40),
                new Vector2(Background.GetX(13), Background.GetHeight() - Background.GetY(26) - 40), new Vector2(0, 80), 2, 0, .5, ref Events, true, true);
            BulletSpawn3.AddCanons(Sprites.Cannon, this.moveTrack.Track, ref this.myGameTime, ref this.Objects);
            BulletSpawn3.SetSpeed(4);
            Triggers.Add(BSender = new Trigger(Background.GetRectangle(12.0, 29.0, 6.0, 1.0), false));

            // Tri-Cannon Boss
            Triggers.Add(CannonStarter = new Trigger(Background.GetRectangle(14.0, 53.0, 5.0, 1.0), false));
            CannonStarter.HighlightTrigger(Color.NavajoWhite, Sprites.pixel);
            this.theEnemies.Add(triCannon = new TriCannon(ref Sprites, 60, new Vector2(Background.GetX(14) + 10, Background.GetHeight() - Background.GetY(59)), movementTrack, ref Events));
            // TrickshotEvent starts false here, so running Initialize again also resets the
            // challenge.
            TrickshotEvent = false;
            // The four trickshot targets sit near rows 72 to 73.6. The last one is built with 2 as
            // its third argument, where the others take 1.
            this.theEnemies.Add(TSenemy1 = new SightEnemies(1, ref Sprites, 1, new Vector2(Background.GetX(17), Background.GetHeight() - Background.GetY(72.8)),
                movementTrack, ref Events, ref Johnny));
            this.theEnemies.Add(TSenemy2 = new SightEnemies(1, ref Sprites, 1, new Vector2(Background.GetX(16.1), Background.GetHeight() - Background.GetY(73.6)),
                movementTrack, ref Events, ref Johnny));
            this.theEnemies.Add(TSenemy3 = new SightEnemies(1, ref Sprites, 1, new Vector2(Background.GetX(13.2), Background.GetHeight() - Background.GetY(72.9)),
                movementTrack, ref Events, ref Johnny));
            this.theEnemies.Add(TSenemy4 = new SightEnemies(1, ref Sprites, 2, new Vector2(Background.GetX(15), Background.GetHeight() - Background.GetY(72)),
                movementTrack, ref Events, ref Johnny));
            TSenemy1.ID = -1;
            TSenemy2.ID = -1;
            TSenemy3.ID = -1;
            TSenemy4.ID = -1;

            // Loop into the soundmanager
            this.soundManager.setBGMusic(soundManager.JOTheme);
            this.initialized = true;
        }
        /// <summary>
        /// Base checkpoint loading runs first, then this level removes what belongs before its
        /// second checkpoint. For example, CheckPointedLevel 8 with CheckPointNum 2 removes
        /// CannonStarter, BSstarter and the Tri-Cannon. CheckPointNum 1, or a save from another
        /// level, changes nothing here. List.Remove returns false when an item is already gone, so
        /// removing twice does no harm.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
            // If we are past the first checkpoint of this level...
            if (Data.CheckPointedLevel == ScreenCode && Data.CheckPointNum > 1)
            {
                // "Deactivate" the Cannon Trigger
                Triggers.Remove(CannonStarter);
                // "Deactivate" the Trigger that turns on the cannonball shooter
                Triggers.Remove(BSstarter);
                // Kill the Tri Cannon
                this.theEnemies.Remove(triCannon);
            }
        }
        /// <summary>
        /// Checks every stage each frame in a fixed order. Several blocks guard themselves with
        /// one-way flags or by removing their trigger, so their setup happens once.
        /// </summary>
        public override void Update(double gameTime)
        {
            // Cannon Ball Trap
            if (BSstarter.triggered && !BSender.triggered)
            {
                // All three spawners share FiredBullets and the current movementTrack, so their
                // shots join the level's bullet list.
                BulletSpawn1.Update(ref FiredBullets, gameTime, movementTrack);
                BulletSpawn2.Update(ref FiredBullets, gameTime, movementTrack);
                BulletSpawn3.Update(ref FiredBullets, gameTime, movementTrack);
            }

            // TRI CANNON ------
            if (CannonStarter.triggered && triCannon.HP > 0)
            {
                Triggers.Remove(CannonStarter);
                triCannon.alerted = true;
                Interface.ShowBossBar = true;
                Interface.theBoss = triCannon;
            }

            // Hides the boss bar once the Tri-Cannon is dead, but only before the trickshot. After
            // that TrickshotEvent is true, and the football game can show its own bar.
            if (triCannon.HP <= 0 && !TrickshotEvent)
            {
                Interface.ShowBossBar = false;
            }

            // Initiate the Trickshot Challenge when the exit door is destroyed (or otherwise dead)
            if (!TrickShotDoor.alive && !TrickshotEvent)
            {
                // The steps run in this order: the music fades, the trickshot aimer replaces
                // controls.aimer, and every enemy already alerted is given HP 0. The flag is then
                // set, so this block never runs again.
                soundManager.FadeMusic(gameTime, 1d);
                controls.aimer = new TrickshotAimer(Sprites.TrickEnd, Sprites.TrickSegment, Sprites.AmmoSprite, Sprites.TrickStar, Johnny, controls, .7f, .0025f, 50f, .75f, 180f, 3f, 230f);
                foreach (Enemies e in theEnemies)
                {
                    if (e.alerted)
                    {
                        e.HP = 0;
                    }
                }
                TrickshotEvent = true;
                Johnny.InfiniteEnergyTrickshot = true;
                // The camera jumps to a fixed track of (-757, -867), and movementTrack is copied
                // again because it is a separate Vector2 value. Johnny is placed at (340, 140).
                this.moveTrack.Track = new Vector2(-757, -867);
                this.movementTrack = this.moveTrack.Track;
                Johnny.position = new Vector2(340, 140);
                // The first inventory weapon is equipped and refilled to MaxAmmo, so the shot
                // starts loaded whatever Johnny was holding.
                controls.currentWeapon = controls.Inventory[0];
                controls.currentWeapon.Ammo = controls.currentWeapon.MaxAmmo;
                // The queue holds two white dialogue steps, a switch to the Trickshot screen, one
                // command per target with 1 and 10000, then a 2.0 pause. The next block waits
                // until this queue stops running before judging the result.
                Dialogues.Add(new Dialogue(1, ref Sprites, Color.White));
                Dialogues.Add(new Dialogue(0.5, ref Sprites, false, Color.White));
                Dialogues.Add(new LevelCommands(ref controls, ref myGameTime, ref Events, Screens.Trickshot));
                Dialogues.Add(new EnemyCommands(TSenemy1, 1, 10000));
                Dialogues.Add(new EnemyCommands(TSenemy2, 1, 10000));
                Dialogues.Add(new EnemyCommands(TSenemy3, 1, 10000));
                Dialogues.Add(new EnemyCommands(TSenemy4, 1, 10000));
                Dialogues.Add(new Dialogue(2.0));
                FortDoor.Close();
            }

            // Judging waits for Dialogues to finish. If any target is still alive, Johnny's HP
            // drops to 0. Otherwise isKickable, false until now, acts as a once-only flag: it is
            // set here, so the long cutscene below is queued a single time.
            if (TrickshotEvent && !Dialogues.isRunning())
            {
                if (TSenemy1.alive || TSenemy2.alive || TSenemy3.alive || TSenemy4.alive)
                {
                    Johnny.HP = 0;
                }
                else if(!BoomCannon.isKickable)
                {
                    BoomCannon.isKickable = true;
                    Johnny.hasGeorge = true;
                    // Clearing theEnemies drops every remaining enemy, including the dead targets.
                    // The fields still hold the targets, so the alive check above keeps reading
                    // false.
                    theEnemies.Clear();
                    WatchTower1.StopSight = true;
                    WatchTower2.StopSight = true;

                    Civilian leftSoldier, rightSoldier, macleane;

                    // Everything below is only queued here. Dialogues plays it over later frames,
                    // so Johnny, the camera and the soldiers move in the queued order rather than
                    // now.
                    Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, true));
                    Dialogues.Add(new Dialogue(1,ref Sprites,Color.White));
                    // Johnny's walk path has two points taken from his foot box centre: first 120
                    // px lower, then 40 px left of that, each with moveTrack.Track subtracted. For
                    // example, a foot centre of (400, 300) with Track (-757, -867) gives (1157,
                    // 1287) and then (1117, 1287).
                    Dialogues.Add(new JohnnyCommands(new List<Vector2>() { new Vector2(Johnny.FootCollision.Center.X -moveTrack.Track.X,Johnny.FootCollision.Center.Y +120-moveTrack.Track.Y),new Vector2(Johnny.FootCollision.Center.X - 40-moveTrack.Track.X,Johnny.FootCollision.Center.Y +120-moveTrack.Track.Y) }, ref moveTrack, ref Johnny));
                    Dialogues.Add(new Dialogue(1.5));
                    Dialogues.Add(new Dialogue(Character.Johnny,"That's his chest alright.",10, ref Sprites,true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"Now to just get my map and get out of here.",10, ref Sprites,true));
                    Dialogues.Add(new Dialogue(1.0));
                    Dialogues.Add(new HitObjectCommands(ref GeorgesChest));
                    Dialogues.Add(new Dialogue(Character.Johnny,"What in the-", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "Ohhhh boy! Sure was cramped in there.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"What's going on here? Where's my map!?", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"No maps. Just me!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"The name's George Prickleson. Thanks for helping me out mister.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"You can call me Johnny.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"Now, George, what were you doing locked in a chest? And talk fast.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "Well first I was trying to get out, but then I gave up and took a nap.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"I mean WHY. WHY were you in the chest?", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "Well, a man in a nice suit came to town and asked to see the sheriff.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"Then I came to see him, on account of I'm the sheriff!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"I bet you are.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"He had a lot of friends. Then they started laughing and threw me in that chest.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"Well, George. Looks like you and me are in some hot water.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"That man in the nice suit is a crook, and he stole my map. And I'd say he stole your town, too.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"Oh no!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"Oh yes. And we have to get out of here fast. If anyone catches us here...", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Macleane,"Right up this way! Right here!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"That voice.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "That sounds like him!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"That sounds like we've been set up.", 10, ref Sprites, true));
                    // CalculateScreenPos is read now, while queuing, so every pan target here is
                    // fixed from the camera position at this frame. It is not taken from wherever
                    // the camera is when the step plays. This pan goes 620 px down, and later ones
                    // return to the same spot or go 650 px down.
                    Dialogues.Add(new CameraCommands(moveTrack, new Vector2(this.moveTrack.CalculateScreenPos().X, this.moveTrack.CalculateScreenPos().Y + 620),1, 5));
                    Dialogues.Add(new Dialogue(1.0));

                    // This form of EnemyCommands creates a civilian and passes theEnemies, a
                    // waypoint list, moveTrack and enemyCount by reference. leftSoldier,
                    // rightSoldier and macleane are kept so later steps can move them again.
                    Dialogues.Add(new EnemyCommands(leftSoldier = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(14.3, 26), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>() { Background.GetCoordinate(14.5, 23.0) }, false, moveTrack, ref enemyCount));

                    Dialogues.Add(new EnemyCommands(rightSoldier = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(15.3, 27), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>() { Background.GetCoordinate(15.5, 22.6) }, false, moveTrack, ref enemyCount));
                    Dialogues.Add(new Dialogue(1.0));

                    Dialogues.Add(new EnemyCommands(macleane = new Civilian(Sprites.ThreePieceMacleane, ref Sprites, 1, Background.GetCoordinate(16.0, 26), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>() { Background.GetCoordinate(16.2, 23.9) }, false, moveTrack, ref enemyCount));
                    Dialogues.Add(new Dialogue(1.0));
                    Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "He's in there. Oversized bandana, orange hat. Rather ugly, too.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "I swear I've seen him before. Maybe in the wanted posters. That's it... ", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "It's Johnny Outlaw!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "He must be the one who attacked your fort and stole your explosives. Such barbarism!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier, "We'll take it from here.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier, "You need to get a safe distance away while you can.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Certainly! I must get going now anyway.", 10, ref Sprites, true));
                    // This overload takes only the existing civilian and a new waypoint list, here
                    // sending Macleane back down to row 27.
                    Dialogues.Add(new EnemyCommands(macleane,
                        new List<Vector2>() { Background.GetCoordinate(16.2, 27.0) }, false));
                    Dialogues.Add(new Dialogue(2.0));

                    Dialogues.Add(new Dialogue(Character.Soldier,"You think it's really him? You think we caught him in our own fort?", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"Outlaw? Well, I hoped he'd get caught, but I didn't want to do the catching.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"I don't get what the big deal is. He doesn't seem too bright.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"You don't have to be smart to be dangerous.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"I hear you. Let's just hold position here until the Major arrives.", 10, ref Sprites, true));
                    // Each soldier gets two more points: the left one stays on column 14.5, and
                    // the right one moves to column 16.7.
                    Dialogues.Add(new EnemyCommands(leftSoldier, new List<Vector2>() { Background.GetCoordinate(14.5, 22.3), Background.GetCoordinate(14.5, 23.0) }, false));
                    Dialogues.Add(new EnemyCommands(rightSoldier, new List<Vector2>() { Background.GetCoordinate(16.7, 22.6), Background.GetCoordinate(16.7, 23.0) }, false));

                    Dialogues.Add(new CameraCommands(moveTrack, new Vector2(this.moveTrack.CalculateScreenPos().X, this.moveTrack.CalculateScreenPos().Y), 1, 6));
                    Dialogues.Add(new Dialogue(Character.Johnny, "Great. Macleane's getting away and he's leaving us with the bill.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"That's OK, Johnny. The army is here, they'll help us out!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "I'm sure the Major will take care of us.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"George, there's something I should tell you.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"The army doesn't really like me too much.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"Why would the army be mad at you? Did ya do somethin' wrong?", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "What? No! Of course not. Yer makin' me sad. I thought you trusted me, George.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"Sorry, Johnny. I trust you! I didn't mean it! Aww man I'm sorry.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "It's OK. I'll tell you why they hate me, George.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "It's because I'm just too nice.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "I travel around from town to town helping people who need help.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "Sometimes, I help people who the army doesn't like.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "But I just have to help them! I can't ignore a person in need.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "How can they hate you for being nice! That makes me maaaad!",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "The army is full of big dumb meanies. I oughtta tell the Major he's wrong!",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "No, no. Don't bother with that.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "But Johnny, you're not a bad guy. You're a hero! A real cowboy hero!",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "Army doesn't care about heroes. They only care about their \"rules.\"",10, ref Sprites, true));

                    Dialogues.Add(new Dialogue(Character.Soldier, "Attention!!",10, ref Sprites, true));
                    Dialogues.Add(new EventCommands(ref soundManager.ManMountain, ref soundManager));
                    // This two-argument EnemyCommands on macleane is queued right after the music
                    // event and before the next downward pan.
                    Dialogues.Add(new EnemyCommands(macleane, theEnemies));
                    Dialogues.Add(new CameraCommands(moveTrack, new Vector2(this.moveTrack.CalculateScreenPos().X, this.moveTrack.CalculateScreenPos().Y + 650), 1, 6));
                    Dialogues.Add(new Dialogue(2));
                    // Four more soldiers arrive in two pairs starting at (14.9, 26) and (15.5,
                    // 26). The first pair spreads along row 24.5, and the second pair, after a 1.5
                    // pause, spreads along row 25.5, ending between columns 13.5 and 17.3.
                    Dialogues.Add(new EnemyCommands(new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(14.9, 26), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>(){ Background.GetCoordinate(15.1, 24.5), Background.GetCoordinate(14.0, 24.5), Background.GetCoordinate(14.1, 24.5)}, false, moveTrack, ref enemyCount));
                    Dialogues.Add(new EnemyCommands(new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(15.5, 26), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>(){ Background.GetCoordinate(15.7, 24.5), Background.GetCoordinate(16.8, 24.5), Background.GetCoordinate(16.7, 24.5)}, false, moveTrack, ref enemyCount));
                    Dialogues.Add(new Dialogue(1.5));
                    Dialogues.Add(new EnemyCommands(new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(15.5, 26), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>() { Background.GetCoordinate(15.7, 25.5), Background.GetCoordinate(17.3, 25.5), Background.GetCoordinate(17.3, 25.5) },
                        false, moveTrack, ref enemyCount));
                    Dialogues.Add(new EnemyCommands(new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(14.9, 26), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>() { Background.GetCoordinate(15.1, 25.5), Background.GetCoordinate(13.5, 25.5), Background.GetCoordinate(13.6, 25.5) },
                        false, moveTrack, ref enemyCount));
                    Dialogues.Add(new Dialogue(1.5));

                    // Major Blood walks in through row 23.5 to row 23.79 before his lines.
                    Dialogues.Add(new EnemyCommands(new Civilian(Sprites.MajorBlood, ref Sprites, 1, Background.GetCoordinate(14.7, 26), movementTrack, ref Events, ref theEnemies),
                        theEnemies, new List<Vector2>() { Background.GetCoordinate(15.5, 23.5), Background.GetCoordinate(15.5, 23.79) }, false, moveTrack, ref enemyCount));
                    Dialogues.Add(new Dialogue(3));
                    Dialogues.Add(new Dialogue(Character.Soldier,"Sir! We have contained the infiltrators.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"Let's make this quick. I've already reserved a time for them at the gallows.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"Yes sir!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"Now, tell me what you know.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"We've positively identified the attacker as wanted man John Outlaw.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"One man?",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"The guards on duty said there were too many bandits to count. His gang just... abandoned him.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"Hm. A curious development.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"We will ponder it at a more opportune time. For now, we must apprehend as many as possible.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"Secure the outer ramparts. And you, take your unit and mount up.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood, "Every man in a five mile radius of the fort is to be detained.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Soldier,"Yes sir, Major Blood, Sir!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood, "As for this Outlaw, he must be captured alive.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood, "Due to the danger he presents, we will wait until he surrenders voluntarily.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood, "Block the exits. All of them.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood, "When you are in position I will commence communications with the perpetrator.",10, ref Sprites, true));
                    Dialogues.Add(new CameraCommands(moveTrack, new Vector2(this.moveTrack.CalculateScreenPos().X, this.moveTrack.CalculateScreenPos().Y), 1, 6));
                    Dialogues.Add(new Dialogue(2));
                    Dialogues.Add(new Dialogue(Character.Johnny,"We've got to get out of here.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George,"Oh no! Oh no!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny,"Keep it together George.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"Outlaw! I am Major Erasmus Blood, responsible for the security of the Western Territory.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood, "You are currently in violation of Federal Statute 1.0.125.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"Unauthorized access of a military base for purposes deemed nefarious.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"In addition to this present crime, you are also considered a fugitive.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Blood,"If you surrender peaceably you will receive leniency in your processing.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "That sure sounds like a good idea.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "George, you're gonna have to trust me. Surrender is a bad idea.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "I'm going to get out of here and I'm going after the real crook, Macleane.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "Wowie! You think like a hero, Johnny! I knew you were a hero!",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "That's right, I am. And I need your help to escape and track him down.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "Really? Oh boy! I always wanted to be a hero.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "That's why I became a sheriff in the first place!",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "But how do we get out of here?",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "I'll think of something. Just hold tight.",10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "You got it!",10, ref Sprites, true));
                }
            }

            // Kick the cannon
            if (BoomCannon.isKicked)
            {
                // A cannonball is added on every frame where isKicked is true. It starts 50 px
                // right and 15 px below the cannon centre, and a second point 2 px further right
                // sets its direction.
                BoomCannon.SpriteSheet.Animate(0, false);
                this.FiredBullets.Add(new CannonBall(Sprites, new Vector2(BoomCannon.center.X + 50,
                    BoomCannon.center.Y + 15), new Vector2(BoomCannon.center.X + 52, BoomCannon.center.Y + 15), false, 1, this.movementTrack, gameTime, BoomCannon));

            }

            // On each frame Johnny holds George inside CheerZone, Animate is called with 0 and
            // true on all four cheer civilians.
            if (CheerZone.triggered && Johnny.hasGeorge)
            {
                foreach (Civilian c in CheerSquad)
                {
                    c.SpriteSheet.Animate(0, true);
                }
            }

            if (EndZone2.triggered)
            {
                // Reaching the far end zone opens FBExit. EndZone2 is taken out of Triggers, but
                // its centre is still read by the progress meter below.
                Triggers.Remove(EndZone2);
                FBExit.Open();
            }

            if (FBStart.triggered)
            {
                // FBStart's flag is cleared by hand and the trigger removed, so this setup runs
                // once. The meter below relies on triggeredOnce, which nothing here resets.
                // TheReceiver and the cheer squad only join theEnemies now, and the receiver takes
                // over the boss bar.
                this.FBStart.triggered = false;
                Triggers.Remove(FBStart);
                theEnemies.Add(TheReceiver);
                Interface.theBoss = TheReceiver;
                Interface.ShowBossBar = true;
                foreach (Civilian c in CheerSquad)
                {
                    theEnemies.Add(c);
                }
            }

            if (Johnny.hasGeorge && FBStart.triggeredOnce && TheReceiver.HP > 0)
            {
                // The receiver's HP serves as a progress meter: 100 minus the percentage of the
                // way Johnny has gone from EndZone's centre Y to EndZone2's centre Y. For example,
                // with EndZone at 1600, EndZone2 at 5360 and Johnny at 3480, the fraction is 0.5
                // and HP becomes 50. At 5360 HP reaches 0, and updates stop because HP must be
                // above 0. Above EndZone the fraction is negative and HP exceeds 100. The int cast
                // truncates toward zero.
                TheReceiver.HP = 100 - (int)(100.0f * ((Johnny.center.Y - EndZone.GetCenter().Y) / (EndZone2.GetCenter().Y - EndZone.GetCenter().Y)));
            }
            else if (TheReceiver.hasGeorge && TheReceiver.HP > 0)
            {
                // The same formula follows TheReceiver's centre when it holds George. Johnny's
                // branch is checked first, so it wins if both conditions hold.
                TheReceiver.HP = 100 - (int)(100.0f * ((TheReceiver.center.Y - EndZone.GetCenter().Y) / (EndZone2.GetCenter().Y - EndZone.GetCenter().Y)));
            }
        }
    }
}
