/*
 * Builds and runs one scripted level: Initialize loads the "DesertHideout" map layers, enemies and
 * objects from data. It then boxes in the map edges and places the level's characters, chest,
 * cactus targets, gates and triggers, and queues the opening dialogue. Update is then called
 * repeatedly. It reads trigger flags, target and enemy states and the player's inventory, and
 * queues further conversation, control hints, a spawned opponent and the closing scene. The fields
 * are the link between the two methods: Initialize must run first, because Update dereferences the
 * targets, triggers and doors it stores. Most one-shot steps latch by clearing a trigger and
 * removing it, or by setting a flag, so they run once. The level hands off only after the closing
 * scene's dialogue has finished.
 */
namespace JohnnyOutlaw
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Level with hand-placed characters, tutorials and scripted events layered over data-driven
    /// map, enemy and object loading.
    /// </summary>
    internal class DesertHideout : Level
    {
        // Fields
        private bool CactiShot;
        /// <summary>
        /// Gate shut when the duck-training area is entered and reopened after the spawned opponent
        /// dies; the training talk also issues a door command on it.
        /// </summary>
        private Door DuckDoor;
        /// <summary>
        /// Stays null until DuckDoorTrigger fires; the null check in Update keeps the post-fight
        /// block from reading it before then.
        /// </summary>
        private SightEnemies DuckEnemy;
        /// <summary>
        /// Its finished flag is reused as the latch for the post-fight block, separate from the
        /// triggered flag that starts the fight.
        /// </summary>
        private Trigger DuckDoorTrigger;
        /// <summary>
        /// Shared by the EventCommands at the end of the badge conversation and by the
        /// DialogueBranch that holds both of DuckStartEnemy's later segments.
        /// </summary>
        private GlobalEvent DuckEvent;
        /// <summary>
        /// Gets usable dialogue twice: the training talk in Initialize, and a branched talk rebuilt
        /// after the duck fight.
        /// </summary>
        private Civilian DuckStartEnemy;
        /// <summary>
        /// Shared by the EventCommands ending the entry guard's first conversation and by the
        /// DialogueBranch choosing between its two segments.
        /// </summary>
        private GlobalEvent EntryEnemyEvent;
        private Civilian EntryEnemy;
        private Civilian DoorEnemy;
        /// <summary>
        /// Fires the talk-control hint once, near the entry guard.
        /// </summary>
        private Trigger EntryHelpTrigger;
        /// <summary>
        /// Chest holding the second gun; the gun keeper's conversation ends with a command on it.
        /// </summary>
        private LockedChest GunChest;
        private Civilian GunEnemy;
        private Trigger JumpTrigger;
        /// <summary>
        /// Never added to Triggers, so nothing but Update sets it; only its triggered, finished and
        /// alreadyTriggered flags are used, to track the shooting tutorial.
        /// </summary>
        private Trigger LearnToShoot;
        private Door PasswordDoor;
        private Trigger PasswordTrigger;
        /// <summary>
        /// Entering it starts the closing scene and marks the level completed.
        /// </summary>
        private Trigger EndCinTrigger;
        /// <summary>
        /// The four cactus targets; Update waits until none of them is alive.
        /// </summary>
        private HitObjects PCTarget1;
        private HitObjects PCTarget2;
        private HitObjects PCTarget3;
        private HitObjects PCTarget4;

        // Methods
        public DesertHideout(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            // Only keeps the shared game objects passed in; all level content is built later in
            // Initialize, which must run before Update.
            this.FiredBullets = bullets;
            this.Objects = objectlist;
            this.theEnemies = enemylist;
            this.Johnny = thePlayer;
            // Movement tracker bound to the player and the interface viewport rectangle.
            this.moveTrack = new MovementTrack(ref this.Johnny, ref Interface.ViewportRect);
            this.soundManager = sounds;
            this.Events = events;
            this.Sprites = sprites;
            this.TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            this.ScreenCode = 0x16;
            // Starts unfinished; Initialize resets this again so a re-entered level does not
            // complete at once.
            this.completed = false;
        }

        /// <summary>
        /// Builds the whole level. Background sizes must be known before the foreground layers,
        /// readers and border boxes are made, and the dialogue queue must exist before any
        /// character is made usable or lines are queued.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            this.completed = false;
            base.Initialize(graphics, ref gameTime);
            // Background must come first: its width and height feed the other layers, the readers,
            // the border boxes and every GetHeight-based position below.
            this.Background = new Background(this.Sprites.TileLoader, new MapReader().ReadIn("DesertHideout"), ref this.Objects, graphics, this.Events);
            this.BackgroundHeight = this.Background.GetHeight();
            this.BackgroundWidth = this.Background.GetWidth();
            this.Foreground = new Background(this.Sprites.TileLoader, new MapReader().ReadIn("DesertHideout", true), graphics, ref this.Triggers, ref this.Background, this.Events);
            // Width and height are passed as counts of 80-unit cells by integer division, e.g. a
            // 1600-wide background gives 20.
            this.ForeForeground = new ForerGroundReader().ReadIn("DesertHideout", this.Sprites.TileLoader, this.BackgroundWidth / 80, this.BackgroundHeight / 80, graphics, ref this.Triggers, this.Events);
            this.Events.setBGHeight(this.BackgroundHeight, this.BackgroundWidth);
            this.Johnny.Reset();
            // Moves the reset player 60 units down; the foot box is then rebuilt from the new
            // position so collisions use it and not the old spot.
            this.Johnny.position.Y += 60f;
            this.Johnny.FootCollision = this.Johnny.JohnnySprite.FootBox(this.Johnny.position);
            this.moveTrack.Track = Vector2.Zero;
            // The first assignment clears the track before the level's start offset is set; with a
            // background 2400 high the Y offset is -2400 + 730 = -1670.
            this.moveTrack.Track = new Vector2(-220f, (float) (-this.Background.GetHeight() + 730));
            new EnemyReader().ReadIn("DesertHideout", ref this.theEnemies, ref this.Objects, ref this.Sprites, ref this.Events, ref this.Johnny, this.movementTrack, this.BackgroundHeight, ref this.myGameTime, ref this.controls, ref this.Background, this);
            new ObjectReader().ReadIn("DesertHideout", ref this.Objects, ref this.ObjectSpawnList, ref this.Sprites, ref this.Events, ref this.Johnny, ref this.theEnemies, this.BackgroundHeight, ref this.controls, ref this.myGameTime, ref this.CPList, ref this.Background);
            // Depth sort runs before the border boxes are added, so those four boxes sit unsorted
            // at the end of Objects.
            new DepthSorter().Sort(ref this.Objects);
            // Four one-unit-thick boxes along the left, top, right and bottom edges of the map.
            this.Objects.Add(new HitObjects(new Vector2(0f, 0f), 1, this.BackgroundHeight));
            this.Objects.Add(new HitObjects(new Vector2(0f, 0f), this.BackgroundWidth, 1));
            this.Objects.Add(new HitObjects(new Vector2((float) this.BackgroundWidth, 0f), 1, this.BackgroundHeight));
            this.Objects.Add(new HitObjects(new Vector2(0f, (float) this.BackgroundHeight), this.BackgroundWidth, 1));
            // Created after the readers; every conversation, hint and command in this level is
            // queued here or attached to a character that uses it.
            this.Dialogues = new DialogueQueue(ref this.controls, ref this.Johnny, this.viewportRect);

            // Most positions here take X from GetX(column) and Y as map height minus GetY(row), so
            // rows are offsets up from the bottom edge.
            this.EntryEnemy = new Civilian(this.Sprites.Gunslinger, ref this.Sprites, 5, new Vector2((float) this.Background.GetX(13.1), (float) (this.Background.GetHeight() - this.Background.GetY(11))), this.movementTrack, ref this.Events, ref this.theEnemies);
            this.theEnemies.Add(this.EntryEnemy);
            this.Objects.Add(new ExplodableObject(this.Sprites.SkullSign, new Vector2((float) this.Background.GetX(11.7), (float) ((this.Background.GetHeight() - this.Background.GetY(10)) + 50)), ref this.Events, ref gameTime));
            // Both events are created with -1 values and an empty list; they act only as markers
            // shared between an EventCommands and a DialogueBranch.
            this.EntryEnemyEvent = new GlobalEvent("EntryEnemy", -1, -1, -1, new List<string>());
            this.DuckEvent = new GlobalEvent("DuckEvent", -1, -1, -1, new List<string>());
            // 160 by 90 area at column 12 near the entry guard; highlighted white while the later
            // triggers use wheat.
            this.EntryHelpTrigger = new Trigger(new Rectangle(this.Background.GetX(12), (int) ((float) this.Background.GetHeight() - (float) this.Background.GetY(10)), 160, 90), false);
            this.Triggers.Add(this.EntryHelpTrigger);
            this.EntryHelpTrigger.HighlightTrigger(Color.White, this.Sprites.pixel);

            // Entry guard's talk is one DialogueBranch over two segments: the full first meeting,
            // then a one-line repeat.
            List<Dialogue> entryTalk = new List<Dialogue>();
            List<List<Dialogue>> entrySegments = new List<List<Dialogue>>();
            List<Dialogue> firstMeeting = new List<Dialogue>();
            firstMeeting.Add(new Dialogue(Character.Johnny, "There some reason you're standing in my way?", 8.0, ref this.Sprites, true));
            firstMeeting.Add(new Dialogue(Character.Bandit, "Sorry there, Johnny. I didn't mean to cause you no trouble", 8.0, ref this.Sprites, true));
            firstMeeting.Add(new Dialogue(Character.Bandit, "It's just... you know how Macleane is about security.", 8.0, ref this.Sprites, true));
            firstMeeting.Add(new Dialogue(Character.Johnny, "And you know how I feel about people getting in my way.", 8.0, ref this.Sprites, true));
            firstMeeting.Add(new Dialogue(Character.Bandit, "Right. I'll get moving.", 8.0, ref this.Sprites, true));
            // Single waypoint for the guard to walk to once the first meeting's lines have played,
            // clearing the way.
            List<Vector2> entryPath = new List<Vector2>();
            entryPath.Add(new Vector2((float) this.Background.GetX(13.3), this.Background.GetHeight() - (float) this.Background.GetY(13.5)));
            firstMeeting.Add(new EnemyCommands(this.EntryEnemy, entryPath, false));
            // Fires EntryEnemyEvent as the last step of the first meeting, after the walk command.
            firstMeeting.Add(new EventCommands(ref this.EntryEnemyEvent, ref this.Events));
            entrySegments.Add(firstMeeting);
            List<Dialogue> laterMeeting = new List<Dialogue>();
            laterMeeting.Add(new Dialogue(Character.Bandit, "This must be one heck of a job Macleane has planned.", 8.0, ref this.Sprites, true));
            entrySegments.Add(laterMeeting);
            // The branch is given the same EntryEnemyEvent fired above; this ties the second,
            // one-line segment to the first meeting having run.
            entryTalk.Add(new DialogueBranch(ref this.EntryEnemyEvent, entrySegments, ref this.Dialogues, ref this.Events));
            this.EntryEnemy.makeUsable(entryTalk, ref this.Dialogues);

            // Second guard at row 0x11 (17); its talk is plain lines with no commands, and Update
            // never refers to it.
            this.DoorEnemy = new Civilian(this.Sprites.Longrange, ref this.Sprites, 5, new Vector2((float) this.Background.GetX(7.5), (float) (this.Background.GetHeight() - this.Background.GetY(0x11))), this.movementTrack, ref this.Events, ref this.theEnemies);
            this.theEnemies.Add(this.DoorEnemy);
            // Direction set by hand after construction.
            this.DoorEnemy.Direction = 1;
            List<Dialogue> doorTalk = new List<Dialogue>();
            doorTalk.Add(new Dialogue(Character.RedBandit, "Darn it! Darn it! Darn it!", 8.0, ref this.Sprites, true));
            doorTalk.Add(new Dialogue(Character.RedBandit, "Johnny, I think I accidentally misplaced the key to this gate.", 8.0, ref this.Sprites, true));
            doorTalk.Add(new Dialogue(Character.Johnny, "I need to get through here.", 8.0, ref this.Sprites, true));
            doorTalk.Add(new Dialogue(Character.RedBandit, "Hmmm. Macleane was having me fill those barrels with junk.", 8.0, ref this.Sprites, true));
            doorTalk.Add(new Dialogue(Character.RedBandit, "I must have put the key in one of them barrels.", 8.0, ref this.Sprites, true));
            doorTalk.Add(new Dialogue(Character.RedBandit, "I'd check myself but, you know, I gotta keep guard here.", 8.0, ref this.Sprites, true));
            this.DoorEnemy.makeUsable(doorTalk, ref this.Dialogues);

            // Locked chest holding one SecondGun item, placed on row 25.5 beside the gun keeper at
            // column 9.5.
            this.GunChest = new LockedChest(this.Sprites.Lockedchest, Item.ItemType.SecondGun, 1, new Vector2((float) this.Background.GetX(8), this.Background.GetHeight() - (float) this.Background.GetY(25.5)), ref this.Johnny, ref this.Sprites, ref this.Objects, ref this.Events, ref this.myGameTime, false, ref this.Background, ref this.theEnemies);
            this.Objects.Add(this.GunChest);
            this.GunEnemy = new Civilian(this.Sprites.Longrange, ref this.Sprites, 5, new Vector2((float) this.Background.GetX(9.5), this.Background.GetHeight() - (float) this.Background.GetY(25.5)), this.movementTrack, ref this.Events, ref this.theEnemies);
            this.theEnemies.Add(this.GunEnemy);
            List<Dialogue> gunTalk = new List<Dialogue>();
            gunTalk.Add(new Dialogue(Character.RedBandit, "Hows it coming, Outlaw?", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.Johnny, "On my way to see Macleane. Just stopped by to get my gun.", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.RedBandit, "Yessir, boss. I got her all tuned up for you.", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.RedBandit, "No lawman in the territory is gonna be able to outgun you now.", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.RedBandit, "Not that they ever could.", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.RedBandit, "You're gonna want to take her for spin.", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.RedBandit, "See if she's got the same feeling and all.", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.Johnny, "That sounds just fine. Where is she?", 8.0, ref this.Sprites, true));
            gunTalk.Add(new Dialogue(Character.RedBandit, "Right in that chest. Let me open 'er for you.", 8.0, ref this.Sprites, true));
            // Command on GunChest placed after all the keeper's lines, so it runs only when the
            // conversation reaches its end.
            gunTalk.Add(new HitObjectCommands(ref this.GunChest));
            this.GunEnemy.makeUsable(gunTalk, ref this.Dialogues);

            // Four cactus targets in a rough arc around rows 28 to 29.65; their second constructor
            // argument alternates 1 and 2.
            this.PCTarget1 = new HitObjects(this.Sprites.PalecactusTarget, 1, new Vector2((float) this.Background.GetX(7.1), this.Background.GetHeight() - (float) this.Background.GetY(28.6)), false, true, false, true, ref this.Events, ref gameTime);
            this.Objects.Add(this.PCTarget1);
            this.PCTarget2 = new HitObjects(this.Sprites.PalecactusTarget, 2, new Vector2((float) this.Background.GetX(8.28), this.Background.GetHeight() - (float) this.Background.GetY(29.65)), false, true, false, true, ref this.Events, ref gameTime);
            this.Objects.Add(this.PCTarget2);
            this.PCTarget3 = new HitObjects(this.Sprites.PalecactusTarget, 1, new Vector2((float) this.Background.GetX(9.76), this.Background.GetHeight() - (float) this.Background.GetY(29.4)), false, true, false, true, ref this.Events, ref gameTime);
            this.Objects.Add(this.PCTarget3);
            this.PCTarget4 = new HitObjects(this.Sprites.PalecactusTarget, 2, new Vector2((float) this.Background.GetX(10.51), this.Background.GetHeight() - (float) this.Background.GetY(28.1)), false, true, false, true, ref this.Events, ref gameTime);
            this.Objects.Add(this.PCTarget4);

            // Switch and gate are linked by passing the switch to the Door; the later dialogue
            // tells the player to shoot the switch first.
            SpikeSwitch gateSwitch = new SpikeSwitch(this.Sprites.TrainSwitch2, new Vector2((float) this.Background.GetX(13.5), ((float) this.Background.GetHeight()) - (float) this.Background.GetY(0x16)), ref this.Events, false, ref this.myGameTime, true);
            this.Objects.Add(gateSwitch);
            this.Objects.Add(new Door(this.Sprites.Gate, new Vector2((float) this.Background.GetX(11), this.Background.GetHeight() - (float) this.Background.GetY(20.5)), gateSwitch, ref this.Events, ref this.myGameTime, false, ref this.Johnny));
            // Duck gate at column 14, row 23.8; its trigger sits at the same column, row 0x19
            // (25), 160 by 90.
            this.DuckDoor = new Door(this.Sprites.Gate, true, false, new Vector2((float) this.Background.GetX(14), this.Background.GetHeight() - (float) this.Background.GetY(23.8)), ref this.Events, ref this.myGameTime, false, ref this.Johnny);
            this.Objects.Add(this.DuckDoor);
            this.DuckDoorTrigger = new Trigger(new Rectangle(this.Background.GetX(14), (int) ((float) this.Background.GetHeight() - (float) this.Background.GetY(0x19)), 160, 90), false);
            this.Triggers.Add(this.DuckDoorTrigger);
            this.DuckDoorTrigger.HighlightTrigger(Color.White, this.Sprites.pixel);

            // Trainer at column 15, row 0x16 (22); his talk ends by issuing a door command on
            // DuckDoor and showing the duck hint.
            this.DuckStartEnemy = new Civilian(this.Sprites.Gunslinger, ref this.Sprites, 5, new Vector2((float) this.Background.GetX(15), ((float) this.Background.GetHeight()) - (float) this.Background.GetY(0x16)), this.movementTrack, ref this.Events, ref this.theEnemies);
            this.theEnemies.Add(this.DuckStartEnemy);
            List<Dialogue> trainingTalk = new List<Dialogue>();
            trainingTalk.Add(new Dialogue(Character.Bandit, "Here we go, now. You ready for some real training?", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new Dialogue(Character.Johnny, "Couldn't hurt.", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new Dialogue(Character.Bandit, "You gotta be careful here. This is live ammunition.", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new Dialogue(Character.Bandit, "You're going to have to fight another bandit across the barrier.", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new Dialogue(Character.Bandit, "He's going to be shooting at you a whole lot.", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new Dialogue(Character.Bandit, "You're going to have to duck behind the barrier if you want to survive.", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new Dialogue(Character.Bandit, "Pretty simple, just shoot him more than he shoots you.", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new Dialogue(Character.Bandit, "Get to it!", 8.0, ref this.Sprites, true));
            trainingTalk.Add(new DoorCommands(this.DuckDoor, true));
            // Hint text is built from the key bound to UseKey1 at this moment, so later rebinding
            // does not change it.
            trainingTalk.Add(new InterfaceCommands(ref this.Interface, 10.0, "Hold \"" + this.controls.keyDatabase.UseKey1.Key.ToString() + "\",\" to duck behind cover", false));
            this.DuckStartEnemy.makeUsable(trainingTalk, ref this.Dialogues);

            // Chasm at column 20; the 160 by 160 jump trigger sits two columns before it at 0x12
            // (18).
            this.Objects.Add(new JumpObject(this.Sprites.Chasm, new Vector2((float) this.Background.GetX(20), this.Background.GetHeight() - (float) this.Background.GetY(26.2)), ref this.Sprites, ref this.Events, ref this.Johnny, ref this.myGameTime, true));
            this.JumpTrigger = new Trigger(new Rectangle(this.Background.GetX(0x12), this.Background.GetHeight() - (int) this.Background.GetY(26.2), 160, 160), false);
            this.Triggers.Add(this.JumpTrigger);
            this.JumpTrigger.HighlightTrigger(Color.Wheat, this.Sprites.pixel);
            // Password door and the two triggers after it take Y straight from GetY, not height
            // minus GetY, so their rows are offsets from the top edge.
            this.PasswordDoor = new Door(this.Sprites.PasswordDoor, 2.0, new Vector2(this.Background.GetX(10) - 1f, (float) (this.Background.GetY(6) + 0x19)), ref this.Events, ref this.myGameTime, false, ref this.controls, ref this.Sprites, ref this.Johnny);
            this.Objects.Add(this.PasswordDoor);
            // 100 by 50 area at column 9.7, row 8, just below the password door at row 6.
            this.PasswordTrigger = new Trigger(new Rectangle((int) this.Background.GetX(9.7), this.Background.GetY(8), 100, 50), false);
            this.Triggers.Add(this.PasswordTrigger);
            this.PasswordTrigger.HighlightTrigger(Color.Wheat, this.Sprites.pixel);
            // 80 by 0x4b (75) area at column 10, row 5, past the password door; entering it starts
            // the closing scene.
            this.EndCinTrigger = new Trigger(new Rectangle(this.Background.GetX(10), this.Background.GetY(5), 80, 0x4b), false);
            this.Triggers.Add(this.EndCinTrigger);
            this.EndCinTrigger.HighlightTrigger(Color.Wheat, this.Sprites.pixel);
            // Default trigger kept out of Triggers; used only as a set of flags.
            this.LearnToShoot = new Trigger();
            this.Objects.Add(new HitObjects(this.Sprites.campingtent, 0, new Vector2((float) this.Background.GetX(19.5), this.Background.GetHeight() - (float) this.Background.GetY(17.6)), true, false, false, true, ref this.Events, ref this.myGameTime));
            // Flips the tent just added by indexing the last element of Objects, so it must
            // directly follow that Add.
            this.Objects[this.Objects.Count - 1].SpriteSheet.PermanentlyFlip = true;
            this.Objects.Add(new HitObjects(this.Sprites.campingtent, 0, new Vector2((float) this.Background.GetX(0x10), this.Background.GetHeight() - (float) this.Background.GetY(18.2)), true, false, false, true, ref this.Events, ref this.myGameTime));
            // Opening queue: the skip-text hint comes first so the player knows it before the
            // greeting lines, and the move hint comes last.
            this.Dialogues.Add(new InterfaceCommands(ref this.Interface, 10.0, "Press \"" + this.controls.keyDatabase.SkipDialogue.Key.ToString() + "\" to skip text", true));
            this.Dialogues.Add(new Dialogue(Character.Bandit, "Sorry pal, visiting hours are over.", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.Bandit, "Get out of here before I have to rearrange your face. Heh heh.", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.Johnny, "Was that some kind of joke?", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.RedBandit, "Psst. You idiot, that's him!", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.Bandit, "You kidding me? This guy's Outlaw?", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.Bandit, "I guess I expected him to be, uh, bigger.", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.RedBandit, "Cut it out now. We've got work to do.", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.RedBandit, "Outlaw, the boss has been waiting for you.", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.RedBandit, "He's trying to get this job started and there ain't much time left.", 8.0, ref this.Sprites, true));
            this.Dialogues.Add(new Dialogue(Character.RedBandit, "You'd better get going.", 8.0, ref this.Sprites, true));
            string moveHint = "Use \"" + this.controls.keyDatabase.Up.Key.ToString()
                + "\",\"" + this.controls.keyDatabase.Left.Key.ToString()
                + "\",\"" + this.controls.keyDatabase.Down.Key.ToString()
                + "\",\"" + this.controls.keyDatabase.Right.Key.ToString()
                + "\" to move";
            this.Dialogues.Add(new InterfaceCommands(ref this.Interface, 10.0, moveHint, false));
            this.soundManager.setBGMusic(this.soundManager.JOTheme);
            // Marks setup done only after every object, trigger and queued dialogue exists.
            this.initialized = true;
        }

        /// <summary>
        /// Adds no level-specific restore; CactiShot, trigger flags and the tutorial state are not
        /// set from Data here.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
        }

        /// <summary>
        /// Independent checks run in this order on each call. One-shot blocks latch by clearing
        /// triggered and removing the trigger, or by a flag. More than one block can queue dialogue
        /// on the same call, and the queued lines play in block order.
        /// </summary>
        public override void Update(double gameTime)
        {
            // Runs once, the first time all four targets are dead; CactiShot stops it from queuing
            // the reward talk again.
            if (!this.CactiShot && (((!this.PCTarget1.alive && !this.PCTarget2.alive) && !this.PCTarget3.alive) && !this.PCTarget4.alive))
            {
                this.CactiShot = true;
                // Sets the shared HPrecovery flag on Events along with the reward conversation.
                this.Events.HPrecovery = true;
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Holy smokes! That was some fancy shooting alright.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "I can see why you get top billing on the wanted posters.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "That was just a warm up.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Heh. Well, maybe some of the boys will help you get some real practice.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "No offense intended, but you boys don't offer much of a challenge.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "What do you mean \"No offense intended?\"", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "How could you not intend offense with that remark?", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "The intention was to convey a simple truth.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "I was just also acknowledging that the truth might be perceived as offensive.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "I figured it was more polite that way.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "You know what's more polite? Keeping your rude comments to yourself.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Much as I'd like to discuss this, I think I've got to head out.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Just head through that gate there. You gotta shoot the switch first.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new InterfaceCommands(ref this.Interface, 10.0, "Press \"" + this.controls.keyDatabase.Reload.Key.ToString() + "\" to start Reloading", false));
            }
            // Clearing triggered and removing the trigger from Triggers makes this hint show only
            // once.
            if (this.EntryHelpTrigger.triggered)
            {
                this.EntryHelpTrigger.triggered = false;
                this.Triggers.Remove(this.EntryHelpTrigger);
                // Hint uses the keys bound to UseKey2 and UseKey1 when the trigger fires.
                string talkHint = "Talk to people using \"" + this.controls.keyDatabase.UseKey2.Key.ToString()
                    + "\" or \"" + this.controls.keyDatabase.UseKey1.Key.ToString()
                    + "\"";
                this.Dialogues.Add(new InterfaceCommands(ref this.Interface, 10.0, talkHint, false));
            }
            if (this.PasswordTrigger.triggered)
            {
                this.PasswordTrigger.triggered = false;
                this.Triggers.Remove(this.PasswordTrigger);
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Tell Macleane I'm here.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Nuh uh! What's the password?", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "What a waste of time.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Passwords are fun and functional. Don't be such a stick in the mud!", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Fine. The password is Apple Fritters.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Huh, really?", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Yes.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Alright you're good to come in.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new DoorCommands(this.PasswordDoor, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Watch out. Macleane seems pretty ticked.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Sounds like this guy Outlaw is late and holding up the job.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Imagine that.", 8.0, ref this.Sprites, true));
            }
            if (this.JumpTrigger.triggered)
            {
                this.JumpTrigger.triggered = false;
                this.Triggers.Remove(this.JumpTrigger);
                this.Dialogues.Add(new InterfaceCommands(ref this.Interface, 10.0, "Press \"" + this.controls.keyDatabase.Dash.Key.ToString() + "\" to Jump", false));
            }
            // Until the gun is picked up this runs on every call, forcing the current weapon to
            // inventory slot 1 with zero ammo, no reload time and auto-reload off, so any ammo
            // gained is wiped again at once.
            if (!this.LearnToShoot.triggered)
            {
                this.controls.currentWeapon = this.controls.Inventory[1];
                this.controls.currentWeapon.Ammo = 0;
                this.controls.currentWeapon.reloadTimeUp = 0.0;
                this.controls.AutoReload = false;
            }
            // The DoubleGun count is zeroed right after being seen above zero, so this block runs
            // once per pickup. It also ends the forced empty-weapon state by setting
            // LearnToShoot.triggered and turns auto-reload back on.
            if (this.Johnny.Inventory.DoubleGun.CurrentAmount > 0)
            {
                this.LearnToShoot.finished = true;
                this.Johnny.Inventory.DoubleGun.CurrentAmount = 0;
                this.LearnToShoot.triggered = true;
                this.controls.AutoReload = true;
                this.Dialogues.Add(new InterfaceCommands(ref this.Interface, 10.0, "Press \"" + this.controls.keyDatabase.WeaponSwap.Key.ToString() + "\" to Switch Weapons", false));
            }
            // Waits for four things: the dialogue queue is idle, the gun has been collected, the
            // player's weapon is the revolver, and this has not run yet. The shooting instructions
            // therefore follow the weapon-swap hint rather than overlapping it.
            if ((((!this.Dialogues.isRunning() && this.LearnToShoot.finished) && (this.Johnny.currentWeapon.thisWeapon == Weapons.WeaponTypes.revolver)) && !this.LearnToShoot.alreadyTriggered))
            {
                this.LearnToShoot.alreadyTriggered = true;
                this.Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "She's looking good alright.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "What's the hold up? Take her out for a spin. Try shooting all them cactus targets.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.RedBandit, "Bet it's no problem for a pro like you.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new InterfaceCommands(ref this.Interface, 10.0, "Left Click to use your Weapon", false));
            }
            // Closing scene: the EventCommands with the TalkIsCheap sound is queued first, so it
            // runs before the first line of the exchange.
            if (this.EndCinTrigger.triggered)
            {
                this.EndCinTrigger.triggered = false;
                this.Triggers.Remove(this.EndCinTrigger);
                this.Dialogues.Add(new EventCommands(ref this.soundManager.TalkIsCheap, ref this.soundManager));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "Does he think this is some kind of joke!", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "Where in Blue Blazes is that good for nothing, overpriced, half wit!", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Sounds like you're busy. Maybe I'll just come back later.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Ah, Mr. Outlaw. So glad you decided to join us. Come in, come in.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "How's all that planning going.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "How kind of you to ask.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "You insufferable little twit! Who do you think is in charge around here?!", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "What took you so long?! Where is the train?! How much time do I have?!", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Now, now. No sense in being rude. You catch more flies with honey.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "The train's coming on time. I think I saw them prepping the cargo. Not your average haul.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "And the guards? Are there any agents there?", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Oh yeah. Never seen so many. Must be some nice loot you're after.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, "And how many men will you need to seize it?", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "I was trying to work that out.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "The way I see it is we got to go small and be all inconspicuous like.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "I won't need more than one or two men as backup.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, "That's too risky. We have plenty of men.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "We don't want to go making a scene, and we don't want people getting suspicious.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Just act like it's your average train robbery, with a little extra shooting.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Of course, I'll be needing quadruple the pay for this one, since I'm taking on extra work.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, "How noble of you.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Not much time before they head out and we miss our chance. We got ourselves a deal?", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "I don't have time for your silly negotiations!", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "Just get out there and bring me that cargo!", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Deal.", 8.0, ref this.Sprites, true));
                // Set as soon as the scene is queued; the hand-off below still waits for the queue
                // to go idle, so the whole scene plays first.
                this.completed = true;
            }
            // Entering the duck area shuts the gate behind the player and spawns an
            // already-alerted opponent at row 0x1d (29), above the door's row 23.8.
            if (this.DuckDoorTrigger.triggered)
            {
                this.DuckDoorTrigger.triggered = false;
                this.Triggers.Remove(this.DuckDoorTrigger);
                this.DuckDoor.Close();
                // First constructor argument 13 is passed as is; the spawned enemy is also stored
                // in DuckEnemy for the death check below.
                MoreEnemies duckEnemy = new MoreEnemies(13, ref this.Sprites, 5, new Vector2((float) this.Background.GetX(14.3), ((float) this.Background.GetHeight()) - (float) this.Background.GetY(0x1d)), this.movementTrack, ref this.Events, ref this.theEnemies, ref this.myGameTime);
                this.DuckEnemy = duckEnemy;
                this.theEnemies.Add(duckEnemy);
                this.DuckEnemy.alerted = true;
            }
            // Runs once, after the spawned opponent dies: DuckEnemy is null until the fight
            // starts, and DuckDoorTrigger.finished latches this block.
            if (((!this.DuckDoorTrigger.finished && (this.DuckEnemy != null)) && !this.DuckEnemy.alive))
            {
                // Clears every bullet in flight, from either side, before the gate opens and the
                // talk starts.
                this.FiredBullets.Clear();
                this.DuckDoorTrigger.finished = true;
                this.Dialogues.Add(new Dialogue(Character.Johnny, "You O.K. there, friend? Hope I wasn't too hard on you.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Bandit, "Looks like you shot his hat clean off.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Johnny, "Sorry bout that. Your boys manage to make guns seem harmless.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Bandit, "Yeah, yeah. Well, I got something for ya, just in case you ever do get hurt.", 8.0, ref this.Sprites, true));
                this.Dialogues.Add(new Dialogue(Character.Bandit, "So come on back here.", 8.0, ref this.Sprites, true));
                this.DuckDoor.Open();
                // Replaces the trainer's talk with a branch. The first segment hands over the
                // badges and fires DuckEvent; the second segment is a question menu.
                List<Dialogue> duckTalk = new List<Dialogue>();
                List<List<Dialogue>> duckSegments = new List<List<Dialogue>>();
                List<Dialogue> badgeGift = new List<Dialogue>();
                badgeGift.Add(new Dialogue(Character.Johnny, "You said you had something for me?", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "Check this out.", 8.0, ref this.Sprites, true));
                // Two HP items are spawned into Objects only when the conversation reaches these
                // commands, at columns 14.3 and 16.2 on row 21.6.
                badgeGift.Add(new HitObjectCommands(new Item(Item.ItemType.HP, ref this.Sprites, new Vector2((float) this.Background.GetX(14.3), this.Background.GetHeight() - (float) this.Background.GetY(21.6)), ref this.Johnny, ref this.myGameTime, ref this.Events, this.movementTrack), ref this.Objects));
                badgeGift.Add(new HitObjectCommands(new Item(Item.ItemType.HP, ref this.Sprites, new Vector2((float) this.Background.GetX(16.2), this.Background.GetHeight() - (float) this.Background.GetY(21.6)), ref this.Johnny, ref this.myGameTime, ref this.Events, this.movementTrack), ref this.Objects));
                // Dialogue built only from a 2.0 duration, placed between the item spawns and the
                // next spoken line.
                badgeGift.Add(new Dialogue(2.0));
                badgeGift.Add(new Dialogue(Character.Johnny, "What are these? Badges?", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "Yeah! Badges!", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Johnny, "That doesn't seem too useful.", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "Well, that's just because you aren't usin' it right.", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "First you gotta go pick 'em up. You gotta be a little hurt too.", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "One badge will heal some of your injuries.", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "You can even hold up to three badges!", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Johnny, "I don't really intend to get hurt.", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "Well, your intentions don't always matter in this business.", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "Anyways, I think you're all set. Grab your badges and get going.", 8.0, ref this.Sprites, true));
                badgeGift.Add(new Dialogue(Character.Bandit, "The rest of these boys need a lot more training.", 8.0, ref this.Sprites, true));
                // Fires DuckEvent at the end of the gift segment; the branch built below is given
                // the same event.
                badgeGift.Add(new EventCommands(ref this.DuckEvent, ref this.Events));
                badgeGift.Add(new InterfaceCommands(ref this.Interface, 10.0, "Press \"" + this.controls.keyDatabase.Badge.Key.ToString() + "\" to heal with a Badge.", false));
                duckSegments.Add(badgeGift);
                List<Dialogue> helpTalk = new List<Dialogue>();
                helpTalk.Add(new Dialogue(Character.Bandit, "What do you want to know about?", 8.0, ref this.Sprites, true));
                // Four strings, the first repeating the prompt; answers holds three lists in the
                // same order as the last three choices.
                List<string> choices = new List<string>();
                choices.Add("What do you want to know about?");
                choices.Add("Tell me about Ducking");
                choices.Add("Tell me about Badges");
                choices.Add("Never mind.");
                List<List<Dialogue>> answers = new List<List<Dialogue>>();
                List<Dialogue> duckingAnswer = new List<Dialogue>();
                duckingAnswer.Add(new Dialogue(Character.Bandit, "So, Outlaw, there are some objects you can duck behind.", 8.0, ref this.Sprites, true));
                duckingAnswer.Add(new Dialogue(Character.Bandit, "When you get near them, a big green arrow will show up over your head.", 8.0, ref this.Sprites, true));
                // Key names are read when the fight ends and stay fixed in these lines.
                duckingAnswer.Add(new Dialogue(Character.Bandit, "If you press and hold " + this.controls.keyDatabase.UseKey1.Key.ToString() + ", you'll stay crouched.", 8.0, ref this.Sprites, true));
                duckingAnswer.Add(new Dialogue(Character.Bandit, "If you're crouched, the object will absorb incoming bullets, and enemies won't be able to see you.", 8.0, ref this.Sprites, true));
                duckingAnswer.Add(new Dialogue(Character.Bandit, "That's an important skill to master!", 8.0, ref this.Sprites, true));
                answers.Add(duckingAnswer);
                List<Dialogue> badgeAnswer = new List<Dialogue>();
                badgeAnswer.Add(new Dialogue(Character.Bandit, "Badges, badges, badges.", 8.0, ref this.Sprites, true));
                badgeAnswer.Add(new Dialogue(Character.Bandit, "If you're ever in need of a quick fix, just reach for a badge.", 8.0, ref this.Sprites, true));
                badgeAnswer.Add(new Dialogue(Character.Bandit, "If you press " + this.controls.keyDatabase.Badge.Key.ToString() + ", you'll use up one of your badges.", 8.0, ref this.Sprites, true));
                badgeAnswer.Add(new Dialogue(Character.Bandit, "In exchange, you'll recover one whole heart. Now that's a deal!", 8.0, ref this.Sprites, true));
                badgeAnswer.Add(new Dialogue(Character.Bandit, "You can hold on to three badges. Just don't waste 'em.", 8.0, ref this.Sprites, true));
                answers.Add(badgeAnswer);
                List<Dialogue> farewell = new List<Dialogue>();
                farewell.Add(new Dialogue(Character.Bandit, "See you 'round, Outlaw.", 8.0, ref this.Sprites, true));
                answers.Add(farewell);
                // Nested menu branch with no speaker, given as default(Character), holding the
                // choices and their answers.
                helpTalk.Add(new DialogueBranch(default(Character), choices, answers, ref this.Sprites, ref this.Dialogues, ref this.Events));
                duckSegments.Add(helpTalk);
                duckTalk.Add(new DialogueBranch(ref this.DuckEvent, duckSegments, ref this.Dialogues, ref this.Events));
                // Second makeUsable call on the trainer, now with the branched talk built above.
                this.DuckStartEnemy.makeUsable(duckTalk, ref this.Dialogues);
            }
            // Hands off only once the closing scene is queued and the dialogue queue has drained;
            // while both hold, Complete is called on every Update.
            if (this.completed && !this.Dialogues.isRunning())
            {
                base.Complete(ref this.controls, ref this.Events);
            }
        }
    }
}
