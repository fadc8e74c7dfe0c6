/*
 * Runs a scripted level in which Johnny is held still and armed only with a reflecting shield
 * while five enemies stand in a column and a single reusable ball is fired at them. The
 * constructor stores references to shared game state. Initialize must run before Update: it builds
 * the map layers, enemies, objects, boundaries and the ball that Update relies on. On the first
 * Update call, a one-time block adds the shield, enemies and walls. Every call after that pins the
 * camera and weapon state and relaunches the ball whenever it is dead.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace JohnnyOutlaw
{
    class BankHeist : Level
    {
        List<Enemies> FirstEnemies;
        double endTimer;
        Trigger PongEvent;
        Bullet PongBall;

        /// <summary>
        /// Every argument is kept by reference in inherited fields, so enemies, bullets and objects
        /// added here land in lists the rest of the game also uses.
        /// </summary>
        public BankHeist(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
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
            ScreenCode = 7;
            completed = false;
        }
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("BankHeist"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("BankHeist", true), graphics, ref Triggers, ref Background, Events);
            ForeForeground = new ForerGroundReader().ReadIn("BankHeist", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);

            Events.setBGHeight(BackgroundHeight, BackgroundWidth);


            Johnny.Reset();

            // Shifts the world up by the map height less 600; for a 2000-pixel-high map the track
            // becomes (0, -1400).
            moveTrack.Track = new Vector2(0, -Background.GetHeight() + 600);
            movementTrack = moveTrack.Track;

            new EnemyReader().ReadIn("BankHeist", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("BankHeist", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // Objects are sorted before the boundaries below are appended, so those four walls
            // always sit after the sorted entries.
            new DepthSorter().Sort(ref Objects);

            //Boundaries

            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            // Together with the line above, these give four one-pixel HitObjects along the left,
            // top, right and bottom edges of the map.
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));

            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // These enemies stay out of theEnemies until the pong block in Update adds them, so
            // they neither act nor collide before then.
            FirstEnemies = new List<Enemies>
            {
                new PongEnemies(13, ref Sprites, 2, Background.GetCoordinate(10, 11.5), movementTrack, ref Events, ref myGameTime),
                new PongEnemies(13, ref Sprites, 2, Background.GetCoordinate(10, 12.5), movementTrack, ref Events, ref myGameTime),
                new PongEnemies(13, ref Sprites, 2, Background.GetCoordinate(10, 13.5), movementTrack, ref Events, ref myGameTime),
                new PongEnemies(13, ref Sprites, 2, Background.GetCoordinate(10, 14.5), movementTrack, ref Events, ref myGameTime),
                new PongEnemies(13, ref Sprites, 2, Background.GetCoordinate(10, 15.5), movementTrack, ref Events, ref myGameTime)
            };

            PongEvent = new Trigger();

            // One bullet is built here, flagged as a pong ball and left dead; Update revives it
            // with ResetBullet instead of allocating a new one.
            PongBall = new Bullet(Sprites.cannonball, Vector2.Zero, Vector2.Zero, true, 2, movementTrack, gameTime.totalSeconds);
            PongBall.makeThisAPongBall();
            PongBall.alive = false;



            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

            soundManager.setBGMusic(soundManager.Ragtime);

            initialized = true;
        }

        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
        }

        public override void Update(double gameTime)
        {
            // Setting the flag just before the check means the one-time block runs on the very
            // first Update call.
            PongEvent.triggered = true;
            if (PongEvent.triggered && !PongEvent.triggeredOnce)
            {
                PongEvent.triggeredOnce = true;
                Objects.Add(new ReflectiveShield(Sprites.safe, Johnny, new Vector2(4, -70), ref Events, ref FiredBullets));

                theEnemies.AddRange(FirstEnemies);

                foreach (Enemies anEnemy in FirstEnemies)
                {
                    // Staggers first shots: with reloadtime 1.5 at gameTime 10, Next(3) yields 0
                    // to 2, so each enemy waits until 11.5 to 13.5.
                    anEnemy.reloadtimeup = anEnemy.reloadtime + gameTime + anEnemy.rand.Next((int)(anEnemy.reloadtime * 2));
                    anEnemy.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                }

                // Two 880-by-5 bars, one at row 11 and one 30 pixels below row 17, bracket the
                // enemy rows 11.5 to 15.5.
                Objects.Add(new HitObjects(new Rectangle(Background.GetX(2), Background.GetY(11), 880, 5), ref Events));
                Objects.Add(new HitObjects(new Rectangle(Background.GetX(2), Background.GetY(17) + 30, 880, 5), ref Events));
            }
            if (PongEvent.triggeredOnce)
            {
                // Both the tracker and the local copy are overwritten, because Vector2 is a
                // struct. Doing this every frame stops any other movement from shifting the view.
                moveTrack.Track = new Vector2(-124, -720);
                movementTrack = new Vector2(-124, -720);
                Johnny.posOnly = true;
                Johnny.PongJohnny = true;
                controls.AutoReload = false;
                controls.BlockWeaponswap = true;
                controls.currentWeapon = controls.Inventory[0];
                // Forcing the first inventory weapon to zero ammo, with reload and swapping
                // blocked, leaves the shield as the only way to interact.
                controls.currentWeapon.Ammo = 0;
            }

            if (PongEvent.triggered && !Dialogues.isRunning())
            {
                if (!PongBall.alive)
                {
                    Events.EnemyShootsShotgun.Trigger(Vector2.Zero, EnemyType.Puncher);
                    // Both points are grid coordinates offset by movementTrack into screen space.
                    // The ball starts at column 10, row 17.5, heads toward column 8, row 11, and
                    // is re-added to FiredBullets.
                    PongBall.ResetBullet(Background.GetCoordinate(10, 17.5) + movementTrack, Background.GetCoordinate(8, 11) + movementTrack, movementTrack, 3);
                    FiredBullets.Add(PongBall);
                }
            }

            if (completed && !Dialogues.isRunning())
            {
                // Completion waits until no dialogue is running.
                Complete(ref controls, ref Events);
            }
        }
    }
}
