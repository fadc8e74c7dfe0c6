/*
 * Implements an enemy that follows a ball vertically and jumps aside when the ball comes close.
 * Each Update, while it has HP and is alerted, it moves toward the ball along Y only when the ball
 * is to its left. It starts a jump when the ball is within 200 horizontally but more than 100 away
 * vertically, and ends the jump when JumpTime passes. A movement loop then steps the position
 * speed times. Each step tests the player's foot box and collidable hit objects on each axis and
 * undoes blocked moves, before the rectangles and center are synced to the final position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace JohnnyOutlaw
{
    class PongBoss : Enemies
    {
        #region VarDeclarations
        /// <summary>
        /// Ball whose center the boss tracks; it is read on every Update.
        /// </summary>
        Bullet PongBall;
        #endregion

        public PongBoss(ref SpriteHolder sprites, Vector2 pos, Vector2 OMT, ref EventHolder events, ref Bullet pongBall)
        {
            eventHolder = events;
            canBeKicked = false;
            HP = 1;
            Sprites = sprites;
            rotation = 0;
            PongBall = pongBall;

            #region VarDeclarations
            spriteSheetScaleX = 4;          // Number of sprite columns in sheet
            spriteSheetScaleY = 5;          // Number of sprite rows in sheet
            direction = 0;                  // Facing direction
            position = pos + OMT;           // Current Position
            lastposition = pos + OMT;       // Position last update
            posLastUpdate = position;
            FixedPosition = pos + OMT;      // Fixed Position(non-ajusting)
            Loaded = true;                  // Simple boolean for gun loading
            rand = new Random();            // Random number generator (for movement)
            reloadtimeup = 0;               // Time Shooter must wait to shoot again
            DodgeTimer = 0;                 // Time Shooter must wait to dodge again
            animationTimer = 0;             // Resets timer for animation update
            originalMovementTrack = OMT;    // Movement offset based on the ground (moving level)
            #endregion

            #region SpriteDeclarations
            sprite = sprites.longrange;
            bulletSprite = sprites.enemyBullet;
            #endregion

            #region SpeedDeclarations
            speedDefault = 2;              // Movement Speed Each Update
            speed = speedDefault;
            reloadtime = 4;              // Time Between Shots
            JumpSpeed = 4;                 // Dodge Movement Speed Each Update
            JumpTimeConst = 1;             // Dodge Distance Per Jump
            DodgeTimerConst = 0;            // Time Between Dodges
            CantCollide = false;            // True when dodging; enemy cannot be hit during jump;
            defaultJumpSpeed = JumpSpeed;   // Default Dodge Speed
            DefaultJumpTimeConst = JumpTimeConst;
            #endregion

            #region PositionDeclarations
            // Frame size is the sheet divided into 4 columns and 5 rows, so a 400 by 500 sheet
            // gives 100 by 100 frames.
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            // This later assignment is the one that holds, so the boss starts with CantCollide
            // true; ending a jump sets it false.
            CantCollide = true;
            #endregion

            #region RectangleDeclarations
            // Creates necessary rectangles (for collision)
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            // Collision uses the bottom 30% of the frame: for a 100-tall frame the rectangle
            // starts 70 below the top and is 30 tall.
            CollisionRect = new
                Rectangle((int)position.X, (int)(position.Y + spriteHeight * .7), (int)(spriteWidth), (int)(spriteHeight * .3));
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            CouldCollideY = CollisionRect;

            // Look-ahead rectangles are stretched to three object widths, CouldCollideY in height,
            // to spot objects before contact.
            CouldCollideX.Width = ((int)(objectRect.Width) * 3);
            CouldCollideY.Height = ((int)(objectRect.Width) * 3);
            #endregion
        }

        #region Update
        // Called Each Update
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets,
             ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground,
        List<Enemies>EnemyList)
        {
            JohnnyPos = Johnny.center;
            // Steering and jump handling run only while the boss has HP and is alerted; the
            // movement loop below runs regardless.
            if (HP > 0 && alerted)
            {
                if (pauseDestination == true)
                {
                    velocity = Vector2.Zero;
                }
                // When the ball is to the left, Move aims at it but the X part of the velocity is
                // dropped, so the boss only slides vertically; otherwise it stands still.
                if (isJumping != true)
                {
                    if (PongBall.center.X < center.X)
                    {
                        Move(PongBall.center);
                        velocity.X = 0;
                    }
                    else
                    {
                        velocity = Vector2.Zero;
                    }
                    // The test also passes whenever the ball is to the right, since the difference
                    // is then negative. Example: boss at (600, 300) and ball at (450, 450) give
                    // 150 < 200 and a vertical gap of 150 > 100. The boss is above the ball, so
                    // JumpStart(0, true) runs.
                    if (center.X - PongBall.center.X < 200)
                    {
                        if (Math.Abs(center.Y - PongBall.center.Y) > 100)
                        {
                            if (center.Y < PongBall.center.Y)
                            {
                                JumpStart(0, true);
                            }
                            else
                            {
                                JumpStart(1, true);
                            }
                        }
                    }

                }
                // A jump ends once gameTime reaches JumpTime, restoring speed, loading, collision
                // and the dodge cooldown.
                if (isJumping == true)
                {
                    if (gameTime >= JumpTime)
                    {
                        isJumping = false;
                        JumpTimerSet = false;
                        CantCollide = false;
                        CanDodge = false;
                        DodgeTimer = gameTime + DodgeTimerConst;
                        Loaded = true;
                        speed = speedDefault;
                        pauseDestination = false;
                    }
                }
            }
            if (hasDestination)
            {
                DestinationUpdate(movementTrack, gameTime);
            }
            setSight();

            #region MovementLoop
            // Speed is a step count: with speedDefault 2 the boss moves by velocity twice per
            // Update, re-testing collisions after each step.
            for (int i = 0; i < speed; i++)
            {
                #region baseCollisionsReset

                isCollidingUp = false;
                isCollidingDown = false;
                isCollidingLeft = false;
                isCollidingRight = false;

                couldCollideXleft = false;
                couldCollideXright = false;

                couldCollideYup = false;
                couldCollideYdown = false;
                #endregion

                #region CollisionMovementSetup
                // Sets the position based on current velocity
                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;

                // Updates the position of the collision rectangles
                CollisionRect.X = (int)position.X;
                // Each axis is tested alone. CollisionRect pairs the new X with the previous Y,
                // and YCollisionRect pairs the previous X with the new Y, so a block on one axis
                // does not cancel movement on the other.
                CollisionRect.Y = (int)(lastposition.Y + spriteHeight * .7);

                // CouldCollideX starts one object width left of the previous position, so with its
                // triple width it reaches one width past each side.
                CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                CouldCollideX.Y = (int)(lastposition.Y + spriteHeight * .7);

                YCollisionRect.X = (int)lastposition.X;
                YCollisionRect.Y = (int)(position.Y + spriteHeight * .7);

                CouldCollideY.X = (int)lastposition.X;
                CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;
                #endregion

                #region CollisionTesting
                // A boss with no HP skips every collision test and moves freely.
                if (HP > 0)
                {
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
                    // A hit object with collision set that overlaps a test rectangle blocks that
                    // axis. Otherwise, an overlap with a look-ahead rectangle only records which
                    // side of the object's center the boss was on.
                    foreach (HitObjects o in HitObjects)
                    {
                        if (!isCollidingRight || !isCollidingLeft)
                        {
                            if (o.collision && o.objectRect.Intersects(CollisionRect))
                            {
                                if (velocity.X > 0)
                                    isCollidingRight = true;
                                else
                                    isCollidingLeft = true;
                            }
                            else if (!couldCollideXright || !couldCollideXleft)
                            {
                                if (CouldCollideX.Intersects(o.objectRect))
                                {
                                    if (lastposition.X < o.center.X)
                                        couldCollideXright = true;
                                    else if (lastposition.X > o.center.X)
                                        couldCollideXleft = true;
                                }
                            }
                        }
                        if (!isCollidingUp || !isCollidingDown)
                        {
                            if (o.collision && o.objectRect.Intersects(YCollisionRect))
                            {
                                if (velocity.Y > 0)
                                    isCollidingDown = true;
                                else
                                    isCollidingUp = true;
                            }
                            else if (!couldCollideYup || !couldCollideYdown)
                            {
                                if (CouldCollideY.Intersects(o.objectRect))
                                {
                                    if (lastposition.Y < o.center.Y)
                                        couldCollideYdown = true;
                                    else if (lastposition.Y > o.center.Y)
                                        couldCollideYup = true;
                                }
                            }
                        }
                    }
                }
                #endregion

                #region Pass/Cancel Collision Decision
                // A blocked step is undone by subtracting velocity again, and during a jump that
                // velocity component is also cleared. Example: velocity (0, 2) into an object
                // below moves Y down 2 and then back up 2.
                if (isCollidingUp && velocity.Y < 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping == true)
                        velocity.Y = 0;
                }
                else if (isCollidingDown && velocity.Y > 0)
                {
                    position.Y = position.Y - velocity.Y;
                    if (isJumping == true)
                        velocity.Y = 0;
                }
                if (isCollidingRight && velocity.X > 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping == true)
                        velocity.X = 0;
                }
                else if (isCollidingLeft && velocity.X < 0)
                {
                    position.X = position.X - velocity.X;
                    if (isJumping == true)
                        velocity.X = 0;
                }
                // Any contact ends a jump early.
                if (isCollidingDown || isCollidingLeft ||
                    isCollidingRight || isCollidingUp)
                {
                    JumpStop();
                    wasColliding = true;
                }
                else
                    wasColliding = false;
                #endregion

                // lastposition advances each step, so the next step's rectangles start from here.
                lastposition = position;
            }
            #endregion

            #region FinalRectUpdates
            // Rectangles and center are synced once after the loop, and wasCollidingJohnny is
            // cleared for the next Update.
            posLastUpdate = position;
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;
            CollisionRect.X = (int)position.X;
            CollisionRect.Y = (int)(position.Y + spriteHeight * .7);
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            wasCollidingJohnny = false;
            #endregion
        }
        #endregion
    }
}
