/*
 * Drives a new game's map with real key input. Holding D must move the selector more than 10 units
 * right, and holding A brings it back onto the Dixiana Rail Runner highlight. Pressing E there
 * must load and initialize the train heist.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    public class MapTests
    {
        [Fact]
        public void TheMarkerMovesWithTheKeysAndEntersTheLevelUnderIt()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1);
                MapScreen map = GameDriver.Get<MapScreen>(game.Screen, "mapScreen");
                Vector2 start = GameDriver.Get<Vector2>(map, "selectorPos");
                game.Hold("d", 0.3);
                Assert.True(GameDriver.Get<Vector2>(map, "selectorPos").X > start.X + 10);
                game.Hold("a", 0.3);
                game.WaitFor(() => GameDriver.Get<string>(map, "HighlightedLevel") == "Dixiana Rail Runner");

                game.Press("e");
                game.WaitFor(() => game.LevelSelect == (int)Screens.TrainHeist && game.Level.initialized);
            }
        }
    }
}
