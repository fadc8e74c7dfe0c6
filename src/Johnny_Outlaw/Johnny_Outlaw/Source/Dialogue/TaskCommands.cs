/*
 * Plays a Tasks pause or menu screen as a scripted step. The constructors choose the target
 * screen, whether the player may skip it, and the opacity it fades to. Update keeps
 * theTasks.currentScreen on that screen or, in the mission form, replaces the task list. Draw
 * pauses the game clock on its first call for endless screens, fades in by 4 per call, and lets
 * theTasks.Draw pick the next screen. End either marks the level complete for the Stats screen or
 * restores the starting screen and resets the per-run flags.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class TaskCommands:Dialogue
    {
        private bool Infinite;
        private Tasks theTasks;
        /// <summary>
        /// This class's own fade value, separate from the base class's private Alpha. It climbs by
        /// 4 per Draw until it reaches targetAlpha.
        /// </summary>
        private byte Alpha = 0;
        /// <summary>
        /// The opacity the fade stops at; it stays 160 unless a constructor raises it to 255.
        /// </summary>
        private byte targetAlpha = 160;
        private string Mission;
        private List<string> TaskList;
        private Tasks.PauseScreen desiredScreen;
        /// <summary>
        /// The screen to return to in End, needed because Draw overwrites desiredScreen with
        /// whatever theTasks.Draw returns.
        /// </summary>
        private Tasks.PauseScreen origDesiredScreen;
        private Controls losControls;
        /// <summary>
        /// Stays false until the first Draw of an endless screen has paused the clock. End and the
        /// skip methods clear it, so the pause is applied again the next time the step runs.
        /// </summary>
        private bool firstupdate;
        private Player Johnny;

        /// <summary>
        /// Timed form: Infinite stays false, so Update only counts down Duration and never forces a
        /// screen.
        /// </summary>
        public TaskCommands(Tasks tasks, double duration)
        {
            unsuperskippable = true;
            theTasks = tasks;
            Duration = duration;
            isSkippable = true;
            isRunning = false;
            TimeSet = false;
            Drawable = true;

            tasks.initialized = false;
        }

        public TaskCommands(Tasks tasks, bool infinite, Tasks.PauseScreen DesiredScreen)
        {
            origDesiredScreen = DesiredScreen;
            tasks.initialized = false;
            unsuperskippable = true;
            theTasks = tasks;
            isSkippable = true;
            isRunning = false;
            Drawable = true;
            Infinite = true;
            desiredScreen = DesiredScreen;

            // These four screens allow super-skipping; every other screen built by this
            // constructor stays unsuperskippable.
            if (desiredScreen == Tasks.PauseScreen.Controls || desiredScreen==Tasks.PauseScreen.Masteries
                || desiredScreen==Tasks.PauseScreen.Inventory || desiredScreen==Tasks.PauseScreen.Base)
                unsuperskippable = false;

            if (desiredScreen == Tasks.PauseScreen.Stats || desiredScreen == Tasks.PauseScreen.Masteries)
            {
                targetAlpha = 255;
            }
            // Death becomes a timed screen: not skippable, fully opaque, and ended by Update after
            // 3 time units.
            if (desiredScreen == Tasks.PauseScreen.Death)
            {
                isSkippable = false;
                targetAlpha = 255;
                Duration = 3;
                Infinite = false;
            }

            if (desiredScreen == Tasks.PauseScreen.PostDeath)
            {
                targetAlpha = 255;
                isSkippable = false;
            }

            if (desiredScreen==Tasks.PauseScreen.SaveScreen)
            {
                isSkippable = false;
            }
        }

        /// <summary>
        /// Masteries screen for a player. Draw turns mastery swapping on at its first call, and End
        /// or either skip method turns it off again.
        /// </summary>
        public TaskCommands(Tasks tasks, ref Player thePlayer)
        {
            Johnny = thePlayer;
            tasks.initialized = false;
            unsuperskippable = true;
            theTasks = tasks;
            isSkippable = true;
            isRunning = false;
            Drawable = true;
            Infinite = true;
            desiredScreen = Tasks.PauseScreen.Masteries;
            origDesiredScreen = desiredScreen;
            unsuperskippable = true;
        }

        /// <summary>
        /// Keeps the given controls, so End's Stats branch can use them even before Draw has run.
        /// </summary>
        public TaskCommands(Tasks tasks, bool infinite, Tasks.PauseScreen DesiredScreen, ref Controls theControls)
        {
            unsuperskippable = true;
            theTasks = tasks;
            isSkippable = true;
            isRunning = false;
            Drawable = true;
            Infinite = true;
            desiredScreen = DesiredScreen;
            losControls = theControls;
            targetAlpha = 255;
        }

        /// <summary>
        /// Mission form: with Duration 0, the first running Update both installs the task list and
        /// ends the step. Drawable stays false.
        /// </summary>
        public TaskCommands(Tasks tasks, string mission, List<string> AddTasks)
        {
            unsuperskippable = true;
            this.Duration = 0;
            TaskList = AddTasks;
            Mission = mission;
            theTasks = tasks;
            isSkippable = true;
            isRunning = false;
            TimeSet = false;
        }

        public override void Update(double gameTime)
        {
            Run();
            // Endless screens reassert their screen on every Update, whether or not the step is
            // running. Entering PostDeath calls theTasks.PostDeath and jumps straight to full
            // opacity.
            if (Infinite && theTasks.currentScreen != desiredScreen)
            {
                theTasks.currentScreen = desiredScreen;
                if (desiredScreen == Tasks.PauseScreen.PostDeath)
                {
                    theTasks.PostDeath();
                    Alpha = 255;
                }
            }
            if (this.isRunning == true && !Infinite)
            {
                if (desiredScreen == Tasks.PauseScreen.Death)
                {
                    if (theTasks.currentScreen != desiredScreen)
                        theTasks.currentScreen = desiredScreen;
                }
                else
                {
                    // The list is cleared before it is rebuilt, so repeated running Updates do not
                    // add duplicate tasks.
                    if (TaskList != null)
                    {
                        theTasks.ClearTaskList();
                        foreach (string task in TaskList)
                        {
                            theTasks.AddTask(task);
                        }
                        theTasks.mission = Mission;
                    }
                }
                if (this.TimeSet == false)
                {
                    this.FinishTime = (double)gameTime + Duration;
                    this.TimeSet = true;
                }

                if (gameTime >= this.FinishTime)
                {
                    this.isRunning = false;
                    this.TimeSet = false;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, double gameTime, ref Controls controls)
        {
            //We want controls sometimes, masteries sometimes, gameplay overall;
            if (losControls == null)
                losControls = controls;
                // Only the first Draw of an endless screen pauses the game clock and, in the
                // masteries form, turns on swapping and checks unlocks.
                if (!firstupdate && Infinite)
            {
                firstupdate = true;
                controls.myGameTime.Pause();
                controls.Paused = true;
                if (origDesiredScreen == Tasks.PauseScreen.Masteries && Johnny != null)
                {
                    Johnny.Masteries.Swappable = true;
                    Johnny.Masteries.CheckUnlocks();
                }
            }
            // The test uses int arithmetic, so 252 + 4 = 256 is caught and clamped to 255 before
            // the byte could wrap. Starting from 0, a target of 160 is reached in 40 calls.
            if (this.Alpha != targetAlpha)
            {
                if (Alpha + 4 > targetAlpha)
                {
                    Alpha = targetAlpha;
                }
                else
                    this.Alpha += 4;
            }
            // While theTasks is still on this screen, its Draw result becomes the next
            // desiredScreen. Otherwise the screen is forced back and the result is discarded.
            if (this.theTasks.currentScreen == desiredScreen)
            {
                desiredScreen = theTasks.Draw(spriteBatch, Alpha, ref controls, controls.LevelSelect, controls.myGameTime.elapsedTime);
            }
            else
            {
                theTasks.currentScreen = desiredScreen;

                theTasks.Draw(spriteBatch, Alpha, ref controls, controls.LevelSelect, controls.myGameTime.elapsedTime);
            }
        }

        /// <summary>
        /// The Stats screen ends the level through losControls, without the resets done in the
        /// other branch.
        /// </summary>
        public override void End()
        {
            if (desiredScreen == Tasks.PauseScreen.Stats)
            {
                losControls.Events.LevelComplete = true;
                losControls.exitlevel = true;
            }
            else
            {
                if (Johnny != null)
                {
                    Johnny.Masteries.Swappable = false;
                    Johnny.Masteries.SwapSelected = false;
                }
                desiredScreen = origDesiredScreen;
                firstupdate = false;
                this.isRunning = false;
                TimeSet = false;
                Alpha = 1;
            }
        }

        /// <summary>
        /// Both skip paths only tidy up the masteries form: firstupdate is cleared so the pause is
        /// reapplied on the next Draw, and swapping is switched off.
        /// </summary>
        public override void SavedSuperSkip()
        {
            if (Johnny != null)
            {
                firstupdate = false;
                Johnny.Masteries.Swappable = false;
                Johnny.Masteries.SwapSelected = false;
            }
        }

        /// <summary>
        /// Same clean-up as SavedSuperSkip; gametime is not used.
        /// </summary>
        public override void SuperSkip(double gametime)
        {
            if (Johnny != null)
            {
                firstupdate = false;
                Johnny.Masteries.Swappable = false;
                Johnny.Masteries.SwapSelected = false;
            }
        }
    }
}
