/*
 * Drives an enemy whose behaviour depends on how much health it has left. At full health it fires
 * one aimed shot each reload period. Once damaged it also walks toward the player. At or below a
 * third of its maximum health it jumps to dodge and fires a ten-shot fan that sweeps across and
 * back. It is bullet-proof except while stunned, so StunEnemy opens the only window in which
 * Update's bullet check lowers HP. Each Update runs the decisions and firing, then steps the
 * position through collision checks against the player's feet and the hit objects, then rebuilds
 * the rectangles, takes bullet hits and moves the health bar.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class BulletHellMel:Enemies
    {
        /// <summary>
        /// Length of a stun in gameTime units; StunEnemy adds it to the current time, so a stun
        /// started at 10 lasts until 13.
        /// </summary>
        double StunTime = 3;
        /// <summary>
        /// Player foot position captured when a burst starts; every later shot of that burst aims
        /// relative to it, so the fan does not follow the player while he moves.
        /// </summary>
        Vector2 oldJohnnyPos;

        /// <summary>
        /// Direction of the fan sweep: false while stepping from +15 toward -30 degrees, true while
        /// stepping back toward +30.
        /// </summary>
        bool ReverseShoot;
        /// <summary>
        /// While true the enemy is halted, and bulletProof is off, so the bullet check in Update
        /// can take HP.
        /// </summary>
        bool Stunned;
        
        /// <summary>
        /// gameTime at which Update ends the stun and restores bullet-proofing.
        /// </summary>
        double StunTimeUp;

        /// <summary>
        /// The spawn point is pos offset by OMT, and OMT is also kept as the original movement
        /// track.
        /// </summary>
        public BulletHellMel(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events)
        {
            eventHolder = events;
            canBeKicked = false;
            bulletProof = true;
            Sprites = sprites;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            MaxHP = health;
            direction = 0;
            position = pos + OMT;
            lastposition = pos + OMT;
            posLastUpdate = position;
            FixedPosition = pos + OMT;

            Loaded = true;
            rand = new Random();
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;

            originalMovementTrack = OMT;
            sprite = sprites.bushwhacker;
            bulletSprite = sprites.enemyBullet;
            speedDefault = 1;
            speed = speedDefault;
            reloadtime = 3;
            JumpSpeed = 4;
            JumpTimeConst = 1;
            DodgeTimerConst = 6;
            aimerTimeConst = 4;
            CantCollide = false;
            NotHostageable = true;

            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;

            // The sheet holds 4 columns and 5 rows, so a 400x500 sheet gives 100x100 frames.
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;

            // The bar is two frames wide; Update places it at center.X - spriteWidth so it sits
            // centered over the sprite.
            healthBar = new HealthBar(health, spriteWidth * 2, 10, sprites);
            HP = health;
           

            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);

            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;

            BGheight = events.BGheight();
            // Draw depth comes from the Y of the frame's bottom edge, where the feet are.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);


            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // Collision uses only the bottom 30 percent of the frame, a foot band: for a
            // 100-pixel-tall frame it starts 70 pixels down and is 30 pixels tall.
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * 0.7), spriteWidth, (int)(spriteHeight * 0.3));
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // Widened look-ahead boxes. Update shifts CouldCollideX one width to the left so it
            // reaches one width past each side, and shifts CouldCollideY up by one height.
            CouldCollideX.Width = objectRect.Width*3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;

        }




        /// <summary>
        /// The stun length comes from StunTime and counts from gameTime. Lifting bulletProof is
        /// what lets the bullet loop at the end of Update take HP.
        /// </summary>
        public override void StunEnemy(double gameTime, double duration)
        {
            StunTimeUp = StunTime + gameTime;
            Stunned = true;
            bulletProof = false;
        }



        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets,
                                        ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {

            // Center is refreshed before any aiming, so the distance checks and the firing point
            // use this frame's position.
            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);

            // The player is tracked by the center of his foot box, the same foot-level reference
            // the collision pass uses.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);

           

            // Stun expiry, movement decisions and firing run only while the enemy is alive and
            // alerted. The movement and collision pass below runs either way, so any velocity left
            // over still applies.
            if (HP > 0 && alerted)
            {
                if (Stunned)
                {
                    // The stun ends once gameTime reaches StunTimeUp, and bullet-proofing returns
                    // at the same moment.
                    if (gameTime >= StunTimeUp)
                    {
                        Stunned = false;
                        bulletProof = true;
                    }
                }

        
                // Low-health phase: the enemy closes in only while the player's feet are more than
                // 300 pixels from its center, and otherwise halts.
                if(HP < MaxHP/3)
                {
                    if (!Stunned && !isJumping) 
                    {
                        if (Vector2.Distance(JohnnyPos, center) > 300)
                        {
                            // Move is re-aimed at the player's current feet at most once per
                            // aimerTimeConst (4) units of gameTime, and not while targetAcquired
                            // is set.
                            if (aimerTime <= gameTime && !targetAcquired)
                            {
                                aimerTime = gameTime + aimerTimeConst;
                                Move(JohnnyPos);
                            }
                        }
                        else
                        {
                            moving = false;
                            velocity = Vector2.Zero;
                        }
                    }
                    else if (Stunned) 
                    {
                        moving = false;
                        velocity = Vector2.Zero;
                    }
                }
                else if (HP < MaxHP && !Stunned && !isJumping)
                {
                    // Damaged but not below a third: the enemy chases the player at any distance,
                    // re-aimed on the same timer.
                    if (aimerTime <= gameTime && !targetAcquired)
                    {
                        aimerTime = gameTime + aimerTimeConst;
                        Move(JohnnyPos);
                    }
                }
                else if (Stunned) 
                {
                    // At full health this branch only halts a stunned enemy; otherwise velocity is
                    // left as it is.
                    velocity = Vector2.Zero;
                }
                Jump(gameTime);

                // Loaded is recomputed every frame and is true only when the reload time has
                // passed and no burst is in progress.
                Loaded = false;
                if (gameTime >= reloadtimeup && !fired)
                {
                    Loaded = true;
                }

                // Bullets spawn from the sprite's center.
                FixedPosition = center;


                // Above a third of MaxHP the enemy fires one shot straight at the player's center
                // each reloadtime (3) units. The thresholds differ by one case: with MaxHP 30 and
                // HP exactly 10, movement follows the damaged branch above, but firing falls to
                // the fan bursts below.
                if (HP > MaxHP / 3)
                {
                    if (Loaded)
                    {
                        // reloadtimeup is moved forward before firing, so the next frame's Loaded
                        // check fails until the reload ends.
                        reloadtimeup = gameTime + reloadtime;
                        Loaded = false;
                        FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, Johnny.center, false, 1, movementTrack, gameTime));
                    }
                }

                else if (!(HP > MaxHP/3))
                {
                    // Dodging is allowed once DodgeTimer has passed, or at zero HP.
                    if (DodgeTimer < gameTime||HP == 0)
                    {
                        CanDodge = true;
                    }

                    // Starting a dodge jump clears the burst state, so a burst cut short by a
                    // dodge starts again from its first shot afterwards. rand.Next(0,3) passes 0,
                    // 1 or 2 to JumpStart.
                    if (!isJumping && CanDodge)
                    {
                        reloadtimeup = gameTime + reloadtime;
                        ReverseShoot = false;
                        fired = false;
                        Loaded = false;
                        JumpStart(rand.Next(0,3),true);
                        CantCollide = false;

                    }

                    // First shot of a burst: the player's feet are snapshotted, and the aim point
                    // is rotated 30 degrees about the firing point. With the player 100 pixels to
                    // the right, the offset (100, 0) becomes about (86.6, 50), so the bullet heads
                    // for center + (86.6, 50).
                    if (!fired&&!isJumping)
                    {
                        fired = true;
                        oldJohnnyPos = JohnnyPos;
                        targetPos = JohnnyPos - FixedPosition;
                        targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(30)));
                        targetPos = targetPos + FixedPosition;
                        FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                        // fireNumber 0 makes the next shot, 0.2 units later, the +15 degree one.
                        fireNumber = 0;
                        targetTimer = gameTime + .2;
                    }

                    if (fired)
                    {
                        // Shots in a burst are spaced by targetTimer. The full sequence is +30 at
                        // the start, then +15, 0, -15, -30, a 0.6 pause, -30 again, -15, 0, +15
                        // and +30: ten bullets in all, after which case -1 ends the burst.
                        if (gameTime >= targetTimer)
                        {
                            switch (fireNumber)
                            {
                                // Last shot of the return sweep. Clearing fired and ReverseShoot
                                // lets the next !fired check start a fresh burst.
                                case -1:
                                    targetPos = oldJohnnyPos - FixedPosition;
                                    targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(30)));
                                    targetPos = targetPos + FixedPosition;
                                    FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                                    reloadtimeup = gameTime + reloadtime;
                                    ReverseShoot = false;
                                    fired = false;
                                    Loaded = false;
                                    
                                    
                                    break;



                                case 0:
                                    targetPos = oldJohnnyPos - FixedPosition;
                                    targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(15)));
                                    targetPos = targetPos + FixedPosition;
                                    FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                                    targetTimer = gameTime + .2;
                                    // The forward sweep steps on to the straight shot; the return
                                    // sweep goes to case -1.
                                    if (!ReverseShoot)
                                    {
                                        fireNumber++;
                                    }
                                    else { fireNumber = -1; }
                                    break;

                                case 1:
                                    // The middle shot aims straight at the snapshotted position,
                                    // with no rotation.
                                    targetPos = oldJohnnyPos;
                                    FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                                    targetTimer = gameTime + .2;
                                    if (!ReverseShoot)
                                    {
                                        fireNumber++;
                                    }
                                    else { fireNumber = 0; }
                                    break;

                                case 2:

                                    targetPos = oldJohnnyPos - FixedPosition;
                                    targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-15)));
                                    targetPos = targetPos + FixedPosition;
                                    FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                                    targetTimer = gameTime + .2;
                                    if (!ReverseShoot)
                                    {
                                        fireNumber++;
                                    }
                                    else { fireNumber = 1; }
                                    break;

                                case 3:
                                    targetPos = oldJohnnyPos - FixedPosition;
                                    targetPos = Vector2.Transform(targetPos, Matrix.CreateRotationZ(MathHelper.ToRadians(-30)));
                                    targetPos = targetPos + FixedPosition;
                                    FiredBullets.Add(new Bullet(bulletSprite, FixedPosition, targetPos, false, 1, movementTrack, gameTime));
                                    // On the forward pass fireNumber stays 3, so after a 0.6 pause
                                    // this case fires -30 once more. With ReverseShoot now true,
                                    // that repeat starts the return sweep at case 2.
                                    if (!ReverseShoot)
                                    {
                                        targetTimer = gameTime + .6;
                                        fireNumber = 3;
                                    }
                                    else
                                    {
                                        targetTimer = gameTime + .2;
                                        fireNumber = 2;
                                    }
                                    ReverseShoot = true;
                                    break;
                            }
                        }

                    }
                }
            }

            // Destination movement runs whether or not the decision block ran this frame.
            if (hasDestination)
            {
                DestinationUpdate(movementTrack, gameTime);
            }
            setSight();

            // speed sets the number of movement substeps per frame. Each pass adds the full
            // velocity once and checks collisions, so speed 3 moves three velocity steps, each
            // tested separately.
            for (int a = 0; a < speed; a++)
            {

                // All flags restart each substep, so only this step's contacts count.
                isCollidingUp = false;
                isCollidingDown = false;
                isCollidingLeft = false;
                isCollidingRight = false;
                couldCollideXleft = false;
                couldCollideXright = false;
                couldCollideYup = false;
                couldCollideYdown = false;
                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;

                // CollisionRect takes the new X with the previous Y, and YCollisionRect takes the
                // previous X with the new Y. This tests horizontal and vertical blocking
                // separately, so a wall stops only the axis that hit it.
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(lastposition.Y + (spriteHeight * 0.7));

                CouldCollideX.X = (int)(lastposition.X) - objectRect.Width;
                CouldCollideX.Y = (int)(lastposition.Y + (spriteHeight * 0.7));

                YCollisionRect.X = (int)lastposition.X;
                YCollisionRect.Y = (int)(position.Y + (spriteHeight * 0.7));

                CouldCollideY.X = (int)(lastposition.X);
                CouldCollideY.Y = (int)(lastposition.Y) - objectRect.Height;




                if (HP > 0 && !CantCollide)
                {

                    // Touching the player's feet blocks movement like a solid object, on the axis
                    // and side given by the velocity's sign; zero velocity sets no side.
                    if (Johnny.FootCollision.Intersects(CollisionRect))
                    {
                        wasCollidingJohnny = true;
                        // Johnny is to the right of hitobject
                        if (velocity.X > 0)
                        {
                            isCollidingRight = true;
                        }
                        // Johnny is to the left of the hitobject
                        else if (velocity.X < 0)
                        {
                            isCollidingLeft = true;
                        }
                    }
                    if (Johnny.FootCollision.Intersects(YCollisionRect))
                    {
                        wasCollidingJohnny = true;
                        // Johnny is to the top of the hitobject
                        if (velocity.Y > 0)
                        {
                            isCollidingDown = true;
                        }
                        // Johnny is to the bottom of the hitobject
                        else if (velocity.Y < 0)
                        {
                            isCollidingUp = true;
                        }
                    }


                    // Solid objects that overlap the moved boxes set the blocking flags. With zero
                    // X velocity such an object is marked on the left. Any other object inside the
                    // look-ahead boxes sets a could-collide flag according to which side of its
                    // center the last position lies.
                    foreach (HitObjects theObject in HitObjects)
                    {
                        // if we haven't collided with an object on the left or right yet then check again
                        if (!(isCollidingRight && isCollidingLeft))
                        {
                            if (theObject.collision && theObject.objectRect.Intersects(CollisionRect))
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
                            else if (!(couldCollideXright && couldCollideXleft))
                            {
                                if (CouldCollideX.Intersects(theObject.objectRect))
                                {
                                    if (lastposition.X < theObject.center.X)
                                    {
                                        couldCollideXright = true;
                                    }
                                    else if (lastposition.X > theObject.center.X)
                                    {
                                        couldCollideXleft = true;
                                    }
                                }
                            }
                        }
                        // if we haven't collided with an object on the bottom or top yet then check again
                        if (!(isCollidingUp && isCollidingDown))
                        {
                            if (theObject.collision && theObject.objectRect.Intersects(YCollisionRect))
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
                            else if (!(couldCollideYup && couldCollideYdown))
                            {
                                if (CouldCollideY.Intersects(theObject.objectRect))
                                {
                                    if (lastposition.Y < theObject.center.Y)
                                    {
                                        couldCollideYdown = true;
                                    }
                                    else if (lastposition.Y > theObject.center.Y)
                                    {
                                        couldCollideYup = true;
                                    }
                                }
                            }

                        }

                    }

                }

                // A blocked axis is undone by subtracting this step's velocity, which puts that
                // coordinate back where it was. The velocity component is zeroed only during a
                // jump, so a walking enemy keeps its velocity against the obstacle.
                if (isCollidingUp && velocity.Y < 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping)
                        velocity.Y = 0;
                }
                else if (isCollidingDown && velocity.Y > 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping)
                        velocity.Y = 0;

                }

                if (isCollidingRight && velocity.X > 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping)
                        velocity.X = 0;
                }
                else if (isCollidingLeft && velocity.X < 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping)
                        velocity.X = 0;
                }
                // Any contact ends a jump through JumpStop and sets wasColliding.
                if (!(isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp))
                {
                    wasColliding = false;
                }
                else
                {
                    JumpStop();
                    wasColliding = true;
                }

                // lastposition advances each substep, so the next substep's boxes start from here.
                lastposition = position;
            }

            posLastUpdate = position;


            // Rectangles and center are rebuilt from the final position for drawing and for the
            // bullet check.
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;

            CollisionRect.X = (int)position.X;
            CollisionRect.Y = (int)(position.Y + spriteHeight * .7);



            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);

            shot = false;
            // Player bullets count only while bulletProof is off, which StunEnemy sets and stun
            // expiry undoes. Each live good bullet that overlaps the full frame rectangle is
            // consumed and removes one HP. With HP 1 and two such bullets, the first takes it to 0
            // and the second is left alive.
            if (!bulletProof)
            {
                foreach (Bullet theBullet in FiredBullets)
                {
                    if (theBullet.Good && theBullet.alive == true)
                    {
                        if (HP > 0 && theBullet.bulletRect.Intersects(objectRect))
                        {
                            ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                            theBullet.alive = false;
                            shot = true;
                            HP--;
                        }
                    }

                }
            }
            checkAlive(ref Events);
            // A kick resets the reload timer, blocks dodging and knocks the enemy back from the
            // player's feet.
            if (isHit)
            {
                ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);
                isHit = false;
                if (isKicked)
                {
                    reloadtimeup = gameTime + reloadtime;
                    CanDodge = false;
                    KickKnockBack(JohnnyPos, 4, JumpTimeConst);
                    isKicked = false;
                }
            }
            // The bar's left edge is one frame width left of center, at the sprite's top.
            healthBar.Update(new Vector2(center.X - spriteWidth, position.Y), gameTime, Depth, HP);

            // Cleared at the end, so the next frame's collision pass sets it afresh.
            wasCollidingJohnny = false;
        }


    }
}
