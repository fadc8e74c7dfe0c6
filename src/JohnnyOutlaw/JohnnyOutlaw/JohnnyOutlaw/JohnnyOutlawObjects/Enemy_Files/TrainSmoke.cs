/*
 * Draws one puff of train steam that drifts by a fixed velocity and fades out linearly over a set
 * time. The constructor picks one of three sprites at random and a random start point inside
 * StartRect, stored without the scroll offset. Draw moves the puff, updates alpha and adds
 * movementTrack back when drawing. Finished turns true once alpha reaches 0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JohnnyOutlaw
{
    class TrainSteam
    {
      
        MySprite Sprite;
     
        int alpha;
        public bool Finished;
        Vector2 position;

        double duration;
        double startTime;
        Vector2 velocity;

        public TrainSteam(ref SpriteHolder sprites, Rectangle StartRect, Vector2 Velocity, double timeBeforeFading, double startScale, double endScale, float Depth, ref EventHolder Events, double gametime, Vector2 movementTrack)
        {
            duration = timeBeforeFading;
            alpha = 255;
            velocity = Velocity;
            startTime = gametime;
            
            switch (Events.RandomGenerator.Next(3))
            {
                case 0:
                    Sprite = sprites.TrainSteam1;
                    break;
                case 1:
                    Sprite = sprites.TrainSteam2;
                    break;
                case 2:
                    Sprite = sprites.TrainSteam3;
                    break;
            }
            // Random.Next excludes the upper bound, so X falls in [X, X + Width). Subtracting
            // movementTrack and then half the sprite size centers the puff on that point.
            position.X = Events.RandomGenerator.Next(StartRect.X, StartRect.X+StartRect.Width)-movementTrack.X;
            position.Y = Events.RandomGenerator.Next(StartRect.Y, StartRect.Y + StartRect.Height) - movementTrack.Y;
            position.X -= Sprite.spriteWidth / 2;
            position.Y -= Sprite.spriteHeight / 2;
                
            Finished = false;
           

        }

        public void Draw(ref SpriteBatch spriteBatch, double gameTime, float Depth, Vector2 movementTrack)
        {
            if (!Finished)
            {
                // Movement happens per Draw call, not per second, so drift speed follows the frame
                // rate.
                position += velocity;
                // Alpha falls linearly with elapsed time. With duration 2 and 1 second elapsed it
                // is 255 - 127.5, truncated to 127. Once elapsed time reaches duration the puff is
                // drawn one last time at alpha 0.
                alpha = (int)(255 - ((gameTime - startTime) / duration) * 255);
                
                if (alpha <= 0)
                {
                    alpha = 0;
                    Finished = true;
                }
                Sprite.alpha = (byte)alpha;
                Sprite.Draw(new Vector2((float)Math.Round(position.X) + movementTrack.X, (float)Math.Round(position.Y) + movementTrack.Y), Depth, 0, Vector2.Zero, spriteBatch, gameTime);
            }
        }
    }
}
