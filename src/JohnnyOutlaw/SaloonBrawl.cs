/*
 * Runs the saloon brawl level in two stages. Initialize loads the saloon map and places the bar
 * door, Lucy, a melee enemy and thirteen civilians that each carry a melee enemy. It also
 * prebuilds five invader waves, each wrapped in its own Synchronizer, plus two side borders held
 * back until later. Update opens the door once only one civilian and no enemies remain, and gives
 * Lucy an event command that sets SpaceInvaderEvent. Once that trigger fires, every current
 * enemy's HP is zeroed and the borders and first wave are added; each later wave joins when the
 * previous synchronizer reports Finished. The weapon is forced to Inventory[1] before the event
 * and to Inventory[0] after it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class SaloonBrawl : Level
    {
        /// <summary>
        /// Civilian count that, with no enemies left, opens the bar and makes Lucy usable; 1 means
        /// a single civilian remains.
        /// </summary>
        private int minimumCivNum = 1;
        /// <summary>
        /// Base for the numbers handed to each civilian's AddEnemy below; it equals the fourteen
        /// civilians placed, Lucy included.
        /// </summary>
        private int maxCivNum = 14;
        private double endTimer;
        private Civilian Lucy;
        /// <summary>
        /// Added to Objects in Initialize; Update opens it for the second stage and closes it when
        /// the event fires.
        /// </summary>
        private Door BarOpening;
        /// <summary>
        /// Set by the EventCommands Lucy receives; its triggeredOnce flag marks the one-time setup
        /// in Update.
        /// </summary>
        private Trigger SpaceInvaderEvent;

        /// <summary>
        /// Each wave list is paired with a Synchronizer built from it; a wave enters theEnemies
        /// only after the previous synchronizer reports Finished.
        /// </summary>
        private Synchronizer InvaderSynch;
        private List<Enemies> FirstInvaders;
        private Synchronizer Invader2Synch;
        private List<Enemies> SecondInvaders;
        private Synchronizer Invader3Synch;
        private List<Enemies> ThirdInvaders;
        private Synchronizer Invader4Synch;
        private List<Enemies> FourthInvaders;
        private Synchronizer Invader5Synch;
        private List<Enemies> FifthInvaders;

        /// <summary>
        /// Side walls built in Initialize but added to Objects only when the event fires, at the x
        /// positions of columns 4 and 10.
        /// </summary>
        private HitObjects LeftBorder;
        private HitObjects RightBorder;

        /// <summary>
        /// Stores the shared references so Initialize fills the lists the rest of the game uses;
        /// ScreenCode 14 identifies this screen.
        /// </summary>
        public SaloonBrawl(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
            : base()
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
            ScreenCode = 14;
            completed = false;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            base.Initialize(graphics, ref gameTime);
            // The background is loaded first because its width and height size the foreground
            // layers and readers.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("Saloon"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();
            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("Saloon", true), graphics, ref Triggers, ref Background, Events);
            // Pixel sizes divided by 80 give tile counts.
            ForeForeground = new ForerGroundReader().ReadIn("Saloon", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            Johnny.Reset();
            moveTrack.Reset();
            // Track starts at 600 minus the map height, e.g. a 1400-pixel map gives (0, -800).
            moveTrack.Track = new Vector2(0, (-Background.GetHeight() + 600));
            // Vector2 is a struct, so movementTrack holds a copy of the track at this moment;
            // every enemy built below receives this value.
            movementTrack = moveTrack.Track;
            new EnemyReader().ReadIn("Saloon", ref theEnemies, ref Objects, ref Sprites, ref Events, ref Johnny, movementTrack, BackgroundHeight, ref myGameTime, ref controls, ref Background,
                this);
            new ObjectReader().ReadIn("Saloon", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);
            // Sorted before the walls are appended, so the walls stay at the end.
            new DepthSorter().Sort(ref Objects);
            // Four 1-pixel walls enclose the map edges.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));

            // Door at tile (9, 1.85); as a HitObjects entry it takes part in collision.
            Objects.Add((HitObjects)(BarOpening = new Door(Sprites.SaloonOpening, true, false, Background.GetCoordinate(9, 1.85), ref Events, ref myGameTime, false, ref Johnny)));
            // Lucy is kept so Update can check her dialogue state and hand her the event.
            theEnemies.Add(Lucy = new Civilian(Sprites.Lucy, ref Sprites, 5, Background.GetCoordinate(5.5, 1.5), movementTrack, ref Events, ref theEnemies));

                theEnemies.Add(new MeleeEnemy(6, ref Sprites, 5, Background.GetCoordinate(6, 7), movementTrack, ref Events, ref Johnny));
                Civilian Nick;
                // Each civilian gets a MeleeEnemy with a zero position through AddEnemy, along
                // with enemyCount and EnemySpawnList. The number passed is maxCivNum minus an
                // offset, from 14 down to 4, so changing maxCivNum shifts all of them.
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(9, 5), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(6, ref Sprites, 5, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 1, ref enemyCount, EnemySpawnList);
                // Animate(8, true) is applied only to the first four of these civilians.
                Nick.SpriteSheet.Animate(8, true);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(9.3, 6.6), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(6, ref Sprites, 5, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum, ref enemyCount, EnemySpawnList);
                Nick.SpriteSheet.Animate(8, true);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(4, 4.4), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(6, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 2, ref enemyCount, EnemySpawnList);
                Nick.SpriteSheet.Animate(8, true);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(9, 8), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(6, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 2, ref enemyCount, EnemySpawnList);
                Nick.SpriteSheet.Animate(8, true);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(10.5, 6), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(6, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 4, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(3.5, 7), movementTrack, ref Events, ref theEnemies));
                // This and several later carried enemies use 21 as the first constructor argument
                // instead of 6.
                Nick.AddEnemy(new MeleeEnemy(21, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 5, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(9.5, 3.5), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(6, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 6, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(4, 8.0), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(21, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 6, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(3.5, 4.2), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(21, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 8, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(3.2, 9.1), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(21, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 8, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(9, 3.1), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(6, ref Sprites, 6, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 10, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(11, 4), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(21, ref Sprites, 5, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 10, ref enemyCount, EnemySpawnList);
                theEnemies.Add(Nick = new Civilian(Sprites.Nicknuckle, ref Sprites, 5, Background.GetCoordinate(10, 2), movementTrack, ref Events, ref theEnemies));
                Nick.AddEnemy(new MeleeEnemy(21, ref Sprites, 5, new Vector2(), movementTrack, ref Events, ref Johnny), maxCivNum - 10, ref enemyCount, EnemySpawnList);

            // The trigger exists before Update runs, so Lucy's command can reference it there.
            SpaceInvaderEvent = new Trigger();
            // First wave: nine invaders in a three-by-three block at columns 6 to 8 and rows 7 to
            // 9, all built with the movementTrack copy from above.
            FirstInvaders = new List<Enemies>() { 
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(7, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(8, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(6, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(8, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6, 9), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7, 9), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(8, 9), movementTrack, ref Events, ref myGameTime)};
            InvaderSynch = new Synchronizer(FirstInvaders);

            // Second wave uses the same nine positions with a different mix of first arguments.
            SecondInvaders = new List<Enemies>() { 
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(8, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(7, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(8, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(6, 9), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7, 9), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(8, 9), movementTrack, ref Events, ref myGameTime)};
            Invader2Synch = new Synchronizer(SecondInvaders);

            // Third wave: twelve invaders, four columns from 5.5 to 8.5 over rows 7 to 9.
            ThirdInvaders = new List<Enemies>() { 
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(5.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(8.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(5.5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6.5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7.5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(13, ref Sprites, 3, Background.GetCoordinate(8.5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(5.5, 9), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6.5, 9), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7.5, 9), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(8.5, 9), movementTrack, ref Events, ref myGameTime)};
            Invader3Synch = new Synchronizer(ThirdInvaders);

            // Fourth wave: eight invaders over rows 7 and 8 of the same columns.
            FourthInvaders = new List<Enemies>() { 
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(5.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(8.5, 7), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(0, ref Sprites, 3, Background.GetCoordinate(5.5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(6.5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 3, Background.GetCoordinate(7.5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(0, ref Sprites, 3, Background.GetCoordinate(8.5, 8), movementTrack, ref Events, ref myGameTime)};
            Invader4Synch = new Synchronizer(FourthInvaders);

            // Fifth wave: five invaders with third arguments of 6, 20 and 5 instead of the 3 used
            // in earlier waves.
            FifthInvaders = new List<Enemies>() { 
                        new InvaderEnemies(6, ref Sprites, 6, Background.GetCoordinate(6, 7.2), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(2, ref Sprites, 20, Background.GetCoordinate(6.4, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(6, ref Sprites, 6, Background.GetCoordinate(7, 7.2), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(0, ref Sprites, 5, Background.GetCoordinate(5, 8), movementTrack, ref Events, ref myGameTime),
                        new InvaderEnemies(0, ref Sprites, 5, Background.GetCoordinate(8, 8), movementTrack, ref Events, ref myGameTime)};
            Invader5Synch = new Synchronizer(FifthInvaders);
                        
            // Both borders start at row 2 and run the full map height.
            LeftBorder = new HitObjects(new Vector2(Background.GetX(4), Background.GetY(2)), 1, BackgroundHeight);
            RightBorder = new HitObjects(new Vector2(Background.GetX(10), Background.GetY(2)), 1, BackgroundHeight);

            // Dialogues must exist before Update, which calls isRunning and passes it to Lucy.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            soundManager.setBGMusic(soundManager.Ragtime);
            initialized = true;
        }
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
        }
        public override void Update(double gameTime)
        {
            // E.g. with Lucy as the last civilian (count 1) and no enemies, the door opens; the
            // block is skipped once Lucy.hasDialogues is true.
            if (minimumCivNum == enemyCount.Civillians && enemyCount.Enemies == 0 && !Lucy.hasDialogues)
            {
                BarOpening.Open();
                // Her only entry is an EventCommands tied to SpaceInvaderEvent.
                Lucy.makeUsable(new List<Dialogue>() { new EventCommands(ref SpaceInvaderEvent) }, ref Dialogues);
            }
            if (SpaceInvaderEvent.triggered)
            {
                // One-time setup, guarded by triggeredOnce.
                if (!SpaceInvaderEvent.triggeredOnce)
                {
                    BarOpening.Close();
                    SpaceInvaderEvent.triggeredOnce = true;

                    // Every enemy present, civilians included, is set to 0 HP before the first
                    // wave is appended, so the new invaders are not caught by this loop.
                    foreach (Enemies invader in theEnemies)
                        invader.HP = 0;

                    // Invaders were built with the Initialize-time track, so each is given the
                    // current movementTrack before joining.
                    foreach (Enemies invader in FirstInvaders)
                        invader.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);

                    theEnemies.AddRange(FirstInvaders);
                    Objects.Add(LeftBorder);
                    Objects.Add(RightBorder);
                }
                // InvaderSynch.Finished is read before this frame's InvaderSynch.Update at the end
                // of the block.
                if (InvaderSynch.Finished)
                {
                    // The wave is added only while its synchronizer is not yet initialized; after
                    // that, it is only updated each frame.
                    if (!Invader2Synch.initialized)
                    {
                        theEnemies.AddRange(SecondInvaders);
                        foreach (Enemies invader in SecondInvaders)
                            invader.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                    }
                    Invader2Synch.Update(movementTrack, gameTime);
                }
                // On every frame after the event, the weapon is forced back to Inventory[0] and
                // SpaceInvaderJohnny is set.
                controls.currentWeapon = controls.Inventory[0];
                Johnny.SpaceInvaderJohnny = true;
                InvaderSynch.Update(movementTrack, gameTime);
            }
            else
            {
                // Until the event fires, weapon swapping is blocked and Inventory[1] is forced
                // each frame.
                controls.BlockWeaponswap = true;
                controls.currentWeapon = controls.Inventory[1];
            }
            // Waves three to five chain the same way outside the trigger block; each starts only
            // after the wave before reports Finished.
            if (Invader2Synch.Finished)
            {
                if (!Invader3Synch.initialized)
                {
                    theEnemies.AddRange(ThirdInvaders);

                    foreach (Enemies invader in ThirdInvaders)
                        invader.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                }
                Invader3Synch.Update(movementTrack, gameTime);
            }
            if (Invader3Synch.Finished)
            {
                if (!Invader4Synch.initialized)
                {
                    theEnemies.AddRange(FourthInvaders);
                    foreach (Enemies invader in FourthInvaders)
                        invader.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                }
                Invader4Synch.Update(movementTrack, gameTime);
            }
            if (Invader4Synch.Finished)
            {
                if (!Invader5Synch.initialized)
                {
                    theEnemies.AddRange(FifthInvaders);
                    foreach (Enemies invader in FifthInvaders)
                        invader.UpdateMovementTrack(movementTrack, gameTime, ref Johnny);
                }
                // The fifth wave is the last in the chain; nothing in Update reads its Finished
                // state.
                Invader5Synch.Update(movementTrack, gameTime);
            }
            // Complete is called once completed is set and no dialogue is running.
            if (completed)
                if (!Dialogues.isRunning())
                {
                    Complete(ref controls, ref Events);
                }
        }
    }
}
