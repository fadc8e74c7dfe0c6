/*
 * Builds and runs a hostage-rescue level that reads its "GunnersRun" map, enemies and objects from
 * data and ends once a captive civilian is freed. The constructor only stores the shared game
 * objects, and Initialize does the loading, so it must run before Update, which reads ACiv.
 * Initialize builds the layered backgrounds, places the player at the bottom of the map, and links
 * a civilian to a detecting enemy with the rescue dialogue. Update turns the civilian's state into
 * the outcome: his death zeroes the player's HP, and his rescue completes the level after a short
 * delay.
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
    class GunnersRun : Level
    {
        /// <summary>
        /// Game time, in the units Update receives, at or after which the level may call Complete.
        /// </summary>
        double endTimer;
        /// <summary>
        /// The hostage, kept so Update can check whether he died or was freed.
        /// </summary>
        Civilian ACiv;

        public GunnersRun(ref Player thePlayer, ContentManager theContent,
                                   ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist,
                                  ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            // The movement track is built on the same player and viewport rectangle the level
            // uses, so scrolling follows Johnny.
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            ScreenCode = 18;
            completed = false;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            // Reset here too, so running Initialize again starts the level unfinished.
            completed = false;
            base.Initialize(graphics, ref gameTime);

            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("GunnersRun"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("GunnersRun", true), graphics, ref Triggers, ref Background, Events);
            // Width and height are divided by 80; a 1600-by-4000 map gives 20 by 50.
            ForeForeground = new ForerGroundReader().ReadIn("GunnersRun", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);

            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            Johnny.Reset();
            Johnny.position.Y = 500;
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
            // A negative Y offset starts the view at the bottom of the map; a BackgroundHeight of
            // 4000 gives a track of (0, -3400).
            moveTrack.Track = new Vector2(0, -1 * BackgroundHeight + 600);

            new JohnnyOutlaw.EnemyReader().ReadIn("GunnersRun", ref theEnemies,
                                                        ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new JohnnyOutlaw.ObjectReader().ReadIn("GunnersRun", ref Objects, ref ObjectSpawnList,
                                                        ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // Only the objects read from data are depth-sorted; the boundaries and the tutorial
            // point are appended after the sort.
            new DepthSorter().Sort(ref Objects);

            // Four one-pixel hit objects close off the map's left, top, right and bottom edges.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));


            // ACiv is stored and added to the enemy list in one expression, so Update checks the
            // same civilian the enemy list holds.
            theEnemies.Add(ACiv = new Civilian(Sprites.thirstyman, ref Sprites, 5, Background.GetCoordinate(13.2,14.2), movementTrack, ref Events, ref theEnemies));
            // enemlist is the same list object as theEnemies, not a copy.
            List<Enemies> enemlist = theEnemies;
            Enemies enem = new DetectEnemies(25, ref Sprites, 5, new Vector2((float)Background.GetX(13.3), (float)Background.GetY(13.4)), movementTrack, ref theEnemies, ref Events, ref Johnny);
            enemlist.Add(enem);
            List<Dialogue> HostageDL = new List<Dialogue>();
            HostageDL.Add(new Dialogue(Character.Unknown,"Wow, Johnny. You're the last person I expected to come.",10,ref Sprites, true));
            HostageDL.Add(new Dialogue(Character.Unknown,"But you did it. You saved my life. You're a hero!", 10, ref Sprites, true));
            HostageDL.Add(new Dialogue(Character.Johnny, "Why, yes I am.", 10, ref Sprites, true));
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

            // Makes the civilian this enemy's hostage, with HostageDL as the dialogue the
            // DialogueQueue runs.
            enem.AddHostageAndHostageDialogues(ACiv, HostageDL, Dialogues, true);

            // The tutorial point shows the mission briefing as a task, and the second TaskCommands
            // pauses the screen.
            Objects.Add(new TutorialPoint(Background.GetCoordinate(5.3, 24), new List<Dialogue>() { new TaskCommands(theTasks, "Special Mission", new List<string> { "","", "Free the Hostage!",
                                                                                                                    "-The enemy has taken a man hostage.",
                                                                                                                    "-If Johnny alerts the enemy who has the hostage, ",
                                                                                                                    "     he will dispose of the hostage immediately.",
                                                                                                                    "-The only way to free the hostage is to sneak up,",
                                                                                                                    "     on the enemy and take HIM hostage!"}), new TaskCommands(theTasks, true, Tasks.PauseScreen.Task) },
                                                                                                                    ref Dialogues, ref Events, ref myGameTime, ref Sprites));

            soundManager.setBGMusic(soundManager.JOTheme);

            initialized = true;
        }

        public override void Update(double gameTime)
        {
            // Losing the hostage fails the level by taking all of the player's HP.
            if (!ACiv.alive)
            {
                Johnny.HP = 0;
            }
            // The level counts as won only when the civilian has been used and still has
            // dialogues; the end time is set 3 units after the current time.
            if (ACiv.Used && ACiv.hasDialogues)
            {
                completed = true;
                endTimer = gameTime + 3;
            }
            // Complete waits until the rescue dialogue has finished and the end time has passed;
            // at 10.0 the end time is 13.0, so Complete runs on the first update at 13.0 or later.
            if (completed && !Dialogues.isRunning())
            {
                if (endTimer <= gameTime) Complete(ref controls, ref Events);
            }
        }
    }
}
