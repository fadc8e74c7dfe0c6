/*
 * Plays queued dialogues one at a time while the player is held still. Update runs the front
 * Dialogue each frame, forcing controls mode 5 and stopping Johnny's actions. A finished dialogue
 * is deinitialized and moved to SavedDialogues; when the queue empties, the mode returns to 1 and
 * the skip flags reset. SuperSkip and LoopBack work on both lists, isRunning reports whether
 * anything is queued, and Draw renders the front dialogue through one of three paths.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class DialogueQueue
    {
        public List<Dialogue> DialogueList;
        /// <summary>
        /// Dialogues finished during the current run, in order; LoopBack indexes into this list,
        /// and it is emptied when the run ends or is skipped.
        /// </summary>
        public List<Dialogue> SavedDialogues;
        Dialogue currentDialogue;
        Controls theControls;
        Player Johnny;
        /// <summary>
        /// SuperSkip acts only while this is true and NoSkipping is false; both return to these
        /// defaults when the queue empties through Update.
        /// </summary>
        public bool TotallySkippable = true;
        public bool NoSkipping = false;
        /// <summary>
        /// While true, every Update with dialogue queued sets Johnny.hasHostage; the flag clears
        /// when the queue empties, leaving hasHostage true.
        /// </summary>
        public bool KeepHostage;

        Vector2 Position;
        Vector2 TextPos;
        Vector2 TextPos2;
        Vector2 TextPos3;
        Rectangle viewportRect;

        /// <summary>
        /// The layout uses an 800x600 area: the box sits 167 pixels above the bottom at (0, 433),
        /// with text lines at (200, 483), (200, 503) and (200, 523).
        /// </summary>
        public DialogueQueue(ref Controls Controls, ref Player thePlayer, Rectangle ViewportRect)
        {
            DialogueList = new List<Dialogue>();
            SavedDialogues = new List<Dialogue>();
            theControls = Controls;
            Johnny = thePlayer;
            viewportRect = new Rectangle(0, 0, 800, 600);

            Position = new Vector2(0, viewportRect.Height - 167);
            TextPos = new Vector2(Position.X + 200, Position.Y + 50);
            TextPos2 = new Vector2(TextPos.X, TextPos.Y + 20);
            TextPos3 = new Vector2(TextPos.X, TextPos.Y + 40);
        }

        /// <summary>
        /// Calls itself when the next dialogue has Duration 0, so a chain of zero-duration entries
        /// is worked through in the same frame.
        /// </summary>
        public void Update(double gameTime)
        {

            if (DialogueList.Count() > 0)
            {
                Johnny.StopActions();
                if (KeepHostage)
                {
                    Johnny.hasHostage = true;
                }
                currentDialogue = DialogueList[0];
                theControls.Mode = 5;
                currentDialogue.Update(gameTime); 
            }

            // currentDialogue keeps pointing at the last finished dialogue after the queue
            // empties; the count check keeps it from being handled again.
            if (currentDialogue != null)
            {
                if (DialogueList.Count() > 0)
                {
                    if (!currentDialogue.isRunning)
                    {
                        currentDialogue.Deinitialize();
                        DialogueList.Remove(currentDialogue);
                        SavedDialogues.Add(currentDialogue);
                        if (DialogueList.Count() == 0)
                        {
                            Johnny.StopActions();
                            if (KeepHostage)
                            {
                                KeepHostage = false;
                                Johnny.hasHostage = true;
                            }
                            TotallySkippable = true;
                            NoSkipping = false;
                            theControls.Mode = 1;
                            // Cleared so LoopBack and SuperSkip only see dialogues from the run in
                            // progress.
                            SavedDialogues.Clear();
                        }                      
                        else
                        {
                            currentDialogue = DialogueList[0];
                            if (DialogueList[0].Duration == 0)
                            {
                                Update(gameTime);
                            }
                        } 
                    } 
                } 
            } 
        }

        /// <summary>
        /// Both skip queries read currentDialogue, which is set only once Update has run with
        /// something queued.
        /// </summary>
        public bool isSkippable()
        {
            if (currentDialogue.isSkippable)
            {
                return true;
            }
            return false;
        }

        public bool isSuperSkippable()
        {
            if (currentDialogue.unsuperskippable)
                return false;
            return true;
        }

        /// <summary>
        /// Skips the saved dialogues and the queued ones up to the first unsuperskippable entry,
        /// which stays queued along with everything after it; every entry is deinitialized. Returns
        /// true only when nothing is left, e.g. [A, B, C(unsuperskippable), D] skips A and B,
        /// leaves [C, D] and returns false.
        /// </summary>
        public bool SuperSkip(double gameTime)
        {
            if (DialogueList.Count() > 0)
            {
                if (TotallySkippable && !NoSkipping)
                {
                    List<Dialogue> TempList = new List<Dialogue>();
                    bool added = false;
                    foreach (Dialogue dialogue in SavedDialogues)
                    {
                        Dialogue Dialogue = dialogue;
                        Dialogue.Deinitialize();
                        Dialogue.SavedSuperSkip();
                    }
                    foreach (Dialogue dialogue in DialogueList)
                    {
                        Dialogue Dialogue = dialogue;
                        Dialogue.Deinitialize();
                        if (Dialogue.unsuperskippable || added)
                        {
                            added = true;
                            TempList.Add(Dialogue);
                        }
                        else
                        {
                            Dialogue.SuperSkip(gameTime);
                        }
                    }
                    DialogueList.Clear();
                    DialogueList.AddRange(TempList);
                    SavedDialogues.Clear();
                    if (DialogueList.Count() == 0)
                    {
                        theControls.Mode = 1;
                        TotallySkippable = true;
                        if (KeepHostage)
                        {
                            KeepHostage = false;
                            Johnny.hasHostage = true;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public bool isRunning()
        {
            if (DialogueList.Count() > 0) 
            { 
                return true; 
            }
            return false;
        }

        public void End()
        {
            currentDialogue.End();
        }

        public void Add(Dialogue dialogue)
        {
            DialogueList.Add(dialogue);
        }

        /// <summary>
        /// Appends in order behind anything already queued.
        /// </summary>
        public void Add(List<Dialogue> dialogues)
        {
            foreach (Dialogue dialogue in dialogues)
            {
                DialogueList.Add(dialogue);
            }
        }

        public void CycleUp()
        {
            currentDialogue.CycleUp();
        }

        public void CycleDown()
        {
            currentDialogue.CycleDown();
        }

        /// <summary>
        /// Replaces the whole queue, including the dialogue in progress, with SavedDialogues from
        /// DialogueNumber up to but not including Count minus TrimEnd; e.g. with five saved,
        /// LoopBack(1, 2) requeues entries 1 and 2.
        /// </summary>
        public void LoopBack(int DialogueNumber, int TrimEnd)
        {
            List<Dialogue> tempList = new List<Dialogue>();
            for (int i = DialogueNumber; i < SavedDialogues.Count - TrimEnd; i++)
            {
                tempList.Add(SavedDialogues[i]);
            }
            SavedDialogues.Clear();
            DialogueList.Clear();
            DialogueList.AddRange(tempList);
        }

        /// <summary>
        /// Draws only while something is queued: boxed text at the fixed layout positions, a mask
        /// over the viewport area, or the dialogue's own drawing.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, double gameTime, ref Controls thecontrols)
        {
            if (currentDialogue != null)
            {
                if (DialogueList.Count() > 0)
                {
                    if (currentDialogue.Drawable)
                    {
                        if (currentDialogue.hasDialogueBoxes)
                        {
                            currentDialogue.Draw(spriteBatch, Position, TextPos, TextPos2, TextPos3, thecontrols.GlobalTransform);
                        }
                        else if (currentDialogue.Mask)
                        {
                            currentDialogue.DrawMask(spriteBatch, gameTime, viewportRect);
                        }
                        else
                        {
                            currentDialogue.Draw(spriteBatch, gameTime, ref thecontrols); 
                        } 
                    } 
                }  
            }
        }
    }
}
