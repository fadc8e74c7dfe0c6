using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#if NETFX_CORE
using Windows.UI.Input;
#endif
namespace JohnnyOutlaw
{
    class CameraCommands : Dialogue
    {
        private MovementTrack movementTrack;
        private Vector2 destination;
        private int speed;
        private double FinishSpeed;
        private bool CameraPan;
        private bool SpeedChange;
        private int Xchange;
        private int Ychange;

        public CameraCommands(MovementTrack moveTrack, Vector2 Destination, int Speed)
        {
            movementTrack = moveTrack;
            destination = Destination;
            speed = Speed;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            CameraPan = true;
        }

        public CameraCommands(MovementTrack moveTrack, Vector2 Destination, int Speed, double speedchange)
        {
            movementTrack = moveTrack;
            destination = Destination;
            speed = Speed;
            SpeedChange = true;
            FinishSpeed = speedchange;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            CameraPan = true;
        }

        public CameraCommands(MovementTrack moveTrack, int Speed)
        {
            movementTrack = moveTrack;
            speed = Speed;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            CameraPan = false;
        }

        public CameraCommands(MovementTrack moveTrack, int X, int Y, int Speed)
        {
            movementTrack = moveTrack;
            speed = Speed;
            Xchange = X;
            Ychange = Y;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            CameraPan = false;
        }

        public override void Update(double gameTime)
        {
            Run();
            if (isRunning)
            {
                if (Xchange == 0 && Ychange == 0 && CameraPan)
                {
                    if (SpeedChange)
                    {
                       
                        movementTrack.setDestination(destination, speed, (int)FinishSpeed);
                    }
                    else
                    {
                        
                        movementTrack.setDestination(destination, speed);
                    }

                }
                else if (Xchange != 0 || Ychange != 0)
                {
                    destination.X =  (movementTrack.Track.X - Xchange);
                    destination.Y = (movementTrack.Track.Y - Ychange);
                    movementTrack.setDestination(new Vector2(movementTrack.CalculateScreenPos().X + Xchange, movementTrack.CalculateScreenPos().Y), speed);
                }
                else
                {
                    if (speed > 0)
                    {
                        movementTrack.Reset(speed);
                    }
                    else
                    {
                        movementTrack.Reset();
                    }
                }

                if (!TimeSet)
                {
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }
                if (gameTime >= FinishTime)
                {
                    isRunning = false;
                    TimeSet = false;
                }
            }
        }
        public override void SuperSkip(double gametime)
        {
            Vector2 previous = movementTrack.Track;
            movementTrack.hasDestination = false;
            if (Xchange == 0 && Ychange == 0 && CameraPan)
            {
                movementTrack.previousPosition = movementTrack.CalculateScreenPos();
                movementTrack.Track = -destination;
                movementTrack.Track = new Vector2(movementTrack.Track.X + 400, movementTrack.Track.Y + 300);
            }
            else if (Xchange != 0 || Ychange != 0)
            {
                Vector2 change = new Vector2(movementTrack.Track.X - Xchange, movementTrack.Track.Y - Ychange);
                movementTrack.Track = change;
                movementTrack.previousPosition = movementTrack.CalculateScreenPos();
            }
            else
            {
                movementTrack.Track = -movementTrack.previousPosition;
                movementTrack.Track = new Vector2(movementTrack.Track.X + 400, movementTrack.Track.Y + 300);
            }
            if (previous != movementTrack.Track)
            {
                movementTrack.Johnny.position -= previous;
                movementTrack.Johnny.position += movementTrack.Track;
            }

        }
        public override void SavedSuperSkip()
        {
            Vector2 previous = movementTrack.Track;
            movementTrack.hasDestination = false;
            if (Xchange == 0 && Ychange == 0 && CameraPan)
            {
                movementTrack.Track = -destination;
                movementTrack.Track = new Vector2(movementTrack.Track.X + 400, movementTrack.Track.Y + 300);
            }
            else if (Xchange != 0 || Ychange != 0)
            {
                movementTrack.Track = destination;
            }
            else
            {
                movementTrack.Track = -movementTrack.previousPosition;
                movementTrack.Track = new Vector2(movementTrack.Track.X + 400, movementTrack.Track.Y + 300);
            }
            if (previous != movementTrack.Track)
            {
                movementTrack.Johnny.position.X += movementTrack.Track.X - previous.X;
                movementTrack.Johnny.position.Y += movementTrack.Track.Y - previous.Y;
            }
        }
    }
}
