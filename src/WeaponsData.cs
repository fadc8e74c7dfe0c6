/*
 * Serializable pair of flags saying whether the primary and secondary weapons are active, kept for
 * saving.
 */
using System;
using Microsoft.Xna.Framework;
namespace JohnnyOutlaw
{
    [Serializable]
    public struct WeaponSaveData
    {
        public bool primaryActive;
        public bool secondaryActive;

        public WeaponSaveData(bool PrimaryActive, bool SecondaryActive)
        {
            primaryActive = PrimaryActive;
            secondaryActive = SecondaryActive;
        }
    }
}
