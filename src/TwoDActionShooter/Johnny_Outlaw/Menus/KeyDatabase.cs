/*
 * Keeps the game's key bindings grouped by control mode and drives the controls-settings screen
 * used to change them. The constructor fills each mode's list with default keys, joins the lists
 * in a fixed order into AllKeys and gives every listed binding an on-screen button. ClickUpdate
 * selects a button from the current mode and passes keyboard input to ChangeKey until that reports
 * true, while Draw shows the same mode's buttons. Reset, LoadKeyDatabase and SaveKeyDatabase all
 * work over AllKeys, and the saved key list is matched to bindings only by position.
 */
namespace JohnnyOutlaw
{
    #region Using Statements
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    #endregion

    class KeyDatabase
    {
        /// <summary>
        /// Chooses which list ClickUpdate, Draw and ChangeKey work on.
        /// </summary>
        public enum ControlMode
        {
            Regular,
            Trickshot,
            Map,
            /// <summary>
            /// Horse has an empty list that is left out of AllKeys. In this mode nothing is drawn,
            /// no button can be clicked, and ChangeKey searches no list.
            /// </summary>
            Horse,
            Dialogues
        }

        // Record previous mode so that the key selected resets upon change
        private KeyDatabase.ControlMode previousMode;

        // All of the keys in their various recorded modes
        private List<KeyBinding> RegularKeys;
        private List<KeyBinding> TrickshotKeys;
        private List<KeyBinding> MapKeys;
        private List<KeyBinding> HorseKeys;
        private List<KeyBinding> DialogueKeys;
        /// <summary>
        /// Regular, Map, Dialogue and Trickshot bindings in that order, 20 in all. This order is
        /// the layout of the saved key list, so moving an Add call changes which saved key lands on
        /// which binding.
        /// </summary>
        private List<KeyBinding> AllKeys;

        // The actual keys that represent certain actions
        public KeyBinding Menu1;
        public KeyBinding Menu2;
        public KeyBinding Up;
        public KeyBinding Down;
        public KeyBinding Left;
        public KeyBinding Right;
        public KeyBinding Dash;
        public KeyBinding Badge;
        public KeyBinding Reload;
        public KeyBinding WeaponSwap;
        public KeyBinding UseItem;
        public KeyBinding UseKey1;
        public KeyBinding UseKey2;
        public KeyBinding TSRotate;
        public KeyBinding SkipDialogue;
        public KeyBinding SuperSkipDialogue;
        public KeyBinding ExitMap;
        public KeyBinding MapSkipDialogue;
        public KeyBinding EnterLevel1;
        public KeyBinding EnterLevel2; // For some reason both of these enter level menu
        /// <summary>
        /// LeftClick and RightClick belong to no list, so they get no button and are not reset,
        /// saved or loaded here.
        /// </summary>
        public KeyBinding LeftClick;
        public KeyBinding RightClick;

        /// <summary>
        /// Cleared when the mode changes and after ChangeKey reports true.
        /// </summary>
        private KeyButton SelectedButton; // Most recent pressed button

