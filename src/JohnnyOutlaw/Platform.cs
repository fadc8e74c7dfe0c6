/*
 * Moves a platform along a list of waypoints and passes its motion on to whatever rides it. Each
 * Update first runs the inherited destination and movement steps, then applies an optional switch.
 * A plain platform pauses while the switch is off; a reversing one keeps moving and rebuilds its
 * route backwards whenever the switch changes state. After that it marks the player as standing on
 * it and sets his carry bonuses from half its velocity. It also hands its full velocity to enemies
 * and moving objects whose centers lie on it, and releases riders once they leave. Platforms sort
 * by PFormID through CompareTo.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class Platform : MovingObjects, IComparable<Platform>
    {
        /// <summary>
        /// When null, Update skips all switch handling and the platform just follows its waypoints.
        /// </summary>
        public SpikeSwitch theSwitch;
        /// <summary>
        /// Working list for ReverseDestinations; after a reversal it is the same list object as
        /// DestinationList.
        /// </summary>
        public List<Vector3> AlternateDestinations;
        public List<Vector3> OriginalDestinations;
        public int PFormID;  // unique ID to SORT
        /// <summary>
        /// Inner rectangle used to pick up riding objects. Update resets it each frame to
        /// objectRect shrunk by 10 per side, so the 15 inset set in the constructor only lasts
        /// until the first Update.
        /// </summary>
        Rectangle SmallerObjectrect;
        /// <summary>
        /// When true, switch changes reverse the route instead of pausing the platform.
        /// </summary>
        public bool ReversesDirection;
        /// <summary>
        /// Switch state seen at the end of the last Update, used to detect on/off edges; it starts
        /// false.
        /// </summary>
        bool previouslyOn;

        /// <summary>
        /// Ascending order by ID: comparing ID 3 with ID 7 returns -1, so platform 3 sorts first.
        /// </summary>
        public int CompareTo(Platform other)
        {
            if (this.PFormID == other.PFormID)
            {
                return 0;
            }

            if (this.PFormID > other.PFormID)
            {
                return 1;
            }

            else
            {
                return -1;
            }
        }

		public Platform(MySprite objectSprite, List<Vector3> Destinations, Boolean Alive, float Speed, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, ref Player thePlayer, ref List<Enemies> EnemyList, ref List<HitObjects> ObjectList, ref Background background,
            Vector2 movementTrack, ref SpriteHolder sprites)
        {
            Initialize(ref thePlayer, objectSprite, GameTime, pos, ref events, ref sprites);

            theEnemies = EnemyList;
            theObjects = ObjectList;
            theBackground = background;
            SmallerObjectrect = objectRect;
            // Inflate with negative amounts shrinks every side, so a 100x40 rect becomes 70x10.
            SmallerObjectrect.Inflate(-15, -15);

            alive = Alive;

            if (alive)//assign positions and velocities
            {
                AddDestinations(Destinations, movementTrack, true);
            }

            CantCollide = true;
            CollidesWithJohnny = false;

            // The constructor's Speed argument goes to moveSpeed, while speed is fixed at 1.
            speed = 1;
            HP = 1;
            moveSpeed = Speed;
        }

        /// <summary>
        /// Does nothing; SpikeTrain's constructor runs through this one and calls Initialize
        /// itself.
        /// </summary>
        public Platform()
        {
        }

        /// <summary>
        /// Sets the pause state as soon as the switch is attached, so a platform whose switch
        /// starts off is already halted before its first Update.
        /// </summary>
        public void AddSwitch(SpikeSwitch aSwitch)
        {
            theSwitch = aSwitch;

            if (theSwitch.On)
            {
                pauseDestination = false;
            }

            else
            {
                pauseDestination = true;
                velocity = Vector2.Zero;
            }
        }

        // called when the switch of a reversing platform changes state
        public override void ReverseDestinations(Vector2 OMT)
        {
            // Builds the reversed route in two passes over a copy of DestinationList. For the
            // route (100,200),(300,200), pass one gives (139,200),(261,200); reversing gives
            // (261,200),(139,200); pass two gives (300,200),(100,200), which is the original
            // points in reverse order.
            AlternateDestinations = new List<Vector3>();
            AlternateDestinations.AddRange(DestinationList);

            List<Vector3> tempDestinationList = new List<Vector3>();

            // X/Y offset for direction of travel
            for (int i = 0; i < AlternateDestinations.Count; i++)
            {
                Vector3 newPlace = new Vector3(AlternateDestinations[i].X, AlternateDestinations[i].Y, 0);

                // Pass one moves each point 39 toward its predecessor. It moves along X when the
                // two points are more than 70 apart in X, and along Y otherwise; a point equal to
                // its predecessor on that axis stays put.
                if (i > 0)
                {
                    if (Math.Abs(AlternateDestinations[i].X - AlternateDestinations[i - 1].X) > 70)
                    {
                        if (AlternateDestinations[i].X > AlternateDestinations[i - 1].X)
                        {
                            newPlace.X = AlternateDestinations[i].X - 39;
                        }

                        else if (AlternateDestinations[i].X < AlternateDestinations[i - 1].X)
                        {
                            newPlace.X = AlternateDestinations[i].X + 39;
                        }
                    }

                    else
                    {
                        if (AlternateDestinations[i].Y > AlternateDestinations[i - 1].Y)
                        {
                            newPlace.Y = AlternateDestinations[i].Y - 39;
                        }

                        else if (AlternateDestinations[i].Y < AlternateDestinations[i - 1].Y)
                        {
                            newPlace.Y = AlternateDestinations[i].Y + 39;
                        }
                    }
                }

                // Index 0 is measured against the last point, treating the route as a closed loop.
                if (i == 0)
                {
                    if (Math.Abs(AlternateDestinations[i].X - AlternateDestinations[AlternateDestinations.Count - 1].X) > 70)
                    {
                        if (AlternateDestinations[i].X > AlternateDestinations[AlternateDestinations.Count - 1].X)
                        {
                            newPlace = new Vector3(AlternateDestinations[i].X - 39, AlternateDestinations[i].Y, 0);
                        }

                        else if (AlternateDestinations[i].X < AlternateDestinations[AlternateDestinations.Count - 1].X)
                        {
                            newPlace = new Vector3(AlternateDestinations[i].X + 39, AlternateDestinations[i].Y, 0);
                        }
                    }

                    else
                    {
                        if (AlternateDestinations[i].Y > AlternateDestinations[AlternateDestinations.Count - 1].Y)
                        {
                            newPlace = new Vector3(AlternateDestinations[i].X, AlternateDestinations[i].Y - 39, 0);
                        }

                        else if (AlternateDestinations[i].Y < AlternateDestinations[AlternateDestinations.Count - 1].Y)
                        {
                            newPlace = new Vector3(AlternateDestinations[i].X, AlternateDestinations[i].Y + 39, 0);
                        }
                    }
                }

                tempDestinationList.Add(newPlace);
            }

            AlternateDestinations.Clear();
            AlternateDestinations.AddRange(tempDestinationList);
            tempDestinationList.Clear();
            // The reversal comes between the passes so that pass two measures each point against
            // its new predecessor.
            AlternateDestinations.Reverse();

            for (int i = 0; i < AlternateDestinations.Count; i++)
            {
                Vector3 newPlace = new Vector3(AlternateDestinations[i].X, AlternateDestinations[i].Y, 0);

                // Pass two pushes each point 39 away from its predecessor on every axis where they
                // differ, so unlike pass one both X and Y can shift.
                if (i > 0)
                {
                    if (AlternateDestinations[i].X > AlternateDestinations[i - 1].X)
                    {
                        newPlace.X = AlternateDestinations[i].X + 39;
                    }

                    else if (AlternateDestinations[i].X < AlternateDestinations[i - 1].X)
                    {
                        newPlace.X = AlternateDestinations[i].X - 39;
                    }

                    if (AlternateDestinations[i].Y > AlternateDestinations[i - 1].Y)
                    {
                        newPlace.Y = AlternateDestinations[i].Y + 39;
                    }

                    else if (AlternateDestinations[i].Y < AlternateDestinations[i - 1].Y)
                    {
                        newPlace.Y = AlternateDestinations[i].Y - 39;
                    }
                }

                if (i == 0)
                {
                    if (AlternateDestinations[i].X > AlternateDestinations[AlternateDestinations.Count - 1].X)
                    {
                        newPlace = new Vector3(AlternateDestinations[i].X + 39, AlternateDestinations[i].Y, 0);
                    }

                    else if (AlternateDestinations[i].X < AlternateDestinations[AlternateDestinations.Count - 1].X)
                    {
                        newPlace = new Vector3(AlternateDestinations[i].X - 39, AlternateDestinations[i].Y, 0);
                    }

                    // For index 0 the Y check builds a fresh vector from the unshifted X, so when
                    // both axes differ only the Y shift survives.
                    if (AlternateDestinations[i].Y > AlternateDestinations[AlternateDestinations.Count - 1].Y)
                    {
                        newPlace = new Vector3(AlternateDestinations[i].X, AlternateDestinations[i].Y + 39, 0);
                    }

                    else if (AlternateDestinations[i].Y < AlternateDestinations[AlternateDestinations.Count - 1].Y)
                    {
                        newPlace = new Vector3(AlternateDestinations[i].X, AlternateDestinations[i].Y - 39, 0);
                    }
                }

                tempDestinationList.Add(newPlace);
            }

            AlternateDestinations.Clear();
            AlternateDestinations.AddRange(tempDestinationList);

            // END X/Y offset for direction of travel

            DestinationList.Clear();
            // The old list is emptied and both fields now name the same list. The next reversal
            // copies it into a fresh AlternateDestinations before editing, so the live route is
            // not altered while the new one is built.
            DestinationList = AlternateDestinations;

            // The first waypoint becomes the current target offset by OMT; for example, (300,200)
            // with OMT (-50,0) targets (250,200).
            Destination = new Vector3(DestinationList[0].X + OMT.X, DestinationList[0].Y + OMT.Y, DestinationList[0].Z);
            hasDestination = true;
            destinationSet = false;
            // Update calls this after moving, so the zeroed velocity also means riders get no
            // carry bonus in the frame of a reversal.
            velocity = Vector2.Zero;
        }

		public override void Update(Vector2 movementTrack)
		{
			// Movement runs before the switch is read, so a pause set this frame only steers
			// DestinationUpdate from the next Update.
			DestinationUpdate(movementTrack, gameTime.totalSeconds);
			MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground, movementTrack);            

			Depth = 0.9799f;

            if (theSwitch != null)
            {
                if (ReversesDirection)
                {
                    // A reversing platform never pauses. Each on/off edge, found by comparing with
                    // previouslyOn, reverses the route once. Because previouslyOn starts false, a
                    // switch that is already on at the first Update also counts as an edge.
                    pauseDestination = false;

                    if (theSwitch.On && !previouslyOn)
                    {
                        ReverseDestinations(movementTrack);     // was turned on, switches reverse
                    }

                    if (!theSwitch.On && previouslyOn)
                    {
                        ReverseDestinations(movementTrack);     // was turned off, switches reverse
                    }
                }

                else
                {
                    if (!theSwitch.On)
                    {
                        // A plain platform halts while its switch is off and resumes when it turns
                        // on.
                        pauseDestination = true;
                        velocity = Vector2.Zero;
                    }

                    else
                    {
                        pauseDestination = false;
                    }
                }

                previouslyOn = theSwitch.On;
            }

            // Johnny rides only when his feet touch the platform and the middle of his foot box
            // lies inside it, so standing half off the edge does not count.
            if (Johnny.FootCollision.Intersects(objectRect) &&
                objectRect.Contains(new Point(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y)))
            {
                Johnny.onPlatform = true;
                Johnny.Platform = this;
                // While grounded he gets half the platform velocity, split by sign into one-way
                // bonuses. A velocity of (-3, 1.4) gives bonusLeft 1.5 and bonusDown 0.7.
                if (!Johnny.isJumping)
                {
                    if (velocity.X > 0)
                    {
                        Johnny.bonusRight = velocity.X / 2;
                    }
                    else if (velocity.X < 0)
                    {
                        Johnny.bonusLeft = -velocity.X / 2;
                    }
                    if (velocity.Y > 0)
                    {
                        Johnny.bonusDown = velocity.Y / 2;
                    }
                    else if (velocity.Y < 0)
                    {
                        Johnny.bonusUp = -velocity.Y / 2;
                    }
                }
                // All four bonuses are rounded to one decimal through decimal, even while jumping;
                // 0.73 becomes 0.7.
                Johnny.bonusLeft = (float)Math.Round((decimal)Johnny.bonusLeft, 1);
                Johnny.bonusRight = (float)Math.Round((decimal)Johnny.bonusRight, 1);
                Johnny.bonusUp = (float)Math.Round((decimal)Johnny.bonusUp, 1);
                Johnny.bonusDown = (float)Math.Round((decimal)Johnny.bonusDown, 1);
            }
            else
                if (Johnny.Platform == this)
                {
                    // Only the platform Johnny is recorded on releases him, so a platform he is
                    // not touching cannot clear another platform's claim.
                    Johnny.onPlatform = false;
                    Johnny.Platform = null;
                }

            foreach (Enemies e in theEnemies)
            {
                // Enemies that take part in collisions and whose center lies on the platform get
                // its full velocity as BonusVelocity, unlike Johnny's halved bonus.
                if (!e.CantCollide && objectRect.Contains(new Point(e.objectRect.Center.X, e.objectRect.Center.Y)))
                {
                    e.BonusVelocity = velocity;
                    e.MoveStop = true;
                }
            }

            SmallerObjectrect = objectRect;
            // An object must reach 10 inside the edge to be picked up, but stays carried until its
            // center leaves the full rect, so pick-up and drop-off happen at different edges.
            SmallerObjectrect.Inflate(-10, -10);

            foreach (HitObjects ho in theObjects)
            {
                // Only other objects with hasVelocity are considered.
                if (ho != this && ho.hasVelocity)
                {
                    if (ho.onPlatform == this && !objectRect.Contains(new Point(ho.objectRect.Center.X, ho.objectRect.Center.Y)))
                    {
                        ho.onPlatform = null;
                    }

                    else
                    {
                        if (SmallerObjectrect.Contains(new Point(ho.objectRect.Center.X, ho.objectRect.Center.Y)))  // also set the onPlatofm variable too
                        {
                            ho.onPlatform = this;
                        }

                        if (ho.onPlatform == this && objectRect.Contains(new Point(ho.objectRect.Center.X, ho.objectRect.Center.Y)))
                        {
                            // Carried objects take the full platform velocity each frame they stay
                            // attached.
                            ho.BonusVelocity = velocity;
                        }
                    }
                }
            }
        }
	}
}
