/*
 * Builds and runs the Cowboyopolis level: the constructor stores the shared player, object, enemy,
 * event and sprite references handed in by the caller, and Initialize fills the level from map and
 * reader files before adding hand-placed doors, switches, barrels, hostages, boundary walls and
 * twenty shooting-gallery targets. Update runs each frame and drives a state machine over the
 * ShootingGallery trigger flags, moving the camera track, pinning Johnny and starting, rerunning
 * or finishing the gallery through the synchronizer. ResetShootingGallery and Initialize both
 * build the same target list through CreateGalleryEnemy. Initialize must run before Update, since
 * Update reads ShootingGallery, Syncher and GalleryResetSwitch, which only Initialize assigns.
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
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
namespace JohnnyOutlaw
{
    /// <summary>
    /// Level whose puzzle state lives in the fields below; everything else it touches is shared
    /// with the caller through the references copied in the constructor.
    /// </summary>
    class Cowboyopolis : Level
    {
        /// <summary>
        /// FSwitchDoor1 to FSwitchDoor3 are each opened by one foot switch; GalleryDoor opens only
        /// when the gallery ends through the CheckComplete branch in Update.
        /// </summary>
        Door FSwitchDoor1, FSwitchDoor2, FSwitchDoor3, GalleryDoor;
        /// <summary>
        /// Fires once when Johnny enters the gallery; its triggered, triggeredOnce,
        /// alreadyTriggered and finished flags hold the gallery's whole state between frames.
        /// </summary>
        Trigger ShootingGallery;
        /// <summary>
        /// Replaced with a new instance each time the gallery is reset, so every round starts from
        /// freshly built targets.
        /// </summary>
        ShootingGallerySynchronizer Syncher;
        /// <summary>
        /// Turned on when the gallery starts and off when a round ends; stepping on it while no
        /// round is running starts a new round.
        /// </summary>
        FootSwitch GalleryResetSwitch;

        public Cowboyopolis(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {          
            // Stores the caller's lists and holders rather than copies, so objects and enemies
            // added by this level are seen by the rest of the game.
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            // ScreenCode identifies this level to the shared Level code; completed stays false
            // until something sets it, after which Update ends the level once dialogue finishes.
            ScreenCode = 6;
            completed = false;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);
            // The background is read first because its width and height size the foreground grids
            // and are handed to every reader below.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("Cowboyopolis"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("Cowboyopolis", true), graphics, ref Triggers, ref Background, Events);
            // The fore-foreground reader gets the map size divided by 80 in each direction rather
            // than the pixel size.
            ForeForeground = new ForerGroundReader().ReadIn("Cowboyopolis", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            //An object and a list containing it are passed to every other object, because
            //an object can interract with a different object by changing its Active bool,
            //so all of the objects need to be able to interract with each other


            Johnny.Reset();
            // Starting camera offset for this level; movementTrack keeps a copy that the readers
            // and gallery targets use to turn map coordinates into screen positions.
            moveTrack.Track = new Vector2(0, -908);
            movementTrack = moveTrack.Track;
            new EnemyReader().ReadIn("Cowboyopolis", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("Cowboyopolis", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Depth sorting runs before the hand-placed objects below are appended, so those keep
            // their insertion order at the end of the list.
            new DepthSorter().Sort(ref Objects);
            Objects.Add(new HitObjects(Sprites.HotelStairs, 0, Background.GetCoordinate(19, 8), true, false, false, true, ref Events, ref gameTime));
            Objects.Add(new HitObjects(Sprites.HotelCounter, 0, Background.GetCoordinate(20.8, 10), true, false, false, true, ref Events, ref gameTime));
            Objects.Add(new HitObjects(Sprites.HotelCounter2, 0, Background.GetCoordinate(21.55, 10), true, false, false, true, ref Events, ref gameTime));
            Objects.Add(new HitObjects(Sprites.PotCactus, 0, Background.GetCoordinate(17.2, 8.7), true, false, false, true, ref Events, ref gameTime));
            // The two vertical doors get a custom height of 85 and a deathAlpha of 150 right after
            // being added.
            Objects.Add(FSwitchDoor1 = new Door(Sprites.CabinDoorVertM, true, false, Background.GetCoordinate(18.8, 20), ref Events, ref myGameTime, true, ref Johnny));
            FSwitchDoor1.AlternateHeight = 85;
            FSwitchDoor1.deathAlpha = 150;
            Objects.Add(FSwitchDoor2 = new Door(Sprites.CabinDoorVertM, true, false, Background.GetCoordinate(20, 20), ref Events, ref myGameTime, true, ref Johnny));
            FSwitchDoor2.AlternateHeight = 85;
            FSwitchDoor2.deathAlpha = 150;
            // Placed one pixel left and up of the tile corner at column 27, row 32, then pushed
            // down by the height of the door sprite's foot box so the door stands on that tile.
            Objects.Add(FSwitchDoor3 = new Door(Sprites.CabinDoor, true, false, new Vector2(Background.GetX(27) - 1, Background.GetY(32) - 1 + Sprites.CabinDoor.FootBox(Background.GetCoordinate(0, 0)).Height), ref Events, ref myGameTime, false, ref Johnny));

            FootSwitch doorSwitch1, doorSwitch2, doorSwitch3, holeSwitch;
            //This switch opens FSwitchDoor1 when Johnny has a body weight or boxWeight
            Objects.Add(doorSwitch1 = new FootSwitch(Sprites.Footswitch, Background.GetCoordinate(19.2, 21.3), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            doorSwitch1.AddWalls(new List<Door> { FSwitchDoor1 });
            //This switch opens FSwitchDoor2 when Johnny has a body weight or boxWeight
            Objects.Add(doorSwitch2 = new FootSwitch(Sprites.Footswitch, Background.GetCoordinate(19.2, 22.3), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            doorSwitch2.AddWalls(new List<Door> { FSwitchDoor2 });
            //This switch opens FSwitchDoor3 when Johnny has a body weight or boxWeight    
            Objects.Add(doorSwitch3 = new FootSwitch(Sprites.Footswitch, Background.GetCoordinate(25, 32.2), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            doorSwitch3.AddWalls(new List<Door> { FSwitchDoor3 });
            //This switch lets Johnny bring the kickbox out of the hole
            Objects.Add(holeSwitch = new FootSwitch(Sprites.Footswitch, Background.GetCoordinate(17.1, 33), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            //This kickbarrel explodes when it falls into the hole, requiring a new spawn
            Kickable holeBarrel;
            Objects.Add(holeBarrel = new Kickable(Sprites.Barrel, 400, Background.GetCoordinate(18, 34), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites));
            // Links the barrel to holeSwitch so the switch can bring it back out after it falls
            // into the hole.
            holeBarrel.AddFootSwitch(holeSwitch);
            //This object explodes within the burning hole if its double barrel is shot
            ExplodingObject explodingBarrel;
            SpikeSwitch tntSwitch;
            Objects.Add(explodingBarrel = new ExplodingObject(Sprites.explodingbarrel, 5, Background.GetCoordinate(14, 26.5), ref Sprites, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime, ref controls, ref Background));
            Objects.Add(tntSwitch = new SpikeSwitch(Sprites.TNTSwitch, Background.GetCoordinate(16, 20), ref Events, false, ref myGameTime, false));
            explodingBarrel.AddSwitch(tntSwitch);
            // Both TNT switches for the first barrel get a reset time of .1, so either one can set
            // it off again; the switch for the second barrel has none.
            tntSwitch.AddResetTime(.1);
            Objects.Add(tntSwitch = new SpikeSwitch(Sprites.TNTSwitch, Background.GetCoordinate(22, 20), ref Events, false, ref myGameTime, false));
            explodingBarrel.AddSwitch(tntSwitch);
            tntSwitch.AddResetTime(.1);

            //This object is not destroyed by the fire below
            Objects.Add(explodingBarrel = new ExplodingObject(Sprites.explodingbarrel, 5, Background.GetCoordinate(12, 9), ref Sprites, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime, ref controls, ref Background));
            Objects.Add(tntSwitch = new SpikeSwitch(Sprites.TNTSwitch, Background.GetCoordinate(17.3, 7), ref Events, false, ref myGameTime, false));
            explodingBarrel.AddSwitch(tntSwitch);
            
            // An 80 by 80 pixel zone at column 42, row 8, tinted so the player can see where the
            // gallery starts.
            Triggers.Add(ShootingGallery = new Trigger(new Rectangle(Background.GetX(42), Background.GetY(8), 80, 80),false));
            ShootingGallery.HighlightTrigger(Color.BlanchedAlmond, Sprites.pixel);
            // The reset switch is created with false, unlike the puzzle switches, and only Update
            // turns it on and off.
            Objects.Add(GalleryResetSwitch = new FootSwitch(Sprites.Footswitch, Background.GetCoordinate(42.2,7.1), false, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            // GalleryDoor uses the same one-pixel and foot-box placement as FSwitchDoor3, at
            // column 40, row 4.
            Objects.Add(GalleryDoor = new Door(Sprites.CabinDoor, true, false, new Vector2(Background.GetX(40) - 1, Background.GetY(4) - 1 + Sprites.CabinDoor.FootBox(Background.GetCoordinate(0, 0)).Height), ref Events, ref myGameTime, true, ref Johnny));
            Civilian hostage;
            // Each of the five civilians is added to the enemy list and then made a hostage with
            // the value 3.
            theEnemies.Add(hostage = new Civilian(Sprites.Samson,ref Sprites,5,Background.GetCoordinate(11,7),movementTrack,ref Events,ref theEnemies));
            hostage.makeHostage(3, ref controls);
            theEnemies.Add(hostage = new Civilian(Sprites.ThirstyHostage, ref Sprites, 5, Background.GetCoordinate(9, 27), movementTrack, ref Events, ref theEnemies));
            hostage.makeHostage(3, ref controls);
            theEnemies.Add(hostage = new Civilian(Sprites.ThirstyHostage, ref Sprites, 5, Background.GetCoordinate(16, 28), movementTrack, ref Events, ref theEnemies));
            hostage.makeHostage(3, ref controls);
            theEnemies.Add(hostage = new Civilian(Sprites.ThirstyHostage, ref Sprites, 5, Background.GetCoordinate(27, 32), movementTrack, ref Events, ref theEnemies));
            hostage.makeHostage(3, ref controls);
            theEnemies.Add(hostage = new Civilian(Sprites.ThirstyHostage, ref Sprites, 5, Background.GetCoordinate(50, 3), movementTrack, ref Events, ref theEnemies));
            hostage.makeHostage(3, ref controls);
            // Four one-pixel walls along the left, top, right and bottom edges of the map, which
            // keep objects from leaving it.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));
            //The column of enemies for the shooting gallery
            SynchedEnemy
            r1 = CreateGalleryEnemy(13, 41, 3, 3, 20, new Vector2(4, 7), null, 700, ref gameTime),
            r2 = CreateGalleryEnemy(13, 49, 3, 3, 20, new Vector2(4, 7), r1.theEnemy, -700, ref gameTime),
            r3 = CreateGalleryEnemy(6, 49, 2.5, 8, 20, new Vector2(8, 20), r1.theEnemy, -700, ref gameTime),
            r4 = CreateGalleryEnemy(6, 49, 2.5, 9, 20, new Vector2(9, 20), r1.theEnemy, -700, ref gameTime),
            r5 = CreateGalleryEnemy(6, 41, 3.2, 10, 20, new Vector2(10, 20), r1.theEnemy, 700, ref gameTime),
            r6 = CreateGalleryEnemy(6, 41, 3.2, 11, 20, new Vector2(11, 20), r1.theEnemy, 700, ref gameTime),
            r7 = CreateGalleryEnemy(13, 49, 3, 15, 20, new Vector2(16, 17.5f), r1.theEnemy, -700, ref gameTime),
            r8 = CreateGalleryEnemy(13, 41, 3.4, 18, 24, new Vector2(19.6f, 21), r1.theEnemy, 700, ref gameTime),
            r9 = CreateGalleryEnemy(13, 49, 2.5, 18, 24, new Vector2(19.6f, 21), r1.theEnemy, -700, ref gameTime),
            r10 = CreateGalleryEnemy(13, 49, 2.5, 21, 26, new Vector2(21.7f, 23), r1.theEnemy, -700, ref gameTime),
            r11 = CreateGalleryEnemy(13, 41, 3.4, 21, 26, new Vector2(21.7f, 23), r1.theEnemy, 700, ref gameTime),
            r12 = CreateGalleryEnemy(6, 41, 2.5, 26, 32, new Vector2(26, 32), null, 700, ref gameTime),
            r13 = CreateGalleryEnemy(6, 41, 3, 27, 32, new Vector2(27, 32), null, 700, ref gameTime),
            r14 = CreateGalleryEnemy(6, 41, 3.5, 28, 33, new Vector2(28, 33), null, 700, ref gameTime),
            r15 = CreateGalleryEnemy(6, 49, 2.75, 27, 33, new Vector2(27, 33), null, -700, ref gameTime),
            r16 = CreateGalleryEnemy(6, 49, 3.25, 28, 34, new Vector2(28, 34), null, -700, ref gameTime),
            r17 = CreateGalleryEnemy(6, 49, 3.75, 29, 34, new Vector2(29, 35), null, -700, ref gameTime),
            r18 = CreateGalleryEnemy(13, 41, 2.5, 34, 40, new Vector2(35.5f, 37.9f), null, 700, ref gameTime),
            r19 = CreateGalleryEnemy(13, 41, 3.75, 34, 40, new Vector2(35.5f, 37.9f), null, 700, ref gameTime),
            r20 = CreateGalleryEnemy(13, 49, 3, 34, 40, new Vector2(35.5f, 37.9f), null, -700, ref gameTime);
            // Built here but not started; Update starts it when Johnny enters the trigger.
            Syncher = new ShootingGallerySynchronizer(new List<SynchedEnemy> { r1, r2, r3, r4, r5, r6, r7, r8, r9, r10, r11, r12, r13, r14, r15, r16, r17, r18, r19, r20 });
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            soundManager.setBGMusic(soundManager.Ragtime);
            initialized = true;
        }

        /// <summary>
        /// Adds nothing to the base checkpoint load, so the gallery flags and synchronizer are not
        /// restored from the save data.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
        }
        public override void Update(double gameTime)
        {
            // Refreshes the civilian display every frame from enemyCount, which is passed by
            // reference.
            Interface.ShowCivs(ref enemyCount);
            // First entry: the trigger is taken out of Triggers so it cannot fire again, and its
            // flags move the gallery into the running state.
            if (ShootingGallery.triggered)
            {
                Triggers.Remove(ShootingGallery);
                ShootingGallery.triggered = false;
                ShootingGallery.triggeredOnce = true;
                ShootingGallery.alreadyTriggered = true;
                GalleryResetSwitch.TurnOn();
                Johnny.posOnly = true;
                // Johnny's position is converted back to the old track, then forward to the new
                // one, so he shifts by the difference. From the starting track (0, -908) to
                // (-3145, 0), he moves by (-3145, 908).
                Johnny.position -= movementTrack;
                moveTrack.Track = new Vector2(-3145, 0);
                movementTrack = moveTrack.Track;
                Johnny.position += movementTrack;
                // Start gets the double gameTime passed to Update, while the reset path passes
                // myGameTime.totalSeconds.
                Syncher.Start(gameTime, movementTrack, ref theEnemies, ref Johnny);
            }
            // Johnny stays pinned for every frame between the first entry and the end of the
            // gallery, including the pause between rounds.
            if (ShootingGallery.alreadyTriggered && !ShootingGallery.finished)
            {
                Johnny.posOnly = true;
            }
            // Stepping on the reset switch starts a new round only while no round is running;
            // triggeredOnce is set first so the next check in this frame updates the new
            // synchronizer.
            if (GalleryResetSwitch.Triggered && !ShootingGallery.triggeredOnce)
            {
                ShootingGallery.triggeredOnce = true;
                ResetShootingGallery(myGameTime);
            }
            if (ShootingGallery.triggeredOnce && !ShootingGallery.finished)
            {
                // A true result from Syncher.Update ends the round. The reset switch goes off,
                // then either the gallery ends and the door opens, or triggeredOnce is cleared so
                // the reset switch can start another round.
                if (Syncher.Update(gameTime))
                {
                    GalleryResetSwitch.TurnOff();
                    // The value 17 is passed to CheckComplete, and success is permanent because
                    // finished is never cleared in this code.
                    if (Syncher.CheckComplete(17))
                    {
                        ShootingGallery.finished = true;
                        GalleryDoor.Open();
                        Syncher.Clear(ref theEnemies);
                    }
                    else
                    {
                        ShootingGallery.triggeredOnce = false;
                    }
                }
                Johnny.posOnly = true;
            }
            // Waiting for the dialogue queue to empty means the level ends only after any closing
            // dialogue has played.
            if (completed && !Dialogues.isRunning())
            {
                Complete(ref controls, ref Events);
            }
        }
        /// <summary>
        /// Removes the current targets from the enemy list before building new ones, so targets
        /// from an earlier round do not stay in play. It is called with myGameTime, not the double
        /// Update receives.
        /// </summary>
        public void ResetShootingGallery(MyGameTime gameTime)
        {
            Syncher.Clear(ref theEnemies);
            SynchedEnemy
            r1 = CreateGalleryEnemy(13, 41, 3, 3, 20, new Vector2(4, 7), null, 700, ref gameTime),
            r2 = CreateGalleryEnemy(13, 49, 3, 3, 20, new Vector2(4, 7), r1.theEnemy, -700, ref gameTime),
            r3 = CreateGalleryEnemy(6, 49, 2.5, 8, 20, new Vector2(8, 20), r1.theEnemy, -700, ref gameTime),
            r4 = CreateGalleryEnemy(6, 49, 2.5, 9, 20, new Vector2(9, 20), r1.theEnemy, -700, ref gameTime),
            r5 = CreateGalleryEnemy(6, 41, 3.2, 10, 20, new Vector2(10, 20), r1.theEnemy, 700, ref gameTime),
            r6 = CreateGalleryEnemy(6, 41, 3.2, 11, 20, new Vector2(11, 20), r1.theEnemy, 700, ref gameTime),
            r7 = CreateGalleryEnemy(13, 49, 3, 15, 20, new Vector2(16, 17.5f), r1.theEnemy, -700, ref gameTime),
            r8 = CreateGalleryEnemy(13, 41, 3.4, 18, 24, new Vector2(19.6f, 21), r1.theEnemy, 700, ref gameTime),
            r9 = CreateGalleryEnemy(13, 49, 2.5, 18, 24, new Vector2(19.6f, 21), r1.theEnemy, -700, ref gameTime),
            r10 = CreateGalleryEnemy(13, 49, 2.5, 21, 26, new Vector2(21.7f, 23), r1.theEnemy, -700, ref gameTime),
            r11 = CreateGalleryEnemy(13, 41, 3.4, 21, 26, new Vector2(21.7f, 23), r1.theEnemy, 700, ref gameTime),
            r12 = CreateGalleryEnemy(6, 41, 2.5, 26, 32, new Vector2(26, 32), null, 700, ref gameTime),
            r13 = CreateGalleryEnemy(6, 41, 3, 27, 32, new Vector2(27, 32), null, 700, ref gameTime),
            r14 = CreateGalleryEnemy(6, 41, 3.5, 28, 33, new Vector2(28, 33), null, 700, ref gameTime),
            r15 = CreateGalleryEnemy(6, 49, 2.75, 27, 33, new Vector2(27, 33), null, -700, ref gameTime),
            r16 = CreateGalleryEnemy(6, 49, 3.25, 28, 34, new Vector2(28, 34), null, -700, ref gameTime),
            r17 = CreateGalleryEnemy(6, 49, 3.75, 29, 34, new Vector2(29, 35), null, -700, ref gameTime),
            r18 = CreateGalleryEnemy(13, 41, 2.5, 34, 40, new Vector2(35.5f, 37.9f), null, 700, ref gameTime),
            r19 = CreateGalleryEnemy(13, 41, 3.75, 34, 40, new Vector2(35.5f, 37.9f), null, 700, ref gameTime),
            r20 = CreateGalleryEnemy(13, 49, 3, 34, 40, new Vector2(35.5f, 37.9f), null, -700, ref gameTime);
            Syncher = new ShootingGallerySynchronizer(new List<SynchedEnemy> { r1, r2, r3, r4, r5, r6, r7, r8, r9, r10, r11, r12, r13, r14, r15, r16, r17, r18, r19, r20 });
            // Starts the new round at once, using the current camera track, which is the gallery's
            // track by then.
            Syncher.Start(gameTime.totalSeconds, movementTrack, ref theEnemies, ref Johnny);
        }

        //Builds one gallery target and sends it sideways from the anchor enemy (or from itself when no anchor is given)
        SynchedEnemy CreateGalleryEnemy(int type, double column, double row, double start, double end, Vector2 window, GalleryEnemies anchor, float offset, ref MyGameTime gameTime)
        {
            // GalleryEnemies gets health 1 at the tile point (column, row). start and end are
            // passed to SynchedEnemy as given, with window as the only entry in its list.
            SynchedEnemy synched = new SynchedEnemy(new GalleryEnemies(type, ref Sprites, 1, Background.GetCoordinate(column, row), movementTrack, ref Events, ref gameTime), start, end, new List<Vector2> { window });
            if (anchor == null)
                anchor = synched.theEnemy;
            // The one destination is the anchor's collision-rect center moved by offset in X and
            // corrected by the current track. For example, a center of (1000, 500) with offset 700
            // under track (0, -908) gives (1700, 1408, 0). Targets anchored to r1 therefore all
            // head to r1's height.
            synched.theEnemy.AddDestinations(new List<Vector3> { new Vector3(anchor.CollisionRect.Center.X + offset - movementTrack.X, anchor.CollisionRect.Center.Y - movementTrack.Y, 0) }, movementTrack, false);
            return synched;
        }
    }
}
