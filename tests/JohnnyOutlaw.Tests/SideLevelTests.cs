/*
 * Each test starts a tester-mode game and enters one side level. It drives that level with real
 * input and direct state changes until a quest phase, money or map index reaches SaveFile1.lst.
 * Talk steps through a conversation, LeftEdge walks to a hub's save screen, and SaveChanges writes
 * the save and returns to the map. Phase and MapIndex read results back for the asserts. Each test
 * passes through a hub's save screen, the pause menu's save entry or VictoryAndStats before it
 * loads the file.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    /// <summary>
    /// The side levels reached from the tester-mode map, each played to its end in the real game: the hubs'
    /// save screen and shops, the Duncan bounty, Rustler's Ridge, Gunner's Run and Jackson's Post.
    /// </summary>
    public class SideLevelTests
    {
        /// <summary>
        /// The tests' NewGame(1, ...) calls write this file, and DataManager.LoadData reads it
        /// back.
        /// </summary>
        const string Slot = "SaveFile1.lst";

        /// <summary>E, then Space through the lines (and the first choice of any question) until the talk is over</summary>
        static void Talk(GameDriver game)
        {
            game.Press("e");
            game.WaitFor(() => game.Controls.Mode == 5);
            // Mode 5 is the value held while a talk runs. The loop stops after 40 presses, so a
            // talk that never ends fails on the mode-1 assert instead of hanging.
            for (int i = 0; i < 40 && game.Controls.Mode == 5; i++)
            {
                game.Press("space");
                game.Wait(0.1);
            }
            Assert.Equal(1, game.Controls.Mode);
            // The short wait lets the finished talk settle before the next input.
            game.Wait(0.3);
        }

        /// <summary>a hub's left edge, which opens its save screen</summary>
        static void LeftEdge(GameDriver game)
        {
            // Holds A only until the save screen opens, with 20 passed to HoldUntil as its limit.
            game.HoldUntil("a", () => game.Level.theTasks.currentScreen == Tasks.PauseScreen.SaveScreen, 20);
        }

        /// <summary>at a hub's save screen: "Save Changes", back on the map</summary>
        static void SaveChanges(GameDriver game)
        {
            game.WaitFor(() => game.Level.theTasks.currentScreen == Tasks.PauseScreen.SaveScreen);
            // The pause lets the save screen finish appearing, so the click is accepted.
            game.Wait(0.3);
            game.Click(350, 246);
            game.WaitFor(() => game.LevelSelect == (int)Screens.Map);
            game.Wait(0.3);
        }

        static int Phase(SaveData data, string quest)
        {
            // Takes the first saved event whose name matches and returns its phase.
            return data.GlobalEvents.Find(e => e.Name == quest).Phase;
        }

        static int MapIndex(GameDriver game, Screens level)
        {
            MapScreen map = GameDriver.Get<MapScreen>(game.Screen, "mapScreen");
            // SaveData.PreviousLevel records an index into the map's Locations list, so the tests
            // compare against this index. FindIndex gives -1 if the level has no location.
            return GameDriver.Get<List<MapLocation>>(map, "Locations").FindIndex(l => l.selectedLevel == level);
        }

        [Fact]
        public void TownTheHotelClerkStartsRoomAndBoardAndTheLeftEdgeSaveScreenSavesIt()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1, true);
                game.EnterLevel(Screens.Town);
                game.SkipScene();
                // The entrance is kept in world coordinates so Johnny can walk back to it after
                // the talk.
                Vector2 entrance = game.World(game.Johnny.FootCollision);

                // In this level the clerk is theEnemies[2]. Talking to him sets HotelMembership to
                // phase 1 in memory, and the save screen then writes it to the file.
                game.StandLeftOf(game.Level.theEnemies[2].CollisionRect);
                Talk(game);
                Assert.Equal(1, game.Level.Events.HotelMembership.Phase);

                game.Stand(entrance);
                LeftEdge(game);
                SaveChanges(game);

                SaveData data = DataManager.LoadData(Slot);
                Assert.Equal(1, Phase(data, "HotelMembership"));
                // Saving at the hub also stores the hub's map index as PreviousLevel.
                Assert.Equal(MapIndex(game, Screens.Town), data.PreviousLevel);
            }
        }

        [Fact]
        public void TradingPostABadgeBoughtFromTioPepeIsSavedThroughThePauseMenu()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1, true);
                game.EnterLevel(Screens.TradingPost);
                game.SkipScene();
                // Five dollars are given so that one badge can be bought; the price shows as the
                // drop from 5 to 4.
                game.Johnny.previousMoney = 5;

                game.StandLeftOf(game.Level.theEnemies[1].CollisionRect);
                game.Press("e");
                game.WaitFor(() => game.Controls.Mode == 5);
                game.Press("space");
                game.Wait(0.5);
                // After the greeting the shop is driven by clicks: the two clicks buy one badge,
                // as the asserts check, and the click at (600, 490) leaves the shop for mode 1.
                game.Click(540, 200);
                game.Click(350, 490);
                Assert.Equal(1, game.Johnny.Badges);
                Assert.Equal(4, game.Johnny.previousMoney);
                game.Click(600, 490);
                game.WaitFor(() => game.Controls.Mode == 1);
                game.Wait(0.3);

                game.Press("Escape");
                game.WaitFor(() => game.Controls.Paused);
                game.Wait(0.3);
                // The pause menu's entry at (350, 96) leads to the same save screen that a hub's
                // left edge opens, so SaveChanges finishes the save.
                game.Click(350, 96);
                SaveChanges(game);

                SaveData data = DataManager.LoadData(Slot);
                Assert.Equal(1, data.Badges);
                Assert.Equal(4, data.Money);
            }
        }

        [Fact]
        public void TradingPostTheDuncanBountyOpensBountyHuntWhoseEndPaysFifteenDollars()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1, true);
                game.EnterLevel(Screens.TradingPost);
                game.SkipScene();

                float start = game.World(game.Johnny.FootCollision).X;
                // Walking 30 units right, then up until canUse is set, brings Johnny to the
                // poster. Talking there makes the Duncan bounty the current one.
                game.HoldUntil("d", () => game.World(game.Johnny.FootCollision).X > start + 30);
                game.HoldUntil("w", () => game.Johnny.canUse); // up to the wanted poster
                Talk(game);
                Assert.Same(game.Level.Events.KingDuncanBounty, game.Level.Events.CurrentBounty);
                game.Stand(new Vector2(150, 380));
                LeftEdge(game);
                SaveChanges(game);
                // Once the bounty is taken and saved, its saved phase is 2.
                Assert.Equal(2, Phase(DataManager.LoadData(Slot), "DuncanBounty"));

                game.EnterLevel(Screens.Bountyhunt);
                game.SkipScene();
                // Setting every enemy's HP to 0 clears the bounty level. VictoryAndStats then
                // finishes it, which writes the reward: 15 dollars, phase 4 of the bounty and
                // phase 1 of the tracker.
                foreach (Enemies enemy in game.Level.theEnemies)
                    enemy.HP = 0;
                game.VictoryAndStats();

                SaveData data = DataManager.LoadData(Slot);
                Assert.Equal(15, data.Money);
                Assert.Equal(4, Phase(data, "DuncanBounty"));
                Assert.Equal(1, Phase(data, "BountyTracker"));
            }
        }

        [Fact]
        public void RustlersRidgeClearedFinishesTheRustlerHunt()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1, true);
                game.Level.Events.RustlerHunt.Phase = 1; // the Trading Post's bald man gave the job
                // With the hunt already at phase 1 the level holds exactly two enemies. Killing
                // both completes it, and finishing moves the saved hunt to phase 2.
                game.EnterLevel(Screens.Rustlers);
                game.SkipScene();
                Assert.Equal(2, game.Level.theEnemies.Count);
                foreach (Enemies enemy in game.Level.theEnemies)
                    enemy.HP = 0;
                game.WaitFor(() => game.Level.completed);
                game.VictoryAndStats();

                Assert.Equal(2, Phase(DataManager.LoadData(Slot), "RustlerHunt"));
            }
        }

        [Fact]
        public void GunnersRunTheBanditTakenHostageFreesTheManWhoseThanksEndIt()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1, true);
                game.EnterLevel(Screens.Gunners);
                game.SkipScene();
                Enemies bandit = game.Level.theEnemies.Find(e => e is DetectEnemies);
                Enemies man = game.Level.theEnemies.Find(e => e is Civilian);

                game.Stand(game.World(bandit.CollisionRect) - new Vector2(0, 45)); // behind him: he faces down
                game.Press("e");
                // Taking the bandit hostage is what gives the civilian his lines; both flags must
                // hold before the talk.
                game.WaitFor(() => game.Johnny.hasHostage && man.hasDialogues);
                game.StandLeftOf(man.CollisionRect);
                Talk(game);
                // The man must still be alive after his thanks. Ending the level then stores
                // Gunner's Run's map index as PreviousLevel.
                Assert.True(man.alive);
                game.VictoryAndStats();

                Assert.Equal(MapIndex(game, Screens.Gunners), DataManager.LoadData(Slot).PreviousLevel);
            }
        }

        [Fact]
        public void JacksonsPostTheChestOpenedWithTheBarrelsKeyEndsTheStealthMission()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1, true);
                game.EnterLevel(Screens.Jacksons);
                game.SkipScene();
                // The barrel (ItemHolder) holds the key. It is shot at its centre at most 10
                // times, half a second apart, stopping once any live item appears. Shots go only
                // while the barrel has HP, so later rounds just wait for the drop.
                HitObjects barrel = game.Level.Objects.Find(o => o is ItemHolder);
                game.TakeRevolver();
                for (int shot = 0; shot < 10 && !game.Level.Objects.Exists(o => o is Item && o.alive); shot++)
                {
                    if (barrel.HP > 0)
                        game.Click(barrel.objectRect.Center.X, barrel.objectRect.Center.Y);
                    game.Wait(0.5);
                }
                HitObjects key = game.Level.Objects.Find(o => o is Item && o.alive);
                game.Stand(game.World(key.objectRect));
                // Walking onto the key gives Johnny one key. E at the locked chest spends it,
                // bringing Keys back to 0, and releases the quest item, whose pickup completes the
                // level.
                game.WaitFor(() => game.Johnny.Keys == 1);

                game.StandLeftOf(game.Level.Objects.Find(o => o is LockedChest).objectRect);
                game.Press("e");
                game.WaitFor(() => game.Johnny.Keys == 0);
                HitObjects questItem = game.Level.Objects.Find(o => o is Item && o.alive);
                game.Stand(game.World(questItem.objectRect));
                game.WaitFor(() => game.Level.completed);
                game.VictoryAndStats();

                // Finishing the level sets the saved MerchantGood phase to 1.
                Assert.Equal(1, Phase(DataManager.LoadData(Slot), "MerchantGood"));
            }
        }
    }
}
