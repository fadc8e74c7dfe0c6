/*
 * Runs the mastery screen over eight masteries held in one master list, which is split by category
 * into unlocked lists (masteries not Locked) and equipped lists (masteries also Mastered). Load
 * and CPLoad copy Locked and Mastered flags from save data by index and rebuild those lists, and
 * Save and CPSave write the flags back in the same order. Update places the equipped masteries and
 * tracks the hovered one. When Swappable is set, a click on a category box opens that category's
 * unlocked list so the player can equip an entry. Draw shows either the three boxes or the open
 * list, plus a textbox.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Linq;

namespace JohnnyOutlaw
{
    class MasteryTree
    {
        /// <summary>
        /// The mastery whose name and description the textbox shows. It is set by hovering and
        /// cleared when the cursor leaves it.
        /// </summary>
        private Mastery SelectedMastery;
        /// <summary>
        /// The equipped mastery clicked for replacement. It is null when an empty category box was
        /// opened, so the pick is added without removing anything.
        /// </summary>
        private Mastery SwappedMastery;

        /// <summary>
        /// Holds all masteries in constructor order, and that order is the index mapping used by
        /// Load, CPLoad, Save and CPSave.
        /// </summary>
        private List<Mastery> MasterMasteryList;
        /// <summary>
        /// Masteries whose Mastered flag is set, per category. Load, CPLoad and CheckUnlocks
        /// rebuild these from the flags, adding only masteries that are also unlocked.
        /// </summary>
        private List<Mastery> EquippedOffenseList;
        private List<Mastery> EquippedDefenseList;
        private List<Mastery> EquippedUtilityList;
        /// <summary>
        /// Masteries whose Locked flag is false, per category. After a rebuild, each equipped list
        /// is a subset of the matching unlocked list.
        /// </summary>
        private List<Mastery> UnlockedOffenseList;
        private List<Mastery> UnlockedDefenseList;
        private List<Mastery> UnlockedUtilityList;
        /// <summary>
        /// While SwapSelected is true, these refer to the open category's unlocked and equipped
        /// lists. They are references, so Add and Remove on SelectedEquipList change that
        /// category's equipped list itself.
        /// </summary>
        private List<Mastery> SelectedList;
        private List<Mastery> SelectedEquipList;

        /// <summary>
        /// These are the same objects held in MasterMasteryList, so flag changes made through them
        /// show up in the lists.
        /// </summary>
        public Mastery UnnecessaryForce;
        public Mastery SilverSpurs;
        public Mastery KnuckleDuster;
        public Mastery BroncoBuster;
        public Mastery PeaceMaker;
        public Mastery CoyoteSpeed;
        public Mastery PrickleShot;
        public Mastery PrickleBlock;
        public Mastery PrickleKick;

        public int Money;

        private SpriteFont theFont;

        /// <summary>
        /// Save and CPSave clear this flag.
        /// </summary>
        public bool SaveMe;

        /// <summary>
        /// Swappable gates whether clicks can open a category. SwapSelected is true while a
        /// category's list is open, and it switches both Update and Draw into list mode.
        /// </summary>
        public bool Swappable;
        public bool SwapSelected;

        Texture2D Textbox;

        Texture2D OffenseBorder;
        Texture2D DefenseBorder;
        Texture2D UtilityBorder;

        Texture2D NewMastery;
        Texture2D LockedMastery;

        /// <summary>
        /// Click areas for the three category boxes, built once in the constructor.
        /// </summary>
        Rectangle OffenseRect;
        Rectangle DefenseRect;
        Rectangle UtilityRect;

        /// <summary>
        /// The mouse state from the previous Update, compared with the current one so that a held
        /// button counts as a single press.
        /// </summary>
        MouseState previousMouseState;
        /// <summary>
        /// CheckUnlocks sets a category's flag when that category gains an unlocked mastery, and
        /// opening the category's box clears it. These flags drive the new-mastery overlay and the
        /// hint text.
        /// </summary>
        bool newUtility;
        bool newOffense;
        bool newDefense;

        public MasteryTree(ref SpriteHolder sprites)
        {
            OffenseBorder = sprites.OffenseBorder;
            DefenseBorder = sprites.DefenseBorder;
            UtilityBorder = sprites.UtilityBorder;

            NewMastery = sprites.NewMastery;
            LockedMastery = sprites.LockedMastery;

            // The boxes sit in one row at y=150 with 10-pixel gaps, all sized from OffenseBorder.
            // With a 100-pixel width, they start at x=150, 260 and 370.
            OffenseRect = new Rectangle(150, 150, OffenseBorder.Width, OffenseBorder.Height);
            DefenseRect = new Rectangle(160 + OffenseBorder.Width, 150, OffenseBorder.Width, OffenseBorder.Height);
            UtilityRect = new Rectangle(170 + OffenseBorder.Width * 2, 150, OffenseBorder.Width, OffenseBorder.Height);

            Textbox = sprites.Talkbox;

            MasterMasteryList = new List<Mastery>();

            EquippedOffenseList = new List<Mastery>();
            EquippedDefenseList = new List<Mastery>();
            EquippedUtilityList = new List<Mastery>();
            UnlockedDefenseList = new List<Mastery>();
            UnlockedOffenseList = new List<Mastery>();
            UnlockedUtilityList = new List<Mastery>();

            // The order of these Add calls fixes each mastery's index in save data, so reordering
            // or inserting entries changes which saved flags land on which mastery. The starting
            // positions given here are overwritten by Update once a mastery is equipped or its
            // category list is open.
            MasterMasteryList.Add(UnnecessaryForce = new Mastery("Unnecessary Force", "Increases the damage and speed of Kick", new Vector2(50, 100), ref sprites, Mastery.MasteryType.Offense, Mastery.MasteryDisposition.Evil));

            MasterMasteryList.Add(SilverSpurs = new Mastery("Silver Spurs", "Dashing knocks back and deals damage", new Vector2(300, 100), ref sprites, Mastery.MasteryType.Utility, Mastery.MasteryDisposition.Neutral));

            MasterMasteryList.Add(KnuckleDuster = new Mastery("Knuckle Duster", "Punches will Reflect bullets", new Vector2(150, 100), ref sprites, Mastery.MasteryType.Defense, Mastery.MasteryDisposition.Good));

            MasterMasteryList.Add(CoyoteSpeed = new Mastery("Coyote Speed", "Dashes are faster", new Vector2(400, 100), ref sprites, Mastery.MasteryType.Utility, Mastery.MasteryDisposition.Good));

            MasterMasteryList.Add(PeaceMaker = new Mastery("Peace Maker", "Trickshot bullets reflect enemy bullets.", new Vector2(550, 100), ref sprites, Mastery.MasteryType.Offense, Mastery.MasteryDisposition.Good));

            MasterMasteryList.Add(PrickleShot = new Mastery("Prickle Shot", "As HP decreases, Trick Shot costs less.", new Vector2(550, 100), ref sprites, Mastery.MasteryType.Offense, Mastery.MasteryDisposition.Good));

            MasterMasteryList.Add(PrickleBlock = new Mastery("Prickle Block", "As HP decreases, Counter costs less.", new Vector2(550, 100), ref sprites, Mastery.MasteryType.Defense, Mastery.MasteryDisposition.Good));

            MasterMasteryList.Add(PrickleKick = new Mastery("Prickle Kick", "As HP decreases, Kick costs less", new Vector2(550, 100), ref sprites, Mastery.MasteryType.Utility, Mastery.MasteryDisposition.Good));

            theFont = sprites.spriteFont;

        }

        /// <summary>
        /// Clears only the textbox selection. The lists, flags and swap state keep their values.
        /// </summary>
        public void Initialize()
        {
            SelectedMastery = null;
        }

        /// <summary>
        /// Copies Locked and Mastered flags from Data.MasteryData onto the masteries by index, then
        /// rebuilds all six category lists from those flags.
        /// </summary>
        public void Load(SaveData Data)
        {
            // An empty save is seeded with eight entries, one for each mastery added in the
            // constructor, all Locked and not Mastered. A new game therefore starts with every
            // category empty and every box drawn with the locked overlay.
            if (Data.MasteryData.Count() == 0)
            {
                Data.MasteryData.Add(new MasterySaveData(true, false));
                Data.MasteryData.Add(new MasterySaveData(true, false));
                Data.MasteryData.Add(new MasterySaveData(true, false));
                Data.MasteryData.Add(new MasterySaveData(true, false));
                Data.MasteryData.Add(new MasterySaveData(true, false));
                Data.MasteryData.Add(new MasterySaveData(true, false));
                Data.MasteryData.Add(new MasterySaveData(true, false));
                Data.MasteryData.Add(new MasterySaveData(true, false));
            }

            // The lists are cleared first so that loading again does not add duplicate entries.
            UnlockedOffenseList.Clear();
            UnlockedDefenseList.Clear();
            UnlockedUtilityList.Clear();
            EquippedDefenseList.Clear();
            EquippedOffenseList.Clear();
            EquippedUtilityList.Clear();

            // Save entry i maps to MasterMasteryList[i]. For example, entry 2 sets the flags of
            // Knuckle Duster, the third mastery added.
            for (int i = 0; i < Data.MasteryData.Count(); i++)
            {
                MasterMasteryList[i].Locked = Data.MasteryData[i].Locked;
                MasterMasteryList[i].Mastered = Data.MasteryData[i].Mastered;

                // A locked mastery stays out of both lists even when its saved Mastered flag is
                // true.
                if (!MasterMasteryList[i].Locked)
                {
                    if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Offense)
                    {
                        UnlockedOffenseList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedOffenseList.Add(MasterMasteryList[i]);
                        }
                    }
                    else if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Defense)
                    {
                        UnlockedDefenseList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedDefenseList.Add(MasterMasteryList[i]);
                        }
                    }
                    else if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Utility)
                    {
                        UnlockedUtilityList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedUtilityList.Add(MasterMasteryList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the same rebuild as Load, but reads and seeds Data.CPMasteryData, a separate flag
        /// list in the same save object.
        /// </summary>
        public void CPLoad(SaveData Data)
        {
            if (Data.CPMasteryData.Count() == 0)
            {
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
                Data.CPMasteryData.Add(new MasterySaveData(true, false));
            }

            UnlockedOffenseList.Clear();
            UnlockedDefenseList.Clear();
            UnlockedUtilityList.Clear();
            EquippedDefenseList.Clear();
            EquippedOffenseList.Clear();
            EquippedUtilityList.Clear();

            for (int i = 0; i < Data.CPMasteryData.Count(); i++)
            {
                MasterMasteryList[i].Locked = Data.CPMasteryData[i].Locked;
                MasterMasteryList[i].Mastered = Data.CPMasteryData[i].Mastered;

                if (!MasterMasteryList[i].Locked)
                {
                    if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Offense)
                    {
                        UnlockedOffenseList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedOffenseList.Add(MasterMasteryList[i]);
                        }
                    }
                    else if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Defense)
                    {
                        UnlockedDefenseList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedDefenseList.Add(MasterMasteryList[i]);
                        }
                    }
                    else if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Utility)
                    {
                        UnlockedUtilityList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedUtilityList.Add(MasterMasteryList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces Data.MasteryData with one entry per mastery in master-list order, which matches
        /// the index mapping Load reads.
        /// </summary>
        public void Save(ref SaveData Data)
        {
            SaveMe = false;
            Data.MasteryData.Clear();
            for (int i = 0; i < MasterMasteryList.Count; i++)
            {
                Data.MasteryData.Add(new MasterySaveData(MasterMasteryList[i].Locked, MasterMasteryList[i].Mastered));
            }
        }

        /// <summary>
        /// Does the same as Save, but writes Data.CPMasteryData, the list CPLoad reads.
        /// </summary>
        public void CPSave(ref SaveData Data)
        {
            SaveMe = false;
            Data.CPMasteryData.Clear();
            for (int i = 0; i < MasterMasteryList.Count; i++)
            {
                Data.CPMasteryData.Add(new MasterySaveData(MasterMasteryList[i].Locked, MasterMasteryList[i].Mastered));
            }
        }

        /// <summary>
        /// Handles one frame of mouse input. When Swappable is set, a fresh left press on a box or
        /// an equipped mastery enters list mode, and in list mode a fresh press on an entry equips
        /// it.
        /// </summary>
        public void Update(MouseState mouseState, EventHolder Events)
        {

            if (!SwapSelected)
            {
                // Outside list mode, equipped masteries stack in a column below their box, 90 px
                // apart. For example, the second equipped offense mastery goes to (150, 150+90+90
                // = 330). All three columns use OffenseRect.Y, which equals the Y of the other
                // boxes.
                for (int i = 0; i < EquippedOffenseList.Count; i++)
                {
                    EquippedOffenseList[i].position.X = OffenseRect.X;
                    EquippedOffenseList[i].position.Y = OffenseRect.Y + 90 + i * 90;
                }
                for (int i = 0; i < EquippedDefenseList.Count; i++)
                {
                    EquippedDefenseList[i].position.X = DefenseRect.X;
                    EquippedDefenseList[i].position.Y = OffenseRect.Y + 90 + i * 90;
                }
                for (int i = 0; i < EquippedUtilityList.Count; i++)
                {
                    EquippedUtilityList[i].position.X = UtilityRect.X;
                    EquippedUtilityList[i].position.Y = OffenseRect.Y + 90 + i * 90;
                }

                // Hover tracking runs only while the left button is up and covers only Mastered
                // masteries. The first hit ends the loop, and Events.Cycle is raised only when the
                // selection moves to a different mastery.
                foreach (Mastery i in MasterMasteryList)
                {
                    if (i.Mastered && mouseState.LeftButton == ButtonState.Released)
                    {
                        if (i.CheckClick(new Point(mouseState.X, mouseState.Y)))
                        {
                            if (SelectedMastery != i)
                            {
                                Events.Cycle = true;
                            }
                            SelectedMastery = i;
                            break;
                        }
                        else
                        {
                            // A selected mastery that is no longer under the cursor is deselected,
                            // so the textbox falls back to its hint text.
                            if (SelectedMastery == i)
                            {
                                SelectedMastery = null;
                            }
                        }
                    }
                }
            }
            if (Swappable)
            {
                if (!SwapSelected)
                {
                    // A press counts only on the frame the button changes from released to
                    // pressed.
                    if (mouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released)
                    {
                        // Clicking an equipped mastery opens its category with that mastery marked
                        // for replacement. The empty-box click below is checked only when nothing
                        // in the category is equipped.
                        if (EquippedOffenseList.Count > 0)
                        {
                            foreach (Mastery i in EquippedOffenseList)
                            {
                                if (i.CheckClick(new Point(mouseState.X, mouseState.Y)))
                                {
                                    newOffense = false;
                                    SwapSelected = true;
                                    SelectedList = UnlockedOffenseList;
                                    SelectedEquipList = EquippedOffenseList;
                                    SwappedMastery = i;
                                }
                            }
                        }
                        else if (OffenseRect.Contains(new Point(mouseState.X, mouseState.Y)))
                        {
                            // An empty box opens only if its category has something unlocked. Its
                            // new flag is cleared at the same time.
                            if (UnlockedOffenseList.Count > 0)
                            {
                                newOffense = false;
                                SwapSelected = true;
                                SelectedList = UnlockedOffenseList;
                                SelectedEquipList = EquippedOffenseList;
                                SwappedMastery = null;
                            }
                        }

                        // The three categories are checked independently, so a match later in the
                        // same frame overwrites the lists chosen by an earlier one.
                        if (EquippedDefenseList.Count > 0)
                        {
                            foreach (Mastery i in EquippedDefenseList)
                            {
                                if (i.CheckClick(new Point(mouseState.X, mouseState.Y)))
                                {
                                    newDefense = false;
                                    SwapSelected = true;
                                    SelectedList = UnlockedDefenseList;
                                    SelectedEquipList = EquippedDefenseList;
                                    SwappedMastery = i;
                                }
                            }
                        }
                        else if (DefenseRect.Contains(new Point(mouseState.X, mouseState.Y)))
                        {
                            if (UnlockedDefenseList.Count > 0)
                            {
                                newDefense = false;
                                SwapSelected = true;
                                SelectedList = UnlockedDefenseList;
                                SelectedEquipList = EquippedDefenseList;
                                SwappedMastery = null;
                            }
                        }
                        if (EquippedUtilityList.Count > 0)
                        {
                            foreach (Mastery i in EquippedUtilityList)
                            {
                                if (i.CheckClick(new Point(mouseState.X, mouseState.Y)))
                                {
                                    newUtility = false;
                                    SwapSelected = true;
                                    SelectedList = UnlockedUtilityList;
                                    SelectedEquipList = EquippedUtilityList;
                                    SwappedMastery = i;
                                }
                            }
                        }
                        else if (UtilityRect.Contains(new Point(mouseState.X, mouseState.Y)))
                        {
                            if (UnlockedUtilityList.Count > 0)
                            {
                                newUtility = false;
                                SwapSelected = true;
                                SelectedList = UnlockedUtilityList;
                                SelectedEquipList = EquippedUtilityList;
                                SwappedMastery = null;
                            }
                        }
                    }
                }
                else if (SwapSelected)
                {
                    // In list mode, entries are laid out on a grid 105 px across and 95 px down
                    // from the offense box, and each entry is hit-tested in the same pass.
                    int row = 0;
                    int column = 0;
                    for (int i = 0; i < SelectedList.Count; i++)
                    {
                        // The position is set before the wrap check. So index 4 lands at column 4
                        // of row 0, and index 5 lands at column 1 of row 1.
                        SelectedList[i].position = new Vector2(OffenseRect.X + column * 105, OffenseRect.Y + 15 + row * 95);
                        if (i != 0 && i % 4 == 0)
                        {
                            column = 0;
                            row++;
                        }
                        column++;
                        // Hovering an entry shows it in the textbox, and a fresh press on the same
                        // frame equips it.
                        if (SelectedList[i].CheckClick(new Point(mouseState.X, mouseState.Y)))
                        {
                            SelectedMastery = SelectedList[i];
                            if (mouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released)
                            {
                                Events.Cycle = true;
                                // Picking an entry that is already Mastered changes nothing and
                                // just closes the list. Otherwise the marked mastery is unmarked
                                // and removed before the pick is added, so a replacement keeps the
                                // equipped count unchanged and an empty box grows to one.
                                if (!SelectedList[i].Mastered)
                                {
                                    if (SwappedMastery != null)
                                    {
                                        SwappedMastery.Mastered = false;
                                        SelectedEquipList.Remove(SwappedMastery);
                                    }
                                    SelectedList[i].Mastered = true;
                                    SelectedEquipList.Add(SelectedList[i]);
                                }
                                
                                // Leaving list mode lets the next Update restack the equipped
                                // columns and resume hover tracking.
                                SwapSelected = false;
                                break;
                            }
                        }
                        else
                        {
                            if (SelectedMastery == SelectedList[i])
                            {
                                SelectedMastery = null;
                            }
                        }
                    }
                }
            }
            // Stored for the next call's press check. Without this, previousMouseState would keep
            // its first value, and a held button could register as a new press on every frame.
            previousMouseState = mouseState;
        }

        public bool CheckUnlocks(ref EventHolder Events, int Stars)
        {
            bool Updated = false;
            if (Updated)
            {
                SaveMe = true;
            }
            return Updated;

        }

        /// <summary>
        /// Rebuilds the category lists from the current Locked and Mastered flags and raises a
        /// category's new flag when its unlocked count has grown. Call it after flags change so
        /// that the lists and overlays match them.
        /// </summary>
        public void CheckUnlocks()
        {
            // The counts are taken before clearing. For example, going from 1 to 2 unlocked
            // utility masteries sets newUtility, while a drop or no change leaves the flag as it
            // was.
            int oldOffense = UnlockedOffenseList.Count;
            int oldDefense = UnlockedDefenseList.Count;
            int oldUtility = UnlockedUtilityList.Count;

            UnlockedOffenseList.Clear();
            UnlockedDefenseList.Clear();
            UnlockedUtilityList.Clear();
            EquippedOffenseList.Clear();
            EquippedDefenseList.Clear();
            EquippedUtilityList.Clear();

            for (int i = 0; i < MasterMasteryList.Count; i++)
            {
                if (!MasterMasteryList[i].Locked)
                {
                    if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Offense)
                    {
                        UnlockedOffenseList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedOffenseList.Add(MasterMasteryList[i]);
                        }
                    }
                    else if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Defense)
                    {
                        UnlockedDefenseList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedDefenseList.Add(MasterMasteryList[i]);
                        }
                    }
                    else if (MasterMasteryList[i].ThisMastery == Mastery.MasteryType.Utility)
                    {
                        UnlockedUtilityList.Add(MasterMasteryList[i]);
                        if (MasterMasteryList[i].Mastered)
                        {
                            EquippedUtilityList.Add(MasterMasteryList[i]);
                        }
                    }
                }
            }

            if (UnlockedOffenseList.Count > oldOffense)
            {
                newOffense = true;
            }
            if (UnlockedDefenseList.Count > oldDefense)
            {
                newDefense = true;
            }
            if (UnlockedUtilityList.Count > oldUtility)
            {
                newUtility = true;
            }
        }


        /// <summary>
        /// In list mode, this draws only the open category's unlocked masteries. Otherwise it draws
        /// the three boxes with their overlays and every Mastered mastery. The textbox is drawn in
        /// both modes.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float depth)
        {
            if (SwapSelected)
            {
                foreach (Mastery i in SelectedList)
                {
                    i.Draw(spriteBatch, depth);
                }
            }
            else
            {
                spriteBatch.Draw(OffenseBorder, new Vector2(OffenseRect.X, OffenseRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                // The new overlay takes priority. The locked overlay appears only when the
                // category has nothing unlocked.
                if (newOffense)
                {
                    spriteBatch.Draw(NewMastery, new Vector2(OffenseRect.X, OffenseRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                }
                else if (UnlockedOffenseList.Count == 0)
                {
                    spriteBatch.Draw(LockedMastery, new Vector2(OffenseRect.X, OffenseRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                }

                spriteBatch.Draw(DefenseBorder, new Vector2(DefenseRect.X, DefenseRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                if (newDefense)
                {
                    spriteBatch.Draw(NewMastery, new Vector2(DefenseRect.X, DefenseRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                }
                else if (UnlockedDefenseList.Count == 0)
                {
                    spriteBatch.Draw(LockedMastery, new Vector2(DefenseRect.X, DefenseRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                }

                spriteBatch.Draw(UtilityBorder, new Vector2(UtilityRect.X, UtilityRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                if (newUtility)
                {
                    spriteBatch.Draw(NewMastery, new Vector2(UtilityRect.X, UtilityRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                }
                else if (UnlockedUtilityList.Count == 0)
                {
                    spriteBatch.Draw(LockedMastery, new Vector2(UtilityRect.X, UtilityRect.Y), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
                }


                // Draws every mastery whose Mastered flag is set, at the position it last
                // received.
                foreach (Mastery i in MasterMasteryList)
                {
                    if (i.Mastered)
                    {
                        i.Draw(spriteBatch, depth);
                    }
                }
            }

            // The textbox is anchored to the bottom of a 600-pixel-high screen.
            spriteBatch.Draw(Textbox, new Vector2(0, 600 - Textbox.Height), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
            // Text uses a depth 0.00001 below the textbox's, so the two sort as separate layers. A
            // selected mastery's name and description take priority over the hint text.
            if (SelectedMastery != null)
            {
                spriteBatch.DrawString(theFont, "-" + SelectedMastery.Name + "-", new Vector2(150, 460), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth - 0.00001f);
                spriteBatch.DrawString(theFont, SelectedMastery.Description, new Vector2(50, 490), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth - 0.00001f);
            }
            else
            {
                // The hint switches to the new-mastery prompt while any category's new flag is
                // set.
                if (newDefense || newOffense || newUtility)
                {
                    spriteBatch.DrawString(theFont, "You have a new mastery!", new Vector2(50, 465), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth - 0.00001f);
                    spriteBatch.DrawString(theFont, "Click the box to equip your choice.", new Vector2(50, 485), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth - 0.00001f);
                }
                else
                {
                    spriteBatch.DrawString(theFont, "Masteries give you permanent power boosts.", new Vector2(50, 465), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth - 0.00001f);
                    spriteBatch.DrawString(theFont, "When you discover new masteries, use a Prickle", new Vector2(50, 485), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth - 0.00001f);
                    spriteBatch.DrawString(theFont, "Blossom Tree to equip them.", new Vector2(50, 505), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth - 0.00001f);
                }
            }
        }
    }
}
