/*
 * Holds a spawn position and a danger rectangle. GoAhead returns false while the player's position
 * is inside that rectangle, and Update moves the rectangle by movementTrack.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class Spawner
    {
        public Vector2 Position;
        Rectangle DangerPosition;
        public int JumpDirection = -1;

        public Spawner(Vector2 position, Rectangle dangerPosition)
        {
            Position = position;
            DangerPosition = dangerPosition;
        }
        public Spawner(Vector2 position, Rectangle dangerPosition, int JumpDirec)
        {
            JumpDirection = JumpDirec;
            Position = position;
            DangerPosition = dangerPosition;
        }
        public void Update(Vector2 movementTrack)
        {
            // The int cast drops fractions: a movementTrack of (2.7, -1.5) moves the rectangle by
            // (2, -1).
            DangerPosition.X += (int)movementTrack.X;
            DangerPosition.Y += (int)movementTrack.Y;
        }
        public bool GoAhead(Vector2 JohnnyPos)
        {
            if (DangerPosition.Contains((int)JohnnyPos.X, (int)JohnnyPos.Y))
            {
                return false;
            }
            return true;
        }
    }
}
