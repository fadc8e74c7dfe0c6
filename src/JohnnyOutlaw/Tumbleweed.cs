/*
 * A scenery object that rolls right across the background and wraps back past the left edge; it is
 * invincible, has collisions turned off and moves at 1.5. Each Update heads toward its
 * destination, runs the shared movement step, wraps, spins, then refreshes the depth.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class Tumbleweed : MovingObjects
    {
        public Tumbleweed(MySprite objectSprite, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, ref Player thePlayer, ref List<Enemies> EnemyList, ref List<HitObjects> ObjectList, ref Background background, Vector2 movementTrack, ref SpriteHolder sprites)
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
            moveSpeed = 1.5f;
            speed = 1;
            HP = 1;
            List<Vector3> Destinations = new List<Vector3>();
            // The single target lies the background width plus 80 to the right of its center, so
            // the object keeps heading past the right edge.
            Destinations.Add(new Vector3(center.X + background.GetWidth() + 80, center.Y, 0));
            AddDestinations(Destinations, movementTrack, true);
        }
        public override void Update(Vector2 movementTrack)
        {
            DestinationUpdate(movementTrack, gameTime.totalSeconds);
            MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground, movementTrack);
            // Once X reaches the background width, it restarts one rectangle width left of the
            // edge so it rolls back into view.
            if (position.X >= theBackground.GetWidth())
            {
                position.X = -objectRect.Width;
            }
            // Rotation grows by 0.05 per Update, so the spin rate follows the frame count rather
            // than the distance moved.
            rotation += 0.05f;

            // Depth follows objectRect's bottom edge so the object sorts with other objects.
            Depth = Events.FindDepth(objectRect.Bottom);
        }
    }
}
