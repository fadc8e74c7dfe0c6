/*
 * Runs the old bank heist level: the constructor keeps the shared player, lists and managers,
 * Initialize rebuilds the room, and Update drives a chain of scripted events once per frame.
 * Initialize clears the shared bullet, object and enemy lists and then fills them with the tile
 * background, invisible wall strips, crate columns, Low Joe and the boundary walls. Update moves
 * through flags in a fixed order: Low Joe's aftermath cutscene, then a shield for Johnny, then a
 * vault spawner wave that removes the safe door, and finally the pong boss. Each stage is guarded
 * by trigger fields so that it runs only once.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    class OldBankHeist : Level
    {
        Trigger LowJoeFight;
        GetLowJoe LowJoe;
        Civilian Hostage1, Hostage2, Hostage3;
        /// <summary>
        /// Only VaultBattle is given an area and registered in Triggers; the others are built
        /// without one, and Update sets and reads their triggered and finished fields directly.
        /// </summary>
        Trigger VaultOpen, VaultBattle, LowJoeFight2, DoorEvent;
        /// <summary>
        /// Kept as a field so Update can remove this strip from Objects once the vault wave is
        /// cleared.
        /// </summary>
        HitObjects SafeDoor;

        /// <summary>
        /// In Update, the deaths of CinEnemy1 to CinEnemy4 gate the activation of VaultSpawner.
        /// </summary>
        Enemies CircleWalker1, CircleWalker2, CinEnemy1, CinEnemy2, CinEnemy3, CinEnemy4;
        EnemySpawner VaultSpawner;

        Trigger PongFight;
        /// <summary>
        /// The boss and its ball are built in Initialize but reach the enemy list only when
        /// PongFight fires.
        /// </summary>
        PongBoss thePongBoss;
        Bullet PongBall;

        /// <summary>
        /// Keeps the shared player, lists and managers that are passed in; Initialize clears and
        /// refills these lists for this level.
        /// </summary>
        public OldBankHeist(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, 
            ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds) 
            : base()
        {
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            // Built from the player and the interface viewport; the Johnny and camera commands in
            // Update's cutscene all steer through it.
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            // Passed to controls.SetMode in Initialize.
            ScreenCode = 7; //SET THE LEVEL CODE!
        }

        /// <summary>
        /// Sets the level up from scratch; it has to run before Update, which relies on LowJoe, the
        /// triggers, Dialogues and Background created here.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            myGameTime = gameTime;
            viewportRect = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);

            controls.SetMode(1, ScreenCode);

            // The shared lists are cleared first, so everything added below is all this level
            // holds.
            FiredBullets.Clear();
            Objects.Clear();

            theEnemies.Clear();


            // The grid has 19 rows of 14 columns, with tile values 3, 4 and 24; the row comments
            // mark the entrance, the transition and the open roof.
            Background = new Background(Sprites.TileLoader, new int[,]{
                {4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4},
                {4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4}, //entrance
                {4, 4, 3, 3, 3, 3, 3, 3, 4, 3, 3, 3, 4, 4},
                {4, 4, 3, 24,24,24,24,24,24,24,24, 3, 4, 4},
                {4, 4, 3, 24,24,24,24,24,24,24,24, 4, 4, 4},
                {4, 4, 3, 24,24,24,24,24,24,24,24, 3, 4, 4},
                {4, 4, 3, 4, 4, 3, 3, 3, 3, 3, 3, 3, 4, 4},
                
                {4, 4, 3, 4, 4, 4, 4, 4, 4, 4, 4, 3, 4, 4},
                {4, 4, 3, 4, 4, 4, 4, 4, 4, 4, 4, 3, 4, 4},
                {4, 4, 3, 4, 4, 4, 4, 4, 4, 4, 4, 3, 4, 4},
                {4, 4, 3, 4, 4, 4, 4, 4, 4, 4, 4, 3, 4, 4},
                {4, 4, 3, 4, 4, 4, 4, 4, 4, 4, 4, 3, 4, 4},
                {4, 4, 3, 4, 4, 4, 4, 4, 4, 4, 4, 3, 4, 4},
                {4, 4, 3, 3, 3, 3, 3, 3, 4, 4, 3, 3, 4, 4},
                
                {4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4}, //transition from square room to here
                
                {3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3}, //open "roof"
                
                {4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4},
                {4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4},
                {4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4}
            }, ref Objects, graphics, Events);

            // These sizes place the four boundary walls below and are handed to Events.
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground.ChangeTiles(new List<Vector3>());
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            Johnny.Reset();
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);




            // A 160 by 5 strip at tile (4, 7); Update removes it after the vault wave, which opens
            // that gap.
            Objects.Add(SafeDoor = new HitObjects(new Rectangle(Background.GetX(4), Background.GetY(7), 160, 5), ref Events));
            // Five-pixel strips along the edges of the lower room: horizontal ones at row 8 and at
            // row 13 plus 75, and 480-tall vertical ones at column 4 and at column 11 plus 75.
            Objects.Add(new HitObjects(new Rectangle(Background.GetX(6), Background.GetY(8), 560, 5), ref Events));
            Objects.Add(new HitObjects(new Rectangle(Background.GetX(11), Background.GetY(13) + 75, 80, 5), ref Events));
            Objects.Add(new HitObjects(new Rectangle(Background.GetX(4), Background.GetY(13) + 75, 400, 5), ref Events));
            Objects.Add(new HitObjects(new Rectangle(Background.GetX(4), Background.GetY(8), 5, 480), ref Events));
            Objects.Add(new HitObjects(new Rectangle(Background.GetX(11) + 75, Background.GetY(8), 5, 480), ref Events));

            // A column of crates at x 6, from y 4 to 6 in half-tile steps, so five crates.
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(6, 4), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(6, 4.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(6, 5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(6, 5.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(6, 6), false, true, false, true, ref Events, ref myGameTime));
            
            // A second crate column at x 8, running from y 8 to 13 in half-tile steps.
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 8), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 8.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 9), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 9.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 10), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 9.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 10), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 10.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 11), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 10.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 11), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 11.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 12), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 12.5), false, true, false, true, ref Events, ref myGameTime));
            Objects.Add(new HitObjects(Sprites.SquareCrate, 0, Background.GetCoordinate(8, 13), false, true, false, true, ref Events, ref myGameTime));
            

            // Low Joe starts at tile (5, 5) and goes into theEnemies; Update sets his HP to 0 on
            // its first call.
            theEnemies.Add(LowJoe = new GetLowJoe(ref Sprites, 10, Background.GetCoordinate(5, 5), movementTrack, ref Events));

            // One-pixel walls around the whole background, sized from BackgroundWidth and
            // BackgroundHeight.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));//left wall
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));//top wall
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));//right wall
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));//bottom wall

             LowJoeFight = new Trigger();

            VaultOpen = new Trigger();

            // A 320 by 320 area starting at tile (4, 11).
            Triggers.Add(VaultBattle = new Trigger(new Rectangle(Background.GetX(4), Background.GetY(11), 320, 320), false));

            LowJoeFight2 = new Trigger();

            DoorEvent = new Trigger();
            PongFight = new Trigger();

            // The ball starts with alive set to false and is passed by ref to the boss, so the
            // boss holds this same Bullet field.
            PongBall = new Bullet(Sprites.cannonball, Vector2.Zero, Vector2.Zero, true, 2, movementTrack, gameTime.totalSeconds);
            PongBall.makeThisAPongBall();
            PongBall.alive = false;
            thePongBoss = new PongBoss(ref Sprites, Background.GetCoordinate(10, 14), movementTrack, ref Events, ref PongBall);

            // The level's background music is chosen only after everything else is built.
            soundManager.setBGMusic(soundManager.Ragtime);
            initialized = true;
        }
        /// <summary>
        /// Each block checks its own flags and then clears or sets them, so a stage fires on one
        /// frame only and hands off to the next through a trigger.
        /// </summary>
        public override void Update(double gameTime)
        {
            // On the first call LowJoeFight2 is not triggered yet. It is marked triggered and
            // finished and Low Joe's HP is set to 0, so on that same frame the next block plays
            // the aftermath cutscene.
            if (LowJoeFight2.triggered != true)
            {
                LowJoeFight2.triggered = true;
                LowJoeFight2.finished = true;
                LowJoe.HP = 0;
            }
            if (LowJoeFight2.finished && LowJoe.HP == 0)
            {
                FiredBullets.Clear();
                // Setting finished back to false stops this cutscene from being queued again on
                // later frames; triggered stays true, so the block above is skipped too.
                LowJoeFight2.finished = false;
                // Low Joe is un-alerted and his JumpStart is started before the cutscene entries
                // are queued.
                LowJoe.alerted = false;
                LowJoe.JumpStart(3, true);

                Dialogues.Add(new Dialogue(Character.Bandit, "Urk.", 10, ref Sprites, true));
                
                // Walks Johnny to (5, 9) and then to (5, 8.9); the camera command after it pans to
                // (1, 4) with a value of 2.
                Dialogues.Add(new JohnnyCommands(new List<Vector2>(){   Background.GetCoordinate(5, 9), 
                                                                        Background.GetCoordinate(5, 8.9)}, ref moveTrack, ref Johnny));
                Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(1, 4), 2));

                Dialogues.Add(new Dialogue(Character.George, "Yippie-ki-yay! We did it!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Yeah...", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.George, "You alright, Johnny?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Right as rain, pal.", 10, ref Sprites, true));

                // The camera moves to (7, 12) while Johnny steps to (5.5, 8.9) before the bandit
                // lines.
                Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(7, 12), 4));
                Dialogues.Add(new JohnnyCommands(new List<Vector2>() { Background.GetCoordinate(5.5, 8.9)}, ref moveTrack, ref Johnny));


                Dialogues.Add(new Dialogue(Character.Bandit, "WHAT?!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "One man beat all of you?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "You idiots, that's not how you fight!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "You gotta fight dirty!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Now get back in there.", 10, ref Sprites, true));
                Dialogues.Add(new CameraCommands(moveTrack, 4));
                Dialogues.Add(new Dialogue(Character.Bandit, "And I mean EVERYONE!", 10, ref Sprites, true));

                // A Dialogue built from the number 5 alone, placed between the bandit's lines.
                Dialogues.Add(new Dialogue(5));
                Dialogues.Add(new Dialogue(Character.Bandit, "Nowhere to run, cowboy.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "It's just you and a whole lot of bullets.", 10, ref Sprites, true));
                

                // Johnny moves to (4, 7.5) before his exchange with George.
                Dialogues.Add(new JohnnyCommands(new List<Vector2>() { Background.GetCoordinate(4, 7.5) }, ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(Character.George, "Oh no!                    You gotta do something Johnny!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Right. How's about... THIS?", 10, ref Sprites, true));



                // Queued last; it gets DoorEvent by ref, and DoorEvent is the flag the next block
                // watches.
                Dialogues.Add(new EventCommands(ref DoorEvent));
            }
            
            if (DoorEvent.triggered)
            {
                // Resetting the flag at once means only one shield is added; left set, a new
                // shield would be added every frame.
                DoorEvent.triggered = false;
                // The shield uses the safe sprite and is fixed to Johnny, 4 pixels past the width
                // of his foot box and 20 up; it also gets the shared bullet list.
                Objects.Add(new ReflectiveShield(Sprites.safe, Johnny, new Vector2(Johnny.FootCollision.Width + 4, -20), ref Events, ref FiredBullets));
                Dialogues.Add(new Dialogue(Character.Bandit, "Stop standin'around! Just SHOOT HIM!", 10, ref Sprites, true));
            }

            // The spawner is switched on once, while it is inactive and unfinished, and only after
            // all four CinEnemy fields are dead. CinEnemy2 to CinEnemy4 are read only after
            // CinEnemy1 passes its null check.
            if (VaultSpawner != null && VaultSpawner.Active == false && VaultSpawner.Finished == false && CinEnemy1 != null && 
                (CinEnemy1.alive == false && CinEnemy2.alive == false && CinEnemy3.alive == false && CinEnemy4.alive == false))
            {
                VaultSpawner.Active = true;
            }
            // Waits for the spawner to finish and for the enemy count to reach zero.
            if (VaultSpawner != null && VaultSpawner.Finished && CurrentEnemies == 0)
            {
                // Clearing Finished makes this celebration one-shot; bullets and enemies are
                // cleared before the door strip is removed.
                VaultSpawner.Finished = false;
                FiredBullets.Clear();
                theEnemies.Clear();
                Objects.Remove(SafeDoor);

                Dialogues.Add(new Dialogue(Character.George, "That'll teach 'em!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "He did it! He did it! Huzzah, huzzah!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Let's all celebrate!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.George, "Everybody, that's my pal Johnny!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.George, "He's our new deputy!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Three cheers for Johnny!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Now now, don't go thankin' me", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Just pay me.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "How about a little payback instead?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "What!?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "These fellas just don't know when to quit.", 10, ref Sprites, true));

                // This only flags the fight; the boss is added by the next block once the
                // celebration lines are over.
                PongFight.triggered = true;
            }


            // triggeredOnce keeps the boss from being added twice, and the isRunning check holds
            // this back until the queued dialogue has stopped.
            if (PongFight.triggered && PongFight.triggeredOnce == false && !Dialogues.isRunning())
            {
                PongFight.triggeredOnce = true;

                theEnemies.Add(thePongBoss);
                // The boss's shield sits to its left, at an x offset of minus the safe sprite
                // width minus 5, and 20 up.
                Objects.Add(new ReflectiveShield(Sprites.safe, ref thePongBoss, new Vector2(-Sprites.safe.Width - 5, -20), ref Events, ref FiredBullets));

                

                // These two lines use 5 and false, while every other line in the file uses 10 and
                // true.
                Dialogues.Add(new Dialogue(Character.Bandit, "Watch. This is how real men fight!", 5, ref Sprites, false));
                
                Dialogues.Add(new Dialogue(Character.Bandit, "Fire the cannon!", 5, ref Sprites, false));


            }
            
            
            
        }
    }
}
