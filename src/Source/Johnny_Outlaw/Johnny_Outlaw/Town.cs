/*
 * Builds and runs the town level. The constructor keeps the shared player, lists, interface and
 * managers it is handed. Initialize loads the map layers, enemies and objects from the "Town"
 * data, adds hand-placed props, a frame of edge walls, four talkable civilians and a left-edge
 * exit trigger. Update then polls that trigger and the completion flag. Initialize has to run
 * before Update, because exitTrigger1 and Dialogues are only created there. Several dialogue
 * branches are handed Events.HotelMembership or the player's Sarsaparilla count by ref, so what a
 * civilian says depends on that shared state when the talk runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace JohnnyOutlaw
{
    /// <summary>
    /// A Level whose scene is built in code on top of the map data files, with no per-frame
    /// movement or drawing of its own.
    /// </summary>
    class Town : Level
    {
        /// <summary>
        /// exitTrigger1 is built in Initialize and polled in Update to leave the level.
        /// </summary>
        Trigger exitTrigger1, exitTrigger2;

        /// <summary>
        /// The stored lists are the caller's own instances, so bullets, objects and enemies added
        /// by this level are the ones the rest of the game sees. moveTrack is bound to Johnny and
        /// the interface viewport rectangle.
        /// </summary>
        public Town(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            this.FiredBullets = bullets;
            this.Objects = objectlist;
            this.theEnemies = enemylist;
            this.Johnny = thePlayer;
            this.moveTrack = new MovementTrack(ref this.Johnny, ref Interface.ViewportRect);
            this.soundManager = sounds;
            this.Events = events;
            this.Sprites = sprites;
            this.TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            this.ScreenCode = 20;
            this.completed = false;
        }

        /// <summary>
        /// Rebuilds the whole scene each time it runs. completed is cleared first, so a level that
        /// was finished earlier does not complete again as soon as Update runs.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            this.completed = false;

            base.Initialize(graphics, ref gameTime);

            // Order matters here: Background must exist before its size is read and before
            // Foreground, which takes it by ref. The size feeds the ForeForeground grid, so a 3200
            // by 2400 map gives 40 by 30 cells after the divisions by 80.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("Town"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("Town", true), graphics, ref Triggers, ref Background, Events);
            ForeForeground = new ForerGroundReader().ReadIn("Town", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            // The player is reset before the camera track is placed, so the foot box below is
            // computed from the reset position. The track starts at the fixed offset (0, -908).
            this.Johnny.Reset();
            moveTrack.Track = Vector2.Zero;
            moveTrack.Track = new Vector2(0, -908);
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
            // Vector2 is a struct, so movementTrack and every later copy passed to readers and
            // civilians hold the track value as it is at this point.
            movementTrack = moveTrack.Track;
            new EnemyReader().ReadIn("Town", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("Town", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Only objects loaded from data are depth-sorted. The hotel props and edge walls added
            // after this line are appended unsorted.
            new DepthSorter().Sort(ref Objects);

            // Props are placed on the map grid through GetCoordinate. Fractional cells such as
            // 20.8 and 21.55 let the two counter pieces sit between grid lines.
            Objects.Add(new HitObjects(Sprites.HotelStairs, 0, Background.GetCoordinate(19, 8), true, false, false, true, ref Events, ref gameTime));
            Objects.Add(new HitObjects(Sprites.HotelCounter, 0, Background.GetCoordinate(20.8, 10), true, false, false, true, ref Events, ref gameTime));
            Objects.Add(new HitObjects(Sprites.HotelCounter2, 0, Background.GetCoordinate(21.55, 10), true, false, false, true, ref Events, ref gameTime));
            Objects.Add(new HitObjects(Sprites.PotCactus, 0, Background.GetCoordinate(17.2, 8.7), true, false, false, true, ref Events, ref gameTime));

            // Four one-pixel HitObjects frame the map: left, top, right and bottom. With a 3200 by
            // 2400 map, the right one is at x = 3200 and is 2400 tall.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // The queue is created before any civilian, because every DialogueBranch and
            // makeUsable call below takes it by ref.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);

            Civilian lucy;
            // Civilians are kept in theEnemies alongside real enemies. Each one is given its map
            // position and the copied movementTrack.
            theEnemies.Add(lucy = new Civilian(Sprites.Lucy, ref Sprites, 10, Background.GetCoordinate(30, 6.7), movementTrack, ref Events, ref theEnemies));
            List<Dialogue> lk = new List<Dialogue>();
            lk.Add(new Dialogue(Character.Johnny, "Hey there, pretty lady.", 10, ref Sprites, true));
            lk.Add(new Dialogue(Character.Lucy, "What'll it be?", 10, ref Sprites, true));
            // The branch carries four strings but only three outcome lists, and its first string
            // repeats the prompt line above. In order, the outcomes open the trading post shop,
            // run a longer conversation and say a short goodbye.
            lk.Add(new DialogueBranch(Character.Lucy, new List<string>() { "What'll it be?", "What's on tap?", "Just a friendly chat.", "Nevermind." },
                new List<List<Dialogue>>()
                {
                    new List<Dialogue>() { new InterfaceCommands(ref Interface, ShopType.TradingPost) },
                    new List<Dialogue>()
                    {
                        new Dialogue(Character.Lucy, "I don't have much interest in talking with a gun slinger like you.", 10, ref Sprites, true),
                        new Dialogue(Character.Lucy, "Doesn't matter if the whole town thinks you're a hero.", 10, ref Sprites, true),
                        new Dialogue(Character.Lucy, "Nothing good can come of you staying around.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "I perform a valuable service to the community.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "Besides, you seem to like Sheriff Prickleson just fine.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "I saw that fella shoot maybe a hundred bandits.", 10, ref Sprites, true),
                        new Dialogue(Character.Lucy, "George's gun is a toy.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "No kidding?", 10, ref Sprites, true),
                        new Dialogue(Character.Lucy, "You stay away from George. He doesn't need a bad influence like you.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "George is his own man. He'll do what he wants.", 10, ref Sprites, true),
                        new Dialogue(Character.Lucy, "Fine. Then I'm done talking to you Mr. Johnny.", 10, ref Sprites, true)
                    },
                    new List<Dialogue>()
                    {
                        new Dialogue(Character.Lucy, "Talk to you later, Johnny.", 10, ref Sprites, true)
                    }
                }, ref Sprites, ref Dialogues, ref Events));
            // Attaches the finished list, so nothing added to lk after this call is part of this
            // civilian's talk as built here.
            lucy.makeUsable(lk, ref Dialogues);

            Civilian bald;
            theEnemies.Add(bald = new Civilian(Sprites.BaldMan, ref Sprites, 10, Background.GetCoordinate(18, 9.5), movementTrack, ref Events, ref theEnemies));
            List<Dialogue> nate = new List<Dialogue>();
            // The top-level choice for this civilian is made from Events.HotelMembership, among
            // three outcome lists. The second list ends with EventCommands on that same event, and
            // the third nests a further branch on the player's inventory.
            nate.Add(new DialogueBranch(ref Events.HotelMembership,
                new List<List<Dialogue>>()
                {
                    new List<Dialogue>()
                    {
                        new Dialogue(Character.Unknown, "What a fine establishment. Everything is simply perfect.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "This hotel is perhaps the only redeeming quality this town has.", 10, ref Sprites, true)
                    },
                    new List<Dialogue>()
                    {
                        new Dialogue(Character.Unknown, "Hoh hoh. Don't you know? This establishment has standards!", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "You have a problem with me?", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "Far from it. I need men like you who are willing to get their hands dirty.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "I just don't need them in my hotels.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "You better watch what you say next.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "Now, now. If it means that much to you, I can help.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "Maxy may be discerning, but he might make exceptions.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "If, perhaps, enough credible people recommended you, he'd have no choice.", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "Alright, let's start with you.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "Well, first you have to do me a favor.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "I have a fondness for the drink, but cannot be seen near a saloon. My wife won't put up with it.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "Perhaps if you brought me a bottle of the finest sarsaparilla...", 10, ref Sprites, true),
                        new Dialogue(Character.Johnny, "Seems reasonable. A man needs his sarsaparilla, and I need a bed.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "Here, take this money. That should cover it.", 10, ref Sprites, true),
                        new Dialogue(Character.Unknown, "See you soon.", 10, ref Sprites, true),
                        new EventCommands(ref Events.HotelMembership, ref Events)
                    },
                    new List<Dialogue>()
                    {
                        new DialogueBranch(ref Johnny.Inventory.Sarsaparilla, 1,
                            new List<List<Dialogue>>()
                            {
                                new List<Dialogue>()
                                {
                                    // The inner branch compares the Sarsaparilla count with 1. Its
                                    // first list is the reply for not having the bottle, and its
                                    // second list is the hand-over scene.
                                    new Dialogue(Character.Unknown, "Well? Do you have it?", 10, ref Sprites, true),
                                    new Dialogue(Character.Johnny, "Nope.", 10, ref Sprites, true)
                                },
                                new List<Dialogue>()
                                {
                                    new Dialogue(Character.Johnny, "Here you go, pal. Drink up.", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "Ah yes. Excellent vintage. You have good taste, Johnny.", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "Perhaps you do belong in a hotel like this after all.", 10, ref Sprites, true),
                                    new Dialogue(Character.Johnny, "I did right by you. Now hold up your end of the bargain.", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "What exactly was my end, again?", 10, ref Sprites, true),
                                    new Dialogue(Character.Johnny, "You're gonna get me a room here.", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "Hm. Well perhaps I exaggerated when I said that was possible.", 10, ref Sprites, true),
                                    new Dialogue(Character.Johnny, "Get me a room or that's the last exaggeration you'll ever make.", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "Let's not be hasty. I have an idea.", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "Maxy is a bit hard nosed, but he has a soft spot for that saloon girl.", 10, ref Sprites, true),
                                    new Dialogue(Character.Johnny, "Miss Lucy?", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "Yes, yes. He'd do anything to hear a kind word from her.", 10, ref Sprites, true),
                                    new Dialogue(Character.Johnny, "Well she don't have too many kind words to spare.", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "You're a hero around here. You can do it!", 10, ref Sprites, true),
                                    new Dialogue(Character.Unknown, "Well, you can try.", 10, ref Sprites, true)
                                }
                            }, ref Dialogues, ref Events, true)
                    }
                }, ref Dialogues, ref Events));
            // The civilian is tied to the HotelMembership quest as well as to its dialogue.
            bald.makeUsable(nate, ref Dialogues);
            bald.CivilliansQuest = Events.HotelMembership;

            Civilian clerk;
            // The clerk reuses the BaldMan sprite at the hotel counter. Its first outcome also
            // runs EventCommands on HotelMembership, so talking to the clerk can change the same
            // state the other hotel guest reads.
            theEnemies.Add(clerk = new Civilian(Sprites.BaldMan, ref Sprites, 10, Background.GetCoordinate(21.6, 10.5), movementTrack, ref Events, ref theEnemies));
            List<Dialogue> clerkTalk = new List<Dialogue>();
            clerkTalk.Add(new DialogueBranch(ref Events.HotelMembership,
                new List<List<Dialogue>>()
                {
                    new List<Dialogue>()
                    {
                        new Dialogue(Character.Johnny, "Hey pal, got a room for the night?", 10, ref Sprites, true),
                        new Dialogue(Character.Nosepierre, "Gah! I suppose this is your idea of a joke?", 10, ref Sprites, true),
                        new Dialogue(Character.Nosepierre, "This hotel does not serve your kind of people. Get out of here immediately!", 10, ref Sprites, true),
                        new EventCommands(ref Events.HotelMembership, ref Events)
                    },
                    new List<Dialogue>()
                    {
                        new Dialogue(Character.Nosepierre, "Did I perhaps stutter?", 10, ref Sprites, true),
                        new Dialogue(Character.Nosepierre, "Get out!", 10, ref Sprites, true)
                    },
                    new List<Dialogue>()
                    {
                        new Dialogue(Character.Nosepierre, "Did I perhaps stutter?", 10, ref Sprites, true),
                        new Dialogue(Character.Nosepierre, "Get out!", 10, ref Sprites, true)
                    }
                }, ref Dialogues, ref Events));
            clerk.makeUsable(clerkTalk, ref Dialogues);

            Civilian samson;
            // Samson has no branching. Three lines always play and then open the same trading post
            // shop type used in lucy's first outcome.
            theEnemies.Add(samson = new Civilian(Sprites.Samson, ref Sprites, 10, Background.GetCoordinate(14, 10), movementTrack, ref Events, ref theEnemies));
            List<Dialogue> lizzie = new List<Dialogue>();
            lizzie.Add(new Dialogue(Character.Johnny, "Got anything good around here?", 10, ref Sprites, true));
            lizzie.Add(new Dialogue(Character.Samson, "Oh yeah, Johnny! And I got special discounts, just for you.", 10, ref Sprites, true));
            lizzie.Add(new Dialogue(Character.Samson, "It's the least I can do for the town hero!", 10, ref Sprites, true));
            lizzie.Add(new InterfaceCommands(ref Interface, ShopType.TradingPost));
            samson.makeUsable(lizzie, ref Dialogues);
            
            // The exit is a 40-pixel-wide strip at the left edge, covering the full map height. It
            // is highlighted in NavajoWhite with the pixel sprite and updated once against the
            // current track and player position, so its state is set before the first frame.
            Triggers.Add(this.exitTrigger1 = new Trigger(new Rectangle(0, 0, 40, this.Background.GetHeight()), true));
            exitTrigger1.HighlightTrigger(Color.NavajoWhite, Sprites.pixel);
            exitTrigger1.Update(moveTrack.Track, new Point((int)Johnny.position.X, (int)Johnny.position.Y));

            // The background track is set here rather than in the constructor, so each Initialize
            // restarts the town music.
            this.soundManager.setBGMusic(soundManager.AWellTravelledMan);

            // Set last, after every list, trigger and dialogue is in place.
            this.initialized = true;
        }

        /// <summary>
        /// Runs once per frame after Initialize.
        /// </summary>
        public override void Update(double gameTime)
        {
            if (exitTrigger1.triggered)
            {
                // Removing the trigger as soon as it fires means the save screen task is queued
                // only once, even if the triggered flag stays set.
                Triggers.Remove(exitTrigger1);
                // The save screen goes through the dialogue queue, so it waits behind any
                // conversation already running.
                Dialogues.Add(new TaskCommands(this.theTasks, true, Tasks.PauseScreen.SaveScreen));
            }
            // Set on every frame rather than once, so the flag is true again on the next frame if
            // anything else clears it.
            Interface.isBankLevel = true;

            if (completed && !Dialogues.isRunning())
            {
                // Completion waits until Dialogues is no longer running, so a queued conversation
                // or task is not cut off when the level ends.
                Complete(ref controls, ref Events);
            }
        }
    }
}
