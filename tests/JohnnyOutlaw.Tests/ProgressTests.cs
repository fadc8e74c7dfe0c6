/*
 * Plays one level through a GameDriver and compares the live save data with the file
 * SaveFile1.lst. The static helpers chain into each scenario: OnTheTrain opens the train level
 * with its opening scene skipped, and UseSpittoon writes checkpoint 1. Die drives the death
 * screens until Retry is active. ClickAndReenter treats a new Tasks object as proof that the level
 * was rebuilt. The asserts then check which of position, health, checkpoint number and
 * CurrentLevel survive each path.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    /// <summary>
    /// What a player keeps or loses in a level: masteries, spittoon checkpoints, death and the pause menu's restart.
    /// </summary>
    public class ProgressTests
    {
        /// <summary>
        /// The tests' NewGame(1, ...) calls write this file, and DataManager.LoadData reads it back
        /// for the asserts.
        /// </summary>
        const string Slot = "SaveFile1.lst";

        /// <summary>
        /// Reads the save data the current screen holds in memory, unlike DataManager.LoadData,
        /// which reads the file on disk; comparing the two shows whether a change was written.
        /// </summary>
        static SaveData Data(GameDriver game)
        {
            return GameDriver.Get<SaveData>(game.Screen, "Data");
        }

        /// <summary>the Dixiana Rail Runner entered from a new game, its opening skipped</summary>
        static GameDriver OnTheTrain()
        {
            GameDriver game = new GameDriver();
            // The true argument is the one TitleTests ties to tester mode, which opens every map
            // location so the train level can be entered directly.
            game.NewGame(1, true);
            game.EnterLevel(Screens.TrainHeist);
            game.SkipScene();
            return game;
        }

        /// <summary>E next to the train's spittoon: the checkpoint is written to the save</summary>
        static void UseSpittoon(GameDriver game)
        {
            // Standing just left of the checkpoint object puts it within reach of E; CheckPointNum
            // turning 1 in the live data is what signals that it was used.
            game.StandLeftOf(game.Level.Objects.Find(o => o is CheckPoint).objectRect);
            game.Press("e");
            game.WaitFor(() => Data(game).CheckPointNum == 1);
            game.SkipScene(); // Macleane walks by
        }

        /// <summary>HP down to 0, then the death screen for 3 s and the Retry/Map page</summary>
        static void Die(GameDriver game)
        {
            game.Johnny.HP = 0;
            game.WaitFor(() => game.Level.theTasks.currentScreen == Tasks.PauseScreen.Death);
            // The post-death page gets a 6 s limit, enough to outlast the roughly 3 s death screen
            // before it.
            game.WaitFor(() => game.Level.theTasks.currentScreen == Tasks.PauseScreen.PostDeath, 6);
            game.Wait(0.2); // then its buttons fade in
            // Polling the Retry button's active flag, rather than a fixed delay, means later
            // clicks land only once the page accepts them.
            game.WaitFor(() => GameDriver.Get<Button>(game.Level.theTasks, "Retry").active);
        }

        /// <summary>clicks a button that leaves the level, then waits until the same level has started again</summary>
        static void ClickAndReenter(GameDriver game, int x, int y)
        {
            // A rebuilt level gets a new Tasks object, so a reference compare against the one
            // taken before the click tells a restart from the old level still running; initialized
            // then guards against reading a half-built level.
            Tasks before = game.Level.theTasks;
            game.Click(x, y);
            game.WaitFor(() => game.Level.theTasks != before && game.Level.initialized);
            // The half second lets the restarted level settle before the caller asserts on
            // positions.
            game.Wait(0.5);
        }

        [Fact]
        public void TheKnuckleDusterPickedUpIsEquippedAtGeorgeAndShownAsMastered()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(1, true);
                game.EnterLevel(Screens.TestArena);
                game.SkipScene();
                MasteryTree tree = game.Johnny.Masteries;
                Mastery duster = tree.KnuckleDuster;
                // In a new tester-mode game the knuckle duster starts locked.
                Assert.True(duster.Locked);

                // Setting the SightEnemies enemy's HP to 0 kills it; the item carrying this
                // mastery is the drop that must then appear.
                game.Level.theEnemies.Find(e => e is SightEnemies).HP = 0;
                Item drop = (Item)game.Level.Objects.Find(o => o is Item && ((Item)o).TheMastery == duster);
                game.WaitFor(() => drop.Exists);
                // Walking onto the drop picks it up, which unlocks the mastery.
                game.Stand(game.World(drop.objectRect));
                game.WaitFor(() => !duster.Locked);

                // Talking to the civilian opens the Masteries page with Swappable set, the state
                // in which the test can equip.
                game.StandLeftOf(game.Level.theEnemies.Find(e => e is Civilian).CollisionRect);
                game.Press("e");
                game.WaitFor(() => game.Level.theTasks.currentScreen == Tasks.PauseScreen.Masteries && tree.Swappable);
                game.Wait(0.5);
                Rectangle defense = GameDriver.Get<Rectangle>(tree, "DefenseRect");
                // Clicking the defense slot first arms a swap. Clicking the mastery's cell, offset
                // (50, 45) from its position, then equips it and clears the swap.
                game.Click(defense.Center.X, defense.Center.Y);
                Assert.True(tree.SwapSelected);
                game.Click((int)duster.position.X + 50, (int)duster.position.Y + 45);
                Assert.True(duster.Mastered);
                Assert.False(tree.SwapSelected);
                game.Click(675, 485);
                game.Press("space");
                game.WaitFor(() => game.Controls.Mode == 1 && !game.Controls.Paused);

                // Opened from the pause menu instead, the same page is read-only. Swappable is
                // false, hovering only makes the duster the selected mastery, and the click at
                // (675, 485) returns to the base pause page.
                game.Press("Escape");
                game.WaitFor(() => game.Controls.Paused);
                game.Wait(0.3);
                game.Click(565, 246);
                game.WaitFor(() => game.Level.theTasks.currentScreen == Tasks.PauseScreen.Masteries);
                Assert.False(tree.Swappable);
                game.Move((int)duster.position.X + 50, (int)duster.position.Y + 45);
                game.WaitFor(() => GameDriver.Get<Mastery>(tree, "SelectedMastery") == duster);
                game.Click(675, 485);
                game.WaitFor(() => game.Level.theTasks.currentScreen == Tasks.PauseScreen.Base);
                game.Press("Escape");
                game.WaitFor(() => !game.Controls.Paused);
            }
        }

        [Fact]
        public void TheSpittoonSavesACheckpointWhereRetryAfterDeathResumes()
        {
            using (GameDriver game = OnTheTrain())
            {
                UseSpittoon(game);
                SaveData saved = DataManager.LoadData(Slot);
                Assert.Equal((int)Screens.TrainHeist, saved.CheckPointedLevel);
                Assert.Equal(1, saved.CheckPointNum);
                Assert.Equal(game.Johnny.HP, saved.CPHealth);
                // The checkpoint is kept in level coordinates as JohnnyPos minus MoveTrack, so it
                // does not depend on scrolling. For example, JohnnyPos (500, 300) with MoveTrack
                // (200, 0) gives (300, 300).
                Vector2 checkpoint = saved.JohnnyPos - saved.MoveTrack;

                // Walking down for half a second first proves that the later match comes from the
                // reload, not from standing still.
                game.Hold("s", 0.5);
                Assert.NotEqual(checkpoint, game.Johnny.position - game.Level.movementTrack);
                Die(game);
                // After re-entry, the position, the health and the spent spittoon (alive false)
                // must all come from the checkpoint.
                ClickAndReenter(game, 650, 296);
                Assert.Equal((int)Screens.TrainHeist, game.LevelSelect);
                Assert.Equal(checkpoint, game.Johnny.position - game.Level.movementTrack);
                Assert.Equal(saved.CPHealth, game.Johnny.HP);
                Assert.False(game.Level.Objects.Find(o => o is CheckPoint).alive);
            }
        }

        [Fact]
        public void DeathThenMapGoesBackToTheMapWithTheLevelNotDone()
        {
            using (GameDriver game = OnTheTrain())
            {
                Die(game);
                // Choosing Map after death must leave CurrentLevel at 0 both in memory and in the
                // file, so the level does not count as done.
                game.Click(650, 396);
                game.WaitFor(() => game.LevelSelect == (int)Screens.Map);
                Assert.Equal(0, Data(game).CurrentLevel);
                Assert.Equal(0, DataManager.LoadData(Slot).CurrentLevel);
            }
        }

        [Fact]
        public void RestartLevelStartsTheLevelOverWithoutItsCheckpoint()
        {
            using (GameDriver game = OnTheTrain())
            {
                // The start point is taken in level coordinates before the checkpoint, so it can
                // be compared after the restart.
                Vector2 start = game.Johnny.position - game.Level.movementTrack;
                UseSpittoon(game);

                game.Press("Escape");
                game.WaitFor(() => game.Controls.Paused);
                game.Wait(0.3);
                // A restart from the pause menu replays the opening scene, which is skipped again.
                // The checkpoint number drops back to 0 and the spittoon is alive again.
                ClickAndReenter(game, 350, 196);
                game.SkipScene();
                Assert.Equal(0, Data(game).CheckPointNum);
                Assert.Equal(start, game.Johnny.position - game.Level.movementTrack);
                Assert.True(game.Level.Objects.Find(o => o is CheckPoint).alive);
            }
        }
    }
}
