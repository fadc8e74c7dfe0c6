/*
 * Builds and runs the Coyote Canyon level. Initialize loads the map layers and reads enemies and
 * objects from level data. It then places hand-positioned pieces: doors, triggers, a bullet
 * spawner, the boss spawner, the stagecoach, the rifleman, a gunsmith civilian and a hostage
 * bandit. Update acts on those triggers every frame: the first gauntlet trigger starts the spawner
 * and later ones re-aim it, the boss trigger queues a cutscene and starts the spawner fight, and
 * the rifleman's HP reaching zero completes the level. Triggers, enemies, objects and dialogues
 * sit in lists shared by reference with the rest of the game. Initialize must run before Update or
 * LoadCP, because both read fields that only Initialize creates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace JohnnyOutlaw
{
    class CoyoteCanyon : Level
    {
        /// <summary>
        /// BulletEvent starts the gauntlet and gates the rest of it. Event2 to Event6 each re-aim
        /// the spawner once, and EndBulletSpawn shuts the gauntlet off.
        /// </summary>
        Trigger BulletEvent, Event2, Event3, Event4, Event5, Event6, EndBulletSpawn;
        BulletSpawner BulletSpawn1;
        Trigger EventBOSS;
        EnemySpawner BossSpawner;
        RaginStageman StageCoach;
        RifleMan RifleMan;
        Sespe Sespe;
        /// <summary>
        /// Guards Complete so it runs once after the rifleman's HP hits zero; Initialize resets it,
        /// so a replayed level can complete again.
        /// </summary>
        bool completed;
        Civilian George;
        /// <summary>
        /// Only stores the shared game objects; nothing level-specific exists until Initialize.
        /// ScreenCode 12 is the value LoadCP compares with the saved checkpoint level.
        /// </summary>
        public CoyoteCanyon(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist,
                            ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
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
            ScreenCode = 12;
        }

        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
            completed = false;
            base.Initialize(graphics, ref gameTime);

            // The background is read first because its width and height size the foreground, the
            // fore-foreground and every tile coordinate below. The later layers also add their own
            // triggers to the shared Triggers list.
            Background = new Background(Sprites.TileLoader, new MapReader().ReadIn("CoyoteCanyon"), ref Objects, graphics, Events);
            BackgroundHeight = Background.GetHeight();
            BackgroundWidth = Background.GetWidth();

            Foreground = new Background(Sprites.TileLoader, new MapReader().ReadIn("CoyoteCanyon", true), graphics, ref Triggers, ref Background, Events);

            ForeForeground = new ForerGroundReader().ReadIn("CoyoteCanyon", Sprites.TileLoader, BackgroundWidth / 80, BackgroundHeight / 80, graphics, ref Triggers, Events);
      
            Events.setBGHeight(BackgroundHeight, BackgroundWidth);

            Johnny.Reset();
            // Starts the camera at the bottom of the map: the track's Y is the map height less
            // 600, made negative, so a 4000-high map gives -3400. movementTrack then takes a copy
            // of that Vector2, not a live link to it.
            moveTrack.Track = new Vector2(0, -BackgroundHeight + 600);
            Johnny.position.Y += 200;
            movementTrack = moveTrack.Track;

            // Data-driven enemies and objects are read before the hand-placed ones, so the
            // scripted enemies end up later in theEnemies.
            new EnemyReader().ReadIn("CoyoteCanyon", ref theEnemies, ref Objects, ref Sprites, ref Events,ref Johnny , Vector2.Zero,BackgroundHeight, ref myGameTime, ref controls, ref Background,this);
            new ObjectReader().ReadIn("CoyoteCanyon", ref Objects, ref ObjectSpawnList, ref Sprites, ref Events, ref Johnny, ref theEnemies, BackgroundHeight, ref controls, ref myGameTime, ref CPList, ref Background);

            // Four one-unit strips run along the left, top, right and bottom edges of the map,
            // fencing in everything that collides with hit objects.
            Objects.Add(new HitObjects(new Vector2(0, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, 0), BackgroundWidth, 1));
            Objects.Add(new HitObjects(new Vector2(BackgroundWidth, 0), 1, BackgroundHeight));
            Objects.Add(new HitObjects(new Vector2(0, BackgroundHeight), BackgroundWidth, 1));
            // The door's Y is row 107 pushed down by the door's own hitbox height.
            Objects.Add(new Door(Sprites.AdobeDoor, 1, new Vector2(Background.GetX(3),Background.GetY(107) + Sprites.AdobeDoor.HitBox(Background.GetCoordinate(0,0)).Height), 
                                    ref Events, ref myGameTime, false, ref controls, ref Sprites, ref Johnny));
            Objects.Add(new ExplodableObject(Sprites.CoyoteSign, new Vector2(Background.GetX(9) + 40, Background.GetY(101) + 40), ref Events, ref gameTime));
            
            // The opening queue is built fresh on each Initialize; LoadCP clears it again when
            // resuming from a checkpoint in this level.
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
            Dialogues.Add(new Dialogue(1, ref Sprites,false, Color.White));
            Dialogues.Add(new InterfaceCommands(ref Interface, "- Coyote Canyon -",4));
           
           
            // Aimed at column 7 between rows 83 and 55, with Y taken as the map height minus GetY;
            // Event2 later re-applies exactly these values. It fires nothing until Update starts
            // calling it.
            BulletSpawn1 = new BulletSpawner(BulletSpawner.BulletType.normal, Sprites.enemyBullet, new Vector2(Background.GetX(7) + 15, Background.GetHeight() - Background.GetY(83)), new Vector2(Background.GetX(7) + 15, Background.GetHeight() - Background.GetY(55)), new Vector2(32,
                0), 6, 1, .1, ref Events,true,true);

            // Event2 to Event6 only take effect while BulletEvent stays triggered, because Update
            // checks them inside its block.
            Triggers.Add(BulletEvent = new Trigger(Background.GetRectangle(7, 74, 3, .5)));
            Triggers.Add(Event2 = new Trigger(Background.GetRectangle(6, 76, 4, 1), true));
            Triggers.Add(Event3 = new Trigger(Background.GetRectangle(7, 79, 4, 2), true));
            Triggers.Add(Event4 = new Trigger(Background.GetRectangle(6, 83, 4, 2), true));
            Triggers.Add(Event5 = new Trigger(Background.GetRectangle(6, 86, 4, 1), true));
            Triggers.Add(Event6 = new Trigger(Background.GetRectangle(7, 92, 16, 1), true));
            Triggers.Add(EndBulletSpawn = new Trigger(Background.GetRectangle(7, 107, 16, 1)));
            // The boss trigger is a fixed 480 by 120 rectangle starting at column 10, not a
            // tile-sized rectangle like the others.
            Triggers.Add(EventBOSS = new Trigger(new Rectangle(Background.GetX(10), Background.GetHeight() - Background.GetY(122), 480,120)));
            // Two spawn points: one 40 units off the map's left edge, and one just past column 24.
            // enemyCount is passed by reference so the spawner can keep it current.
            BossSpawner = new EnemySpawner(new List<Spawner>() { 
                new Spawner(new Vector2(-40, Background.GetHeight() - Background.GetY(128)),new Rectangle(0,
                    Background.GetHeight() - Background.GetY(128),160,160),3),
                 new Spawner(new Vector2(Background.GetX(24) + 30, Background.GetHeight() - Background.GetY(129)),new Rectangle(Background.GetX(24),
                    Background.GetHeight() - Background.GetY(129),160,240),2)}, 3,10,3,ref enemyCount);

            // The stagecoach has to exist before RifleMan, which takes a reference to it. It stays
            // passive until phase 2 gives it destinations.
            theEnemies.Add(StageCoach = new RaginStageman(ref Sprites, 1,
                new Vector2(1, Background.GetHeight() - Background.GetY(132)), movementTrack, ref Events, ref theEnemies,
                ref EnemySpawnList, ref myGameTime,ref CurrentEnemies, controls.Difficulty));
            StageCoach.PassiveMode = true;
            theEnemies.Add(RifleMan = new RifleMan(ref Sprites, 60, Vector2.Zero, movementTrack, ref Events, ref StageCoach, ref theEnemies,ref Background,ref Interface, controls.Difficulty));
            // Talking to George plays two gunsmith lines and then opens the gunsmith shop; Update
            // keeps him at full health.
            theEnemies.Add(George = new Civilian(Sprites.Gunsmith, ref Sprites, 5, Background.GetCoordinate(2.5, 107), movementTrack, ref Events, ref theEnemies));
            George.makeUsable(new List<Dialogue>() { new Dialogue(Character.Gunsmith, "You fixin' to go into the canyon?",10,ref Sprites),
                    new Dialogue(Character.Gunsmith, "I might be able to help you, for a price.",10,ref Sprites), new InterfaceCommands(ref Interface,ShopType.Gunsmith)}, ref Dialogues);

            soundManager.setBGMusic(soundManager.ManMountain);
            soundManager.ForceVolume(.3f);
            SightEnemies e;
            theEnemies.Add(e =  new SightEnemies(0, ref Sprites, 5, new Vector2(Background.GetX(23), Background.GetY(75)), movementTrack, 
                    ref Events, ref Johnny));
            // The bandit's lines form an exchange with Johnny. The final true is passed through to
            // AddHostageDialogues unchanged.
            e.AddHostageDialogues(new List<Dialogue>() { new Dialogue(Character.Johnny, "Information. Now.", 10, ref Sprites), new Dialogue(Character.RedBandit, "Heh. Information? You'll never make it through the canyon.", 10,ref Sprites),
                    new Dialogue(Character.RedBandit, "Heck, even if you do get out alive you won't get past our best man.",10,ref Sprites),
                    new Dialogue(Character.Johnny, "And why not?",10,ref Sprites),
                    new Dialogue(Character.RedBandit, "Because he's already got the new weapons from Fort Talon.",10,ref Sprites),
                    new Dialogue(Character.RedBandit, "Army grade rifles.",10,ref Sprites),
                    new Dialogue(Character.RedBandit, "You can dodge these revolvers, but you can never dodge a rifle. Never.", 10, ref Sprites),
                    new Dialogue(Character.Johnny, "Never ever?",10,ref Sprites),
                    new Dialogue(Character.RedBandit, "Never ever! That's the beauty of it!",10,ref Sprites),
                    new Dialogue(Character.Johnny, "Guess I'll just have to use cover.",10,ref Sprites),
                    new Dialogue(Character.Johnny, "Alright. I'm done with you.",10,ref Sprites) }, true);
           
            initialized = true;
        }
        /// <summary>
        /// Skips the intro when resuming here. Any checkpoint past 0 drops the queued opening
        /// dialogue, and any past 1 also removes the gauntlet trigger so it cannot start again.
        /// Checkpoint 1 keeps the gauntlet; checkpoint 2 does not.
        /// </summary>
        public override void LoadCP(ref SaveData Data)
        {
            base.LoadCP(ref Data);
            if ((Data.CheckPointedLevel == ScreenCode) && (Data.CheckPointNum > 0))
            {
                Dialogues.DialogueList.Clear();
            }
            if ((Data.CheckPointedLevel == ScreenCode) && (Data.CheckPointNum > 1))
            {
                Triggers.Remove(BulletEvent);
            }
        }
        public override void Update(double gameTime)
        {
            // Restored every frame, so nothing in the level can kill the gunsmith.
            George.HP = George.MaxHP;
            George.alive = true;
            if (BulletEvent.triggered)
            {
                // triggeredOnce is cleared right after queuing the bandit's line. The line is
                // therefore added once, even though this block runs every frame while BulletEvent
                // stays triggered.
                if (BulletEvent.triggeredOnce)
                {
                    Dialogues.Add(new Dialogue(Character.Bandit, "Alright fellas, NOBODY gets through this canyon! Now FIRE!!!!",10,ref Sprites));
                    BulletEvent.triggeredOnce = false;
                }
                // Firing waits while any dialogue runs, including the bandit's line just queued.
                if (!Dialogues.isRunning())
                {
                    BulletSpawn1.Update(ref FiredBullets, gameTime, movementTrack);
                }
                // Each re-aim clears its own trigger's flag, so the remap happens once per entry
                // instead of every frame.
                if (Event2.triggered)
                {
                    BulletSpawn1.Remap(new Vector2(Background.GetX(7) + 15, Background.GetHeight() - Background.GetY(83)), new Vector2(Background.GetX(7) + 15, Background.GetHeight() - Background.GetY(55)), new Vector2(32,
    0), 6, 1, .1);
                    Event2.triggered = false;
                }
                if (Event3.triggered)
                {
                    BulletSpawn1.Remap(new Vector2(Background.GetX(10) - 30, Background.GetHeight() - Background.GetY(85)), new Vector2(Background.GetX(10) - 30, Background.GetHeight() - Background.GetY(55)), new Vector2(-30,
                        0), 6, 1, .1);
                    Event3.triggered = false;
                }
                if (Event4.triggered)
                {
                    // From Event4 on, the spawner sits at a fixed X of 510, and its far end is a
                    // literal offset from the map height rather than a tile row.
                    BulletSpawn1.Remap(new Vector2(510, Background.GetHeight() - Background.GetY(90)), new Vector2(510, Background.GetHeight() - 3330), new Vector2(34,
                        6), 5, 1.5, 0);
                    Event4.triggered = false;
                }
                if (Event5.triggered)
                {
                    BulletSpawn1.Remap(new Vector2(510, Background.GetHeight() - Background.GetY(95)), new Vector2(510, Background.GetHeight() - 2970), new Vector2(34,
                        6), 5, 1.5, 0);
                    // Event6 later raises ExtraTime from 2 to 10.
                    BulletSpawn1.ExtraTime = 2;
                    Event5.triggered = false;
                }
                if (Event6.triggered)
                {
                    BulletSpawn1.Remap(new Vector2(510, Background.GetHeight() - Background.GetY(111)), new Vector2(510, Background.GetHeight() - 2970), new Vector2(34,
                        6), 5, 1.5, 0);
                    BulletSpawn1.ExtraTime = 10;
                    Event6.triggered = false;
                }
                // Clearing BulletEvent ends this whole block, stopping both the firing and the
                // re-aims. Removing it from Triggers keeps it from being triggered again.
                if (EndBulletSpawn.triggered)
                {
                    BulletEvent.triggered = false;
                    Triggers.Remove(BulletEvent);
                }
            }
            // Runs once: the trigger is cleared and removed at the end of this block.
            if (EventBOSS.triggered)
            {
                // Every enemy except the boss cast is killed, so the arena starts empty.
                foreach (Enemies a in theEnemies)
                {
                    if (a != RifleMan && a != StageCoach && a != Sespe)
                        a.ForceDeath();
                }
                // Resets the boss cast's HP, wherever it stood, before the fight.
                RifleMan.HP = 60;
                StageCoach.HP = 1;
                // The cutscene plays from the queue in order. The steps are: interface command,
                // pause, Johnny's line, pause, a walk that keeps his X and only moves him to row
                // 125, pan to column 6, walk to column 13, interface command, the coach driving
                // 1000 units right, and a pan back to column 13.
                Dialogues.Add(new InterfaceCommands(ref Interface, (byte)0, 3));
                Dialogues.Add(new Dialogue());
                Dialogues.Add(new Dialogue(Character.Johnny, "Well, well, Johnny. Looks like you've gone and stirred up the hornets' nest.",5,ref Sprites));
                Dialogues.Add(new Dialogue());
                Dialogues.Add(new JohnnyCommands(new List<Vector2>() { new Vector2(Johnny.center.X - movementTrack.X, Background.GetHeight() - Background.GetY(125)) }, ref moveTrack, ref Johnny));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(Background.GetX(6), Background.GetHeight() - Background.GetY(130)), 1, 5));
                Dialogues.Add(new Dialogue(2));
                Dialogues.Add(new JohnnyCommands(new List<Vector2>() { new Vector2(Background.GetX(13), Background.GetHeight() - Background.GetY(128)) }, ref moveTrack, ref Johnny));
                Dialogues.Add(new InterfaceCommands(ref Interface,100,4));
                Dialogues.Add(new Dialogue());
                Dialogues.Add(new EnemyCommands(StageCoach, new Vector2(StageCoach.position.X - movementTrack.X + 1000, StageCoach.CollisionRect.Center.Y - movementTrack.Y)));
                Dialogues.Add(new Dialogue(3));
                Dialogues.Add(new CameraCommands(moveTrack, new Vector2(Background.GetX(13), Background.GetHeight() - Background.GetY(130)), 0, 2));
                Dialogues.Add(new Dialogue(13));
                Dialogues.Add(new InterfaceCommands(ref Interface, ref Dialogues,false));

                // The cue plays once, and the level music switches to the Johnny Outlaw theme for
                // the fight.
                soundManager.soundBank.PlayCue("EndoftheLine");
                soundManager.setBGMusic(soundManager.JOTheme);
              

                Interface.theBoss = RifleMan;
                Interface.ShowBossBar = true;
                // Activating the spawner is what lets the spawner block below run.
                BossSpawner.Active = true;
                EventBOSS.triggered = false;
                Triggers.Remove(EventBOSS);
            }
            // The spawner fight waits until the cutscene queue has finished.
            if (!Dialogues.isRunning() && BossSpawner.Active)
            {
                // The alerted flag makes sure the gate at column 13, row 20 is added only once,
                // the first time the fight runs in phase 0.
                if (RifleMan.Phase == 0 && !RifleMan.alerted)
                {
                    Objects.Add(new Door(Sprites.Gate, true, false, Background.GetCoordinate(13, 20), ref Events, ref myGameTime, false, ref Johnny));
                    RifleMan.alerted = true;
                }
                // A true return means spawn now. The new enemy is the last entry in theEnemies,
                // which is why Count - 1 addresses it for setup and for registering with the
                // spawner.
                if (BossSpawner.Update(gameTime, movementTrack, Johnny.center, CurrentEnemies))
                {
                    if (BossSpawner.enemyType == 0)
                    {
                        theEnemies.Add(new MoreEnemies(13, ref Sprites, 3, BossSpawner.SpawnPos, movementTrack, ref Events, ref theEnemies, ref myGameTime));
                    }
                    else
                    {
                        theEnemies.Add(new MeleeEnemy(6,ref Sprites, 4, BossSpawner.SpawnPos, movementTrack, ref Events, ref Johnny));
                    }
                    // Johnny's position minus the track gives the same form the cutscene positions
                    // use.
                    theEnemies[theEnemies.Count - 1].LastJohnnyPos = Johnny.position - movementTrack;
                    theEnemies[theEnemies.Count - 1].JumpStart(BossSpawner.JumpDirection, true);
                    theEnemies[theEnemies.Count - 1].alerted = true;
                    BossSpawner.AddSpawnedEnemy(theEnemies[theEnemies.Count - 1]);
                }
                Interface.ShowSpawner(ref BossSpawner);
            }
            // Phase 2 starts once the spawner is finished, the rifleman is in phase 1 and the
            // count is down to two.
            if (BossSpawner.Finished && RifleMan.Phase == 1 && CurrentEnemies == 2)
            {
                Interface.LockBossBar = true;
                RifleMan.Phase = 2;
                RifleMan.alerted = true;
                // Sends the coach 400 right and then 800 left of where it stands, ending 400 left
                // of its start; a center X of 1000 yields stops at 1400 and 200.
                StageCoach.AddDestinations(new List<Vector3>() { new Vector3(StageCoach.center.X - movementTrack.X + 400, StageCoach.center.Y - movementTrack.Y,0),
                 new Vector3(StageCoach.center.X - movementTrack.X - 800,StageCoach.center.Y - movementTrack.Y,0)}, movementTrack, true);
            }
            // Checks the exact value 0, and completed stops Complete from running again on later
            // frames.
            if (RifleMan.HP == 0 && !completed)
            {
                completed = true;
                Complete(ref controls, ref Events);
            }
        }
    }
}