        public KeyDatabase(SpriteHolder sprites)
        {
            // Initializes buttons in the control settings menu
            int width;
            int height;
            int i;

            previousMode = ControlMode.Regular;

            LeftClick = new KeyBinding("Left Click", Keys.None);
            RightClick = new KeyBinding("Right Click", Keys.None);

            // Set up regular buttons
            RegularKeys = new List<KeyBinding>();
            RegularKeys.Add(Menu1 = new KeyBinding("Open Menu", Keys.Escape));
            RegularKeys.Add(Menu2 = new KeyBinding("Open Menu (Alternate)", Keys.Tab));
            RegularKeys.Add(Up = new KeyBinding("Move Up", Keys.W));
            RegularKeys.Add(Left = new KeyBinding("Move Left", Keys.A));
            RegularKeys.Add(Down = new KeyBinding("Move Down", Keys.S));
            RegularKeys.Add(Right = new KeyBinding("Move Right", Keys.D));
            RegularKeys.Add(Dash = new KeyBinding("Dash", Keys.Space));
            RegularKeys.Add(Reload = new KeyBinding("Reload Weapon", Keys.R));
            RegularKeys.Add(WeaponSwap = new KeyBinding("Swap Weapon", Keys.Q));
            RegularKeys.Add(Badge = new KeyBinding("Use Badge / Dispose Hostage", Keys.F));
            RegularKeys.Add(UseItem = new KeyBinding("Use Item", Keys.C));
            RegularKeys.Add(UseKey1 = new KeyBinding("Counter Attack", Keys.LeftShift));
            RegularKeys.Add(UseKey2 = new KeyBinding("Use Object", Keys.E));

            // Set up map buttons
            MapKeys = new List<KeyBinding>();
            MapKeys.Add(ExitMap = new KeyBinding("Return to Main Menu", Keys.Escape));
            MapKeys.Add(MapSkipDialogue = new KeyBinding("Skip Current Map Dialogue", Keys.Space));
            MapKeys.Add(EnterLevel1 = new KeyBinding("Enter Level", Keys.LeftShift));
            MapKeys.Add(EnterLevel2 = new KeyBinding("Enter Level (Alternate)", Keys.E));

            // Set up dialogue buttons
            DialogueKeys = new List<KeyBinding>();
            DialogueKeys.Add(SkipDialogue = new KeyBinding("Skip Current Dialogue", Keys.Space));
            DialogueKeys.Add(SuperSkipDialogue = new KeyBinding("Skip Entire Cinematic", Keys.Escape));

            // Set up trick shot buttons
            TrickshotKeys = new List<KeyBinding>();
            TrickshotKeys.Add(TSRotate = new KeyBinding("Reverse Trick Shot Aimer", Keys.LeftShift));

            // Set up horse buttons
            HorseKeys = new List<KeyBinding>();

            // Add all keys together into one list
            AllKeys = new List<KeyBinding>();
            AllKeys.AddRange(RegularKeys);
            AllKeys.AddRange(MapKeys);
            AllKeys.AddRange(DialogueKeys);
            AllKeys.AddRange(TrickshotKeys);
            // Add buttons to the GUI for players to save custom key bindings
            width = 400;
            height = 25;
            // Regular key buttons
            i = 0;
            foreach (KeyBinding key in RegularKeys)
            {
                i++;
                // Regular has 13 bindings, so its last button lands at Y = 31 * 13 + 30 = 433.
                key.AddKeyButton(sprites.ControlBox, sprites.spriteFont, new Vector2(10, ((height + 6) * i) + 30), width, height);
            }
            // Map key buttons
            i = 0;
            foreach (KeyBinding key in MapKeys)
            {
                i++;
                key.AddKeyButton(sprites.ControlBox, sprites.spriteFont, new Vector2(10, ((height + 6) * i) + 30), width, height);
            }
            // Dialogue key buttons
            i = 0;
            foreach (KeyBinding key in DialogueKeys)
            {
                i++;
                key.AddKeyButton(sprites.ControlBox, sprites.spriteFont, new Vector2(10, ((height + 6) * i) + 30), width, height);
            }
            // Trickshot key buttons
            i = 0;
            foreach (KeyBinding key in TrickshotKeys)
            {
                i++;
                key.AddKeyButton(sprites.ControlBox, sprites.spriteFont, new Vector2(10, ((height + 6) * i) + 30), width, height);
            }
        }

        /// <summary>
        /// Called with the mode whose page is showing. A click on any of that mode's buttons makes
        /// it the selected one, and if two report a click in the same call the later one in the
        /// list wins. While a button is selected, every call hands the keyboard state to ChangeKey.
        /// </summary>
        public void ClickUpdate(KeyDatabase.ControlMode theMode, MouseState mouseState, KeyboardState keyboardState)
        {
            // Check for click
            if (theMode != previousMode)
            {
                // Dropping the selection on a mode change stops a key press on the new page from
                // remapping a binding from the old one.
                this.SelectedButton = null;
            }

            if (KeyDatabase.ControlMode.Regular == theMode)
            {
                this.previousMode = KeyDatabase.ControlMode.Regular;
                foreach (KeyBinding key in this.RegularKeys)
                {
                    if (key.button.CheckClick(mouseState))
                    {
                        this.SelectedButton = key.button;
                    }
                }
            }
            else if (KeyDatabase.ControlMode.Map == theMode)
            {
                this.previousMode = KeyDatabase.ControlMode.Map;
                foreach (KeyBinding key in this.MapKeys)
                {
                    if (key.button.CheckClick(mouseState))
                    {
                        this.SelectedButton = key.button;
                    }
                }
            }
            else if (KeyDatabase.ControlMode.Trickshot == theMode)
            {
                this.previousMode = KeyDatabase.ControlMode.Trickshot;
                foreach (KeyBinding key in this.TrickshotKeys)
                {
                    if (key.button.CheckClick(mouseState))
                    {
                        this.SelectedButton = key.button;
                    }
                }
            }
            else if (KeyDatabase.ControlMode.Dialogues == theMode)
            {
                this.previousMode = KeyDatabase.ControlMode.Dialogues;
                foreach (KeyBinding key in this.DialogueKeys)
                {
                    if (key.button.CheckClick(mouseState))
                    {
                        this.SelectedButton = key.button;
                    }
                }
            }

            // If a hitbox is selected
            if (this.SelectedButton != null && this.ChangeKey(this.SelectedButton.thisKey, theMode, keyboardState))
            {
                // The button stays selected, and ChangeKey keeps being called on later updates,
                // until ChangeKey returns true; only then is Selected cleared and the reference
                // dropped.
                this.SelectedButton.Selected = false;
                this.SelectedButton = null;
            }
        }

