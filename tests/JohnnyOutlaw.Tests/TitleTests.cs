/*
 * Drives the title screen with mouse clicks at fixed screen coordinates and checks the results in
 * KeyDatabase, the save folder and the map. SavedKeys reads Settings.lst back, so a rebinding can
 * be checked on disk by its index. Locations reads the map's location list to show what a new or
 * loaded save opens. The tests cover rebinding, starting, loading and erasing a slot, loading an
 * edited save, and tester mode against a normal start.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    public class TitleTests
    {
        static Keys[] SavedKeys()
        {
            // Parses each Keys element's text as a Keys value in file order, so the indexes match
            // the binding order; a name Enum.Parse cannot match makes it throw.
            return XDocument.Load(Path.Combine(TestEnvironment.SaveFolder, "Settings.lst")).Descendants("Keys")
                .Select(k => (Keys)System.Enum.Parse(typeof(Keys), k.Value)).ToArray();
        }

        [Fact]
        public void AKeyIsReboundOnTheControlsPageSwappedWithOneInUseAndRestored()
        {
            using (GameDriver game = new GameDriver())
            {
                KeyDatabase keys = game.Controls.keyDatabase;
                // These clicks open the controls page and start capturing the weapon-swap binding,
                // so the next key pressed becomes that binding.
                game.Click(150, 440);
                game.Click(95, 40);
                game.Click(40, 320);
                game.Press("x");
                Assert.Equal(Keys.X, keys.WeaponSwap.Key);

                // Binding R, which Reload already uses, swaps the two: weapon swap takes R and
                // Reload gets weapon swap's X.
                game.Click(40, 320);
                game.Press("r");
                Assert.Equal(Keys.R, keys.WeaponSwap.Key);
                Assert.Equal(Keys.X, keys.Reload.Key);

                // The click at (140, 530) writes the bindings to Settings.lst, where weapon swap
                // is entry 8 and reload is entry 7.
                game.Click(140, 530);
                Assert.Equal(Keys.R, SavedKeys()[8]);
                Assert.Equal(Keys.X, SavedKeys()[7]);

                // Reopening the page and clicking (500, 530) before saving puts Q at entry 8 and R
                // at entry 7 on disk.
                game.Click(150, 440);
                game.Click(500, 530);
                game.Click(140, 530);
                Assert.Equal(Keys.Q, SavedKeys()[8]);
                Assert.Equal(Keys.R, SavedKeys()[7]);
            }
        }

        [Fact]
        public void ASaveSlotIsStartedLoadedAndErased()
        {
            using (GameDriver game = new GameDriver())
            {
                // NewGame(1) without tester mode writes SaveFile1.lst with difficulty 0 and level
                // 0.
                game.NewGame(1);
                SaveData save = DataManager.LoadData("SaveFile1.lst");
                Assert.Equal(0, save.Difficulty);
                Assert.Equal(0, save.CurrentLevel);

                // Escape from the map returns to the title, and the three clicks then load slot 1
                // back onto the map.
                game.Press("Escape");
                game.WaitFor(() => game.LevelSelect == (int)Screens.Start);
                game.Click(150, 280);
                game.Click(150, 220);
                game.Click(150, 480);
                game.WaitFor(() => game.LevelSelect == (int)Screens.Map);
                game.Wait(0.3);

                game.Press("Escape");
                game.WaitFor(() => game.LevelSelect == (int)Screens.Start);
                game.Click(150, 280);
                game.Click(150, 220);
                // The same path, ending with a click at (400, 480), erases the slot, so the file
                // is gone. Escape then brings the title back to its Start page.
                game.Click(400, 480);
                Assert.False(File.Exists(Path.Combine(TestEnvironment.SaveFolder, "SaveFile1.lst")));
                StartScreen title = GameDriver.Get<StartScreen>(game.Screen, "StartScreen");
                game.Press("Escape");
                game.WaitFor(() => GameDriver.Get<StartScreen.ScreenPage>(title, "currentPage") == StartScreen.ScreenPage.Start);
            }
        }

        [Fact]
        public void ALoadedSaveOpensTheMapAsFarAsItGot()
        {
            using (GameDriver game = new GameDriver())
            {
                // The save is made and edited through DataManager before any click, so the title's
                // second slot loads a game at CurrentLevel 2.
                DataManager manager = new DataManager();
                manager.InitializeSaveData("SaveFile2.lst", 0);
                SaveData data = DataManager.LoadData("SaveFile2.lst");
                data.CurrentLevel = 2;
                manager.SaveYourData(data, "SaveFile2.lst");

                game.Click(150, 280);
                game.Click(400, 220);
                game.Click(150, 480);
                game.WaitFor(() => game.LevelSelect == (int)Screens.Map);
                // With CurrentLevel 2 the map opens three locations, sorted by enum value for the
                // compare, and marks two of them completed.
                Assert.Equal(new[] { Screens.Wanted, Screens.Pricky, Screens.TrainHeist },
                    Locations(game).FindAll(l => l.available).Select(l => l.selectedLevel).OrderBy(l => l).ToArray());
                Assert.Equal(2, Locations(game).FindAll(l => l.completed).Count);
            }
        }

        static System.Collections.Generic.List<MapLocation> Locations(GameDriver game)
        {
            return GameDriver.Get<System.Collections.Generic.List<MapLocation>>(GameDriver.Get<MapScreen>(game.Screen, "mapScreen"), "Locations");
        }

        [Fact]
        public void TheDebugAreaOfTheTitleStartsTesterModeWithEveryLocationOpen()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(2, true);
                Assert.True(game.Controls.Testermode);
                // In tester mode every location except Bountyhunt is available, and each listed
                // level must be on the map.
                Assert.True(Locations(game).TrueForAll(l => l.available || l.selectedLevel == Screens.Bountyhunt));
                foreach (Screens level in new[] { Screens.DesertShootout, Screens.GoingToTown, Screens.BankHeist, Screens.FortTalon, Screens.BoneOrchard, Screens.CoyoteCanyon, Screens.Saloon })
                    Assert.Contains(Locations(game), l => l.selectedLevel == level);
            }
        }

        [Fact]
        public void TheStartButtonGivesTheNormalProgression()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1);
                Assert.False(game.Controls.Testermode);
                // A normal start opens only the train heist.
                Assert.Equal(new[] { Screens.TrainHeist }, Locations(game).FindAll(l => l.available).Select(l => l.selectedLevel).ToArray());
            }
        }
    }
}
