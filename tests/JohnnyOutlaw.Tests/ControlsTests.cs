/*
 * Plays Johnny's actions through the real game in the Trading Post. Each test takes its driver
 * from InTradingPost, which starts a new tester-mode game in slot 3, enters the post, skips its
 * scene and leaves the revolver in hand with a full cylinder. Keys and clicks go in through
 * xdotool, then the game's own state is read back, mostly through WaitFor, since a frame has to
 * pass before the game sees an input. Disposing leaves the game running, and the next driver takes
 * it back to the title.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    /// <summary>
    /// Johnny's actions, played with the keyboard and mouse through Controls in the Trading Post (a hub with no fight).
    /// </summary>
    public class ControlsTests
    {
        /// <summary>the Trading Post, with Johnny at his start next to a man, or walked left to where nothing is at hand</summary>
        static GameDriver InTradingPost(bool awayFromThePeople = true)
        {
            GameDriver game = new GameDriver();
            game.NewGame(3, true);
            game.EnterLevel(Screens.TradingPost);
            game.SkipScene();
            // holding A until canUse turns false leaves Johnny where E and Shift reach no one, so
            // Shift there is a counter and not a use
            if (awayFromThePeople)
                game.HoldUntil("a", () => !game.Johnny.canUse);
            // the revolver in hand, as the levels that need it set it
            game.Controls.currentWeapon = game.Controls.Inventory[0];
            // a full cylinder: the rounds left from an earlier level stay in it
            if (game.Controls.currentWeapon.Ammo < 6)
            {
                // R starts the reload; WaitFor gives it 3 s to reach six rounds and throws a
                // TimeoutException otherwise
                game.Press("r");
                game.WaitFor(() => game.Controls.currentWeapon.Ammo == 6, 3);
            }
            return game;
        }

        /// <summary>
        /// Johnny's world point: his screen position less the camera's track, the same subtraction
        /// GameDriver.World does for rectangles
        /// </summary>
        static Vector2 World(GameDriver game)
        {
            return game.Johnny.position - game.Level.movementTrack;
        }

        [Fact]
        public void JohnnyWalksAndDashes()
        {
            using (GameDriver game = InTradingPost())
            {
                Vector2 start = World(game);
                // walking down with S must not change X
                game.HoldUntil("s", () => World(game).Y > start.Y + 20);
                Assert.Equal(start.X, World(game).X);

                Vector2 dashStart = World(game);
                // while the dash runs speed reads 5; once it ends he is back at 2 and has gone
                // more than 60 further down
                game.HoldUntil("space", () => game.Johnny.isJumping);
                Assert.Equal(5, game.Johnny.speed);
                game.WaitFor(() => !game.Johnny.isJumping);
                Assert.True(World(game).Y > dashStart.Y + 60);
                Assert.Equal(2, game.Johnny.speed);
            }
        }

        [Fact]
        public void TheRevolverFiresAndReloadsByKeyAndWhenEmpty()
        {
            using (GameDriver game = InTradingPost())
            {
                List<Bullet> bullets = GameDriver.Get<List<Bullet>>(game.Screen, "FiredBullets");
                Weapons revolver = game.Controls.currentWeapon;
                Assert.Equal(Weapons.WeaponTypes.revolver, revolver.thisWeapon);

                // one left click spends one of the six rounds and leaves tempdirection at 0
                game.Click(600, 300);
                Assert.Equal(5, revolver.Ammo);
                Assert.Equal(0, game.Johnny.tempdirection);
                // R sets startReload at once; the reload is over when the cylinder is back at 6
                // and the flag has cleared
                game.Press("r");
                Assert.True(game.Controls.startReload);
                game.WaitFor(() => revolver.Ammo == 6 && !game.Controls.startReload, 3);

                // six clicks empty the cylinder, which starts a reload with no R pressed
                for (int i = 0; i < 6; i++)
                    game.Click(600, 300);
                game.WaitFor(() => game.Controls.startReload);
                game.WaitFor(() => revolver.Ammo == 6, 3);
            }
        }

        [Fact]
        public void QSwapsToTheFistsWhichPunchAndKick()
        {
            using (GameDriver game = InTradingPost())
            {
                // after Q, Controls and Johnny hold the very same Weapons object
                game.Press("q");
                Assert.Equal(Weapons.WeaponTypes.fist, game.Controls.currentWeapon.thisWeapon);
                Assert.Same(game.Controls.currentWeapon, game.Johnny.currentWeapon);

                game.Click(600, 300);
                // by the time the click is done the punch may be under way or only set on its
                // timer, so either flag counts
                Assert.True(game.Johnny.isPunching || game.Johnny.PunchTimerSet);
                game.WaitFor(() => !game.Johnny.isPunching);

                double energy = game.Johnny.Energy;
                // button 3, a right click, with the fists is a kick, which costs energy
                game.Click(600, 300, 3);
                game.WaitFor(() => game.Johnny.isKicking);
                Assert.True(game.Johnny.Energy < energy);

                game.Press("q");
                Assert.Equal(Weapons.WeaponTypes.revolver, game.Controls.currentWeapon.thisWeapon);
            }
        }

        [Fact]
        public void UsingAManStartsHisTalkWhichSpaceSkipsLineByLine()
        {
            // false keeps Johnny at his start, where canUse is already true beside a man
            using (GameDriver game = InTradingPost(false))
            {
                Assert.True(game.Johnny.canUse);
                game.Press("e");
                game.WaitFor(() => game.Controls.Mode == 5);
                DialogueQueue talk = game.Level.Dialogues;
                int lines = talk.DialogueList.Count;
                game.Press("space");
                // a skipped line shows as a shorter list or as a first line that is no longer the
                // last saved one
                game.WaitFor(() => talk.DialogueList.Count < lines || talk.DialogueList[0] != talk.SavedDialogues[talk.SavedDialogues.Count - 1]);
            }
        }

        [Fact]
        public void DownCyclesAChoiceInATalkAndSpaceTakesIt()
        {
            using (GameDriver game = InTradingPost(false))
            {
                float start = game.World(game.Johnny.FootCollision).X;
                // right more than 30, then up until canUse holds again
                game.HoldUntil("d", () => game.World(game.Johnny.FootCollision).X > start + 30);
                game.HoldUntil("w", () => game.Johnny.canUse); // up to the wanted poster
                game.Press("e");
                game.WaitFor(() => game.Controls.Mode == 5);
                List<Dialogue> talk = game.Level.Dialogues.DialogueList;
                // at most ten presses of Space, until a DialogueBranch heads the list
                for (int line = 0; line < 10 && !(talk.Count > 0 && talk[0] is DialogueBranch); line++)
                    game.Press("space");
                game.Press("s"); // from "Yeah, I can do that." to "Waste of my time."
                game.Press("space");
                // the refusal ends the talk, Mode back to 1, and sets no bounty
                game.WaitFor(() => game.Controls.Mode == 1);
                Assert.Null(game.Level.Events.CurrentBounty);
            }
        }

        [Fact]
        public void EscapeOpensAndClosesThePauseMenu()
        {
            using (GameDriver game = InTradingPost())
            {
                // the pause shows as Paused, Mode 5 and the Base page; the game clock read by
                // Seconds then stays put to six decimals over 0.3 s
                game.Press("Escape");
                game.WaitFor(() => game.Controls.Paused);
                Assert.Equal(5, game.Controls.Mode);
                Assert.Equal(Tasks.PauseScreen.Base, game.Level.theTasks.currentScreen);
                double frozen = game.Seconds;
                game.Wait(0.3);
                Assert.Equal(frozen, game.Seconds, 6);

                // the second Escape resumes: Paused false, Mode 1 and the clock moving again
                game.Press("Escape");
                game.WaitFor(() => !game.Controls.Paused && game.Controls.Mode == 1);
                game.Wait(0.3);
                Assert.True(game.Seconds > frozen);
            }
        }

        [Fact]
        public void ABadgeHealsAHeartAndAnItemChosenInTheInventoryIsUsed()
        {
            using (GameDriver game = InTradingPost())
            {
                // HP 4 and one badge: F spends the badge and heals 2, to 6; a second F with no
                // badge left changes nothing
                game.Johnny.HP = 4;
                game.Johnny.Badges = 1;
                game.Press("f");
                Assert.Equal(6, game.Johnny.HP);
                Assert.Equal(0, game.Johnny.Badges);
                game.Press("f");
                Assert.Equal(6, game.Johnny.HP);

                // picked up, as Item does it: the second gun first, then a sarsaparilla
                Inventory items = game.Johnny.Inventory;
                items.DoubleGun.CurrentAmount++;
                items.Sarsaparilla.CurrentAmount++;
                Assert.Same(items.DoubleGun, items.SelectedItem);
                game.Press("Escape");
                game.WaitFor(() => game.Controls.Paused);
                // (565, 146) opens the inventory page and (420, 200) selects the sarsaparilla;
                // (675, 485) is clicked before Escape closes the menu
                game.Click(565, 146);
                game.WaitFor(() => game.Level.theTasks.currentScreen == Tasks.PauseScreen.Inventory);
                game.Click(420, 200);
                Assert.Same(items.Sarsaparilla, items.SelectedItem);
                game.Click(675, 485);
                game.Press("Escape");
                game.WaitFor(() => !game.Controls.Paused);
                // C uses the selected item: Johnny has the sarsaparilla and its count drops from 1
                // to 0
                game.Press("c");
                Assert.True(game.Johnny.hasSarsaparilla);
                Assert.Equal(0, items.Sarsaparilla.CurrentAmount);
            }
        }

        [Fact]
        public void RightClickWithTheRevolverStartsATrickShotThatShootsEveryMark()
        {
            using (GameDriver game = InTradingPost())
            {
                // with the secondary set, the right click opens the Trickshot screen in Mode 3
                // with an aimer instead of firing
                game.Controls.Inventory[0].isSecondaryActive = true;
                List<Bullet> bullets = GameDriver.Get<List<Bullet>>(game.Screen, "FiredBullets");
                game.Click(600, 300, 3);
                game.WaitFor(() => game.LevelSelect == (int)Screens.Trickshot && game.Controls.Mode == 3);
                Assert.NotNull(game.Controls.aimer);

                // each left click in the trick shot takes a round: 6 less 2 is 4; the right click
                // then returns to the post, and exactly two non-dummy Good bullets are fired
                game.Click(600, 300);
                game.Click(600, 300);
                Assert.Equal(4, game.Controls.currentWeapon.Ammo);
                game.Click(600, 300, 3);
                game.WaitFor(() => game.LevelSelect == (int)Screens.TradingPost && game.Controls.Mode == 1);
                Assert.Equal(2, bullets.FindAll(b => !b.dummy && b.Good).Count);
            }
        }

        [Fact]
        public void LeftShiftAwayFromAnythingToUseIsACounterThatCostsEnergy()
        {
            using (GameDriver game = InTradingPost())
            {
                double energy = game.Johnny.Energy;
                // the counter lasts .3 s: it is seen while the key is down, not after a whole key press
                game.HoldUntil("shift", () => game.Johnny.quickDodging);
                // one counter costs more than 0.8 energy
                Assert.True(game.Johnny.Energy < energy - .8);
                game.WaitFor(() => !game.Johnny.quickDodging);
            }
        }
    }
}
