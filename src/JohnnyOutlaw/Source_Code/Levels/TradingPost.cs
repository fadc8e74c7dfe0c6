/*
 * Builds and runs the Trading Post town level, where the player visits a wanted poster, a shop and
 * several townsfolk. The constructor only stores the shared game objects. Initialize then loads
 * the map layers, objects, level bounds and characters with their dialogue trees, then adds an
 * exit trigger on the west edge. Each frame, Update watches that trigger and finishes the level
 * once no dialogue is running. Objects, theEnemies, Triggers, Dialogues and Events are shared with
 * the rest of the game, and Initialize must run before Update because Update reads fields that
 * only Initialize assigns.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace JohnnyOutlaw
{
    /// <summary>
    /// A Level whose state is shared by reference with its caller; the lists stored here are the
    /// caller's own List instances, so anything added to them is visible outside the level.
    /// </summary>
    class TradingPost : Level
    {
        #region Private Attributes

        /// <summary>
        /// exitTrigger1 is created in Initialize and read in Update, so it is null until Initialize
        /// has run at least once.
        /// </summary>
        private Trigger exitTrigger1, exitTrigger2;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores references only; map loading, objects, characters and music are all set up later
        /// in Initialize, so a new level can be constructed cheaply and initialized when entered.
        /// </summary>
        public TradingPost(
            ref Player thePlayer,
            ContentManager theContent,
            ref Controls controls,
            ref List<Bullet> bullets,
            ref List<HitObjects> objectlist,
            ref List<Enemies> enemylist,
            ref Interface Interface,
            ref TrickShot tshot,
            ref EventHolder events,
            ref SpriteHolder sprites,
            ref SoundManager sounds)
        {
            // List<T> is a reference type, so this copies the reference and the level appends
            // bullets, objects and enemies to the same lists the caller holds.
            this.FiredBullets = bullets;
            this.Objects = objectlist;
            this.theEnemies = enemylist;
            this.Johnny = thePlayer;
            // Johnny is assigned on the line above so that the field passed by reference here
            // already holds the player rather than its default value.
            this.moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            this.soundManager = sounds;
            this.Events = events;
            this.Sprites = sprites;
            this.TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            ScreenCode = 15;
            // completed gates the end-of-level call in Update; it starts false here and is reset
            // again in Initialize.
            completed = false;
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Order matters throughout: Background has to exist before Foreground, which takes it by
        /// reference, and before the dimensions and coordinates read from it. Dialogues has to
        /// exist before any dialogue, branch or makeUsable call receives it.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            // Reset before the base setup, so that re-entering the level does not finish it
            // straight away through Update.
            completed = false;
            base.Initialize(graphics, ref gameTime);

            // The base map layer; the same reader call with a second argument true supplies the
            // foreground layer two lines below.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("TradingPost"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("TradingPost", true), graphics, ref Triggers, ref Background, Events);

            // Width and height are divided by 80 with integer division, e.g. a 2400 by 1600 map
            // passes 30 and 20.
            ForeForeground = new ForerGroundReader().ReadIn("TradingPost", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);

            // Pushes the final map size into the shared event holder now that both dimensions are
            // known.
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            Johnny.Reset();
            // Computed after Reset so the foot box uses the reset position rather than the one
            // left from the previous level.
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);

            moveTrack.Track = Vector2.Zero;
            // Overwrites the zero assignment above; this fixed offset is the track value that the
            // trigger update at the end of Initialize receives.
            moveTrack.Track = new Vector2(-750, -34);

            // Fills the shared Objects, ObjectSpawnList, theEnemies and CPList for this map from
            // its object data.
            new ObjectReader().ReadIn("TradingPost", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // Only the objects present at this point are sorted; the bounds, poster, door and
            // quest items added later are appended after the sorted entries.
            new DepthSorter().Sort(ref Objects);

            //Add Collision for level bounds
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            // The four bounds are 1-pixel strips along the left, top, right and bottom edges; for
            // a 3200 by 1600 map the right strip sits at x = 3200 and is 1 wide and 1600 tall.
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // Created before any dialogue below, since every DialogueBranch, DialogueCommands and
            // makeUsable call takes this queue by reference.
            Dialogues = new DialogueQueue(ref controls, ref this.Johnny, viewportRect);

            // Wanted Poster
            Objects.Add(new HitObjects(Sprites.wantedposter, 1, new Vector2(Background.GetX(15), Background.GetY(3) + 8), true, false, false, true, ref Events, ref gameTime));
            // Grabs the poster just appended, as it is the last element of Objects at this point.
            HitObjects wanted = Objects[Objects.Count - 1];

            // The outer branch reads Events.KingDuncanBounty to pick one of the five lists; the
            // labels on the first four give the quest state each serves, and the fifth has Johnny
            // reread the poster.
            List<Dialogue> wantPost = new List<Dialogue>();
            // In the inner branch, the first string is the prompt and the next two strings are
            // choices, matched in order to the two lists that follow.
            wantPost.Add(new DialogueBranch(ref Events.KingDuncanBounty, new List<List<Dialogue>>()
                {
                    // No active quest
                    new List<Dialogue>()
                    {
                        // The trailing 10 and true are passed to every line in this file.
                        new Dialogue(Character.Johnny, "Wanted posters. This is where I can make some scratch.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "I should check back here later when they post something new.", 10, ref Sprites, true)
                    },
                    // New quest available - BRANCHING
                    new List<Dialogue>()
                    {
                        // Johnny's484tag0
                        new Dialogue(Character.Johnny, "Look at that. A new poster.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "\"Wanted: King Duncan.                         Last seen in the Cactus Flats\".", 10, ref Sprites, true),
                        // JOHNNY - IMPORTANT STUFF! (BRANCHING)
                        new DialogueBranch(Character.Unknown, new List<string>(){"Take the job?", 
                            "Yeah, I can do that.", "Waste of my time."}, new List<List<Dialogue>>()
                        {
                            // Yes
                            new List<Dialogue>()
                            {
                                // The Yes list ends with the command that assigns the bounty; the
                                // No list is empty, so declining simply ends the conversation with
                                // no change to quest state.
                                new Dialogue(Character.Johnny, "Let's do this.", 10, ref Sprites, true),
                                // ASSIGN QUEST
                                new EventCommands(ref Events.KingDuncanBounty, true, ref Events)
                            },
                            // No
                            new List<Dialogue>()
                        }, ref Sprites, ref Dialogues, ref Events)
                    },
                    // Active quest
                    new List<Dialogue>()
                    {
                        // Johnny's486tag0
                        new Dialogue(Character.Johnny, "That cactillo ain't gonna shoot himself. I better get going.", 10, ref Sprites, true)
                    },
                    // Completed quest
                    new List<Dialogue>()
                    {
                        // Johnny's488tag0
                        new Dialogue(Character.Unknown, "Thanks for your help. I think.", 10, ref Sprites, true),
                        // Johnny's489tag0
                        new Dialogue(Character.Johnny, "Just doing my job.", 10, ref Sprites, true)
                    },
                    new List<Dialogue>()
                    {
                        // Johnny's490tag0
                        new Dialogue(Character.Johnny, "\"Wanted: King Duncan.\"", 10, ref Sprites, true),
                        // Johnny's491tag0
                        new Dialogue(Character.Johnny, "Took care of him real good, didn't I?", 10, ref Sprites, true)
                    }
                },
                ref Dialogues, ref Events));
            // Make Usable
            wanted.makeUsable(wantPost, ref Dialogues);
            // Still the wanted poster, because nothing has been appended to Objects since it was
            // added.
            Objects[Objects.Count - 1].isKickable = false;
            // Lowers the poster's depth offset so that it layers just below objects that share its
            // position.
            Objects[Objects.Count - 1].depthMod = 0.0001f;

            // Saloon Door
            Objects.Add(new Door(Sprites.SaloonDoor, false, false, new Vector2(Background.GetX(15), Background.GetY(6) + Sprites.SaloonDoor.HitBox(Background.GetCoordinate(0, 0)).Height - 1), 
                ref Events, ref myGameTime, false, ref Johnny));

            // This single variable is reused for every civilian below, so after each reassignment
            // it refers to the most recently added character.
            Civilian rocinante;
            // Added to theEnemies, the shared enemy list, so the civilian is updated alongside the
            // other characters there.
            theEnemies.Add(rocinante = new Civilian(Sprites.Rocinante, ref Sprites, 10, Background.GetCoordinate(14, 4), movementTrack, ref Events, ref theEnemies));
            // Only phases 0 and 1 give this character dialogue; in any other phase makeUsable is
            // never called, so the character stands in the level without a conversation.
            switch (Events.BountyTracker.Phase)
            {
                // Phase 0 is the introduction that explains how posters and bounty hunts work.
                case 0:
                    rocinante.makeUsable(new List<Dialogue>()
                    {
                        // ROCINANTE
                        // Rocinante's494tag0
                        new Dialogue(Character.Rocinante, "Hey Johnny, I hear you're causing some trouble around here.", 10, ref Sprites, true),
                        // Rocinante's496tag0
                        new Dialogue(Character.Johnny, "Hah hah! If it ain't ol' Rosy. What brings you this far out into nowhere?", 10, ref Sprites, true),
                        // Rocinante's498tag0
                        new Dialogue(Character.Rocinante, "I got a tip that the territory is going to heat up.", 10, ref Sprites, true),
                        // Rocinante's500tag0
                        new Dialogue(Character.Rocinante, "And you know what that means - lots of wanted posters.", 10, ref Sprites, true),
                        // Rocinante's502tag0
                        new Dialogue(Character.Johnny, "Wanted posters? Is that what these things are?", 10, ref Sprites, true),
                        // Rocinante's504tag0
                        new Dialogue(Character.Rocinante, "Yeah, that's where you can find some tough fights called bounty hunts.", 10, ref Sprites, true),
                        // Rocinante's506tag0
                        new Dialogue(Character.Rocinante, "You can get a new bounty hunt by checking out a poster.", 10, ref Sprites, true),
                        // Rocinante's508tag0
                        new Dialogue(Character.Rocinante, "But you can only go on one hunt at a time. So accepting a new hunt will cancel your old one.", 10, ref Sprites, true),
                        // Rocinante's510tag0
                        new Dialogue(Character.Johnny, "I'll check that out.", 10, ref Sprites, true),
                        // Rocinante's512tag0
                        new Dialogue(Character.Rocinante, "Be careful, a lot of the fights are harder than you'd expect.", 10, ref Sprites, true),
                        // Rocinante's514tag0
                        new Dialogue(Character.Johnny, "Don't worry about me. I'm tougher than I look.", 10, ref Sprites, true),
                        // Rocinante's516tag0
                        new Dialogue(Character.Rocinante, "Alright then, Johnny. See you on the hunt!", 10, ref Sprites, true),
                    }, ref Dialogues);
                    break;
                // Phase 1 is the follow-up after a first hunt.
                case 1:
                    rocinante.makeUsable(new List<Dialogue>()
                    {
                        // ROCINANTE
                        // Rocinante's518tag0
                        new Dialogue(Character.Rocinante, "Well I'll be. Looks like Johnny Outlaw can hunt the bad guys too.", 10, ref Sprites, true),
                        // Rocinante's520tag0
                        new Dialogue(Character.Johnny, "Like I always say, bad guys are just good guys who aren't good.", 10, ref Sprites, true),
                        // Rocinante's522tag0
                        new Dialogue(Character.Rocinante, "You don't say? Good thing you're a gun for hire and not a philosopher.", 10, ref Sprites, true),
                        // Rocinante's524tag0
                        new Dialogue(Character.Rocinante, "But then again, we both know that hunt was just beginner's luck.", 10, ref Sprites, true),
                        // Rocinante's526tag0
                        new Dialogue(Character.Rocinante, "You're gonna have to find more wanted posters and really prove yourself.", 10, ref Sprites, true),
                        // Rocinante's528tag0
                        new Dialogue(Character.Rocinante, "Maybe one day I'll be able to take you seriously.", 10, ref Sprites, true),
                        // Rocinante's530tag0
                        new Dialogue(Character.Johnny, "That's all I want in life. That and gold. Lots of glorious gold.", 10, ref Sprites, true),
                    }, ref Dialogues);
                    break;
            }

            //NPCs        
            theEnemies.Add(rocinante = new Civilian(Sprites.TioPepe, ref Sprites, 10, Background.GetCoordinate(17, 4), movementTrack, ref Events, ref theEnemies)); //Tio in his shop
            // Greets the player, then the InterfaceCommands entry opens the trading post shop
            // screen through the shared Interface.
            rocinante.makeUsable(new List<Dialogue>()
            {
                new Dialogue(Character.Pepe, "What can I do for you?", 10, ref Sprites, true),
                new InterfaceCommands(ref this.Interface, ShopType.TradingPost)
            }, ref Dialogues);

            // Offers three help topics; the third, empty list ends the talk. The first two lists
            // each finish with a DialogueCommands entry on the queue.
            theEnemies.Add(rocinante = new Civilian(Sprites.thirstyman, ref Sprites, 10, Background.GetCoordinate(15, 5.5), movementTrack, ref Events, ref theEnemies));
            // Thirsty
            rocinante.makeUsable(new List<Dialogue>()
            {
                // Unknown's258tag0
                new Dialogue(Character.Unknown, "Hey now, you're new around here. Need some help?", 10, ref Sprites, true),
                new DialogueBranch(Character.Unknown, new List<string>(){"Need any help?", "Tell me about my inventory.", 
                                "Tell me about masteries.", "Mind your own business."}, new List<List<Dialogue>>()
                {
                    new List<Dialogue>()
                    {
                        // Unknown's260tag0
                        new Dialogue(Character.Unknown, "Some Items and Powerups can be used whenever you want.", 10, ref Sprites, true),
                        // Unknown's262tag0
                        new Dialogue(Character.Unknown, "Hit Pause and check out the inventory tab.", 10, ref Sprites, true),
                        // Unknown's264tag0
                        new Dialogue(Character.Unknown, "If you have any items, select the one you want to use.", 10, ref Sprites, true),
                        // Unknown's266tag0
                        new Dialogue(Character.Unknown, "The selected item will show up next to your weapon display.", 10, ref Sprites, true),
                        // Unknown's268tag0
                        new Dialogue(Character.Unknown, "Just hit \"" + controls.keyDatabase.UseItem.Key + "\" to use the item! Simple as that.", 10, ref Sprites, true),
                        new DialogueCommands(ref Dialogues, 1, 5)
                    },
                    new List<Dialogue>()
                    {
                        // Unknown's270tag0
                        new Dialogue(Character.Unknown, "Well, you don't seem like the kind of guy who's mastered anything.", 10, ref Sprites, true),
                        // Unknown's272tag0
                        new Dialogue(Character.Unknown, "But just in case, listen up. Check out the pause screen and select Masteries.", 10, ref Sprites, true),
                        // Unknown's274tag0
                        new Dialogue(Character.Unknown, "Masteries are permanent power ups to your character, but they don't come easy.", 10, ref Sprites, true),
                        // Unknown's276tag0
                        new Dialogue(Character.Unknown, "Each mastery will tell you what it does, and what you have to do to get it.", 10, ref Sprites, true),
                        // Unknown's278tag0
                        new Dialogue(Character.Unknown, "If the task is to shoot ten bandits, you shoot ten bandits and finish a level.", 10, ref Sprites, true),
                        // Unknown's280tag0
                        new Dialogue(Character.Unknown, "The level complete screen will show you if you completed a task related to a mastery.", 10, ref Sprites, true),
                        // Unknown's282tag0
                        new Dialogue(Character.Unknown, "Then you can go to the masteries screen and click the unlocked mastery to buy it.", 10, ref Sprites, true),
                        // Unknown's284tag0
                        new Dialogue(Character.Unknown, "You can buy an unlocked mastery with money you have banked.", 10, ref Sprites, true),
                        // Unknown's286tag0
                        new Dialogue(Character.Unknown, "Make sure you want it, because masteries save on purchase!", 10, ref Sprites, true),
                        new DialogueCommands(ref Dialogues, 1, 9)
                    },
                    new List<Dialogue>()
                }, ref Sprites, ref Dialogues, ref Events)
            }, ref Dialogues);

            // Bald Man
            theEnemies.Add(rocinante = new Civilian(Sprites.BaldMan, ref Sprites, 10, Background.GetCoordinate(17.5, 8.5), movementTrack, ref Events, ref theEnemies));
            // Branches on Events.RustlerHunt across four lists, in order: the job offer, a
            // reminder while the hunt runs, the turn-in that pays the reward, and a closing
            // thank-you.
            rocinante.makeUsable(new List<Dialogue>()
            {
                // Branch - Dialogue tag 1
                new DialogueBranch(ref Events.RustlerHunt, new List<List<Dialogue>>()
                {
                    new List<Dialogue>()
                    {
                        // Unknown's290tag0
                        new Dialogue(Character.Unknown, "Well there, boy. You're just the man I've been looking for.", 10, ref Sprites, true),
                        // Unknown's292tag0
                        new Dialogue(Character.Unknown, "I've heard you're good with a gun and love money. I might have a job for you.", 10, ref Sprites, true),
                        // Branch - Dialogue tag 2
                        new DialogueBranch(Character.Unknown, new List<string>()
                        {
                            "What do you say?", "I'll take it. What do you pay?", "Not interested."
                        }, new List<List<Dialogue>>()
                        {
                            // Yes
                            new List<Dialogue>()
                            {
                                // Unknown's294tag0
                                new Dialogue(Character.Unknown, "Hold your horses, lad. Hear me out first.", 10, ref Sprites, true),
                                // Unknown's296tag0
                                new Dialogue(Character.Unknown, "I've been having a problem at my ranch, and it's costing me some serious money.", 10, ref Sprites, true),
                                // Unknown's298tag0
                                new Dialogue(Character.Unknown, "My cattle keep disappearing!", 10, ref Sprites, true),
                                // Johnny's300tag0
                                new Dialogue(Character.Johnny, "Are they ghost cows?", 10, ref Sprites, true),
                                // Unknown's302tag0
                                new Dialogue(Character.Unknown, "No.", 10, ref Sprites, true),
                                // Johnny's304tag0
                                new Dialogue(Character.Johnny, "Well then that just ain't natural.", 10, ref Sprites, true),
                                // Unknown's306tag0
                                new Dialogue(Character.Unknown, "I suspect it's the handiwork of rustlers.", 10, ref Sprites, true),
                                // Unknown's308tag0
                                new Dialogue(Character.Unknown, "I hear they have a hideout west of here where they plot their nefarious deeds.", 10, ref Sprites, true),
                                // Unknown's310tag0
                                new Dialogue(Character.Unknown, "Take care of them and I'll take care of you. Deal?", 10, ref Sprites, true),
                                // Johnny's312tag0
                                new Dialogue(Character.Johnny, "Deal.", 10, ref Sprites, true),
                                // Unknown's314tag0
                                new Dialogue(Character.Unknown, "Now these are some real mean characters. Are you sure you can handle it?", 10, ref Sprites, true),
                                // Johnny's316tag0
                                new Dialogue(Character.Johnny, "I'll worry about the shooting. You worry about the money.", 10, ref Sprites, true),
                                // Unknown's318tag0
                                new Dialogue(Character.Unknown, "Get to it, then!", 10, ref Sprites, true),
                                new EventCommands(ref Events.RustlerHunt, ref Events)
                            },
                            // No
                            new List<Dialogue>()
                            {
                                // Unknown's322tag0
                                new Dialogue(Character.Unknown, "Suit yourself.", 10, ref Sprites, true),
                            }
                        }, ref Sprites, ref Dialogues, ref Events)
                    },
                    new List<Dialogue>()
                    {
                        // Unknown's324tag0
                        new Dialogue(Character.Unknown, "What are you waiting for? Rustler's ridge is just east of here.", 10, ref Sprites, true),
                        // Unknown's326tag0
                        new Dialogue(Character.Unknown, "I heard you were the best. Now's your chance to prove it.", 10, ref Sprites, true)
                    },
                    new List<Dialogue>()
                    {
                        // Johnny's334tag0
                        new Dialogue(Character.Johnny, "Job's done.", 10, ref Sprites, true),
                        // Unknown's336tag0
                        new Dialogue(Character.Unknown, "You got them all?", 10, ref Sprites, true),
                        // Johnny's338tag0
                        new Dialogue(Character.Johnny, "Yeah sure I did.", 10, ref Sprites, true),
                        // Johnny's340tag0
                        new Dialogue(Character.Johnny, "At least, I think they were rustlers.", 10, ref Sprites, true),
                        // Unknown's342tag0
                        new Dialogue(Character.Unknown, "What do you mean? Did you see any cows?", 10, ref Sprites, true),
                        // Johnny's344tag0
                        new Dialogue(Character.Johnny, "Not exactly.", 10, ref Sprites, true),
                        // Unknown's346tag0
                        new Dialogue(Character.Unknown, "Was it at least west of here?", 10, ref Sprites, true),
                        // Johnny's348tag0
                        new Dialogue(Character.Johnny, "Well, I guess that depends on your definition of west.", 10, ref Sprites, true),
                        // Unknown's350tag0
                        new Dialogue(Character.Unknown, "What do you mean!?", 10, ref Sprites, true),
                        // Johnny's352tag0
                        new Dialogue(Character.Johnny, "Whoa there. You need to calm down.", 10, ref Sprites, true),
                        // Johnny's354tag0
                        new Dialogue(Character.Johnny, "I'm a gun for hire. Not a cartographer. You knew that when you hired me.", 10, ref Sprites, true),
                        // Unknown's356tag0
                        new Dialogue(Character.Unknown, "I guess you're right. Here, take these bottles of sarsaparilla.", 10, ref Sprites, true),
                        // Johnny's358tag0
                        new Dialogue(Character.Johnny, "There we go. Another happy customer.", 10, ref Sprites, true),
                        // Sarsaparilla's360tag0
                        new HitObjectCommands(new Item(Item.ItemType.Sarsaparilla, ref Sprites,
                            Background.GetCoordinate(16.9, 8.6), ref Johnny, ref myGameTime, ref Events, movementTrack), ref Objects),
                        // Sarsaparilla's360tag01
                        new HitObjectCommands(new Item(Item.ItemType.Sarsaparilla, ref Sprites,
                            Background.GetCoordinate(16.5, 9.2), ref Johnny, ref myGameTime, ref Events, movementTrack), ref Objects),
                        // Sarsaparilla's360tag02
                        new HitObjectCommands(new Item(Item.ItemType.Sarsaparilla, ref Sprites,
                            Background.GetCoordinate(16.9, 9.9), ref Johnny, ref myGameTime, ref Events, movementTrack), ref Objects),
                        // Quest
                        new EventCommands(ref Events.RustlerHunt, ref Events)
                    },
                    new List<Dialogue>()
                    {
                        // Unknown's782tag0
                        new Dialogue(Character.Unknown, "Thanks for your help. I think.", 10, ref Sprites, true),
                        // Johnny's783tag0
                        new Dialogue(Character.Johnny, "Just doing my job.", 10, ref Sprites, true)
                    }
                }, ref Dialogues, ref Events)
            }, ref Dialogues);
            // Tells the bald man which quest he belongs to, since the variable now refers to him,
            // the last civilian added.
            rocinante.CivilliansQuest = Events.RustlerHunt;

            // Exit trigger on the west edge
            Triggers.Add(exitTrigger1 = new Trigger(new Rectangle(0, 0, 40, Background.GetHeight()), true));
            // Draws the trigger area in NavajoWhite using the single-pixel sprite, so the exit is
            // visible on screen.
            exitTrigger1.HighlightTrigger(Color.NavajoWhite, Sprites.pixel);
            // Gives the new trigger the current track offset and Johnny's position; the casts to
            // int drop the fractions, e.g. (812.7, 300.2) becomes (812, 300).
            exitTrigger1.Update(moveTrack.Track, new Point((int)Johnny.position.X, (int)Johnny.position.Y));
            // Music starts only after the whole level is built.
            soundManager.setBGMusic(soundManager.AWellTravelledMan);
            // Set last, so the flag is raised only once every step above has completed.
            this.initialized = true;
        }

        #endregion

        #region Update Loop

        /// <summary>
        /// Assumes Initialize has run, since exitTrigger1, Dialogues and Interface are read here
        /// without null checks.
        /// </summary>
        public override void Update(double gameTime)
        {
            // Trigger Door
            if (exitTrigger1.triggered)
            {
                // Takes the trigger out of Triggers, then queues a task that opens the pause
                // screen's save screen when the player walks into the west strip.
                Triggers.Remove(exitTrigger1);
                Dialogues.Add(new TaskCommands(theTasks, true, Tasks.PauseScreen.SaveScreen));
            }

            // Bank level rules
            Interface.isBankLevel = true;

            // Update end of level stuff
            if (completed && !Dialogues.isRunning())
            {
                this.Complete(ref controls, ref Events);
            }
        }

        #endregion
    }
}
