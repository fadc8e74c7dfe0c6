/*
 * Runs the world map between levels. The constructor builds a fixed, ordered list of map
 * locations, including the main story levels. Initialize must run before each visit: it resets
 * every location, reapplies progress, checkpoint and event state, and clears the shared bullet,
 * enemy and object lists. Update moves a selector by the player's direction flags and records
 * which location is highlighted or chosen. Draw returns the chosen screen code as an int and
 * clears initialized when that code is no longer the map, so the next visit initializes again.
 */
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

namespace JohnnyOutlaw
{
    class MapScreen
    {
        private Player Johnny;
        private Texture2D Map;
        private List<Bullet> FiredBullets;
        private List<Enemies> Enemies;
        private List<HitObjects> Objects;
        private MovementTrack moveTrack;
        /// <summary>
        /// Index into Locations, not into MainLevels: with two test entries first, the first main
        /// level sits at index 2.
        /// </summary>
        public int previousLevelNum = 1;
        private SoundManager soundManager;
        private EventHolder Events;
        private SpriteHolder Sprites;
        private Controls controls;
        /// <summary>
        /// Top-left of the selector in map pixels; Update moves it 2 pixels per direction per tick.
        /// </summary>
        private Vector2 selectorPos;
        private Texture2D MapJohnny;
        private Rectangle selectorRect;
        private bool selecting;
        private Interface Interface;
        public Screens ScreenCode;
        /// <summary>
        /// Screen the map wants next; it stays Screens.Map until the player exits or selects a
        /// location.
        /// </summary>
        public Screens LevelSelect;
        private List<MapLocation> Locations, MainLevels;
        private MapLocation previousLevel, TradingPost, RustlersRidge, BountyHunt, GunnersRun, JacksonsPost, Town;
        private string HighlightedLevel;
        public bool initialized;
        private Rectangle viewportRect;
        private DialogueQueue Dialogues;

