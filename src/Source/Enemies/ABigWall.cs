/*
 * Implements a one-HP enemy that acts as a moving barrier: bullets that hit it are consumed
 * without harming it, and the explosion, fist, shotgun and rifle checks do nothing. Each Update
 * moves it by its velocity speed times. Each step tests separate horizontal and vertical foot
 * boxes against the player's foot box and backs out of any axis that collides. During each step it
 * also takes 10 HP from any other non-prickle-resistant enemy whose hit box overlaps its foot box.
 * The wasCollidingJohnny flag ties the movement loop to the block that throws the player back and
 * switches the controls mode, and it is cleared at the end of every Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class ABigWall : Enemies
    {

        List<Enemies> theEnemies;
        Controls theControls;
        /// <summary>
        /// The list passed in is kept as is, so the wall also checks enemies added to it later.
        /// </summary>
        public ABigWall(ref MySprite Sprite, ref SpriteHolder sprites, int Speed, Vector2 pos, Vector2 OMT, ref EventHolder events, ref List<Enemies> Enemies, ref Controls Contrls)
        {
            eventHolder = events;
            canBeKicked = false;
            // Update consumes bullets that hit the wall without lowering this HP.
            HP = 1;
            MaxHP = 1;
            theControls = Contrls;
            theEnemies = Enemies;
            rotation = 0;
            // Position, last position and fixed position all start at pos plus the level offset
            // OMT.
            position = pos + OMT;
            lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            NotHostageable = true;
            bulletProof = true;
            prickleResistant = true;

            SpriteSheet = new MySprite(Sprite);
            bulletSprite = sprites.enemyBullet;
            speedDefault = Speed;
            speed = speedDefault;
            reloadtime = 3;
            JumpSpeed = 5;
            JumpTimeConst = 99;
            DodgeTimerConst = 1.5;
            aimerTimeConst = 1.5;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);
            origin.X = (spriteWidth / 2);
            origin.Y = (spriteHeight / 2);
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);

            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // The look-ahead boxes are stretched to three times the hit box width; both use
            // objectRect.Width.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
        }
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref System.Collections.Generic.List<Bullet> FiredBullets, ref System.Collections.Generic.List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, System.Collections.Generic.List<Enemies> EnemyList)
        {
            if (hasDestination && HP > 0)
            {
                DestinationUpdate(movementTrack, gameTime);
            }
            setSight();
            // When the flag is set, an enemy bullet is spawned at the player's position and the
            // player is knocked back from the wall's center. The controls then switch to mode 4
            // with their current LevelSelect, and the player jumps.
            if (wasCollidingJohnny)
            {
                FiredBullets.Add(new Bullet(bulletSprite, JohnnyPos, false, 1, false));
                Johnny.KickKnockBack(center);
                theControls.SetMode(4, theControls.LevelSelect);
                Johnny.Jump(gameTime);
            }
            // The move is repeated speed times so that collisions are tested at each
            // single-velocity step. For example, speed 3 with velocity (2, 0) moves up to 6 pixels
            // in three tested steps.
            for (int i = 0; i < speed; i++)
            {
                // The flags are reset every step, so a side counts as blocked only by contact
                // found in that step.
                isCollidingUp = false; isCollidingDown = false; isCollidingLeft = false; isCollidingRight = false;
                couldCollideXleft = false; couldCollideXright = false; couldCollideYup = false; couldCollideYdown = false;
                position.X = position.X + velocity.X;
                position.Y = position.Y + velocity.Y;
                // The X box uses the new X with the old Y, and the Y box uses the old X with the
                // new Y. This way a collision is assigned to one axis, and only that axis is
                // undone.
                CollisionRect = SpriteSheet.FootBox(new Vector2(position.X,lastposition.Y));
                CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                CouldCollideX.Y = CollisionRect.Y;
                YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                CouldCollideY.X = (int)lastposition.X;
                CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;
                    if (HP > 0 && !CantCollide)
                    {
                        // A side is flagged only when the velocity on that axis is non-zero, but
                        // contact with the player's foot box sets wasCollidingJohnny either way.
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
                    }

                    foreach (Enemies j in theEnemies)
                    {
                        // Damage is applied on every step of overlap, so an enemy that overlaps
                        // for all three steps at speed 3 loses 30 HP in one Update. The wall
                        // itself and prickle-resistant enemies are skipped.
                        if (this != j && j.prickleResistant == false && j.objectRect.Intersects(CollisionRect))
                        
                        {
                            j.HP -= 10;
                            // checkAlive, isHit and isKicked are applied only to enemies that are
                            // still alive after the HP cut.
                            if (j.alive)
                            {
                                j.checkAlive(ref Events);
                                j.isHit = true;
                                j.isKicked = true;
                            }
                        }
                    }

                    // Each blocked axis is undone by subtracting that step's velocity. Velocity is
                    // zeroed only while jumping; otherwise the same move is tried again on the
                    // next step.
                    if (isCollidingUp)
                    {
                        if (velocity.Y < 0)
                        {
                            position.Y = position.Y - velocity.Y;
                            if (isJumping)
                                velocity.Y = 0;
                        }
                    }
                    if (isCollidingDown)
                    {
                        if (velocity.Y > 0)
                        {
                            position.Y = position.Y - velocity.Y;
                            if (isJumping)
                                velocity.Y = 0;
                        }
                    }
                    if (isCollidingRight)
                    {
                        if (velocity.X > 0)
                        {
                            position.X = position.X - velocity.X;
                            if (isJumping)
                                velocity.X = 0;
                        }

                    }
                    if (isCollidingLeft)
                    {
                        if (velocity.X < 0)
                        {
                            position.X = position.X - velocity.X;
                            if (isJumping)
                                velocity.X = 0;
                        }

                    }

                    // Any blocked side ends a jump and records wasColliding for this step; the
                    // value from the last step is what remains after the loop.
                    if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                    {
                        JumpStop();
                        wasColliding = true;
                    }
                    else
                    {
                        wasColliding = false;
                    }
                    lastposition = position;
            }

            posLastUpdate = position;
            // Hit box, foot box and center are rebuilt from the final position; center is the foot
            // box center, not the sprite center.
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            center.X = CollisionRect.Center.X;
            center.Y = CollisionRect.Center.Y;

            foreach (Bullet i in FiredBullets)
            {
                // Only player bullets or bullets flagged hitsEnemies count. Each one touching the
                // hit box fires the EnemyisShot event and is marked not alive, with no HP change.
                if ((i.Good || i.hitsEnemies) && i.alive)
                {
                    if (i.bulletRect.Intersects(objectRect))
                    {
                        ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);
                        i.alive = false;
                    }
                }
            }

            checkAlive(ref Events);
            wasCollidingJohnny = false;
        }
        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            SpriteSheet.Draw(position, Depth, 0.0f, Vector2.Zero, spritebatch,  gameTime);
        }

        /// <summary>
        /// Explosions have no effect on the wall.
        /// </summary>
        public override void CheckExplosion(Vector2 center, int ExplosionDamage, int jumpspeed, double jumpTime, ref EventHolder events)
        {
        }

        /// <summary>
        /// Fist bullets never register a hit.
        /// </summary>
        public override bool CheckFistBullet(Bullet bullet)
        {
            return false;
        }
        /// <summary>
        /// Shotgun hits are ignored.
        /// </summary>
        public override void CheckShotgunHit(double gameTime, Vector2 JohnnyCenter)
        {
        }
        /// <summary>
        /// Rifle hits are ignored.
        /// </summary>
        public override void CheckRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
        }
    }
}
