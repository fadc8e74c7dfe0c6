/*
 * A pickup that bounces diagonally inside a box and grants the player a power-up on first touch.
 * The two side walls are placed from HorseEnemies.resizeratio, and the top and bottom walls lie
 * just outside an 800x600 area. Update moves it one unit per axis, speed times per call, testing
 * walls and the player after each step. Draw shows it only until it has been collected.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class Powerup : HorseItem
    {
        /// <summary>
        /// Vertical walls that reverse X velocity on contact.
        /// </summary>
        List<Rectangle> sidewalls;
        /// <summary>
        /// Horizontal walls that reverse Y velocity on contact.
        /// </summary>
        List<Rectangle> walls;
        /// <summary>
        /// True until the player touches it; it gates both the single PowerUp call and drawing.
        /// </summary>
        bool alive;
        public Powerup(ref SpriteHolder sprites, Vector2 pos, ref Player thePlayer, ref MyGameTime GTime, ref EventHolder events)
        {
            alive = true;
            Johnny = thePlayer;
            walls = new List<Rectangle>();

            sidewalls = new List<Rectangle>();
            // Left wall x = 400 - 400r - 10 - 80r, with each product truncated to int. For
            // example, r = 0.5 gives 400 - 200 - 10 - 40 = 150, so the wall spans x 150 to 160.
            sidewalls.Add(new Rectangle((int) (400 - (400 * HorseEnemies.resizeratio)) - 10 - (int) (80*HorseEnemies.resizeratio),0,10,600));
            // Mirror of the left wall: with r = 0.5 it starts at 400 + 200 + 40 = 640.
            sidewalls.Add(new Rectangle((int)(400 + (400 * HorseEnemies.resizeratio)) + (int)(80 * HorseEnemies.resizeratio), 0, 10, 600));


            // One wall sits just above y = 0 and the other starts at y = 600, both 800 wide.
            walls.Add(new Rectangle(0, -10, 800, 10));
            walls.Add(new Rectangle(0, 600, 800, 10));

            Events = events;

            gameTime = GTime;
            position = pos;
            velocity = new Vector2();
            Random random = new Random();
            // Each axis independently gets +1 or -1, so the start direction is one of four
            // diagonals.
            if (random.Next(2) == 1)
                velocity.X = 1;
            else
                velocity.X = -1;
            if (random.Next(2) == 1)
                velocity.Y = 1;
            else
                velocity.Y = -1;
            // With unit velocities, speed 2 means two one-pixel steps per Update on each axis.
            speed = 2;
            SpriteSheet = new MySprite(sprites.powerupbullet, 1, 1, 0.5f, new Rectangle(0, 0, 100, 100), new Rectangle(0, 0, 100, 100), new Rectangle(0, 0, 100, 100), 1);
        }


        public override void Update(Vector2 movementTrack)
        {
            // Single-unit steps mean a 10-pixel wall is tested after every pixel of movement and
            // cannot be stepped over.
            for (int i = 0; i < speed; i++)
            {

                bool collisiontop = false;
                bool collisioncenter = false;

                position.X += velocity.X;
                position.Y += velocity.Y;

                CollisionRect = SpriteSheet.FootBox(position);
                //tests collision with all possible walls via a single rect,
                //done to fix a glitch where the powerup would spawn out of bounds
                //often in the sidewalls


                Rectangle tempRect;
                foreach (var r in walls)
                {
                    tempRect = r;
                    if (CollisionRect.Intersects(tempRect))
                        collisiontop = true;
                }

                foreach (var r in sidewalls)
                {
                    tempRect = r;
                    if (CollisionRect.Intersects(tempRect))
                        collisioncenter = true;
                }


                // Movement and bouncing continue after pickup; only the PowerUp call and Draw
                // depend on alive.
                if (Johnny.FootCollision.Intersects(CollisionRect) && alive)
                {
                    alive = false;
                    Johnny.PowerUp();
                }

                // Undo this step's Y move before reversing, so the pickup leaves the wall rather
                // than staying inside it.
                if (collisiontop)
                {
                    position.Y -= velocity.Y;
                    velocity.Y = -velocity.Y;
                }

                if (collisioncenter)
                {
                    position.X -= velocity.X;
                    velocity.X = -velocity.X;
                }



            }
            // Bounces after the last step's FootBox call moved position, so the box is refreshed
            // to match.
            CollisionRect = SpriteSheet.FootBox(position);

        }

        public override void Draw(SpriteBatch spriteBatch)
        {

            if (alive)
                SpriteSheet.Draw(position, Depth, rotation, origin, spriteBatch, gameTime.totalSeconds);
        }


    }

}
