/*
 * Defines a dialogue step with nothing to draw that, while running, stores the chosen Screens
 * value as an int in the controls' LevelSelect, raises TrickShotStart and pauses game time. With
 * Duration 0 it ends on the same update that sets its finish time, and SuperSkip applies the same
 * three effects without any timing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace JohnnyOutlaw
{
    #region Level Selector Commands
    class LevelCommands : Dialogue
    {
        private Controls theControls;
        private Screens Levelselect;
        private MyGameTime myGameTime;
        private EventHolder Events;

        public LevelCommands(ref Controls controls, ref MyGameTime gameTime, ref EventHolder events, Screens Level)
        {
            myGameTime = gameTime;
            Events = events;
            Levelselect = Level;
            theControls = controls;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }
        public override void Update(double gameTime)
        {
            Run();
            if (isRunning)
            {
                theControls.LevelSelect = (int)Levelselect;
                Events.TrickShotStart = true;
                myGameTime.Pause();
                // FinishTime is set once per run; with Duration 0 it equals the current time, so
                // the check below ends the run at once and clears TimeSet for the next run.
                if (!TimeSet)
                {
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }

                if (gameTime >= FinishTime)
                {
                    isRunning = false;
                    TimeSet = false;

                }
            }

        }
        public override void SuperSkip(double gametime)
        {
            theControls.LevelSelect = (int)Levelselect;
            Events.TrickShotStart = true;
            myGameTime.Pause();
        }
    }
    #endregion
}
