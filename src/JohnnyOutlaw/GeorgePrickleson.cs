/*
 * Models a carried object that can be tossed in an arc, spin in flight and be caught again.
 * MoveToDest fixes a start point and a direction. Each tick, VelocityUpdate moves it along that
 * direction, growing the sprite and lifting it for the first half of the toss distance, then
 * shrinking and lowering it. After that it calls Update, which rebuilds the collision rectangles
 * and hands the object to Johnny when his feet touch it. Both Update and CheckCatch allow a catch
 * only while the object is not flying, or once it has passed its peak and come back down to an
 * elevation of 30 or less. Draw draws the sprite raised by that elevation, plus a shadow scaled
 * with it on the ground.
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
    class GeorgePrickleson : Dynamite
    {
        /// <summary>
        /// The two legs used in MoveToDest to split the toss direction into an X and a Y share;
        /// nothing else reads them.
        /// </summary>
        float adjacent;
        float opposite;
        /// <summary>
        /// Total distance of the current toss, measured from the start point; the arc's apex is at
        /// half of it.
        /// </summary>
        int StopDistance;
        List<Bullet> FiredBullets;
        int minScale;
        int maxScale;
        int MaxHP;
        Vector2 positionHolder;
        Rectangle ShadowRect;
        public Enemies HeldEnemy;
        /// <summary>
        /// How many pixels the sprite is drawn above its ground position; it rises 3 per growth
        /// tick and falls 3 per shrink tick.
        /// </summary>
        int elevation;
        /// <summary>
        /// Distance from the start at the last growth tick; the descent starts once the distance
        /// still to travel equals it, so the fall mirrors the rise.
        /// </summary>
        int PeakDistance;
        /// <summary>
        /// Set on the first tick past halfway and not cleared here; together with elevation it
        /// decides whether a catch is allowed.
        /// </summary>
        bool ReachedPeak;

        public GeorgePrickleson(int health, int maxHealth, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref List<Enemies> enemies, ref List<HitObjects> hitObjects, ref List<Bullet> firedBullets
                                , ref Player thePlayer, ref MyGameTime GTime, ref Controls contr)
        {
            minScale = 1;
            maxScale = 2;
            this.scale = minScale;
            FiredBullets = firedBullets;
            Events = events;
            Johnny = thePlayer;
            theControls = contr;
            gameTime = GTime;
            Sprites = sprites;
            theEnemies = enemies;
            theObjects = hitObjects;
            Explosion = Sprites.Explosion;
            collision = false;
            isKickable = false;
            HP = health;
            MaxHP = maxHealth;
            holdsItems = false;
            SpriteSheet = new MySprite(sprites.FootballGeorge);
            spriteWidth = SpriteSheet.spriteWidth;
            spriteHeight = SpriteSheet.spriteHeight;
            // Offsets pos by half the foot box's width and by the foot box's vertical offset plus
            // half its height, so the foot box rather than the sprite's corner lands near pos.
            position.X = pos.X - SpriteSheet.FootBox(pos).Width/2;
            position.Y = pos.Y - (SpriteSheet.FootBox(pos).Y - pos.Y) - SpriteSheet.FootBox(pos).Height/2;
            lastposition = position;
            FixedPosition = position;
            reflective = false;
            alive = true;
            healthBar = new HealthBar(maxHealth, spriteWidth, 15, Sprites);
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            // Draw order comes from the sprite's bottom edge, so objects lower on screen sort
            // against others by where they stand.
            Depth = Events.FindDepth(position.Y + spriteHeight);
            objectRect = SpriteSheet.FootBox(position);
            Hitbox = SpriteSheet.HitBox(position);
            originalMovementTrack = Vector2.Zero;
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
            hasVelocity = true;
            this.explodable = false;
        }
        public override void VelocityUpdate(Vector2 movementTrack, ref List<Enemies> Enemies, ref List<HitObjects> Hitobjects, ref Player Johnny)
        {
            if (hasDestination)
            {
                position += velocity;
                // While flying, center is the middle of the foot box; Update later resets it to
                // the middle of the sprite frame.
                center = new Vector2(SpriteSheet.FootBox(position).X + SpriteSheet.FootBox(position).Width / 2, SpriteSheet.FootBox(position).Y + SpriteSheet.FootBox(position).Height / 2);
                // fixedDestination holds the start point set in MoveToDest, shifted by the same
                // movementTrack that MoveToDest removed from the target, so distances stay
                // comparable as the view scrolls.
                if (Vector2.Distance(fixedDestination + movementTrack, center) <= StopDistance / 2)
                {
                    // Worked example: StopDistance 200 at speed 4. Growth runs while the distance
                    // travelled is at most 100, which is 25 ticks, leaving scale near 1.625 and
                    // elevation 75. If nothing stopped it, scale would reach maxScale after about
                    // 40 ticks.
                    if (scale < maxScale)
                    {
                        scale += .025f;
                        SpriteSheet.ChangeScale(.03f);
                        elevation += 3;
                        PeakDistance = (int)Vector2.Distance(fixedDestination + movementTrack, center);
                    }
                    rotation += .12f;
                }
                else
                {
                    ReachedPeak = true;
                    // With PeakDistance near 100 and StopDistance 200, the descent starts right
                    // away at distance 100 and shrinks for the same number of ticks that it grew.
                    if (Vector2.Distance(fixedDestination + movementTrack, center) >= StopDistance - PeakDistance)
                    {
                        if (scale > minScale)
                        {
                            scale -= .025f;
                            SpriteSheet.ChangeScale(-.03f);
                            elevation -= 3;
                        }
                    }
                    rotation += .12f;
                }
                // Ends the toss once the full distance is covered; clearing hasDestination also
                // makes the object catchable regardless of elevation.
                if (Vector2.Distance(fixedDestination + movementTrack, center) >= StopDistance)
                {
                    hasDestination = false;
                    velocity = Vector2.Zero;
                }
            }
            // Runs on every tick, flying or resting, so the rectangles and the pickup check stay
            // current.
            Update(movementTrack);
            
        }
        public override void MoveToDest(Vector2 jumpTarget, int stopDistance, Vector2 movementTrack, float speed)
        {
            // Sets the shared event flag before any movement happens.
            Events.GeorgeTossed = true;
            hasDestination = true;
            StopDistance = stopDistance;
            // Despite its name, this records the toss start point; VelocityUpdate and GetEndPos
            // measure the distance travelled from here.
            fixedDestination = center;
            jumpTarget -= movementTrack;
            //change the destination around the center.  Destination is wherever the point of the circle is.
            adjacent = (float)Vector2.Distance(center, new Vector2(jumpTarget.X, objectRect.Center.Y));
            opposite = (float)Vector2.Distance(new Vector2(jumpTarget.X, objectRect.Center.Y), jumpTarget);
            // NaN is the only float value not equal to itself, so this catches a NaN in either
            // leg.
            if (adjacent != adjacent || opposite != opposite)
            {
                throw new ArgumentException("NaN");
            }
            // A target less than a pixel away on both legs gives no velocity, though
            // hasDestination stays set.
            if ((int)adjacent == 0 && (int)opposite == 0)
            {
                velocity = Vector2.Zero;
            }
            else
            {
                // Each quadrant picks signs for the two shares, and each share is divided by
                // adjacent+opposite so their absolute values sum to 1. Example: legs 30 and 40
                // give about 0.43 and 0.57, a length of about 0.71 before speed is applied.
                if (jumpTarget.X > objectRect.Center.X && jumpTarget.Y < objectRect.Center.Y)
                    velocity = new Vector2(adjacent / (adjacent + opposite), -(opposite / (adjacent + opposite)));
                else if (jumpTarget.X >= objectRect.Center.X && jumpTarget.Y >= objectRect.Center.Y)
                    velocity = new Vector2(adjacent / (adjacent + opposite), opposite / (adjacent + opposite));
                else if (jumpTarget.X < objectRect.Center.X && jumpTarget.Y > objectRect.Center.Y)
                    velocity = new Vector2(-(adjacent / (adjacent + opposite)), opposite / (adjacent + opposite));
                else
                    velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));
            }
            // Vector2 equality compares components, so a NaN in either component makes this true.
            if (velocity != velocity)
            {
                throw new ArgumentException("NaN");
            }
            // Scales the direction by speed, giving pixels per tick that VelocityUpdate adds to
            // position each tick.
            velocity.X = velocity.X * speed;
            velocity.Y = velocity.Y * speed;
        }
        public Vector2 GetEndPos(Vector2 movementTrack)
        {
            double magnitude = velocity.X * velocity.X + velocity.Y * velocity.Y;
            magnitude = Math.Sqrt(magnitude);
            // Distance still to travel is StopDistance minus the distance covered since the start
            // point.
            float remainingDistance = StopDistance - Vector2.Distance(fixedDestination + movementTrack, center);
            // The number of ticks left is the remaining distance divided by the per-tick length of
            // velocity; multiplying velocity by it projects the landing point from the current
            // center.
            float ticks = remainingDistance / (float)magnitude;
            Vector2 endPos = center + (velocity * ticks);
            return endPos;
        }
        public bool CheckCatch(Rectangle Rect)
        {
            // Same gate as Update uses for Johnny: resting, or past the peak and back down to an
            // elevation of 30 or less. A hit flags the object for removal.
            if (!hasDestination || (elevation <= 30 && ReachedPeak))
            {
                if (objectRect.Intersects(Rect))
                {
                    RemoveThis = true;
                    return true;
                }
            }
            return false;
        }
        public override void Update(Vector2 movementTrack)
        {
            if (alive)
            {
                // A non-null Enemy means it is being carried, so it copies that enemy's position
                // and depth instead of computing its own.
                if (Enemy == null)
                {
                    Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
                }
                else
                {
                    Depth = Enemy.Depth;
                    position = Enemy.position;
                }
            }
            else
            {
                // Dead objects are pushed to a fixed depth near the back of the draw order.
                Depth = .99f;
            }
            lastposition = position;
            objectRect = SpriteSheet.FootBox(position);
            Hitbox = SpriteSheet.HitBox(position);
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            // A touch from Johnny's feet while catchable removes the object and marks him as
            // holding it.
            if (!hasDestination || (elevation <= 30 && ReachedPeak))
            {
                if (Johnny.FootCollision.Intersects(objectRect))
                {
                    RemoveThis = true;
                    Johnny.hasGeorge = true;
                }
            }
            if (healthBar != null)
            {
                healthBar.Update(position, gameTime.totalSeconds, Depth, HP);
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Elevation is applied only for drawing and undone afterwards, so the rectangles and
            // collisions stay on the ground.
            positionHolder = position;
            position.Y -= elevation;
            BaseDraw(spriteBatch);
            position = positionHolder;
            if (!undrawable)
            {
                // The shadow is the foot box grown by scale and shifted by half the growth, so it
                // stays centered under the object, drawn faint at alpha 40.
                ShadowRect = objectRect;
                ShadowRect.Height = (int)(ShadowRect.Height*scale);
                ShadowRect.Width = (int)(ShadowRect.Width*scale);
                ShadowRect.Y -= (ShadowRect.Height - objectRect.Height) / 2;
                ShadowRect.X -= (ShadowRect.Width - objectRect.Width) / 2;
                spriteBatch.Draw(Sprites.dropshadow, ShadowRect, null, new Color(255, 255, 255, 40), (float)(0.0 * Math.PI / 180.0f), new Vector2(0, 0), SpriteEffects.None, Depth + .002f);
            }
        }
    }
}
