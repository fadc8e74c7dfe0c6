/*
 * Level whose Initialize builds the map layers, player start, enemies, objects, edge walls and
 * exit zones from data read under "RustlersRidge". Its Update ends the level five seconds after
 * every enemy is gone, once the queued dialogue has finished. References passed to the constructor
 * are shared with the rest of the game.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class RustlersRidge : Level
    {
        Trigger ExitTrigger1;
        Trigger ExitTrigger2;

        double endTimer;

        public RustlersRidge(ref Player thePlayer, Microsoft.Xna.Framework.Content.ContentManager theContent,
            ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist,
            ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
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
            ScreenCode = 16;

            completed = false;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            completed = false;
            // completed is reset here as well as in the constructor, so re-initializing the level
            // lets it complete again.
            base.Initialize(graphics, ref gameTime);

            // Background is built first: its size feeds the other layers and Events, and
            // Foreground takes it by reference.
            Background = new Background(Sprites.TileLoader,
                new MapReader().ReadIn("RustlersRidge"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("RustlersRidge", true), graphics, ref Triggers,
                ref Background, Events);
            ForeForeground = new ForerGroundReader().ReadIn("RustlersRidge", Sprites.TileLoader, BackgroundWidth / 80,
                BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            Johnny.Reset();
            Johnny.position.X = 1;
            // FootCollision is recomputed because position was just moved.
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
            moveTrack.Track = new Vector2(0, -500);

            new EnemyReader().ReadIn("RustlersRidge", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, 
                BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("RustlersRidge", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny,
                ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Objects are depth-sorted before the edge walls below are added.
            new DepthSorter().Sort(ref Objects);

            //Overbound
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            // One-pixel strips along the map edges; by their arguments, the line above is the left
            // edge, this one the top, and the next two the right and bottom.
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // Exit zones are a 40-pixel strip down the whole left edge and a 40-pixel strip along
            // the bottom starting at x = 40, both highlighted.
            ExitTrigger1 = new Trigger(new Rectangle(0,0, 40, Background.GetHeight()), true);
            ExitTrigger1.HighlightTrigger(Color.NavajoWhite, Sprites.pixel);

            ExitTrigger2 = new Trigger(new Rectangle(40, Background.GetHeight() - 40, Background.GetWidth(), 40), true);
            ExitTrigger2.HighlightTrigger(Color.NavajoWhite, Sprites.pixel);

            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

            soundManager.setBGMusic(soundManager.JOTheme);

            initialized = true;
        }

        public override void Update(double gameTime)
        {
            // ShowEnemies fills enemyCount by reference; when the count reaches zero, the victory
            // sequence is queued once, guarded by completed.
            Interface.ShowEnemies(ref enemyCount);
            if (enemyCount.Enemies == 0 && !completed)
            {
                Dialogues.Add(new InterfaceCommands(ref Interface, "Job Complete!", 3));
                // The RustlerHunt event command is queued only while that event is in phase 1.
                if (Events.RustlerHunt.Phase == 1)
                {
                    Dialogues.Add(new EventCommands(ref Events.RustlerHunt, ref Events));
                }
                Dialogues.Add(new EventCommands(ref soundManager.ManVictory, ref soundManager));
                completed = true;
                // The level completes no sooner than five seconds after the last enemy falls, and
                // not before the queued dialogues stop running.
                endTimer = gameTime + 5;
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
