/*
 * Holds one object's saved state, an ID and whether it is still alive, as a serializable value
 * type.
 */
using System;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    [Serializable]
    public struct ObjectSaveData
    {
        public int ObjectID;
        public bool ObjectAlive;

        public ObjectSaveData(int ID, bool Alive)
        {
            this.ObjectID = ID;
            this.ObjectAlive = Alive;
        }
    }
}
