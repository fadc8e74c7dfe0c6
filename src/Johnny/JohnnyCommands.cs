using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    // Animations for Johnny performed from the level scripts
    internal class JohnnyCommands : Dialogue
    {
        // Health value change
        double EnergyChange;
        /// <summary>
        /// Changes may be negative; see the limits in Update.
        /// </summary>
        int HPChange;
        int BadgeChange;
        // The player being commanded
        Player Johnny;
        // Animation where Johnny walks around
        MovementTrack moveTrack;
        List<Vector2> Destinations;
        // Money value change
        int MoneyChange;
        // Icon change
        bool changeIcon = false;
        bool iconStopStart;
        // Type of icon
        IconType Icon;
        // Direction to face
        bool up;
        bool down;
        bool left;
        bool right;

        // 1st constructor, used to display health changes or badges changes
        public JohnnyCommands(int HP, int Badges, int Moneys, double Energies, double duration, ref Player thePlayer)
        {
            Johnny = thePlayer;
            // How long it will be drawn
            Duration = duration;
            // The HP that should be granted
            HPChange = HP;
            // Badges granted
            BadgeChange = Badges;
            // Money text is meant to show the gained money
            MoneyChange = Moneys;
            // Show added energy change
            EnergyChange = Energies;
            // Can't be skipped
            isSkippable = false;
            // Dialogue not running
            isRunning = false;
            // Duration for draw timer not yet set
            TimeSet = false;
            Drawable = true;
        }

        // 2nd constructor, used to make Johnny walk somewhere in the background
        public JohnnyCommands(List<Vector2> Destination, ref MovementTrack mTrack, ref Player thePlayer)
        {
            moveTrack = mTrack;
            Destinations = Destination;
            Johnny = thePlayer;
            // How long it will be drawn
            Duration = 0;
            // Can't be skipped
            isSkippable = false;
            // Dialogue not running
            isRunning = false;
            // Duration for draw timer not yet set
            TimeSet = false;
            // Not drawn
            Drawable = false;
        }

        /// <summary>
        /// Forces the given icon on Johnny (true) or releases it (false). It finishes on the update
        /// it runs.
        /// </summary>
        public JohnnyCommands(IconType theIcon, bool StartOrStop, ref Player thePlayer)
        {
            Johnny = thePlayer;
            iconStopStart = StartOrStop;
            Icon = theIcon;
            changeIcon = true;
            
            Duration = 0;
            
            isSkippable = false;
            
            isRunning = false;

            TimeSet = false;
            
            Drawable = false;
        }

        /// <summary>
        /// changeIcon is set here too, so this form also writes forceIcon = false and the default
        /// IconType to Johnny.
        /// </summary>
        public JohnnyCommands(bool Up, bool Down, bool Left, bool Right, ref Player thePlayer)
        {
            Johnny = thePlayer;
            up = Up;
            down = Down;
            left = Left;
            right = Right;
            changeIcon = true;

            Duration = 0;

            isSkippable = false;

            isRunning = false;

            TimeSet = false;

            Drawable = false;
        }

        // Update command
        public override void Update(double gameTime)
        {
            // Update the trigger
            Run();
            // Check if its running for now
            if (isRunning)
            {
                // FinishTime is set once per run; TimeSet is cleared on finish so the next run
                // restarts the clock.
                if (!TimeSet)
                {
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }
                
                // Only one facing is applied, in the order up, down, left, right.
                if (up)
                {
                    Johnny.FacingUp = true;
                    Johnny.FacingDown = false;
                    Johnny.FacingRight = false;
                    Johnny.FacingLeft = false;
                }
                else if (down)
                {
                    Johnny.FacingUp = false;
                    Johnny.FacingDown = true;
                    Johnny.FacingRight = false;
                    Johnny.FacingLeft = false;
                }
                else if(left)
                {
                    Johnny.FacingUp = false;
                    Johnny.FacingDown = false;
                    Johnny.FacingRight = false;
                    Johnny.FacingLeft = true;
                }
                else if (right)
                {
                    Johnny.FacingUp = false;
                    Johnny.FacingDown = false;
                    Johnny.FacingRight = true;
                    Johnny.FacingLeft = false;
                }

                // These branches exclude each other, so icon, facing and walking forms never apply
                // stat changes.
                if (changeIcon)
                {
                    // Force or release the icon
                    Johnny.forceIcon = iconStopStart;
                    Johnny.forcedIcon = Icon;
                }
                // Send Johnny to the destinations
                else if (Destinations != null)
                {
                    // Called once per run: with Duration 0 the finish check below ends the run on
                    // the same update.
                    Johnny.AddDestinations(Destinations, moveTrack.Track);
                }
                else if(gameTime >= FinishTime)
                {
                    // Only add health while below the maximum, only remove while above zero
                    if ((HPChange > 0 && Johnny.HP < Johnny.HPMax) || (HPChange < 0 && Johnny.HP>0))
                    {
                        // The limits only decide whether the change applies; they do not clamp it.
                        // HP 95 of 100 with +10 becomes 105.
                        Johnny.HP = Johnny.HP + HPChange;
                    }

                    // Same as above
                    if ((EnergyChange > 0 && Johnny.Energy < Johnny.EnergyMax) || EnergyChange < 0 && Johnny.Energy > 0)
                    {
                        Johnny.Energy = Johnny.Energy + EnergyChange;
                    }

                    if ((BadgeChange > 0 && Johnny.Badges < Johnny.BadgesMax) || BadgeChange < 0 && Johnny.Badges > 0)
                    {
                        Johnny.Badges = Johnny.Badges + BadgeChange;
                    }

                    // Money has no limits and can go below zero.
                    Johnny.Money = Johnny.Money + MoneyChange;

                    // Stop running
                    isRunning = false;
                    TimeSet = false;
                }

                // Finish once the duration has passed
                if (gameTime >= FinishTime)
                {
                    // Stop running
                    isRunning = false;
                    // Ends every form. For the stat form this repeats the reset above.
                    TimeSet = false;
                }
            }
        }

        // Add all final movements or changes to holders
        public override void SuperSkip(double gametime)
        {
            // Expects at least one destination; the last one is read unchecked. Icon and facing
            // forms fall into the else branch, where every change is zero.
            if (Destinations != null)
            {
                Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
                Johnny.center = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);

                // Collision needs to calculate position based on center when adjusting position, this is a problem with elevation
                Vector2 centerDistance = Johnny.center - Johnny.position;

                // Subtracting the foot-box offset puts the center on the last destination. With
                // center (120,180), position (100,100) and destination (300,400) plus Track (0,0),
                // position becomes (280,320).
                Johnny.position = new Vector2(Destinations[Destinations.Count - 1].X + moveTrack.Track.X - centerDistance.X, Destinations[Destinations.Count - 1].Y + moveTrack.Track.Y - centerDistance.Y);
            }
            else
            {
                // Only add health while below the maximum, only remove while above zero
                if ((HPChange > 0 && Johnny.HP < Johnny.HPMax) || (HPChange < 0 && Johnny.HP > 0))
                {
                    Johnny.HP = Johnny.HP + HPChange;
                }

                // Same as above
                if ((EnergyChange > 0 && Johnny.Energy < Johnny.EnergyMax) || EnergyChange < 0 && Johnny.Energy > 0)
                {
                    Johnny.Energy = Johnny.Energy + EnergyChange;
                }

                if ((BadgeChange > 0 && Johnny.Badges < Johnny.BadgesMax) || BadgeChange < 0 && Johnny.Badges > 0)
                {
                    Johnny.Badges = Johnny.Badges + BadgeChange;
                }

                Johnny.Money = Johnny.Money + MoneyChange;
            }
        }

        // Skip from a saved checkpoint, only the final position is kept
        public override void SavedSuperSkip()
        {
            // Add all final movements to holders
            if (Destinations != null && Destinations.Count > 0)
            {
                // Only the final position is restored; stat changes are not reapplied here.
                Johnny.FootCollision = Johnny.JohnnySprite.FootBox(Johnny.position);
                Johnny.center = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);

                // Collision needs to calculate position based on center when adjusting position, this is a problem with elevation
                Vector2 centerDistance = Johnny.center - Johnny.position;

                Johnny.position = new Vector2(Destinations[Destinations.Count - 1].X + moveTrack.Track.X - centerDistance.X, Destinations[Destinations.Count - 1].Y + moveTrack.Track.Y - centerDistance.Y);
            }
            // End the movement
            Johnny.hasDestination = false;
        }
    }
}
