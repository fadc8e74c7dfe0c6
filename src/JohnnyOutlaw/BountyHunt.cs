/*
 * Builds and runs a bounty stage. Initialize reads the map layers, enemies and objects for the
 * current bounty into the shared lists and walls in the map; for the KingDuncanBounty it also
 * spawns the boss and queues an intro cutscene. Update keeps enemies alerted and locks the boss
 * bar while the boss has fired. Once no enemies remain, it pays out, advances the bounty phases
 * and queues a completion message. Complete is called only after those dialogues finish and a
 * 15-unit delay passes, so Initialize must run before Update, which relies on Dialogues.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class BountyHunt : Level
    {
        /// <summary>
        /// Time stamp, in the same units as the gameTime passed to Update, after which the level
        /// may complete.
        /// </summary>
        private double endTimer;
        private string LevelLoader;
        private string BaseString;
        private Enemies theBoss;

        /// <summary>
        /// Keeps references to the shared player, bullet, object and enemy lists, so the readers in
        /// Initialize fill the same lists the rest of the game updates and draws; ScreenCode 17
        /// identifies this screen.
        /// </summary>
        public BountyHunt(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
            : base()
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
            ScreenCode = 17;
            completed = false;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);

            // Other bounties keep this bare name; only the KingDuncanBounty branch prefixes it
            // with the BaseString folder.
            LevelLoader = "DuncanBounty";
            BaseString = "Bounty Levels\\";

        Johnny.Reset();
            // The foot box is rebuilt from the reset position because the cutscene below aims
            // Johnny relative to its center.
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);

            moveTrack.Track = Vector2.Zero;
            if (Events.CurrentBounty == Events.KingDuncanBounty)
            {
                LevelLoader = BaseString + "DuncanBounty";
                // Camera offset for this map; other bounties start with a zero Track.
                moveTrack.Track = new Vector2(-40, -240);
            }
            // The background is read first because its pixel width and height size the later
            // layers and readers.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn(LevelLoader), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn(LevelLoader, true), graphics, ref Triggers, ref Background, Events);
            // Pixel sizes are divided by 80 to get tile counts, e.g. a 1600 by 960 map gives 20
            // columns and 12 rows.
            ForeForeground = new ForerGroundReader().ReadIn(LevelLoader, Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            
            new EnemyReader().ReadIn(LevelLoader, ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, 
                this);
            new ObjectReader().ReadIn(LevelLoader, ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Sorting happens before the walls are added, so the four walls land at the end of the
            // list unsorted.
            new DepthSorter().Sort(ref Objects);
            // Four 1-pixel walls along the left, top, right and bottom edges enclose the map.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));
            #region dialogue
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            if (Events.CurrentBounty == Events.KingDuncanBounty)
            {
                // The boss is kept in theBoss so Update can read its fired flag and the interface
                // can show its bar.
                theEnemies.Add(theBoss = new BigBadCactus(ref Sprites, 90, Background.GetCoordinate(5.8, 1.2), movementTrack, ref Events, ref theEnemies, ref controls, EnemySpawnList, Objects, ObjectSpawnList, true, controls.Difficulty));

                // The queue plays in order: interface command, camera pan 340 pixels up, Johnny
                // walks, two dialogues, an event command with the TheDark sound, then the closing
                // interface command.
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, true));
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y - 340), 0, 2));
                // The target is 100 pixels above Johnny's foot center, minus Track to make it
                // track-relative; a foot center of (500, 700) with Track (-40, -240) gives (540,
                // 840).
                Dialogues.Add(new JohnnyCommands(new List<Vector2>(){new Vector2(Johnny.FootCollision.Center.X - moveTrack.Track.X, Johnny.FootCollision.Center.Y - 100 - moveTrack.Track.Y)}, ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(5));
                Dialogues.Add(new Dialogue(2));
                
                Dialogues.Add(new EventCommands(ref soundManager.TheDark, ref soundManager));
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, false));
            }

            
            #endregion
            Interface.ShowBossBar = true;
            // theBoss is only assigned in the KingDuncanBounty branch.
            Interface.theBoss = theBoss;
            soundManager.setBGMusic(soundManager.JOTheme);
            initialized = true;
        }
        public override void Update(double gameTime)
        {
            Interface.ShowBossBar = true;
            // Enemies are alerted only once the intro queue has finished.
            if (!Dialogues.isRunning())
            {
                if (Events.CurrentBounty == Events.KingDuncanBounty)
                {
                    foreach (Enemies enemy in theEnemies)
                    {
                        enemy.alerted = true;
                    }
                    // The bar lock follows the boss's fired flag on every frame.
                    if (theBoss.fired)
                        Interface.LockBossBar = true;
                    else
                        Interface.LockBossBar = false;
                }
            }
            // The completed flag makes the payout and phase changes run once.
            if (enemyCount.Enemies == 0 && !completed)
            {
                if (Events.CurrentBounty == Events.KingDuncanBounty)
                {
                    Johnny.Money += 15;
                }
                Events.BountyTracker.AdvancePhase();
                // The current bounty advances two phases and the tracker one; the bounty is
                // cleared afterwards, so that step must come last.
                Events.CurrentBounty.AdvancePhase();
                Events.CurrentBounty.AdvancePhase();
                Events.CurrentBounty = null;
                Dialogues.Add(new InterfaceCommands(ref Interface, "Job Complete!", 3));
                Dialogues.Add(new EventCommands(ref soundManager.ManVictory, ref soundManager));
                completed = true;
                // E.g. finishing at gameTime 120 lets Complete run at 135 or later, once the
                // queued dialogues are done.
                endTimer = gameTime + 15;
            }
            if (completed)
            {
                if (!Dialogues.isRunning())
                {
                    if (endTimer <= gameTime) Complete(ref controls, ref Events);
                }
            }
        }
    }
}
