using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameOpensOnTheTitleAndItsExitButtonEndsIt()
        {
            using (GameDriver game = new GameDriver())
            {
                StartScreen title = GameDriver.Get<StartScreen>(game.Screen, "StartScreen");
                game.WaitFor(() => title.initialized);
                Assert.Equal(0, game.Controls.Mode);
                Assert.Equal(StartScreen.ScreenPage.Start, GameDriver.Get<StartScreen.ScreenPage>(title, "currentPage"));
                Assert.Equal(20, XDocument.Load(Path.Combine(TestEnvironment.SaveFolder, "Settings.lst")).Descendants("Keys").Count());

                game.Move(150, 280);
                game.WaitFor(() => game.Controls.mousePos == new Microsoft.Xna.Framework.Vector2(150, 280));

                game.Click(150, 360);
                game.WaitFor(() => game.Exited);
            }
        }
    }
}
