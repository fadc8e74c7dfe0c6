/*
 * Uses DataManager directly, with no game running. A new save in SaveFile9.lst must hold the
 * starting values: the difficulty as passed, 5 health, level 0 and previous level 2. Erase must
 * then remove the file from the save folder.
 */
using System.IO;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    public class SaveTests
    {
        [Fact]
        public void NewGameWritesTheStartingSaveAndEraseRemovesIt()
        {
            DataManager dataManager = new DataManager();
            dataManager.InitializeSaveData("SaveFile9.lst", 1);

            SaveData data = DataManager.LoadData("SaveFile9.lst");
            Assert.Equal(1, data.Difficulty);
            Assert.Equal(5, data.Health);
            Assert.Equal(0, data.CurrentLevel);
            Assert.Equal(2, data.PreviousLevel);
            Assert.True(dataManager.CheckSaveExists("SaveFile9.lst"));

            dataManager.Erase("SaveFile9.lst");
            Assert.False(dataManager.SaveExists("SaveFile9.lst"));
            Assert.False(File.Exists(Path.Combine(TestEnvironment.SaveFolder, "SaveFile9.lst")));
        }
    }
}
