/*
 * Sets up and runs the Stonespine Gulch level. Initialize loads the map layers, enemies and
 * objects, then moves enemies past x 15300 into a separate EnemySplitter. It closes the map with
 * four one-pixel hit boxes and prepares two scripted encounters, a cactus wall and the Pancho
 * boss, each guarded by a Trigger. Update checks both triggers, adding the matching enemy to
 * theEnemies when one fires, and passes Johnny's center to the splitter on every call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    class StonespineGulch : Level
    {
        /// <summary>
        /// Holds the enemies split off from theEnemies at x 15300; Update passes it Johnny's center
        /// and theEnemies on every call.
        /// </summary>
        private EnemySplitter SecondEnemies;
        List<Enemies> SecondEnemiesList;
        /// <summary>
        /// CactusWall and Pancho are built in Initialize but enter theEnemies only when their
        /// triggers fire.
        /// </summary>
        ABigWall CactusWall;
        Trigger WallTrigger;
        Trigger Boss;
        Door BossDoor;
        PanchoDrunko Pancho;



        /// <summary>
        /// Stores references to the shared game objects, as the cinematic level does; ScreenCode is
        /// not set here.
        /// </summary>
        public StonespineGulch(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist,
                                     ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            this.TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);

  
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("StonespineGulch"), ref Objects, graphics, Events);

            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("StonespineGulch", true), graphics, ref Triggers, ref Background, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            Johnny.Reset();

            // The enemy reader gets Vector2.Zero as the starting track rather than a camera
            // position.
            new EnemyReader().ReadIn("StonespineGulch", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, Vector2.Zero, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);

            // XDistanceSplitter takes the enemies split at x 15300 out of theEnemies and returns
            // them, and the new splitter is built with 15760 passed twice.
            SecondEnemiesList = new EnemySplitter().XDistanceSplitter(ref theEnemies, 15300);
            SecondEnemies = new EnemySplitter(15760, SecondEnemiesList, 15760);

            new ObjectReader().ReadIn("StonespineGulch", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Four one-pixel boxes along the left, top, right and bottom edges enclose the whole
            // background.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            // Shows the level title card for 4 seconds at the start.
            Dialogues.Add(new InterfaceCommands(ref Interface, "- Stonespine Gulch -", 4.0));

            // A 30 by 480 trigger at map column 114, row 9, five columns past where the wall is
            // placed at column 109.
            Triggers.Add(WallTrigger = new Trigger(new Rectangle(Background.GetX(114), Background.GetY(9), 30, 480), false));
            CactusWall = new ABigWall(ref Sprites.DuncanWall, ref Sprites, 2, Background.GetCoordinate(109.0, 9.0), movementTrack, ref Events, ref theEnemies, ref controls);

            
            // Boss area: the door at column 265, the trigger at 267 just past it, and Pancho at
            // 270.
            Objects.Add(BossDoor = new Door(Sprites.Stonespine, false, false, Background.GetCoordinate(265.0, 13.2), ref Events, ref myGameTime, true, ref Johnny));
            Triggers.Add(Boss = new Trigger(new Rectangle(Background.GetX(267), Background.GetY(13), 20, 240), false));
            Pancho = new PanchoDrunko(ref Sprites, 30, Background.GetCoordinate(270, 11), movementTrack, ref Events, ref theEnemies, ref controls);

            soundManager.setBGMusic(soundManager.Ragtime);
            
            initialized = true;
        }

        public override void Update(double gameTime)
        {
            if (WallTrigger.CheckTrigger(Triggers))
            {
                // WALL
                theEnemies.Add(CactusWall);
                // The wall is sent to column 178, keeping its current center height and a zero
                // third component.
                CactusWall.AddDestination(new Vector3(Background.GetX(178), CactusWall.CollisionRect.Center.Y, 0.0f), movementTrack);
            }

            if (Boss.CheckTrigger(Triggers))
            {
                // Pancho enters theEnemies already alerted, and the door is closed behind the
                // player.
                theEnemies.Add(Pancho);
                Pancho.alerted = true;
                BossDoor.Close();
            }


            // Runs on every Update call, whether or not either trigger fired.
            SecondEnemies.Update(Johnny.center, movementTrack, ref theEnemies);

         }
    }
}
