/*
 * Implements a Bullet whose motion is tied to another object rather than flying free. One
 * constructor binds it to an Enemies instance and drags it onto that enemy's position every
 * update. The other sweeps it outward from the player's center along a fixed angle until a set
 * distance is passed. Update first turns the target point into this frame's velocity, then walks
 * the bullet along X and then Y one pixel at a time, re-centering bulletRect after each step so
 * hits are tested along the whole path. Only the outward kind can die on scenery or objects, and
 * only after its first update; the enemy-bound kind dies when its enemy dies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;



namespace JohnnyOutlaw
{
    /// <summary>
    /// The two constructors choose the mode by setting exactly one of hostageDummy and
    /// shotgunDummy; Update runs the branch for whichever is true.
    /// </summary>
    class DummyBullet : Bullet
    //these dummybullets have an object to model themselves after.  
    //hostage dummies follow a hostage enemy, shotgun dummies travel outward from the player
    {
        /// <summary>
        /// Enemy whose position this bullet copies each update; set only by the first constructor
        /// and left null by the second.
        /// </summary>
        public Enemies hostage;
        
        bool hostageDummy;
        bool shotgunDummy;

        Player Johnny;
        /// <summary>
        /// Current distance from the player's center, grown by velocityraptor on every update.
        /// </summary>
        float distance;
        /// <summary>
        /// Angle in radians used to rotate the offset (-distance, 0) around the player's center, so
        /// 0 places the bullet straight to the left of the player.
        /// </summary>
        float theta;
        float velocityraptor ;
        /// <summary>
        /// Once distance exceeds this value, the next update clears alive.
        /// </summary>
        float MaxDistance;
        /// <summary>
        /// Stays false until the end of the first Update, so that update's jump from the starting
        /// position onto the sweep path skips the distance and collision checks.
        /// </summary>
        bool notFirstRun;

        /// <summary>
        /// Starts the bullet exactly on the enemy, with the enemy's collision rectangle as its own
        /// hit box and the enemy's velocity. It is flagged undrawable.
        /// </summary>
        public DummyBullet(Enemies hostage, Texture2D loadedTexture,Vector2 OMT)
        {
            base.dummy = true;
            undrawable = true;
            Good = true;

            start = hostage.position;
            end = hostage.position;
            sprite = loadedTexture;
            position = hostage.position;
            bulletRect = hostage.CollisionRect;
      
            alive = true;
            dummy = true;
            fistbullet = false;

            originalMovementTrack = OMT;
            // The largest double, so travel time gives no finite limit; the bullet's life is
            // decided by the checks in Update instead.
            traveltime = Double.MaxValue;
            velocity = hostage.velocity;
            this.hostage = hostage;
            hostageDummy = true;
            shotgunDummy = false;
            unreflectable = true;
          
        }
       /// <summary>
       /// position is not assigned here, so the first Update's velocity is the whole gap from the
       /// inherited position to the sweep path. notFirstRun keeps that first leap from colliding.
       /// </summary>
       public DummyBullet(Texture2D loadedTexture,float StartDist,float theta,float speed,float enddistance, Vector2 OMT, Player Johnny)
        {
            Good = true;

            sprite = loadedTexture;
            distance = StartDist;
            this.theta = theta;
            velocityraptor = speed;
            
            alive = true;
            dummy = true;
            fistbullet = false;

            originalMovementTrack = OMT;
            traveltime = Double.MaxValue;
            this.Johnny = Johnny;
            hostageDummy = false;
            shotgunDummy = true;
            undrawable = false;
            notFirstRun = false;
            MaxDistance = enddistance;

            unreflectable = true;
        }

        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            // alive is raised again at the start of each update, and only the checks below clear
            // it. A bullet therefore reads dead only for an update in which its death condition
            // held.
            alive = true;

   

            if (hostageDummy)
            {
                if (!hostage.alive)
                {
                    alive = false;

                }
                // A speed of 1 paired with velocity equal to the full gap means the stepping loops
                // below land the bullet on the enemy's current position in one update.
                speed = 1;

                velocity =  hostage.position - position;



              

            }

            if (shotgunDummy)
            {
                // The test runs before distance grows. With MaxDistance 100 and a step of 30,
                // distances 30, 60, 90 and 120 are reached, and the bullet dies on the update
                // after reaching 120.
                if (distance > MaxDistance && notFirstRun)
                {
                    alive = false;
                }
                distance += velocityraptor;
                // Example: distance 10 and theta of pi/2 rotate (-10, 0) to (0, -10), a point 10
                // pixels above the player's center in screen coordinates.
                Vector2 SinPerson = Vector2.Transform(new Vector2(-distance,0), Matrix.CreateRotationZ(theta));

                SinPerson += Johnny.center;
                // Velocity is the gap from where the bullet is to where it should be, so the
                // stepping loops move it there exactly.
                velocity.X = SinPerson.X - position.X;
                velocity.Y = SinPerson.Y - position.Y;
            }
            bool newHit = false;
            reflected = false;

    
            // The loop moves the fractional part first, then whole pixels. For velocity.X of 3.4,
            // i runs 0 to 3: 0.4 at i = 0, then 1 each time, 3.4 in total. For -2.5, (int)
            // truncates to -2, giving -0.5 then -1 and -1. A zero velocity runs only the i = 0
            // pass, so the division never sees zero.
            for (int i = 0; i <= Math.Abs(velocity.X); i++)
            {
                lastposition = position;
                if (i != 0)
                {
                    position.X += velocity.X / Math.Abs(velocity.X);
                }
                else
                {
                    position.X += velocity.X - (int)velocity.X;

                }
                // The rectangle is centered on position after every one-pixel step, so collision
                // tests see each intermediate spot.
                bulletRect.X = (int)position.X - bulletRect.Width / 2;
                hasCollided = false;

                    if (!unreflectable)
                    {
                        foreach (HitObjects h in Hitobjects)
                        {

                            HitObjects item = h;
                            if (item.reflective)
                            {
                                if (bulletRect.Intersects(item.Hitbox))
                                {
                                    if (!reflected && !hasCollided)
                                    {
                                        Events.MetalHit = true;
                                        reflected = true;
                                        hasCollided = true;
                                        velocity.X = -velocity.X;

                                        if (item.reflectChangeType)
                                        {
                                            Good = !Good;
                                            ChangeVelocity(item);
                                        }
                                    }
                                    position.X = lastposition.X;
                                    bulletRect.X = (int)lastposition.X - bulletRect.Width / 2;
                                    break;
                                }
                            }
                        }
                    }
            }
            for (int i = 0; i <= Math.Abs(velocity.Y); i++)
            {
                // Once alive is cleared, the remaining Y steps do nothing, so a bullet stops at
                // the spot where it hit.
                if (alive)
                {
                    lastposition = position;
                    if (i != 0)
                    {
                        position.Y += velocity.Y / Math.Abs(velocity.Y);
                    }
                    else
                    {
                        position.Y += velocity.Y - (int)velocity.Y;
                    }
                    bulletRect.Y = (int)position.Y - bulletRect.Height / 2;


                        // Scenery and object collisions apply only to outward bullets, and not on
                        // the first update, when the bullet teleports from its start position.
                        if (shotgunDummy && notFirstRun)
                        {
                            if (theBackground.IntersectsBG(bulletRect, movementTrack, false))
                            {
                                alive = false;

                            }

                            foreach (HitObjects h in Hitobjects)
                            {
                                HitObjects item = h;
                                // Reflective objects, objects without collision and objects set to
                                // ignore bullets are skipped here.
                                if (alive && !item.reflective && item.collision && !item.ignoreBullets)
                                {
                                    if (bulletRect.Intersects(item.Hitbox))
                                    {
                                        // A live ordinary object or any invincible object kills
                                        // the bullet. Cover kills it only when Good is false. Each
                                        // break stops the scan at the first object that kills it.
                                        if (alive && !item.invincible && item.alive)
                                        {
                                            alive = false;
                                            break;
                                        }
                                        if (alive && item.invincible)
                                        {
                                            alive = false;
                                            break;

                                        }
                                        if (alive && item.UsedAsCover && !Good)
                                        {
                                            alive = false;
                                            break;
                                        }
                                        // Touching a crouchable or depth-flagged object does not
                                        // stop the bullet; it only marks that its draw depth must
                                        // change this update.
                                        if (item.Crouchable || item.bulletDepthflag)
                                        {
                                            DepthChange = true;
                                        }

                                    }
                                }
                                    if (item.reflective)
                                    {
                                        if (!unreflectable)
                                        {
                                            if (bulletRect.Intersects(item.Hitbox))
                                            {
                                                if (!reflected && !hasCollided)
                                                {
                                                    if (item.reflectChangeType)
                                                    {
                                                        Good = !Good;
                                                    }
                                                    Events.MetalHit = true;
                                                    velocity.Y = -velocity.Y;
                                                    reflected = true;
                                                    hasCollided = true;

                                                }
                                                position.Y = lastposition.Y;
                                                bulletRect.Y = (int)lastposition.Y - bulletRect.Height / 2;

                                                break;
                                            }
                                        }
                                    }

                            }

                        }

                        if (sprite != null)
                        {
                            center = position;
                        }
                }

            }
            if (!sightBullet)
            {
                // Depth comes from the row at the bottom of the sprite. After touching a
                // crouchable or depth-flagged object it is shifted 0.1 lower than that row value,
                // otherwise 0.001 higher, and the flag is cleared so the shift lasts only one
                // update.
                if (DepthChange)
                {
                    Depth = Events.FindDepth(position.Y + (sprite.Height) / 2) - 0.1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + (sprite.Height) / 2) + 0.001f;
                }

            }

            lastposition = position;

            // Set only after the first full update, which is what gates the distance limit and the
            // collision tests above.
            notFirstRun = true;
            return newHit;
        }

       
    }

}
