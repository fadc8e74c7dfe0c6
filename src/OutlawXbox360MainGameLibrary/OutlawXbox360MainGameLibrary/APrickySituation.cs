/*
 * Builds and scripts one level from the map data named "TheCactusPatch". Initialize loads the tile
 * layers, enemies and objects, then adds the level's own switches, bridges, flower-target walls,
 * quest givers and an opening cutscene to the shared Objects, theEnemies, Triggers and Dialogues
 * collections. When resuming, LoadCP runs after Initialize and undoes or skips parts of that setup
 * according to the saved checkpoint number. Update then polls each frame for trigger hits and
 * event phases, queuing cutscenes into the dialogue queue and throwing training thorns into
 * FiredBullets. Play runs from the trick-shot ambush, through the counter-attack training and its
 * mastery choice, to the BigBadCactus fight, whose end completes the level after a delay.
 */
namespace JohnnyOutlaw
{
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
    /// <summary>
    /// Level subclass whose fields hold the scripted pieces that Update must reach after Initialize
    /// creates them, plus the small counters that pace the training thorn throws.
    /// </summary>
    class APrickySituation : Level
    {
        /// <summary>
        /// Thorn launch points for the training, in world pixels; each throw adds movementTrack to
        /// them. If movementTrack holds (-4440, -160), the camera offset set for the training,
        /// PPos1 ends up at (600, 230).
        /// </summary>
        Vector2 PPos1 = new Vector2(5040, 390);
        Vector2 PPos2 = new Vector2(4690, 620);
        Vector2 PPos3 = new Vector2(4980, 620);
        /// <summary>
        /// Hitting this trigger starts the miniboss cutscene; the trigger is removed from Triggers
        /// on that same frame, so it fires once.
        /// </summary>
        Trigger MinibossTrigger;
        /// <summary>
        /// Never added to Triggers; only its triggered flag is used, as a toggle that makes Duncan
        /// spawn one small enemy per odd-to-even change in his HP.
        /// </summary>
        Trigger BabySpawns;
        /// <summary>
        /// Created in Initialize but not added to theEnemies there; the miniboss cutscene later
        /// hands him to an EnemyCommands together with theEnemies.
        /// </summary>
        BigBadCactus Duncan;
        /// <summary>
        /// The two rock halves at the miniboss entrance; MBDoor2 is registered as MBDoor's
        /// sub-door, and the code here only ever acts on MBDoor.
        /// </summary>
        Door MBDoor;
        Door MBDoor2;
        /// <summary>
        /// Foot-switch bridges; every frame Update rewrites the two map tiles under each bridge
        /// from its alive flag, and checkpoints open and lock them.
        /// </summary>
        Door CactusBridge;
        Door CactusBridge2;
        /// <summary>
        /// Starts the trick-shot ambush; its alreadyTriggered flag is also reused to mark that the
        /// ambush outcome still has to be checked once the cutscene ends.
        /// </summary>
        Trigger TrickshotAmbush;
        /// <summary>
        /// The three ambush enemies; if any is still alive when the ambush cutscene has finished,
        /// Johnny's HP is set to 0.
        /// </summary>
        Enemies CinEnemy1;
        Enemies CinEnemy2;
        Enemies CinEnemy3;
        /// <summary>
        /// Trainer civilian whose dialogue is swapped by Initialize and Update according to
        /// PrickleFistEvent.Phase.
        /// </summary>
        Civilian PapaPricklefist;
        /// <summary>
        /// Time before which no training thorn is thrown; set two units ahead when training starts
        /// and after each failed attempt.
        /// </summary>
        double PFistTimer;
        /// <summary>
        /// Index of the next step in the current drill: 4 ends phases 2 and 3, 6 ends phase 4, and
        /// in phase 5 it steps 0, 1, 2 for wait, volley, finish.
        /// </summary>
        int AttackNum;
        /// <summary>
        /// Time after which the next thorn or drill step may happen; compared against Update's
        /// gameTime with a strict greater-than.
        /// </summary>
        double AttackTimer;
        /// <summary>
        /// Johnny's HP as it was at the end of the previous Update, used to detect a hit taken
        /// during training.
        /// </summary>
        int JohnnyHp;
        /// <summary>
        /// Mastery reward items, all three built together when the final training choice is queued;
        /// null before that, so the unlock check tests for null first.
        /// </summary>
        Item theMasteryO;
        Item theMasteryD;
        Item theMasteryU;
        /// <summary>
        /// One-shot guard: once its triggered flag is set, the mastery-unlock block in Update does
        /// not run again.
        /// </summary>
        Trigger PrickleFinish;
        /// <summary>
        /// Map object that gets a task command as its use action once a mastery is unlocked.
        /// </summary>
        HitObjects PrickleBlossom;
        /// <summary>
        /// GeorgePrickleson is assigned in three places (twice in Initialize and once after the
        /// ambush); each earlier instance stays wherever it was already added or captured.
        /// </summary>
        Civilian GeorgePrickleson;
        Civilian GeorgePrickleson2;
        Civilian GeorgePrickleson3;
        Civilian Questman1;
        Civilian Questman2;
        /// <summary>
        /// Time from which Complete is called after Duncan's defeat.
        /// </summary>
        double endTimer;
        GlobalEvent SelectedQuest;
        /// <summary>
        /// Taken from Events.PrickleFistEvent in Initialize; its Phase, tested below with the
        /// values 0 to 6, drives the whole training script.
        /// </summary>
        GlobalEvent PrickleFistEvent;
        /// <summary>
        /// Only created while the merchant quest is below phase 2; otherwise it stays null.
        /// </summary>
        LockedChest QuestChest;
        /// <summary>
        /// Indicator created in Initialize but only added to Objects when a mastery is unlocked.
        /// </summary>
        IconObject MasteryArrow;

        /// <summary>
        /// Stores references to the game-wide player, controls, bullet, object and enemy lists,
        /// interface, events, sprites and sounds; anything this level adds to those lists lands in
        /// the same list objects the caller holds. Nothing is built until Initialize.
        /// </summary>
        public APrickySituation(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets; Objects = objectlist; theEnemies = enemylist; Johnny = thePlayer;
            // The movement track follows Johnny inside the interface viewport; its Track is the
            // camera offset that the rest of this class adds to world positions.
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect); soundManager = sounds; Events = events; Sprites = sprites;
            TrickShot = tshot; this.controls = controls; this.Interface = Interface;
            // ScreenCode 10 identifies this level when LoadCP matches a saved checkpoint and when
            // Update calls controls.SetMode.
            ScreenCode = 10;
            // Stays false until Duncan's defeat is handled at the end of Update.
            completed = false;
        }

