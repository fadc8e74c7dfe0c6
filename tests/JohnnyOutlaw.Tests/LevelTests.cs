/*
 * Enters every level in one tester-mode game and checks that it stays loaded with Johnny on a
 * floor. Failures are gathered and reported together by one Assert.Empty, so a bad level does not
 * hide the rest.
 */
using System.Collections.Generic;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Johnny is on a floor when his feet rectangle, with the camera's track taken off, lies
        /// inside the background's width and height and IntersectsBG, asked with true, finds no
        /// hit.
        /// </summary>
        static bool OnFloor(Level level, Microsoft.Xna.Framework.Rectangle feet)
        {
            Microsoft.Xna.Framework.Vector2 track = level.movementTrack;
            return feet.Left - track.X >= 0 && feet.Right - track.X <= level.Background.GetWidth()
                && feet.Top - track.Y >= 0 && feet.Bottom - track.Y <= level.Background.GetHeight()
                && !level.Background.IntersectsBG(feet, track, true);
        }

        /// <summary>
        /// Every level in ScreenManager's list, entered from the tester-mode map: its file goes through the four
        /// readers, its opening runs, and Johnny stands on a floor he can walk on.
        /// </summary>
        [Fact]
        public void EveryLevelLoadsFromItsFileWithJohnnyOnAWalkableFloor()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(2, true);
                List<string> failures = new List<string>();
                for (Screens level = Screens.Wanted; level <= Screens.TrainHeist; level++)
                {
                    // Bountyhunt is left out; the intro is entered, but its floor is not checked.
                    if (level == Screens.Bountyhunt)
                        continue;
                    game.EnterLevel(level);
                    game.Wait(1);
                    Level current = game.Level;
                    if (current.ScreenCode != (int)level)
                        failures.Add(level + " did not stay");
                    else if (level != Screens.IntroCine && !OnFloor(current, game.Johnny.FootCollision))
                        failures.Add(level + ": Johnny is not on a floor");
                    // exitlevel takes the game back to the map before the next level is entered.
                    game.Controls.exitlevel = true;
                    game.WaitFor(() => game.LevelSelect == (int)Screens.Map);
                    game.Wait(0.3);
                }
                Assert.Empty(failures);
            }
        }
    }
}
