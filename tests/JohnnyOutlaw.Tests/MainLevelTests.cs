using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    /// <summary>
    /// The main road played to its end in the real game: Dixiana Rail Runner, the Cactus Flats and
    /// Lonesome Cactus Junction. (The gallows intro is ended on its way to the map by every new game.)
    /// </summary>
    public class MainLevelTests
    {
        /// <summary>
        /// NewGame(3) plays into this slot, and the test reads the save back from disk under the
        /// same name.
        /// </summary>
        const string Slot = "SaveFile3.lst";

        /// <summary>the boss at 1 HP, then shot until he is down</summary>
        static void ShootDown(GameDriver game, Enemies boss)
        {
            game.TakeRevolver();
            // At 1 HP a single hit ends the fight. Up to 10 shots, 0.3 s apart, let a few misses
            // still finish it, and a fight that never ends fails the assert instead of hanging.
            boss.HP = 1;
            for (int shot = 0; shot < 10 && boss.HP > 0; shot++)
            {
                game.Click((int)boss.center.X, (int)boss.center.Y);
                game.Wait(0.3);
            }
            Assert.True(boss.HP <= 0);
        }

        [Fact]
        public void TrainHeistSassoonDownTheMapChestSceneCompletesItAndAdvancesTheSave()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(3);
                game.Controls.currentWeapon = game.Controls.Inventory[0]; // the revolver in hand: the train blocks swapping, and the weapon stays from the last level
                game.EnterLevel(Screens.TrainHeist);
                game.SkipScene();
                game.Stand(new Vector2(360, 500)); // the boss car's trigger
                game.WaitFor(() => game.Controls.Mode == 5);
                game.SkipScene();
                ShootDown(game, GameDriver.Get<Sassoon>(game.Level, "SassoonBoss"));
                // Up to 40 waits of 0.5 s (20 s in all). Escape skips any scene (Mode 5) that
                // opens on the way to the level's end.
                for (int i = 0; i < 40 && !game.Level.completed; i++)
                {
                    if (game.Controls.Mode == 5)
                        game.Press("Escape");
                    game.Wait(0.5);
                }
                game.VictoryAndStats();

                // The first main level done moves CurrentLevel on disk from 0 to 1.
                Assert.Equal(1, DataManager.LoadData(Slot).CurrentLevel);

                // played again, after the map's talk about it, it starts over
                DialogueQueue talk = GameDriver.Get<DialogueQueue>(GameDriver.Get<MapScreen>(game.Screen, "mapScreen"), "Dialogues");
                // At most 20 presses, so a talk that never ends cannot stall the test.
                for (int line = 0; line < 20 && talk.isRunning(); line++)
                    game.Press("space");
                game.EnterLevel(Screens.TrainHeist);
                game.SkipScene();
                game.Wait(1);
                // After a second in the replayed level, the completed flag from the first run must
                // not carry over.
                Assert.False(game.Level.completed);
            }
        }

        [Fact]
        public void PrickyKingDuncanDownCompletesTheCactusFlats()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(3, true);
                game.EnterLevel(Screens.Pricky);
                game.SkipScene();
                game.Stand(new Vector2(9800, 1880)); // the miniboss gate's trigger
                game.WaitFor(() => game.Controls.Mode == 5);
                game.SkipScene();
                BigBadCactus duncan = GameDriver.Get<BigBadCactus>(game.Level, "Duncan");
                duncan.HP = 0; // the fight's end: the level's own check completes it
                game.WaitFor(() => game.Level.completed);
                game.VictoryAndStats();
            }
        }

        [Fact]
        public void WantedHiddenHostagesTakenAndTheStagemanDownEndTheGame()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(3, true);
                game.EnterLevel(Screens.Wanted);
                game.SkipScene();
                Civilian pepe = GameDriver.Get<Civilian>(game.Level, "Pico");
                game.StandLeftOf(pepe.CollisionRect);
                game.Press("e");
                game.WaitFor(() => game.Controls.Mode == 5);
                game.SkipScene();

                game.Stand(new Vector2(1022, 390)); // on the marked square, by the crate
                // Shift is held only until the next scene starts.
                game.HoldUntil("shift", () => game.Controls.Mode == 5);
                game.SkipScene();
                TakeHostage(game, GameDriver.Get<SightEnemies>(game.Level, "theEnemy"), () => game.Johnny.hasHostage && game.Controls.Mode == 5);
                game.SkipScene();
                // The hostage's offset from Johnny's feet, in world terms. It is subtracted below
                // so the hostage, not Johnny, lands on the marked spot.
                Vector2 hostage = game.World(game.Johnny.JohnnysHostage.objectRect) - game.World(game.Johnny.FootCollision);
                game.Stand(new Vector2(1160, 480) - hostage); // the scout on the marked spot
                game.WaitFor(() => GameDriver.Get<bool>(game.Level, "AreaCleared"));
                game.SkipScene();
                game.Press("f");

                EnemyCount marked = GameDriver.Get<EnemyCount>(game.Level, "BossCounter");
                // These ids are the marked enemies. Each is taken in turn, and the count from just
                // before each take must drop by exactly one.
                foreach (int id in new[] { -10, -11, -12 })
                {
                    int left = marked.Enemies;
                    TakeHostage(game, game.Level.theEnemies.Find(e => e.ID == id), () => marked.Enemies == left - 1);
                }
                game.WaitFor(() => game.Controls.Mode == 5);
                game.SkipScene();
                game.WaitFor(() => GameDriver.Get<bool>(game.Level, "BossFight"));
                game.Wait(0.5);
                ShootDown(game, GameDriver.Get<RaginStageman>(game.Level, "TheStageman"));
                game.WaitFor(() => game.Controls.Mode == 5);
                // At most 60 lines, 0.3 s apart. It stops once a TaskCommands entry is in the
                // dialogue list, which the level's end waits behind.
                for (int line = 0; line < 60 && !game.Level.Dialogues.DialogueList.Exists(d => d is TaskCommands); line++)
                {
                    game.Press("space"); // through the last lines
                    game.Wait(0.3);
                }
                game.VictoryAndStats();
            }
        }

        /// <summary>Johnny's feet on his back (he may be walking away), then E, until he is taken</summary>
        static void TakeHostage(GameDriver game, Enemies enemy, System.Func<bool> taken)
        {
            // The back position is worked out again on every try, because the enemy may have moved
            // or turned. At most 5 tries, then the assert fails.
            for (int tries = 0; tries < 5 && !taken(); tries++)
            {
                Rectangle them = enemy.CollisionRect;
                // Indexed by enemy.direction, so direction must be 0 to 3. Each entry is half the
                // enemy's height or width, off to one side of his box.
                Vector2[] back = { new Vector2(0, -them.Height / 2), new Vector2(0, them.Height / 2), new Vector2(them.Width / 2, 0), new Vector2(-them.Width / 2, 0) };
                game.Stand(game.World(them) + back[enemy.direction]);
                game.Press("e");
                game.Wait(0.5);
            }
            Assert.True(taken());
        }
    }
}