        /// <summary>
        /// Builds the level in dependency order: the map layers first, because all later placement
        /// uses Background's tile-to-pixel helpers; then the camera start, the map readers,
        /// hand-placed objects, civilians with their dialogue, the intro cutscene and music. LoadCP
        /// and Update both use the doors, triggers and events created here, so this must run first.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);
            // Background reads the map and registers into Objects; its width and height then size
            // the other layers and the boundary walls.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("TheCactusPatch"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            // Same map read again with the second flag set; this layer receives Triggers and the
            // Background.
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("TheCactusPatch", true), graphics, ref Triggers, ref Background, Events);
            // Passes the map width and height each divided by 80; a width of 9600 gives 120.
            ForeForeground = new ForerGroundReader().ReadIn("TheCactusPatch", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            Johnny.Reset();
            moveTrack.Track = Vector2.Zero;
            // Camera offset is the negated pixel position of tile column 4, row 1, so world plus
            // offset puts that tile at screen (0, 0); movementTrack keeps the copy that the
            // readers and civilians below receive.
            moveTrack.Track = new Vector2(-Background.GetX(4), -Background.GetY(1));
            movementTrack = moveTrack.Track;
            // The enemy and object readers run after movementTrack is set, since both take it; the
            // object reader also fills ObjectSpawnList and CPList.
            new EnemyReader().ReadIn("TheCactusPatch", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny,
                movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("TheCactusPatch", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // The depth sort covers only what the readers loaded; everything added after it is
            // appended at the end of Objects.
            new DepthSorter().Sort(ref Objects);
            // Four one-pixel HitObjects frame the map: the left edge, the top edge, the right edge
            // at BackgroundWidth and the bottom edge at BackgroundHeight.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));
            //Dojo
            Objects.Add(new HitObjects(Sprites.DojoDirt, 1, Background.GetCoordinate(60, 6), true, false, false, false, ref Events, ref myGameTime));
            Objects[Objects.Count - 1].flatDepth = true;
            // Each bridge Door gets its own list of two flower switches. KCsw1 and KCsw2 are
            // reassigned for the second bridge, but that does not change the first bridge, whose
            // list already holds the earlier instances.
            FootSwitch KCsw1;
            Objects.Add(KCsw1 = new FootSwitch(Sprites.CactusFlowerGround, new Vector2(Background.GetX(11.3) - 10, Background.GetY(14.3) - 10), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            FootSwitch KCsw2;
            Objects.Add(KCsw2 = new FootSwitch(Sprites.CactusFlowerGround, new Vector2(Background.GetX(7.2), Background.GetY(10) + 20), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            Objects.Add(CactusBridge = new Door(Sprites.CactusBridge, new Vector2(Background.GetX(9), Background.GetY(11)), new List<FootSwitch> { KCsw1, KCsw2 }, ref Events, ref myGameTime, true, ref Johnny, false));
            Objects.Add(KCsw1 = new FootSwitch(Sprites.CactusFlowerGround, new Vector2(Background.GetX(55.2), Background.GetY(10.5)), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            Objects.Add(KCsw2 = new FootSwitch(Sprites.CactusFlowerGround, new Vector2(Background.GetX(40.2), Background.GetY(19)), true, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime));
            Objects.Add(CactusBridge2 = new Door(Sprites.CactusBridge, new Vector2(Background.GetX(61), Background.GetY(13)), new List<FootSwitch> { KCsw1, KCsw2 }, ref Events, ref myGameTime, true, ref Johnny, false));
            DoorTarget DT1;
            // Flower targets and cactus walls: the first wall is tied to one target, the second to
            // three and the third to three. DT1 and DT3 are reused the same way as the switches.
            Objects.Add(DT1 = new DoorTarget(Sprites.CactusFlower, .1, Background.GetCoordinate(40.6, 17.2), ref Events, ref myGameTime));
            // Objects[Count - 1] is the wall just added, so only its sprite sheet gets
            // PermanentlyFlip.
            Objects.Add(new Door(Sprites.CactusWall, Background.GetCoordinate(43, 20.5), new List<DoorTarget> { DT1 }, ref Events, ref myGameTime, true, ref Johnny, true)); Objects[Objects.Count - 1].SpriteSheet.PermanentlyFlip = true;
            Objects.Add(DT1 = new DoorTarget(Sprites.CactusFlower, .1, Background.GetCoordinate(83, 18.5), ref Events, ref myGameTime));
            DoorTarget DT2;
            Objects.Add(DT2 = new DoorTarget(Sprites.CactusFlower, .1, Background.GetCoordinate(80.6, 21.6), ref Events, ref myGameTime));
            DoorTarget DT3;
            Objects.Add(DT3 = new DoorTarget(Sprites.CactusFlower, .1, Background.GetCoordinate(83.8, 22.7), ref Events, ref myGameTime));
            Objects.Add(new Door(Sprites.CactusWall, Background.GetCoordinate(86, 22.5), new List<DoorTarget> { DT1, DT2, DT3 }, ref Events, ref myGameTime, true, ref Johnny, true));
            Objects.Add(DT1 = new DoorTarget(Sprites.CactusFlower, .1, Background.GetCoordinate(99, 20.6), ref Events, ref myGameTime));
            Objects.Add(DT3 = new DoorTarget(Sprites.CactusFlower, .1, Background.GetCoordinate(104.7, 18.6), ref Events, ref myGameTime));
            DoorTarget DT4;
            Objects.Add(DT4 = new DoorTarget(Sprites.CactusFlower, .1, Background.GetCoordinate(104.8, 20.9), ref Events, ref myGameTime));
            Objects.Add(new Door(Sprites.CactusWall, Background.GetCoordinate(107, 20.5), new List<DoorTarget> { DT1, DT3, DT4 }, ref Events, ref myGameTime, true, ref Johnny, true));
            // Placed in raw pixels, not with the tile helpers: a strip 80 wide and 1000 tall
            // starting at x 2960.
            Triggers.Add(TrickshotAmbush = new Trigger(new Rectangle(2960, 0, 80, 1000), false));
            // The rock halves sit at column 121, rows 22 and 23.1.
            Objects.Add(MBDoor = new Door(Sprites.Fragilerock, false, false, Background.GetCoordinate(121, 22), ref Events, ref myGameTime, true, ref Johnny));
            Objects.Add(MBDoor2 = new Door(Sprites.Fragilerock, false, false, Background.GetCoordinate(121, 23.1), ref Events, ref myGameTime, true, ref Johnny));
            MBDoor.addSubDoor(MBDoor2);
            // Trigger 80 wide and 400 tall starting at tile (123, 22), just past the rock doors.
            Triggers.Add(MinibossTrigger = new Trigger(new Rectangle(Background.GetX(123), Background.GetY(22), 80, 400), false));
            // Receives the value 40, the difficulty setting cast to int, and the shared enemy,
            // object and spawn lists.
            Duncan = new BigBadCactus(ref Sprites, 40, Background.GetCoordinate(130.5, 21.5), movementTrack, ref Events, ref theEnemies, ref controls, EnemySpawnList, Objects, ObjectSpawnList, false, (int)controls.Difficulty);
            // Default trigger, used only as Duncan's spawn toggle.
            BabySpawns = new Trigger();
            // The dialogue queue has to exist before any makeUsable call below, since each takes a
            // ref to it.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            // The merchant quest content is only built while MerchantsHelpGood.Phase is below 2;
            // from phase 2 on, Questman1 and QuestChest stay null.
            if (Events.MerchantsHelpGood.Phase < 2)
            {
                // The chest's own item is taken out of Objects and cleared, then replaced by a
                // quest item bound to MerchantsHelpGood and placed at the chest's center, so only
                // the replacement is in the level.
                Objects.Add(QuestChest = new LockedChest(Sprites.Lockedchest, Item.ItemType.QuestItem, 1, Background.GetCoordinate(78, 12), ref Johnny, ref Sprites, ref Objects, ref Events, ref myGameTime, false, ref Background, ref theEnemies));
                Objects.Remove(QuestChest.theItem);
                QuestChest.theItem = null;
                Objects.Add(QuestChest.theItem = new Item(Item.ItemType.QuestItem, ref Sprites, new Vector2(QuestChest.objectRect.Center.X, QuestChest.objectRect.Center.Y), ref Johnny, ref myGameTime, ref Events, movementTrack, ref Interface, Events.MerchantsHelpGood, ref Dialogues));
                theEnemies.Add(Questman1 = new Civilian(Sprites.thirstyman, ref Sprites, 5, Background.GetCoordinate(30, 19), movementTrack, ref Events, ref theEnemies));
                // ID -1 is also given to the trainer and the second George, while Questman2 gets
                // its list index.
                Questman1.ID = -1;
                Questman1.SetMoney(1, 1, 2);
                // Talking to him plays the lines, then an event command on MerchantsHelpGood, then
                // a command that adds a Key item to Objects at tile (30, 20).
                Questman1.makeUsable(new List<Dialogue>
                {
                    new Dialogue(Character.Unknown, "You the one who blew them boulders out? Good gracious do I ever owe you.", 10, ref Sprites, true),
                    new Dialogue(Character.Unknown, "But I can't reward you, really. Some bandits stole my cargo.", 10, ref Sprites, true),
                    new Dialogue(Character.Unknown, "Talk about bad luck. But I still got the key!", 10, ref Sprites, true),
                    new Dialogue(Character.Unknown, "Hey now, maybe I'll just give you the key. Then you can use my papers to find a real payoff.", 10, ref Sprites, true),
                    new Dialogue(Character.Unknown, "The papers is in a big locked chest. Here you go.", 10, ref Sprites, true),
                    new EventCommands(ref Events.MerchantsHelpGood, false, ref Events),
                    new HitObjectCommands(new Item(Item.ItemType.Key, ref Sprites, Background.GetCoordinate(30, 20), ref Johnny, ref myGameTime, ref Events, Vector2.Zero), ref Objects),
                }, ref Dialogues);
            }
            // Created whatever the quest progress is.
            theEnemies.Add(Questman2 = new Civilian(Sprites.RegMan, ref Sprites, 5, Background.GetCoordinate(25, 11), movementTrack, ref Events, ref theEnemies));
            Questman2.SetMoney(1, 1, 2);
            // The entry just added is Questman2, so his ID becomes his own index; with 12 entries
            // in theEnemies he gets 11.
            theEnemies[theEnemies.Count - 1].ID = theEnemies.Count - 1;
            Questman2.makeUsable(new List<Dialogue>
            {
                new Dialogue(Character.Unknown, "Bad time to be trekking through cactus country, friend.", 10, ref Sprites, true),
                new Dialogue(Character.Unknown, "Something's knocking down a mess of boulders. Most paths are blocked.", 10, ref Sprites, true),
                new Dialogue(Character.Unknown, "Shame, too. Used to be a good shortcut for carrying supplies.", 10, ref Sprites, true),
            }, ref Dialogues);
            // The opening cutscene is appended in order. LoadCP clears DialogueList when resuming
            // from a checkpoint above 0 in this level, so this intro plays only on a fresh start.
            Dialogues.Add(new InterfaceCommands(ref this.Interface, 300, 0));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, (byte)0, 0));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, "- Cactus Flats -", 4));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, 100, 0));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 0, Color.Black));
            Dialogues.Add(new Dialogue(1));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, 150, 2, Color.Black));
            Dialogues.Add(new Dialogue(2));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 2, Color.Black));
            Dialogues.Add(new Dialogue(2));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 2, Color.Black));
            Dialogues.Add(new Dialogue(1));
            Dialogues.Add(new Dialogue(Character.George, Emotion.Angry, "Mister? Mister can you hear me?", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Angry, "What in the? Step back or I'll shoot!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "Wowee, you're Ok! That's great!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Angry, "The heck are you supposed to be?", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "The name's George Prickleson, I'm the sheriff around these parts!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "Er... sheriff? I don't think I understand. What's going on?", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "Uh oh! You got the amnesia! There was a big explosion at the train. Bad, bad!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "You must'a been real hurt there, mister. I'm here to help you!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "What's your name, friend?", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "Johnny Outla.... err. The name's Johnny.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "Great to meetcha! I'm George Prickleson!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "Yeah you already said that.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "I remember I was on that train and a bunch of bandits ambushed us. I tried to fight them off.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "That's right. It was bandits that blew up your train.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "I guess I wasn't so lucky. I need to get going. They're probably after me.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "Whoa Johnny, you sound like a real cowboy hero!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "Yeah that's me. I'll see you around.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.George, "It's my duty as sheriff to escort you. I'll make sure you're fine!", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "Whatever. Just stay out of my way.", 10, ref Sprites, true));
            // Key-binding prompts read the current bindings from controls.keyDatabase, so remapped
            // keys show correctly.
            Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.WeaponSwap, 10, "Swap your Weapon", true));
            Dialogues.Add(new Dialogue(Character.Johnny, "Now to get these rocks out of my path.", 10, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Johnny, "Hope I can kick as hard as I used to.", 10, ref Sprites, true));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.RightClick, 10, "Kick when Unarmed", true));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1));
            Dialogues.Add(new InterfaceCommands(ref this.Interface, (byte)255, 1));
            // Kept in a field so that Update, LoadCP and the dojo dialogue's event command all
            // work through it.
            PrickleFistEvent = Events.PrickleFistEvent;
            // The trainer is added to theEnemies. The George built on the next line is not added
            // here.
            theEnemies.Add(PapaPricklefist = new Civilian(Sprites.Gunsmith, ref Sprites, 10, Background.GetCoordinate(61, 4.2), movementTrack, ref Events, ref theEnemies));
            PapaPricklefist.ID = -1;
            // This first George is captured by the EnemyCommands inside the trainer's phase-0
            // dialogue, which walks him toward the trainer. The field is overwritten further down,
            // but the dialogue list keeps this instance.
            GeorgePrickleson = new Civilian(Sprites.George, ref Sprites, 10, Background.GetCoordinate(61, 8), movementTrack, ref Events, ref theEnemies);
            // This George next to the three-flower wall exists only before training has begun; the
            // mastery unlock later removes him from theEnemies.
            if (PrickleFistEvent.Phase == 0)
            {
                theEnemies.Add(GeorgePrickleson3 = new Civilian(Sprites.George, ref Sprites, 10, Background.GetCoordinate(83, 19.4), movementTrack, ref Events, ref theEnemies));
                // Decrements whatever ID the constructor gave him.
                GeorgePrickleson3.ID--;
                GeorgePrickleson3.makeUsable(new List<Dialogue>
                {
                    new Dialogue(Character.George, "Maybe if you could shoot faster, you'd find a way through here!", 10, ref Sprites, true)
                }, ref Dialogues);
            }
            // At phase 0 the trainer gets the full scene, which ends in an event command on
            // PrickleFistEvent; Update starts the training setup when the phase reads 1. Any other
            // phase gets a single line saying training is done.
            if (PrickleFistEvent.Phase == 0)
                PapaPricklefist.makeUsable(new List<Dialogue>
                {
                    new Dialogue(Character.Gunsmith, "Human, why have you defiled the sanctity of this temple?", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "The heck is this place? You cactillos are stranger than I thought.", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "You would dare insult the path of the Prickle Fist?", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "You're talking nonsense, friend.", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "How's a cactus get muscles anyway?", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "I will repay every insult with a prickle.", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "Bring it on, little man.", 10, ref Sprites, true),
                    new EnemyCommands(GeorgePrickleson, theEnemies, new List<Vector2>{new Vector2(Background.GetX(61), Background.GetY(5) + 40)}, false, moveTrack, ref enemyCount),
                    new Dialogue(Character.George, "Waiiiiiiiiiit!", 10, ref Sprites, true),
                    new Dialogue(Character.George, "Hey papa! Howya doin? Got any cookies in the dojo?", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "Oh come on, not now George.", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "This is your boy?", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "I don't want to talk about it.", 10, ref Sprites, true),
                    new Dialogue(Character.George, "Papa, this is my new friend Johnny. We need your help.", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "I swear I'm not his friend.", 10, ref Sprites, true),
                    new Dialogue(Character.George, "Johnny's a gun fighting hero! He's hunting down the bandits!", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "Son, you are the sheriff. Isn't that your job?", 10, ref Sprites, true),
                    new Dialogue(Character.George, Emotion.Worried, "Well... Johnny's giving me a hand. We're working together!", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "And why are you bothering me?", 10, ref Sprites, true),
                    new Dialogue(Character.George, "You gotta help Johnny with his shooting!", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "It's not that easy, George.", 10, ref Sprites, true),
                    new Dialogue(Character.George, "I bet you can do it papa, you trained me after all!", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "I swear I didn't.", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "I just need a little practice, that's all. To get me shooting faster.", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "I will help. On one condition.", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "Sure, I can do a trade.", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "You must take George with you. Away from here. Away from me.", 10, ref Sprites, true),
                    new Dialogue(Character.Johnny, "I'll do what I can.", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "Excellent. To the Circle of Trials!", 10, ref Sprites, true),
                    new EventCommands(ref PrickleFistEvent, false, ref Events)
                }, ref Dialogues);
            else
            {
                PapaPricklefist.makeUsable(new List<Dialogue>
                {
                    new Dialogue(Character.Gunsmith, "The training is complete for now.", 10, ref Sprites, true)
                }, ref Dialogues);
            }
            // A second George at tile (7, 6) is added to theEnemies and becomes the field's value;
            // the ambush outcome replaces the field once more.
            theEnemies.Add(GeorgePrickleson = new Civilian(Sprites.George, ref Sprites, 10, Background.GetCoordinate(7, 6), movementTrack, ref Events, ref theEnemies));
            GeorgePrickleson.ID = -1;
            GeorgePrickleson.makeUsable(new List<Dialogue>
            {
                new Dialogue(Character.George, Emotion.Worried, "The thing is, even though I'm your escort, I got a secret.", 10, ref Sprites, true),
                new Dialogue(Character.George, Emotion.Worried, "I'm not too much good at fighting, Johnny.", 10, ref Sprites, true),
                new Dialogue(Character.Johnny, "I thought you were a sheriff.", 10, ref Sprites, true),
                new Dialogue(Character.George, "Not that kind of sheriff! I'm the nice and helpful kind.", 10, ref Sprites, true),
                new Dialogue(Character.Johnny, "Whatever, just keep your distance. I'll do the shooting.", 10, ref Sprites, true)
            }, ref Dialogues);
            // Training counters start cleared and the mastery items null, which the unlock check
            // relies on.
            AttackNum = 0;
            AttackTimer = 0;
            PrickleFinish = new Trigger();
            theMasteryO = null;
            theMasteryD = null;
            theMasteryU = null;
            // Blossom tree at tile (62, 8.8), built with the gameTime passed to Initialize.
            Objects.Add(PrickleBlossom = new HitObjects(Sprites.PrickleBlossom, 0, Background.GetCoordinate(62, 8.8), true, false, false, true, ref Events, ref gameTime));
            // The arrow is built now but held back until a mastery is unlocked.
            MasteryArrow = new IconObject(Sprites, Background.GetCoordinate(63.5, 11), 180, gameTime, Events);
            // Starts the ManMountain track and forces the volume to 0.3.
            soundManager.setBGMusic(soundManager.ManMountain);
            soundManager.ForceVolume(.3f);
            initialized = true;
        }
        /// <summary>
        /// Applies a saved checkpoint on top of a fresh Initialize. Checkpoint numbers are
        /// cumulative: 1 opens and locks the first bridge; 2 also removes the ambush trigger and
        /// opens the second bridge; 3 adds nothing; 4 or above also empties theEnemies and seals
        /// the miniboss entrance. For example, CheckPointNum 2 resumes past both bridges with the
        /// ambush gone and the miniboss trigger still armed.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
            // Done before the checkpoint test, so training restarts from phase 0 on every load,
            // matching checkpoint or not.
            PrickleFistEvent.Phase = 0;
            // Only a checkpoint saved in this level (same ScreenCode) and numbered above 0 changes
            // anything.
            if (Data.CheckPointedLevel == ScreenCode && Data.CheckPointNum > 0)
            {
                // Clearing the list drops the intro cutscene queued by Initialize.
                Dialogues.DialogueList.Clear();
                // Always true inside the outer test, so every resumed checkpoint opens the first
                // bridge.
                if (Data.CheckPointNum >= 1)
                {
                    CactusBridge.Open();
                    CactusBridge.Locked = true;
                }
                if (Data.CheckPointNum >= 2)
                {
                    // With the trigger gone, the trick-shot ambush cannot start again from this
                    // checkpoint.
                    Triggers.Remove(TrickshotAmbush);
                    CactusBridge2.Open();
                    CactusBridge2.Locked = true;
                }
                // Strictly above 3, so checkpoint 3 still leaves the miniboss trigger armed.
                if (Data.CheckPointNum > 3)
                {
                    // Repeats the miniboss trigger's effects without its cutscene: enemy list
                    // emptied, enemy count zeroed, the trigger removed, the door closed and the
                    // same wall at tile (122, 24) added.
                    theEnemies.Clear();
                    CurrentEnemies = 0;
                    Triggers.Remove(MinibossTrigger);
                    MBDoor.Close();
                    Objects.Add(new HitObjects(new Vector2(Background.GetX(122), Background.GetY(24)), 1, 1000));
                }
            }
        }
        /// <summary>
        /// Polls each frame in a fixed order: quest dialogue swap, bridge tiles, ambush start and
        /// outcome, miniboss start, training phases 1 to 5, mastery unlock, training failure,
        /// Duncan's spawns and defeat, and completion. Several blocks wait for
        /// !Dialogues.isRunning(), so scripted steps only happen between cutscenes. gameTime is the
        /// value compared with PFistTimer, AttackTimer and endTimer.
        /// </summary>
        public override void Update(double gameTime)
        {
            // Once the merchant quest has begun, his lines are replaced by a reminder; the null
            // check covers loads where he was never created. The list is rebuilt on every frame
            // this holds.
            if (Events.MerchantsHelpGood.Phase > 0 && Questman1 != null)
                Questman1.makeUsable(new List<Dialogue>
                {
                    new Dialogue(Character.Unknown, "My treasure isn't going to find itself!", 10, ref Sprites, true)
                }, ref Dialogues);
            
            // The first two Vector3 components are the tile the bridge was placed on, (9, 11), and
            // the tile below it; the third is the tile value written. When alive is false, 0 is
            // written to both; otherwise 239 and 245.
            if (!CactusBridge.alive) { Background.ChangeTile(new Vector3(9, 11, 0)); Background.ChangeTile(new Vector3(9, 12, 0)); }
            else { Background.ChangeTile(new Vector3(9, 11, 239)); Background.ChangeTile(new Vector3(9, 12, 245)); }
            // The same for the second bridge, at column 61, rows 13 and 14.
            if (!CactusBridge2.alive) { Background.ChangeTile(new Vector3(61, 13, 0)); Background.ChangeTile(new Vector3(61, 14, 0)); }
            else { Background.ChangeTile(new Vector3(61, 13, 239)); Background.ChangeTile(new Vector3(61, 14, 245)); }
            // Ambush start, on the frame the trigger reports a hit: it sets up the trick-shot
            // aimer, the task text, the camera and the weapon, then queues the cutscene.
            if (TrickshotAmbush.triggered)
            {
                Triggers.Remove(TrickshotAmbush);
                // The aimer and Johnny's InfiniteEnergyTrickshot flag are set before the cutscene
                // is queued, so both are in place when it hands over to the trick-shot screen.
                controls.aimer = new TrickshotAimer(Sprites.TrickEnd, Sprites.TrickSegment, Sprites.AmmoSprite, Sprites.TrickStar, Johnny, controls, .6f, .002f, 50, .75f, 0, 4.5f, 230);
                Johnny.InfiniteEnergyTrickshot = true;
                // The task list is rebuilt from scratch; the rotate key's name comes from the
                // current TSRotate binding.
                theTasks.ClearTaskList();
                theTasks.mission = "Shoot all of the bandits!";
                theTasks.AddTask("Trick Shot:");
                theTasks.AddTask("-Johnny has entered his Trick Shot mode!");
                theTasks.AddTask("-While this is activated, Left-Click to select up to 6 different targets");
                theTasks.AddTask("-When the mode ends, he will shoot a bullet at each target");
                theTasks.AddTask("-\"" + controls.keyDatabase.TSRotate.Key.ToString() + "\" will reverse the rotation, but it will also speed up the aimer");
                theTasks.AddTask("Trick Shot will end automatically if you run out of Energy or bullets");
                theTasks.AddTask("");
                theTasks.AddTask("Controls:");
                theTasks.AddTask("- \"Right Click\" with the Revolver will enter or exit Trick Shot mode");
                theTasks.AddTask("- \"Left Click\" will place a target");
                theTasks.AddTask("- Holding \"" + controls.keyDatabase.TSRotate.Key.ToString() + "\" will reverse the rotation");
                // The camera keeps its X and its Y goes to 0, and movementTrack copies it, so the
                // ambushers below are built with the new offset. Johnny is placed at fixed screen
                // pixels (337, 300).
                moveTrack.Track = new Vector2(moveTrack.Track.X, 0);
                movementTrack = moveTrack.Track;
                Johnny.position = new Vector2(337, 300);
                // The first inventory weapon is equipped and refilled to MaxAmmo.
                controls.currentWeapon = controls.Inventory[0];
                controls.currentWeapon.Ammo = controls.currentWeapon.MaxAmmo;
                // Clearing triggered stops this block from running again next frame; the trigger
                // was already removed at the top of the block.
                TrickshotAmbush.triggered = false;
                Triggers.Remove(TrickshotAmbush);
                // The switch to JOTheme is itself queued, so the music changes when the queue
                // reaches it.
                Dialogues.Add(new EventCommands(ref soundManager.JOTheme, ref soundManager));
                Dialogues.Add(new Dialogue(.5, ref Sprites, Color.White));
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, true));
                // Each ambusher is built inside its EnemyCommands with a start tile and a target
                // tile, and kept in CinEnemy1 to CinEnemy3 so the outcome check can read alive.
                Dialogues.Add(new EnemyCommands((Enemies)(CinEnemy1 = new MoreEnemies(13, ref Sprites, 1, Background.GetCoordinate(33, 5), moveTrack.Track, ref Events, ref theEnemies, ref myGameTime)), theEnemies, Background.GetCoordinate(35, 5), moveTrack, ref enemyCount));
                Dialogues.Add(new EnemyCommands((Enemies)(CinEnemy2 = new MoreEnemies(13, ref Sprites, 1, Background.GetCoordinate(42, 6), moveTrack.Track, ref Events, ref theEnemies, ref myGameTime)), theEnemies, Background.GetCoordinate(39, 6), moveTrack, ref enemyCount));
                Dialogues.Add(new EnemyCommands((Enemies)(CinEnemy3 = new SightEnemies(0, ref Sprites, 1, Background.GetCoordinate(41, 4), moveTrack.Track, ref Events, ref Johnny)), theEnemies, Background.GetCoordinate(40, 4), moveTrack, ref enemyCount));
                Dialogues.Add(new Dialogue(3, ref Sprites, false, Color.White));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new Dialogue(Character.Johnny, "Macleane send you boys to apologize?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Whew. This is awkward. I think we're supposed to, well, shoot you.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "That's awful rude. I guess I'll just have to shoot you back.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Shoot back? Johnny, two wrongs don't make a right.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Let's find out for ourselves.", 10, ref Sprites, true));
                Dialogues.Add(new InterfaceCommands(ref Interface));
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues, false));
                Dialogues.Add(new InterfaceCommands(ref Interface, 150, .5, Color.Black));
                Dialogues.Add(new InterfaceCommands(ref Interface, "Trick Shot!", 4));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new InterfaceCommands(ref Interface, controls.keyDatabase.LeftClick, 10, "Shoot at Target", true));
                Dialogues.Add(new Dialogue(Character.Unknown, "Johnny is performing a trick shot and time is stopped. Click to shoot a bullet at the aimer.", 5, ref Sprites, true));
                Dialogues.Add(new InterfaceCommands(ref Interface, controls.keyDatabase.UseKey1, 10, "Rotate Aimer", true));
                Dialogues.Add(new Dialogue(Character.Unknown, "Hold " + controls.keyDatabase.UseKey1.KeyName + " to reverse aimer's rotation. Shoot all enemies to proceed!", 10, ref Sprites, true));
                Dialogues.Add(new InterfaceCommands(ref Interface, 0, 0, Color.Black));
                // Set now so that the outcome check below runs once the queue has drained after
                // this cutscene.
                TrickshotAmbush.alreadyTriggered = true;
                // These three commands on the ambushers come after the tutorial prompts and before
                // the hand-over to the trick-shot screen.
                Dialogues.Add(new EnemyCommands(CinEnemy1, 1, 10000));
                Dialogues.Add(new EnemyCommands(CinEnemy2, 1, 10000));
                Dialogues.Add(new EnemyCommands(CinEnemy3, 1, 10000));
                // Hands control to the Trickshot screen; the unsuperskippable flag goes on this
                // entry because it is the last one added.
                Dialogues.Add(new LevelCommands(ref controls, ref myGameTime, ref Events, Screens.Trickshot));
                Dialogues.DialogueList[Dialogues.DialogueList.Count - 1].unsuperskippable = true;
                Dialogues.Add(new Dialogue(2));
            }
            
            // Ambush outcome, checked once the queue has emptied after the trick shot, unless
            // LevelSelect is 3. Any survivor drops Johnny's HP to 0. Otherwise a third George is
            // spawned at tile (32, 5) and walked to (36, 5) plus 40 pixels, and the music returns
            // to ManMountain with his lines.
            if (TrickshotAmbush.alreadyTriggered && controls.LevelSelect != 3 && !Dialogues.isRunning())
            {
                // Cleared first, so this runs once whichever way the ambush went.
                TrickshotAmbush.alreadyTriggered = false;
                if (CinEnemy1.alive || CinEnemy2.alive || CinEnemy3.alive) Johnny.HP = 0;
                else
                {
                    theEnemies.Add(GeorgePrickleson = new Civilian(Sprites.George, ref Sprites, 10, Background.GetCoordinate(32, 5), movementTrack, ref Events, ref theEnemies));
                    GeorgePrickleson.makeUsable(new List<Dialogue>
                    {
                        new Dialogue(Character.George, "Looks like we might beat the bandits after all. Oh boy!", 10, ref Sprites, true)
                    }, ref Dialogues);
                    // This George is walked to his waypoint by the queue, after his usable
                    // dialogue is set.
                    Dialogues.Add(new EnemyCommands(GeorgePrickleson, new List<Vector2> { new Vector2(Background.GetX(36) + 40, Background.GetY(5)) }, false));
                    Dialogues.Add(new Dialogue(1));
                    Dialogues.Add(new EventCommands(ref soundManager.ManMountain, ref soundManager));
                    Dialogues.Add(new Dialogue(Character.George, "Johnny! You did it! You beat all the bandits!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "That was super amazing! You're a real cowboy hero!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "How'd you shoot so fast? Do it again!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "Hm... Don't think I can.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "It's one of those things where you gotta be in the right mood.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "I know, maybe my papa can teach you to do it!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "Yeah, I don't think that's a good idea.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "Well, I hope you change your mind.", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.George, "He lives right here in the Cactus Flats!", 10, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Johnny, "Can't wait and see. I've got to keep moving.", 10, ref Sprites, true));
                }
            }
            // Miniboss start: the trigger is removed and its flags set so it cannot fire again,
            // the rock door closes, and a wall one pixel wide and 1000 tall at tile (122, 24)
            // blocks the way back.
            if (MinibossTrigger.triggered)
            {
                Triggers.Remove(MinibossTrigger);
                MinibossTrigger.triggered = false;
                MBDoor.Close();
                Objects.Add(new HitObjects(new Vector2(Background.GetX(122), Background.GetY(24)), 1, 1000));
                // Every entry in theEnemies whose isBoss is false is hidden, killed and marked for
                // removal. Duncan has not been brought in yet at this point.
                foreach (Enemies enemy in theEnemies)
                    if (!enemy.isBoss)
                    {
                        enemy.alive = false; enemy.RemoveThis = true; enemy.visible = false;
                    }
                MinibossTrigger.finished = true;
                // Alerting Duncan here turns on the spawn and defeat checks at the bottom of
                // Update.
                Duncan.alerted = true;
                // The camera jumps so that tile (121, 20) is at screen (0, 0).
                moveTrack.Track = new Vector2(-Background.GetX(121), -Background.GetY(20));
                Johnny.StopActions();
                // Johnny is placed so that the middle of his sprite sits at (400, 300); a 64 by 96
                // sprite gives (368, 252).
                Johnny.position = new Vector2((int)(400 - .5 * Johnny.spriteWidth), (int)(300 - .5 * Johnny.spriteHeight));
                // The music changes at once, while everything below is only queued.
                soundManager.setBGMusic(soundManager.JOTheme, gameTime);
                Dialogues.Add(new InterfaceCommands(ref Interface, 255, 0, Color.White));
                Dialogues.Add(new InterfaceCommands(ref Interface, 0, 1, Color.White));
                Dialogues.Add(new InterfaceCommands(ref Interface, (byte)0, 1));
                Dialogues.Add(new InterfaceCommands(ref Interface, 100, 2));
                // Queued scene: Johnny walks into the arena, the camera pans, three enemies walk
                // in from the right and a fourth from the entrance side, the banter plays, then
                // Duncan is walked in.
                Dialogues.Add(new JohnnyCommands(new List<Vector2> { Background.GetCoordinate(126, 23), Background.GetCoordinate(126.5, 23) }, ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new Dialogue(Character.Bandit, "Backed into a corner? This must be gettin' familiar to you.", 10, ref Sprites, true));
                Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(127, 23), 1, 2));
                Enemies ambusher1, ambusher2;
                // ambusher1 and ambusher2 are kept so the last commands of this cutscene can act
                // on them.
                Dialogues.Add(new EnemyCommands((Enemies)(ambusher1 = new MoreEnemies(13, ref Sprites, 3, Background.GetCoordinate(132, 22), movementTrack, ref Events, ref theEnemies, ref myGameTime)), theEnemies, Background.GetCoordinate(128, 22), moveTrack, ref enemyCount));
                Dialogues.Add(new EnemyCommands((Enemies)(ambusher2 = new MoreEnemies(13, ref Sprites, 3, Background.GetCoordinate(132, 23), movementTrack, ref Events, ref theEnemies, ref myGameTime)), theEnemies, Background.GetCoordinate(128, 24), moveTrack, ref enemyCount));
                Dialogues.Add(new EnemyCommands(new MeleeEnemy(6, ref Sprites, 3, Background.GetCoordinate(131, 22.5), movementTrack, ref Events, ref Johnny), theEnemies, Background.GetCoordinate(127.5, 23), moveTrack, ref enemyCount));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(128, 23), 0, 2));
                Dialogues.Add(new Dialogue(3));
                Dialogues.Add(new EnemyCommands(new MoreEnemies(13, ref Sprites, 3, Background.GetCoordinate(122.2, 24), movementTrack, ref Events, ref theEnemies, ref myGameTime), theEnemies, new List<Vector2>
                {
                    Background.GetCoordinate(123, 23),
                    Background.GetCoordinate(124, 23)
                }, false, moveTrack, ref enemyCount));
                Dialogues.Add(new Dialogue(Character.Johnny, "Just my luck.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(125, 23), 1, 2));
                Dialogues.Add(new Dialogue(Character.Bandit, "You're a real piece of work, Outlaw.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Some day you gotta tell me how you survived that explosion.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "I bet that's some story.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Dynamite-proof vest.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Does that really exist?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Our bosses never spring for basic protection. Not if it costs them a nickel, sir.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "It's all about the bottom line to them. What about the people, Outlaw? The people.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Johnny, "Hate to interrupt, but what's that behind you? Is he one of your people?", 10, ref Sprites, true));
                // Duncan is walked to tile (129, 22.5), with theEnemies passed to the command.
                Dialogues.Add(new EnemyCommands(Duncan, theEnemies, Background.GetCoordinate(129, 22.5), moveTrack, ref enemyCount));
                Dialogues.Add(new CameraCommands(moveTrack, Background.GetCoordinate(128, 23), 0, 2));
                Dialogues.Add(new Dialogue(4));
                Dialogues.Add(new Dialogue(Character.Bandit, "I don't have time for your tricks.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Get 'im boys!", 10, ref Sprites, true));
                // The boss track TheDark starts only when the queue reaches this command, after
                // the banter.
                Dialogues.Add(new EventCommands(ref soundManager.TheDark, ref soundManager));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, (byte)255, 1));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1));
                Dialogues.Add(new EnemyCommands(ambusher1, 1, 0)); Dialogues.Add(new EnemyCommands(ambusher2, 1, 0));
                // The boss bar is turned on at once rather than queued, and points at Duncan.
                this.Interface.ShowBossBar = true;
                this.Interface.theBoss = Duncan;
            }
            // Training setup, when the phase reads 1 and nothing is queued: the camera goes to the
            // fixed offset (-4440, -160), Johnny to (337, 300), the instructions are queued ending
            // in an event command on PrickleFistEvent, energy is frozen at full, and thorns wait
            // until two units from now.
            if (PrickleFistEvent.Phase == 1 && !Dialogues.isRunning())
            {
                moveTrack.Track = new Vector2(-4440, -160);
                Johnny.position = new Vector2(337, 300);
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 0, Color.White));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1, Color.White));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "So it is a quick shooting technique you want to master?", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "This is an interesting challenge.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "I suppose in many ways a bullet is like a prickle.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "Until you achieve mastery, it is easier to be quick when the threat is imminent.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "First, I must create that feeling of deep necessity.", 10, ref Sprites, true));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.UseKey1, 10, "Counter Attacks", true));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "In this challenge, you must counter attack all of the incoming prickles!", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "Go!", 10, ref Sprites, true));
                Dialogues.Add(new InterfaceCommands(ref Interface));
                Dialogues.Add(new EventCommands(ref PrickleFistEvent, ref Events));
                // EnergyStop and full energy are set directly, not through the queue.
                Johnny.EnergyStop = true;
                Johnny.Energy = Johnny.EnergyMax;
                PFistTimer = gameTime + 2;
            }

            // Phases 2, 3 and 4 run the counter drills while nothing is queued. Each drill throws
            // thorns from the PPos points at Johnny's center in a fixed order with its own gaps;
            // AttackNum walks the sequence and AttackTimer spaces it. When the gap after the last
            // thorn has also passed, the phase advances, AttackTimer moves two units ahead and a
            // line is queued, which pauses the drills until it is read.
            if (PrickleFistEvent.Phase >= 2 && PrickleFistEvent.Phase <= 4 && !Dialogues.isRunning())
            {
                // Mode 7 is set on every frame a drill is active, even while waiting for
                // PFistTimer.
                controls.SetMode(7, ScreenCode);
                if (gameTime > PFistTimer)
                {
                    //Phase 1
                    if (PrickleFistEvent.Phase == 2)
                    {
                        // Phase 2 drill: thorns from PPos1, PPos2, PPos3 and PPos3, one unit
                        // apart. Starting at time T it throws at T, T+1, T+2 and T+3, and advances
                        // just after T+4.
                        controls.SetMode(7, ScreenCode);
                        if (gameTime > AttackTimer)
                        {
                            if (AttackNum == 0)
                            {
                                AttackNum = 1;
                                // Each thorn starts at its launch point shifted by movementTrack
                                // and is aimed at Johnny.center as read on the frame of the throw.
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos1 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 1;
                            }
                            else if (AttackNum == 1)
                            {
                                AttackNum = 2;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos2 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 1;
                            }
                            else if (AttackNum == 2)
                            {
                                AttackNum = 3;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 1;
                            }
                            else if (AttackNum == 3)
                            {
                                AttackNum = 4;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 1;
                            }
                        }
                        // The end check comes after the throw chain, so on the frame the fourth
                        // thorn is thrown AttackTimer is already one unit ahead and this waits.
                        if (AttackNum == 4 && gameTime > AttackTimer)
                        {
                            AttackNum = 0;
                            AttackTimer = gameTime + 2;
                            // The phase changes on this frame, so the phase-3 block below runs at
                            // once but finds AttackTimer two units away.
                            PrickleFistEvent.AdvancePhase();
                            Johnny.Energy = Johnny.EnergyMax;
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "Maybe there is power in you yet. We will see. Again!", 10, ref Sprites, true));
                        }
                    }
                    //Phase 2
                    if (PrickleFistEvent.Phase == 3)
                    {
                        // Phase 3 drill: the same four points with gaps of 0.5, 1, 0.5 and 1; from
                        // T the thorns come at T, T+0.5, T+1.5 and T+2, and the phase advances
                        // after T+3.
                        controls.SetMode(7, ScreenCode);
                        if (gameTime > AttackTimer)
                        {
                            if (AttackNum == 0)
                            {
                                AttackNum = 1;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos1 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + .5f;
                            }
                            else if (AttackNum == 1)
                            {
                                AttackNum = 2;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos2 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 1;
                            }
                            else if (AttackNum == 2)
                            {
                                AttackNum = 3;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + .5f;
                            }
                            else if (AttackNum == 3)
                            {
                                AttackNum = 4;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 1;
                            }
                        }
                        if (AttackNum == 4 && gameTime > AttackTimer)
                        {
                            AttackNum = 0;
                            AttackTimer = gameTime + 2;
                            PrickleFistEvent.AdvancePhase();
                            Johnny.Energy = Johnny.EnergyMax;
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "A true warrior could do that in his sleep. Again!", 10, ref Sprites, true));
                        }
                    }
                    //Phase 3
                    if (PrickleFistEvent.Phase == 4)
                    {
                        // Phase 4 drill: six thorns from PPos1, PPos2, PPos3, PPos3, PPos2 and
                        // PPos3 with gaps of 0.5, 0.3, 2, 0.3, 2 and 1. From T they come at T,
                        // T+0.5, T+0.8, T+2.8, T+3.1 and T+5.1, and the drill ends after T+6.1.
                        controls.SetMode(7, ScreenCode);
                        if (gameTime > AttackTimer)
                        {
                            if (AttackNum == 0)
                            {
                                AttackNum = 1;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos1 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + .5f;
                            }
                            else if (AttackNum == 1)
                            {
                                AttackNum = 2;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos2 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + .3;
                            }
                            else if (AttackNum == 2)
                            {
                                AttackNum = 3;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 2;
                            }
                            else if (AttackNum == 3)
                            {
                                AttackNum = 4;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + .3;
                            }
                            else if (AttackNum == 4)
                            {
                                AttackNum = 5;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos2 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 2;
                            }
                            else if (AttackNum == 5)
                            {
                                AttackNum = 6;
                                FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                AttackTimer = gameTime + 1;
                            }
                        }
                        // After the sixth thorn, the first inventory weapon is equipped, refilled
                        // and its secondary turned on before the phase advances to 5 and the
                        // trick-shot lesson is queued.
                        if (AttackNum == 6 && gameTime > AttackTimer)
                        {
                            AttackNum = 0;
                            AttackTimer = gameTime + 2;
                            Johnny.Energy = Johnny.EnergyMax;
                            controls.currentWeapon = controls.Inventory[0];
                            controls.currentWeapon.Ammo = controls.currentWeapon.MaxAmmo;
                            controls.Inventory[0].isSecondaryActive = true;
                            PrickleFistEvent.AdvancePhase();
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "Yes! Do you feel the speed coursing through you?", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Hah. I think I do. I think I do, old man.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "Now you are ready to go on the offense.", 10, ref Sprites, true));
                            Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.RightClick, 10, "Enter Trick Shot", true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "You will focus your energy to stop time.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "Remember this technique well.", 10, ref Sprites, true));
                            Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.UseKey1, 10, "Rotate Trick Shot", true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "It will be harder to aim, but perfection demands practice.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "Now, show me. Use Trick Shot to destory these incoming prickles in a single moment!", 10, ref Sprites, true));
                            Dialogues.Add(new InterfaceCommands(ref this.Interface));
                        }
                    }
                }
            }
            // Phase 5: the trainer's lines switch to the post-training set, rebuilt every frame;
            // unless LevelSelect is 3, the trick-shot test then runs in mode 8.
            if (PrickleFistEvent.Phase == 5 && !Dialogues.isRunning())
            {
                PapaPricklefist.makeUsable(new List<Dialogue>
                {
                    new Dialogue(Character.Johnny, "Offering any more training? I figure I could use a refresher.", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "Perhaps when you are ready to walk the path of the Prickle Fist.", 10, ref Sprites, true),
                    new Dialogue(Character.Gunsmith, "For now, you must walk your own path. And keep an eye on George.", 10, ref Sprites, true)
                }, ref Dialogues);
                if (controls.LevelSelect != 3)
                {
                    controls.SetMode(8, ScreenCode);
                    // Three steps: wait two units; throw all three thorns on one frame and wait
                    // four; then advance to phase 6 and queue the mastery choice. The final step
                    // does not check whether the thorns were destroyed; a hit is caught by the
                    // failure check below, which sets AttackNum back to 0 so the volley repeats.
                    if (gameTime > AttackTimer)
                    {
                        if (AttackNum == 0)
                        {
                            AttackNum = 1;
                            AttackTimer = gameTime + 2;
                        }
                        else if (AttackNum == 1)
                        {
                            AttackNum = 2;
                            AttackTimer = gameTime + 4;
                            FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos1 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                            FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos2 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                            FiredBullets.Add(new Tomahawk(1, Sprites.Thorn, PPos3 + movementTrack, Johnny.center, false, false, 1, movementTrack, gameTime, ref FiredBullets));
                        }
                        else if (AttackNum == 2)
                        {
                            AttackNum = 0;
                            AttackTimer = gameTime + 2;
                            Johnny.Energy = Johnny.EnergyMax;
                            PrickleFistEvent.AdvancePhase();
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "A truly impressive display.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Guess we can end the lessons early.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Happy, "Take it easy out there, sensei.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "I have one last lesson to teach.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "I see things. I see you have potential. The potential to do great deeds.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Johnny, "Yeah, I mostly just shoot things.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "Nothing is so simple. We all walk a path, Johnny.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "I will help you on your path, whatever it may be.", 10, ref Sprites, true));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "What is in your future, Johnny? What path it is you follow?", 10, ref Sprites, true));
                            // By their text, the three reply lists answer Power, Gold and the
                            // Prickle Fist choice, and give PrickleShot, PrickleBlock and
                            // PrickleKick. All three Items are constructed right here, so the
                            // three fields stop being null together, and the unlock check has to
                            // look at each mastery's Locked flag.
                            Dialogues.Add(new DialogueBranch(0, new List<string> { "What do you seek?", "Power.", "Gold.", "I will walk the path of the Prickle Fist." }, new List<List<Dialogue>>
                            {
                                new List<Dialogue>
                                {
                                    new Dialogue(Character.Gunsmith, "Vengeance is a powerful force. Justice tempered with cruelty.", 10, ref Sprites, true),
                                    new Dialogue(Character.Gunsmith, "Walk this path with caution. Power never lightens our burdens.", 10, ref Sprites, true),
                                    new HitObjectCommands(theMasteryO = new Item(ref Johnny.Masteries.PrickleShot, ref Dialogues, ref Interface, ref Sprites, Background.GetCoordinate(61, 6), ref Johnny, ref myGameTime, ref Events, movementTrack), ref Objects)
                                },
                                new List<Dialogue>
                                {
                                    new Dialogue(Character.Gunsmith, "Gold. The one true master of this world. Be careful, Outlaw.", 10, ref Sprites, true),
                                    new Dialogue(Character.Gunsmith, "Remember, all of the gold in the world couldn't save Tombstone Jack from the hangman's noose.", 10, ref Sprites, true),
                                    new HitObjectCommands(theMasteryD = new Item(ref Johnny.Masteries.PrickleBlock, ref Dialogues, ref Interface, ref Sprites, Background.GetCoordinate(61, 6), ref Johnny, ref myGameTime, ref Events, movementTrack), ref Objects)
                                },
                                new List<Dialogue>
                                {
                                    new Dialogue(Character.Gunsmith, "Many have tried. Many have failed.", 10, ref Sprites, true),
                                    new Dialogue(Character.Gunsmith, "Only the worthy can walk this path. All others will perish.", 10, ref Sprites, true),
                                    new Dialogue(Character.Gunsmith, "Your true test is just beginning.", 10, ref Sprites, true),
                                    new HitObjectCommands(theMasteryU = new Item(ref Johnny.Masteries.PrickleKick, ref Dialogues, ref Interface, ref Sprites, Background.GetCoordinate(61, 6), ref Johnny, ref myGameTime, ref Events, movementTrack), ref Objects)
                                }
                            }, ref Sprites, ref Dialogues, ref Events));
                            Dialogues.Add(new Dialogue(Character.Gunsmith, "Take this and the mastery is yours.", 10, ref Sprites, true));
                        }
                    }
                }
            }
            // && binds tighter than ||, so this reads "any of the three items exists and its
            // mastery is unlocked", and then also requires PrickleFinish not yet set. It fires
            // once: the hint George is removed (List.Remove just returns false if he was never
            // created), the phase advances, the arrow appears and the blossom tree gets a task
            // command.
            if ((theMasteryD != null && !theMasteryD.TheMastery.Locked || theMasteryO != null && !theMasteryO.TheMastery.Locked || theMasteryU != null && !theMasteryU.TheMastery.Locked) && !PrickleFinish.triggered)
            {
                theEnemies.Remove(GeorgePrickleson3);
                PrickleFinish.triggered = true;
                PrickleFistEvent.AdvancePhase();
                Objects.Add(MasteryArrow);
                PrickleBlossom.makeUsable(new List<Dialogue>{
                    new TaskCommands(theTasks, ref Johnny)
                    }, ref Dialogues);
                Dialogues.Add(new Dialogue(Character.Gunsmith, "Now that you have learned the mastery, you must equip it.", 10, ref Sprites, true));
                Dialogues.Add(new Dialogue(Character.Gunsmith, "Step up to a Prickle Blossom Tree, and you will be able to make use of this talent.", 10, ref Sprites, true));
            }

            // Training failure: any HP drop since the previous frame during phases 2 to 6, with
            // nothing queued, restarts the current drill from its first step two units later and
            // refills energy and the ammo of Johnny's weapon. The phase itself does not go back.
            if (Johnny.HP < JohnnyHp && PrickleFistEvent.Phase > 1 && PrickleFistEvent.Phase < 7 && !Dialogues.isRunning())
            {
                AttackNum = 0;
                AttackTimer = 0;
                // Events.Wrong is raised here and not cleared anywhere in this class.
                Events.Wrong = true;
                Dialogues.Add(new Dialogue(Character.Johnny, "Yeowch. That's my mistake. Let's reset that one.", 10, ref Sprites, true));
                Johnny.Energy = Johnny.EnergyMax;
                Johnny.currentWeapon.Ammo = Johnny.currentWeapon.MaxAmmo;
                PFistTimer = gameTime + 2;
            }
            // Stored every frame, including while dialogue runs, so a hit taken during a cutscene
            // is not counted later.
            JohnnyHp = Johnny.HP;
            // While Duncan is alerted and alive, BabySpawns follows his HP parity: an odd HP arms
            // it, and the next even HP spawns one melee enemy and disarms it. HP 39 then 38 spawns
            // one; a hit from 39 straight to 37 spawns nothing until an even value comes.
            if (Duncan.alerted && Duncan.HP > 0)
            {
                if (Duncan.HP % 2 == 0 && BabySpawns.triggered)
                {
                    BabySpawns.triggered = false;
                    // movementTrack is subtracted from Duncan's center before the -20, -40 offset,
                    // the reverse of the shift applied to the thorn launch points.
                    theEnemies.Add(new MeleeEnemy(8, ref Sprites, 2, new Vector2(Duncan.center.X - movementTrack.X - 20, Duncan.center.Y - movementTrack.Y - 40), movementTrack, ref Events, ref Johnny));
                    // The entry just added is the spawned enemy, which is alerted at once.
                    theEnemies[theEnemies.Count - 1].alerted = true;
                }
                else if (Duncan.HP % 2 != 0 && !BabySpawns.triggered)
                {
                    BabySpawns.triggered = true;
                }
            }
            else if (Duncan.HP <= 0 && !completed)
            {
                Duncan.MoveStop = true;
                completed = true;
                endTimer = gameTime + 5;
                foreach (Enemies e in theEnemies)
                    e.HP = 0;
            }
            // From endTimer on, Complete is called on each Update while completed stays true.
            if (completed)
            {
                if (endTimer <= gameTime)
                    Complete(ref controls, ref Events);
            }
        }
    }
}
