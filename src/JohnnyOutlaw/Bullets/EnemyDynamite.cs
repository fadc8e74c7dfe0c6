/*
 * Enemy-thrown explosive with two flight modes: a flat bomb that travels straight until it touches
 * an object or the background, and a lobbed dynamite stick. The stick's landing point is found up
 * front by running a helper bullet to its end, and its arc is faked by growing and shrinking the
 * sprite while raising it by an elevation. Positions are kept in world space by subtracting the
 * scroll offset (movementTrack) and adding it back each update. Once exploded, the projectile
 * lingers for explosionTime. killBullet runs ExplosionDetectionFunction to damage enemies, objects
 * and the player inside ExplosionRect. A reflected projectile is re-aimed at its thrower.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class EnemyDynamite : Bullet
    {
        /// <summary>
        /// Seconds the explosion stays on screen before the projectile is removed; it is added to
        /// gameTime when the explosion starts.
        /// </summary>
        double explosionTime = 0.5;
        double explosionTimer;
        bool explosionTimeSet;
        /// <summary>
        /// Area that is drawn and damaged by the explosion; its size comes from the constructor,
        /// and its position is FixedEndpoint plus the current scroll offset.
        /// </summary>
        Rectangle ExplosionRect;
        /// <summary>
        /// Top-left of the explosion with the scroll offset removed, so ExplosionRect can follow
        /// the scrolling screen.
        /// </summary>
        Vector2 FixedEndpoint;

        /// <summary>
        /// Travel distance from the launch point at which the lobbed stick lands; set by
        /// MoveToDest.
        /// </summary>
        int StopDistance;

        bool ChangesElevation;
        bool falling;

        /// <summary>
        /// Scale range for the fake arc. The sprite grows from 1.0 towards 1.5 on the way up and
        /// back down on the way down; scaleChange is the amount currently applied on top, kept so
        /// it can be undone before a new amount is applied.
        /// </summary>
        float minScale;
        float maxScale;
        float scale;
        float scaleChange;

        float rotation;

        /// <summary>
        /// World-space launch center, despite the name; Update measures distance travelled from it.
        /// </summary>
        Vector2 fixedDestination;

        Rectangle ShadowRect;

        Texture2D Explosion;
        Texture2D Shadow;

        Player Johnny;
        List<Enemies> theEnemies;
        List<HitObjects> theObjects;

        int currentDistance;

        /// <summary>
        /// Scroll offset from the last Update, used by killBullet, which gets no offset of its own.
        /// </summary>
        Vector2 storeMovementTrack;

        Enemies ThrowerEnemy;
        /// <summary>
        /// CounterTossed makes the reflected re-aim happen only once; CounterDestination holds the
        /// thrower's world-space center as a fallback target.
        /// </summary>
        bool CounterTossed;
        Vector2 CounterDestination;

        /// <summary>
        /// Landing marker drawn over ExplosionRect for the lobbed stick; it starts fully
        /// transparent.
        /// </summary>
        MySprite DynaTarget;

        public EnemyDynamite(Vector2 startPos, Vector2 endPos, bool changesElevation, int speed, 
            int ExplosionWidth, int ExplosionHeight, ref SpriteHolder sprites, ref EventHolder events,
            ref List<HitObjects> hitObjects, ref List<Enemies> TheEnemies, ref Background theBackground,
            ref List<Bullet> FiredBullets, ref Player thePlayer, Vector2 movementTrack, Enemies TheThrowerEnemy)
        {
            hitsEnemies = false;
            Good = true;

            theObjects = hitObjects;
            theEnemies = TheEnemies;
            

            Damage = 2;
            ThrowerEnemy = TheThrowerEnemy;
            Type = BulletType.Dynamite;

            minScale = 1.0f;
            maxScale = 1.5f;

            scale = minScale;

            Events = events;
            Johnny = thePlayer;

            Explosion = sprites.Explosion;
            ChangesElevation = changesElevation;
            if (!changesElevation)
            {
                Sprite = new MySprite(sprites.Bomb);
            }
            else
            {
                Sprite = new MySprite(sprites.Dynamite);
                // The lobbed stick's start is shifted up and left by half its frame, so the sprite
                // is centred on the given point.
                startPos.X = startPos.X - sprites.Dynamite.spriteWidth / 2;
                startPos.Y = startPos.Y - sprites.Dynamite.spriteHeight / 2;
            }

            DynaTarget = new MySprite(sprites.DynaTarget);
            DynaTarget.alpha = 0;

            Explosion = sprites.Explosion;
            Shadow = sprites.dropshadow;
            bulletRect = Sprite.FootBox(startPos);

            this.position = startPos;
            lastposition = position;
            alive = true;

            Depth = Events.FindDepth(position.Y + Sprite.Height);
            originalMovementTrack = movementTrack;

            currentDistance = (int)Vector2.Distance(startPos, endPos);

            // Throwaway distance-limited bullet aimed at endPos. For the lobbed stick it is
            // updated to completion right here with a game time of 0, and the point where it stops
            // becomes the landing point.
            Bullet dynamite = new Bullet(sprites.dynamite, startPos, endPos,true, 0, movementTrack, 1.0);
            dynamite.makeThisADistanceBullet(currentDistance);

            if (changesElevation)
            {
                while (dynamite.alive)
                {
                    dynamite.Update(movementTrack, ref hitObjects, 0.0, ref events, ref theBackground, ref FiredBullets);
                }
                // The landing distance is re-measured from where the helper stopped. A throw
                // shorter than 150 pixels is flagged for removal and never drawn.
                currentDistance = (int)Vector2.Distance(dynamite.center, startPos);
                if (currentDistance < 150)
                {
                    this.RemoveThis = true;
                    this.undrawable = true;
                }
            }          

            ExplosionRect.Width = ExplosionWidth;
            ExplosionRect.Height = ExplosionHeight;

            // The explosion is centred on the helper's center and stored without the scroll
            // offset; e.g. center (500,300), a 100×80 explosion and offset (20,0) give
            // FixedEndpoint (430,260) and an on-screen rect at (450,260).
            FixedEndpoint.X = dynamite.center.X - ExplosionRect.Width / 2 - movementTrack.X;
            FixedEndpoint.Y = dynamite.center.Y - ExplosionRect.Height / 2 - movementTrack.Y;

            ExplosionRect.Width = ExplosionWidth;
            ExplosionRect.Height = ExplosionHeight;
            ExplosionRect.X = (int)(FixedEndpoint.X + movementTrack.X);
            ExplosionRect.Y = (int)(FixedEndpoint.Y + movementTrack.Y);

            // World-space launch center, which Update compares against to get the distance
            // travelled.
            fixedDestination = new Vector2(bulletRect.Center.X, bulletRect.Center.Y);
            fixedDestination -= movementTrack;

            // StopDistance becomes the landing distance, so the arc ends where the helper stopped.
            MoveToDest(endPos, currentDistance, movementTrack, speed);

            // Thrower's center saved in world space for the reflected case in Update.
            CounterDestination = new Vector2(TheThrowerEnemy.center.X, TheThrowerEnemy.center.Y);
            CounterDestination -= movementTrack;
        }

        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events,
            ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            if (!RemoveThis)
            {
                // Flight happens only before the explosion starts; afterwards only the timer,
                // depth and explosion position are updated.
                if (!explosionTimeSet)
                {
                    // On the first reflected update the projectile is re-aimed at 7 units per
                    // update. It targets the thrower's live center if the thrower is still alive,
                    // otherwise its saved world-space center converted back to screen space.
                    // Reflected flight then ends through killBullet when the collision checks
                    // below find an object or the background.
                    if (reflected)
                    {
                        if (!CounterTossed)
                        {
                            CounterTossed = true;
                            DynaTarget.changeAlpha(0, 0.5, gameTime);
                            if (ThrowerEnemy != null && ThrowerEnemy.alive)
                            {
                                CounterDestination = ThrowerEnemy.center;
                            }
                            else
                            {
                                CounterDestination += movementTrack;
                            }
                            MoveToDest(CounterDestination, 200, movementTrack, 7.0f);
                        }

                        position += velocity;
                        bulletRect = Sprite.FootBox(position);
                        rotation -= 0.2f;
                    }
                    else if (!ChangesElevation)
                    {
                        // The flat bomb flies straight at a fixed drawing height of 30 and
                        // explodes only through the collision checks below.
                        position += velocity;
                        bulletRect = Sprite.FootBox(position);

                        rotation += 0.1f;

                        Elevation = 30;
                        Good = false;
                    }
                    else
                    {
                        // Fades the landing marker in once, when it is fully transparent and not
                        // already fading.
                        if(DynaTarget.alpha == 0 && !DynaTarget.alphaShifting)
                        {
                            DynaTarget.changeAlpha(100, 2, gameTime);
                        }
                        position += velocity;
                        bulletRect = Sprite.FootBox(position);
                        center = new Vector2(bulletRect.Center.X, bulletRect.Center.Y);

                        float dist;
                        // Distance travelled from the launch point, with both points in current
                        // screen space.
                        dist = Vector2.Distance(fixedDestination + movementTrack, center);

                        // Landing starts the explosion timer and stops the stick.
                        if (dist >= StopDistance)
                        {
                            Events.BarrelExplode = true;
                            explosionTimeSet = true;
                            explosionTimer = gameTime + explosionTime;
                            velocity = Vector2.Zero;
                            Good = true;
                        }
                        else
                        {
                            // First half of the flight: the sprite grows in proportion to distance
                            // and reaches full size at a quarter of StopDistance. E.g. with
                            // StopDistance 400 and dist 50, scaleChange = 0.5 × 50/100 = 0.25 and
                            // scale is 1.25; from dist 100 on, the change is capped at 0.5. The
                            // previous change is undone before the new one is applied.
                            if (dist <= StopDistance / 2)
                            {
                                if (scale < maxScale)
                                {
                                    Sprite.ChangeScale(-scaleChange);
                                    scaleChange = (maxScale - minScale) * (dist / (StopDistance / 4));
                                    if (scaleChange > (maxScale - minScale)) scaleChange = (maxScale - minScale);
                                    scale = minScale + scaleChange;
                                    Sprite.ChangeScale(scaleChange);
                                }
                                rotation += 0.1f;
                            }
                            else if (dist < StopDistance)
                            {
                                // On first entering the second half, the speed is cut to three
                                // fifths by dividing speed out and multiplying by 0.6 × speed.
                                if (!falling)
                                {
                                    falling = true;
                                    velocity /= speed;
                                    velocity *= (float)(speed * (3.0 / 5.0));
                                }
                                // Scale holds from half to four fifths of StopDistance, then
                                // shrinks linearly over the last fifth; e.g. with StopDistance 400
                                // and dist 360, scaleChange = 0.5 × (1 − 40/80) = 0.25.
                                if (scale > minScale && dist >= ((StopDistance * 4) / 5))
                                {
                                    Sprite.ChangeScale(-scaleChange);
                                    scaleChange = (maxScale - minScale) * (1 - (dist - ((StopDistance * 4) / 5)) / (StopDistance / 5));
                                    if (scaleChange + minScale < minScale) scaleChange = 0;
                                    scale = minScale + scaleChange;
                                    Sprite.ChangeScale(scaleChange);
                                }
                                rotation += 0.1f;
                                // Elevation here is still the value from the previous update,
                                // since it is recomputed just below.
                                if (Elevation <= 30) Good = false;
                            }

                        }

                        // Draw height comes from scale: 1.5 gives 125 pixels and 1.0 gives 0, so
                        // Elevation 30 corresponds to scale 1.12.
                        Elevation = (int)(((scale - 1.0f) * 250.0f));

                    }
                }

                // Removal comes once the explosion has shown for explosionTime.
                if (explosionTimeSet)
                {
                    if (gameTime >= explosionTimer)
                    {
                        alive = false;
                        RemoveThis = true;
                    }
                }

                // Collisions are checked only for a flying flat bomb or a reflected projectile, so
                // the lobbed stick passes over obstacles. The first live, solid object that does
                // not ignore bullets explodes it, and so does the background.
                if (reflected || (!ChangesElevation && !explosionTimeSet))
                {
                    foreach (HitObjects hitObject in Hitobjects)
                    {
                        if (hitObject.collision == true && !hitObject.ignoreBullets)
                        {
                            if (hitObject.alive)
                            {
                                if (hitObject.objectRect.Intersects(bulletRect))
                                {
                                    killBullet(gameTime);
                                    break;
                                }
                            }
                        }
                    }
                    if (theBackground.IntersectsBG(bulletRect, movementTrack, false))
                    {
                        killBullet(gameTime);
                    }
                }
                
                
                // Stored for killBullet and Draw, which receive no offset or time of their own.
                storeGameTime = gameTime;
                storeMovementTrack = movementTrack;

                // Depth is recomputed from the sprite's bottom edge, so it sorts with other
                // objects by screen Y.
                Depth = Events.FindDepth(position.Y + Sprite.Height);

                // Keeps the explosion fixed in the world while the screen scrolls.
                ExplosionRect.X = (int)(FixedEndpoint.X + movementTrack.X);
                ExplosionRect.Y = (int)(FixedEndpoint.Y + movementTrack.Y);
            }
            return false;
        }


        /// <summary>
        /// Aims velocity at jumpTarget from the footbox center. It uses the horizontal (adjacent)
        /// and vertical (opposite) gaps, scaled so that |x| + |y| is 1 before multiplying by speed;
        /// e.g. a target 30 right and 10 up gives (0.75, −0.25) × speed. The quadrant checks pick
        /// the signs, with screen Y growing downward. It also stores speed and stopDistance for
        /// Update.
        /// </summary>
        public virtual void MoveToDest(Vector2 jumpTarget, int stopDistance, Vector2 movementTrack, float speed)
        {
            this.speed = speed;
            StopDistance = stopDistance;
            adjacent = (float)Vector2.Distance(new Vector2(bulletRect.Center.X, bulletRect.Center.Y),
                new Vector2(jumpTarget.X, bulletRect.Center.Y));
            opposite = (float)Vector2.Distance(new Vector2(jumpTarget.X, bulletRect.Center.Y), jumpTarget);

            // x != x is true only for NaN.
            if (adjacent != adjacent || opposite != opposite)
                throw new ArgumentException("NaN");

            // A target at the current point would make both sums 0 and the divisions below 0/0.
            if ((int)adjacent == 0 && (int)opposite == 0)
            {
                velocity = Vector2.Zero;
            }
            else if (jumpTarget.X > bulletRect.Center.X && jumpTarget.Y < bulletRect.Center.Y) velocity = new Vector2(adjacent / (adjacent + opposite), -(opposite / (adjacent + opposite)));
            else if (jumpTarget.X >= bulletRect.Center.X && jumpTarget.Y >= bulletRect.Center.Y) velocity = new Vector2(adjacent / (adjacent + opposite), (opposite / (adjacent + opposite)));
            else if (jumpTarget.X < bulletRect.Center.X && jumpTarget.Y > bulletRect.Center.Y) velocity = new Vector2(-(adjacent / (adjacent + opposite)), opposite / (adjacent + opposite));
            else velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite)));

            // A Vector2 differs from itself only when a component is NaN.
            if (velocity != velocity)
                throw new ArgumentException("NaN");

            velocity.X *= speed;
            velocity.Y *= speed;
        }

        /// <summary>
        /// Starts the explosion where the projectile is now and damages everything in range at
        /// once. The rect is centred on position, the sprite's top-left rather than its footbox,
        /// using the scroll offset saved by the last Update. Clearing reflected ends the reflected
        /// flight and its collision checks.
        /// </summary>
        public override void killBullet(double gameTime)
        {
            Events.BarrelExplode = true;
            explosionTimeSet = true;
            explosionTimer = gameTime + explosionTime;
            velocity = Vector2.Zero;
            Good = true;
            this.reflected = false;

            FixedEndpoint.X = position.X - ExplosionRect.Width / 2 - storeMovementTrack.X;
            FixedEndpoint.Y = position.Y - ExplosionRect.Height / 2 - storeMovementTrack.Y;

            ExplosionRect.X = (int)(FixedEndpoint.X + storeMovementTrack.X);
            ExplosionRect.Y = (int)(FixedEndpoint.Y + storeMovementTrack.Y);

            ExplosionDetectionFunction(gameTime);

        }

        /// <summary>
        /// Applies Damage to each enemy, object and the player overlapping ExplosionRect. Enemies
        /// get CheckExplosion with the blast center. Objects lose HP only if they are solid or
        /// explodable, and only if they are not invincible unless explodable. A player who is not
        /// invincible is hit and given one second of invincibility.
        /// </summary>
        public void ExplosionDetectionFunction(double gameTime)
        {
            Events.BarrelExplode = true;
            foreach (Enemies enemy in theEnemies)
            {
                if (enemy.CollisionRect.Intersects(ExplosionRect))
                {
                    enemy.CheckExplosion(center, Damage, 4, 2.0, ref Events);
                }
            }
            foreach (HitObjects hitObject in theObjects)
            {
                if (hitObject.objectRect.Intersects(ExplosionRect) && ((!hitObject.invincible) || hitObject.explodable))
                {
                    if (hitObject.collision || hitObject.explodable)
                    {
                        hitObject.HP -= Damage;
                    }
                }
            }

            if (!Johnny.invincible && Johnny.FootCollision.Intersects(ExplosionRect))
            {
                Johnny.HP -= Damage;
                Johnny.InvincibilityStart(1.0, gameTime);
            }
        }

        /// <summary>
        /// While flying, draws the sprite raised by Elevation plus a faint shadow at ground level
        /// that grows with scale; once exploded, only the explosion texture over ExplosionRect.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, ref SpriteHolder Sprites, ref EventHolder Events)
        {
            if (!undrawable)
            {
                if (explosionTimeSet)
                {
                    spriteBatch.Draw(Explosion, ExplosionRect, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, Depth);
                }
                else
                {
                    Sprite.Draw(new Vector2(position.X, position.Y - Elevation), Depth, rotation, Vector2.Zero, spriteBatch, 0);
                    ShadowRect = bulletRect;
                    ShadowRect.Width = (int)(ShadowRect.Width * scale);
                    // The growth is taken off X and Y, so the shadow grows up and left and keeps
                    // the footbox's bottom-right corner; e.g. a 20×10 box at scale 1.5 becomes
                    // 30×15, moved 10 left and 5 up.
                    ShadowRect.X -= (ShadowRect.Width - bulletRect.Width);
                    ShadowRect.Height = (int)(ShadowRect.Height * scale);
                    ShadowRect.Y -= (ShadowRect.Height - bulletRect.Height);
                    // Alpha 40 out of 255 keeps the shadow faint, and the 0.002 depth offset puts
                    // it on a layer separate from the sprite.
                    spriteBatch.Draw(Shadow, ShadowRect, null, new Color(255, 255, 255, 40), 0, Vector2.Zero, SpriteEffects.None, Depth + 0.002f);
                    if (ChangesElevation)
                    {
                        // The landing marker is drawn only for the lobbed stick, with depth taken
                        // from the explosion's top edge.
                        DynaTarget.Draw(ExplosionRect, Events.FindDepth(ExplosionRect.Y), 0, Vector2.Zero, spriteBatch, storeGameTime);
                    }
                }
                    
            }
        }
    }
}
