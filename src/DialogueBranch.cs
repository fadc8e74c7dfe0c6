/*
 * Presents a branching point inside a dialogue queue and, once it is resolved, splices the chosen
 * branch's dialogues into that queue. The three constructors set up three modes. In the first, the
 * player picks from a prompt and a list of options. In the second, a global event's phase picks
 * the branch. In the third, the branch depends on whether an item count reaches a threshold. In
 * the two automatic modes, Update resolves the branch on its first call by calling End; in the
 * choice mode, CycleUp and CycleDown move the selection and End applies it. OptionNumber is the
 * index into BranchDialogues on every path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class DialogueBranch : Dialogue
    {
        private DialogueQueue TheDialogueQueue;

        private List<string> Branches;
        /// <summary>
        /// Indexed by OptionNumber; each inner list is inserted whole into the queue when the
        /// branch ends.
        /// </summary>
        private List <List<Dialogue>> BranchDialogues;

        private Texture2D DialogueArrow;

        /// <summary>
        /// Index of the selected branch; End resets it to 0 after use.
        /// </summary>
        private int OptionNumber;

        private int TotalOptions;

        private EventHolder Events;

        private bool GlobalEventBased;

        private bool ItemBased;
        private bool MoneyBased;

        private UsableItem theItem;

        private bool UseItem;

        private int Threshhold;

        private GlobalEvent GEvent;

        public DialogueBranch(Character CharacterPic, List<string> TheOptions, List<List<Dialogue>> BranchDials, ref SpriteHolder sprites, ref DialogueQueue DQueue, ref EventHolder events)
        {
            TheDialogueQueue = DQueue;

            Events = events;

            DialogueArrow = sprites.dialoguearrow;

            isSkippable = true;

            unsuperskippable = true;

            DialogueBox = sprites.Talkbox;

            thisCharacter = CharacterPic;

            GetCharacter(ref sprites, Emotion.Normal);

            spriteFont = sprites.spriteFont;

            BranchDialogues = BranchDials;

            // The first entry of TheOptions is the prompt and the rest are the options; RemoveAt
            // works on the caller's own list, so that list loses its first entry. Example:
            // {"Well?", "Yes", "No"} gives Text "Well?" and two options.
            Text = TheOptions[0];
            Branches = TheOptions;
            Branches.RemoveAt(0);
            TotalOptions = Branches.Count();

            OptionNumber = 0;

            Strings = new List<string> {Text, " ", " "};

            isRunning = false;
            TimeSet = false;

            hasDialogueBoxes = true;

            Drawable = true;
        }

        public DialogueBranch(ref GlobalEvent Gevent, List<List<Dialogue>> BranchDials, ref DialogueQueue DQueue, ref EventHolder events)
        {
            unsuperskippable = true;

            GlobalEventBased = true;
            GEvent = Gevent;

            TheDialogueQueue = DQueue;

            Events = events;

            BranchDialogues = BranchDials;

            // Update reads Phase again, so the phase at update time, not at construction, chooses
            // the branch.
            OptionNumber = Gevent.Phase;

            isRunning = false;
            TimeSet = false;

            hasDialogueBoxes = true;

            isSkippable = false;

            isRunning = false;
            TimeSet = false;

            Drawable = false;
        }

        /// <summary>
        /// Item mode uses BranchDialogues[0] when the item count is below threshhold and
        /// BranchDialogues[1] otherwise, so BranchDials needs at least two entries.
        /// </summary>
        public DialogueBranch(ref UsableItem ItemToTest, int threshhold, List<List<Dialogue>> BranchDials, ref DialogueQueue DQueue, ref EventHolder events, bool useItem)
        {
            unsuperskippable = true;

            ItemBased = true;

            TheDialogueQueue = DQueue;

            Events = events;

            BranchDialogues = BranchDials;

            OptionNumber = 0;

            Threshhold = threshhold;

            theItem = ItemToTest;

            UseItem = useItem;

            isRunning = false;
            TimeSet = false;

            hasDialogueBoxes = true;

            isSkippable = false;

            isRunning = false;
            TimeSet = false;

            Drawable = false;
        }

        public override void Update(double gameTime)
        {
            Run();

            if (GlobalEventBased)
            {
                OptionNumber = GEvent.Phase;
                End();
            }

            if (ItemBased)
            {
                OptionNumber = 0;

                // Example: a threshold of 3 and a count of 5 choose branch 1, and with UseItem the
                // count drops to 2; a count of 2 chooses branch 0 and leaves the count alone.
                if (theItem.CurrentAmount >= Threshhold)
                {
                    OptionNumber = 1;

                    if (UseItem)
                    {
                        theItem.CurrentAmount -= Threshhold;
                    }
                }

                End();
            }
        }

        public override void CycleDown()
        {
            // The selection wraps: with three options, moving down from index 2 returns to 0, and
            // moving up from 0 goes to 2.
            OptionNumber++;
            if (OptionNumber >= TotalOptions)
            {
                OptionNumber = 0;
            }

            Events.Cycle = true;
        }

        public override void CycleUp()
        {
            OptionNumber--;
            if (OptionNumber < 0)
            {
                OptionNumber = TotalOptions - 1;
            }

            Events.Cycle = true;
        }

        public override void End()
        {
            isRunning = false;
            TimeSet = false;

            // Inserting at index 1 places the branch's dialogues, in their listed order, right
            // after the entry at the head of DialogueList; this needs at least one entry there and
            // a valid OptionNumber.
            TheDialogueQueue.DialogueList.InsertRange(1, BranchDialogues[OptionNumber]);

            OptionNumber = 0;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 Position, Vector2 TextPos, Vector2 TextPos2, Vector2 TextPos3, Matrix GlobalTransform)
        {
            Depth = .007f;
            // The box is pinned at x = 200, so TextPos.X becomes 300, the prompt starts at 275 and
            // each option at 315.
            Position.X = 200;

            spriteBatch.Draw(DialogueBox, new Vector2(Position.X, Position.Y), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, Depth);

            TextPos.X = Position.X + 100;
            TextPos.Y = TextPos.Y - 25;

            // The arrow moves 20 pixels lower per option and sits 3 pixels above its option's
            // text; for option 2 it lands at TextPos.Y + 62, while that option's text is at + 65.
            spriteBatch.Draw(DialogueArrow, new Vector2(TextPos.X - DialogueArrow.Width + 5, TextPos.Y + (20 * OptionNumber + 22)), Color.White);

            // The box and arrow go out with the caller's batch. The batch is then restarted with
            // back-to-front sorting and GlobalTransform for the portrait and text, so the caller
            // must have begun it and must end it afterwards.
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, DepthStencilState.Default, null, null, GlobalTransform);

            if (DisplayImage != null)
            {
                spriteBatch.Draw(DisplayImage, new Vector2(0, Position.Y + DialogueBox.Height - DisplayImage.Height), Color.White);
            }

            spriteBatch.DrawString(spriteFont, Text, new Vector2(TextPos.X - 25, TextPos.Y), Color.DarkRed);

            for (int i = 0; i < TotalOptions; i++)
            {
                byte alpha = 255;

                // The selected option is drawn grey at alpha 200; the others are drawn black and
                // opaque.
                if (i == OptionNumber)
                {
                    alpha = 200;

                    spriteBatch.DrawString(spriteFont, Branches[i], new Vector2(TextPos.X + 15, TextPos.Y + (20 * i + 25)), new Color(128, 128, 128, (int)alpha));
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, Branches[i], new Vector2(TextPos.X + 15, TextPos.Y + (20 * i + 25)), new Color(0,0,0, (int)alpha));
                }

               
            }
        }
    }
}
