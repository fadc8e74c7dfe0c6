/*
 * Moves a bullet around a circle whose center scrolls with the level, stepping it toward each
 * frame's target point so it can hit objects along the way. A constructor fixes the starting
 * angle, the radius and the center relative to the movement track. Each Update advances the angle,
 * rebuilds the target from the current movement track, walks the X and then the Y distance, and
 * tests hit objects on the Y steps. Only the second constructor links the player and controls,
 * which lets the bullet hurt the player.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class CircleBullet : Bullet, IComparable<CircleBullet>
    {


        /// <summary>
        /// Degrees added to theta and to totaltravel on every Update; a negative value turns the
        /// other way.
        /// </summary>
        private float rotationSpeed;
        private Vector2 RotationCenter;
        private float distanceFromCenter;
        /// <summary>
        /// Limit on totaltravel in either direction, so it is in the same degree units as
        /// rotationSpeed: two full turns is 720.
        /// </summary>
        private float numRotations;
        private float startPosDegrees;
        private float totaltravel;
        private Vector2 nextposition;
        /// <summary>
        /// Current angle in radians; rotating (0, -d) by theta gives (d·sinθ, -d·cosθ), so 0
        /// degrees is straight above the center and 90 degrees is directly to the right.
        /// </summary>
        private float theta;
        /// <summary>
        /// Rotation center minus the movement track at firing; Update adds the current movement
        /// track back, so the circle follows the level's scrolling.
        /// </summary>
        private Vector2 OriginalCenter;
        /// <summary>
        /// Only the constructor that takes the player sets this, so Johnny and theControls are read
        /// only when it is true.
        /// </summary>
        private bool hitsJohnny =  false;
        private Player Johnny;
        private Controls theControls;
        /// <summary>
        /// Orders by alive only: equal alive states compare as 0, and a live bullet is greater than
        /// a dead one, so an ascending sort puts dead bullets first.
        /// </summary>
        public int CompareTo(CircleBullet other)
        {
            if (alive == true && other.alive == true || alive == false && other.alive == false)
                return 0;
            else if (alive == true && other.alive == false)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Truncates each coordinate toward zero through a 64-bit integer, e.g. (3.7, -2.4) becomes
        /// (3, -2).
        /// </summary>
        public Vector2 CopyLocation(Vector2 original)
        {
            Int64 x = (Int64)original.X;
            Int64 y = (Int64)original.Y;
            return new Vector2(x, y);
        }
        /// <summary>
        /// Builds a bullet that never tests the player. start is only the rotated offset from the
        /// center, and bulletRect is centered on it; OMT is subtracted so that Update, adding the
        /// movement track back, returns RotationCenter while the level has not scrolled.
        /// </summary>
        public CircleBullet(Texture2D loadedTexture, Vector2 RotationCenter, bool isGood, int dam, Vector2 OMT, double gameTime, float rotationSpeed, float distanceFromCenter, int numRotations, float startPosDegrees)
        {
            //The rotation speed is in degrees!

            Good = isGood;
            Damage = dam;
            this.RotationCenter = RotationCenter;
            this.distanceFromCenter = distanceFromCenter;
            this.rotationSpeed = rotationSpeed;
            this.startPosDegrees = startPosDegrees;
            this.numRotations = numRotations;
            sprite = loadedTexture;
            theta = MathHelper.ToRadians(startPosDegrees);
            start = Vector2.Transform(new Vector2(0, -distanceFromCenter), (Matrix.CreateRotationZ(theta)));
            bulletRect.X = (int)(start.X - (sprite.Width / 2));
            bulletRect.Y = (int)(start.Y - (sprite.Height / 2));
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;
            OriginalCenter = RotationCenter - OMT;
            alive = true;
            dummy = false;
            fistbullet = false;
            traveltime = gameTime + traveltimeConst;
            Damage = dam;
            sightBullet = false;
            totaltravel = 0;
        }

        /// <summary>
        /// Same setup as the first constructor, plus the player and controls references and
        /// hitsJohnny, which enable the player hit test at the end of Update.
        /// </summary>
        public CircleBullet(Texture2D loadedTexture, Vector2 RotationCenter, bool isGood, int dam, Vector2 OMT, double gameTime, float rotationSpeed, float distanceFromCenter, int numRotations, float startPosDegrees, ref Player Johnny, ref Controls theControls)
        {
            //The rotation speed is in degrees!

            Good = isGood;
            Damage = dam;
            this.RotationCenter = RotationCenter;
            this.distanceFromCenter = distanceFromCenter;
            this.rotationSpeed = rotationSpeed;
            this.startPosDegrees = startPosDegrees;
            this.numRotations = numRotations;
            sprite = loadedTexture;
            theta = MathHelper.ToRadians(startPosDegrees);
            start = Vector2.Transform(new Vector2(0, -distanceFromCenter), (Matrix.CreateRotationZ(theta)));
            bulletRect.X = (int)(start.X - (sprite.Width / 2));
            bulletRect.Y = (int)(start.Y - (sprite.Height / 2));
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;
            OriginalCenter = RotationCenter - OMT;
            alive = true;
            dummy = false;
            fistbullet = false;
            traveltime = gameTime + traveltimeConst;
            Damage = dam;
            sightBullet = false;
            totaltravel = 0;
            hitsJohnny = true;
            this.Johnny = Johnny;
            this.theControls = theControls;
        }

        /// <summary>
        /// Always returns false; a finished bullet is shown through alive.
        /// </summary>
        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            bool death = false;
            Vector2 ParentPosition = movementTrack + OriginalCenter;
            // The limit is checked before this frame's travel is added: with speed 5 and limit
            // 720, totaltravel reaches 725 on update 145 and alive goes false on update 146.
            if (totaltravel > numRotations || totaltravel < -numRotations)
                alive = false;
            totaltravel += rotationSpeed;
            theta += MathHelper.ToRadians(rotationSpeed);
            // Target point for this frame; velocity is the gap from the current position, so the
            // step loops end at this point.
            nextposition = Vector2.Transform(new Vector2(0, -distanceFromCenter), (Matrix.CreateRotationZ(theta))) + movementTrack + OriginalCenter;
            velocity.X = nextposition.X - position.X;
            velocity.Y = nextposition.Y - position.Y;
       
            reflected = false;
            // Walks X in unit steps: the first adds the fractional part, the rest add ±1. For 3.4
            // that is 0.4 then three steps of 1; for -2.5 it is -0.5 then two of -1. Zero runs
            // once and adds nothing, so the division only runs when |velocity.X| is at least 1.
            for (int i = 0; i <= (int)Math.Abs(velocity.X); i++)
            {
                lastposition = position;
                if (i != 0)
                    position.X += velocity.X / Math.Abs(velocity.X);
                else
                    position.X += velocity.X - (int)velocity.X;
                bulletRect.X = (int)position.X - (bulletRect.Width / 2);
                hasCollided = false;
            } // end velocity.X for loop
            // Same stepping on Y, skipped once alive is false; after each step every alive,
            // non-reflective hit object with collision on is tested against bulletRect.
            for (int i = 0; i <= (int)Math.Abs(velocity.Y); i++)
            {
                if (alive)
                {
                    lastposition = position;
                    if (i != 0)
                        position.Y += velocity.Y / Math.Abs(velocity.Y);
                    else
                        position.Y += velocity.Y - (int)velocity.Y;
                    bulletRect.Y = (int)position.Y - (bulletRect.Height / 2);
                    foreach (HitObjects H in Hitobjects)
                    {
                        HitObjects theHitObject = H;
                        if (alive && !theHitObject.reflective)
                        {
                            if (theHitObject.collision)
                            {
                                if (bulletRect.Intersects(theHitObject.Hitbox))
                                {
                                    // A hit subtracts Damage but does not clear alive, so the
                                    // bullet keeps moving and is tested again on later steps.
                                    if (alive && !theHitObject.invincible && theHitObject.alive)
                                    {
                                        theHitObject.HP -= Damage;
                                        if (theHitObject.SpriteSheet != null && Damage > 0)
                                            theHitObject.HitAnimate();
                                    }

                                    // Crouchable or flagged objects set DepthChange on any
                                    // overlap, even when no damage was dealt.
                                    if (theHitObject.Crouchable == true || theHitObject.bulletDepthflag == true)
                                        DepthChange = true;

                                }
                            }
                        }
                    }
                    if (sprite != null)
                        center = position;


                }
            }//end of velocity.Y for loop
            // Sight bullets keep their depth. Others take the depth at their bottom edge, lowered
            // by 0.1 after touching a flagged object or raised by 0.001 otherwise, and DepthChange
            // is cleared once used.
            if (!sightBullet)
            {
                if (DepthChange)
                {
                    Depth = Events.FindDepth(position.Y + (sprite.Height / 2)) - .1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + sprite.Height / 2) + .001f;
                }
            }
            lastposition = position;
            if (hitsJohnny)
            {
                if (bulletRect.Intersects(Johnny.Hitbox))
                {
                    // Only a player who is not invincible, hit with a positive Damage, gets
                    // through. Then invincibility starts, HP drops, KickKnockBack gets the
                    // player's center minus this frame's velocity, the controls mode changes and
                    // the player jumps.
                    if (!Johnny.invincible && Damage > 0)
                    {
                        Johnny.InvincibilityStart(Johnny.invincibilityLength, gameTime);
                        Johnny.HP -= Damage;
                        Johnny.MoveStop = false;
                        Johnny.KickKnockBack(Johnny.center - velocity);
                        theControls.SetMode(4, theControls.LevelSelect);
                        Johnny.Jump(gameTime);
                        Events.JohnnyisShot = true;
                    }
                }
            }
            return death;
        }
        /// <summary>
        /// Empty override: calling it changes nothing on this bullet.
        /// </summary>
        public override void killBullet()
        {

        }
    }
}
