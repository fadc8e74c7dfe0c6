/*
 * Runs one scripted level as a chain of stages. Initialize builds the map, the hand-placed props
 * and civilians, the opening cutscene and three enemy respawners. Update runs each frame and moves
 * through the stages using boolean flags: the shop visit, a hide-and-take-hostage tutorial, a hunt
 * for three marked bandits across the opened map, a two-phase boss fight, and a closing scene that
 * ends in Complete. Almost every step is queued onto the shared Dialogues queue, and many checks
 * wait for that queue to stop running before they act. LoadCP sets the flags and world changes for
 * saved checkpoints 1 and 2 so Update resumes at the matching stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    /// <summary>
    /// The fields below are the stage flags and the scripted actors that Update reads and changes
    /// frame by frame.
    /// </summary>
    class Wanted : Level
    {

        #region Declarations

        /// <summary>
        /// Horizontal collision line that caps how far down Johnny can go. Initialize places it at
        /// row 13, it is removed when the area opens, and it is placed again at row 14 for the boss
        /// arena.
        /// </summary>
        private HitObjects BottomBorder;
        /// <summary>
        /// Added only when the boss fight starts, at row 6, so together with BottomBorder it keeps
        /// the fight between rows 6 and 14.
        /// </summary>
        private HitObjects TopBorder;

        /// <summary>
        /// Area Johnny must stand in while crouching after the shopkeeper's warning. It is reset
        /// and removed from Triggers as soon as that happens, so the hide scene is queued once.
        /// </summary>
        private Trigger HideSquare;
        /// <summary>
        /// Target spot in front of the shop door. The hostage scene resolves when the hostage's
        /// rectangle contains this trigger's center.
        /// </summary>
        private Trigger HostageSquare;

        /// <summary>
        /// Shopkeeper civilian whose lines are spoken as Character.Pepe. Its Used flag, set once
        /// its dialogue has been used, starts the ducking stage in Update.
        /// </summary>
        private Civilian Pico;
        /// <summary>
        /// Companion civilian, moved around by EnemyCommands during the cutscenes.
        /// </summary>
        private Civilian George;

        /// <summary>
        /// Bandit that walks into the shop and must be taken hostage. It is null until the ducking
        /// stage starts, and it is replaced with a new instance after each failed attempt.
        /// </summary>
        private SightEnemies theEnemy;
        /// <summary>
        /// Second bandit of the shop scene. It waits by the door and is walked away once the
        /// hostage speaks.
        /// </summary>
        private SightEnemies theOtherEnemy;
        /// <summary>
        /// Third shop-scene bandit, spawned only once Johnny has hidden.
        /// </summary>
        private SightEnemies theOtherEnemy2;

        /// <summary>
        /// Shop door that the scenes close and open. Its alive flag also gates the forced crouch in
        /// Update.
        /// </summary>
        private Door ShopDoor;

        /// <summary>
        /// True from the shopkeeper's warning until the hostage reaches HostageSquare. Most
        /// tutorial branches in Update are gated on it.
        /// </summary>
        private bool DuckingEvent;
        /// <summary>
        /// Set the first time Johnny holds a hostage during the ducking stage. It keeps the hostage
        /// lines from queueing twice and stops the ducking stage from starting again afterwards.
        /// </summary>
        private bool HostageEvent;
        /// <summary>
        /// Keeps the failure branch from queueing its scene more than once per failure. It is
        /// cleared when FailHostage fires.
        /// </summary>
        private bool FailDuckingEvent;

        /// <summary>
        /// Each spawner is given one marked bandit plus two guards. Update turns a spawner off when
        /// its marked bandit is captured.
        /// </summary>
        private Respawner Spawner1;
        private Respawner Spawner2;
        private Respawner Spawner3;

        /// <summary>
        /// Marked bandits with IDs -10, -11 and -12. These negative IDs are compared with the
        /// current hostage's ID to detect a capture.
        /// </summary>
        private Enemies SpawnEnemy1;
        private Enemies SpawnEnemy2;
        private Enemies SpawnEnemy3;

        /// <summary>
        /// Set once the hostage scene resolves. It opens the full map and enables the boss-stage
        /// checks.
        /// </summary>
        private bool AreaCleared;
        private bool BossFight;
        private bool BossPhase2;
        private bool Completed;

        /// <summary>
        /// Splits the boss lead-in from the fight itself. The lead-in lines are queued once, and
        /// the fight starts only after they finish playing.
        /// </summary>
        private bool BossPreDialogue;

        /// <summary>
        /// Fired by an EventCommands placed at the end of the failure scene. This makes Update
        /// respawn the lead bandit and reposition Johnny.
        /// </summary>
        private Trigger FailHostage;

        /// <summary>
        /// Full-width strip at row 9. It is added to Triggers only when the area opens, and when
        /// triggered it shows the hunt hint and enemy counter, then removes itself.
        /// </summary>
        private Trigger QuestTeacher;
        /// <summary>
        /// Number of marked bandits still to capture. It is set to 3 when the area opens and drops
        /// by one per capture; when it reaches 0 the boss lead-in begins.
        /// </summary>
        private EnemyCount BossCounter;

        /// <summary>
        /// Boss enemy. It stays null until the fight starts, which is why every boss check tests it
        /// for null first.
        /// </summary>
        private RaginStageman TheStageman;

        #endregion

        #region Constructor
        /// <summary>
        /// Stores the shared game objects passed in. The lists are kept as the same instances the
        /// caller holds, so bullets, objects and enemies added here are seen by the rest of the
        /// game.
        /// </summary>
        public Wanted(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            // Tracks the camera relative to Johnny. Its Track vector is subtracted from screen
            // positions to get map positions, as the JohnnyCommands target in Initialize does.
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            TrickShot = tshot;
            this.controls = controls;

            this.Interface = Interface;

            // Level identifier. LoadCP compares it with the level stored in a save before
            // restoring a checkpoint.
            ScreenCode = 4;
        }

        #endregion

        #region Start Level
        /// <summary>
        /// Resets every stage flag so a restart begins at the shop scene, then builds the map and
        /// places Johnny. Anything that calls Background.GetX, GetY or GetCoordinate must come
        /// after the Background is built. Last, it queues the opening cutscene and prepares the
        /// three spawners for later.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            // All three shop bandits are cleared, so any earlier null-guarded check in Update
            // treats them as absent until the ducking stage spawns them.
            theEnemy = null;
            theOtherEnemy = null;
            theOtherEnemy2 = null;
            BossCounter = new EnemyCount();
            BossCounter.Enemies = 0;
            HostageEvent = false;
            FailDuckingEvent = false;
            DuckingEvent = false;
            AreaCleared = false;
            BossFight = false;
            BossPhase2 = false;
            Completed = false;
            FailHostage = new Trigger();
            BossPreDialogue = false;

            // The map, dialogue queue and level objects are all created after this call.
            base.Initialize(graphics, ref gameTime);

            // Reads the map, adds its collision objects to Objects, and supplies the pixel size
            // that bounds the level.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("LonesomeCactus"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("LonesomeCactus", true), graphics, ref Triggers, ref Background, Events);
            // Width and height are passed divided by 80 using integer division; for example, a
            // 2440-pixel width becomes 30.
            ForeForeground = new ForerGroundReader().ReadIn("LonesomeCactus", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);

            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            // After the reset, Johnny is moved 100 pixels down and set to face right. His foot
            // collision box and center are then recomputed from the new position so collision
            // matches before the first frame.
            Johnny.Reset();
            Johnny.position.Y += 100;
            moveTrack.Track = new Vector2(-480, -300);
            Johnny.ForceDirection = true;
            Johnny.facingrow = 0;
            Johnny.FacingLeft = false;
            Johnny.FootCollision.X = (int)Johnny.position.X;
            Johnny.FootCollision.Y = (int)Johnny.position.Y;
            Johnny.center = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);
            // Vector2 is a struct, so this stores a copy. Later changes to moveTrack.Track do not
            // update movementTrack, and the enemies and spawners built below receive this starting
            // value.
            this.movementTrack = moveTrack.Track;

            // The queue must exist before makeUsable calls register usable dialogue with it
            // further down.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

            // Map-defined objects are loaded before the hand-placed ones, so each
            // Objects[Objects.Count - 1] below refers to the object just added.
            new ObjectReader().ReadIn("LonesomeCactus", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // Wanted poster at column 14, eight pixels below row 3. The next lines attach its
            // dialogue, make it unkickable and nudge its draw depth.
            Objects.Add(new HitObjects(Sprites.wantedposter, 1, new Vector2(Background.GetX(14), Background.GetY(3) + 8), true, false, false, true, ref Events, ref gameTime));
            Objects[Objects.Count - 1].makeUsable(new List<Dialogue>() { new Dialogue(30, Sprites.WantedJohnny) }, ref Dialogues);
            Objects[Objects.Count - 1].isKickable = false;
            Objects[Objects.Count - 1].depthMod = .0001f;

            // The civilians go into theEnemies so they are updated with the enemies, and SetIDs
            // runs afterwards so they are included.
            theEnemies.Add(Pico = new Civilian(Sprites.TioPepe, ref Sprites, 10, Background.GetCoordinate(17, 4), movementTrack, ref Events, ref theEnemies));
            theEnemies.Add(George = new Civilian(Sprites.George, ref Sprites, 10, Background.GetCoordinate(12, 9), movementTrack, ref Events, ref theEnemies));

            new EnemyReader().SetIDs(ref theEnemies);

            // The door's Y is row 6 plus its hitbox height minus one pixel.
            Objects.Add(ShopDoor = new Door(Sprites.SaloonDoor, false, false, new Vector2(Background.GetX(15), Background.GetY(6) + Sprites.SaloonDoor.HitBox(Background.GetCoordinate(0, 0)).Height - 1), ref Events, ref myGameTime, false, ref Johnny));


            // Four one-pixel walls on the left, top, right and bottom edges of the full map.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));
            // The playable height is then cut to row 13 for the opening stage. The hostage
            // resolution and checkpoint 1 both restore the full height and remove BottomBorder.
            BackgroundHeight = Background.GetY(13);


            Objects.Add(BottomBorder = new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));
            Background.BackgroundRect.Height = Background.GetY(13);


            // HideSquare is 70 by 140 pixels, starting 30 pixels right of column 13 at row 5.
            // HostageSquare is an 80-pixel square 40 pixels below row 6 at column 15.
            Triggers.Add(HideSquare = new Trigger(new Rectangle(Background.GetX(13) + 30, Background.GetY(5), 70, 140), true));
            Triggers.Add(HostageSquare = new Trigger(new Rectangle(Background.GetX(15), Background.GetY(6) + 40, 80, 80), true));
            // The opening cutscene follows: interface changes, Johnny and George moving, a camera
            // move, then the conversation.
            Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, true, 0));
            Dialogues.Add(new InterfaceCommands(ref Interface, 255, 0, Color.White));
            Dialogues.Add(new InterfaceCommands(ref Interface, 0, 2, Color.White));
            List<Vector2> pos = new List<Vector2>();
            // The target is 160 pixels right of and 30 pixels below Johnny's center, converted to
            // map space by subtracting Track. For example, center (400, 300) with Track (-480,
            // -300) gives (1040, 630).
            pos.Add(new Vector2(Johnny.center.X + 160 - moveTrack.Track.X, Johnny.center.Y - moveTrack.Track.Y + 30));
            Dialogues.Add(new JohnnyCommands(pos, ref moveTrack, ref Johnny));
            List<Vector2> pos2 = new List<Vector2>();
            pos2.Add(new Vector2(Background.GetX(15), Background.GetY(9)));
            Dialogues.Add(new EnemyCommands(George, pos2, false));
            Dialogues.Add(new Dialogue(1));
            Dialogues.Add(new CameraCommands(moveTrack, 100, 0, 1));
            Dialogues.Add(new Dialogue(Character.Johnny, "Finally a little civilization. I'm still pulling thorns out of a little bit of everywhere.", 10, ref Sprites));
            Dialogues.Add(new Dialogue(Character.Johnny, "Now we can get ready to go catch some of those bad guys.", 10, ref Sprites));
            Dialogues.Add(new Dialogue(Character.George, Emotion.Worried, "I don't feel good about this, Johnny.", 10, ref Sprites));
            Dialogues.Add(new Dialogue(Character.George, Emotion.Worried, "What if the bandits are still chasing us?", 10, ref Sprites));
            Dialogues.Add(new Dialogue(Character.Johnny, "Yeah, they are. But this is the only shop for miles. Let's poke around a bit.", 10, ref Sprites));
            List<Vector2> pos3 = new List<Vector2>();
            pos3.Add(new Vector2(Background.GetX(15.5), Background.GetY(8)));
            pos3.Add(new Vector2(Background.GetX(16), Background.GetY(5)));
            // George walks to the counter along two points before his line.
            Dialogues.Add(new EnemyCommands(George, pos3, false));
            Dialogues.Add(new Dialogue(Character.George, Emotion.Happy, "You got it!", 10, ref Sprites));
            Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, false, 2));
            // Opening music; it is replaced by the boss and closing themes later in Update.
            soundManager.setBGMusic(soundManager.JOTheme);
            initialized = true;

            // Path George takes to hide during the shopkeeper's warning; it is used by an
            // EnemyCommands inside the dialogue below.
            List<Vector2> pos4 = new List<Vector2>();
            pos4.Add(new Vector2(Background.GetX(13) + 50, Background.GetY(5)));
            pos4.Add(new Vector2(Background.GetX(13) + 50, Background.GetY(6) + 20));
            // Talking to the shopkeeper plays this scene. Once it has been used, Update spawns the
            // bandits and starts the ducking stage; the last entry shows the "Find cover quickly!"
            // prompt.
            Pico.makeUsable(new List<Dialogue>()
            {
                new Dialogue(Character.Pepe, "What can I help you with now?", 10, ref Sprites),
                new Dialogue(Character.Johnny, "Only thing I need is information.", 10, ref Sprites ),
                new Dialogue(Character.Pepe, "Sorry now, friend. I'm not in the information business.", 10, ref Sprites),
                new Dialogue(Character.Pepe, "The trouble is just never worth the money.", 10, ref Sprites),
                new Dialogue(Character.George, Emotion.Angry, "Well mister, then a lot of innocent people are in big trouble!", 10, ref Sprites),
                new Dialogue(Character.Pepe, "What now? Is that... Sheriff Prickleson!", 10, ref Sprites),
                new Dialogue(Character.Pepe, Emotion.Happy, "Why, yes it is!", 10, ref Sprites),
                new Dialogue(Character.George, Emotion.Happy, "Hi there Mister Pepe!", 10, ref Sprites),
                new Dialogue(Character.Pepe, Emotion.Happy, "I didn't see you behind the counter there.", 10, ref Sprites),
                new Dialogue(Character.Pepe, Emotion.Happy, "Hah, oh George you are getting good at being tough.", 10, ref Sprites),
                new Dialogue(Character.George, Emotion.Happy, "All thanks to Johnny here. He's teaching me to be a hero.", 10, ref Sprites),
                new Dialogue(Character.Johnny, "Sorry fellas we don't have time for the friendly chat.", 10, ref Sprites),
                new Dialogue(Character.Johnny, "Let's talk about that information again. You hear any word about a fella named Macleane?", 10, ref Sprites),
                new Dialogue(Character.Pepe, "Oh, now George you shouldn't have gotten mixed up in this.", 10, ref Sprites),
                new Dialogue(Character.George, Emotion.Happy, "Sometimes you got to get your prickles dirty. I am a sheriff after all!", 10, ref Sprites),
                new Dialogue(Character.Pepe, "These prickles may never come clean, George!", 10, ref Sprites),
                new Dialogue(Character.Johnny, "Listen here, bud. Macleane's the reason we have a blown up train. No telling what's next.", 10, ref Sprites),
                new Dialogue(Character.Pepe, "Can it be? They are saying it was a \"Johnny Outlaw\" that caused the explosion.", 10, ref Sprites),
                new Dialogue(Character.George, Emotion.Happy, "Wow, Johnny. Can you believe there's an outlaw named Johnny, too!", 10, ref Sprites),
                new Dialogue(Character.George, Emotion.Happy, "And you were both on the same train! What a coincidence.", 10, ref Sprites),
                new Dialogue(Character.Johnny, "Wow, yeah that's pretty strange. But we gotta stay focused, George.", 10, ref Sprites),
                new Dialogue(Character.Pepe, "It is strange. You see, I know this Macleane. His mob has already stopped by.", 10, ref Sprites),
                new Dialogue(Character.Pepe, "Actually, the mob never left.", 10, ref Sprites),
                new Dialogue(Character.Johnny, "What exactly do you mean by that?", 10, ref Sprites),
                new Dialogue(Character.Pepe, "They said that they were hunting a man coming through here.", 10, ref Sprites),
                new Dialogue(Character.Pepe, "They are keeping a lookout posted here to find this outlaw.", 10, ref Sprites),
                new Dialogue(Character.Johnny, "George, I got a bad feeling that we're that men they're looking for.", 10, ref Sprites),
                new Dialogue(Character.Pepe, "It can't be. Then there's not much time! Hide quick!", 10, ref Sprites),
                new EnemyCommands(George, pos4, false),
                new Dialogue(Character.Pepe, "Go!", 10, ref Sprites),
                new InterfaceCommands(ref Interface, 5d, "Find cover quickly!")
            }, ref Dialogues);

            // The strip is created here but is added to Triggers only when the area opens.
            QuestTeacher = new Trigger(new Rectangle(0, Background.GetY(9), Background.GetWidth(), 80));

            // First marked bandit, given ID -10 and a line it speaks when captured. Its two guards
            // are a patroller and a stationary guard.
            SpawnEnemy1 = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(9, 17), Vector2.Zero, ref Events, ref Johnny);
            SpawnEnemy1.setDirection(2);
            SpawnEnemy1.ID = -10;
            SpawnEnemy1.AddHostageDialogues(new List<Dialogue>() { new Dialogue(Character.RedBandit, "Darn, Johnny. You are one sneaky fella. Sure I'll give you some info.", 10, ref Sprites) }, true);
            Enemies FirstGuard = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(10, 15), Vector2.Zero, ref Events, ref Johnny);
            Enemies SecondGuard = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(6, 17), Vector2.Zero, ref Events, ref Johnny);

            // The guard loops between columns 9 and 12 at row 15.5. The second point reuses column
            // 9's Y, which is the same row.
            FirstGuard.AddDestinations(new List<Vector3>() { new Vector3(Background.GetCoordinate(9, 15.5).X, Background.GetCoordinate(9, 15.5).Y, 0), new Vector3(Background.GetCoordinate(12, 15.5).X, Background.GetCoordinate(9, 15.5).Y, 0) }, movementTrack, true);
            SecondGuard.AddDestinations(new List<Vector3>() { new Vector3(Background.GetCoordinate(6, 16).X, Background.GetCoordinate(6, 16).Y, 0), new Vector3(Background.GetCoordinate(6, 15).X, Background.GetCoordinate(6, 18).Y, 0) }, movementTrack, true);

            // Each spawner receives the current movementTrack and moveTrack.Track. It is turned on
            // only when the area opens.
            Spawner1 = new Respawner(new List<Enemies>() { SpawnEnemy1, FirstGuard, SecondGuard }, 10, true, myGameTime, ref theEnemies, ref Sprites, ref Objects, Events, ref Johnny, ref controls, ref Background, moveTrack.Track);

            SpawnEnemy2 = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(7, 22), Vector2.Zero, ref Events, ref Johnny);
            SpawnEnemy2.ID = -11;
            SpawnEnemy2.AddHostageDialogues(new List<Dialogue>() { new Dialogue(Character.RedBandit, "Darn, Johnny. You are one sneaky fella. Sure I'll give you some info.", 10, ref Sprites) }, true);
            SpawnEnemy2.AddDestinations(new List<Vector3>() { new Vector3(Background.GetCoordinate(5, 22.5).X, Background.GetCoordinate(5, 22.5).Y, 0), new Vector3(2, 0, 3), new Vector3(Background.GetCoordinate(8, 22.5).X, Background.GetCoordinate(8, 22.5).Y, 0) }, movementTrack, true);
            // FirstGuard and SecondGuard are reused for the next group. The earlier instances are
            // still held in Spawner1's list.
            FirstGuard = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(5.5, 24.3), Vector2.Zero, ref Events, ref Johnny);
            FirstGuard.AddDestinations(new List<Vector3>() { new Vector3(Background.GetCoordinate(5.3, 15.5).X, Background.GetCoordinate(9, 24.8).Y, 0), new Vector3(Background.GetCoordinate(9, 15.5).X, Background.GetCoordinate(9, 24.8).Y, 0) }, movementTrack, true);
            SecondGuard = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(9, 23.5), Vector2.Zero, ref Events, ref Johnny);
            SecondGuard.setDirection(2);
            Spawner2 = new Respawner(new List<Enemies>() { SpawnEnemy2, FirstGuard, SecondGuard }, 10, true, myGameTime, ref theEnemies, ref Sprites, ref Objects, Events, ref Johnny, ref controls, ref Background, moveTrack.Track);
            // Third marked bandit, ID -12, patrolling a four-point loop around columns 23.5 to
            // 25.5.
            SpawnEnemy3 = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(24, 22), Vector2.Zero, ref Events, ref Johnny);
            SpawnEnemy3.ID = -12;
            SpawnEnemy3.AddHostageDialogues(new List<Dialogue>() { new Dialogue(Character.RedBandit, "Whoops. Never even saw it coming! I'll go quiet now.", 10, ref Sprites) }, true);
            SpawnEnemy3.AddDestinations(new List<Vector3>() { new Vector3(Background.GetCoordinate(23.5, 0).X, Background.GetCoordinate(0, 21.5).Y, 0), new Vector3(Background.GetCoordinate(25.5, 0).X, Background.GetCoordinate(0, 21.5).Y, 0), new Vector3(Background.GetCoordinate(25.5, 0).X, Background.GetCoordinate(0, 22.8).Y, 0), new Vector3(Background.GetCoordinate(23.5, 0).X, Background.GetCoordinate(0, 22.5).Y, 0) }, movementTrack, true);
            FirstGuard = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(24.1, 20.5), Vector2.Zero, ref Events, ref Johnny);
            FirstGuard.setDirection(3);
            SecondGuard = new SightEnemies(0, ref Sprites, 3, Background.GetCoordinate(23, 24), Vector2.Zero, ref Events, ref Johnny);
            SecondGuard.AddDestinations(new List<Vector3>() { new Vector3(Background.GetCoordinate(22, 15.5).X, Background.GetCoordinate(9, 24.5).Y, 0), new Vector3(Background.GetCoordinate(26, 15.5).X, Background.GetCoordinate(9, 24.5).Y, 0) }, movementTrack, true);
            Spawner3 = new Respawner(new List<Enemies>() { SpawnEnemy3, FirstGuard, SecondGuard }, 10, true, myGameTime, ref theEnemies, ref Sprites, ref Objects, Events, ref Johnny, ref controls, ref Background, moveTrack.Track);
        }
        #endregion

        #region Gameplay Loop
        /// <summary>
        /// Called every frame. The stages are separate if blocks rather than an else chain, so
        /// several can run in one frame. Each block is guarded by flags so that its queue additions
        /// happen only once per stage.
        /// </summary>
        public override void Update(double gameTime)
        {
            // The shopkeeper's scene has been used: two bandits spawn at row 11, the enemy count
            // rises by 2, the door closes and the ducking stage begins. HostageEvent keeps this
            // from firing again after the hostage scene ends DuckingEvent.
            if (Pico.Used && !DuckingEvent && !HostageEvent)
            {
                theEnemies.Add(theEnemy = new SightEnemies(0, ref Sprites, 6, Background.GetCoordinate(15, 11), moveTrack.Track, ref Events, ref Johnny));
                theEnemies.Add((theOtherEnemy = new MoreEnemies(14, ref Sprites, 6, Background.GetCoordinate(16, 11), moveTrack.Track, ref Events, ref theEnemies, ref myGameTime)));
                enemyCount.AdditionalEnemies += 2;
                ShopDoor.Close();
                DuckingEvent = true;
            }
            else if (DuckingEvent)
            {
                Pico.makeUsable(new List<Dialogue>() { new Dialogue(Character.Pepe, "There is no time to talk. Go! Go!", 10, ref Sprites) }, ref Dialogues);
            }

            // The hide target is highlighted only while no cutscene is playing.
            if (DuckingEvent && !Dialogues.isRunning())
            {
                HideSquare.HighlightTrigger(Color.White, Sprites.CineTarget);
            }

            // Requires Johnny both to be inside the hide area and to be crouching. The trigger is
            // reset and removed, so this scene is queued once: the bandits gather, the camera
            // pans, the lead bandit walks in, the hostage tutorial is shown, and the door closes.
            if (DuckingEvent && HideSquare.alreadyTriggered && Johnny.isCrouching)
            {

                // The third bandit spawns here, because the scene below moves all three bandits.
                theEnemies.Add(theOtherEnemy2 = new SightEnemies(1, ref Sprites, 5, Background.GetCoordinate(14, 11), moveTrack.Track, ref Events, ref Johnny));
                ShopDoor.Open();
                HideSquare.alreadyTriggered = false;
                Triggers.Remove(HideSquare);
                Dialogues.Add(new EnemyCommands(theEnemy, new List<Vector2>() { new Vector2(Background.GetCoordinate(15, 8.5).X, Background.GetCoordinate(15, 8.5).Y) }, false));
                Dialogues.Add(new EnemyCommands(theOtherEnemy, new List<Vector2>() { new Vector2(Background.GetCoordinate(16.5, 8.5).X, Background.GetCoordinate(16.5, 8.5).Y) }, false));
                Dialogues.Add(new EnemyCommands(theOtherEnemy2, new List<Vector2>() { new Vector2(Background.GetCoordinate(15, 9.5).X, Background.GetCoordinate(15, 9.5).Y) }, false));
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(Background.GetCoordinate(15.5, 8).X, Background.GetCoordinate(15.5, 8).Y), 3));
                Dialogues.Add(new Dialogue(6));
                Dialogues.Add(new Dialogue(Character.Bandit, "Pretty sure that was Outlaw. Pretty darn sure.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.RedBandit, "What's he doing with a cactus?", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Bandit, "Who knows. I'll go in and run some recon.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Bandit, "Round up the boys and blockade the door til you get the signal.", 10, ref Sprites));
                Dialogues.Add(new EnemyCommands(theEnemy, new List<Vector2>() { new Vector2(Background.GetCoordinate(15.7, 8).X, Background.GetCoordinate(15.7, 8).Y),
                    new Vector2(Background.GetCoordinate(15.7, 5.5).X, Background.GetCoordinate(15.7, 5.5).Y),
                    new Vector2(Background.GetCoordinate(16, 5.5).X, Background.GetCoordinate(16, 5.5).Y) }, false));
                Dialogues.Add(new Dialogue(5));
                Dialogues.Add(new CameraCommands(moveTrack, 3));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new InterfaceCommands(ref Interface, 150, 2, Color.Black));
                Dialogues.Add(new InterfaceCommands(ref Interface, "Hostages!", 4));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new InterfaceCommands(ref Interface, controls.keyDatabase.UseKey2, 8, "Take bandit hostage!"));
                Dialogues.Add(new Dialogue(Character.Unknown, "Take the bandit hostage by sneaking up behind without alerting him.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Unknown, "An enemy taken hostage will block bullets for Johnny.", 10, ref Sprites));
                Dialogues.Add(new DoorCommands(ShopDoor, false));
                Dialogues.Add(new InterfaceCommands(ref Interface, 0, 1, Color.Black));
                Dialogues.Add(new EnemyCommands(theOtherEnemy2, new List<Vector2>() { new Vector2(Background.GetCoordinate(15, 8.5).X, Background.GetCoordinate(15, 8.5).Y) }, false));
                HideSquare.stopDraw();
            }

            // First frame Johnny holds a hostage during the ducking stage. HostageEvent blocks
            // repeats, and the spot to walk the hostage to is highlighted.
            if (Johnny.hasHostage && DuckingEvent && !HostageEvent)
            {
                Dialogues.KeepHostage = true;
                HostageEvent = true;
                Dialogues.Add(new Dialogue(Character.RedBandit, "Ow. Ow. You got me! What do you want?!", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "You're gonna walk out there and tell you friends to mosey. Ya hear?", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.RedBandit, "Alright just don't hurt me. I ain't got no insurance.", 10, ref Sprites));
                Dialogues.Add(new InterfaceCommands(ref Interface, controls.keyDatabase.UseKey1, 8, "Hold to move hostage"));
                HostageSquare.HighlightTrigger(Color.White, Sprites.CineTarget2);
            }

            // While any cutscene runs, the hostage is frozen and Johnny's hostage movement flags
            // are cleared. Once the queue stops running, the hostage may move again.
            if (Johnny.hasHostage && Dialogues.isRunning())
            {
                Dialogues.KeepHostage = true;
                Johnny.JohnnysHostage.velocity = Vector2.Zero;
                Johnny.JohnnysHostage.MoveStop = true;
                Johnny.hostageMoveUp = false;
                Johnny.hostageMoveDown = false;
                Johnny.hostageMoveRight = false;
                Johnny.hostageMoveLeft = false;
            }
            else if (Johnny.hasHostage && !Dialogues.isRunning())
            {
                Johnny.JohnnysHostage.MoveStop = false;
            }

            // The hostage has been walked onto the spot. This ends the ducking stage, queues the
            // stand-down scene, saves checkpoint 1, opens the map and starts the hunt;
            // alreadyTriggered stops the block from repeating.
            if (Johnny.hasHostage && Johnny.JohnnysHostage.objectRect.Contains(new Point((int)HostageSquare.GetCenter().X, (int)HostageSquare.GetCenter().Y)) && !HostageSquare.alreadyTriggered)
            {
                DuckingEvent = false;
                Triggers.Remove(HostageSquare);
                HostageSquare.alreadyTriggered = true;
                Johnny.JohnnysHostage.velocity = Vector2.Zero;
                Dialogues.KeepHostage = true;
                HostageSquare.alreadyTriggered = true;
                // The door command comes first in the queue, so it plays before the camera move
                // and the stand-down lines.
                Dialogues.Add(new DoorCommands(ShopDoor, true));
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y + 200), 2));
                Dialogues.Add(new Dialogue(Character.Johnny, "Say it.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.RedBandit, "Err, looks like it's not him boys. Guess you can stand down.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Bandit, "Aw, shucks. Guess it's back to the drawin' board.", 10, ref Sprites));
                Dialogues.Add(new EnemyCommands(theOtherEnemy, new List<Vector2>() { new Vector2(Background.GetCoordinate(17, 15).X, Background.GetCoordinate(17, 15).Y) }, false));
                Dialogues.Add(new EnemyCommands(theOtherEnemy2, new List<Vector2>() { new Vector2(Background.GetCoordinate(14, 15).X, Background.GetCoordinate(14, 15).Y) }, false));
                Dialogues.Add(new CameraCommands(moveTrack, 2));
                Dialogues.Add(new Dialogue(Character.Johnny, "Not so bad, eh?", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.George, "What's next, Johnny?", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Now we gotta figure out where Macleane is hiding.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.George, "I bet he's hiding in a hideout!", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Pepe, "Good thinking, George!", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Yeah, so where it is it, buddy?", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.RedBandit, "I'm new to this whole bandit thing. You gotta ask someone else.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Ok, I guess I will. You all stay here.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "I'm gonna hunt down as many bandits as I can until I get the information.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.George, "Have fun, Johnny!", 10, ref Sprites));

                Dialogues.Add(new EnemyCommands(theOtherEnemy, theEnemies));
                Dialogues.Add(new EnemyCommands(theOtherEnemy2, theEnemies));
                Dialogues.Add(new InterfaceCommands(ref Interface, controls.keyDatabase.Badge, 8, "Heal + Dispose Hostage"));


                // Checkpoint 1. LoadCP's CheckPointNum == 1 branch rebuilds the state set in the
                // rest of this block.
                Events.CPSave = true;
                // A full heal happens only when difficulty is 0.
                if (controls.Difficulty == 0)
                    Johnny.HP = Johnny.HPMax;
                Events.CPNum = 1;

                Triggers.Add(QuestTeacher);
                // Restores the full map height and removes the row-13 border so Johnny can leave
                // the street.
                BackgroundHeight = Background.GetHeight();
                Background.BackgroundRect.Height = BackgroundHeight;
                Objects.Remove(BottomBorder);
                AreaCleared = true;
                // Three marked bandits must be captured, one per spawner.
                BossCounter.Enemies = 3;
                Spawner1.TurnOn(movementTrack);
                Spawner2.TurnOn(movementTrack);
                Spawner3.TurnOn(movementTrack);

                // Map-defined enemies are read only now, after BackgroundHeight has been restored.
                new EnemyReader().ReadIn("LonesomeCactus", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            }

            // After each spawner updates, a held hostage whose ID matches that spawner's marked
            // bandit counts as a capture. The hostage is dropped, the spawner is turned off and
            // the counter is reduced. Dropping the hostage means one capture is counted only once;
            // for example, capturing ID -11 stops Spawner2 and takes the counter from 3 to 2.
            Spawner1.Update(movementTrack);
            if (Johnny.JohnnysHostage != null && Johnny.JohnnysHostage.ID == SpawnEnemy1.ID)
            {
                Johnny.JohnnysHostage = null;
                Spawner1.TurnOff();
                BossCounter.Enemies--;
            }
            Spawner2.Update(movementTrack);
            if (Johnny.JohnnysHostage != null && Johnny.JohnnysHostage.ID == SpawnEnemy2.ID)
            {
                Johnny.JohnnysHostage = null;
                Spawner2.TurnOff();
                BossCounter.Enemies--;
            }
            Spawner3.Update(movementTrack);
            if (Johnny.JohnnysHostage != null && Johnny.JohnnysHostage.ID == SpawnEnemy3.ID)
            {
                Johnny.JohnnysHostage = null;
                Spawner3.TurnOff();
                BossCounter.Enemies--;
            }

            // Keeps Johnny crouched while a cutscene plays in the ducking stage, as long as the
            // door's alive flag is false and the lead bandit still has HP.
            if (Dialogues.isRunning() && !ShopDoor.alive && DuckingEvent && theEnemy != null && theEnemy.HP > 0)
            {
                Johnny.CineCrouch = true;
            }

            // The tutorial fails if the lead bandit is alerted or dead, or if the held hostage
            // dies. theEnemy is not null here because DuckingEvent is only set in the block that
            // creates it. Bullets are cleared, the screen fades, and the last queued step fires
            // FailHostage.
            if (DuckingEvent && (theEnemy.alerted || !theEnemy.alive || (Johnny.JohnnysHostage != null && !Johnny.JohnnysHostage.alive)) && !FailDuckingEvent)
            {
                Johnny.JohnnysHostage = null;
                FailDuckingEvent = true;
                FiredBullets.Clear();
                Dialogues.Add(new InterfaceCommands(ref Interface, 255, 1, Color.Black));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Worried, "Er. Whoops. My mistake.", 5, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Gotta make sure to take him hostage before he sees me.", 5, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Thoughtful, "I'll give it another try.", 5, ref Sprites));
                Dialogues.Add(new EventCommands(ref FailHostage));
            }

            // Runs when the failure scene ends. The old bandit is flagged for removal, the camera
            // and Johnny are moved back, and a fresh bandit is placed inside the shop facing
            // direction 3. Clearing FailDuckingEvent lets a new failure be caught.
            if (FailHostage.triggered)
            {
                FailDuckingEvent = false;
                theEnemy.alive = false;
                theEnemy.RemoveThis = true;
                moveTrack.Track = new Vector2(-Background.GetX(10), 0);
                Johnny.position.Y = 300;
                Johnny.position.X = 250;
                theEnemies.Add(theEnemy = new SightEnemies(0, ref Sprites, 6, new Vector2(Background.GetX(15) + 40, Background.GetY(5)), moveTrack.Track, ref Events, ref Johnny));
                theEnemy.setDirection(3);
                FailHostage.triggered = false;
                Dialogues.Add(new InterfaceCommands(ref Interface, 0, 1, Color.Black));
            }

            // All marked bandits are captured in the open area: leftover bullets are cleared and
            // the lead-in lines are queued once.
            if (BossCounter.Enemies == 0 && !BossFight && AreaCleared && !BossPreDialogue)
            {
                FiredBullets.Clear();
                BossPreDialogue = true;
                Dialogues.Add(new Dialogue(Character.Johnny, "Alright now. I think I've got a good idea of where their hideout is.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.George, Emotion.Worried, "AHHHH! HEEEeeeelp me Johnny!", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Oh great, what now.", 10, ref Sprites));
                Dialogues.Add(new InterfaceCommands(ref Interface, 255, 1, Color.White));
                Dialogues.Add(new Dialogue(1));
            }

            // Waits until the lead-in has finished. It then clears all enemies, saves checkpoint
            // 2, closes the door, moves the camera and Johnny, and fences the arena between rows 6
            // and 14. The boss then spawns on a four-corner loop between columns 5 and 23, rows
            // 9.5 and 11.5.
            if (BossCounter.Enemies == 0 && !BossFight && AreaCleared && BossPreDialogue && !Dialogues.isRunning())
            {
                theEnemies.Clear();
                Interface.ShowEnemyCount = false;
                Events.CPSave = true;
                if (controls.Difficulty == 0)
                    Johnny.HP = Johnny.HPMax;
                Events.CPNum = 2;

                ShopDoor.Close();

                Dialogues.Add(new InterfaceCommands(ref Interface, 0, 2, Color.White));
                moveTrack.Track = new Vector2(-Background.GetX(10), -Background.GetY(6));
                Johnny.position = new Vector2(337, 400);
                BackgroundHeight = Background.GetY(14);
                Objects.Add(TopBorder = new HitObjects(new Vector2(0, Background.GetY(6)), BackgroundWidth, 1));
                Objects.Add(BottomBorder = new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));
                Background.BackgroundRect.Height = Background.GetY(14);

                // BossFight blocks this block and the lead-in block from running again.
                BossFight = true;
                soundManager.setBGMusic(soundManager.TheDark, gameTime);

                theEnemies.Add(TheStageman = new RaginStageman(ref Sprites, 80, Background.GetCoordinate(0, 9), movementTrack, ref Events, ref theEnemies, ref EnemySpawnList, ref myGameTime, ref CurrentEnemies, controls.Difficulty));
                Interface.theBoss = TheStageman;
                Interface.ShowBossBar = true;

                TheStageman.AddDestinations(new List<Vector3>() { new Vector3(Background.GetX(5), Background.GetY(9.5), 0), new Vector3(Background.GetX(23), Background.GetY(9.5), 0),
                                            new Vector3(Background.GetX(23), Background.GetY(11.5), 0), new Vector3(Background.GetX(5), Background.GetY(11.5), 0) },
                                            movementTrack, true);
                TheStageman.PermanentDestination = true;
            }

            // Every frame while the boss has more than 1 HP, Johnny's YposOnly flag is set and the
            // boss receives the current CurrentEnemies.
            if (TheStageman != null && TheStageman.HP > 1 && AreaCleared && BossFight)
            {
                Johnny.YposOnly = true;
                TheStageman.Currentenemies = CurrentEnemies;
            }

            // Phase two starts once HP falls to three fifths of MaxHP; for example, with MaxHP 80
            // it starts at 48 HP or less. The boss then gets a six-point route that crosses the
            // arena's middle, and BossPhase2 makes this happen once.
            if (BossFight && TheStageman != null && TheStageman.HP <= ((TheStageman.MaxHP * 3) / 5)  && !BossPhase2 )
            {
                BossPhase2 = true;
                TheStageman.AddDestinations(new List<Vector3>() { new Vector3(Background.GetX(5), Background.GetY(9.5), 0), new Vector3(Background.GetX(13), Background.GetY(12), 0),
                                            new Vector3(Background.GetX(23), Background.GetY(9.5), 0), new Vector3(Background.GetX(23), Background.GetY(11.5), 0),
                                            new Vector3(Background.GetX(13), Background.GetY(9), 0), new Vector3(Background.GetX(5), Background.GetY(11.5), 0) },
                                            movementTrack, true);
            }

            // The boss is down: enemies are cleared, the closing music starts and the final scene
            // is queued, with two scripted enemies driven by EnemyCommands. Completed stops it
            // from being queued again.
            if (BossFight && TheStageman != null && TheStageman.HP <= 0 && !Completed)
            {
                theEnemies.Clear();
                Completed = true;
                soundManager.setBGMusic(soundManager.TalkIsCheap, gameTime);

                Dialogues.Add(new EnemyCommands(new SightEnemies(1, ref Sprites, 0, Background.GetCoordinate(15, 8), movementTrack, ref Events, ref Johnny), theEnemies,
                                            new List<Vector2>(), false, moveTrack, ref enemyCount));
                Dialogues.Add(new Dialogue(2, ref Sprites, Color.White));
                Dialogues.Add(new Dialogue(3, ref Sprites, false, Color.White));
                // The camera and Johnny are placed at the arena's top edge for the final scene.
                moveTrack.Track = new Vector2(-Background.GetX(10), -Background.GetY(6));
                Johnny.position = new Vector2(337, 262);
                Dialogues.Add(new EnemyCommands(new RaginStageman(ref Sprites, 1, Background.GetCoordinate(5, 11.5), movementTrack, ref Events, ref theEnemies, ref EnemySpawnList, ref myGameTime, ref CurrentEnemies, controls.Difficulty), theEnemies,
                                            new List<Vector2>() { Background.GetCoordinate(30, 11.5) }, false, moveTrack, ref enemyCount));

                Dialogues.Add(new Dialogue(Character.Johnny, "Look what we have here.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "This is the part where you start talking.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "And if I like what I hear then maybe you can be on your way.", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Bandit, "I'd like to, Johnny, but this is the end of the game!", 10, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "End of the what? The game?! Aw shucks.", 10, ref Sprites));
            }

            // The level ends only after the closing scene has finished playing.
            if (Completed && !Dialogues.isRunning())
                Complete(ref controls, ref Events);

            // The strip has been crossed: the hint and the marked-enemy counter are shown, and the
            // trigger is reset and removed so this runs once.
            if (QuestTeacher.triggered)
            {
                QuestTeacher.triggered = false;
                Dialogues.Add(new InterfaceCommands(ref Interface, 7, "Take the marked enemies hostage!"));
                Interface.ShowEnemies(ref BossCounter);
                Triggers.Remove(QuestTeacher);
            }
        }
        #endregion

        #region Load Checkpoint
        /// <summary>
        /// Runs after the base loader. It acts only when the save belongs to this level and names a
        /// checkpoint above 0, and it clears queued dialogue so the opening cutscene does not play.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
            if (Data.CheckPointedLevel == ScreenCode && Data.CheckPointNum > 0)
            {
                Dialogues.DialogueList.Clear();
                // Checkpoint 1 repeats the world changes of the hostage resolution in Update.
                // HostageSquare.alreadyTriggered and HostageEvent are set so neither the
                // resolution nor the ducking stage runs again.
                if (Data.CheckPointNum == 1)
                {
                    AreaCleared = true;
                    BossCounter.Enemies = 3;
                    Triggers.Add(QuestTeacher);
                    Pico.makeUsable(new List<Dialogue>() { new Dialogue(Character.Pepe, "There is no time to talk. Go! Go!", 10, ref Sprites) }, ref Dialogues);
                    HostageSquare.alreadyTriggered = true;
                    HostageEvent = true;
                    BackgroundHeight = Background.GetHeight();
                    Background.BackgroundRect.Height = BackgroundHeight;
                    Objects.Remove(BottomBorder);
                    new EnemyReader().ReadIn("LonesomeCactus", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
                    Spawner1.TurnOn(movementTrack);
                    Spawner2.TurnOn(movementTrack);
                    Spawner3.TurnOn(movementTrack);
                    // Only reachable from a reload; George's lines restate the hunt goal.
                    George.makeUsable(new List<Dialogue>()
                    {
                        new Dialogue(Character.George, "What's your plan again, Johnny?", 10, ref Sprites),
                        new Dialogue(Character.Johnny, "If I can capture 'em without shooting, they'll give me the info.", 10, ref Sprites),
                        new Dialogue(Character.George, "Welp, good luck! I'll stand guard!", 10, ref Sprites)
                    }, ref Dialogues);
                }
                // Checkpoint 2 sets only the flags. With the lead-in marked as done and BossFight
                // false, Update's boss-start block runs once BossCounter is 0 and the queue is
                // empty.
                if (Data.CheckPointNum > 1)
                {
                    BossPreDialogue = true;
                    HostageSquare.alreadyTriggered = true;
                    AreaCleared = true;
                    BossFight = false;
                }
                
            }
        }
        #endregion
    }
}
