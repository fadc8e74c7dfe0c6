/*
 * Runs a mounted enemy: one horse carrying a first rider and, if the second HP passed in is
 * nonzero, a second rider, each with its own HP, hitbox, health bar and reload timer. The
 * constructor sizes the horse from its whole texture and each rider from one cell of a 4 by 5
 * sheet, then builds the hitboxes and the collision probes. Each frame, Update aims at the player,
 * lets each living rider fire on its own timer, moves the horse in axis-separated steps against
 * the player and hit objects, then repositions the rider hitboxes and applies bullet hits. The
 * hit-check methods can be called between updates and set flags that the next Update consumes.
 * Draw layers the riders just above the horse's depth and mirrors all of them when facing left.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class HorseRider : Enemies
    {
        /// <summary>
        /// The horse is drawn from its whole texture, since both sheet scales are 1.
        /// </summary>
        private Texture2D HorseSprite;
        private Texture2D Rider1Sprite;
        private Texture2D Rider2Sprite;

        /// <summary>
        /// Riders lose HP independently and can go negative; HP in the base class is their sum with
        /// each term clamped at zero.
        /// </summary>
        private int Rider1HP;
        private int Rider2HP;

        /// <summary>
        /// Set only in the constructor, when Enemy2HP is not zero; it controls whether the second
        /// rider can be hit, gets its health bar updated and is drawn.
        /// </summary>
        private bool hasSecondRider;

        private HealthBar SecondHealthbar;



        /// <summary>
        /// The second rider reloads every 2.4 seconds against the first rider's 4. Its ready time
        /// starts at 0, so it can fire on the first frame the player is in range.
        /// </summary>
        private double rider2reloadTime;
        private double rider2reloadTimeUp;
        private bool rider2loaded;

        /// <summary>
        /// Rider2Hitbox sits at the horse's top-left, while objectRect, the first rider's hitbox,
        /// is offset to the right in Update.
        /// </summary>
        private Rectangle Rider2Hitbox;
        private Rectangle Rider1SpriteRect;
        private Rectangle Rider2SpriteRect;

        /// <summary>
        /// The rider sheets are treated as 4 columns by 5 rows; only the top-left cell is drawn.
        /// </summary>
        private int RiderScaleX;
        private int RiderScaleY;

        private int RiderHeight;
        private int RiderWidth;

        public HorseRider(int Direction, EnemyType Enemytype, int EnemyHP,EnemyType Enemy2type, int Enemy2HP, ref SpriteHolder sprites, Vector2 pos, Vector2 OMT, ref EventHolder events)
        {
            eventHolder = events;
            Sprites = sprites;
            rotation = 0;

            direction = Direction;

            // OMT is added to the spawn point, so pos is relative to that track offset; the same
            // sum seeds lastposition and FixedPosition.
            position = pos+OMT;
            lastposition = pos + OMT;


            posLastUpdate = position;

            FixedPosition = pos + OMT;
            Loaded = true;

            rand = new Random();
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;

            originalMovementTrack = OMT;

            bulletSprite = sprites.enemyBullet;

            speedDefault = 1;
            speed = speedDefault;



            reloadtime = 4;
            rider2reloadTime = 2.4;
            aimerTime = 1;
            aimerTimeConst = 1;





            JumpSpeed = 1;
            JumpTimeConst = 0;
            DodgeTimerConst = 3;





            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;






            HorseSprite = sprites.horse;

            Rider1Sprite = sprites.longrange;
            Rider2Sprite = sprites.gunslinger;



            spriteSheetScaleX = 1;
            spriteSheetScaleY = 1;

            RiderScaleX = 4;
            RiderScaleY = 5;




            // With a scale of 1 the frame is the full texture, e.g. a 120x80 horse texture gives
            // spriteWidth 120 and spriteHeight 80.
            spriteWidth = HorseSprite.Width / spriteSheetScaleX;
            spriteHeight = HorseSprite.Height / spriteSheetScaleY;


            // One cell of the first rider's sheet, e.g. a 200x250 texture gives 50x50. The second
            // rider reuses this size.
            RiderWidth = Rider1Sprite.Width / RiderScaleX;
            RiderHeight = Rider1Sprite.Height / RiderScaleY;




            Rider1SpriteRect = new Rectangle(0, 0, RiderWidth, RiderHeight);
            Rider2SpriteRect = new Rectangle(0, 0, RiderWidth, RiderHeight);


            Rider1HP = EnemyHP;
            Rider2HP = Enemy2HP;

            // Any nonzero Enemy2HP counts as a second rider; with 0 the second rider's HP stays 0,
            // so its shooting branch in Update is skipped too.
            if (Enemy2HP != 0)
            {
                hasSecondRider = true;
            }

            healthBar = new HealthBar(Rider1HP, RiderWidth, 10, sprites);
            SecondHealthbar = new HealthBar(Rider2HP, RiderWidth, 10, sprites);

            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;

            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;

            BGheight = events.BGheight();

            // Draw depth comes from the horse's bottom edge and is recomputed in every Draw.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);





            objectRect = new Rectangle((int)position.X, (int)position.Y, RiderWidth, RiderHeight);
            Rider2Hitbox = new Rectangle((int)position.X, (int)position.Y, RiderWidth, RiderHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // The collision box is the bottom 30% of the horse, e.g. spriteHeight 80 gives a box
            // from Y+56 and 24 high, so only the hooves block.
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * 0.7), spriteWidth, (int)(spriteHeight * 0.3));
            YCollisionRect = CollisionRect;

            CouldCollideX = CollisionRect;
            // The near-miss probes are three rider widths long; the Y probe also uses the rider
            // width for its height.
            CouldCollideX.Width = objectRect.Width * 3;

            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;


            velocity.X = 1;

        }

        /// <summary>
        /// A shotgun hit costs both riders one HP, even a missing second one, whose HP then clamps
        /// to zero in the sum. It also pushes the first rider's next shot back by a full reload.
        /// The isHit and isKicked flags are handled in the next Update.
        /// </summary>
        public override void CheckShotgunHit(double gameTime, Vector2 JohnnyCenter)
        {
            reloadtimeup = gameTime + reloadtime;
            CanDodge = false;

            Rider1HP--;
            Rider2HP--;

            // Dies only when the clamped sum is zero, e.g. Rider1HP 0 and Rider2HP -1 give 0 + 0.
            if (!(Math.Max(Rider1HP, 0) + Math.Max(Rider2HP, 0) > 0))
            {
                alive = false;
            }



            isHit = true;
            isKicked = true;
        }


        public override void CheckRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
            // The beam is tested against each rider's hitbox center and width separately, so one
            // shot can damage both. The first rider is tested even when already at zero HP.
            if (Laser.CheckShortestDistance(Laser.slope, Laser.yIntercept, objectRect.Center, objectRect.Width))
            {
                Rider1HP -= Laser.Damage;
                alerted = true;
                ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
            }
            if (hasSecondRider && Rider2HP > 0 && Laser.CheckShortestDistance(Laser.slope, Laser.yIntercept, Rider2Hitbox.Center, Rider2Hitbox.Width))
            {
                Rider2HP -= Laser.Damage;
                alerted = true;
                ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
            }
        }

        /// <summary>
        /// Damage goes to every rider whose hitbox overlaps, so one bullet can hurt both. The
        /// result is false in every case.
        /// </summary>
        public override bool CheckFistBullet(Bullet bullet)
        {
            if (bullet.bulletRect.Intersects(objectRect))
            {
                Rider1HP -= bullet.Damage;
            }
            if (hasSecondRider && bullet.bulletRect.Intersects(Rider2Hitbox))
            {
                Rider2HP -= bullet.Damage;
            }
            return false;
        }

        public override void Update(Vector2 movementTrack,ref Player Johnny, ref List<Bullet> FiredBullets, ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {


            // Aims at the center of the player's foot box, not the player's sprite.
            JohnnyPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);

            // Leads the shot 50 pixels in the direction the player is moving faster than 1, e.g.
            // foot X 300 and rightSpeed 2 give a target X of 350.
            if (Johnny.rightSpeed>1)
            {
                targetPos.X = JohnnyPos.X+50;
            }
            else if (Johnny.leftSpeed > 1)
            {
                targetPos.X = JohnnyPos.X - 50;
            }
            else
                targetPos.X = JohnnyPos.X;
            targetPos.Y = JohnnyPos.Y;




            // Example: Rider1HP -2 and Rider2HP 3 give HP 3, so a rider already below zero cannot
            // hide the other's remaining health.
            HP = Math.Max(Rider2HP, 0) + Math.Max(Rider1HP, 0);



            if (HP<=0)
            {

                checkAlive(ref Events);
            }



            isJumping = false;

            // While cantAlert is set, neither rider fires and the velocity is not retargeted.
            if (!cantAlert)
            {
                if (Rider1HP > 0)
                {
                    // Loaded is recomputed each frame from the timer rather than kept between
                    // frames.
                    Loaded = false;

                    if (gameTime >= reloadtimeup)
                    {
                        Loaded = true;
                    }
                    // Fires only when the player's feet are within 450 pixels of center.
                    if (Loaded && Vector2.Distance(JohnnyPos, center) < 450)
                    {
                        reloadtimeup = reloadtime + gameTime;
                        Loaded = false;
                        Events.EnemyShoots.Trigger(center, ThisEnemy);
                        // The bullet starts at the first rider's hitbox center and heads for the
                        // led target.
                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(objectRect.Center.X, objectRect.Center.Y), targetPos, false, 1, movementTrack, gameTime));
                        if (longerBullets)
                        {
                            // Count - 1 is the bullet just added.
                            FiredBullets[FiredBullets.Count - 1].Reset(bulletTime);
                        }
                    }
                }
                if (Rider2HP > 0)
                {
                    rider2loaded = false;

                    if (gameTime >= rider2reloadTimeUp)
                    {
                        rider2loaded = true;
                    }
                    if (rider2loaded && Vector2.Distance(JohnnyPos, center) < 450)
                    {
                        rider2reloadTimeUp = rider2reloadTime + gameTime;
                        rider2loaded = false;
                        Events.EnemyShoots.Trigger(center, ThisEnemy);
                        // Same firing rule as the first rider but with its own timer, spawning
                        // from the second rider's hitbox center.
                        FiredBullets.Add(new Bullet(bulletSprite, new Vector2(Rider2Hitbox.Center.X, Rider2Hitbox.Center.Y), targetPos, false, 1, movementTrack, gameTime));
                        if (longerBullets)
                        {
                            FiredBullets[FiredBullets.Count - 1].Reset(bulletTime);
                        }
                    }
                }
                // Steering happens only when facing right, at most once per aimerTimeConst
                // seconds. If the player is ahead, X speed grows by 0.5 (1 to 1.5 to 2). If the
                // player is behind, it halves (2 to 1 to 0.5) but never reverses. Vertical speed
                // is redrawn at random as +1 or -1.
                if (direction == (int)sides.RIGHT)
                {
                    if (aimerTime <= gameTime)
                    {
                        aimerTime = gameTime + aimerTimeConst;
                        if (JohnnyPos.X > center.X)
                        {
                            velocity.X += .5f;
                        }
                        else if (JohnnyPos.X < center.X)
                        {
                            velocity.X *= .5f;
                        }

                        if (rand.Next(2) == 0)
                        {
                            velocity.Y = 1;
                        }
                        else
                        {
                            velocity.Y = -1;
                        }
                    }
                }
            }
            if (hasDestination)
            {
                DestinationUpdate(movementTrack, gameTime);
            }
            setSight();

            #region Movement/ Collisions

            // Moves speed times per frame by the full velocity, so the total step is speed times
            // velocity. The contact flags are cleared before each step.
            for (int i = 0; i < speed; i++)
            {

                isCollidingUp = false;
                isCollidingDown = false;
                isCollidingLeft = false;
                isCollidingRight = false;

                couldCollideXleft = false;
                couldCollideXright = false;
                couldCollideYup = false;
                couldCollideYdown = false;

                position.X += velocity.X;
                position.Y += velocity.Y;


                // The X probe uses the new X with the last Y, and the Y probe the last X with the
                // new Y. Each axis is therefore tested and blocked on its own, letting the horse
                // slide along a wall.
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(lastposition.Y + spriteHeight * 0.7);
                CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                CouldCollideX.Y = (int)(lastposition.Y + spriteHeight * 0.7);

                YCollisionRect.X = (int)lastposition.X;
                YCollisionRect.Y = (int)(position.Y + spriteHeight * 0.7);
                CouldCollideY.X = (int)lastposition.X;
                CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;

                // A dead horse or one with CantCollide moves straight through the player and
                // objects.
                if (HP>0&&!CantCollide)
                {

                    // Touching the player's feet blocks the axis the horse is moving along;
                    // wasCollidingJohnny is cleared at the end of Update.
                    if (Johnny.FootCollision.Intersects(CollisionRect))
                    {
                        wasCollidingJohnny = true;
                        if (velocity.X > 0)
                            isCollidingRight = true;
                        else if (velocity.X < 0)
                            isCollidingLeft = true;
                    }

                    if (Johnny.FootCollision.Intersects(YCollisionRect))
                    {
                        wasCollidingJohnny = true;
                        if (velocity.Y > 0)
                            isCollidingDown = true;
                        else if (velocity.Y < 0)
                            isCollidingUp = true;
                    }



                    CheckBGCollision(ref theBackground, movementTrack);

                    foreach (HitObjects ho in HitObjects)
                    {
                        if (!isCollidingRight || !isCollidingLeft)
                        {

                            // A solid object blocks right when X speed is positive and left
                            // otherwise, so zero speed counts as left.
                            if (ho.collision && ho.objectRect.Intersects(CollisionRect))
                            {
                                if (velocity.X > 0)
                                    isCollidingRight = true;
                                else
                                    isCollidingLeft = true;
                            }
                            else if (!couldCollideXright || !couldCollideXleft)
                            {
                                if (CouldCollideX.Intersects(ho.objectRect))
                                {
                                    // The near-miss side is chosen by comparing the last position
                                    // with the object's center.
                                    if (lastposition.X < ho.center.X)
                                        couldCollideXright = true;
                                    else if (lastposition.X > ho.center.X)
                                        couldCollideXleft = true;
                                }
                            }
                        }
                        if (!isCollidingUp || !isCollidingDown)
                        {
                            if (ho.collision && ho.objectRect.Intersects(YCollisionRect))
                            {
                                if (velocity.Y > 0)
                                    isCollidingDown = true;
                                else
                                    isCollidingUp = true;
                            }
                            else if (!couldCollideYup || !couldCollideYdown)
                            {
                                if (CouldCollideY.Intersects(ho.objectRect))
                                {
                                    if (lastposition.Y < ho.center.Y)
                                        couldCollideYdown = true;
                                    else if (lastposition.Y > ho.center.Y)
                                    {
                                        couldCollideYup = true;
                                    }
                                }
                            }
                        }
                    }
                }


                //Here we stop him if he actually hits something.
                if (isCollidingUp && velocity.Y < 0)
                {
                    position.Y -= velocity.Y;
                    if (isJumping)
                    {
                        velocity.Y = 0;
                    }
                }
                else if (isCollidingDown && velocity.Y > 0)
                {
                    position.Y -= velocity.Y;
                    if (isJumping)
                    {
                        velocity.Y = 0;
                    }
                }
                if (isCollidingRight && velocity.X > 0)
                {
                    position.X -= velocity.X;
                    if (isJumping)
                    {
                        velocity.X = 0;
                    }
                }
                else if (isCollidingLeft && velocity.X < 0)
                {
                    position.X -= velocity.X;
                    if (isJumping)
                    {
                        velocity.X = 0;
                    }
                }

                // Any contact on any side calls JumpStop and marks wasColliding for this step.
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    JumpStop();
                    wasColliding = true;
                }
                else
                {
                    wasColliding = false;
                }
                // The next step's probes start from this step's final position.
                lastposition = position;
            }



            #endregion
            posLastUpdate = position;

            CollisionRect.X = (int)position.X;
            CollisionRect.Y = (int)(position.Y + spriteHeight * 0.7);

            // The first rider's hitbox is shifted right by half the horse's height, e.g. X 100 and
            // spriteHeight 80 give 140.
            objectRect.X = (int)position.X+(spriteHeight/2);
            objectRect.Y = (int)position.Y;

            Rider2Hitbox.X = (int)position.X;
            Rider2Hitbox.Y = (int)position.Y;

            shot = false;

            // Each friendly or enemy-hitting live bullet costs an overlapping first rider 1 HP and
            // is marked dead. The second rider's check additionally requires fb.Good.
            foreach (Bullet fb in FiredBullets)
            {
                if ((fb.Good || fb.hitsEnemies) && fb.alive && Rider1HP > 0 && fb.bulletRect.Intersects(objectRect))
                {
                    ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                    Rider1HP -= 1;
                    alerted = true;
                    fb.alive = false;
                    shot = true;
                }

                if (hasSecondRider && fb.Good && (fb.Good || fb.hitsEnemies) &&  Rider2HP > 0 && fb.bulletRect.Intersects(Rider2Hitbox))
                {
                    ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                    Rider2HP -= 1;
                    alerted = true;
                    fb.alive = false;
                    shot = true;
                }
            }

            // Runs after bullet damage so a kill this frame is handled in the same Update.
            checkAlive(ref Events);


            // Consumes the flags set by CheckShotgunHit. A kick delays the first rider's shot
            // again, measured from this frame's time.
            if (isHit)
            {
                ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                alerted = true;
                isHit = false;
                if (isKicked)
                {
                    reloadtimeup = gameTime + reloadtime;
                    isKicked = false;
                }
            }





            // Each bar follows its rider's hitbox top-left and is passed the raw HP, which may be
            // negative.
            healthBar.Update(new Vector2(objectRect.X, objectRect.Y), gameTime, Depth, Rider1HP);
            if (hasSecondRider)
            {
                SecondHealthbar.Update(new Vector2(Rider2Hitbox.X, Rider2Hitbox.Y), gameTime, Depth, Rider2HP);
            }

            wasCollidingJohnny = false;
        }

        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            // Recomputed here so the layering follows the horse's current Y even between updates.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            if (healthBar != null)
            {
                healthBar.Draw(spritebatch);
                if (hasSecondRider)
                {
                    SecondHealthbar.Draw(spritebatch);
                }
            }

            // Once dead, the horse's velocity is cleared so it stops drifting.
            if (HP<=0)
            {
                if (!alive)
                {
                    if (velocity.X != 0 || velocity.Y != 0)
                    {
                        velocity = Vector2.Zero;
                    }
                }
            }

            
            
            // mirrored is set only for LEFT and reset at the end of Draw, so each call decides it
            // again.
            if (direction == (int)sides.LEFT)
            {
                mirrored = true;
            }

            // Snaps the draw position to whole pixels. Math.Round rounds halves to even, so 10.5
            // gives 10 and 11.5 gives 12.
            if (position.X != Math.Round(position.X))
            {
                spritepos.X = (float)Math.Round(position.X);
            }
            else
            {
                spritepos.X = position.X;
            }
            if (position.Y != Math.Round(position.Y))
            {
                spritepos.Y = (float)Math.Round(position.Y);
            }
            else
            {
                spritepos.Y = position.Y;
            }

            // A dead horse that is jumping draws the base sprite centered, rotated about origin,
            // and without riders.
            if (HP <= 0 && isJumping)
            {
                spritebatch.Draw(sprite, new Vector2(spritepos.X + spriteWidth / 2, spritepos.Y + spriteHeight / 2), spriteRect, Color.White, rotation, origin, scale, SpriteEffects.None, Depth);
            }
            else if (mirrored)
            {
                // The riders are drawn unrotated at scale 1, with their depth 0.01 below the
                // horse's.
                spritebatch.Draw(HorseSprite, spritepos, spriteRect, Color.White, rotation, new Vector2(0, 0), scale, SpriteEffects.FlipHorizontally, Depth);
                spritebatch.Draw(Rider1Sprite, new Vector2(objectRect.X, objectRect.Y), Rider1SpriteRect, Color.White, 0.0f, new Vector2(0, 0), 1.0f, SpriteEffects.FlipHorizontally, Depth-0.01f);
                if (hasSecondRider)
                {
                    spritebatch.Draw(Rider2Sprite, new Vector2(Rider2Hitbox.X, Rider2Hitbox.Y), Rider2SpriteRect, Color.White, 0.0f, new Vector2(0, 0), 1.0f, SpriteEffects.FlipHorizontally, Depth - 0.01f);
                }
            }
            else
            {
                spritebatch.Draw(HorseSprite, spritepos, spriteRect, Color.White, rotation, new Vector2(0, 0), scale, SpriteEffects.None, Depth);
                spritebatch.Draw(Rider1Sprite, new Vector2(objectRect.X, objectRect.Y), Rider1SpriteRect, Color.White, 0.0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, Depth-0.01f);
                if (hasSecondRider)
                {
                    spritebatch.Draw(Rider2Sprite, new Vector2(Rider2Hitbox.X, Rider2Hitbox.Y), Rider2SpriteRect, Color.White, 0.0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, Depth - 0.01f);
                }
            }
            mirrored = false;
        }
    }
}