        public MapScreen(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Enemies> enemylist, ref List<Bullet> bullets,
                            ref List<HitObjects> objectlist, ref Interface Interface, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            FiredBullets = bullets;
            Objects = objectlist;
            Enemies = enemylist;
            Johnny = thePlayer;
            MapJohnny = sprites.MapJohnny;
            // Only the lower half of the selector sprite is used for overlap tests; Draw extends
            // the drawn rectangle one height upward.
            selectorRect = new Rectangle(0, 0, MapJohnny.Width, MapJohnny.Height / 2);
            Johnny = thePlayer;
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            soundManager = sounds;
            Events = events;
            Sprites = sprites;
            this.controls = controls;
            this.Interface = Interface;
            ScreenCode = Screens.Map;
            Map = sprites.Map;
            // Order matters because setPreviousLevel and previousLevelNum index this list: test
            // entries first, then the main levels, then side locations.
            Locations = new List<MapLocation> 
            {
                new MapLocation(ref Sprites, new Vector2(450, 350),"Sandbox TDS",Screens.TestTopDownShooter),
                new MapLocation(ref Sprites, new Vector2(10,490),"Test Area",Screens.TestArena)
            };
            MainLevels = new List<MapLocation> 
            {
                new MapLocation(ref Sprites,new Vector2(20,260),"Dixiana Rail Runner",Screens.TrainHeist),
                new MapLocation(ref Sprites, new Vector2(240,390), "The Cactus Flats",Screens.Pricky),
                new MapLocation(ref Sprites, new Vector2(420, 400), "Lonesome Cactus Junction", Screens.Wanted)
            }; Locations.AddRange(MainLevels);
            // Side locations are kept in fields so Initialize can unlock them from event state;
            // the trailing true passed to some entries is not read here.
            Locations.Add(TradingPost = new MapLocation(ref Sprites, new Vector2(420, 420), "Lonesome Cactus Junction", Screens.TradingPost, true));
            Locations.Add(RustlersRidge=new MapLocation(ref Sprites, new Vector2(140,300), "Rustler's Ridge", Screens.Rustlers, true));
            Locations.Add(BountyHunt = new MapLocation(ref Sprites, new Vector2(0, 0), "Bounty Hunt!", Screens.Bountyhunt, true));
            Locations.Add(GunnersRun = new MapLocation(ref Sprites, new Vector2(75,160), "Gunner's Run", Screens.Gunners, true));
            Locations.Add(JacksonsPost = new MapLocation(ref Sprites, new Vector2(460, 180), "Jackson Post", Screens.Jacksons,true));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(0, 0), "IntroCine", Screens.IntroCine, true));
            Locations.Add(Town = new MapLocation(ref Sprites, new Vector2(500, 400), "Town", Screens.Town, true));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(20, 230), "Hideout", Screens.DesertHideout, true));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(50, 230), "Train", Screens.TrainHeist, true));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(620, 120), "Desert Shootout", Screens.DesertShootout));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(700, 120), "Cowboyopolis", Screens.GoingToTown));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(620, 200), "Bank Heist", Screens.BankHeist));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(700, 200), "Fort Talon", Screens.FortTalon));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(620, 280), "The Bone Orchard", Screens.BoneOrchard));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(700, 280), "Coyote Canyon", Screens.CoyoteCanyon));
            Locations.Add(new MapLocation(ref Sprites, new Vector2(620, 360), "Saloon Brawl", Screens.Saloon));
            // A fresh map opens only the first main level and treats it as the previous level, at
            // Locations index 2.
            MainLevels[0].available = true;
            previousLevel = MainLevels[0];
            previousLevelNum = 2;
            Dialogues = new DialogueQueue(ref controls, ref Johnny, viewportRect);
        }
        /// <summary>
        /// Marks the previous level completed only the first time: it must be unlocked, not yet
        /// completed and not optional. Returns true only in that case, so replaying a finished
        /// level returns false.
        /// </summary>
        public bool LevelUp()
        {
            if (previousLevel.available && !previousLevel.completed && !previousLevel.optional)
            {
                previousLevel.completed = true;
                // Finishing the first main level queues a one-time tutorial conversation about the
                // map.
                if (previousLevel == MainLevels[0])
                {
                    Dialogues.Add(new Dialogue(Character.RedBandit, "Looks like he's headin' for the Map Screen!", 200, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Bandit, "Oh no. He'll be able to access different levels, shops, and even special missions.", 200, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.Bandit, "I heard that if a level has a Blue Star, then he's already completed it.", 200, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.RedBandit, "But a Red X means that a level hasn't been completed!", 200, ref Sprites, true));
                    // Key names are read from the control bindings, so the dialogue names whatever
                    // keys are currently bound.
                    Dialogues.Add(new Dialogue(Character.Johnny, "I think he's gonna use the \"" + controls.keyDatabase.Up.Key.ToString() + "\", \"" + controls.keyDatabase.Left.Key.ToString() +
                                              "\", \"" + controls.keyDatabase.Down.Key.ToString() + "\", \"" + controls.keyDatabase.Right.Key.ToString() + "\" keys to move and \"" +
                                              controls.keyDatabase.EnterLevel1.Key.ToString() + "\"  or \"" + controls.keyDatabase.EnterLevel2.Key.ToString() + "\" to enter a level!  ", 200, ref Sprites, true));
                    Dialogues.Add(new Dialogue(Character.RedBandit, "I don't know what that means, but maybe we'll be able to stop him in the next level.", 200, ref Sprites, true));
                }
                return true;
            }
            return false;
        }
        public void setPreviousLevel(int previous)
        {
            previousLevelNum = previous;
            // Takes the location by list position, so previous must be a valid index into
            // Locations.
            this.previousLevel = this.Locations[previous];
            // Centers the selector sprite on that location by subtracting half the sprite's size.
            selectorPos = this.Locations[previous].center - new Vector2(MapJohnny.Width / 2, MapJohnny.Height / 2);
        }
        public void Initialize(Rectangle VPrect, bool TesterMode, int PreviouslyPlayed, int CurrentLevel, int CPLevel, int CPNum)
        {
            // Every location is reset first, so progress comes only from the arguments and event
            // state below.
            foreach (MapLocation level in Locations)
            {
                level.available = false;
                level.completed = false;
            }
            Johnny.StopActions();
            // A main level is flagged as checkpointed when its screen code equals CPLevel and a
            // checkpoint number above zero exists.
            foreach(MapLocation level in MainLevels)
            {
                if ((int)level.selectedLevel == CPLevel && CPNum > 0)
                {
                    level.CPd = true;
                }
                else
                {
                    level.CPd = false;
                }
            }
            setPreviousLevel(PreviouslyPlayed);
            if (previousLevel == null && PreviouslyPlayed <= 0)
            {
                this.selectorPos = MainLevels[0].center-new Vector2(MapJohnny.Width/2,MapJohnny.Height/2);
            }
            else if(previousLevel != null)
            {
                this.selectorPos = previousLevel.center-new Vector2(MapJohnny.Width/2,MapJohnny.Height/2);
            }
            else
            {
                this.selectorPos = Locations[PreviouslyPlayed].center - new Vector2(MapJohnny.Width / 2, MapJohnny.Height / 2);
            }
            selectorRect.X = (int)(selectorPos.X - MapJohnny.Width / 2);
            selectorRect.Y = (int)(selectorPos.Y - MapJohnny.Height / 2);
            // These lists are shared with gameplay screens, so clearing them stops leftovers from
            // the last level carrying over.
            FiredBullets.Clear();
            Objects.Clear();
            Enemies.Clear();
            moveTrack = new MovementTrack(ref Johnny, ref Interface.ViewportRect);
            viewportRect = VPrect;
            soundManager.setBGMusic(soundManager.AWellTravelledMan);
            initialized = true;
            // Resets the returned screen to the map, so Draw does not send the player straight
            // back into a level.
            LevelSelect = ScreenCode;
            if (TesterMode)
            {
                foreach (MapLocation level in Locations)
                {
                    level.available = true;
                    level.completed = true;
                }
            }
            else
            {
                // Levels below CurrentLevel become completed, and CurrentLevel itself becomes
                // available. Example: CurrentLevel 1 completes and opens MainLevels[0] and opens
                // MainLevels[1]; CurrentLevel 5 completes all three, because the count check stops
                // the loop at the end of the list.
                for (int i = 0; i <= CurrentLevel; i++)
                {
                    if (MainLevels.Count > i)
                    {
                        if (i < CurrentLevel)
                        {
                            MainLevels[i].completed = true;
                        }
                        MainLevels[i].available = true;
                    }
                }
            }
            // Side locations unlock from quest phases kept in the shared event state.
            if (Events.RustlerHunt.Phase >=1)
            {
                RustlersRidge.available = true;
            }
            if (Events.MerchantsHelpGood.Phase > 1)
            {
                JacksonsPost.available = true;
            }
            // Completing the third main level makes the King Duncan bounty available.
            if (MainLevels.Count > 2 && MainLevels[2].completed)
            {
                Events.KingDuncanBounty.MakeAvailable();
            }
            // While that bounty is accepted, the bounty location moves onto the third main level's
            // spot and replaces it on the map.
            if(Events.CurrentBounty!=null)
            {
                if (Events.KingDuncanBounty.isAccepted())
                {
                    BountyHunt.SetPosition(MainLevels[2].position);
                    BountyHunt.available = true;
                    MainLevels[2].available = false;
                }
                else
                {
                    BountyHunt.available = false;
                }
            }
            else
            {
                BountyHunt.available = false;
            }
            // Refreshes control states once before the first Update of the visit.
            controls.updateStates();
        }
        public void Update(double gameTime)
        {
            Dialogues.Update(gameTime);
            // Direction flags are cleared each tick so the selector moves only while input sets
            // them again this tick.
            Johnny.MoveUp = false;
            Johnny.MoveDown = false;
            Johnny.MoveLeft = false;
            Johnny.MoveRight = false;
            controls.updateStates();
            // While dialogue runs, input goes only to the dialogue, so the flags stay false and
            // the selector cannot move or select.
            if (Dialogues.isRunning())
            {
                controls.updateDialogues(Dialogues, gameTime);
            }
            else
            {
                controls.movementControls(gameTime);
                if (controls.CheckExit())
                {
                    // Exiting sends the caller to the start screen and forces a new Initialize on
                    // the next visit.
                    LevelSelect = Screens.Start;
                    initialized = false;
                }
                selecting = controls.CheckSelecting();
            }
            if (Johnny.MoveUp)
            {
                selectorPos.Y -= 2;
            }
            if (Johnny.MoveDown)
            {
                selectorPos.Y += 2;
            }
            if (Johnny.MoveLeft)
            {
                selectorPos.X -= 2;
            }
            if (Johnny.MoveRight)
            {
                selectorPos.X += 2;
            }
            // The rectangle follows selectorPos directly, truncated to whole pixels.
            selectorRect.X = (int)selectorPos.X;
            selectorRect.Y = (int)selectorPos.Y;
            // Cleared each tick so the name shows only while the selector overlaps a location.
            HighlightedLevel = null;
            for (int i = 0; i < Locations.Count(); i++)
            {
                // Each location is tested in list order; if several overlap the selector, the last
                // one wins both the highlight and the selection.
                if (Locations[i].Update(selectorRect))
                {
                    HighlightedLevel = Locations[i].LevelName;
                    if (selecting)
                    {
                        LevelSelect = Locations[i].selectedLevel;
                        previousLevel = Locations[i];
                        // Recorded as a Locations index, matching how setPreviousLevel reads it.
                        previousLevelNum = i;
                    }
                }
            }
            // A select press counts for this tick only.
            selecting = false;
        }
        public int Draw(SpriteBatch spriteBatch, Rectangle viewportRect, double gameTime)
        {
            // The map fills the viewport; each later element gets a slightly smaller layer depth
            // than the one before.
            spriteBatch.Draw(Map, viewportRect, null, Color.White, (float)(0.0 * Math.PI / 180.0f), new Vector2(0, 0), SpriteEffects.None, 0.4f);
            foreach(MapLocation location in Locations)
            {
                location.Draw(spriteBatch);
            }
            // Draws the selector at twice its test height, extended upward, so the overlap
            // rectangle covers only the sprite's lower half.
            Rectangle MapJohnnyRect = new Rectangle(selectorRect.X, selectorRect.Y - selectorRect.Height, selectorRect.Width, selectorRect.Height * 2);
            spriteBatch.Draw(MapJohnny, MapJohnnyRect, null, Color.White, (float)(0.0 * Math.PI / 180.0f), new Vector2(0, 0), SpriteEffects.None, 0.398f);
            // The label box sits one tenth in from the left and just above nine tenths down; the
            // highlighted name is drawn 70 pixels right and 20 lower.
            spriteBatch.Draw(Sprites.LocationName, new Vector2(viewportRect.Width / 10, viewportRect.Height / 10 * 9-40), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.3979f);
            if (HighlightedLevel != null)
            {
                spriteBatch.DrawString(Sprites.spriteFont, HighlightedLevel, new Vector2(viewportRect.Width / 10 + 70, viewportRect.Height / 10 * 9-20), Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.3977f);
            }
            // Leaving the map clears initialized, so the next visit runs Initialize again.
            if (LevelSelect != Screens.Map)
            {
                initialized = false;
            }
            Dialogues.Draw(spriteBatch, gameTime, ref controls);
            // The int is the chosen screen code; Screens.Map means stay on the map.
            return (int)LevelSelect;
        }
    }
}
