/*
 * Game clock that stops while paused: elapsedTime sums the frame times spent paused, and
 * totalSeconds is real game time minus that; e.g. a 10 s run with 3 s paused gives 7.
 */
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class MyGameTime
    {
        public double totalSeconds;
        public double elapsedTime;
        public bool Paused;

        public void Pause()
        {
            Paused = true;
        }

        public void Unpause()
        {
            Paused = false;
        }

        public void Update(GameTime gTime)
        {
            if (Paused)
            {
                elapsedTime += gTime.ElapsedGameTime.TotalSeconds;
            }
            totalSeconds = gTime.TotalGameTime.TotalSeconds - elapsedTime;
        }
    }
}
