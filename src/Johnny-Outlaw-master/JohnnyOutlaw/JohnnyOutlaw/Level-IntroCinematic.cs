/*
 * Runs a non-interactive gallows scene. Initialize loads the map layers, enemies and objects from
 * the "Cinematic Levels\\GallowsScene" data and places a fixed cast of Civilian actors. It then
 * fills a DialogueQueue with timed steps, in the order the scene plays them: text lines, camera
 * moves, sound events, icons, walk paths and a sprite swap. Update only watches that queue, and
 * once it stops running it hands control back to level select. Dialogues is created in Initialize,
 * so Initialize must run before Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    /// <summary>
    /// A Level whose content is entirely scripted: the player never takes control, and the level
    /// ends when its dialogue queue runs out.
    /// </summary>
    class IntroCinematic : Level
    {
        /// <summary>
        /// Every actor is a Civilian kept in its own field so that queued commands built in
        /// Initialize can refer to it by name after it has been added to theEnemies.
        /// </summary>
        Civilian TombstoneJack;
        Civilian Army1;
        Civilian Army2;
        Civilian Army3;
        Civilian Army4;
        Civilian Army5;
        Civilian Army6;
        Civilian TalkyArmy;

        /// <summary>
        /// Crowd members: Civ1 to Civ4 stand around column 5, Civ5 to Civ8 around column 8.5.
        /// </summary>
        Civilian Civ1, Civ2, Civ3, Civ4, Civ5, Civ6, Civ7, Civ8;

        /// <summary>
        /// Stores the shared game objects passed in; the lists and other class instances are
        /// reference types, so the level works on the same objects as the caller rather than on
        /// copies.
        /// </summary>
        public IntroCinematic(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, 
                                     ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            // The camera track follows Johnny within the interface viewport; camera commands in
            // the script move it directly.
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            this.TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;

            // Marks this level as the intro cinematic screen; completed stays false until Update
            // sees the queue finish.
            ScreenCode = (int)Screens.IntroCine;
            completed = false;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            // Base setup runs first; later steps use fields such as myGameTime, Triggers,
            // ObjectSpawnList, CPList and viewportRect, none of which this class assigns.
            base.Initialize(graphics, ref gameTime);

            // The main layer receives Objects, and its pixel size, read back next, bounds the
            // readers and layers that follow.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("Cinematic Levels\\GallowsScene"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            // Same map read with the extra flag as a foreground layer, which is handed Triggers
            // and the Background just built.
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("Cinematic Levels\\GallowsScene", true), graphics, ref Triggers, ref Background, Events);
            // The third layer takes the background width and height each divided by 80, plus
            // Triggers and Events.
            ForeForeground = new ForerGroundReader().ReadIn("Cinematic Levels\\GallowsScene", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            Johnny.Reset();
            // To prevent issues with loading CP, which is based on the Johnny position in control mode instead of in cinematic which isn't where he will be put
            Johnny.position = new Vector2(-500, -400);
            
            // Fixed starting camera point; Vector2 is a struct, so movementTrack is a copy taken
            // now and does not follow later changes to moveTrack.Track.
            moveTrack.Track = new Vector2(-140, -150);
            movementTrack = moveTrack.Track;

            // Map-defined enemies are read into theEnemies with the starting track copy; passing
            // this gives the reader access to the level.
            new EnemyReader().ReadIn("Cinematic Levels\\GallowsScene", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);

            new ObjectReader().ReadIn("Cinematic Levels\\GallowsScene", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // Something here that sorts our Objects in X position along the Z axis
            new DepthSorter().Sort(ref Objects);

            // Positions come from GetCoordinate in map units, so Civ1 at (5.0, 9.5) sits half a
            // unit left of Civ2 at (5.4, 10.0); the Civilian constructor is also handed
            // theEnemies.
            theEnemies.Add(Civ1 = new Civilian(Sprites.RegMan, ref Sprites, 1 , Background.GetCoordinate(5.0, 9.5), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Civ2 = new Civilian(Sprites.RegMan, ref Sprites, 1, Background.GetCoordinate(5.4, 10.0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Civ3 = new Civilian(Sprites.RegGirl, ref Sprites, 1, Background.GetCoordinate(5.5, 9.2), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Civ4 = new Civilian(Sprites.RegGirl, ref Sprites, 1, Background.GetCoordinate(4.9, 10.3), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(TalkyArmy = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(8.5, 7.0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Civ5 = new Civilian(Sprites.RegMan, ref Sprites, 1, Background.GetCoordinate(8.0, 9.5), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Civ6 = new Civilian(Sprites.RegMan, ref Sprites, 1, Background.GetCoordinate(8.4, 10.0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Civ7 = new Civilian(Sprites.RegGirl, ref Sprites, 1, Background.GetCoordinate(8.5, 9.2), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Civ8 = new Civilian(Sprites.RegGirl, ref Sprites, 1, Background.GetCoordinate(8.9, 10.3), movementTrack, ref Events, ref theEnemies));

            // Jack stands at column 5.0, row 0, and the six soldiers form two columns at 4.7 and
            // 5.7 on rows 0, 1 and 2.
            theEnemies.Add(TombstoneJack = new Civilian(Sprites.LiveJack, ref Sprites, 1, Background.GetCoordinate(5.0, 0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Army1 = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(4.7, 2.0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Army2 = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(5.7, 2.0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Army3 = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(4.7, 1.0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Army4 = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(5.7, 1.0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Army5 = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(4.7, 0), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(Army6 = new Civilian(Sprites.ArmyMan, ref Sprites, 1, Background.GetCoordinate(5.7, 0), movementTrack, ref Events, ref theEnemies));

            // NoCivRing is set on all sixteen actors: eight civilians, six soldiers, Jack and
            // TalkyArmy.
            Civ1.NoCivRing = true;
            Civ2.NoCivRing = true;
            Civ3.NoCivRing = true;
            Civ4.NoCivRing = true;
            Civ5.NoCivRing = true;
            Civ6.NoCivRing = true;
            Civ7.NoCivRing = true;
            Army1.NoCivRing = true;
            Army2.NoCivRing = true;
            Army3.NoCivRing = true;
            Army4.NoCivRing = true;
            Army5.NoCivRing = true;
            Army6.NoCivRing = true;
            Civ8.NoCivRing = true;
            TombstoneJack.NoCivRing = true;
            TalkyArmy.NoCivRing = true;

            // The queue is created only after every actor exists, because the commands added below
            // hold references to them.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);


            // Jack gets a single "..." line of his own, tied to the same queue as the scripted
            // steps.
            TombstoneJack.makeUsable(new List<Dialogue> { new Dialogue(Character.Jack, "...", 10, ref Sprites, true) }, ref Dialogues);
            // The (byte) cast picks a different InterfaceCommands overload from the int 300 on the
            // next line.
            Dialogues.Add(new InterfaceCommands(ref Interface, (byte)0));
            Dialogues.Add(new InterfaceCommands(ref Interface, 300));
            Dialogues.Add(new Dialogue(2.0));
            Dialogues.Add(new InterfaceCommands(ref Interface, "- Some years back -", 4));
            Dialogues.Add(new InterfaceCommands(ref Interface, 100, 5));
            Dialogues.Add(new Dialogue(8));

            // The white-colored Dialogue step and the thunder clap sound are queued back to back.
            Dialogues.Add(new Dialogue(0.1, ref Sprites, Color.White));
            Dialogues.Add(new EventCommands(ref Events.ThunderClap, ref soundManager));
            Dialogues.Add(new Dialogue(1.0));
            Dialogues.Add(new EventCommands(ref Events.CrowdTalk, ref soundManager));
            Dialogues.Add(new EnemyCommands(ref Civ1, IconType.TalkIcon, 2));
            // CalculateScreenPos is evaluated here during Initialize, not when the step runs, so
            // the target is 140 pixels below the screen position given by the starting track.
            Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y + 140), 2, 1.0));
            Dialogues.Add(new Dialogue(2.0));
            Dialogues.Add(new EnemyCommands(ref Civ4, IconType.TalkIcon, 2));
            Dialogues.Add(new EnemyCommands(ref Civ5, IconType.TalkIcon, 2));
            Dialogues.Add(new Dialogue(1));
            Dialogues.Add(new EnemyCommands(ref Civ2, IconType.TalkIcon, 2));
            Dialogues.Add(new EnemyCommands(ref Civ6, IconType.TalkIcon, 2));
            Dialogues.Add(new EventCommands(ref Events.CrowdTalk, ref soundManager));

            Dialogues.Add(new Dialogue(1.0));
            Dialogues.Add(new Dialogue(Character.Soldier, "Silence please!", 4.0, ref Sprites, false));
            // These EnemyCommands calls take an actor and a number, without ref, and are applied
            // to all eight civilians right after "Silence please!".
            Dialogues.Add(new EnemyCommands(Civ1, 1));
            Dialogues.Add(new EnemyCommands(Civ2, 1));
            Dialogues.Add(new EnemyCommands(Civ3, 1));
            Dialogues.Add(new EnemyCommands(Civ4, 1));
            Dialogues.Add(new EnemyCommands(Civ5, 1));
            Dialogues.Add(new EnemyCommands(Civ6, 1));
            Dialogues.Add(new EnemyCommands(Civ7, 1));
            Dialogues.Add(new EnemyCommands(Civ8, 1));
            Dialogues.Add(new Dialogue(Character.Soldier, "We are ready to proceed with the execution.", 6.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "Bring out the prisoner!", 5.0, ref Sprites, false));

            // Camera moves to map point (6, 4), where the soldiers and Jack gather.
            Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(6, 4), 2, 2.0));
            Dialogues.Add(new Dialogue(3.0));

            // Take a few at a time and have them march for a few seconds
            Dialogues.Add(new EnemyCommands(Army1, new List<Vector2> { Background.GetCoordinate(4.9, 5) }, false));
            Dialogues.Add(new EnemyCommands(Army2, new List<Vector2> { Background.GetCoordinate(5.9, 5) }, false));
            // A two-point path: Army3 first reaches (4.9, 4), then moves out to (3.9, 4); Army4
            // mirrors it toward 6.9.
            Dialogues.Add(new EnemyCommands(Army3, new List<Vector2> { Background.GetCoordinate(4.9, 4), Background.GetCoordinate(3.9, 4) }, false));
            Dialogues.Add(new EnemyCommands(Army4, new List<Vector2> { Background.GetCoordinate(5.9, 4), Background.GetCoordinate(6.9, 4) }, false));

            Dialogues.Add(new Dialogue(3.0));
            Dialogues.Add(new EnemyCommands(TombstoneJack, new List<Vector2> { Background.GetCoordinate(5.5, 4) }, false));
            Dialogues.Add(new Dialogue(1.0));

            Dialogues.Add(new EnemyCommands(Army5, new List<Vector2> { Background.GetCoordinate(4.9, 3.2) }, false));
            Dialogues.Add(new EnemyCommands(Army6, new List<Vector2> { Background.GetCoordinate(5.9, 3.2) }, false));

            Dialogues.Add(new Dialogue(2.0));
            Dialogues.Add(new Dialogue(3));

            // Second march: the procession moves down to rows 7.2 to 9.2, spaced by 0.5 steps.
            Dialogues.Add(new EnemyCommands(Army1, new List<Vector2> { Background.GetCoordinate(4.9, 9.2) }, false));
            Dialogues.Add(new EnemyCommands(Army2, new List<Vector2> { Background.GetCoordinate(5.9, 9.2) }, false));
            Dialogues.Add(new Dialogue(0.5));
            Dialogues.Add(new EnemyCommands(TombstoneJack, new List<Vector2> { Background.GetCoordinate(5.5, 8.5) }, false));
            Dialogues.Add(new Dialogue(0.5));
            Dialogues.Add(new EnemyCommands(Army5, new List<Vector2> { Background.GetCoordinate(4.9, 7.2) }, false));
            Dialogues.Add(new EnemyCommands(Army6, new List<Vector2> { Background.GetCoordinate(5.9, 7.2) }, false));
            Dialogues.Add(new Dialogue(0.5));

            // Camera follows to (6, 8.5), then to (8, 8.5), the spot Jack later walks from.
            Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(6, 8.5), 1, 2.0));
            Dialogues.Add(new Dialogue(3));

            Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(8, 8.5), 1, 1));
            Dialogues.Add(new Dialogue(4));

            Dialogues.Add(new Dialogue(Character.Soldier, "Tombstone Jack, you have been found guilty of crimes against our nation and people.", 8.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "Crimes so heinous that to recount them here would be itself a crime.", 8.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "For these deeds you will be hanged from the neck until dead.", 7.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "The Major has given us orders to make you an offer.", 7.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "Your sentence will be reconsidered.", 7.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "On the condition that you return all of the stolen gold.", 6.0, ref Sprites, false));


            // Crowd reaction: talk icons with durations 1 or 2, two more CrowdTalk sounds and
            // short number-only steps between them.
            Dialogues.Add(new EnemyCommands(ref Civ1, IconType.TalkIcon, 1));
            Dialogues.Add(new EnemyCommands(ref Civ3, IconType.TalkIcon, 1));
            Dialogues.Add(new EnemyCommands(ref Civ5, IconType.TalkIcon, 1));
            Dialogues.Add(new EnemyCommands(ref Civ2, IconType.TalkIcon, 2));
            Dialogues.Add(new EventCommands(ref Events.CrowdTalk, ref soundManager));
            Dialogues.Add(new Dialogue(1));
            Dialogues.Add(new EnemyCommands(ref Civ4, IconType.TalkIcon, 2));
            Dialogues.Add(new EnemyCommands(ref Civ5, IconType.TalkIcon, 2));
            Dialogues.Add(new Dialogue(0.5));
            Dialogues.Add(new EnemyCommands(ref Civ7, IconType.TalkIcon, 1));
            Dialogues.Add(new EnemyCommands(ref Civ5, IconType.TalkIcon, 1));
            Dialogues.Add(new Dialogue(0.5));
            Dialogues.Add(new EnemyCommands(ref Civ1, IconType.TalkIcon, 1));
            Dialogues.Add(new EnemyCommands(ref Civ3, IconType.TalkIcon, 1));
            Dialogues.Add(new EnemyCommands(ref Civ2, IconType.TalkIcon, 1));
            Dialogues.Add(new EnemyCommands(ref Civ4, IconType.TalkIcon, 1));
            Dialogues.Add(new Dialogue(1.0));
            Dialogues.Add(new EventCommands(ref Events.CrowdTalk, ref soundManager));
            Dialogues.Add(new EnemyCommands(ref Civ6, IconType.TalkIcon, 2));

            Dialogues.Add(new Dialogue(Character.Jack, "...............................", 4.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Jack, "...............................", 4.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Jack, "..........................Nope.", 5.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "........", 2.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "Decision noted.", 5.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "Approach the gallows now.", 5.0, ref Sprites, false));
            
            Dialogues.Add(new EnemyCommands(TombstoneJack, new List<Vector2> { Background.GetCoordinate(8, 8.5), Background.GetCoordinate(7.85, 7.2), Background.GetCoordinate(8.3, 6.7) }, false));


            Dialogues.Add(new Dialogue(3));
            // Camera target is map point (8, 8.5) shifted 40 pixels down.
            Dialogues.Add(new CameraCommands(moveTrack, new Vector2(Background.GetCoordinate(8, 8.5).X, Background.GetCoordinate(8, 8.5).Y + 40), 2, 1.0));
            Dialogues.Add(new Dialogue(3));
            Dialogues.Add(new EnemyCommands(TombstoneJack, new List<Vector2> { Background.GetCoordinate(8.3, 7.3) }, false));

            // TalkyArmy moves next to Jack at (8.7, 7.16) before the soldier's closing lines.
            Dialogues.Add(new EnemyCommands(TalkyArmy, new List<Vector2> { Background.GetCoordinate(8.7, 7.16) }, false));

            Dialogues.Add(new Dialogue(Character.Soldier, "Before we all try our best to forget you ever existed,", 5.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "Before we take back all of our gold,", 5.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Soldier, "Do you have any last words?", 5.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(Character.Jack, "...............................", 5.0, ref Sprites, false));

            Dialogues.Add(new EventCommands(ref Events.ThunderClap, ref soundManager));

            // After the thunder clap, TalkyArmy's sprite is replaced with the Skeleton sprite.
            Dialogues.Add(new EnemyCommands(TalkyArmy, Sprites.Skeleton));

            Dialogues.Add(new Dialogue(0.1, ref Sprites, Color.White));

            // Alert marks go to Army1, Army2, Army3, Army4 and Army6; Army5 and Army6 then move
            // toward (7.0, 7.6) and (7.3, 7.2).
            Dialogues.Add(new EnemyCommands(ref Army1, IconType.AlertMark, 2));
            Dialogues.Add(new EnemyCommands(ref Army2, IconType.AlertMark, 2));
            Dialogues.Add(new EnemyCommands(ref Army3, IconType.AlertMark, 2));
            Dialogues.Add(new EnemyCommands(ref Army4, IconType.AlertMark, 2));
            Dialogues.Add(new EnemyCommands(ref Army6, IconType.AlertMark, 2));
            Dialogues.Add(new EnemyCommands(Army5, new List<Vector2> { Background.GetCoordinate(7.0, 7.6) }, false));
            Dialogues.Add(new EnemyCommands(Army6, new List<Vector2> { Background.GetCoordinate(7.3, 7.2) }, false));


            Dialogues.Add(new Dialogue(Character.Jack, Emotion.Happy, "......................Good Luck.", 3.0, ref Sprites, false));
            Dialogues.Add(new Dialogue(2.0));


            Dialogues.Add(new Dialogue(Character.Soldier, "Now!", 2.0, ref Sprites, false));

            Dialogues.Add(new EventCommands(ref Events.Impact, ref soundManager));
            // The same value 300 as the InterfaceCommands step near the start of the script,
            // queued right after the Impact sound.
            Dialogues.Add(new InterfaceCommands(ref Interface, 300));

            Dialogues.Add(new Dialogue(2.0));

            // Background music is started during Initialize, not as a queued step.
            soundManager.setBGMusic(soundManager.ThunderAndRain);

            // Set the weather system and color filter
            weatherLayer = new WeatherLayer(ref Sprites);
            // No weather effect is set, only a translucent black color filter with alpha 80.
            weatherLayer.SetLayer(WeatherLayer.WeatherType.None, new Color(0, 0, 0, 80), movementTrack);

            // Set last, once the queue and every layer are ready.
            initialized = true;
        }

        /// <summary>
        /// Does nothing beyond the base checkpoint load.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
        }

        /// <summary>
        /// Ignores gameTime; the queue's own progress decides when the level ends.
        /// </summary>
        public override void Update(double gameTime)
        {
            // Once the queue is idle this block runs again on every later Update call, repeating
            // the same assignments.
            if (!Dialogues.isRunning())
            {
                completed = true;
                // Switches controls to mode 1 with the level select target, unpauses the game
                // clock and sets exitlevel so the level is left.
                controls.SetMode(1, controls.LevelSelect);
                controls.myGameTime.Unpause();
                controls.exitlevel = true;
            }
        }
    }
}
