/*
 * Wraps a single LoopBack call on a shared DialogueQueue as a scripted command. Because Duration
 * is 0, the command finishes in the same Update it first runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class DialogueCommands : Dialogue
    {
        private DialogueQueue TheDialogueQueue;
        private int DialogueLoopNum;
        private int TrimEnd;
        public DialogueCommands(ref DialogueQueue theDialogues, int LoopNum, int TrimEndNum)
        {
            TheDialogueQueue = theDialogues;
            DialogueLoopNum = LoopNum;
            TrimEnd = TrimEndNum;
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
                // Passes the loop and trim values through unchanged; what they select is decided
                // inside DialogueQueue.LoopBack.
                TheDialogueQueue.LoopBack(DialogueLoopNum, TrimEnd);
                if (!TimeSet)
                {
                    // FinishTime becomes this gameTime, so the check below ends the command on
                    // this very Update. It also clears TimeSet, so any later run starts a new
                    // timing.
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

        }
    }
}
