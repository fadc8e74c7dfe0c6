/*
 * Counts down a duration against game time supplied by the caller and prepares the text, centred
 * position, scale and colour for showing it. Start records the start time. Each Draw call then
 * recomputes the time left, as minutes and seconds at a minute or more and as bare seconds below
 * that. Under ten seconds each new whole second starts a pulse that shrinks back toward scale 1.
 * Reset clears the started and finished flags so the timer can run again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class Timer
    {
        SpriteHolder Sprites;

        private double Duration;
        private double startingTime;
        private double elapsedTime;
        private bool Started;
        /// <summary>
        /// Once this is set, Draw does nothing until Reset clears it; Start alone does not clear
        /// it.
        /// </summary>
        public bool Finished;
        private bool realposSet;
        private bool realposSet2;
        private string displayString;
        private Vector2 DisplayPos;
        private Vector2 RealDisplayPos;
        private Vector2 StringMeasure;
        private float scale;
        private float depth;
        private Color theColor;
        private byte alpha;
        /// <summary>
        /// Holds the whole seconds left at the previous Draw and is compared against the current
        /// value to detect a new second.
        /// </summary>
        private int previousSeconds;
        private bool isPulsing;

        public Timer(Vector2 Position, ref SpriteHolder sprites)
        {
            DisplayPos = Position;

            RealDisplayPos = DisplayPos;

            Sprites = sprites;
            Started = false;
            Finished = false;
            theColor = Color.Honeydew;
            scale = 1;
            alpha = 255;
            theColor.A = alpha;
            depth = 8.95f / 1000;
        }

        public void Start(double gameTime, double duration)
        {
            Started = true;
            Duration = duration;
            startingTime = gameTime;
        }
        public void Pause()
        {

        }
        public void unPause()
        {

        }
        public void Reset()
        {
            Started = false;
            Finished = false;
            theColor = Color.Honeydew;
            scale = 1;
            alpha = 255;
            theColor.A = alpha;
        }

        public void Draw(SpriteBatch spriteBatch, double gameTime)
        {
            if (Started && !Finished)
            {
                elapsedTime = gameTime - startingTime;
                if (elapsedTime < Duration)
                {
                    if (Duration - elapsedTime >= 60)
                    {
                        
                        // With 125.4 seconds left, (int)125 / 60 = 2 gives "2:".
                        displayString = ((int)(Duration - elapsedTime) / 60).ToString() + ":";

                        // 125.4 % 60 = 5.4 is under 10, so a zero pads this to "2:0" before the 5
                        // below makes "2:05".
                        if ((Duration - elapsedTime) % 60 < 10)
                        {
                            displayString = displayString.Insert(displayString.Length, "0");
                        }

                        displayString = displayString.Insert(displayString.Length, ((int)(Duration - elapsedTime) % 60).ToString());


                        // The position is centred once from DisplayPos using half the measured
                        // size at the current scale; later minute strings reuse it.
                        if (realposSet == false)
                        {
                            realposSet = true;
                            StringMeasure = Sprites.spriteFontLevelName.MeasureString(displayString);
                            RealDisplayPos.X = DisplayPos.X - StringMeasure.X * scale / 2;
                            RealDisplayPos.Y = DisplayPos.Y - StringMeasure.Y * scale / 2;
                        }

                    }
                    else if (Duration - elapsedTime < 10)
                    {
                        // Arriving from the ten-second range, previousSeconds is 10 and the new
                        // value is 9, so the first second under ten pulses too.
                        if ((int)(Duration - elapsedTime) == previousSeconds)
                        {
                            
                        }
                        else
                        {
                            isPulsing = true;
                            scale = 1.3f;
                        }

                        displayString = displayString = ((int)(Duration - elapsedTime) % 60).ToString();

                        // Re-measured every call because the scale changes during a pulse.
                        StringMeasure = Sprites.spriteFontLevelName.MeasureString(displayString);
                        RealDisplayPos.X = DisplayPos.X - StringMeasure.X * scale / 2;
                        RealDisplayPos.Y = DisplayPos.Y - StringMeasure.Y * scale / 2;

                    }
                    else
                    {

                        displayString = ((int)(Duration - elapsedTime) % 60).ToString();

                        // This flag is separate from the minute branch, so the position is centred
                        // once more when the text drops to seconds only.
                        if (realposSet2 == false)
                        {
                            realposSet2 = true;
                            StringMeasure = Sprites.spriteFontLevelName.MeasureString(displayString);
                            RealDisplayPos.X = DisplayPos.X - StringMeasure.X * scale / 2;
                            RealDisplayPos.Y = DisplayPos.Y - StringMeasure.Y * scale / 2;
                        }
                    }
                    previousSeconds = (int)(Duration - elapsedTime);
                }
                else
                {
                    // The last string shown is recentred and turns red.
                    Finished = true;
                    isPulsing = false;

                    theColor = Color.Red;

                    StringMeasure = Sprites.spriteFontLevelName.MeasureString(displayString);

                    RealDisplayPos.X = DisplayPos.X - StringMeasure.X * scale / 2;
                    RealDisplayPos.Y = DisplayPos.Y - StringMeasure.Y * scale / 2;
                }

                if (isPulsing)
                {
                    // Shrinks by 0.005 per Draw call, so a pulse starting at 1.3 lasts about 60
                    // calls.
                    if (scale - 0.005 < 1)
                    {
                        isPulsing = false;
                    }
                    else
                        scale = scale - 0.005f;
                }

            }

        }
    }
}
