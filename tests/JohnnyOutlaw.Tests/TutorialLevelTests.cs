/*
 * Two xUnit facts each start a new game, enter one tutorial level and play it to completion
 * through GameDriver input. They assert the game state at each milestone along the way. Three
 * shared static helpers do the repeated work: Lines steps through running dialogue, Talk walks
 * beside a character and opens a talk before handing over to Lines, and Shoot clicks a target
 * until a predicate holds. Each test owns its GameDriver in a using block and reads level members
 * by name with GameDriver.Get. The steps must run in this order, because each one waits for the
 * state the previous step leaves behind.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    /// <summary>
    /// The tutorial levels reached from the tester-mode map, each played to its end in the real game: the Desert
    /// Hideout's tips and training, and the Desert Shootout's spawner wave and Macleane.
    /// </summary>
    public class TutorialLevelTests
    {
        /// <summary>Space through the lines until the talk or scene is over</summary>
        static void Lines(GameDriver game)
        {
            // The cap of 80 passes keeps a dialogue that never stops from looping forever. Each
            // pass presses space when Mode is 5 and otherwise waits 0.2 s.
            for (int i = 0; i < 80 && game.Level.Dialogues.isRunning(); i++)
                if (game.Controls.Mode == 5)
                    game.Press("space");
                else
                    game.Wait(0.2);
            // Even after the dialogues stop running, the helper still waits for Mode 1, so callers
            // always continue from that mode.
            game.WaitFor(() => game.Controls.Mode == 1);
        }

        /// <summary>
        /// With side +1 the player stands 60 units to the right of the point game.World gives for
        /// the rectangle; with -1 he stands 60 to the left. Pressing e must lead to Mode 5 before
        /// Lines takes over.
        /// </summary>
        static void Talk(GameDriver game, Enemies someone, int side)
        {
            game.Stand(game.World(someone.CollisionRect) + new Vector2(60 * side, 0));
            game.Press("e");
            game.WaitFor(() => game.Controls.Mode == 5);
            Lines(game);
        }

        /// <summary>left clicks on the target until it is down</summary>
        static void Shoot(GameDriver game, Func<Rectangle> target, Func<bool> down)
        {
            // At most 30 tries are made, with 0.3 s after each. When Mode is 5 a try presses space
            // instead of clicking. The target is a Func, so a moving rectangle is read again on
            // every shot, and the aim is 10 px above its center. The final assert fails the test
            // if the target is still not down.
            for (int shot = 0; shot < 30 && !down(); shot++)
            {
                if (game.Controls.Mode == 5)
                    game.Press("space");
                else
                    game.Click(target().Center.X, target().Center.Y - 10);
                game.Wait(0.3);
            }
            Assert.True(down());
        }

        [Fact]
        public void DesertHideoutTheTutorialsLeadOverTheChasmPastThePasswordDoorToMacleane()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(2, true);
                game.EnterLevel(Screens.DesertHideout);
                game.SkipScene();
                Level level = game.Level;
                // The gunsmith and trainer are taken as indexes 2 and 3 of theEnemies, so this
                // depends on the level's enemy order.
                Enemies gunsmith = level.theEnemies[2], trainer = level.theEnemies[3];
                // the bandit in the way, his talk skipped with Escape, has had his first meeting all the same
                game.Stand(game.World(GameDriver.Get<Civilian>(level, "EntryEnemy").CollisionRect) + new Vector2(-60, 0));
                game.Press("e");
                game.WaitFor(() => game.Controls.Mode == 5);
                game.Press("Escape");
                game.WaitFor(() => game.Controls.Mode == 1);
                // Phase 1 shows the meeting event advanced even though Escape cut the talk short.
                Assert.Equal(1, GameDriver.Get<GlobalEvent>(level, "EntryEnemyEvent").Phase);
                Trigger entryTip = GameDriver.Get<Trigger>(level, "EntryHelpTrigger");
                game.Stand(game.World(entryTip.TriggerRect));
                // The tip counts as shown once its trigger has been removed from level.Triggers.
                game.WaitFor(() => !level.Triggers.Contains(entryTip));

                Talk(game, gunsmith, 1); // he opens the chest with the Second Gun
                // Find returns the first alive Item, which is the gun from the chest.
                game.Stand(game.World(level.Objects.Find(o => o is Item && o.alive).objectRect));
                game.WaitFor(() => GameDriver.Get<Trigger>(level, "LearnToShoot").finished);
                game.Press("q");
                // q switches weapons, and the test waits until the current weapon is the revolver.
                game.WaitFor(() => game.Johnny.currentWeapon.thisWeapon == Weapons.WeaponTypes.revolver);
                Lines(game);

                HitObjects[] cacti = { GameDriver.Get<HitObjects>(level, "PCTarget1"), GameDriver.Get<HitObjects>(level, "PCTarget2"),
                    GameDriver.Get<HitObjects>(level, "PCTarget3"), GameDriver.Get<HitObjects>(level, "PCTarget4") };
                // One standing spot, 150 right of and 250 below the first cactus, is used for all
                // four shots.
                game.Stand(game.World(cacti[0].objectRect) + new Vector2(150, 250));
                foreach (HitObjects cactus in cacti)
                    Shoot(game, () => cactus.objectRect, () => !cactus.alive);
                game.WaitFor(() => GameDriver.Get<bool>(level, "CactiShot"));
                Lines(game);
                SpikeSwitch gateSwitch = (SpikeSwitch)level.Objects.Find(o => o is SpikeSwitch);
                game.Stand(game.World(gateSwitch.objectRect) + new Vector2(0, 200));
                // For the switch, "down" means its On flag has become true.
                Shoot(game, () => gateSwitch.objectRect, () => gateSwitch.On);

                Talk(game, trainer, -1); // the duel behind the gate
                game.Stand(game.World(GameDriver.Get<Trigger>(level, "DuckDoorTrigger").TriggerRect));
                Enemies duelist = GameDriver.Get<SightEnemies>(level, "DuckEnemy");
                // The duel counts as won when DuckDoorTrigger finishes, not when the duelist's
                // health runs out.
                Shoot(game, () => duelist.CollisionRect, () => GameDriver.Get<Trigger>(level, "DuckDoorTrigger").finished);
                Lines(game);
                Talk(game, trainer, -1); // his two badges
                // The player walks onto each alive Item so it is picked up; the badge count must
                // then reach 2.
                foreach (HitObjects badge in level.Objects.FindAll(o => o is Item && o.alive))
                    game.Stand(game.World(badge.objectRect));
                game.WaitFor(() => game.Johnny.Badges == 2);

                Trigger jumpTip = GameDriver.Get<Trigger>(level, "JumpTrigger");
                game.Stand(game.World(jumpTip.TriggerRect));
                game.WaitFor(() => !level.Triggers.Contains(jumpTip));
                HitObjects chasm = level.Objects.Find(o => o is JumpObject);
                game.StandLeftOf(chasm.objectRect);
                // The assert allows 2 px of overlap with the chasm's left edge. After space and a
                // 1 s wait, the feet must be wholly past its right edge.
                game.Hold("d", 0.5); // a walk stops at the chasm, a dash crosses it
                Assert.True(game.Johnny.FootCollision.Right <= chasm.objectRect.Left + 2);
                game.Press("space");
                game.Wait(1);
                Assert.True(game.Johnny.FootCollision.Left >= chasm.objectRect.Right);
                game.Stand(game.World(GameDriver.Get<Trigger>(level, "PasswordTrigger").TriggerRect));
                game.WaitFor(() => game.Controls.Mode == 5);
                Lines(game); // "Apple Fritters": the door opens
                // The player walks up until the level reports completion, and the closing scene in
                // Mode 5 is escaped before the victory and stats checks.
                game.HoldUntil("w", () => level.completed);
                game.WaitFor(() => game.Controls.Mode == 5);
                game.Press("Escape");
                game.VictoryAndStats();
            }
        }

        [Fact]
        public void DesertShootoutTheWaveTheBossAndHisChestKeyEndIt()
        {
            using (GameDriver game = new GameDriver())
            {
                game.NewGame(2, true);
                game.EnterLevel(Screens.DesertShootout);
                // After 1 s, Escape skips the opening scene.
                game.Wait(1);
                game.Press("Escape");
                Lines(game); // the task page the scene ends on
                game.TakeRevolver();
                Level level = game.Level;
                EnemySpawner spawner = GameDriver.Get<EnemySpawner>(level, "EnemySpawn");
                Door bossDoor = GameDriver.Get<Door>(level, "BossDoor");
                game.Stand(game.World(GameDriver.Get<Trigger>(level, "SpawnStart").TriggerRect) + new Vector2(0, 60));
                // Standing 60 below the SpawnStart trigger and holding w walks into it until the
                // spawner turns active.
                game.HoldUntil("w", () => spawner.Active);

                // The loop runs until the boss door loses its collision or 120 s of wall-clock
                // time pass. The assert after it fails if time ran out.
                DateTime end = DateTime.Now.AddSeconds(120);
                while (bossDoor.collision && DateTime.Now < end)
                {
                    Enemies nearest = null;
                    // The loop goes over a copy of the enemy list. It keeps only enemies that are
                    // alive, have HP above 0 and intersect the 800 by 600 rectangle at the origin,
                    // and picks the one whose center is nearest Johnny's.
                    foreach (Enemies enemy in level.theEnemies.ToArray())
                        if (enemy.alive && enemy.HP > 0 && enemy.CollisionRect.Intersects(new Rectangle(0, 0, 800, 600))
                            && (nearest == null || Vector2.Distance(enemy.center, game.Johnny.center) < Vector2.Distance(nearest.center, game.Johnny.center)))
                            nearest = enemy;
                    if (game.Controls.Mode == 5)
                        game.Press("space");
                    // With no target, or with Mode not 1, it waits 0.2 s and rescans.
                    if (nearest == null || game.Controls.Mode != 1)
                    {
                        game.Wait(0.2);
                        continue;
                    }
                    // HP is set to 1 so a single click downs the enemy; the aim is 20 px above
                    // center.
                    nearest.HP = 1; // one shot each
                    game.Click(nearest.CollisionRect.Center.X, nearest.CollisionRect.Center.Y - 20);
                }
                Assert.False(bossDoor.collision);
                // The save in SaveFile2.lst must hold checkpoint 1 once the wave is cleared.
                Assert.Equal(1, DataManager.LoadData("SaveFile2.lst").CheckPointNum);

                Enemies macleane = GameDriver.Get<Enemies>(level, "Macleane");
                game.Stand(game.World(bossDoor.objectRect) + new Vector2(0, 80));
                // The player walks up through the open door until Macleane appears in theEnemies.
                game.HoldUntil("w", () => level.theEnemies.Contains(macleane));
                game.WaitFor(() => game.Controls.Mode == 5);
                game.Press("Escape");
                Lines(game);
                game.Stand(game.World(macleane.CollisionRect) + new Vector2(0, 250));
                // Setting HP to 1 lets one shot bring HP to 0 or below, which is Shoot's stop
                // condition.
                macleane.HP = 1;
                Shoot(game, () => macleane.CollisionRect, () => macleane.HP <= 0);
                // the white flash of his fall fades over its second
                game.WaitFor(() => Array.Exists(level.Dialogues.DialogueList.ToArray(), d => d != null && d.Mask && d.FadeOut && GameDriver.Get<byte>(d, "Alpha") < 128), 3);

                Lines(game);
                // his chest opens by itself; its key, picked up, starts the escape scene
                game.WaitFor(() => level.Objects.Exists(o => o is Item && o.alive && ((Item)o).Exists));
                game.Stand(game.World(level.Objects.Find(o => o is Item && o.alive && ((Item)o).Exists).objectRect));
                game.WaitFor(() => level.completed);
                // The assert repeats the wait's condition, so the test itself fails if the level
                // never completed.
                Assert.True(level.completed);
                game.WaitFor(() => game.Controls.Mode == 5);
                game.Press("Escape");
                game.VictoryAndStats();
            }
        }
    }
}
