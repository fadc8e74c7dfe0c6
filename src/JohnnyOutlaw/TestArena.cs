/*
 * A test level that builds a fixed arena. The constructor only stores references to the game's
 * shared player, lists, controls and managers. Initialize clears those shared lists and builds the
 * background layers from the TestArena map. It then loads enemies and objects from their files and
 * adds hand-placed test content and an enemy respawner. Update only drives that respawner, so
 * Initialize must run first.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace JohnnyOutlaw
{
    class TestArena : Level
    {
        Respawner EnemySpawner;

        public TestArena(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            this.FiredBullets = bullets;
            this.Objects = objectlist;
            this.theEnemies = enemylist;
            this.Johnny = thePlayer;
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            this.soundManager = sounds;
            Events = events;
            Sprites = sprites;
            this.TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            // Screen code 11 is passed to controls.SetMode in Initialize.
            ScreenCode = 11;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            myGameTime = gameTime;
            theTasks = new Tasks(Sprites, viewportRect, ref Johnny, ref Interface);
            movementTrack = moveTrack.Track;

            controls.SetMode(1, ScreenCode);
            // These lists are shared with other screens. Clearing them drops anything a previous
            // level left before this map loads.
            FiredBullets.Clear();
            Objects.Clear();
            theEnemies.Clear();
            Background = new Background(Sprites.TileLoader, (new MapReader()).ReadIn("TestArena"), ref Objects, graphics, Events);
            // The height and width come from the background layer and are reused by the foreground
            // layers, the event holder and the readers.
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, (new MapReader()).ReadIn("TestArena", true), graphics, ref Triggers, ref Background, Events);
            // Dimensions are passed as counts of 80-unit cells; for example, a background 1600
            // wide gives 20.
            ForeForeground = new ForerGroundReader().ReadIn("TestArena", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);

            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            Johnny.Reset();
            // This is set after Reset, so it overrides the x position that Reset leaves.
            Johnny.position.X = 80;

            // The queue is created before the readers and the item so it can be passed to them by
            // reference.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

            new EnemyReader().ReadIn("TestArena", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, new Vector2(0, 0), BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            // Enemies are read first, so theEnemies already holds the map's enemies when objects
            // are synthesized.
            new ObjectReader().ReadIn("TestArena", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // KNDstd is placed in Objects and also handed to the last enemy loaded from the map
            // through AddItem below. That enemy must exist; otherwise Count - 1 is -1 and the
            // indexer throws.
            Item KNDstd = new Item(ref Johnny.Masteries.KnuckleDuster, ref Dialogues, ref Interface, ref Sprites, new Vector2(0, 0), ref Johnny, ref myGameTime, ref Events, movementTrack);
            Objects.Add(KNDstd);
            soundManager.setBGMusic(soundManager.Ragtime);
            initialized = true;

            //just to test item drops
            theEnemies[theEnemies.Count - 1].AddItem(KNDstd);
            Objects.Add(new IconObject(Sprites, Background.GetCoordinate(1.5, 8), 100, myGameTime, Events));
            Objects.Add(new ExplodingObject(Sprites.explodingbarrel, 1, Background.GetCoordinate(1.5, 8), ref Sprites, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime, ref controls, ref Background));

            // Boulderkick is not added to Objects here. It goes only to the CaveIn, which also
            // receives ObjectSpawnList.
            HitObjects Boulderkick = new Kickable(Sprites.BoulderKick, 160, Background.GetCoordinate(3, 4), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites);
            Objects.Add(new CaveIn(Background.GetCoordinate(3, 7), 5, 0, 1, true, ref ObjectSpawnList, ref Boulderkick, ref Sprites, ref FiredBullets, ref Events, ref myGameTime));
            // The two casts below rely on this Civilian being the last entry of theEnemies.
            theEnemies.Add(new Civilian(Sprites.George, ref Sprites, 5, Background.GetCoordinate(2, 7), movementTrack, ref Events, ref theEnemies));
            ((Civilian)theEnemies[theEnemies.Count - 1]).makeUsable(new List<Dialogue>() { new TaskCommands(theTasks, ref Johnny) }, ref Dialogues);
            ((Civilian)theEnemies[theEnemies.Count - 1]).SetMoney(1, 1, 5);

            // Two SightEnemies at cells (5, 8) and (6, 8) are passed to the Respawner, not added
            // to theEnemies here.
            EnemySpawner = new Respawner(new List<Enemies>() { new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(5, 8), movementTrack, ref Events, ref Johnny), new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(6, 8), movementTrack, ref Events, ref Johnny) }, 10, true, myGameTime, ref theEnemies, ref Sprites, ref Objects, Events, ref Johnny, ref controls, ref Background, movementTrack, true);
        }

        public override void Update(double gameTime)
        {
            // Each update passes the movement track taken in Initialize.
            EnemySpawner.Update(movementTrack);
        }

    }
}
