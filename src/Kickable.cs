/*
 * Implements a throwable object that the player kicks toward a single destination in a small arc
 * and that breaks when it hits something. Update moves it and kills it when it collides in flight
 * or its HP reaches zero. Update also starts kicks on request and, once the break animation from
 * KillThis finishes, flags the object for removal. KickStart sets halfTimer, and Update starts the
 * descent when that time passes. An attached foot switch, while triggered, makes Update call
 * ResetPosition.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class Kickable : MovingObjects
    {
        public double kickDistance;
        /// <summary>
        /// Optional foot switch; while its Triggered is true, each Update calls ResetPosition.
        /// </summary>
        FootSwitch TheSwitch;
        /// <summary>
        /// Duration of each half of the kick arc: KickDist 160 with moveSpeed 4 gives 160 / 2 / 4 /
        /// 60 ≈ 0.33.
        /// </summary>
        public double halfDistanceTime;
        public double halfTimer;
        /// <summary>
        /// Whether the descent for the current kick has begun; KickStart clears it and Update sets
        /// it once halfTimer passes.
        /// </summary>
        public Boolean halfTime;

        public Kickable(MySprite objectSprite, double KickDist, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, ref Player thePlayer, ref List<Enemies> EnemyList, ref List<HitObjects> ObjectList, ref Background background, Vector2 movementTrack, ref SpriteHolder sprites)
        {
            Initialize(ref thePlayer, objectSprite, GameTime, pos, ref events, ref sprites);
            theEnemies = EnemyList;
            theObjects = ObjectList;
            theBackground = background;
            isKickable = true;
            alive = true;
            CollidesWithJohnny = true;
            collision = true;
            CollidesEnemies = true;
            invincible = true;
            moveSpeed = 4;
            speed = 1;
            HP = 1;
            kickDistance = KickDist;
            shadowAlpha = 100;
            position = pos;
            halfDistanceTime = KickDist / 2 / (double)moveSpeed / 60.0;
            ignoreBullets = true;
            bulletDepthflag = true;
        }
        public Kickable()
        {
        }
        public override void Update(Vector2 movementTrack)
        {
            DestinationUpdate(movementTrack, gameTime.totalSeconds);
            MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground, movementTrack);

            if (alive)
            {
                // Touching anything on any side stops travel, but breaks the object only if it was
                // in flight, so contact while resting does no harm.
                if (isCollidingUp || isCollidingDown ||
                    isCollidingRight || isCollidingLeft)
                {
                    if (hasDestination)
                    { KillThis(); }
                    StopDestinations();
                }
                // While airborne it can be neither kicked nor collided with.
                if (Elevation > 0)
                {
                    isKickable = false;
                    isKicked = false;
                    collision = false;
                }
                else
                {
                    isKickable = true;
                    collision = true;
                }
                // Zero HP breaks the object where it stands.
                if (HP == 0)
                {
                    StopDestinations();
                    KillThis();
                }
                Depth = Events.FindDepth(objectRect.Bottom);
                // Kicks start after the collision test, so a new flight is first checked for
                // contact on the next Update.
                if (isKicked)
                {
                    isKicked = false;
                    KickStart(movementTrack);
                }
                // In flight it shows image (2, 1) and its rotation grows by 0.1 each Update. At
                // rest it returns to image (1, 1) with no rotation or elevation.
                if (hasDestination)
                {
                    SpriteSheet.SetDefaultImage(2, 1);
                    rotation += 0.1f;
                    if (!halfTime && gameTime.totalSeconds >= halfTimer)
                    {
                        halfTime = true;
                        SetFall(Elevation, 0, halfDistanceTime, 1, 1, alpha, alpha, (byte)shadowAlpha, (byte)shadowAlpha);
                    }
                }
                else if (alive)
                {
                    SpriteSheet.SetDefaultImage(1, 1);
                    rotation = 0;
                    Elevation = 0;
                }
            }
            else
            {
                // A dead object stays until the break animation started by KillThis finishes.
                if (!SpriteSheet.isAnimating)
                {
                    RemoveThis = true;
                }
            }
            if (TheSwitch != null)
            {
                if (TheSwitch.Triggered == true)
                {
                    ResetPosition(movementTrack);
                }
            }
        }
        /// <summary>
        /// Restores a live, resting object with HP 1 without moving it or starting a fall.
        /// </summary>
        public override void Reset(Vector2 movementTrack)
        {
            HP = 1;
            velocity = Vector2.Zero;
            isKickable = true;
            SpriteSheet.SetDefaultImage(1, 1);
            SpriteSheet.StopAnimation();
            RemoveThis = false;
            alive = true;
            rotation = 0;
            Elevation = 0;
            alpha = 255;
            falling = false;
            isKickable = true;
            CollidesWithJohnny = true;
            collision = true;
            CollidesEnemies = true;
            hasDestination = false;
        }
        /// <summary>
        /// Drops the object back in by calling SetFall with 200 and 0 in the places other calls use
        /// for elevation. It then restores HP 1, collision, invincibility and the resting image,
        /// and clears any flight.
        /// </summary>
        public virtual void ResetPosition(Vector2 movementTrack)
        {
            SpriteSheet.ResetScale();
            scale = 1;
            SetFall(200, 0, .5, 2, 1, 0, 255, 0, 155);
            HP = 1;
            velocity = Vector2.Zero;
            isKickable = true;
            CollidesWithJohnny = true;
            collision = true;
            CollidesEnemies = true;
            invincible = true;
            SpriteSheet.SetDefaultImage(1, 1);
            StopDestinations();
        }

        /// <summary>
        /// Does nothing when no destination list exists, which leaves velocity as it was.
        /// </summary>
        public virtual void StopDestinations()
        {
            if (DestinationList != null)
            {
                velocity = Vector2.Zero;
                hasDestination = false;
                DestinationList.Clear();
            }
        }
        public void AddFootSwitch(FootSwitch Fswitch)
        {
            TheSwitch = Fswitch;
        }
        /// <summary>
        /// Uses the same arc setup as the ExplodingObject override: one target kickDistance along
        /// the rounded KickVelocity, a rise through SetFall, and halfTimer for the descent.
        /// </summary>
        public virtual void KickStart(Vector2 movementTrack)
        {
            ((PointEvent)Events.EnemyisHit).Trigger(center, EnemyType.KickNickle);
            KickVelocity.X = (float)Math.Round(KickVelocity.X);
            KickVelocity.Y = (float)Math.Round(KickVelocity.Y);
            List<Vector3> tmpDestinationList = new List<Vector3>();
            tmpDestinationList.Add(new Vector3
                ((float)(objectRect.Center.X - movementTrack.X + kickDistance * KickVelocity.X),
                    (float)(objectRect.Center.Y - movementTrack.Y + kickDistance * KickVelocity.Y), 0));

            AddDestinations(tmpDestinationList, movementTrack, false);
            Elevation = 1;
            SetFall(Elevation, Elevation + 20, halfDistanceTime, 1, 1, alpha, alpha, 0, 50);
            halfTimer = halfDistanceTime + gameTime.totalSeconds;
            halfTime = false;
        }
        /// <summary>
        /// Hitting an enemy deals 2 damage and knocks it back at moveSpeed + 2. It also turns off
        /// all collision and kicking for this object and breaks it.
        /// </summary>
        public override void EnemyCollisionCheck(Enemies enemy)
        {
            enemy.HP = enemy.HP - 2;
            enemy.KickKnockBack(center, (int)moveSpeed + 2, .5);
            velocity = Vector2.Zero;
            velocityholder = Vector2.Zero;
            isKickable = false;
            CollidesWithJohnny = false;
            collision = false;
            CollidesEnemies = false;
            invincible = false;
            hasDestination = false;
            KillThis();
        }
        /// <summary>
        /// The alive guard makes repeated calls do nothing. The first call plays animation 1 once,
        /// passes SetFall .13 with alpha and 0, and raises the BarrelExplode event.
        /// </summary>
        public void KillThis()
        {
            if (alive == true)
            {
                alive = false;
                SpriteSheet.Animate(1, false);
                SetFall(Elevation, Elevation, .13, 1, 1, alpha, 0, (byte)shadowAlpha, 0);
                Events.BarrelExplode = true;
            }
        }
        /// <summary>
        /// Adds a drop shadow on the foot box only while the object is in flight.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            if (hasDestination)
            {
                ShadowRect = objectRect;
                spriteBatch.Draw(Sprites.dropshadow, ShadowRect, null, new Color(255, 255, 255, (int)(byte)shadowAlpha), 0, new Vector2(0, 0), SpriteEffects.None, Depth + .0002f);
            }
        }
    }
}
