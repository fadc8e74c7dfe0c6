/*
 * Shared event state for the game. Objects such as Fire and Tomahawk get it by ref to raise flags
 * like MetalHit and to get draw depth from FindDepth. The constructor registers point events in
 * two lists: TrackedEvents, whose counters Save/Load persist by index and TotalReset clears, and
 * PEventList, which Reset clears for each new scene. Quest-style GlobalEvents carry a Phase that
 * is saved by Name, restored by LoadGlobals or CPLoadGlobals, and used to reselect CurrentBounty.
 * setBGHeight must run before any depth lookup, because FindDepth divides by the background
 * height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    class EventHolder
    {
        /// <summary>
        /// Load matches entries by Name, so renaming one makes it lose its saved phase and restart
        /// at 0.
        /// </summary>
        public List<GlobalEvent> GlobalEvents;
        /// <summary>
        /// The subset that SetBountyEvent adjusts and that the load methods scan to pick
        /// CurrentBounty.
        /// </summary>
        public List<GlobalEvent> BountyEvents;
        public GlobalEvent CurrentBounty, BountyTracker, RustlerHunt, KingDuncanBounty, HotelMembership, MerchantsHelpGood, PrickleFistEvent;
        /// <summary>
        /// The order here is the save format: Save writes counters in list order and Load reads
        /// them back by index. Events appended at the end stay aligned with older saves, because
        /// Load pads missing counters with 0.
        /// </summary>
        private List<PointEvent> TrackedEvents;

        //menu booleans tracking
        public bool ScrollOver;                 // if player is done scrolling
        public bool SelectOption;               // finalize menu choice
        public bool StartGame;                  // select start game
        public bool QuitGame;                   // select quit game
        public bool Cycle;                      // toggle internal selection 
        public bool Wrong;                      // Wrong blank fill in
        public bool LevelComplete;              //  Level go to next level
        public bool CPSave;                     // Save data when moving through checkpoint doors
        public int CPNum;

        /// <summary>
        /// Events that Reset clears through a loop. Other point events are reset by name inside
        /// Reset.
        /// </summary>
        public List<PointEvent> PEventList;
        // World Element Events
        public PointEvent ThunderClap,
            Impact,
            CrowdTalk;

        //Johnny Events
        public PointEvent JohnnyShootsRevolver,                          
            JohnnyGetsHit;                             
        public bool JohnnyisShot,    
            JohnnyPunch,                                 
            JohnnyKick,                                  
            JohnnyJumpStart,                             
            JohnnyJumpFinish,                            
            JohnnyIsMoving,
            JohnnyDuckStart,

            WeaponSwap,                                    
            Reload,                                      
            TrickShotStart,                              
            QuickDraw,                                   
            Holster,
            GeorgeTossed,                  

            SpikeDamage;													

        //Other Sounds
        public PointEvent TakesHostage;
        public bool HPrecovery,
            GoldGoldGold,
            BarrelExplode,
            DoorOpen,                                  // Open door sound
            ChestOpen,                                 // Open chest sound
            FlameStoke;                                // fire burning sound
        public PointEvent EnergyRecovery;
        public SoundEvent ObjectHit;
        public PointEvent KeyJingle;
        public bool MetalHit,                          //knife hits iron....its like...twang
            SpawnerShot,                    //if spawner has been hit
            HostageFreed,
            FlameBurst;                     // if the FireTrap is activated
        //enemy events
        public SoundEvent EnemyAlert,
            EnemyAiming,
            EnemySoundDetect,
            EnemyLosesSight,
            EnemyFalls;
        public PointEvent EnemyIsAlerted;


        //AI Events
        public PointEvent EnemyShoots,
            EnemyThrows,
            EnemyisKicked,
            EnemyShootsShotgun;                       //used to cue the gun firing sounds and reference for flame on the point of the gun

        public SoundEvent EnemyisShot,
                EnemyisDead,
                EnemyisHit;

        public PointEvent WatchTowerDetect;
        /// <summary>
        /// Set to 0 by both the constructor and Reset.
        /// </summary>
        public int Alarm;

        /// <summary>
        /// StartEnemies and AddedEnemies are copied from EnemyCount in Reset and read only by
        /// CalculateStars. The background size comes from setBGHeight.
        /// </summary>
        private int CurrentBGHeight, CurrentBGWidth, StartEnemies, AddedEnemies;
        /// <summary>
        /// Reset sets ComboCounter from EnemyisShot.CounterChange. TotalReset sets CurrentLevel.
        /// </summary>
        public int ComboCounter, CurrentLevel;

        public PointEvent MeleeKill;

        public Random RandomGenerator;


        public EventHolder()
        {
            GlobalEvents = new List<GlobalEvent>();
            // Each assignment inside Add both stores the event in its named field and registers
            // the same object in GlobalEvents. Phase changes through either reference are
            // therefore saved.
            GlobalEvents.Add(RustlerHunt = new GlobalEvent("RustlerHunt", 0, 1, 2, new List<string> { "Rustler Roundup", "Head over to Rustler's Ridge", "Check back in at the Trading Post" }));
            GlobalEvents.Add(KingDuncanBounty = new GlobalEvent("DuncanBounty", 1, 2, 3, new List<string> { "Bounty: King Duncan", "", "Head over to Cactus Flats" }));
            GlobalEvents.Add(BountyTracker = new GlobalEvent("BountyTracker", -1, -1, -1, new List<string>() { }));
            GlobalEvents.Add(HotelMembership = new GlobalEvent("HotelMembership", 1, 2, 3, new List<string> { "Room and Board", "", "Buy the man a drink", "" }));
            GlobalEvents.Add(MerchantsHelpGood = new GlobalEvent("MerchantGood", 0, 1, 4, new List<string> { "A Man in Need", "Recover the supplies", "New Map Location!", "Find the Loot", "" }));
            GlobalEvents.Add(PrickleFistEvent = new GlobalEvent("PFist", 0, 0, 5, new List<string>() { }));
            PrickleFistEvent.Checkable = false;

            // Only KingDuncanBounty is a bounty, so SetBountyEvent and the bounty selection in
            // LoadGlobals only ever look at it.
            BountyEvents = new List<GlobalEvent>();
            BountyEvents.Add(KingDuncanBounty);

            TrackedEvents = new List<PointEvent>();
            RandomGenerator = new Random();

            ScrollOver = false;
            SelectOption = false;
            StartGame = false;
            QuitGame = false;

            PEventList = new List<PointEvent>();

            //Player Movements Events
            TrackedEvents.Add(JohnnyShootsRevolver = new PointEvent());
            TrackedEvents.Add(JohnnyGetsHit = new PointEvent());

            TrackedEvents.Add(TakesHostage = new PointEvent());

            //Enemy State Events
            EnemyShoots = new PointEvent();
            EnemyThrows = new PointEvent();
            EnemyShootsShotgun = new PointEvent();

            // EnemyisDead is a SoundEvent stored in a PointEvent list, so SoundEvent derives from
            // PointEvent. Its counter is saved and feeds both ratios in CalculateStars.
            TrackedEvents.Add(EnemyisDead = new SoundEvent());
            EnemyisHit = new SoundEvent();
            EnemyisShot = new SoundEvent();
            PEventList.Add(WatchTowerDetect = new PointEvent());
            EnemyIsAlerted=new PointEvent();
            TrackedEvents.Add(EnemyAlert = new SoundEvent());
            EnemyAiming = new SoundEvent();
            TrackedEvents.Add(EnemySoundDetect = new SoundEvent());
            TrackedEvents.Add(EnemyLosesSight = new SoundEvent());
            TrackedEvents.Add(EnemyFalls = new SoundEvent());
            EnemyisKicked = new PointEvent();
            TrackedEvents.Add(MeleeKill = new PointEvent());


            // Several of these, such as EnemyisDead and JohnnyShootsRevolver, are also in
            // TrackedEvents. They get Reset each scene here and FullReset in TotalReset.
            PEventList.Add(JohnnyShootsRevolver);
            PEventList.Add(TakesHostage);
            PEventList.Add(EnemyisDead);
            PEventList.Add(EnemyisHit);
            PEventList.Add(EnemyisShot);
            PEventList.Add(EnemyShoots);
            PEventList.Add(EnemyThrows);
            PEventList.Add(EnemyShootsShotgun);

            JohnnyisShot = false;
            JohnnyPunch = false;
            JohnnyKick = false;
            JohnnyJumpStart = false;
            JohnnyJumpFinish = false;
            JohnnyIsMoving = false;
            JohnnyDuckStart = false;

            WeaponSwap = false;
            Reload = false;
            TrickShotStart = false;
            QuickDraw = false;
            Holster = false;
            GeorgeTossed = false;

            SpikeDamage = false;
            ObjectHit = new SoundEvent();
            EnergyRecovery = new PointEvent();
            KeyJingle = new PointEvent();
            MetalHit = false;

            ThunderClap = new PointEvent();
            Impact = new PointEvent();
            CrowdTalk = new PointEvent();


            Alarm = 0;
        }

        /// <summary>
        /// Fire reads both values and calls FindDepth in its constructor, so this must be called
        /// with the scene's background size before such objects are built.
        /// </summary>
        public void setBGHeight(int BGH, int BGW)
        {
            CurrentBGHeight = BGH;
            CurrentBGWidth = BGW;
        }

        public int BGheight()
        {
            return CurrentBGHeight;
        }

        public int BGwidth()
        {
            return CurrentBGWidth;
        }

        // Clears all the events for a new scene.
        public void Reset(EnemyCount Counter)
        {
            // These copies let CalculateStars run later without needing the EnemyCount object.
            StartEnemies = Counter.StartEnemies;
            AddedEnemies = Counter.AdditionalEnemies;
            // Resets every PointEvent in PEventList, including EnemyisShot, before the line below
            // reads its counter.
            foreach (PointEvent i in PEventList)
            {
                i.Reset();
            }


            // This runs after the loop above has already reset EnemyisShot, so it captures the
            // value that reset leaves. Moving this line above the loop would change what
            // ComboCounter gets.
            ComboCounter = EnemyisShot.CounterChange;
            JohnnyGetsHit.Reset();

            // These events are not in PEventList, so each one is reset by name here.
            EnemyIsAlerted.Reset();
            EnemyAiming.Reset();
            EnemySoundDetect.Reset();
            EnemyAlert.Reset();
            EnemyLosesSight.Reset();
            EnemyFalls.Reset();
            EnemyisKicked.Reset();
            MeleeKill.Reset();
            EnergyRecovery.Reset();

            // Clears the menu and level flags so one scene's choices do not carry into the next.
            ScrollOver = false;
            SelectOption = false;
            StartGame = false;
            QuitGame = false;
            Cycle = false;
            Wrong = false;

            Impact.Reset();
            ThunderClap.Reset();
            CrowdTalk.Reset();

            LevelComplete = false;
            CPSave = false;

            JohnnyisShot = false;
            JohnnyPunch = false;
            JohnnyKick = false;
            JohnnyJumpStart = false;
            JohnnyJumpFinish = false;
            JohnnyIsMoving = false;
            JohnnyDuckStart = false;

            WeaponSwap = false;
            Reload = false;
            TrickShotStart = false;
            QuickDraw = false;
            Holster = false;
            GeorgeTossed = false;

            SpikeDamage = false;
            HostageFreed = false;
            HPrecovery = false;
            GoldGoldGold = false;

            KeyJingle.Reset();
            MetalHit = false;
            ObjectHit.Reset();
            SpawnerShot = false;
            BarrelExplode = false;
            DoorOpen = false;
            ChestOpen = false;
            FlameBurst = false;
            FlameStoke = false;

            Alarm = 0;
        }


        /// <summary>
        /// Unlike Reset, this leaves the flags alone and calls FullReset on every tracked counter.
        /// It also records which level is current.
        /// </summary>
        public void TotalReset(int currentLevel)
        {
            CurrentLevel = currentLevel;
            foreach (PointEvent i in TrackedEvents)
            {
                i.FullReset();
            }
        }

        /// <summary>
        /// Bounties that are neither completed nor available but are accepted get their Phase
        /// lowered by one; then the chosen event's Phase rises by one. If the chosen event is
        /// itself an accepted bounty in BountyEvents, the decrement and increment cancel and its
        /// Phase is unchanged.
        /// </summary>
        public void SetBountyEvent(ref GlobalEvent Event)
        {
            CurrentBounty = Event;

            foreach (GlobalEvent i in BountyEvents)
            {
                if (i.isCompleted())
                {
                }
                else
                {
                    if (i.isAvailable())
                    {
                    }
                    else if (i.isAccepted())
                    {
                        i.Phase--;
                    }
                }
            }
            CurrentBounty.Phase++;
        }

        public void PrintStats()
        {
        }

        /// <summary>
        /// Returns 0 to 5. The hit ratio picks 1 to 5, and a high alert ratio takes one off.
        /// Example: 30 enemies and 3 hits give 0.1, which is at most 2/15, so the base is 4; then 6
        /// alerts for 3 kills gives 2.0, above 1.5, so the result is 3. With no hits the base is 5.
        /// </summary>
        public int CalculateStars()
        {
            int GameDifficulty = 0;

            // measure ratio of alerting enemies to killing enemies
            double StarMultiplier;
            // The guard needs kills beyond AddedEnemies, but the ratio divides by all kills. When
            // the guard fails, the multiplier is 1 and there is no penalty.
            if (EnemyAlert.Counter > 0 && EnemyisDead.Counter - AddedEnemies > 0)
                StarMultiplier = (double)EnemyAlert.Counter / (double)EnemyisDead.Counter;
            else
                StarMultiplier = 1;

            // measure ratio of times spotted to the number of enemies killed
            double PlayerStealth;
            // With no hits, or a non-positive enemy total, stealth is 0, which gives the top score
            // of 5.
            if (JohnnyGetsHit.Counter > 0 && StartEnemies + AddedEnemies > 0)
                PlayerStealth = (double)JohnnyGetsHit.Counter / (double)(StartEnemies + AddedEnemies);
            else
                PlayerStealth = 0;

            // Cut-offs step by 1/15 (about 0.067), so a 10% hit rate lands in the 4-star band.
            if (PlayerStealth <= (1.0 / 15.0))
            {
                GameDifficulty = 5;
            }
            else if (PlayerStealth <= (2.0 / 15.0))
            {
                GameDifficulty = 4;
            }
            else if (PlayerStealth <= (3.0 / 15.0))
            {
                GameDifficulty = 3;
            }
            else if (PlayerStealth <= (4.0 / 15.0))
            {
                GameDifficulty = 2;
            }
            else
            {
                GameDifficulty = 1;
            }

            // Only a multiplier strictly above 1.5 costs a star, and only one star. A 5-star base
            // with many alerts still ends at 4.
            if (StarMultiplier > 1.5)
            {
                GameDifficulty--;
            }
            return GameDifficulty;
        }


        /// <summary>
        /// Clears the list, then writes one counter for each tracked event, in list order.
        /// </summary>
        public void Save(SaveData Data)
        {
            Data.StatCounters.Clear();
            foreach (PointEvent i in TrackedEvents)
            {
                Data.StatCounters.Add(i.Counter);
            }
        }

        /// <summary>
        /// Stores a name/phase pair for each global event, so loading does not depend on list
        /// order.
        /// </summary>
        public void SaveGlobals(ref SaveData Data)
        {
            Data.GlobalEvents.Clear();
            foreach (GlobalEvent i in GlobalEvents)
            {
                Data.GlobalEvents.Add(new GlobalEventSaveData(i.Name, i.Phase));
            }
        }

        /// <summary>
        /// Fills CPGlobalEvents, a list separate from the one SaveGlobals fills, so checkpoint and
        /// full saves keep independent snapshots.
        /// </summary>
        public void CPSaveGlobals(ref SaveData Data)
        {
            Data.CPGlobalEvents.Clear();
            foreach (GlobalEvent i in GlobalEvents)
            {
                Data.CPGlobalEvents.Add(new GlobalEventSaveData(i.Name, i.Phase));
            }
        }

        public void Load(SaveData Data)
        {
            // A save written when fewer events were tracked is padded with zeros, which changes
            // the passed SaveData. Extra saved counters beyond TrackedEvents.Count are ignored.
            if (TrackedEvents.Count > Data.StatCounters.Count)
            {
                int missing = TrackedEvents.Count - Data.StatCounters.Count;
                for (int i = 0; i < missing; i++)
                {
                    Data.StatCounters.Add(0);
                }
            }
            for (int i = 0; i < TrackedEvents.Count; i++)
            {
                TrackedEvents[i].Counter = Data.StatCounters[i];
                // Counter and previousCounter get the same value, so the two start equal after a
                // load.
                TrackedEvents[i].previousCounter = Data.StatCounters[i];
            }

            // Global phases load last, from the same SaveData.
            LoadGlobals(Data);
        }

        public void LoadGlobals(SaveData Data)
        {
            // Every phase is set to 0 first, so events missing from the save start fresh instead
            // of keeping the current session's phase.
            foreach (GlobalEvent i in GlobalEvents)
            {
                i.Phase = 0;
            }
            for (int i = 0; i < Data.GlobalEvents.Count; i++)
            {
                // Saved names with no matching event are skipped.
                for (int j = 0; j < GlobalEvents.Count; j++)
                {
                    if (GlobalEvents[j].Name == Data.GlobalEvents[i].Name)
                    {
                        GlobalEvents[j].Phase = Data.GlobalEvents[i].Phase;
                    }
                }
            }
            // CurrentBounty becomes the last accepted bounty in the list. If none is accepted, it
            // keeps its previous value.
            foreach (GlobalEvent i in BountyEvents)
            {
                if (i.isAccepted())
                {
                    CurrentBounty = i;
                }
            }
        }

        /// <summary>
        /// Same steps as LoadGlobals, but it reads the checkpoint snapshot written by
        /// CPSaveGlobals.
        /// </summary>
        public void CPLoadGlobals(SaveData Data)
        {
            foreach (GlobalEvent i in GlobalEvents)
            {
                i.Phase = 0;
            }
            for (int i = 0; i < Data.CPGlobalEvents.Count; i++)
            {
                for (int j = 0; j < GlobalEvents.Count; j++)
                {
                    if (GlobalEvents[j].Name == Data.CPGlobalEvents[i].Name)
                    {
                        GlobalEvents[j].Phase = Data.CPGlobalEvents[i].Phase;
                    }
                }
            }
            foreach (GlobalEvent i in BountyEvents)
            {
                if (i.isAccepted())
                {
                    CurrentBounty = i;
                }
            }
        }

        // All depth are determined by a ratio, the backgroundheight*3 to (lowest point of an object's  sprite + backgroundHeight)
        public float FindDepth(float LowestY)
        {
            // Example with a background height of 600: a LowestY of 0 gives 1 - 600/1800 ≈ 0.667,
            // and a LowestY of 600 gives 1 - 1200/1800 ≈ 0.333. Objects lower on screen get
            // smaller depth values.
            return (1.0f - ((LowestY + this.BGheight()) / ((float)this.BGheight() * 3.0f)));
        }

        public float FindAlphaPerFrame(byte targetAlpha, byte currentAlpha, double duration, double gameTime)
        {
            // Spreads the change over duration × 60 frames. Going from 150 to 0 over 0.7 gives
            // -150 / 0.7 / 60 ≈ -3.57 per frame. The byte operands are promoted to int, so the
            // result can be negative.
            float AlphaChangePerFrame = (float)(((targetAlpha) - (currentAlpha)) / duration / 60.0);
            // With a zero duration the line above divides by zero; this replaces that result with
            // the whole difference, so the change happens in one frame.
            if (duration == 0)
            {
                AlphaChangePerFrame = targetAlpha - currentAlpha;
            }
            return AlphaChangePerFrame;
        }
    }
}
