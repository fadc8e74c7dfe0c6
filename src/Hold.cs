using System;
using System.Collections.Generic;

namespace JohnnyOutlaw
{
    /*[
     * Struct used to hold information about things like funny key combos, settings, etc.
     *]
     *
     */
    [Serializable()]
    public struct SettingsData 
    { 
        //inputs for speedrun mode hint
        public List<Microsoft.Xna.Framework.Input.Keys> KeysList;

        /// <summary>
        /// The bool is never read. Calling this constructor is what gives KeysList a list, because
        /// default(SettingsData) leaves it null.
        /// </summary>
        public SettingsData(bool Initialize)
            : this()
        {
            KeysList = new List<Microsoft.Xna.Framework.Input.Keys>();
 
        }
    }

    /// <summary>
    /// Serializable so save data holding these flags can be written and read with binary
    /// serialization.
    /// </summary>
    [Serializable()]
    public struct MasterySaveData
    { 
        //references the lock state of a mastery goal
        public bool Locked;
        //references the mastered state of a mastery goal
        public bool Mastered;

        public MasterySaveData(bool locked, bool mastered)
        {
            Locked = locked;
            Mastered = mastered;
        }
    }

    //used for the struct that puts the 'who' and 'when' of a spawner's enemy spawn
    struct ListedEnemyItem
    {
        public Enemies enemy;
        public int time;

        /// <summary>
        /// This is a struct, so changing time on a copy taken from a list does not change the
        /// stored item. The enemy reference is still shared.
        /// </summary>
        public ListedEnemyItem(Enemies enemy, int time)
        {
            this.enemy = enemy;
            this.time = time;
        }
    }
}
