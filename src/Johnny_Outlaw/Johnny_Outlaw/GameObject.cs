/*
 * Gives drawable objects a sort order and an on-screen test. CompareTo orders objects by Depth and
 * breaks ties by ID. DrawThis checks whether any corner of a box falls on an 800 by 600 screen.
 * SetDepth is an empty virtual hook.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class GameObject : IComparable<GameObject>
    {
        public float Depth;
        public int ID;

        #region IComparable<GameObject> Members

        /// <summary>
        /// Returns 0 only when both Depth and ID match. For example, two objects at depth 0.5 with
        /// IDs 3 and 7 give -1, so the lower ID sorts first.
        /// </summary>
        public int CompareTo(GameObject other)
        {
            if (this.Depth > other.Depth)
            {
                return 1;
            }
            else if (this.Depth == other.Depth)
            {
                if (this.ID > other.ID)
                {
                    return 1;
                }
                else if (this.ID == other.ID)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        #endregion

        public virtual void SetDepth()
        {

        }
        public bool DrawThis(Vector2 TopLeft, Vector2 BottomRight) //Use this to determine whether or not to draw
        {
            // Contains treats the right and bottom edges as exclusive, so a corner at x=800 counts
            // as off screen.
            Rectangle screen = new Rectangle(0, 0, 800, 600);
            if (screen.Contains(new Point((int)TopLeft.X, (int)TopLeft.Y)) || screen.Contains(new Point((int)TopLeft.X, (int)BottomRight.Y))
                || screen.Contains(new Point((int)BottomRight.X, (int)BottomRight.Y)) || screen.Contains(new Point((int)BottomRight.X, (int)TopLeft.Y)))
            {
                return true;
            }
            else
                return false;
        }
    }
}
