/*
 * Base behaviour for objects that follow a list of waypoints and move with per-axis collision
 * against the player, the background, other hit objects and enemies. A subclass calls Initialize
 * and optionally AddDestinations. An Update such as Cloud's then runs DestinationUpdate each
 * frame, which turns the current waypoint into a velocity through MoveStart or holds still for a
 * timed wait. MovementUpdate follows: it steps the position in sub-steps and undoes any axis that
 * collides. Waypoint X and Y are offset by the movementTrack passed in each frame, and a nonzero Z
 * makes the entry a pause of Z seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    class MovingObjects : HitObjects
    {
        public Player Johnny;
        public bool CollidesWithJohnny;
        public List<Vector3> DestinationList;
        public Vector3 Destination;
        public bool destinationSet;
        /// <summary>
        /// When true, each reached or finished waypoint is added back to the end of the list, so
        /// the route repeats instead of ending.
        /// </summary>
        bool Patrols;
        public bool pauseDestination;
        /// <summary>
        /// Multiplier applied to the direction from MoveStart; a value of zero or below leaves the
        /// direction unscaled.
        /// </summary>
        public float moveSpeed;
        /// <summary>
        /// Set once a wait entry's end time, destinationTimer in game seconds, has been computed;
        /// cleared when the wait ends.
        /// </summary>
        public bool destinationTimerSet;
        public double destinationTimer;

        /// <summary>
        /// Foot boxes for the current sub-step. CollisionRect takes the new X with the previous Y,
        /// and YCollisionRect the previous X with the new Y, so each axis is tested and undone
        /// separately.
        /// </summary>
        Rectangle CollisionRect;
        Rectangle YCollisionRect;
        public bool isCollidingUp, isCollidingDown, isCollidingLeft, isCollidingRight,
            CantCollide;       
        public bool wasCollidingJohnny;

        public bool CollidesEnemies;
        /// <summary>
        /// Holds the frame's own velocity while BonusVelocity is added for the sub-steps, so the
        /// bonus lasts only one frame.
        /// </summary>
        public Vector2 velocityholder;

        public List<Enemies> theEnemies;
        public List<HitObjects> theObjects;
        public Background theBackground;
        public Rectangle ShadowRect;
        public SpriteHolder Sprites;

        /// <summary>
        /// Shared setup for subclasses, which use the empty constructor. It copies the sprite into
        /// a new MySprite, sets position, lastposition and FixedPosition to pos, and takes the
        /// depth from the sprite's bottom edge. center is the sprite's middle at pos; Cloud places
        /// its first waypoint from it before any movement has set objectRect.
        /// </summary>
        public void Initialize(ref Player thePlayer, MySprite objectSprite, MyGameTime GameTime, Vector2 pos, ref EventHolder events, ref SpriteHolder sprites)
        {
            hasVelocity = true;
            Johnny = thePlayer;
            Sprites = sprites;
            SpriteSheet = new MySprite(objectSprite);
            scale = 1f;
            gameTime = GameTime;

            position = pos;
            lastposition = position;
            FixedPosition = position;

            isCover = false;
            holdsItems = false;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;

            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);

            originalMovementTrack = new Vector2(0, 0);
            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
        }
        public void AddDestinations(List<Vector3> Destinations, Vector2 OMT, bool Loops)
        {
            // An empty list leaves the current route and flags unchanged.
            if (Destinations.Count != 0)
            {
                DestinationList = new List<Vector3>();
                // The caller's list itself is kept, so DestinationUpdate's additions and removals
                // change that same list.
                DestinationList = Destinations;
                // A first entry with nonzero Z is a wait, so its X and Y are used without the OMT
                // offset.
                if (DestinationList[0].Z != 0)
                {
                    OMT = Vector2.Zero;
                }
                Destination = new Vector3(DestinationList[0].X + OMT.X, DestinationList[0].Y + OMT.Y, DestinationList[0].Z);
                hasDestination = true;
                // Cleared so the next DestinationUpdate calls MoveStart toward this entry.
                destinationSet = false;
                Patrols = Loops;
            }
        }
        public virtual void ReverseDestinations(Vector2 OMT)
        {
            // Reverses the list in place and targets its new first entry; the list must not be
            // empty.
            DestinationList.Reverse();
            Destination = new Vector3(DestinationList[0].X + OMT.X, DestinationList[0].Y + OMT.Y, DestinationList[0].Z);
            hasDestination = true;
            destinationSet = false;
        }
        public override void VelocityUpdate(Vector2 movementTrack, ref List<Enemies> Enemies, ref List<HitObjects> Hitobjects, ref Player Johnny)
        {
            // The collision lists and player passed here are ignored; Update works from the
            // references stored on the object.
            Update(movementTrack);
        }
        public void DestinationUpdate(Vector2 movementTrack, double gameTime)
        {
            if (hasDestination)
            {
                // A paused or stopped object drops its heading, so MoveStart computes a new one
                // when it moves on.
                if (pauseDestination || velocity == Vector2.Zero)
                {
                    destinationSet = false; 
                }
                if (DestinationList.Count > 0)
                {
                    // The head is read again each frame with the current movementTrack added, so a
                    // move target follows the track offset; for a wait entry (Z nonzero) that
                    // offset is taken off again.
                    Destination = new Vector3(DestinationList[0].X + movementTrack.X, DestinationList[0].Y + movementTrack.Y, DestinationList[0].Z);
                    if (Destination.Z != 0)
                    {
                        Destination.X -= movementTrack.X;
                        Destination.Y -= movementTrack.Y;
                    }
                    
                
                }
                if (!pauseDestination)
                {
                    if (Destination.Z == 0)
                    {
                        // Direction is computed once per entry and kept until the entry changes or
                        // velocity drops to zero, rather than being steered every frame.
                        if (!destinationSet)
                        {
                            destinationSet = true;
                            MoveStart(new Vector2(Destination.X, Destination.Y));
                            if (moveSpeed > 0)
                            {
                                velocity.X = velocity.X * moveSpeed;
                                velocity.Y = velocity.Y * moveSpeed;
                            }
                        }
                    }
                    if (Destination.Z != 0)
                    {
                        if (!destinationTimerSet)
                        {
                            // On the first frame of a wait entry only the end time, Z seconds from
                            // now, is recorded; later frames hold velocity at zero until gameTime
                            // passes it.
                            destinationTimer = Destination.Z + gameTime;
                            destinationTimerSet = true;
                        }
                        else
                        {
                            velocity = Vector2.Zero;
                            if (gameTime > destinationTimer)
                            {

                                destinationSet = false;
                                destinationTimerSet = false;
                                // Advancing: with Patrols the head is copied to the end before it
                                // is removed, e.g. [A, B] becomes [B, A]. Without it the list
                                // shrinks, and once it is empty the object stops and
                                // hasDestination is cleared.
                                if (Patrols)
                                {
                                    DestinationList.Add(new Vector3(DestinationList[0].X, DestinationList[0].Y, DestinationList[0].Z));
                                }
                                DestinationList.Remove(DestinationList[0]);
                                if (DestinationList.Count == 0)
                                {
                                    velocity = Vector2.Zero;
                                    hasDestination = false;
                                    
                                }
                                
                            }
                        }
                    }
                    else
                    {
                        // A move entry counts as reached once its target point lies inside
                        // objectRect, the foot box from the last MovementUpdate; the list then
                        // advances the same way as after a finished wait.
                        if (this.objectRect.Contains((int)Destination.X, (int)Destination.Y))
                        {
                            destinationSet = false;
                            if (Patrols)
                            {
                                DestinationList.Add(new Vector3(DestinationList[0].X, DestinationList[0].Y, DestinationList[0].Z));
                            }
                            DestinationList.Remove(DestinationList[0]);                            
                            if (DestinationList.Count == 0)
                            {
                                velocity = Vector2.Zero;
                                hasDestination = false;
                                
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets velocity to the direction from objectRect's center toward jumpTarget, scaled so
        /// that the absolute X and Y parts add up to 1 rather than having a Euclidean length of 1.
        /// E.g. a target 30 right and 10 up gives (0.75, -0.25), and an exact diagonal gives (0.5,
        /// 0.5).
        /// </summary>
        public void MoveStart(Vector2 jumpTarget)
        {
            Vector2 origin = new Vector2(objectRect.Center.X, objectRect.Center.Y);
            float x = (float)Vector2.Distance(origin, new Vector2(jumpTarget.X, origin.Y));
            float y = (float)Vector2.Distance(new Vector2(jumpTarget.X, origin.Y), jumpTarget);

            // A NaN coordinate in jumpTarget makes a distance NaN and raises ArgumentException.
            if (float.IsNaN(x) || float.IsNaN(y))
            {
                throw new ArgumentException("NaN");
            }


            // Being less than one pixel away on both axes counts as arrived, which also keeps x +
            // y from being zero in the divisions below.
            if ((int)x == 0 && (int)y == 0)
            {
                velocity = Vector2.Zero;
            }
            else
            {
                // The branches only choose the signs; a target straight above falls to the last
                // branch and gets (0, -1), and a target straight left gets (-1, 0).
                if (jumpTarget.X > origin.X && jumpTarget.Y < origin.Y) velocity = new Vector2((x / (x + y)), -(y / (x + y)));
                else if (jumpTarget.X >= origin.X && jumpTarget.Y >= origin.Y) velocity = new Vector2((x / (x + y)), (y / (x + y)));
                else if (jumpTarget.X < origin.X && jumpTarget.Y > origin.Y) velocity = new Vector2(-(x / (x + y)), (y / (x + y)));
                else velocity = new Vector2(-(x / (x + y)), -(y / (x + y)));
            }
        }
        /// <summary>
        /// Runs speed sub-steps per frame, each moving by the full velocity, so speed multiplies
        /// the distance while collisions are checked at every step; e.g. speed 2 with velocity
        /// (0.7, 0) moves 1.4 pixels in two checked steps.
        /// </summary>
        public void MovementUpdate(ref Player Johnny, ref List<Enemies> EnemyList, ref List<HitObjects> theObjects, ref Background theBackground, Vector2 movementTrack)
        {


            FallUpdate();

            velocityholder = velocity;
            velocity += BonusVelocity;

            for (int i = 0; i < speed; i++)
            {
                isCollidingUp = false; isCollidingDown = false; isCollidingRight = false; isCollidingLeft = false;                

                // Both axes advance first, and a blocked axis is put back to lastposition at the
                // end of the step, so an object pushing into a wall still slides along it on the
                // free axis.
                position.X += velocity.X;
                position.Y += velocity.Y;

                //Gets the position of the character's 'feet' to determine collision (so area of collision is smaller)
                CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));

                // Objects with HP of 0 or less, and those marked CantCollide, pass through
                // everything.
                if (HP > 0)
                {
                    if (!CantCollide)
                    {
                        if (CollidesWithJohnny)
                        {
                            // The player blocks an axis only when his foot box overlaps and he is
                            // on the side the object is moving toward, so an object can still move
                            // out of an overlap.
                            if (Johnny.FootCollision.Intersects(CollisionRect))
                            {
                                wasCollidingJohnny = true;
                                if (velocity.X > 0)
                                {
                                    if (Johnny.FootCollision.Center.X > objectRect.Center.X)
                                    {
                                        isCollidingRight = true;
                                    }
                                }
                                else if (velocity.X < 0)
                                {
                                    if (Johnny.FootCollision.Center.X < objectRect.Center.X)
                                    {
                                        isCollidingLeft = true;
                                    }
                                }
                            }
                            if (Johnny.FootCollision.Intersects(YCollisionRect))
                            {
                                wasCollidingJohnny = true;
                                if (velocity.Y > 0)
                                {
                                    if (Johnny.FootCollision.Center.Y > objectRect.Center.Y)
                                    {
                                        isCollidingDown = true;
                                    }
                                }
                                else if (velocity.Y < 0)
                                {
                                    if (Johnny.FootCollision.Center.Y < objectRect.Center.Y)
                                    {
                                        isCollidingUp = true;
                                    }
                                }
                            }
                        }

                        CheckBGCollision(ref theBackground, movementTrack);

                        // Other hit objects with collision set block by direction of travel alone;
                        // a velocity of zero on an axis counts as moving left or up.
                        foreach (HitObjects HO in theObjects)
                        {
                            if (HO != this)
                            {
                                if (!isCollidingRight || !isCollidingLeft)
                                {
                                    if (HO.collision)
                                    {
                                        if (HO.objectRect.Intersects(CollisionRect))
                                        {
                                            if (velocity.X > 0)
                                            {
                                                isCollidingRight = true;
                                            }
                                            else
                                            {
                                                isCollidingLeft = true;
                                            }
                                        }
                                    }
                                }
                                if (!isCollidingUp || !isCollidingDown)
                                {
                                    if (HO.collision)
                                    {
                                        if (HO.objectRect.Intersects(YCollisionRect))
                                        {
                                            if (velocity.Y > 0)
                                            {
                                                isCollidingDown = true;
                                            }
                                            else
                                            {
                                                isCollidingUp = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (CollidesEnemies)
                        {
                            if (velocity != Vector2.Zero)
                            {
                                // Enemy overlaps are tested against objectRect from the end of the
                                // previous frame, not the sub-step boxes, and only while moving;
                                // EnemyCollisionCheck handles them and does nothing in this class.
                                foreach (Enemies E in EnemyList)
                                {
                                    if (!E.CantCollide)
                                    {
                                        if (E.objectRect.Intersects(objectRect))
                                        {
                                            EnemyCollisionCheck(E);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (isCollidingUp || isCollidingDown)
                    position.Y = lastposition.Y;
                if (isCollidingLeft || isCollidingRight)
                    position.X = lastposition.X;

                lastposition = position;
            }
            // Restores the velocity without BonusVelocity and clears the bonus. The hit box, foot
            // box and center are then rebuilt from the final position for the next frame.
            velocity = velocityholder;
            BonusVelocity = Vector2.Zero;
            Hitbox = SpriteSheet.HitBox(position);
            objectRect = SpriteSheet.FootBox(position);
            center.X = objectRect.Center.X;
            center.Y = objectRect.Center.Y;
        }
        /// <summary>
        /// Hook for subclasses, called for each overlapping enemy on each sub-step.
        /// </summary>
        public virtual void EnemyCollisionCheck(Enemies enemy)
        {
            
        }
        /// <summary>
        /// Applies the same directional rule as for hit objects, testing the background through
        /// IntersectsBG with the current movementTrack.
        /// </summary>
        public virtual void CheckBGCollision(ref Background theBackground, Vector2 movementTrack)
        {
            if (!isCollidingRight || !isCollidingLeft)
            {
                if (theBackground.IntersectsBG(CollisionRect, movementTrack, true))
                {
                    if (velocity.X > 0)
                    {
                        isCollidingRight = true;
                    }
                    else
                    {
                        isCollidingLeft = true;
                    }
                }
            }
            if (!isCollidingUp || !isCollidingDown)
            {
                if (theBackground.IntersectsBG(YCollisionRect, movementTrack, true))
                {
                    if (velocity.Y > 0)
                    {
                        isCollidingDown = true;
                    }
                    else
                    {
                        isCollidingUp = true;
                    }
                }
            }
        }        
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Only raised objects get a shadow, drawn on the last sub-step's CollisionRect scaled
            // by scale. For a scale above 1 the box moves up and left by half its growth to stay
            // centered, e.g. a height of 20 at scale 1.5 becomes 30 and moves up 5.
            if (Elevation > 0)
            {
                ShadowRect = CollisionRect;
                if (Elevation > 0)
                {
                    ShadowRect.Height = (int)(ShadowRect.Height * scale);
                    ShadowRect.Width = (int)(ShadowRect.Width * scale);
                    ShadowRect.Y -= Math.Abs((ShadowRect.Height - CollisionRect.Height) / 2);
                    ShadowRect.X -= Math.Abs((ShadowRect.Width - CollisionRect.Width) / 2);
                }

                // The shadow is drawn 0.0002 past the object's own Depth, so the two never share a
                // depth value.
                spriteBatch.Draw(Sprites.dropshadow, ShadowRect, null, new Color(255, 255, 255, (int)(byte)shadowAlpha), 0.0f, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);
            }
        }
        /// <summary>
        /// Left empty because subclasses set their state through Initialize.
        /// </summary>
        public MovingObjects()
        {
            
        }
    }
}
