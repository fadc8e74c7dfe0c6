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
            dataManager.InitializeSaveData("SaveFile3.lst", 1);

            SaveData data = DataManager.LoadData("SaveFile3.lst");
            Assert.Equal(1, data.Difficulty);
            Assert.Equal(5, data.Health);
            Assert.Equal(0, data.CurrentLevel);
            Assert.Equal(2, data.PreviousLevel);
            Assert.True(dataManager.CheckSaveExists("SaveFile3.lst"));

            dataManager.Erase("SaveFile3.lst");
            Assert.False(dataManager.SaveExists("SaveFile3.lst"));
            Assert.False(File.Exists(Path.Combine(TestEnvironment.SaveFolder, "SaveFile3.lst")));
        }
    }
}
