/*
 * A serializable value type holding the player's progress, with CP-prefixed copies of health,
 * money, badges, notoriety, weapons, mastery, inventory and global events alongside the current
 * values. The constructor fills in a new game's defaults and records the running assembly's
 * version as a string. GlobalEventSaveData pairs an event name with a phase number.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using System.Reflection;


namespace JohnnyOutlaw
{
    //will be writing these out as the game progresses.
    [Serializable]
    public struct SaveData
    {
        /// <summary>
        /// This field is private; saveVersion exposes the same version as a public string.
        /// </summary>
        private Version version;
        public string saveVersion;
        public int Difficulty;
        public int Health;
        public int Money;
        public int Badges;
        public int Notoriety;
        public int CurrentLevel;
        public int PreviousLevel;
        public int CheckPointedLevel;
        public int CheckPointNum;
        public Vector2 MoveTrack;
        public Vector2 JohnnyPos;
        public int CPHealth;
        public int CPMoney;
        public int CPBadges;
        public int CPNotoriety;
        public int Keys;
        public List<WeaponSaveData> WeaponData;
        public List<WeaponSaveData> CPWeaponData;
        public List<int> EnemyIDs;
        public List<ObjectSaveData> ObjectData;
        public List<ItemSaveData> ItemData;
        public List<MasterySaveData> MasteryData;
        public List<MasterySaveData> CPMasteryData;
        public List<int> StatCounters;
        public List<InventorySaveData> Inventory;
        public List<InventorySaveData> CPInventory;
        public List<GlobalEventSaveData> GlobalEvents;
        public List<GlobalEventSaveData> CPGlobalEvents;

        /// <summary>
        /// Chaining to this() zeroes every field first, so fields not set below, such as CPHealth
        /// and StatCounters' contents, start at zero or empty. A default-constructed SaveData
        /// leaves every list null, so use this constructor for a fresh save.
        /// </summary>
        public SaveData(bool Initialize, int difficulty)
            : this()
        {
            // Reads the version of the assembly running this code, so a save is stamped with the
            // game build that wrote it.
            version = Assembly.GetExecutingAssembly().GetName().Version;
            saveVersion = version.ToString();
            Difficulty = difficulty;
            Health = 5;
            Money = 0;
            Badges = 0;
            Keys = 0;
            Notoriety = 0;
            CurrentLevel = 0;
            CheckPointedLevel = 0;
            CheckPointNum = 0;
            PreviousLevel = 2;
            JohnnyPos = Vector2.Zero;
            MoveTrack = Vector2.Zero;
            EnemyIDs = new List<int>();
            ObjectData = new List<ObjectSaveData>();
            ItemData = new List<ItemSaveData>();
            WeaponData = new List<WeaponSaveData>();
            // A new game starts with exactly two weapon entries, which are the only pre-filled
            // list.
            WeaponData.Add(new WeaponSaveData(true, false)); //pistol
            WeaponData.Add(new WeaponSaveData(true, true)); //rifle
            MasteryData = new List<MasterySaveData>();
            CPMasteryData = new List<MasterySaveData>();
            CPWeaponData = new List<WeaponSaveData>();
            StatCounters = new List<int>();
            Inventory = new List<InventorySaveData>();
            CPInventory = new List<InventorySaveData>();
            GlobalEvents = new List<GlobalEventSaveData>();
            CPGlobalEvents = new List<GlobalEventSaveData>();


        }
    }

    [Serializable]
    public struct GlobalEventSaveData
    {
        public string Name;
        public int Phase;
        public GlobalEventSaveData(string name, int phase)
        {
            Name = name;
            Phase = phase;
        }
    }
}
