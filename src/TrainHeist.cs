/*
 * Builds and runs the train-robbery level. Initialize loads the tile maps, enemies and objects
 * from the "TrainHeist" data, places the train's props, triggers, doors, civilians and helpers by
 * hand, and queues the opening cutscene into the shared dialogue queue. Update polls trigger
 * flags, the checkpoint, the two bridges, notoriety and the boss's health each frame, and answers
 * each one by queuing prompts or cutscene steps on Dialogues. The ending is a chain of flags on
 * cineBool1 and cineBool2, where each stage waits for an EventCommands queued by the stage before
 * it. Complete is called once completed is set and the queue has stopped running. LoadCP strips
 * the early tutorials and the opening scene when resuming from this level's checkpoint, and Draw
 * adds train steam once the boss fight has begun.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Level subclass whose bullet, object and enemy lists are the very List instances the caller
    /// passed in, not copies, so everything added, removed or cleared here changes the caller's
    /// lists.
    /// </summary>
    class TrainHeist : Level
    {
        //===================================
        //========== Level Declarations

        Civilian Helper1;
        /// <summary>
        /// The two bandit companions; the ending cutscene assigns brand-new Civilian instances to
        /// both fields, so references taken earlier no longer match them afterwards.
        /// </summary>
        Civilian Helper2;
        /// <summary>
        /// Global events passed to each helper's DialogueBranch; the first conversation list of
        /// each branch ends with an EventCommands that fires the matching event.
        /// </summary>
        GlobalEvent Helper1Event;
        GlobalEvent Helper2Event;

        //Navigation Tutorial
        Trigger UseTutorial;
        /// <summary>
        /// Each of these is placed in Initialize as a 240 by 40 rectangle in column 4, except
        /// BadgeTutorial, which is never added to Triggers and is used only as a one-time flag that
        /// Update and LoadCP set directly.
        /// </summary>
        Trigger JumpTutorial;
        Trigger ShootTutorial;
        Trigger BadgeTutorial;
        Trigger CrouchTutorial;
        Trigger CounterTutorial;
        Trigger SaveTutorial;

        //Story Triggers
        Trigger BossTrigger;
        /// <summary>
        /// BossTrigger starts the boss fight, and its finished flag also turns on the steam effect
        /// in Draw; CivTrigger starts the robbery tutorial.
        /// </summary>
        Trigger CivTrigger;

        //Enemies
        Civilian theEnemy;
        /// <summary>
        /// theEnemy is a scratch reference reused while each civilian is configured; theOtherEnemy
        /// is pointed at Helper1 and is handed to the intro's BulletCommands and numeric
        /// EnemyCommands entries.
        /// </summary>
        Enemies theOtherEnemy;

        //Doors
        Door IntroDoor;
        Door PassengerDoor;
        Door BossDoor;

        //Explosive Boxes
        BurnBox Box1;
        BurnBox Box2;
        BurnBox Box3;

        //Special Enemies
        Sassoon SassoonBoss;

        //CheckPoint
        CheckPoint CP1;

        //Macleane
        Civilian Macleane;

        //Chest
        LockedChest MapChest;

        //Latches
        DoorTarget Latch1;
        /// <summary>
        /// After Initialize these hold the second bridge's latches; the first pair can only be
        /// reached through the target list given to ShootBridge1.
        /// </summary>
        DoorTarget Latch2;

        //Bridges
        Door ShootBridge1;
        Door ShootBridge2;
        /// <summary>
        /// Latch so the first bridge's tile change and reload prompt happen only once; Initialize
        /// resets it to false.
        /// </summary>
        bool bridge1;

        //Cinematics
        Trigger cineBool1;
        /// <summary>
        /// Stage flags for the ending cutscene; only their triggered, alreadyTriggered and finished
        /// fields are used, and neither one is ever added to Triggers.
        /// </summary>
        Trigger cineBool2;
        ExplodingObject Barrel1;
        /// <summary>
        /// Steam emitter built in Initialize but drawn only after BossTrigger.finished has been
        /// set.
        /// </summary>
        TrainSteamMaker TrainSteam;

        //===================================
        //========== Methods

        public TrainHeist(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            // Stores the caller's shared lists and managers; the list fields refer to the same
            // objects the game passed in.
            FiredBullets = bullets;
            Objects = objectlist;
            theEnemies = enemylist;
            Johnny = thePlayer;
            // The movement track is given the player and the interface's viewport rectangle by
            // ref; Initialize later sets its Track to scroll the view to the start of the map.
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            // Identifies this level; LoadCP compares it with the save's CheckPointedLevel to
            // decide whether the checkpoint belongs here.
            ScreenCode = 23;
            completed = false;
        }

        /// <summary>
        /// Rebuilds the whole level each time it is called, so every placement below is repeated
        /// from scratch on a restart.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            // Per-run state is reset before base.Initialize, so a replay starts with the bridge
            // latch clear, the level not completed and no boss.
            bridge1 = false;
            completed = false;
            SassoonBoss = null;
            base.Initialize(graphics, ref gameTime);

            // The main tile map comes first, because every position below is measured from its
            // height, width and grid.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("TrainHeist"), ref Objects, graphics, Events);
            // Dimensions are cached because the later placement measures from them;
            // Background.GetHeight() - Background.GetY(7), for example, places an object seven
            // grid rows up from the bottom edge.
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            
            // The foreground reads the same map name with the second flag set; it and the
            // fore-foreground both receive Triggers by ref, in addition to the triggers placed by
            // hand below.
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("TrainHeist", true), graphics, ref Triggers, ref Background, Events);
            // The fore-foreground is sized with BackgroundWidth/80 and BackgroundHeight/80;
            // integer division truncates, so a width of 1000 gives 12.
            ForeForeground = new ForerGroundReader().ReadIn("TrainHeist", Sprites.TileLoader, BackgroundWidth/80, BackgroundHeight/80, graphics, ref Triggers, Events);
            
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            Johnny.Reset();

            // The track ends at (0, -height + 610); with a map 2000 high it becomes (0, -1390),
            // which puts the view at the bottom of the map where the level starts.
            moveTrack.Track = Vector2.Zero;
            moveTrack.Track = new Vector2(0, -Background.GetHeight() + 610);

            // Enemies and generic objects from the data files are loaded before anything is placed
            // by hand.
            new EnemyReader().ReadIn("TrainHeist", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("TrainHeist", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // DepthSorter sorts only what is in Objects at this point; everything added afterwards
            // is appended after the sorted part.
            new DepthSorter().Sort(ref Objects);

            // Four boxes, each 1 unit wide or tall, along the left, top, right and bottom edges of
            // the map, built from the cached dimensions.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // The dialogue queue has to exist before the civilians below, because each makeUsable
            // call receives Dialogues by ref.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

                // Train Rails
                Objects.Add(new TrainObject(Sprites.Palecactus, new Vector2(Background.GetX(2)+30, Background.GetHeight() - Background.GetY(7)), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites));
                // Train rail objects placed by column, plus a small offset, and by row counted up
                // from the bottom; all six use the Palecactus sprite.
                Objects.Add(new TrainObject(Sprites.Palecactus, new Vector2(Background.GetX(1)+30, Background.GetHeight() - Background.GetY(40)), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites));
                Objects.Add(new TrainObject(Sprites.Palecactus, new Vector2(Background.GetX(3), Background.GetHeight() - Background.GetY(60)), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites));
                Objects.Add(new TrainObject(Sprites.Palecactus, new Vector2(Background.GetX(8)+20, Background.GetHeight() - Background.GetY(19)), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites));
                Objects.Add(new TrainObject(Sprites.Palecactus, new Vector2(Background.GetX(7)+30, Background.GetHeight() - Background.GetY(37)), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites));
                Objects.Add(new TrainObject(Sprites.Palecactus, new Vector2(Background.GetX(8), Background.GetHeight() - Background.GetY(69)), ref Events, ref myGameTime, ref Johnny, ref theEnemies, ref Objects, ref Background, movementTrack, ref Sprites));

                // Jump Block Tutorial Sling Shot
                Objects.Add(new JumpObject(new Vector2(Background.GetX(4), Background.GetHeight() - Background.GetY(15)), 240, 80, ref Sprites, ref Events, ref Johnny, ref myGameTime, false));
                // Four 240 by 80 jump blocks in column 4, at rows 15, 41, 44 and 66 from the
                // bottom.
                Objects.Add(new JumpObject(new Vector2(Background.GetX(4), Background.GetHeight() - Background.GetY(41)), 240, 80, ref Sprites, ref Events, ref Johnny, ref myGameTime, false));
                Objects.Add(new JumpObject(new Vector2(Background.GetX(4), Background.GetHeight() - Background.GetY(44)), 240, 80, ref Sprites, ref Events, ref Johnny, ref myGameTime, false));
                Objects.Add(new JumpObject(new Vector2(Background.GetX(4), Background.GetHeight() - Background.GetY(66)), 240, 80, ref Sprites, ref Events, ref Johnny, ref myGameTime, false));

                // Latch Bridge
                Objects.Add(Latch1 = new DoorTarget(Sprites.TrainLatch, 0, new Vector2(Background.GetX(4) + 50, Background.GetHeight() - Background.GetY(21) + 25), ref Events, ref myGameTime));
                // The right-hand latch is flipped permanently so that it mirrors the left one.
                Objects.Add(Latch2 = new DoorTarget(Sprites.TrainLatch, 0, new Vector2(Background.GetX(6) - 10, Background.GetHeight() - Background.GetY(21) + 25), ref Events, ref myGameTime));
                Latch2.SpriteSheet.PermanentlyFlip = true;
                // The first bridge is a Door opened by its two latches; Update watches its alive
                // flag to swap the bridge tile and show the reload prompt.
                Objects.Add(ShootBridge1 = new Door(Sprites.TrainBridge, new Vector2(Background.GetX(5), Background.GetHeight() - Background.GetY(21)), new List<DoorTarget> { Latch1, Latch2 }, ref Events, ref myGameTime, true, ref Johnny, true));

                // The second bridge reuses Latch1 and Latch2 at row 49, which overwrites the
                // fields set for the first bridge.
                Objects.Add(Latch1 = new DoorTarget(Sprites.TrainLatch, 0, new Vector2(Background.GetX(4) + 50, Background.GetHeight() - Background.GetY(49) + 25), ref Events, ref myGameTime));
                Objects.Add(Latch2 = new DoorTarget(Sprites.TrainLatch, 0, new Vector2(Background.GetX(6) - 10, Background.GetHeight() - Background.GetY(49) + 25), ref Events, ref myGameTime));
                Latch2.SpriteSheet.PermanentlyFlip = true;
                Objects.Add(ShootBridge2 = new Door(Sprites.TrainBridge, new Vector2(Background.GetX(5), Background.GetHeight() - Background.GetY(49)), new List<DoorTarget> { Latch1, Latch2 }, ref Events, ref myGameTime, true, ref Johnny, true));

                // Tutorial Triggers
                Triggers.Add(UseTutorial = new Trigger(new Rectangle(Background.GetX(4), (int)Background.GetHeight() - Background.GetY(6), 240, 40), false));
                // All tutorial rectangles share column 4 and a 240 by 40 size and differ only in
                // the row measured up from the map bottom.
                Triggers.Add(JumpTutorial = new Trigger(new Rectangle(Background.GetX(4), (int)Background.GetHeight() - Background.GetY(14), 240, 40), false));
                Triggers.Add(ShootTutorial = new Trigger(new Rectangle(Background.GetX(4), (int)Background.GetHeight() - Background.GetY(16), 240, 40), false));
                // Created with the parameterless constructor and left out of Triggers; Update sets
                // its triggered flag itself once a badge is held.
                BadgeTutorial = new Trigger();
                Triggers.Add(CrouchTutorial = new Trigger(new Rectangle(Background.GetX(4), (int)Background.GetHeight() - Background.GetY(49), 240, 40), false));
                Triggers.Add(SaveTutorial = new Trigger(new Rectangle(Background.GetX(4), (int)Background.GetHeight() - Background.GetY(70), 240, 40), false));
                Triggers.Add(CounterTutorial = new Trigger(new Rectangle(Background.GetX(4), (int)Background.GetHeight() - Background.GetY(73), 240, 40), false));
                Triggers.Add(CivTrigger = new Trigger(new Rectangle(Background.GetX(4), (int)Background.GetHeight() - Background.GetY(98), 240, 40), false));
                // Unlike the other triggers, this row is passed straight to GetY rather than
                // subtracted from the map height, so it is counted from the top edge.
                Triggers.Add(BossTrigger = new Trigger(new Rectangle(Background.GetX(4), Background.GetY(7), 240, 40), false));

                // CheckPoint
                Objects.Add(CP1 = new CheckPoint(1, Sprites.Spittoon, true, new Vector2(Background.GetX(6) + 20, (int)Background.GetHeight() - Background.GetY(72)), ref Events, ref myGameTime, Johnny.CurrentDifficulty, ref Johnny));

                // Doors
                Objects.Add(IntroDoor = new Door(Sprites.RedTrainDoor, 0, new Vector2(Background.GetX(5) - 1, (int)Background.GetHeight() - Background.GetY(5) -82 + Sprites.WoodGate.FootBox(Vector2.Zero).Height), ref Events, ref gameTime, false, ref controls, ref Sprites, ref Johnny));
                // PassengerDoor uses a different Door constructor from the other two and gets no
                // controls; only the Macleane scene's DoorCommands or LoadCP open it.
                Objects.Add(PassengerDoor = new Door(Sprites.RedTrainDoor, ref Johnny, new Vector2(Background.GetX(5) - 1, (int)Background.GetHeight() - Background.GetY(73) - 81 + Sprites.WoodGate.FootBox(Vector2.Zero).Height), ref Events, ref gameTime, false, ref Sprites));
                // BossDoor is closed and made permanently unusable when the boss fight begins.
                Objects.Add(BossDoor = new Door(Sprites.RedTrainDoor, 0, new Vector2(Background.GetX(5) - 1, (int)Background.GetHeight() - Background.GetY(131) - 82 + Sprites.WoodGate.FootBox(Vector2.Zero).Height), ref Events, ref gameTime, false, ref controls, ref Sprites, ref Johnny));

                // Train Steam
                TrainSteam = new TrainSteamMaker(new Rectangle(320, 0, 480, 10), .5, 1.5, ref Sprites, gameTime.totalSeconds, movementTrack, ref Events);
                
                // Civillians
                theEnemies.Add(theEnemy = new Civilian(Sprites.RegMan, ref Sprites, 4, new Vector2(Background.GetX(4.1), Background.GetHeight() - Background.GetY(100)), movementTrack, ref Events, ref theEnemies));
                // Each civilian's ID is set to its index in theEnemies right after the Add, which
                // holds only because nothing else is added to the list between the two lines.
                theEnemies[theEnemies.Count - 1].ID = theEnemies.Count - 1;
                theEnemy.makeUsable(new List<Dialogue> { new Dialogue(Character.Unknown, "I don't want any trouble. I'm just trying to ride a train.", 8, ref Sprites) }, ref Dialogues);
                theEnemy.SetMoney(1, 1, 5);
                theEnemies.Add(theEnemy = new Civilian(Sprites.RegMan, ref Sprites, 4, new Vector2(Background.GetX(6.2), Background.GetHeight() - Background.GetY(106)), movementTrack, ref Events, ref theEnemies));
                theEnemies[theEnemies.Count - 1].ID = theEnemies.Count - 1;
                // Each civilian gets one line of dialogue through makeUsable, along with its own
                // SetMoney arguments.
                theEnemy.makeUsable(new List<Dialogue> { new Dialogue(Character.Unknown, "I've got a family. Take it easy.", 8, ref Sprites) }, ref Dialogues);
                theEnemy.SetMoney(1, 1, 5);
                
                theEnemies.Add(theEnemy = new Civilian(Sprites.RegGirl, ref Sprites, 4, new Vector2(Background.GetX(4.2), Background.GetHeight() - Background.GetY(106)), movementTrack, ref Events, ref theEnemies));
                theEnemies[theEnemies.Count - 1].ID = theEnemies.Count - 1;
                theEnemy.makeUsable(new List<Dialogue> { new Dialogue(Character.Unknown, "You can't rob us, that's against the law!", 8, ref Sprites) }, ref Dialogues);
                theEnemy.SetMoney(1, 2, 10);

                // Lucy's makeUsable list is a five-line exchange with Johnny instead of a single
                // line.
                theEnemies.Add(theEnemy = new Civilian(Sprites.Lucy, ref Sprites, 4, new Vector2(Background.GetX(6.2), Background.GetHeight() - Background.GetY(107) - 40), movementTrack, ref Events, ref theEnemies));
                theEnemies[theEnemies.Count - 1].ID = theEnemies.Count - 1;
                theEnemy.makeUsable(new List<Dialogue> {    new Dialogue(Character.Johnny, Emotion.Happy, "Well, well, ain't you just a tall glass of water.", 8, ref Sprites), 
                                                            new Dialogue(Character.Lucy, Emotion.Angry, "If you're going to take my money, then take it.", 8, ref Sprites),
                                                            new Dialogue(Character.Lucy, Emotion.Angry, "You bandits are all the same and you'll all get what's coming to you in the end.", 8, ref Sprites),
                                                            new Dialogue(Character.Johnny, Emotion.Happy, "That's a lot of hostility towards a man you just met.", 8, ref Sprites),
                                                            new Dialogue(Character.Johnny, "This is why there's so much burnout in the bandit industry.", 8, ref Sprites)}, ref Dialogues);
                

                // Here the ID is assigned after makeUsable; the index is still correct because no
                // Add happens in between.
                theEnemies.Add(theEnemy = new Civilian(Sprites.BaldMan, ref Sprites, 4, new Vector2(Background.GetX(6), Background.GetHeight() - Background.GetY(110)), movementTrack, ref Events, ref theEnemies));
                theEnemy.makeUsable(new List<Dialogue> { new Dialogue(Character.Unknown, "Please! Please don't rob me! I'm poor, I swear. And people love me!", 8, ref Sprites) }, ref Dialogues);
                theEnemies[theEnemies.Count - 1].ID = theEnemies.Count - 1;
                theEnemy.SetMoney(2, 0, 1);
                
                theEnemies.Add(theEnemy = new Civilian(Sprites.Chef, ref Sprites, 3, new Vector2(Background.GetX(4.3), Background.GetHeight() - Background.GetY(110) - 30), movementTrack, ref Events, ref theEnemies));
                theEnemies[theEnemies.Count - 1].ID = theEnemies.Count - 1;
                theEnemy.makeUsable(new List<Dialogue> { new Dialogue(Character.Unknown, "Oh hey Johnny. Another train robbery, eh? Go get 'em, kid.", 8, ref Sprites) }, ref Dialogues);
                // The last of the hand-placed civilians; the chest and burn boxes follow.
                theEnemy.SetMoney(0, 1, 5);
                // Locked Chest
                Objects.Add(MapChest = new LockedChest(Sprites.WoodChest, Item.ItemType.MapPiece, 1, Background.GetCoordinate(4.2, 1.7), ref Johnny, ref Sprites, ref Objects, ref Events, ref myGameTime, false, ref Background, ref theEnemies));
                // The map chest is opened later by the ending cutscene through HitObjectCommands,
                // and its item is then hidden by setting theItem.Exists to false.
                MapChest.reflective = false;

                // Burn Boxes
                Objects.Add(Box1 = new BurnBox(Sprites.BurnBox, new Vector2(Background.GetX(4) - 3, Background.GetHeight() - Background.GetY(117)), ref Sprites, ref Events, ref theEnemies, ref Johnny, ref myGameTime, 0, .5, 1, 1.5));
                // The second box uses the flipped sprite and is shifted 28 to the right of the
                // first; all three boxes get the same four numeric arguments.
                Objects.Add(Box2 = new BurnBox(Sprites.BurnBoxFlip, new Vector2(Background.GetX(4) + 28, Background.GetHeight() - Background.GetY(118)), ref Sprites, ref Events, ref theEnemies, ref Johnny, ref myGameTime, 0, .5, 1, 1.5));
                Objects.Add(Box3 = new BurnBox(Sprites.BurnBox, new Vector2(Background.GetX(4) - 3, Background.GetHeight() - Background.GetY(126)), ref Sprites, ref Events, ref theEnemies, ref Johnny, ref myGameTime, 0, .5, 1, 1.5));

                // One local variable is reused for three switches, so each switch must go to its
                // box through AddSwitch before the variable is reassigned to the next one.
                SpikeSwitch iSwitch;
                Objects.Add(iSwitch = new SpikeSwitch(Sprites.TrainSwitch2, new Vector2(Background.GetX(4), Background.GetHeight() - Background.GetY(114)), ref Events, false, ref myGameTime, true));
                // Box1 is linked to the switch at column 4, row 114.
                Box1.AddSwitch(ref iSwitch);

                Objects.Add(iSwitch = new SpikeSwitch(Sprites.TrainSwitch2, new Vector2(Background.GetX(6) - 10, Background.GetHeight() - Background.GetY(114)), ref Events, false, ref myGameTime, true));
                // Box2 is linked to the switch at the right side of the same row.
                Box2.AddSwitch(ref iSwitch);

                Objects.Add(iSwitch = new SpikeSwitch(Sprites.TrainSwitch2, new Vector2(Background.GetX(6) - 10, Background.GetHeight() - Background.GetY(127)), ref Events, true, ref myGameTime, true));
                // Box3 is linked to the switch at row 127, the only one created with true as its
                // fourth argument.
                Box3.AddSwitch(ref iSwitch);
                
                // Intro Helpers
                Helper1 = new Civilian(Sprites.Longrange, ref Sprites, 10, new Vector2(Background.GetX(5), (int)Background.GetHeight()-Background.GetY(4) - 50), movementTrack, ref Events, ref theEnemies);
                // The helpers are added to theEnemies without the ID assignment the civilians
                // receive.
                theEnemies.Add(Helper1);
                Helper2 = new Civilian(Sprites.Gunslinger, ref Sprites, 10, new Vector2(Background.GetX(6), (int)Background.GetHeight() - Background.GetY(4)), movementTrack, ref Events, ref theEnemies);
                theEnemies.Add(Helper2);
                Helper2.direction = 2;

                // Helper1 becomes the enemy reference used by the intro's bullet and numeric
                // commands.
                theOtherEnemy = Helper1;
                // Scripted intro bullets start and end at y = 385 - Track.Y, using the track set
                // above; with Track (0, -1390) that gives y = 1775.
                Bullet theBullet = new Bullet(Sprites.enemyBullet, new Vector2(200, 385-moveTrack.Track.Y), new Vector2(301, 385-moveTrack.Track.Y), false, 1, Vector2.Zero, gameTime.totalSeconds);
                Bullet theBullet2 = new Bullet(Sprites.enemyBullet, new Vector2(150, 385-moveTrack.Track.Y), new Vector2(301, 385-moveTrack.Track.Y), false, 1, Vector2.Zero, gameTime.totalSeconds);
                // Both scripted bullets are told not to hit enemies.
                theBullet.hitsEnemies = false;
                theBullet2.hitsEnemies = false;

                // Johnny is moved from his reset position, and his foot box is rebuilt from the
                // new position; otherwise collision would still use the old spot.
                Johnny.position.X -= 120;
                Johnny.position.Y += 80;
                Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
                // From here to the movement prompt, the steps of the opening scene are queued in
                // script order.
                Dialogues.Add(new JohnnyCommands(false, false, true, false, ref Johnny));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 0));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 100, 0));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 0, Color.White));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 3, Color.White));
                Dialogues.Add(new Dialogue(3));
                // Each helper's lines are bracketed by an EnemyCommands that turns its talk icon
                // on and another that turns it off.
                Dialogues.Add(new EnemyCommands(ref Helper1, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.RedBandit, "Looks like we're on schedule.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.RedBandit, "We really might pull it off. Hah. Imagine that.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.RedBandit, "A good ol' fashioned train robbery.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.RedBandit, "Wish my parents could see me now. Like to think they'd be proud.", 8, ref Sprites));
                // A numeric EnemyCommands on Helper1, placed between his lines.
                Dialogues.Add(new EnemyCommands(theOtherEnemy, 3));
                Dialogues.Add(new Dialogue(Character.RedBandit, "This train is just crawling with agents. I think they'll want a fight.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Helper1, IconType.TalkIcon, false));
                
                // Helper2's first line is bracketed by its own talk-icon pair.
                Dialogues.Add(new EnemyCommands(ref Helper2, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "I don't even know where to start. What's your plan, Outlaw?", 8, ref Sprites));
                
                // Hands control back briefly through JohnnyCommands with different flags than the
                // first one.
                Dialogues.Add(new JohnnyCommands(false, false, false, true, ref Johnny));
                
                Dialogues.Add(new EnemyCommands(theOtherEnemy, 2));
                Dialogues.Add(new EnemyCommands(ref Helper2, IconType.TalkIcon, false));

                // Johnny's own talk icon is bracketed the same way through JohnnyCommands.
                Dialogues.Add(new JohnnyCommands(IconType.TalkIcon, true, ref Johnny));
                Dialogues.Add(new Dialogue(Character.Johnny, "Haven't thought of one.", 8, ref Sprites));
                Dialogues.Add(new JohnnyCommands(IconType.TalkIcon , false, ref Johnny));

                Dialogues.Add(new EnemyCommands(theOtherEnemy, 3));
                Dialogues.Add(new EnemyCommands(ref Helper2, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Well, we aren't gonna slip by unnoticed.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Bandit, "Guards at every car, everything locked up.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Bandit, "We really gonna go guns blazing against these odds? What do we do?", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Helper2, IconType.TalkIcon, false));
                Dialogues.Add(new EnemyCommands(theOtherEnemy, 2));

                // Johnny's answer, with no talk-icon bracket around it.
                Dialogues.Add(new Dialogue(Character.Johnny, "Well pal, the situation's grim. High turnover in the bandit business as of late.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "You're gonna have to shoot. And when you do, make sure you shoot first.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Time's up. Let's go.", 8, ref Sprites));

                Dialogues.Add(new EnemyCommands(ref Helper1, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.RedBandit, "Alright... Shoot first. Shoot first. I got this.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Helper1, IconType.TalkIcon, false));

                Dialogues.Add(new EnemyCommands(ref Helper2, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Bandit, "Mr.Outlaw, it's an honor to commit theft under your command.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Helper2, IconType.TalkIcon, false));

                // Helper1's charge line, preceded by another numeric EnemyCommands.
                Dialogues.Add(new EnemyCommands(ref Helper1, IconType.TalkIcon, true));
                Dialogues.Add(new EnemyCommands(theOtherEnemy, 1));
                Dialogues.Add(new Dialogue(Character.RedBandit, "Here we go! Yeehaw! Bang, bang! Stick 'em up!", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Helper1, IconType.TalkIcon, false));
                // The intro door is opened before Helper1 walks a three-point path into the car.
                Dialogues.Add(new DoorCommands(IntroDoor, true));
                Dialogues.Add(new EnemyCommands(Helper1, new List<Vector2>{ new Vector2(Background.GetX(5) + 40, Background.GetHeight() - Background.GetY(7)),
                                                                                     new Vector2(Background.GetX(4)+20, Background.GetHeight()-Background.GetY(7)),
                                                                                     new Vector2(Background.GetX(4)+50, Background.GetHeight() - Background.GetY(7))}, false));
                Dialogues.Add(new Dialogue(1));
                // Fires the first scripted bullet with a (0, -150) offset, followed by an
                // EventCommands on Events.EnemyShoots.
                Dialogues.Add(new BulletCommands(theBullet, ref FiredBullets, ref theOtherEnemy, new Vector2(0, -150), ref moveTrack));
                Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
                Dialogues.Add(new Dialogue(.6));
                // Helper2 then walks a four-point path, and the second bullet is fired with a
                // (400, 0) offset.
                Dialogues.Add(new EnemyCommands(Helper2, new List<Vector2>{ new Vector2(Background.GetX(5) + 20, Background.GetHeight() - Background.GetY(4)),
                                                                       new Vector2(Background.GetX(5) + 40, Background.GetHeight() - Background.GetY(7)),
                                                                       new Vector2(Background.GetX(6)+40, Background.GetHeight() - Background.GetY(8)),
                                                                       new Vector2(Background.GetX(6), Background.GetHeight() - Background.GetY(8))}, false));
                Dialogues.Add(new BulletCommands(theBullet2, ref FiredBullets, ref theOtherEnemy, new Vector2(400, 0), ref moveTrack));
                Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
                Dialogues.Add(new Dialogue(2));
                // Two InterfaceCommands with different first values close the scripted fight.
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 2));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 2));
                
                
                Dialogues.Add(new Dialogue(2));

                // The last opening step shows the movement prompt bound to the Up key.
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.Up, 10, "Press to Move", true));

                //================ Helpers Event
                Helper1Event = new GlobalEvent("Helper1", -1, -1, -1, new List<string> { });
                //First Helper
                theEnemy = Helper1;
                // Helper1's conversation is a DialogueBranch on Helper1Event: the first list ends
                // by firing that event, and the second list holds his later lines.
                theEnemy.makeUsable(new List<Dialogue> { 
                    new DialogueBranch(ref Helper1Event, new List<List<Dialogue>>
                    {
                        new List<Dialogue> {
                            new Dialogue(Character.RedBandit, "Whew. You see the way I secured this car?", 8, ref Sprites),
                            new Dialogue(Character.Johnny, "You got a real future in this business.", 8, ref Sprites),
                            new Dialogue(Character.RedBandit, "Thanks, Johnny.", 8, ref Sprites),
                            new Dialogue(Character.Johnny, "I was joking. I can't believe you're the best men they could give me.", 8, ref Sprites),
                            new Dialogue(Character.RedBandit, "Guess I'll never rise above mediocrity. Oh well, that's life.", 8, ref Sprites),
                            new EventCommands(ref Helper1Event, ref Events)
                        },
                        new List<Dialogue> {
                            new Dialogue(Character.RedBandit, "I'm going to reflect on the choices in my life that led me here.", 8, ref Sprites),
                            new Dialogue(Character.RedBandit, "Go on ahead. I'll keep this car secure.", 8, ref Sprites)
                        }
                    }, ref Dialogues, ref Events) }, ref Dialogues);
                //Second Helper
                Helper2Event = new GlobalEvent("Helper2", -1, -1, -1, new List<string> { });
                // Same structure for Helper2 on Helper2Event, with a shorter first exchange.
                theEnemy = Helper2;
                theEnemy.makeUsable(new List<Dialogue> { 
                    new DialogueBranch(ref Helper2Event, new List<List<Dialogue>>
                    {
                        new List<Dialogue> {
                            new Dialogue(Character.Bandit, "What a rush!", 8, ref Sprites),
                            new Dialogue(Character.Johnny, "Yeah, that bench put up quite a fight.", 8, ref Sprites),
                            new Dialogue(Character.Bandit, "Guess I'm just a little on edge.", 8, ref Sprites),
                            new EventCommands(ref Helper2Event, ref Events)
                        },
                        new List<Dialogue> {
                            new Dialogue(Character.Bandit, "Go on, Johnny. Show me some of them shootin' skills.", 8, ref Sprites),
                            new Dialogue(Character.Bandit, "I always wanted to learn from the best.", 8, ref Sprites)
                        }
                    }, ref Dialogues, ref Events) }, ref Dialogues);
                // Badges are zeroed, so the badge prompt in Update waits for a badge earned in
                // this level.
                Johnny.Badges = 0;
            
            // Fresh flag objects each run, so the ending stages start with all of their fields
            // unset.
            cineBool1 = new Trigger();
            cineBool2 = new Trigger();
            // The starting music; the boss fight and the cutscenes switch tracks later.
            soundManager.setBGMusic(soundManager.TheDark);
            initialized = true;

            displayRepeatingBackgrounds = true;
            // A repeating background is loaded from a separate map file and turned on by the flag
            // above it.
            RepeatingbackBround = new Background(Sprites.TileLoader, new MapReader().ReadIn("TDSTest\\TrainBG"), ref Objects, graphics, Events);

        }

        /// <summary>
        /// Resumes from a saved checkpoint after base.LoadCP has applied the save.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
            // Only a checkpoint saved in this level, whose number is above zero, skips the opening
            // content.
            if(Data.CheckPointedLevel == ScreenCode && Data.CheckPointNum > 0)
            {
                // CP1 is marked dead, and the opening scene queued by Initialize is discarded by
                // clearing the queue.
                CP1.SetDeath();
                Dialogues.DialogueList.Clear();
                // PassengerDoor is opened directly here, because otherwise only the Macleane
                // scene's DoorCommands opens it.
                PassengerDoor.Open();
                // The early tutorials are removed from Triggers; CounterTutorial, CivTrigger and
                // BossTrigger stay in the list.
                Triggers.Remove(UseTutorial);
                Triggers.Remove(JumpTutorial);
                Triggers.Remove(ShootTutorial);
                Triggers.Remove(CrouchTutorial);
                Triggers.Remove(SaveTutorial);
                // If badges were restored with the save, the badge prompt is marked as already
                // shown.
                if (Johnny.Badges != 0)
                {
                    BadgeTutorial.triggered = true;
                }
            }
            if(Data.CheckPointedLevel == ScreenCode && Data.CheckPointNum > 1)
            {
            }

        }
        /// <summary>
        /// Polls level state once per frame and reacts by queuing dialogue or changing the scene;
        /// the cutscene stages depend on the order of the checks below.
        /// </summary>
        public override void Update(double gameTime)
        {
            // Weapon swapping is blocked again every frame throughout the level.
            controls.BlockWeaponswap = true;
            // Each tutorial follows the same pattern: clear triggered, remove the trigger from
            // Triggers so it cannot fire again, queue the prompt, and set Events.Cycle.
            if (UseTutorial.triggered)
            {
                UseTutorial.triggered = false;
                Triggers.Remove(UseTutorial);
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.UseKey2, 10, "Press to Talk and Use", true));
                Events.Cycle = true;
            }
            if (JumpTutorial.triggered)
            {
                JumpTutorial.triggered = false;
                Triggers.Remove(JumpTutorial);
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.Dash, 10, "Press to Jump", true));
                Events.Cycle = true;
            }
            if (ShootTutorial.triggered)
            {
                ShootTutorial.triggered = false;
                Triggers.Remove(ShootTutorial);
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.LeftClick, 10, "Click to Shoot", true));
                Events.Cycle = true;
            }
            if (CrouchTutorial.triggered)
            {
                CrouchTutorial.triggered = false;
                Triggers.Remove(CrouchTutorial);
                // The cover prompt uses the InterfaceCommands overload that takes no key, with a
                // duration of 15 instead of 10.
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 15, "Standing still near objects will use them as cover",false));
                Events.Cycle = true;
            }
            // Fires once, on the first frame Johnny holds any badges; setting triggered keeps it
            // from repeating, since this trigger is never in Triggers.
            if (!BadgeTutorial.triggered && Johnny.Badges > 0)
            {
                BadgeTutorial.triggered = true;
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.Badge, 10, "Use a Badge to Heal", true));
                Events.Cycle = true;
            }
            if (CounterTutorial.triggered)
            {
                CounterTutorial.triggered = false;
                Triggers.Remove(CounterTutorial);
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.UseKey1, 10, "Counter Attacks", true));
                Events.Cycle = true;
            }
            if (SaveTutorial.triggered)
            {
                SaveTutorial.triggered = false;
                Triggers.Remove(SaveTutorial);
                // Like the cover prompt, the save prompt is shown without a key.
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 10,"Use Spittoons to Save Progress", false));
                Events.Cycle = true;
            }
            // Starts the boss fight: spawns Sassoon with a sight enemy and a melee enemy, locks
            // the area, and queues the confrontation scene.
            if (BossTrigger.triggered)
            {
                // The two extra enemies are kept in locals because the bullets queued further down
                // aim at their centers.
                theEnemies.Add(SassoonBoss = new Sassoon(ref Sprites, Background.GetCoordinate(5.1, 1.65), movementTrack, ref Events, ref theEnemies, ref Interface, controls.Difficulty));
                Enemies sightEnemy;
                theEnemies.Add(sightEnemy = new SightEnemies(3, ref Sprites, 1, Background.GetCoordinate(4.2, 2), movementTrack, ref Events, ref Johnny));
                Enemies meleeEnemy;
                theEnemies.Add(meleeEnemy = new MeleeEnemy(15, ref Sprites, 1, Background.GetCoordinate(6, 2), movementTrack, ref Events, ref Johnny));
                // alreadyTriggered marks that the boss is waiting for the cutscene to end, and
                // finished is what enables the steam effect in Draw.
                BossTrigger.alreadyTriggered = true;
                Interface.ShowBossBar = true;
                Interface.theBoss = SassoonBoss;
                BossTrigger.triggered = false;
                BossTrigger.finished = true;
                Triggers.Remove(BossTrigger);
                // The boss door is closed and flagged both unusable and never-use, so it stays
                // shut for the fight.
                BossDoor.Close();
                BossDoor.isUsable = false;
                BossDoor.neverUse = true;
                soundManager.setBGMusic(soundManager.JOTheme);
                // The level height and the background rectangle's height are both cut to GetY(6) +
                // 2, so the two stay equal.
                BackgroundHeight = Background.GetY(6) + 2;
                Background.BackgroundRect.Height = Background.GetY(6) + 2;
                // The track is moved and copied into movementTrack before the commands below are
                // built, because they read both values when they are created.
                moveTrack.Track = new Vector2(0, -80);
                movementTrack = moveTrack.Track;

                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255,0,Color.White));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0,2,Color.White));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 0));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 100, 0));
                // Johnny's walk target is his current center minus movementTrack, moved up by 70,
                // and is fixed when this line runs.
                Dialogues.Add(new JohnnyCommands(new List<Vector2> { new Vector2(Johnny.center.X-movementTrack.X, Johnny.center.Y-movementTrack.Y-70) }, ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(2, ref Sprites, false, Color.White));
                // The camera target is computed now from CalculateScreenPos, not when the step
                // runs, so it is 179 above the screen position at the moment of queuing.
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y - 179), 1, 2));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new Dialogue(Character.Agent, "Civilian, get back to the passenger cars. This area is in lockdown.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.GreenAgent, "Inspector, the other men haven't reported in. This could be a code lilac breeze.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Don't let me be a bother. Just go about your business.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.GreenAgent, "You're the bandit, then? You did well to get past our security.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.GreenAgent, "Now if you'd just turn yourself in, we can enjoy the rest of the ride.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "That's your offer?", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Sassoon, "This is ridiculous. Who is this yahoo?", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Agent, "Let's see, let's see, hmm, orange hat. John Outlaw.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Agent, "Hired gun. Low profile smuggling. Petty thievery. Never brings backup.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Sassoon, "Put down the firearm. You simply aren't cut out for this.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Alright, alright. Let me mull it over.", 8, ref Sprites));
                // Johnny's two shots are built now, from his center toward each extra enemy's
                // center, and each is followed by the EnemyShoots sound event.
                Dialogues.Add(new BulletCommands(new Bullet(Sprites.AmmoSprite, Johnny.center, sightEnemy.center, true, 1, movementTrack, gameTime), ref FiredBullets, ref sightEnemy, ref Johnny, ref moveTrack, true));
                Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
                Dialogues.Add(new Dialogue(.3));
                Dialogues.Add(new BulletCommands(new Bullet(Sprites.AmmoSprite, Johnny.center, meleeEnemy.center, true, 1, movementTrack, gameTime), ref FiredBullets, ref meleeEnemy, ref Johnny, ref moveTrack, true));
                Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new Dialogue(Character.Sassoon, "Have it your way.", 8, ref Sprites));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 1));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1));
                // A second camera move, again computed at queue time, this time 80 above the
                // screen position.
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(moveTrack.CalculateScreenPos().X, moveTrack.CalculateScreenPos().Y-80), 3));
                Dialogues.Add(new Dialogue(1));
            }
            // Waits until the queue stops running before alerting the boss; clearing
            // alreadyTriggered makes this happen only once, and SassoonBoss is always set by then
            // because only the boss block raises this flag.
            if(BossTrigger.alreadyTriggered && !Dialogues.isRunning())
            {
                BossTrigger.alreadyTriggered = false;
                SassoonBoss.alerted = true;
            }

            // The Macleane scene starts once the checkpoint has been used while CP1 is still
            // alive.
            if(CP1.Used && CP1.alive)
            {
                // Macleane is not added to theEnemies here; the walking command below receives
                // theEnemies and enemyCount instead.
                Macleane = new Civilian(Sprites.ThreePieceMacleane, ref Sprites, 30, new Vector2(Background.GetX(4) + 10, (int)Background.GetHeight() - Background.GetY(75)), movementTrack, ref Events, ref theEnemies);
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 100, 2));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1));
                Dialogues.Add(new Dialogue(1.5));
                Dialogues.Add(new Dialogue(Character.Johnny, "Door's locked. Can't get through here alone.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "They said we had a man inside. I'll give him a minute or two.", 8, ref Sprites));
                // Macleane walks three points to the passenger door, which is opened only after
                // that walk and a pause.
                Dialogues.Add(new EnemyCommands(Macleane, theEnemies, new List<Vector2>() { new Vector2(Background.GetX(4) + 40, (int) Background.GetHeight()-Background.GetY(73)),
                    new Vector2(Background.GetX(5) + 50, (int)Background.GetHeight()-Background.GetY(73)),
                    new Vector2(Background.GetX(5) + 30, Background.GetHeight()-Background.GetY(72))}, false, moveTrack, ref enemyCount));
                Dialogues.Add(new Dialogue(3));
                Dialogues.Add(new DoorCommands(PassengerDoor, true));
                Dialogues.Add(new Dialogue(1));
                // The music switches to TalkIsCheap for the conversation and back to TheDark at
                // the end of the scene.
                Dialogues.Add(new EventCommands(ref soundManager.TalkIsCheap, ref soundManager));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "Outlaw!?", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, false));
                Dialogues.Add(new Dialogue(Character.Johnny, "Well, well. If it isn't ol' Three-Piece Macleane. It's been too long time.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Of all the cut-rate no-good hired guns in the West, it had to be you.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, false));
                Dialogues.Add(new Dialogue(Character.Johnny, "Let's be professional now. I'm getting this job over with fast. Then we can have it out.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Pyuh. Where are the other men?", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, false));
                Dialogues.Add(new Dialogue(Character.Johnny, "Didn't need 'em.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Angry, "Yes! Yes we need them! I won't let you screw up this one too, Outlaw!", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, Emotion.Happy, "Oh, fiddle-dee-dee. I forgot my manners.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "We still need this done right, so listen here.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "They've got plenty more agents ahead. Plenty. The item's locked up near the engine.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "This fellow in the next car is gonna put up a special kind of fight. Bulletproof shields!", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, false));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Thoughtful,"Wait, wait. Now I'm a little confused here, Macleane. Help me out.",8,ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, Emotion.Normal, "See, I've never seen such high security. Not on a train carrying passengers and hay.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, true));
                Dialogues.Add(new Dialogue(Character.Macleane, "Aren't you the clever one. I've thought the same thing.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane,"What we've got here must be bigger than some piddly gold bars or bank notes.",8,ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Now, I'm going to find the other men. Don't get yourself blown up yet.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(ref Macleane, IconType.TalkIcon, false));
                // Macleane walks off to row 68, after which a two-argument EnemyCommands with
                // theEnemies follows a five-step wait.
                Dialogues.Add(new EnemyCommands(Macleane, new List<Vector2> { new Vector2(Background.GetX(5) + 40,(int) Background.GetHeight()-Background.GetY(68)) }, false));
                Dialogues.Add(new Dialogue(5));
                Dialogues.Add(new EnemyCommands(Macleane, theEnemies));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 1));
                Dialogues.Add(new EventCommands(ref soundManager.TheDark,ref soundManager));
            }
            // On the frame the first bridge is found dead, one tile at column 5, GetRows() - 18 is
            // changed and the reload prompt is queued; with 140 rows that is row 122.
            if(!ShootBridge1.alive && !bridge1)
            {
                Background.ChangeTile(new Vector3(5, Background.GetRows() - 18, 0));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.Reload, 10, "Press to Reload", true));
                Events.Cycle = true;
                bridge1 = true;
            }
            // There is no latch flag here, so this tile change at GetRows() - 46 is repeated on
            // every Update after the second bridge dies.
            if (!ShootBridge2.alive)
            {
                Background.ChangeTile(new Vector3(5, Background.GetRows() - 46, 0));
            }
            // Starts the robbery tutorial: bullets still in flight are discarded, and a title
            // card, Johnny's remark, the shoot prompt and three explanation lines are queued.
            if(CivTrigger.triggered)
            {
                FiredBullets.Clear();
                // Only the flag is reset; the trigger itself is not removed from Triggers.
                CivTrigger.triggered = false;
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 150, 2, Color.Black));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, "Robbery!", 4));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new Dialogue(Character.Johnny, "Civilians up ahead. Can't be so trigger happy anymore",8,ref Sprites));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, controls.keyDatabase.LeftClick, 10, "Shoot to Rob!", true));
                Dialogues.Add(new Dialogue(Character.Unknown, "Johnny can shoot civilians to steal their money.",8,ref Sprites));
                Dialogues.Add(new Dialogue(Character.Unknown, "This is a good way to make cash, but every shot will make you more notorious.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Unknown, "If you're too unlikeable, they might send a hunter after you!", 8, ref Sprites));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1, Color.Black));
            }
            // At 100 or more, notoriety resets to zero and Events.Alarm rises by one, so any
            // amount above 100 is lost; 130 becomes 0 with a single Alarm step.
            if(Johnny.Notoriety >= 100)
            {
                Johnny.Notoriety = 0;
                Events.Alarm += 1;
                // A red InterfaceCommands pair marks the alarm increase.
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 100, 0, Color.Red));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 2, Color.Red));
            }
            // Ending stage 1: the null check covers every frame before the boss spawns, and
            // alreadyTriggered lets this queue only once.
            if(SassoonBoss != null && SassoonBoss.HP <= 0 && !cineBool1.alreadyTriggered)
            {
                cineBool1.alreadyTriggered = true;
                FiredBullets.Clear();
                // Sassoon is dead, Cinematics!
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 2, Color.Black));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new EventCommands(1, ref soundManager));
                // The queued EventCommands gets cineBool1 by ref, and the next stage waits for
                // cineBool1.triggered.
                Dialogues.Add(new EventCommands(ref cineBool1));
            }
            // Ending stage 2 runs once, guarded by cineBool2.alreadyTriggered.
            if(cineBool1.triggered && !cineBool2.alreadyTriggered)
            {
                cineBool2.alreadyTriggered = true;
                // Every enemy is cleared, including the boss's adds, and Macleane and both helpers
                // are recreated, so those fields now point at new instances.
                theEnemies.Clear();
                theEnemies.Add(Macleane = new Civilian(Sprites.ThreePieceMacleane, ref Sprites, 5, Background.GetCoordinate(5, 1.8), movementTrack, ref Events, ref theEnemies));
                theEnemies.Add(Helper1 = new Civilian(Sprites.Longrange, ref Sprites, 5, Background.GetCoordinate(4.3, 5), movementTrack, ref Events, ref theEnemies));
                Helper1.setDirection(1);
                theEnemies.Add(Helper2 = new Civilian(Sprites.Gunslinger, ref Sprites, 5, Background.GetCoordinate(6.2, 5), movementTrack, ref Events, ref theEnemies));
                Helper2.setDirection(1);

                // Johnny is placed at absolute coordinates and the track is set to (0, 80); the
                // foot box is rebuilt to match the new position.
                Johnny.position.X = 320;
                Johnny.position.Y = 300;
                moveTrack.Track = new Vector2(0, 80);
                movementTrack = moveTrack.Track;
                Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);

                Dialogues.Add(new EventCommands(ref soundManager.TalkIsCheap, ref soundManager));
                Dialogues.Add(new JohnnyCommands(true, false, false, false, ref Johnny));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 0));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 100, 0));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new Dialogue(Character.Macleane, "Well done, my boy. Very well done.", 8, ref Sprites));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1, Color.Black));
                Dialogues.Add(new Dialogue(Character.Macleane, "I knew we had the right man for the job.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Now for the best part of all, collecting our prize.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(Macleane, new List<Vector2> { Background.GetCoordinate(4.6, 2.4)}, false));
                Dialogues.Add(new Dialogue(1));
                Dialogues.Add(new EnemyCommands(Macleane, 1));
                // Macleane opens the map chest through a HitObjectCommands on the chest field.
                Dialogues.Add(new HitObjectCommands(ref MapChest));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new Dialogue(Character.Johnny, "Hm. Maybe it wasn't worth it after all.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Pleh. Bandits. No imagination! None!", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Hm, I seen that symbol somewhere before. Where might that have been?", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Heh, no sense in spending your last moments worrying about these things.", 8, ref Sprites));
                Dialogues.Add(new EventCommands(1,ref soundManager));
                Dialogues.Add(new Dialogue(Character.Johnny,"What's that now?",8,ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Let me fill you in, boy. These valuables are too valuable.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(Macleane, 0));
                Dialogues.Add(new Dialogue(Character.Macleane, "If the government knew it was stolen, we'd have armies nipping at our heels.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "That's no way to live your life, is it?", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "But, see, as far as anyone knows, you are the only one to blame!", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "So we'll blow up the engine with you inside.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Sure, they'll be mad, but that will be the end of it.",8,ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "Probably my least favorite plan so far.",8,ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Well, it wasn't my idea, but it sounds reasonable enough.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Johnny, "You could also just let me stay on as a contributing member of the team.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Yes, but I'm not here to be reasonable. I'm here to do a job.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "I've got my own reputation to look out for.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Macleane, "Grab him, boys!", 8, ref Sprites));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 1, Color.Black));
                Dialogues.Add(new Dialogue(1));
                // The last step of stage 2 hands cineBool2 to an EventCommands; stage 3 waits for
                // its triggered flag.
                Dialogues.Add(new EventCommands(ref cineBool2));
            }
            // Ending stage 3 clears triggered and sets finished in the same pass, so the stage 4
            // check below cannot also run on this frame.
            if(cineBool2.triggered && !cineBool2.finished)
            {
                // The chest's item is hidden, as Macleane has taken it.
                MapChest.theItem.Exists = false;
                cineBool2.triggered = false;
                cineBool2.finished = true;

                // The helpers move up 80 and Johnny up 160 and left 20, with his direction set to
                // 0.
                Helper1.position.Y -= 80;
                Helper2.position.Y -= 80;
                Johnny.position.Y -= 160;
                Johnny.position.X -= 20;
                Johnny.direction = 0;
                // Macleane leaves the scene by being removed from theEnemies.
                theEnemies.Remove(Macleane);
                // Two exploding barrels are added, and the first is kept in Barrel1 because it is
                // both the bullet target and the timer used in stage 4.
                Objects.Add(Barrel1 = new ExplodingObject(Sprites.explodingbarrel, 1, Background.GetCoordinate(4.6, 2), ref Sprites, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime, ref controls, ref Background));
                Objects.Add(new ExplodingObject(Sprites.explodingbarrel, 1, Background.GetCoordinate(5.7, 1.9), ref Sprites, ref Events, ref theEnemies, ref Objects, ref Johnny, ref myGameTime, ref controls, ref Background));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 0, 1, Color.Black));
                Dialogues.Add(new Dialogue(Character.Bandit, "It really has been nice workin' with you.", 8, ref Sprites));
                Dialogues.Add(new Dialogue(Character.Bandit, "Sorry it had to go like this.", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(Helper1, 3));
                Dialogues.Add(new Dialogue(Character.RedBandit, "You think they got any of them miniature muffins in the kitchen?", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(Helper2, 2));
                Dialogues.Add(new Dialogue(Character.Bandit, "Set the explosives and then let's find out!", 8, ref Sprites));
                Dialogues.Add(new EnemyCommands(Helper1, 1));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new EventCommands(ref Events.EnemyShoots, ref soundManager));
                // Helper1's shot starts 15 right and 15 below his position and aims at the
                // barrel's center minus movementTrack.
                Dialogues.Add(new BulletCommands(new Bullet(Sprites.enemyBullet, new Vector2(Helper1.position.X + 15, Helper1.position.Y + 15), Barrel1.center-movementTrack, true, 0, movementTrack, gameTime), ref FiredBullets, ref moveTrack));
                Dialogues.Add(new Dialogue(1));
                // The same EventCommands on cineBool2 is queued again; finished is now set, so its
                // firing leads to stage 4.
                Dialogues.Add(new EventCommands(ref cineBool2));
            }
            // Ending stage 4 resets both flags, marks the level completed, and starts the barrel's
            // five-unit timer.
            if(cineBool2.triggered && cineBool2.finished)
            {
                cineBool2.triggered = false;
                cineBool2.finished = false;
                completed = true;
                Barrel1.SetTimer(5);
                // The helpers walk far down the map to row 12 of the coordinate grid while the
                // queue waits.
                Dialogues.Add(new EnemyCommands(Helper1, new List<Vector2> { Background.GetCoordinate(5.5, 12)}, false));
                Dialogues.Add(new EnemyCommands(Helper2, new List<Vector2> { Background.GetCoordinate(5, 12)}, false));
                Dialogues.Add(new Dialogue(5));
                Dialogues.Add(new InterfaceCommands(ref this.Interface, 255, 0, Color.Black));
            }
            // Completion waits for the final queued steps to finish before calling Complete.
            if(completed && !Dialogues.isRunning())
                Complete(ref controls,ref Events);
        }
        /// <summary>
        /// Draws the steam only after the boss fight has started, then returns whatever base.Draw
        /// returns.
        /// </summary>
        public override int Draw(SpriteBatch spriteBatch, double gameTime)
        {
            if (BossTrigger.finished)
                TrainSteam.Update(ref spriteBatch, new Rectangle(320, 0, 160, 10), new Vector2(0, 3), gameTime, movementTrack, .03f);
            return base.Draw(spriteBatch, gameTime);
        }
    }
}
