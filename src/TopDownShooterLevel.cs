/*
 * Runs a top-down horse level in an 800 by 600 view. The view scrolls by moving a background
 * offset while the camera track stays at zero. Initialize clears the lists, loads two background
 * maps, reads enemies that spawn at set tick counts, builds walls and side borders sized by
 * HorseEnemies.resizeratio, and hands every enemy the kick lasso. Each unpaused Update moves
 * Johnny, advances the scroll and the tick counter, spawns due enemies, marks off-screen bullets
 * dead and updates objects. Draw later blends in the second background one copy at a time until it
 * replaces the first.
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
using Microsoft.Xna.Framework.Net;
namespace JohnnyOutlaw
{
    class TopDownShooterLevel : Level
    {
        /// <summary>
        /// Tick counter for timed spawns; it starts at 200 and rises by one per unpaused Update.
        /// </summary>
        public int time;
        /// <summary>
        /// Enemies waiting to spawn, each paired with the tick at which it is added to theEnemies.
        /// </summary>
        public List<ListedEnemyItem> ListedEnemies;
        public List<NickTDSWall> walls;
        public Lasso kickLasso;
        public List<HorseItem> items;
        /// <summary>
        /// numberOfRepeats counts background wraps, and maxNumberOfRepeats is the count that must
        /// be exceeded before switchup starts.
        /// </summary>
        public int numberOfRepeats, maxNumberOfRepeats;
        /// <summary>
        /// True while Draw mixes Background and Background2.
        /// </summary>
        public bool switchup;
        Background Background2;
        /// <summary>
        /// Fixed size passed to every background Draw.
        /// </summary>
        Vector2 eighthundredXeighthundred;

        public TopDownShooterLevel(ref Player thePlayer, ContentManager theContent,
                           ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist,
                          ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds, ref Lasso theLasso)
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
            ScreenCode = 13;
            // The lasso is handed to every enemy in Initialize.
            kickLasso = theLasso;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            eighthundredXeighthundred = new Vector2(800, 800);
            items = new List<HorseItem>();
            Johnny.onHorse = true;
            myGameTime = gameTime;
            viewportRect = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            theTasks = new Tasks(Sprites, viewportRect, ref Johnny, ref Interface);

            controls.SetMode(1, ScreenCode);
            
            // These are the lists handed to the constructor, so clearing them drops any earlier
            // contents before the maps are read.
            FiredBullets.Clear();
            Objects.Clear();
            theEnemies.Clear();

            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("TDSTest\\TopDownShooterTest"), ref Objects, graphics, Events);
            // Second map, used only for drawing once switchup starts. The size values, foreground
            // layers and readers all use the first map.
            Background2 = new Background(Sprites.TileLoader, new MapReader().ReadIn("TDSTest\\bgchangetest"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("TDSTest\\TopDownShooterTest", true), graphics, ref Triggers, ref Background, Events);
            ForeForeground = new ForerGroundReader().ReadIn("TDSTest\\TopDownShooterTest", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);

            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            // The track stays zero for the whole level; scrolling comes from offset in Update and
            // Draw instead.
            moveTrack.Track = Vector2.Zero;
            movementTrack = moveTrack.Track;

            Johnny.Reset();

            // Start position is 40 right and 160 down from wherever Reset places Johnny.
            Johnny.position.X += 40; Johnny.position.Y += 160;

            ListedEnemies = new List<ListedEnemyItem>();
            // The returned list holds enemies that are added later by tick; theEnemies is passed
            // in as well.
            ListedEnemies = new EnemyReader().HorseLevelReadIn("TDSTest\\NickTDSEnemies", ref theEnemies,
                                                        ref Objects, ref Sprites, ref Events, ref Johnny, Vector2.Zero, BackgroundHeight, ref gameTime, ref controls, ref Background);
            new JohnnyOutlaw.ObjectReader().ReadIn("TDSTest\\TopDownShooterTest", ref Objects, ref ObjectSpawnList,
                                                        ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

            soundManager.setBGMusic(soundManager.Ragtime);

            #region Music




            #endregion

            // The counter starts at 200, so a listed enemy whose time is below 200 never spawns.
            time = 0;
            time += 200;

            initialized = true;

            walls = new List<NickTDSWall>();
            // If resizeratio were 0.5, the left wall would sit at x 150 (400 - 200 - 10 - 40) and
            // be 14 wide. The right wall would sit at x 652 (400 + 200 + 12 + 40) and be 10 wide.
            walls.Add(new NickTDSWall(new Rectangle((int)(400 - 400 * HorseEnemies.resizeratio) - 10 - (int)(80 * HorseEnemies.resizeratio), 0, 14, 600)));
            walls.Add(new NickTDSWall(new Rectangle((int)(400 + 400 * HorseEnemies.resizeratio) + 12 + (int)(80 * HorseEnemies.resizeratio), 0, 10, 600)));
            // The top wall sits just above the screen at y -10, and the bottom wall covers y 560
            // to 580.
            walls.Add(new NickTDSWall(new Rectangle(0, -10, 800, 10)));
            walls.Add(new NickTDSWall(new Rectangle(0, 560, 800, 20)));
            Johnny.walls = walls;

            // Both current enemies and those spawned later get the lasso, so every enemy that
            // appears has it.
            foreach (JohnnyOutlaw.Enemies theEnemy in theEnemies)
            {
                theEnemy.lasso = kickLasso;
            }
            foreach (ListedEnemyItem item in ListedEnemies)
            {
                item.enemy.lasso = kickLasso;
            }

            // Width of each gray side border before Draw trims it; with resizeratio 0.5 it is 200.
            HorseBorderWidth = (1 - HorseEnemies.resizeratio) * 400;
            Interface.ShowBossBar = false;
            
            numberOfRepeats = 0;
            // One wrap is allowed before switchup starts; Update then raises the limit to 300.
            maxNumberOfRepeats = 1;
            switchup = false;
        }

        public override void FirstUpdate(double gameTime)
        {
        }

        public override void Update(double gameTime)
        {
            // Input is read before the pause check, so it runs on paused calls too.
            controls.GetInput(gameTime, Dialogues, theTasks, movementTrack, ref Background, ref Interface, false);
            
            if (controls.Paused)
            {
            }
            else
            {

                Johnny.Update(ref myGameTime, moveTrack, ref Objects, ref theEnemies, ref Background, ref FiredBullets, ref Dialogues, ref controls);

                // The track is reset to zero after Johnny's update, so objects always receive a
                // zero track.
                moveTrack.Track = Vector2.Zero;
                movementTrack = moveTrack.Track;


                // Scroll speed is 5 divided by resizeratio per Update, for example 10 pixels at
                // 0.5.
                offset.Y += 5 / HorseEnemies.resizeratio;
                // Trace with the initial limit of 1: the first wrap makes the count 1. The second
                // wrap makes it 2, which exceeds 1, so switchup starts, the count resets to 0 and
                // the limit becomes 300. At count 3, Background becomes Background2 and switchup
                // ends.
                if (offset.Y > Background.BackgroundRect.Height)
                {
                    offset.Y -= Background.BackgroundRect.Height;
                    numberOfRepeats += 1;
                    if (numberOfRepeats == 3 && switchup)
                    {
                        switchup = false;
                        Background = Background2;
                    }
                    if (numberOfRepeats > maxNumberOfRepeats)
                    {
                        switchup = true;
                        numberOfRepeats = 0;
                        maxNumberOfRepeats = 300;
                    }
                }

                #region Listed Enemies Spawn
                // Each listed enemy is added on the tick equal to its time, so time 260 matches on
                // the 61st unpaused Update. It is added with alerted and noExclamation set.
                foreach (ListedEnemyItem item in ListedEnemies)
                {
                    if (item.time == time)
                    {
                        // Directions 0 and 3 shift the enemy back by its own sprite height or
                        // width before it is added.
                        if (item.enemy.direction == 0) item.enemy.position.Y -= item.enemy.SpriteSheet.Height;
                        else if (item.enemy.direction == 3) item.enemy.position.X -= item.enemy.SpriteSheet.Width;
                        theEnemies.Add(item.enemy);
                        item.enemy.alerted = true;
                        item.enemy.noExclamation = true;
                    }
                }
                #endregion

                // Incremented after the spawn check, so the first Update matches time 200.
                time += 1;

                #region Bullet Despawn
                foreach (Bullet aBullet in FiredBullets)
                {
                    // A bullet is marked dead once it is fully past the left or top edge, or once
                    // its X exceeds 800 or its Y exceeds 600. It stays in the list.
                    if (aBullet.bulletRect.X < 0 - aBullet.bulletRect.Width || aBullet.bulletRect.X > 800 || aBullet.bulletRect.Y < 0 - aBullet.bulletRect.Height || aBullet.bulletRect.Y > 600) aBullet.alive = false;
                }
                #endregion

                foreach (JohnnyOutlaw.HitObjects theObject in Objects)
                {
                    // Objects receive the zero track.
                    theObject.Update(movementTrack);
                }
            }
        }

        public override int Draw(SpriteBatch spriteBatch, double gameTime)
        {
            // Each background is drawn three times, stacked upward from the offset position by one
            // map height each.
            if (!switchup)
            {
                Background.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, Vector2.Zero);
                Background.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background.BackgroundRect.Height));
                Background.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background.BackgroundRect.Height * 2));
            }
            else
            {
                // During switchup, the count sets how many of the three stacked copies, counted
                // from the top, are Background2: one at 0, two at 1 and three at 2.
                if (numberOfRepeats == 0)
                {
                    Background.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, Vector2.Zero);
                    Background.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background.BackgroundRect.Height));
                    Background2.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background2.BackgroundRect.Height - Background.BackgroundRect.Height));
                }
                if (numberOfRepeats == 1)
                {
                    Background.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, Vector2.Zero);
                    Background2.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background2.BackgroundRect.Height));
                    Background2.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background2.BackgroundRect.Height * 2));
                }
                if (numberOfRepeats == 2)
                {
                    Background2.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, Vector2.Zero);
                    Background2.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background2.BackgroundRect.Height));
                    Background2.Draw(spriteBatch, (movementTrack + offset), eighthundredXeighthundred, new Vector2(0, 0 - Background2.BackgroundRect.Height * 2));
                }
            }

            // The gray side borders are trimmed by 80 times resizeratio. At 0.5 each is 160 wide,
            // the left starting at x 0 and the right at x 640.
            spriteBatch.Draw(Sprites.pixel, new Rectangle(0, 0, (int)(HorseBorderWidth-80*HorseEnemies.resizeratio), 600), null,
                Color.Gray, 0f, Vector2.Zero, SpriteEffects.None, .032f);
            spriteBatch.Draw(Sprites.pixel, new Rectangle(800 - (int)HorseBorderWidth +(int)(80 * HorseEnemies.resizeratio), 0, (int)(HorseBorderWidth-80*HorseEnemies.resizeratio), 600), null,
                Color.Gray, 0f, Vector2.Zero, SpriteEffects.None, .032f);

            // Enemies and Johnny are depth-sorted on every Draw before anything is drawn.
            new DepthSorter().Sort(ref theEnemies, ref Johnny);

            foreach (HitObjects theObject in Objects)
            {
                theObject.Draw(spriteBatch);
            }

            foreach (JohnnyOutlaw.Enemies theEnemy in theEnemies)
            {
                theEnemy.Draw(spriteBatch, gameTime);
            }
            Johnny.Draw(spriteBatch, gameTime);
            foreach (Bullet theBullet in FiredBullets)
            {
                theBullet.Draw(spriteBatch, ref Sprites, ref Events);
            }

            Foreground.Draw(spriteBatch, movementTrack);
            // ForeForeground may be null, unlike Foreground.
            if (ForeForeground != null) ForeForeground.Draw(spriteBatch, movementTrack);

            Dialogues.Draw(spriteBatch, gameTime, ref controls);

            // When LevelSelect is 3, TrickShot is set up with this level's track, backgrounds,
            // dialogues, tasks and sounds.
            if (controls.LevelSelect == 3) TrickShot.Initialize(ScreenCode, movementTrack, Background, Foreground, gameTime,
                                                                 ref Dialogues, ref theTasks, ref soundManager);


            return controls.LevelSelect;
        }
    }
}
