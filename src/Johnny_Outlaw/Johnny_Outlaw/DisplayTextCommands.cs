/*
 * Scripted command that applies one change to either a DisplayText or a DisplayImage. For text the
 * change is a fade, a text replacement or an extra timer; for an image it is a fade or a
 * horizontal move. Each constructor sets one action flag and one target, and Update dispatches on
 * them, checking the text target first. The effect's own length is carried in duration. The
 * inherited Duration stays 0, so the command itself ends after its first running Update, and any
 * longer timing is left to the target, which receives gameTime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class DisplayTextCommands : Dialogue
    {
        //Text types
        private DisplayText displayText;
        private DisplayImage displayImage;

        //Commands
        private double duration;
        private bool fadeText;
        private byte targetAlpha;
        private bool changeText;
        private string newText;
        private bool addDuration;
        private bool moveImage;
        private int newXpos;

        /////////////////////////////////////////////////////Constructors
        public DisplayTextCommands(ref DisplayText DispText, byte Alpha, double Fduration)
        {
            fadeText = true;
            targetAlpha = Alpha;
            duration = Fduration;

            displayText = DispText;

            Duration = 0;
            isSkippable = false;

            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }
        public DisplayTextCommands(ref DisplayText DispText, string Text)
        {
            changeText = true;
            newText = Text;

            displayText = DispText;

            Duration = 0;
            isSkippable = false;

            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }
        public DisplayTextCommands(ref DisplayText DispText, double Aduration)
        {
            addDuration = true;
            duration = Aduration;

            displayText = DispText;

            Duration = 0;
            isSkippable = false;

            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        /// <summary>
        /// Passing an int for the second argument selects the move constructor instead of this one,
        /// because an int-to-int match beats int-to-byte in overload resolution. To get a fade,
        /// pass a byte variable or cast to byte.
        /// </summary>
        public DisplayTextCommands(ref DisplayImage DispImage, byte Alpha, double Fduration)
        {
            fadeText = true;
            targetAlpha = Alpha;
            duration = Fduration;

            displayImage = DispImage;

            Duration = 0;
            isSkippable = false;

            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }
        public DisplayTextCommands(ref DisplayImage DispImage, int newpos, double Fduration)
        {
            moveImage = true;
            newXpos = newpos;
            duration = Fduration;

            displayImage = DispImage;

            Duration = 0;
            isSkippable = false;

            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }
        ///////////////////////////////////////////////Constructors

        public override void Update(double gameTime)
        {
            Run();
            if (isRunning)
            {
                // The constructors set only one of displayText or displayImage. If the passed
                // target is null, Update only runs the timing.
                if (displayText != null)
                {
                    // The flags are tested in order, but each constructor sets just one of them,
                    // so one branch runs per target.
                    if (fadeText)
                        displayText.FadeText(targetAlpha, duration, gameTime);
                    else if (changeText)
                        displayText.ChangeText(newText);
                    else if (addDuration)
                        displayText.AddTimer(duration, gameTime);
                }
                else if (displayImage != null)
                {
                    if (fadeText)
                        displayImage.Fade(targetAlpha, duration, gameTime);
                    else if (moveImage)
                        displayImage.MoveX(newXpos, duration, gameTime);
                }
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
    }
}
