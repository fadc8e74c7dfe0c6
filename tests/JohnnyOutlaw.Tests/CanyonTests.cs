using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    /// <summary>Coyote Canyon played to its end in the real game: the boss scene, the wave and the RifleMan's phases.</summary>
    public class CanyonTests
    {
        /// <summary>Johnny a step away from him, then left clicks on him until it is done</summary>
        static void Shoot(GameDriver game, Enemies boss, Vector2 step, System.Func<bool> done)
        {
            game.Stand(game.World(boss.CollisionRect) + step);
            // At most 20 shots, 0.3 s apart: about 6 s of firing before the assert fails.
            for (int shot = 0; shot < 20 && !done(); shot++)
            {
                game.Click(boss.objectRect.Center.X, boss.objectRect.Center.Y);
                game.Wait(0.3);
            }
            Assert.True(done());
        }

        [Fact]
        public void TheRifleManOnHisStagecoachDownCompletesTheCanyon()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(3, true);
                game.EnterLevel(Screens.CoyoteCanyon);
                game.SkipScene();
                // walked into the boss trigger: a camera jump into it would leave the script a stale coach position
                game.Stand(new Vector2(960, 1140));
                game.HoldUntil("w", () => game.Controls.Mode == 5);
                game.WaitFor(() => game.Controls.Mode == 1 && !game.Level.Dialogues.isRunning(), 60); // the scene plays out
                RaginStageman coach = GameDriver.Get<RaginStageman>(game.Level, "StageCoach");
                RifleMan rifleMan = GameDriver.Get<RifleMan>(game.Level, "RifleMan");
                EnemySpawner wave = GameDriver.Get<EnemySpawner>(game.Level, "BossSpawner");
                Assert.InRange(game.World(coach.CollisionRect).Y, 80, 400); // driven in along the top of the arena
                game.TakeRevolver();
                rifleMan.HP = rifleMan.MaxHP / 3 + 1; // one real shot from his second phase
                // Johnny stands 300 below him, and the shot that takes him under a third ends his
                // first phase.
                Shoot(game, rifleMan, new Vector2(0, 300), () => rifleMan.Phase == 1);
                // At most 200 rounds. It stops when the wave is spent and two enemies are left,
                // the RifleMan and the coach being the two this loop never shoots.
                for (int i = 0; i < 200 && !(wave.Finished && game.Level.CurrentEnemies == 2); i++)
                {
                    foreach (Enemies bandit in game.Level.theEnemies.FindAll(e => e != rifleMan && e != coach && e.HP > 0 && !e.isUsable))
                    {
                        bandit.HP = 1; // then a real shot from beside him
                        // 200 px beside the bandit, on his side that faces x 1040.
                        Shoot(game, bandit, new Vector2(game.World(bandit.CollisionRect).X < 1040 ? 200 : -200, 0), () => bandit.HP <= 0);
                    }
                    game.Wait(0.3);
                }
                // His last phase starts only after the wave.
                game.WaitFor(() => rifleMan.Phase == 2);
                rifleMan.HP = 1;
                Shoot(game, rifleMan, new Vector2(0, 300), () => rifleMan.HP <= 0);
                game.VictoryAndStats();
            }
        }
    }
}
