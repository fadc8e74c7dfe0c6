using System;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Controls movement of the Viewport
    /// Coordinates the player's position and tracks velocity and changes in position
    /// </summary>
    class MovementTrack
    {
        public Player Johnny;
        private Vector2 velocity;
        private Vector2 Destination;
        private Rectangle VPRect;
        public bool hasDestination = false;
        private double speed;
        private double originalspeed, speedchange;
        private Vector2 track, TrueTrack;

        /// <summary>
        /// This is the position that Johnny is represented in viewport coordinates
        /// </summary>
        public Vector2 Track
        {
            // Only reads are rounded. The field keeps the fraction, so small ChangeX and ChangeY
            // steps still accumulate.
            get { 
                Vector2 tr = track;
                tr.X = (float)Math.Round(track.X);
                tr.Y = (float)Math.Round(track.Y);
                return tr; } // The reason I'm making the x and y values int's is because our screen resolution isn't high enough for the viewport to move around to account for 1 World Unit.
            set { track = value; }
        }

        /// <summary>
        /// This is the change in position caused by mouse dragging camera move
        /// </summary>
        private Vector2 TrackChange;
        private Vector2 MouseControlOffset;

        /// <summary>
        /// The Constructor initialized the various variables: Track is origin, TrueTrack is origin, etc.
        /// </summary>
        /// <param name="thePlayer">A reference to my Player class</param>
        public MovementTrack(ref Player thePlayer, ref Rectangle VPrect)
        {
            Johnny = thePlayer;
            track = Vector2.Zero;
            TrueTrack = Vector2.Zero;
            TrackChange = Vector2.Zero;
            VPRect = VPrect;
            MouseControlOffset = Vector2.Zero;
        }

        public void ChangeX(float X)
        {
            track.X += X;
        }
        public void ChangeY(float Y)
        {
            track.Y += Y;
        }

        /// <summary>
        /// This update controlls the logic associated with automatic movement, such as after a 
        /// lever is activated.  There is an acceleration element involved.
        /// </summary>
        public void Update()
        {
            if (hasDestination)
            {
                // Dividing by last frame's speed recovers the unit direction before rescaling.
                // This relies on velocity having been multiplied by that same speed.
                if (velocity.X != 0 && speed != 0)
                {
                    velocity.X = velocity.X / (float)speed;
                }
                if (velocity.Y != 0 && speed != 0)
                {
                    velocity.Y = velocity.Y / (float)speed;
                }
                // Acceleration logic for auto movement tracking
                speed = originalspeed + ((float)Vector2.Distance(previousPosition, CalculateScreenPos()) / TravelDistance) * speedchange;
                
                // Speed interpolates from start to finish by the fraction travelled: start 2 and
                // finish 10 give 6 halfway. The .4 floor keeps the move going and the divisor
                // nonzero.
                if (speed < .4f)
                    speed = .4f;

                velocity *= (float)speed;

                // Stops once the truncated travelled distance reaches TravelDistance. The last
                // step is not pulled back onto Destination.
                if ((int)Vector2.Distance(previousPosition, CalculateScreenPos()) >= TravelDistance)
                    hasDestination = false;

                // End of acceleration logic

                if (CalculateScreenPos() == Destination)
                    hasDestination = false;

                // Track moves against velocity because the screen position is -track plus half the
                // viewport, so subtracting here moves the screen position toward Destination.
                TrueTrack.X = TrueTrack.X - velocity.X;
                TrueTrack.Y = TrueTrack.Y - velocity.Y;

                Vector2 tmpTrack = track;
                track.X = (float)Math.Round(TrueTrack.X); // Keep track of true track AND int-based track for rounding
                track.Y = (float)Math.Round(TrueTrack.Y);

                // The player moves by the whole-unit change in the rounded track; fractions stay
                // in TrueTrack.
                Johnny.position.X += (track.X - tmpTrack.X);
                Johnny.position.Y += (track.Y - tmpTrack.Y);
            }
        }

        /// <summary>
        /// With an 800x600 viewport, track (0,0) gives (400,300) and track (-100,50) gives
        /// (500,250).
        /// </summary>
        public Vector2 CalculateScreenPos()
        {
            Vector2 result = new Vector2(-track.X + (VPRect.Width / 2), -track.Y + (VPRect.Height / 2));
            return result;
        }

        public Vector2 previousPosition;
        private Vector2 JohnnypreviousPos;
        private int TravelDistance;
        public void setDestination(Vector2 dest, int startspd, int finishspd)
        {
            // The inner overload resets speedchange to 0, so the ramp values must be set after the
            // call.
            setDestination(dest, startspd);
            speedchange = finishspd - startspd;
            originalspeed = startspd;
        }
        public void setDestination(Vector2 dest, int spd)
        {
            hasDestination = true;
            previousPosition = CalculateScreenPos();
            Destination = dest;
            speed = spd;
            originalspeed = spd;
            speedchange = 0;
            JohnnypreviousPos = Johnny.position;
            // Truncated, so a distance under 1 counts as zero and cancels the move.
            TravelDistance = (int)Vector2.Distance(previousPosition, Destination);
            if (TravelDistance == 0)
            {
                hasDestination = false;
                velocity = Vector2.Zero;
                return;
            }

            // Here y holds the horizontal distance and z the vertical one. Each velocity component
            // is its signed share of the sum; Normalize then fixes the length. For dx 30 and dy 40
            // this gives (30/70, 40/70), which normalizes to (0.6, 0.8).
            float y = (float)Vector2.Distance(previousPosition, new Vector2(Destination.X, previousPosition.Y));
            float x = (float)Vector2.Distance(previousPosition, Destination);
            float z = (float)Vector2.Distance(new Vector2(Destination.X, previousPosition.Y), Destination);

            if (Destination.X > previousPosition.X && Destination.Y < previousPosition.Y)
                velocity = new Vector2((float)(y / (y + z)), (float)-(z / (y + z)));
            else if(Destination.X >= previousPosition.X && Destination.Y >= previousPosition.Y)
                velocity = new Vector2((float)(y / (y + z)), (float)(z / (y + z)));
            else if(Destination.X < previousPosition.X && Destination.Y > previousPosition.Y)
                velocity = new Vector2((float)-(y / (y + z)), (float)(z / (y + z)));
            else
                velocity = new Vector2((float)-(y/(y+z)), (float)-(z/(y+z)));

            
            velocity.Normalize();
            if (speed > 0)
                velocity *= (float)speed; // VERY IMPORTANT*
            // Resyncs TrueTrack, since ChangeX, ChangeY or CameraPan may have moved track since
            // the last trip.
            TrueTrack.X = track.X;
            TrueTrack.Y = track.Y;
        }

        public void Reset(int speed)
        {
            // Destination is copied before setDestination overwrites previousPosition with the
            // current screen position, so this heads back to where the last trip started.
            Destination.X = previousPosition.X;
            Destination.Y = previousPosition.Y;
            setDestination(Destination, speed);
        }

        /// <summary>
        /// Resets the camera system to start off
        /// </summary>
        public void Reset()
        {
            // Snaps back instantly: track is the inverse of CalculateScreenPos for
            // previousPosition, and the player returns to the position saved by setDestination.
            hasDestination = false;
            velocity = Vector2.Zero;
            Johnny.position = JohnnypreviousPos;
            track = new Vector2(-previousPosition.X + (VPRect.Width / 2), -previousPosition.Y + (VPRect.Height / 2));
            MouseControlOffset = Vector2.Zero;
        }

        /// <summary>
        /// CameraPan is the method which allows us to pan the camera using the mouse
        /// It stores a value called the CurrentOffset, allowing us to calculate the
        /// mouse's offset.  It then rounds that value off and translates the change
        /// back into world coordinates, using the integer values found in "int change"
        /// </summary>
        /// <param name="Change"></param>
        /// <param name="Johnny"></param>
        public void CameraPan(Vector2 Change, Player Johnny)
        {
            // For track (10,0) and Change (2.6,0), track becomes round(7.4) = 7, the offset is -3,
            // and the player moves -3. Track always ends whole, so drags under 0.5 per call never
            // move the camera. The Johnny parameter hides the field of the same name.
            MouseControlOffset = Change;

            // While I don't know exactly why this algorithm works, it works.
            // Basically we treat each track value as a double, round it off, so that we can get
            // into the game world where camera movement is space-based, not tiny-movement based.
            // Finally, we save the change that occured and move Johnny by that much.
            Vector2 change = track - MouseControlOffset;
            track.X = (float)Math.Round((double)change.X);
            track.Y = (float)Math.Round((double)change.Y);
            change = change + MouseControlOffset;
            MouseControlOffset = new Vector2(track.X - change.X, track.Y - change.Y);
            Johnny.position += MouseControlOffset;
            // The collision boxes are rebuilt from the moved position.
            Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
            Johnny.Hitbox = Johnny.JohnnySprite.HitBox(Johnny.position);
        }
    }
}
