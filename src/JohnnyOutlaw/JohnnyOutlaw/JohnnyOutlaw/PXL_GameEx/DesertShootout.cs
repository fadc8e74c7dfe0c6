/*
 * Runs one game level: Initialize builds the map layers, boundary walls, crates, the locked chest,
 * two doors, two triggers, a wave spawner, the boss, tutorial points and an opening cutscene on
 * the shared Dialogues queue. Update then moves the level through stages each frame: the spawn
 * trigger starts waves, a cleared wave opens the boss door and asks for checkpoint 1, the boss
 * trigger starts the fight, the boss's death leads to the chest being opened, and holding a key
 * queues the closing cutscene. Most stages wait for the dialogue queue to drain, so queued
 * cutscenes hold back what comes after them. LoadCP skips the intro and the wave stage when
 * resuming from that checkpoint.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Pixel_JohnnyOutlaw;

namespace JohnnyOutlaw
{
    class DesertShootout : Level
    {
        /// <summary>
        /// Wave spawner. It stays inactive until SpawnStart fires, is ticked only while no dialogue
        /// runs, and its Finished flag together with CurrentEnemies == 0 opens BossDoor.
        /// </summary>
        EnemySpawner EnemySpawn;
        /// <summary>
        /// Trigger across the hideout entrance. It is taken out of Triggers once it fires, or in
        /// LoadCP, so the wave can start only once.
        /// </summary>
        Trigger SpawnStart;
        /// <summary>
        /// Door closed behind Johnny when the wave starts, and closed again when resuming from the
        /// checkpoint.
        /// </summary>
        Door SpawnerDoor;
        /// <summary>
        /// Boss. It is built in Initialize but added to theEnemies only when BossStart fires. Its
        /// HP is still checked every Update.
        /// </summary>
        ThreePiece Macleane;
        /// <summary>
        /// Opened after the wave is cleared, closed when the boss fight starts, and opened again
        /// for the closing sequence.
        /// </summary>
        Door BossDoor;
        /// <summary>
        /// Boss-fight trigger. It is removed from Triggers and has its flag cleared when it fires,
        /// so the fight starts once.
        /// </summary>
        Trigger BossStart;
        /// <summary>
        /// Latch that makes the boss-death block queue its steps once. It also gates the chest and
        /// key stages.
        /// </summary>
        bool BossDead;
        /// <summary>
        /// Holds the map piece. It is force-opened after the boss-death sequence ends.
        /// </summary>
        LockedChest MacleanesChest;
        /// <summary>
        /// Crate1 to Crate3 are kept so the closing sequence can set their HP to 0. The crate at
        /// (5, 4) is not kept.
        /// </summary>
        ItemHolder Crate1;
        ItemHolder Crate2;
        ItemHolder Crate3;
        bool skipBossTxt;

        /// <summary>
        /// Stores the shared lists, player, controls, interface and managers in the base Level
        /// fields, so objects added by this level land in collections shared with the caller. The
        /// camera tracker is built from Johnny and the interface viewport rectangle.
        /// </summary>
        public DesertShootout(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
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

            // Level id for checkpoint data. LoadCP restores a checkpoint only when the saved level
            // equals this value.
            ScreenCode = 5;

            completed = false;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            // Flags are reset here so that a replay of the level starts from the first stage.
            skipBossTxt = false;
            BossDead = false;

            completed = false;

            base.Initialize(graphics, ref gameTime);

            // Background width and height read from this map bound the walls below and size the
            // foreground grid.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("DesertShootout"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();

            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("DesertShootout", true), graphics, ref Triggers, ref Background, Events);
            // The foreground grid gets the map size in 80-pixel units. For example, a 1280×4800
            // background gives 16 columns and 60 rows.
            ForeForeground = new ForerGroundReader().ReadIn("DesertShootout", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            // Johnny is moved relative to his reset position, so the foot box must be rebuilt from
            // the new position. Otherwise collision would use the old box.
            Johnny.Reset();
            Johnny.position.X -= 430;
            Johnny.position.Y += 60;
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
            moveTrack.Track = Vector2.Zero;
            // Screen positions are turned into world positions by subtracting Track. For example,
            // with a background height of 4800 the track is (-220, -4070), so screen Y 385 later
            // becomes world Y 4455.
            moveTrack.Track = new Vector2(-220, -Background.GetHeight() + 730);

            new EnemyReader().ReadIn("DesertShootout", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("DesertShootout", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Only the objects read from file are depth-sorted here. Everything added below is
            // appended after the sort.
            new DepthSorter().Sort(ref Objects);

            // Four 1-pixel-thick walls along the left, top, right and bottom edges of the map keep
            // everything inside the background.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // Crates take 20 hits at difficulty 0 and 15 at any other difficulty.
            int hp = controls.Difficulty == 0 ? 20 : 15;
            Objects.Add(new ItemHolder(Sprites.DebrisCrate, Item.ItemType.None, hp, Background.GetCoordinate(5, 4), ref Johnny,
                ref Sprites, ref Objects, ref Events, ref myGameTime, movementTrack, false, false, ref Background, ref theEnemies));
            Objects.Add(Crate3 = new ItemHolder(Sprites.DebrisCrate, Item.ItemType.None, hp, Background.GetCoordinate(7, 7.5), ref Johnny,
                ref Sprites, ref Objects, ref Events, ref myGameTime, movementTrack, false, false, ref Background, ref theEnemies));
            Objects.Add(Crate2 = new ItemHolder(Sprites.DebrisCrate, Item.ItemType.None, hp, Background.GetCoordinate(4, 6.5), ref Johnny,
                ref Sprites, ref Objects, ref Events, ref myGameTime, movementTrack, false, false, ref Background, ref theEnemies));
            Objects.Add(Crate1 = new ItemHolder(Sprites.DebrisCrate, Item.ItemType.None, hp, Background.GetCoordinate(9, 6), ref Johnny,
                ref Sprites, ref Objects, ref Events, ref myGameTime, movementTrack, false, false, ref Background, ref theEnemies));
            // The chest holds a MapPiece and is kept so that Update can force it open.
            Objects.Add(MacleanesChest = new LockedChest(Sprites.Lockedchest, Item.ItemType.MapPiece, 1, Background.GetCoordinate(6, 3), ref Johnny,
                ref Sprites, ref Objects, ref Events, ref myGameTime, false, ref Background, ref theEnemies));

            // A 1120×20 strip at row 20 that starts the wave when crossed.
            Triggers.Add(SpawnStart = new Trigger(new Rectangle(0, Background.GetY(20), 1120, 20), false));
            Triggers.Add(BossStart = new Trigger(new Rectangle(Background.GetX(4), Background.GetY(9), 500, 80), false));

            // Three spawn points, two with 3 and one with 2. enemyCount is passed by reference, so
            // the spawner can write to the level's counter.
            EnemySpawn = new EnemySpawner(new List<Spawner>(new Spawner[] {
                new Spawner(Background.GetCoordinate(0, 16), new Rectangle(0, 0, 0, 0), 3),
                new Spawner(Background.GetCoordinate(0, 18), new Rectangle(0, 0, 0, 0), 3),
                new Spawner(Background.GetCoordinate(15.5, 17), new Rectangle(0, 0, 0, 0), 2)}), 3, 12, 2, ref enemyCount);

            Objects.Add(new HitObjects(Sprites.campingtent, 0, Background.GetCoordinate(2, 13.5), true, false, false, true, ref Events, ref myGameTime));

            // The boss is built with the current difficulty. Until BossStart fires it is not in
            // theEnemies.
            Macleane = new ThreePiece(ref Sprites, 60, Background.GetCoordinate(6, 4), movementTrack, ref Events, ref theEnemies, ref controls, ref Interface, controls.Difficulty);
            Objects.Add(BossDoor = new Door(Sprites.Gate, true, false, Background.GetCoordinate(6, 10), ref Events, ref myGameTime, false, ref Johnny));
            Objects.Add(SpawnerDoor = new Door(Sprites.WoodGate, false, false, Background.GetCoordinate(5, 21), ref Events, ref myGameTime, false, ref Johnny));

            // Everything added to this queue during Initialize plays as the opening cinematic when
            // the level starts.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            Objects.Add(new ItemHolder(Sprites.Debris, Item.ItemType.None, 5, Background.GetCoordinate(3, 44), ref Johnny,
                ref Sprites, ref Objects, ref Events, ref myGameTime, movementTrack, false, false, ref Background, ref theEnemies));
            Objects.Add(new ItemHolder(Sprites.Debris, Item.ItemType.None, 5, Background.GetCoordinate(12, 53), ref Johnny,
                ref Sprites, ref Objects, ref Events, ref myGameTime, movementTrack, false, false, ref Background, ref theEnemies));
            Objects.Add(new JumpObject(Sprites.Chasm, Background.GetCoordinate(10, 49.9), ref Sprites, ref Events, ref Johnny, ref myGameTime, true));

            // Tutorial text is concatenated with the key bindings as they are during Initialize. A
            // later rebinding shows up only after the level is initialized again.
            Objects.Add(new TutorialPoint(Background.GetCoordinate(12, 50), new List<Dialogue>(new Dialogue[] {
                new TaskCommands(theTasks, "Basic Commands", new List<string>(new string[] {
                    "",
                    "Dashing:",
                    "-Hit \"" + controls.keyDatabase.Dash.Key + "\" to quickly dash in the direction you are facing.",
                    "-Dashing consumes a small amount of energy.",
                    ""
                })),
                new TaskCommands(theTasks, true, Tasks.PauseScreen.Task)
            }), ref Dialogues, ref Events, ref myGameTime, ref Sprites));
            Objects.Add(new TutorialPoint(Background.GetCoordinate(3, 33), new List<Dialogue>(new Dialogue[] {
                new TaskCommands(theTasks, "Basic Commands", new List<string>(new string[] {
                    "Badges:",
                    "-Badges can be used to heal one of Johnny's hearts",
                    "-To use a badge hit \"" + controls.keyDatabase.Badge.Key + "\"",
                })),
                new TaskCommands(theTasks, true, Tasks.PauseScreen.Task)
            }), ref Dialogues, ref Events, ref myGameTime, ref Sprites));
            Objects.Add(new TutorialPoint(Background.GetCoordinate(5, 45), new List<Dialogue>(new Dialogue[] {
                new TaskCommands(theTasks, "Combat", new List<string>(new string[] {
                    "The Enemies",
                    "-Enemies use sight and sound to find Johnny.",
                    "",
                    "Sight:",
                    "-Enemies require sight of Johnny to become alerted.",
                    "-Enemies can be looking either Up, Down, Left, or Right.",
                    "-You can approach enemies without being seen and sneak past them.",
                    "-Objects and cover can block the enemy's view.",
                    "",
                    "Sound:",
                    "-Performing actions such as shooting and explosions",
                    " can be heard by enemies.",
                    "-If they hear something, they will stop and turn to investigate.",
                    "-Enemies will not become alerted because of sound, only by sight."
                })),
                new TaskCommands(theTasks, true, Tasks.PauseScreen.Task)
            }), ref Dialogues, ref Events, ref myGameTime, ref Sprites));
            Objects.Add(new TutorialPoint(Background.GetCoordinate(7, 30), new List<Dialogue>(new Dialogue[] {
                new TaskCommands(theTasks, "Combat", new List<string>(new string[] {
                    "Ducking:",
                    "-When you are next to certain objects, a Duck icon will appear",
                    " above Johnny's head.",
                    "-Press and hold \"" + controls.keyDatabase.UseKey1.Key + "\" to make Johnny crouch behind the object.",
                    "-While crouched, the object will protect you from incoming bullets.",
                    "-You can also crouch to hide from enemies you have not yet alerted."
                })),
                new TaskCommands(theTasks, true, Tasks.PauseScreen.Task)
            }), ref Dialogues, ref Events, ref myGameTime, ref Sprites));

            Dialogues.Add(new InterfaceCommands(ref this.Interface, (byte)100, 0d));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, (byte)0, 0d));
            // Count - 1 selects the command just added, so CineDies is set on this enemy command
            // only. The same pattern follows for the second bandit.
            Dialogues.Add(new EnemyCommands(new SightEnemies(1, ref Sprites, 1, Background.GetCoordinate(3, 57), movementTrack, ref Events, ref Johnny), theEnemies, new List<Vector2>(new Vector2[] {
                Background.GetCoordinate(7, 56.5)
            }), false, moveTrack, ref enemyCount));
            Dialogues.DialogueList[Dialogues.DialogueList.Count - 1].CineDies = true;
            Dialogues.Add(new EnemyCommands(new SightEnemies(0, ref Sprites, 1, Background.GetCoordinate(13, 57), movementTrack, ref Events, ref Johnny), theEnemies, new List<Vector2>(new Vector2[] {
                Background.GetCoordinate(8, 56.5)
            }), false, moveTrack, ref enemyCount));
            Dialogues.DialogueList[Dialogues.DialogueList.Count - 1].CineDies = true;
            // After the two bandits are placed, the intro continues with a timed screen effect,
            // the location title and a pause before the dialogue.
            Dialogues.Add(new Dialogue(3d, ref Sprites, false, Color.White));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, "- Desert Hideout -", 2d));
            Dialogues.Add(new Dialogue(5));
            Dialogues.Add(new Dialogue(Character.Bandit, "Boss said the entrance got to be sealed off.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Bandit, "Orders are shoot on sight. Don't matter who it is.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.RedBandit, "He still ain't told us what the big deal is.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Bandit, "Let's just say that this is a golden opportunity...", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.RedBandit, "You mean it's an opportunity to get a lot of gold?", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Bandit, "Shhh! I didn't say nothing!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(1));
            // Bullet endpoints are written in screen space. Subtracting Track.Y converts them, so
            // the shots cross the screen at Y 385 from X 200 and 150 toward X 301.
            Dialogues.Add(new BulletCommands(new Bullet(Sprites.AmmoSprite, new Vector2(200, 385 - moveTrack.Track.Y), new Vector2(301, 385 - moveTrack.Track.Y), true, 1, Vector2.Zero, gameTime.totalSeconds), ref FiredBullets, ref moveTrack));
            Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
            Dialogues.Add(new BulletCommands(new Bullet(Sprites.AmmoSprite, new Vector2(150, 385 - moveTrack.Track.Y), new Vector2(301, 385 - moveTrack.Track.Y), true, 1, Vector2.Zero, gameTime.totalSeconds), ref FiredBullets, ref moveTrack));
            Dialogues.Add(new Dialogue(0.2d));
            Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
            Dialogues.Add(new Dialogue(3));
            // The mission text and movement help are built from the current key bindings, like the
            // tutorial text.
            theTasks.mission = "Enter the  Hideout";
            theTasks.AddTask("");
            theTasks.AddTask("Movement:");
            theTasks.AddTask("  -Use the \"" + controls.keyDatabase.Up.Key + "\",\"" + controls.keyDatabase.Left.Key +
                "\",\"" + controls.keyDatabase.Down.Key + "\",\"" + controls.keyDatabase.Right.Key + "\" keys to move");
            theTasks.AddTask("  -\"" + controls.keyDatabase.Menu1.Key + "\" or \"" + controls.keyDatabase.Menu2.Key + "\" will open the menu");
            theTasks.AddTask("");
            theTasks.AddTask("Using Objects:");
            theTasks.AddTask("  -\"" + controls.keyDatabase.UseKey1.Key + "\" and \"" + controls.keyDatabase.UseKey2.Key +"\" are the Use keys. They let Johnny interact with most objects.");
            theTasks.AddTask("  -A blue exclamation point will appear when the Use keys is available");
            theTasks.AddTask("  -Press one of the Use keys to activate the blue tutorial points.");
            theTasks.AddTask("");
            theTasks.AddTask("Cinematic Controls:");
            theTasks.AddTask("  -\"" + controls.keyDatabase.SkipDialogue.Key + "\" will end the current message");
            theTasks.AddTask("  -\"" + controls.keyDatabase.SuperSkipDialogue.Key + "\" will completely bypass an entire cinematic sequence");
            // Walks Johnny 130 pixels right of his foot centre. The target is converted to world
            // space by subtracting Track. For example, with Track.X = -220 and a centre X of 400,
            // the target X is 750.
            Dialogues.Add(new JohnnyCommands(new List<Vector2>(new Vector2[] {
                new Vector2(Johnny.FootCollision.Center.X + 130 - moveTrack.Track.X, Johnny.FootCollision.Center.Y - moveTrack.Track.Y)
            }), ref moveTrack, ref Johnny));
            // Pans the camera 200 pixels left of its current screen position, read when this line
            // runs.
            Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X - 200, moveTrack.CalculateScreenPos().Y), 0, 2));
            Dialogues.Add(new Dialogue(3));
            Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Normal, "Don't worry. I can keep a secret.", 10, ref Sprites, true));
            // The InterfaceCommands form with the queue and false closes the cinematic. Later
            // sequences open with the true form.
            Dialogues.Add(new InterfaceCommands(ref this.Interface, ref Dialogues, false));
            Dialogues.Add(new Dialogue(1));

            // The shooting tutorial is wrapped in a HitObjectCommands step together with Objects
            // instead of being added to Objects directly, so placing it is part of the intro
            // queue.
            Dialogues.Add(new HitObjectCommands(new TutorialPoint(Background.GetCoordinate(11, 55), new List<Dialogue>(new Dialogue[] {
                new TaskCommands(theTasks, "Basic Commands", new List<string>(new string[] {
                    "",
                    "Shooting:",
                    "-\"Left - Click\" will use your current weapon's primary attack.",
                    "",
                    "Reloading:",
                    "-Press \"" + controls.keyDatabase.Reload.Key + "\" to start reloading.",
                    "-Reloading happens automatically when out of bullets or ducking.",
                    "-It takes longer to start reloading than to continue once started."
                })),
                new TaskCommands(theTasks, true, Tasks.PauseScreen.Task)
            }), ref Dialogues, ref Events, ref myGameTime, ref Sprites), ref Objects));
            // The intro ends with the pause-screen task so the player sees the task list.
            Dialogues.Add(new TaskCommands(theTasks, true, Tasks.PauseScreen.Task));

            soundManager.setBGMusic(soundManager.JOTheme);

            // Set last, after every object, trigger and queued step exists.
            initialized = true;
        }
        /// <summary>
        /// Runs base.LoadCP first. It then resets state only when the saved checkpoint is for this
        /// level and is past 0, that is, the CPNum 1 set after the wave is cleared.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
            if (Data.CheckPointedLevel == ScreenCode && Data.CheckPointNum > 0)
            {
                // Clearing the queue drops the opening cinematic. Removing SpawnStart stops the
                // wave from starting again. The doors are set as they stand after the wave.
                Dialogues.DialogueList.Clear();
                Triggers.Remove(SpawnStart);
                BossDoor.Open();
                SpawnerDoor.Close();
                skipBossTxt = true;
            }
        }
        /// <summary>
        /// Checks each stage in a fixed order every frame. Each block guards itself with a removed
        /// trigger, a reset flag or a latch, so its steps are queued once.
        /// </summary>
        public override void Update(double gameTime)
        {
            // Starting the wave force-kills every enemy already in theEnemies and resets
            // CurrentEnemies to 0, so leftover enemies neither count toward clearing the wave nor
            // stay alive. The door shuts Johnny in.
            if (SpawnStart.triggered)
            {
                foreach (Enemies enemy in theEnemies)
                    enemy.ForceDeath();
                SpawnerDoor.Close();
                CurrentEnemies = 0;
                Triggers.Remove(SpawnStart);
                // The flag is cleared along with removing the trigger so that this block cannot
                // run on the next frame.
                SpawnStart.triggered = false;

                EnemySpawn.Active = true;
                Interface.ShowSpawner(ref EnemySpawn);
            }
            // Spawning pauses while any dialogue runs. A true result from EnemySpawn.Update means
            // one enemy should appear now.
            if (!Dialogues.isRunning() && EnemySpawn.Active)
            {
                if (EnemySpawn.Update(gameTime, movementTrack, Johnny.center, CurrentEnemies))
                {
                    // enemyType 0 spawns a MoreEnemies. Any other value spawns a MeleeEnemy. Both
                    // use the spawner's chosen position.
                    if (EnemySpawn.enemyType == 0)
                        theEnemies.Add(new MoreEnemies(13, ref Sprites, 3, EnemySpawn.SpawnPos, movementTrack, ref Events, ref theEnemies, ref myGameTime));
                    else theEnemies.Add(new MeleeEnemy(6, ref Sprites, 3, EnemySpawn.SpawnPos, movementTrack, ref Events, ref Johnny));
                    // Each newly added enemy is last in the list. It receives Johnny's position in
                    // world space, jumps in the spawner's direction, starts alerted, and is
                    // registered with the spawner so it can be tracked.
                    theEnemies[theEnemies.Count - 1].LastJohnnyPos = Johnny.position - movementTrack;
                    theEnemies[theEnemies.Count - 1].JumpStart(EnemySpawn.JumpDirection, true);
                    theEnemies[theEnemies.Count - 1].alerted = true;
                    EnemySpawn.AddSpawnedEnemy(theEnemies[theEnemies.Count - 1]);
                }
            }
            // Resetting Finished makes this run once. The checkpoint requested here, number 1, is
            // what LoadCP looks for.
            if (EnemySpawn.Finished && CurrentEnemies == 0)
            {
                EnemySpawn.Finished = false;
                BossDoor.Open();
                Events.CPSave = true;
                Events.CPNum = 1;
            }
            // Starts the boss fight. Macleane joins theEnemies, the interface shows its bar, and
            // BossDoor closes behind Johnny.
            if (BossStart.triggered)
            {
                theEnemies.Add(Macleane);
                Interface.theBoss = Macleane;
                Macleane.isBoss = true;
                Interface.ShowBossBar = true;
                Triggers.Remove(BossStart);
                BossStart.triggered = false;
                Macleane.alerted = true;
                BossDoor.Close();
                soundManager.setBGMusic(soundManager.TalkIsCheap, gameTime);
                // The true form opens a cinematic that the false form closes at the end of this
                // dialogue. In between, the camera moves 300 pixels up and Johnny walks 220 pixels
                // up.
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, true));
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y - 300), 0, 2));
                Dialogues.Add(new JohnnyCommands(new List<Vector2>(new Vector2[] {new Vector2(Johnny.FootCollision.Center.X - moveTrack.Track.X, Johnny.FootCollision.Center.Y - 220 - moveTrack.Track.Y)}), ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new Dialogue(Character.Johnny, "Knock. Knock.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "I told you fools to stay OUT!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Wha? What is this?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Ah! the good Mr. Outlaw. What a pleasant surprise.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Shut your trap, Macleane.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "I heard you were planning to keep me out of this job.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "You know that's not how we do business around here.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Keep you out? What are we talking about exactly?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "I'm no fool. Lots of new boys around here working for you.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "You've got a real big score coming, don't you?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Now, now. I think you're a little mixed up, my poor friend.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "That's behind me now. \"Big Scores\" are a thing of the past.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "I've gone straight. No more crime. Only pure simple honest business.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "And an honest business has no need for hired guns.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "That's funny. You seem to be in need of a hired gun right about now.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Was that intended as a threat?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Yes. That was the intention.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Now you better make good.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Bah. Alright, alright. Let's not be hasty. What's your price.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Thoughtful, "Let's start with whatever's in that safe that's so important to you.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "And if I'm feeling generous maybe I won't shoot your hat off.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Safe? I have no idea what you're talking about. How about a new pair of boots instead?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "I think I'll take what's in the safe.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Why, there's nothing in there except shoe polish and snickerdoodles.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "For your sake Macleane, I hope you're better at shooting than you are at lying.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Well, Mr. Outlaw, I guess it's true. Men like us just aren't cut out for compromise.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "No matter what I say, our meeting can only end in violence.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "So I guess I should cut this conversation short and just get to the shooting part.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Fine by me.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "Take this!", 10, ref Sprites, true));
                // The dialogue ends with a sound event, then the cinematic closes.
                Dialogues.Add(new EventCommands(ref soundManager.TheDark, ref soundManager));
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, false));
            }
            // Macleane's HP is read every frame, even before the fight starts. The BossDead latch
            // keeps this block from running again.
            if (Macleane.HP <= 0 && !BossDead)
            {
                // Clearing the bullets removes shots still in flight once the fight is over.
                FiredBullets.Clear();
                BossDead = true;
                Dialogues.Add(new Dialogue(1d, ref Sprites, Color.White));
                Dialogues.Add(new Dialogue(1d, ref Sprites, false, Color.White));

                theEnemies.Remove(Macleane);
                // The camera is set to a fixed track and Johnny is placed with his sprite centred
                // on screen point (400, 300). For example, a sprite 50 pixels wide gives X = 375.
                // The foot box is rebuilt because his position changed.
                moveTrack.Track = new Vector2(-44f, -105f);
                Johnny.position = new Vector2((int)(400d - 0.5d * Johnny.spriteWidth), (int)(300d - 0.5d * Johnny.spriteHeight));
                Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
                // Johnny then walks 100 pixels up from the rebuilt foot centre, in world space.
                Dialogues.Add(new JohnnyCommands(new List<Vector2>(new Vector2[] {new Vector2(Johnny.FootCollision.Center.X - moveTrack.Track.X, Johnny.FootCollision.Center.Y - moveTrack.Track.Y - 100)}), ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(3));
            }
            // Runs on each frame after the death sequence has finished while the chest is still
            // alive. It opens the chest and fades the music over 2 seconds.
            if (BossDead && !Dialogues.isRunning() && MacleanesChest.alive)
            {
                MacleanesChest.ForceOpen();
                soundManager.FadeMusic(gameTime, 2d);
            }
            // Zeroing Keys makes this block run once. Its steps are queued right away, though they
            // play only as the queue advances.
            if (BossDead && Johnny.Keys > 0)
            {
                Enemies bandit1, bandit2, bandit3;
                Civilian fleeingMacleane;

                // Crate HP is set to 0 here. What happens to a crate at 0 HP is up to ItemHolder.
                Crate1.HP = 0;
                Crate2.HP = 0;
                Crate3.HP = 0;
                Johnny.Keys = 0;
                BossDoor.Open();
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, true));

                Dialogues.Add(new Dialogue(Character.Johnny, "Let's see what you got here. Better be worth my trouble.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Thoughtful, "A map? Oh my. He must know about my secret passion for cartography.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Thoughtful, "Wait, this might be one of those maps that leads to something.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Something like a whole lot of treasure.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Macleane may be a pain in the rear but he knows money and where to find it.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Johnny you are gonna be a rich man indeed.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Macleane! Where'd he get off to?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Angry, "That son of a gun.", 10, ref Sprites, true));

                Dialogues.Add(new EventCommands(ref soundManager.TalkIsCheap, ref soundManager));

                // Four bandits walk in along three-point paths from the door area. Bandits 1 to 3
                // are kept so they can fire the ambush shots below.
                Dialogues.Add(new EnemyCommands(new SightEnemies(1, ref Sprites, 1, Background.GetCoordinate(6, 10), movementTrack, ref Events, ref Johnny), theEnemies, new List<Vector2>(new Vector2[] {
                    Background.GetCoordinate(6, 8),
                    Background.GetCoordinate(4, 7.5),
                    Background.GetCoordinate(4, 7)
                }), false, moveTrack, ref enemyCount));
                Dialogues.Add(new EnemyCommands(bandit1 = new SightEnemies(0, ref Sprites, 1, Background.GetCoordinate(6.1, 12), movementTrack, ref Events, ref Johnny), theEnemies, new List<Vector2>(new Vector2[] {
                    Background.GetCoordinate(6.2, 9),
                    Background.GetCoordinate(5, 8.2),
                    Background.GetCoordinate(5, 7.8)
                }), false, moveTrack, ref enemyCount));
                Dialogues.Add(new EnemyCommands(bandit2 = new SightEnemies(1, ref Sprites, 1, Background.GetCoordinate(6, 11), movementTrack, ref Events, ref Johnny), theEnemies, new List<Vector2>(new Vector2[] {
                    Background.GetCoordinate(6, 8),
                    Background.GetCoordinate(8, 7.5),
                    Background.GetCoordinate(8, 7)
                }), false, moveTrack, ref enemyCount));
                Dialogues.Add(new EnemyCommands(bandit3 = new SightEnemies(0, ref Sprites, 1, Background.GetCoordinate(6, 13), movementTrack, ref Events, ref Johnny), theEnemies, new List<Vector2>(new Vector2[] {
                    Background.GetCoordinate(6.5, 9),
                    Background.GetCoordinate(7, 8),
                    Background.GetCoordinate(7, 7.9)
                }), false, moveTrack, ref enemyCount));
                // Macleane comes back as a Civilian using the boss sprite, not the ThreePiece
                // boss, so he is not part of the fight.
                Dialogues.Add(new EnemyCommands(fleeingMacleane = new Civilian(Sprites.ThreePieceMacleane, ref Sprites, 1, Background.GetCoordinate(6, 14), movementTrack, ref Events, ref theEnemies), theEnemies, new List<Vector2>(new Vector2[] {
                    Background.GetCoordinate(6.5, 9),
                    Background.GetCoordinate(6, 8),
                    Background.GetCoordinate(6, 7.6)
                }), false, moveTrack, ref enemyCount));

                Dialogues.Add(new JohnnyCommands(new List<Vector2>(new Vector2[] {
                    new Vector2(Johnny.FootCollision.Center.X - moveTrack.Track.X, Johnny.FootCollision.Center.Y + 150 - moveTrack.Track.Y)
                }), ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "In there boys! Go now!", 10, ref Sprites, true));
                // Pans the camera 300 pixels down. After a 7-second wait it pans a further 150
                // pixels.
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y + 300), 0, 2));

                Dialogues.Add(new Dialogue(7));
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y + 150), 0, 2));
                Dialogues.Add(new Dialogue(Character.Macleane, "Outlaw, I'm through playing your games.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Worried, "Hold it, I shot your hat off!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "It seems you underestimated me.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "I knew I'd have to get you out of the picture.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Might I ask why?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Why? You're wanted by the national army, you know.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Angry, "And just why does that concern you?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "You're a liability. You've played it too fast and loose.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "From now on, I only work with men I can trust.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Thoughtful, "So it's about this map, then.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Looks like just a scrap of paper to me.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "A scrap of- How can you be so ignorant! Gah!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Excuse me. I must appologize for the outburst.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "The map is a private matter. I'm sure you understand.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Thoughtful, "Fair enough. How about we just part ways and let bygones be.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "This was all just a big ol' misunderstanding.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Oh yes, Mr. Outlaw. Alright.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "I'll just ignore the part where you broke into my hideout and shot my hat off.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "You know what, you can even keep the map as a show of good faith.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Macleane, you're a standup guy.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "That was a lie!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Well sir, your lying has much improved.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Thank you. I'll be taking my map now.", 10, ref Sprites, true));

                // The two-argument EnemyCommands form walks the kept fleeingMacleane to a new
                // point without adding him again.
                Dialogues.Add(new EnemyCommands(fleeingMacleane, new List<Vector2>(new Vector2[] { Background.GetCoordinate(6, 5.8) }), false));
                Dialogues.Add(new Dialogue(5));
                Dialogues.Add(new Dialogue(Character.Macleane, "I'd love to stay and chat, but I have a stagecoach to catch.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Wouldn't want to miss this  \"Big Score\" after all!", 10, ref Sprites, true));
                // Macleane walks back out to (7, 14).
                Dialogues.Add(new EnemyCommands(fleeingMacleane, new List<Vector2>(new Vector2[] { Background.GetCoordinate(7, 14) }), false));
                Dialogues.Add(new Dialogue(1));

                Dialogues.Add(new Dialogue(Character.Macleane, "Now, I'm sure you're dying to get acquainted with my new hired guns.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Introduce yourselves, boys!", 10, ref Sprites, true));

                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Angry, "Macleane!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(2));

                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Worried, "Hmm... this don't look good.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Get him!", 10, ref Sprites, true));

                // Johnny is moved 400 pixels down just before the ambush shots.
                Dialogues.Add(new JohnnyCommands(new List<Vector2>(new Vector2[] {
                    new Vector2(Johnny.FootCollision.Center.X - moveTrack.Track.X, Johnny.FootCollision.Center.Y + 400 - moveTrack.Track.Y)
                }), ref moveTrack, ref Johnny));
                // Each Bullet is built now from the bandit's and Johnny's current centres,
                // converted to world space by subtracting movementTrack. BulletCommands also
                // receives the bandit and Johnny. The three shots are spaced by a 0.3-second wait
                // and shot sounds.
                Dialogues.Add(new BulletCommands(new Bullet(Sprites.enemyBullet, bandit2.center - movementTrack, Johnny.center - movementTrack, false, 1, Vector2.Zero, myGameTime.totalSeconds), ref FiredBullets, ref bandit2, ref Johnny, ref moveTrack, false));
                Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
                Dialogues.Add(new Dialogue(0.3d));
                Dialogues.Add(new BulletCommands(new Bullet(Sprites.enemyBullet, bandit1.center - movementTrack, Johnny.center - movementTrack, false, 1, Vector2.Zero, myGameTime.totalSeconds), ref FiredBullets, ref bandit1, ref Johnny, ref moveTrack, false));
                Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
                Dialogues.Add(new BulletCommands(new Bullet(Sprites.enemyBullet, bandit3.center - movementTrack, Johnny.center - movementTrack, false, 1, Vector2.Zero, myGameTime.totalSeconds), ref FiredBullets, ref bandit3, ref Johnny, ref moveTrack, false));

                // Set when the closing sequence is queued. The level ends only after that queue
                // has drained.
                completed = true;
            }

            // Once the queue is empty, Johnny jumps and the level reports completion.
            if (completed && !Dialogues.isRunning())
            {
                Johnny.Jump(gameTime);
                Complete(ref controls, ref Events);
            }
        }
    }
}