        /// <summary>
        /// Horse has no branch here, so nothing is drawn in that mode.
        /// </summary>
        public void Draw(KeyDatabase.ControlMode theMode, SpriteBatch spriteBatch)
        {
            // Draw all key boxes for certain control mode
            if (theMode == KeyDatabase.ControlMode.Regular)
            {
                foreach (KeyBinding key in RegularKeys)
                {
                    key.button.Draw(spriteBatch);
                }
            }
            else if (theMode == KeyDatabase.ControlMode.Map)
            {
                foreach (KeyBinding key in MapKeys)
                {
                    key.button.Draw(spriteBatch);
                }
            }
            else if (theMode == KeyDatabase.ControlMode.Trickshot)
            {
                foreach (KeyBinding key in TrickshotKeys)
                {
                    key.button.Draw(spriteBatch);
                }
            }
            else if (theMode == KeyDatabase.ControlMode.Dialogues)
            {
                foreach (KeyBinding key in DialogueKeys)
                {
                    key.button.Draw(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Does nothing and returns false unless exactly one key is held, so no key or a key
        /// combination leaves the binding alone. With one key held, each binding in the mode's list
        /// gets CheckRemap with the new key and ChangingKey's current key, stopping at the first
        /// true result. The binding then takes the new key whether or not any check succeeded, and
        /// Horse mode checks no list and returns false.
        /// </summary>
        public bool ChangeKey(KeyBinding ChangingKey, KeyDatabase.ControlMode theMode, KeyboardState keyboardState)
        {
            bool result = false;
            if (keyboardState.GetPressedKeys().Count<Keys>() == 1)
            {
                if (theMode == KeyDatabase.ControlMode.Regular)
                {
                    foreach (KeyBinding current in this.RegularKeys)
                    {
                        if (current.CheckRemap(keyboardState.GetPressedKeys()[0], ChangingKey.Key))
                        {
                            result = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (theMode == KeyDatabase.ControlMode.Map)
                    {
                        foreach (KeyBinding current2 in this.MapKeys)
                        {
                            if (current2.CheckRemap(keyboardState.GetPressedKeys()[0], ChangingKey.Key))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (theMode == KeyDatabase.ControlMode.Dialogues)
                        {
                            foreach (KeyBinding current3 in this.DialogueKeys)
                            {
                                if (current3.CheckRemap(keyboardState.GetPressedKeys()[0], ChangingKey.Key))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (theMode == KeyDatabase.ControlMode.Trickshot)
                            {
                                foreach (KeyBinding current4 in this.TrickshotKeys)
                                {
                                    if (current4.CheckRemap(keyboardState.GetPressedKeys()[0], ChangingKey.Key))
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // This assignment comes after the CheckRemap calls so they still see the key being
                // replaced; moving it earlier would pass the new key as both arguments.
                ChangingKey.Key = keyboardState.GetPressedKeys()[0];
            }
            return result;
        }

        public void Reset()
        {
            // Reset all key bindings to default settings
            for (int i = 0; i < AllKeys.Count; i++)
            {
                // Only bindings in AllKeys are reset; LeftClick and RightClick are not.
                AllKeys[i].Reset();
            }
        }

        public void LoadKeyDatabase(SettingsData Data, DataManager dataManager, string fileName)
        {
            // Loads customized key bindings from XML data file
            if (Data.KeysList.Count == 0)
            {
                // If no Settings file has been made before, just write default bindings onto XML file
                Data.KeysList.Clear();
                // Writes the current keys in AllKeys order, so the new file matches the positional
                // read in the branch below.
                foreach (KeyBinding key in AllKeys)
                {
                    Data.KeysList.Add(key.Key);
                }
                dataManager.SaveYourSettings(Data, fileName);
            }
            else
            {
                // Otherwise, read Settings file
                for (int i = 0; i < Data.KeysList.Count<Keys>(); i++)
                {
                    // Entry i goes to AllKeys[i]; a saved list shorter than AllKeys leaves the
                    // later bindings on their current keys.
                    AllKeys[i].Key = Data.KeysList[i];
                }
            }
        }

        public void SaveKeyDatabase(SettingsData Data, DataManager dataManager, string fileName)
        {
            // Clear the current binding list
            Data.KeysList.Clear();
            // Insert all current key bindings into XML File
            foreach (KeyBinding key in AllKeys)
            {
                // Uses the same order that LoadKeyDatabase reads, so a save followed by a load
                // puts each key back on the binding it came from.
                Data.KeysList.Add(key.Key);
            }
            dataManager.SaveYourSettings(Data, fileName);
        }
    }
}
