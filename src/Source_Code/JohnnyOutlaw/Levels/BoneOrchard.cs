/*
 * Builds and runs one level. The constructor keeps the shared bullet, object and enemy lists, the
 * player and the managers. Initialize loads the tile maps, reads enemies and objects, walls in the
 * map edges, attaches switches to platforms by index and sets up two cannon spawners, two trigger
 * boxes, the boss, the opening dialogue, music and weather. Update fires the cannons only while
 * their trigger is set, finishes the level once it is completed and no dialogue is running, and
 * locks the camera once when the boss trigger fires. Initialize must run before Update, since
 * Update reads the spawners and triggers that Initialize creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class BoneOrchard : Level
    {
        /// <summary>
        /// Cannon spawners built in Initialize and driven from Update; BS3 is declared here but is
        /// never assigned or used.
        /// </summary>
        private BulletSpawner BS1;
        private BulletSpawner BS2;
        private BulletSpawner BS3;
        /// <summary>
        /// Trigger box whose triggered flag switches BS1 and BS2 on and off every frame.
        /// </summary>
        private Trigger BSstarter;
        /// <summary>
        /// Trigger box that is removed after it fires, so it resizes the camera bounds only once.
        /// </summary>
        private Trigger BossTrigger;
        private DoomTrain TrainBoss;

        //constructor
        public BoneOrchard(ref Player thePlayer,
            ContentManager theContent, ref Controls controls,
            ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist,
            ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            // The track follows the player within the viewport; Initialize overwrites its starting
            // position.
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            ScreenCode = 9;
            // Update calls Complete only after this flag turns true.
            completed = false;
        }

        //initializes the level
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);

            //creates background and calculates the height and width
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("BoneOrchard"), ref Objects, graphics, Events);
            // The height and width are stored because the boundary walls, the readers and the
            // fore-foreground all size themselves from them.
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();

            //creates foreground
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("BoneOrchard", true), graphics, ref Triggers, ref Background, Events);

            //initiallizes more foreground
            ForeForeground = new ForerGroundReader().ReadIn("BoneOrchard", Sprites.TileLoader, BackgroundWidth/80, BackgroundHeight/80, graphics, ref Triggers, Events);

            //sets the dimensions for finding offscreen objects
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            //reverses the player's direction, sets them off screen, and resets their sprinting
            Johnny.Reset();

            //sets the track in the bottom left corner
            moveTrack.Track = new Vector2(-Background.GetX(10), -(Background.GetHeight() - 600));
            // Vector2 is a struct, so this field holds a copy and does not follow later changes to
            // moveTrack.Track.
            movementTrack = moveTrack.Track;

            //reads in enemies and objects from the txt files
            new EnemyReader().ReadIn("BoneOrchard", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            // Objects read here, and enemies read just above, are depth-sorted next; the walls and
            // switches added below come after that sort.
            new ObjectReader().ReadIn("BoneOrchard", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            //objects are sorted by depth
            new DepthSorter().Sort(ref Objects);

            //initializes the boundaries
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            //creates switches, each connected to a platform
            SpikeSwitch temp;
            // Each switch is added to Objects and also attached to a platform by list index, so
            // PlatformList must already hold at least 23 entries (index 22 is used below). These
            // first positions are measured upward from the map bottom as GetHeight() - GetY(n).
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, new Vector2(Background.GetX(6), Background.GetHeight() - Background.GetY(18)), ref Events, false, ref myGameTime, true)));
            PlatformList[0].AddSwitch(temp);
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, new Vector2(Background.GetX(29), Background.GetHeight() - Background.GetY(12) - 40), ref Events, false, ref myGameTime, true)));
            PlatformList[2].AddSwitch(temp);
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, new Vector2(Background.GetX(25), Background.GetHeight() - Background.GetY(15) - 25), ref Events, false, ref myGameTime, true)));
            PlatformList[1].AddSwitch(temp);
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, new Vector2(Background.GetX(10) + 30, Background.GetHeight() - Background.GetY(31)), ref Events, false, ref myGameTime, true)));
            PlatformList[3].AddSwitch(temp);
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, new Vector2(Background.GetX(18), Background.GetHeight() - Background.GetY(44)), ref Events, false, ref myGameTime, true)));
            PlatformList[6].AddSwitch(temp);
            // Platforms 19 to 22 get switches placed by GetCoordinate or by plain GetY (not
            // subtracted from the height) and are marked to reverse direction.
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, Background.GetCoordinate(24.8, 4.7), ref Events, false, ref myGameTime, true)));
            PlatformList[20].AddSwitch(temp);
            PlatformList[20].ReversesDirection = true;
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, Background.GetCoordinate(24.8, 8.7), ref Events, false, ref myGameTime, true)));
            PlatformList[19].AddSwitch(temp);
            PlatformList[19].ReversesDirection = true;
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, new Vector2(Background.GetX(32), Background.GetY(5)), ref Events, false, ref myGameTime, true)));
            PlatformList[21].AddSwitch(temp);
            PlatformList[21].ReversesDirection = true;
            Objects.Add((HitObjects)(temp = new SpikeSwitch(Sprites.TrainSwitch, new Vector2(Background.GetX(32), Background.GetY(9)), ref Events, false, ref myGameTime, true)));
            PlatformList[22].AddSwitch(temp);
            PlatformList[22].ReversesDirection = true;

            //creates the cannon trigger box
            Triggers.Add(BSstarter = new Trigger(Background.GetRectangle(2, 35, 14, 7), true));

            //creates two cannons/spawners with a set velocity and frequency
            BS1 = new BulletSpawner(BulletSpawner.BulletType.normal, Sprites.cannonball, new Vector2(Background.GetX(7) + 40, Background.GetHeight() - Background.GetY(34)), new Vector2(Background.GetX(7) + 40, Background.GetHeight() - Background.GetY(22)), new Vector2(0, -50), 0, 2, 0.0, ref Events, true, true);
            // The cannon sprites are placed relative to the current track and added into Objects.
            BS1.AddCanons(Sprites.CannonDown, moveTrack.Track, ref myGameTime, ref Objects);
            BS1.SetSpeed(4);

            BS2 = new BulletSpawner(BulletSpawner.BulletType.normal, Sprites.cannonball, new Vector2(Background.GetX(11) + 40, Background.GetHeight() - Background.GetY(34)), new Vector2(Background.GetX(10) + 40, Background.GetHeight() - Background.GetY(22)), new Vector2(-80, 0), 1, 2, 1, ref Events, true, true);
            BS2.AddCanons(Sprites.CannonDown, moveTrack.Track, ref myGameTime, ref Objects);
            BS2.SetSpeed(4);

            //creates the boss trigger
            Triggers.Add(BossTrigger = new Trigger(Background.GetRectangle(26, 83, 6, 1), false));

            //highlights it for testing
            BossTrigger.HighlightTrigger(Color.White, Sprites.pixel);

            //spawns the boss
            theEnemies.Add(TrainBoss = new DoomTrain(ref Sprites, 100, Background.GetCoordinate(28, 2.5), movementTrack, ref Events, ref theEnemies, ref myGameTime, controls.Difficulty));

            //sets up dialogues
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            Dialogues.Add(new InterfaceCommands(ref Interface, "- The Bone Orchard -", 2));

            soundManager.setBGMusic(soundManager.TalkIsCheap);

            weatherLayer = new WeatherLayer(ref Sprites);
            // The mist is tinted black with an alpha of 50.
            weatherLayer.SetLayer(WeatherLayer.WeatherType.Mist, new Color(0, 0, 0, 50), movementTrack);

            //identifies the level as initialized
            initialized = true;
        }

        /// <summary>
        /// Checkpoint loading adds nothing for this level beyond the base behaviour.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
        }

        //level update loop
        public override void Update(double gameTime)
        {
            //starts bullets after triggering a certain trigger
            if (BSstarter.triggered)
            {
                // The spawners are updated only while the trigger is set; otherwise they are
                // deactivated and not updated at all, so their timing pauses.
                BS1.Active = true;
                BS2.Active = true;
                BS1.Update(ref FiredBullets, gameTime, movementTrack);
                BS2.Update(ref FiredBullets, gameTime, movementTrack);
            }
            else
            {
                BS1.Active = false;
                BS2.Active = false;
            }

            //completes level
            if (completed && !Dialogues.isRunning())
            {
                // This runs on every update for which both conditions hold.
                Complete(ref controls, ref Events);
            }

            //sets the camera to lock at the right position and size the background
            if (BossTrigger.triggered)
            {
                // Taking the trigger out of the list and clearing its flag keeps this block from
                // running again. The background height and BackgroundHeight both shrink to
                // GetY(12), and the horizontal offset moves to GetX(22).
                Triggers.Remove(BossTrigger);
                BossTrigger.triggered = false;
                BackgroundHeight = Background.GetY(12);
                Background.BackgroundRect.Height = Background.GetY(12);
                Background.XMod = Background.GetX(22);
            }
        }
    }
}
