/*
 * Runs a stealth level. Initialize loads the JacksonsPost maps, enemies and objects, places the
 * player, walls in the map, queues the intro dialogue, and sets up a locked chest whose contents
 * depend on quest progress. Update then charges enemy alerts against the player's alert lives and
 * sets the player's HP to 0 when they run out. Five time units after the chest reaches zero HP and
 * its item is no longer alive, and once the dialogue queue is idle, Update completes the level.
 * QuestChest exists only after Initialize, so Update must not run before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JohnnyOutlaw
{
    class JacksonsPost : Level
    {
        /// <summary>
        /// The constructor only stores the shared references passed in; level content is built
        /// later in Initialize.
        /// </summary>
        public JacksonsPost(ref Player thePlayer, Microsoft.Xna.Framework.Content.ContentManager theContent, ref Controls controls,
        ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot,
            ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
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
            ScreenCode = 19;
            completed = false;
        }

        public override void Initialize(Microsoft.Xna.Framework.GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            // completed is cleared again so that a repeated Initialize starts the level
            // unfinished.
            completed = false;
            base.Initialize(graphics, ref gameTime);
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("JacksonsPost"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("JacksonsPost", true), graphics, ref Triggers, ref Background, Events);
            ForeForeground = new ForerGroundReader().ReadIn("JacksonsPost", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);
            Johnny.Reset();
            Johnny.position.X = 170;
            Johnny.position.Y = 200;
            // The foot box is recomputed after the position is set; computed earlier, it would
            // stay at the old spot.
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
            moveTrack.Track = Microsoft.Xna.Framework.Vector2.Zero;
            new EnemyReader().ReadIn("JacksonsPost", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background, this);
            new ObjectReader().ReadIn("JacksonsPost", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Loaded objects are depth-sorted first, so the four boundary walls added next sit at
            // the end of the list.
            new DepthSorter().Sort(ref Objects);
            // These four one-pixel-thick hit objects line the left, top, right and bottom edges of
            // the background.
            Objects.Add(new HitObjects(new Microsoft.Xna.Framework.Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Microsoft.Xna.Framework.Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Microsoft.Xna.Framework.Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Microsoft.Xna.Framework.Vector2(0, BackgroundHeight), BackgroundWidth, 1));
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            Dialogues.Add(new InterfaceCommands(ref Interface, 150, 2, Microsoft.Xna.Framework.Color.Black));
            Dialogues.Add(new InterfaceCommands(ref Interface, "Stealth Mission!", 4));
            Dialogues.Add(new Dialogue(1));
            Dialogues.Add(new Dialogue(Character.Unknown, "In this mission, alerting three enemies will fail the mission.", 8, ref Sprites, true));
            Dialogues.Add(new InterfaceCommands(ref Interface, controls.keyDatabase.UseKey2, 8, "Take Hostage", true));
            Dialogues.Add(new Dialogue(Character.Unknown, "Take enemies hostage to dispatch them without using up an Alert Life.", 8, ref Sprites, true));
            Dialogues.Add(new Dialogue(Character.Unknown, "Retrieve the item from the chest to complete the mission!", 8, ref Sprites, true));
            Dialogues.Add(new InterfaceCommands(ref Interface, 0, 1, Microsoft.Xna.Framework.Color.Black));


            // Before phase 3 of MerchantsHelpGood the chest holds the quest item; from phase 3 on
            // it holds BiggestGold.
            if (Events.MerchantsHelpGood.Phase < 3)
            {
                Objects.Add(QuestChest = new LockedChest(Sprites.Lockedchest, Item.ItemType.QuestItem, 1, Background.GetCoordinate(17, 7), ref Johnny, ref Sprites, ref Objects, ref Events,
                    ref myGameTime, false, ref Background, ref theEnemies));
                // The chest's own item is taken out of Objects and replaced by a quest item at the
                // chest's centre, which also receives the interface, the quest event and the
                // dialogue queue.
                Objects.Remove(QuestChest.theItem);
                QuestChest.theItem = null;
                Objects.Add(QuestChest.theItem = new Item(Item.ItemType.QuestItem, ref Sprites,
                    new Microsoft.Xna.Framework.Vector2(QuestChest.objectRect.Center.X, QuestChest.objectRect.Center.Y), ref Johnny, ref myGameTime, ref Events, movementTrack, ref Interface, Events.MerchantsHelpGood, ref Dialogues));
            }
            else
            {
                Objects.Add(QuestChest = new LockedChest(Sprites.Lockedchest, Item.ItemType.BiggestGold, 1, Background.GetCoordinate(17, 7), ref Johnny, ref Sprites, ref Objects, ref Events,
                    ref myGameTime, false, ref Background, ref theEnemies));
            }
            

            soundManager.setBGMusic(soundManager.TheDark);

            initialized = true;
        }

        public override void Update(double gameTime)
        {
            // Each frame the alert event has fired costs one alert life, and reaching zero or
            // below sets the player's HP to 0.
            if (Events.EnemyIsAlerted.wasTriggered)
                Johnny.Alerts -= 1;
            Interface.ShowAlertLife = true;
            if (Johnny.Alerts <= 0)
                Johnny.HP = 0;

            // The completed flag makes this block run once, so the victory messages are queued
            // once and every remaining enemy has its HP set to 0.
            if (QuestChest.HP == 0 && !QuestChest.theItem.alive && !completed)
            {
                foreach (Enemies theEnemy in theEnemies)
                    theEnemy.HP = 0;
                Dialogues.Add(new InterfaceCommands(ref Interface, "Job Complete!", 3));
                Dialogues.Add(new EventCommands(ref soundManager.ManVictory, ref soundManager));
                completed = true;
                // endTimer is in the same units as the gameTime argument.
                endTimer = gameTime + 5;
            }

            // The level completes only after the queued messages finish and the timer has passed.
            if (completed && !Dialogues.isRunning() && endTimer <= gameTime)
            {
                Complete(ref controls, ref Events);
            }

        }

        /// <summary>
        /// This is set when the level is won and compared with gameTime in Update.
        /// </summary>
        double endTimer;
        /// <summary>
        /// The chest is created in Initialize; Update reads its HP and its item.
        /// </summary>
        LockedChest QuestChest;

        
    }
}
