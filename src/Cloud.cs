/*
 * Moves a translucent background cloud rightward across the level that nothing collides with, and
 * wraps it back to the left edge with a new speed and height on each pass. The constructor sets up
 * the MovingObjects state and a single looping move target past the right edge. DestinationUpdate
 * turns that target into a rightward velocity, and MovementUpdate applies it each frame.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace JohnnyOutlaw
{
    class Cloud : MovingObjects
    {
        /// <summary>
        /// Base height from construction; each wrap picks the new height from this plus the current
        /// movementTrack.Y, not from the last position.
        /// </summary>
        float originalYpos;
        float originalSpeed;
        public Cloud(MySprite objectSprite, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, ref Player thePlayer, ref List<Enemies> EnemyList, ref List<HitObjects> ObjectList, ref Background background, Vector2 movementTrack, ref SpriteHolder sprites)
        {
            Initialize(ref thePlayer, objectSprite, GameTime, pos, ref events, ref sprites);
            theEnemies = EnemyList;
            theObjects = ObjectList;
            theBackground = background;
            alive = true;
            CollidesWithJohnny = false;
            collision = false;
            CollidesEnemies = false;
            CantCollide = true;
            invincible = true;
            originalYpos = pos.Y;
            originalSpeed = .7f;
            moveSpeed = originalSpeed;
            speed = 1;
            HP = 1;
            alpha = 150;
            List<Vector3> DestinationList = new List<Vector3>();
            var XP = center.X;
            // A single move target (Z of 0), 80 pixels past the background's width beyond the
            // cloud's start; with looping on, this one entry is never dropped from the list.
            DestinationList.Add(new Vector3((float)(XP + background.GetWidth() + 80), center.Y, 0));
            AddDestinations(DestinationList, movementTrack, true);
        }
        public override void Update(Vector2 movementTrack)
        {
            DestinationUpdate(movementTrack, gameTime.totalSeconds);
            MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground, movementTrack);
            if (position.X >= theBackground.GetWidth())
            {
                position.X = -objectRect.Width;
                // Dividing by the old moveSpeed recovers the unscaled direction before the new
                // speed is applied; moveSpeed stays between 0.4 and 1.0, so it is never zero here.
                velocity.X /= moveSpeed;
                // Next(7) gives 0 to 6, so ms = (n - 3) / 10 + 0.7 ranges from 0.4 to 1.0; e.g. n
                // = 1 gives 0.5.
                float ms = Events.RandomGenerator.Next(7);
                   ms-= 3;
                   ms /= 10;
                   ms+= originalSpeed;
                moveSpeed = ms;
                velocity.X *= moveSpeed;
                // Next(41) - 20 shifts the new height by up to 20 pixels either way.
                position.Y = (float)(originalYpos + movementTrack.Y + (Events.RandomGenerator.Next(41) - 20));
            }

            Depth = Events.FindDepth(objectRect.Bottom + 200);
        }
    }
}
