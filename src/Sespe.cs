/*
 * A melee enemy that, once alerted, curves toward the player, jumps in when farther than 600 away,
 * and on contact holds both itself and the player still for HoldTime seconds before jumping away.
 * Bullets drain FakeHP instead of HP. Emptying FakeHP refills it and stuns the enemy for four
 * seconds, and only laser hits taken while stunned remove real HP, one point each. When HP reaches
 * zero, Update runs a timed blink-and-remove sequence. Draw grows the sprite with distance from
 * the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;


namespace JohnnyOutlaw
{
    class Sespe : MeleeEnemy
    {
        /// <summary>
        /// True while the enemy is gripping the player. It is set on contact and cleared when
        /// HoldTimer passes or when a stun breaks the hold.
        /// </summary>
        bool Holding;
        /// <summary>
        /// Game time at which the current stun ends; set to four seconds after the stun starts.
        /// </summary>
        double StunTimer;
        /// <summary>
        /// Game time at which the current hold ends.
        /// </summary>
        double HoldTimer;
        /// <summary>
        /// Damage pool that bullets reduce in place of HP. Reaching zero causes a stun and a refill
        /// from FakeHPMax, never death.
        /// </summary>
        int FakeHP;
        int FakeHPMax;
        /// <summary>
        /// Seconds of a hold, passed both to the player's and to this enemy's StopMovement.
        /// </summary>
        double HoldTime = 2;
        public Sespe(ref SpriteHolder sprites, int health, int fakeHP, Vector2 pos, Vector2 OMT, ref EventHolder events)
        {
            UpdateNoMatterWhat = true;
            eventHolder = events;
            CantSee = true;
            canBeKicked = false;
            this.Sprites = sprites;
            sightDistance = 320;
            soundDistance = 300;
            this.rotation = 0f;
            this.spriteSheetScaleX = 4;
            this.spriteSheetScaleY = 5;
            HP = health;
            MaxHP = HP;
            FakeHP = fakeHP;
            FakeHPMax = FakeHP;
            // The spawn point is pos offset by OMT, and the same value seeds lastposition and
            // FixedPosition.
            this.position = pos + OMT;
            this.lastposition = pos + OMT;
            FixedPosition = pos + OMT;
            Loaded = true;
            rand = new Random();
            sightcounter = rand.Next(60);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            NotHostageable = true;
            prickleResistant = true;

            // The player, background and HitObjects collision block in Update runs only while
            // CantCollide is false.
            CantCollide = true;
            CantCollideEver = true;

            SpriteSheet = sprites.Sespe;
            bulletSprite = sprites.enemyBullet;
            speedDefault = 4;
            this.speed = speedDefault;   //affects animation rate
            this.JumpSpeed = 6;   //affects how fast they travel when jumping
            this.JumpTimeConst = 0.5;  //affects how long enemy takes off using the Jump() method, use 1.2 for enemies with 5 speed
            this.DodgeTimerConst = 1.5; //affects how often the enemy jumps away from bullets
            aimerTimeConst = 0.2;//affects how long the enemy waits

            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            if (SpriteSheet == null)
            {
                // Without a sprite sheet the texture is split into a 4-by-5 grid, and the foot box
                // is the bottom 30% of a frame. For example, a 400x500 texture gives 100x100
                // frames with a foot box at y+70, 30 high.
                spriteWidth = sprite.Width / spriteSheetScaleX;
                spriteHeight = sprite.Height / spriteSheetScaleY;
                objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
                CollisionRect = new Rectangle((int)position.X, (int)(position.Y + (spriteHeight * .7)), spriteWidth, (int)(spriteHeight * .3));
                spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            }
            else
            {
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
                spriteWidth = SpriteSheet.Width;
                spriteHeight = SpriteSheet.Height;
            }

            healthBar = new HealthBar(HP, spriteWidth, 10, sprites);

            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);

            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;

            BGheight = events.BGheight();

            // Draw depth follows the bottom edge of the hit box, so objects lower on screen are
            // ordered by their feet.
            Depth = eventHolder.FindDepth(objectRect.Y + objectRect.Height);

            // Look-ahead boxes for near-miss detection. Both are sized from three times the hit
            // box width, the X box in width and the Y box in height.
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            CouldCollideX.Width = (objectRect.Width) * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = (objectRect.Width) * 3;


            ID = -1;



        }
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets,
            ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {

            //separate Blinking/death func
            if (HP <= 0 && !blinking)
            {
                if (!blinkTimerSet)
                {
                    blinkTimer = gameTime + 2;
                    blinkTimerSet = true;
                }
                else if (blinkTimer <= gameTime && !isJumping)
                {
                    blinking = true;
                    deathTimer = gameTime + .7;
                    deathTimerSet = true;
                    CantCollideEver = true;
                    CantCollide = true;
                    CantCollideJohnny = true;
                    canBeKicked = false;
                    CanDodge = false;
                    blinkTimer = gameTime + 0.1;
                }
            }
            if (blinking)
            {
                // Visibility toggles every 0.1 s, giving about seven flashes before removal.
                if (blinkTimer <= gameTime)
                {
                    blinkTimer = gameTime + 0.1;
                    visible = !visible;
                }
            }
            if (deathTimerSet)
            {
                if (deathTimer <= gameTime)
                {
                    alive = false;
                    RemoveThis = true;
                }
            }


            // Target point is the center of the player's foot box, truncated to whole pixels.
            JohnnyPos = new Vector2((int)Johnny.FootCollision.Center.X, (int)Johnny.FootCollision.Center.Y);

            if (!cantAlert) //cant see = used when not alert
            {
                // Dodging is re-enabled once DodgeTimer has passed, or whenever HP is exactly
                // zero.
                if (DodgeTimer < gameTime || HP == 0)
                    CanDodge = true;
                // The chase and hold logic runs only while both HP and FakeHP are positive, and
                // the inner block also requires no jump and no stun.
                if (HP > 0 && FakeHP > 0)
                {
                    Jump(gameTime);
                    if (alerted)
                    {

                        if (!isJumping && !Stunned)
                        {
                            // Beyond 600 pixels the enemy jumps toward the player and stops
                            // curving.
                            if (Vector2.Distance(JohnnyPos, center) > 600)
                            {
                                isCurving = false;
                                JumpStart(JohnnyPos);
                            }
                            else
                            {
                                // While curving, aimerTime keeps being pushed aimerTimeConst (0.2
                                // s) ahead, so once a curve ends the enemy waits up to 0.2 s
                                // before curving again.
                                if (isCurving && !Holding)
                                    aimerTime = gameTime + aimerTimeConst;
                            }

                            if (!Holding && (isCurving || (!isCurving && gameTime >= aimerTime)))
                            {
                                MoveCurve(JohnnyPos, 0.5f);
                            }

                            // Contact recorded during the previous frame's movement starts a hold.
                            // Holding is set first so later frames do not restart the timers.
                            if (wasCollidingJohnny)
                            {
                                if (!Holding)
                                {
                                    isCurving = false;
                                    Holding = true;
                                    HoldTimer = gameTime + HoldTime;
                                    Johnny.StopMovement(HoldTime, gameTime);
                                    StopMovement(gameTime, HoldTime);
                                    velocity = Vector2.Zero;
                                }

                            }
                            // When the hold expires the enemy jumps away; rand.Next(0, 3) yields
                            // 0, 1 or 2.
                            if (Holding && gameTime >= HoldTimer)
                            {
                                Holding = false;
                                JumpStart(rand.Next(0, 3), true);
                            }
                        }
                    }
                }


            }
            if (hasDestination && HP > 0)
            {
                DestinationUpdate(movementTrack, gameTime);
            }


            setSight();
            SoundDetection(ref Events, gameTime);
            // Movement is applied in speed single-velocity steps (four by default), and all
            // collision flags are cleared at the start of every step.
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


                // The X probe uses the new X with the old Y, and the Y probe uses the old X with
                // the new Y. Each axis is judged separately, so only a blocked axis gets undone.
                if (SpriteSheet == null)
                {
                    CollisionRect.X = (int)position.X;
                    CollisionRect.Y = (int)(lastposition.Y + (spriteHeight * .7));

                    CouldCollideX.X = (int)lastposition.X - objectRect.Width;
                    CouldCollideX.Y = (int)(lastposition.Y + (spriteHeight * .7));


                    YCollisionRect.X = (int)lastposition.X;
                    YCollisionRect.Y = (int)(position.Y + (spriteHeight * .7));


                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - objectRect.Height;
                }
                else
                {
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = (CollisionRect.Y);

                    //for the Y
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;

                }


                //checks all collisions in terms of background and BG objects
                //sets the corrosponding isColliding bools to true


                if (HP > 0)
                {
                    if (!CantCollide)
                    {
                        // Touching the player records the contact for the hold check and blocks
                        // the axis currently moving toward him.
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


                        foreach (var n in HitObjects)
                        {
                            // This is true unless both horizontal sides are already blocked, which
                            // lets the remaining HitObjects be skipped.
                            if (!isCollidingRight || !isCollidingLeft)
                            {
                                if (n.collision && n.objectRect.Intersects(CollisionRect))
                                {
                                    // The side comes from the velocity sign, and zero X velocity
                                    // counts as moving left.
                                    if (velocity.X > 0)
                                        isCollidingRight = true;
                                    else
                                        isCollidingLeft = true;
                                }
                                else
                                {
                                    if (!couldCollideXright || !couldCollideXleft)
                                    {
                                        if (CouldCollideX.Intersects(n.objectRect))
                                        {
                                            // For a near miss, the side is picked by whether the
                                            // last X is left or right of the object's center; an
                                            // exact match flags neither side.
                                            if (lastposition.X < n.center.X)
                                                couldCollideXright = true;
                                            else if (lastposition.X > n.center.X)
                                                couldCollideXleft = true;
                                        }
                                    }
                                }
                            }

                            if (!isCollidingUp || !isCollidingDown)
                            {
                                if (n.collision && n.objectRect.Intersects(YCollisionRect))
                                {
                                    if (velocity.Y > 0)
                                        isCollidingDown = true;
                                    else
                                        isCollidingUp = true;
                                }
                                else
                                {
                                    if (!couldCollideYup || !couldCollideYdown)
                                    {
                                        if (CouldCollideY.Intersects(n.objectRect))
                                        {
                                            // The same near-miss rule on the Y axis: an object
                                            // below the last position flags down, one above flags
                                            // up.
                                            if (lastposition.Y < n.center.Y)
                                                couldCollideYdown = true;
                                            else if (lastposition.Y > n.center.Y)
                                                couldCollideYup = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }



                // A blocked axis is stepped back. Velocity on that axis is zeroed only during a
                // jump, so walking or curving keeps pushing and retries on the next step.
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






                //checks for collisions and stops the jump when it does
                if (isCollidingDown || isCollidingLeft || isCollidingRight || isCollidingUp)
                {
                    JumpStop();
                    wasColliding = true;
                }
                else
                    wasColliding = false;


                // Updated per step, so the next step's probe boxes start from the resolved
                // position.
                lastposition = position;

            }
            posLastUpdate = position;




            // Rectangles are refreshed to the final position after all steps.
            if (SpriteSheet == null)
            {
                objectRect.X = (int)position.X;
                objectRect.Y = (int)position.Y;
                CollisionRect.X = (int)position.X;
                CollisionRect.Y = (int)(position.Y + (spriteHeight * .7));
            }
            else
            {
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);
            }






            // From here on, center is the foot box center, not the sprite center computed in the
            // constructor. Distance checks, dodging and event triggers all use it.
            center.X = (CollisionRect.Center.X);
            center.Y = (CollisionRect.Center.Y);



            // Reset every frame, so it is true only when a bullet landed during this Update.
            shot = false;
            foreach (var r in FiredBullets)
            {
                // An alerted, grounded enemy that can dodge jumps away from any live player bullet
                // within 100 pixels of center.
                if (!CantCollide && alerted && !isJumping && r.alive && r.Good && CanDodge)
                {
                    if (Vector2.Distance(r.position, center) < 100)
                    {
                        JumpStart(r);
                    }
                }

                // The hit test uses the hit box, not the foot box. While bulletProof, the bullet
                // is not consumed, but SpecialHit still runs.
                if ((r.Good || r.hitsEnemies) && r.alive && HP > 0 && r.bulletRect.Intersects(objectRect))
                {
                    if (!bulletProof)
                    {
                        ((PointEvent)Events.EnemyisShot).Trigger(center, ThisEnemy);

                        // Damage goes only to FakeHP; real HP is unchanged by bullets.
                        FakeHP -= r.Damage;
                        
                        if (!alerted)
                        {
                            // The first hit alerts the enemy and sets its reload timer.
                            reloadtimeup = gameTime + reloadtime;
                            alerted = true;
                        }
                        r.alive = false;
                        shot = true;
                    }
                    r.SpecialHit(this);
                    
                }
            }
            // Because Stunned keeps this block running, velocity stays zero every frame of a stun.
            // The block also clears Stunned once StunTimer passes. For example, with FakeHPMax 10,
            // three 4-damage hits give 10→6→2→-2, then a refill to 10, a 2 s freeze and a 4 s
            // stun.
            if (FakeHP <= 0 || Stunned)
            {

                FakeHP = FakeHPMax;
                velocity = Vector2.Zero;
                if (Stunned && gameTime > StunTimer)
                    Stunned = false;
                else if (!Stunned)
                {
                    Stunned = true;
                    StopMovement(gameTime, 2);
                    StunTimer = gameTime + 4;
                }


                // A stun during a hold only breaks the hold. The player and the enemy are freed,
                // the stun is cancelled at once, and the enemy jumps away.
                if (Holding)
                {
                    MoveStop = false;
                    Holding = false;
                    Stunned = false;
                    JumpStart(rand.Next(0, 3), true);
                    Johnny.MoveStop = false;
                }
            }

            checkAlive(ref Events);

            if (!CantCollide)
            {
                if (isHit)
                {
                    ((PointEvent)Events.EnemyisHit).Trigger(center, ThisEnemy);

                    // Any hit flagged by isHit alerts the enemy.
                    alerted = true;
                    isHit = false;
                }
            }

            // The bar shows real HP, so bullet damage to FakeHP never appears on it.
            healthBar.Update(position, gameTime, Depth, HP);

            //fixes flickering bug in the collisions
            wasCollidingJohnny = false;
        }
        
        /// <summary>
        /// Shotgun hits have no effect on this enemy.
        /// </summary>
        public override void CheckShotgunHit(double gameTime, Vector2 JohnnyCenter)
        {
            
        }
        /// <summary>
        /// Laser hits count only while stunned. Each hit within the hit box width of the beam line,
        /// measured from the hit box center, removes one HP.
        /// </summary>
        public override void CheckEnemyRifleHit(BigFuckoffLaser Laser, ref EventHolder Events)
        {
            if (Stunned) {
            if (Laser.CheckShortestDistance(Laser.slope, Laser.yIntercept, objectRect.Center, objectRect.Width))
            {
                HP -= 1;
            }
            }
        }
        /// <summary>
        /// Fist bullets never register as hits.
        /// </summary>
        public override bool CheckFistBullet(Bullet bullet)
        {
            return false;
        }


        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            //if the enemy just spotted Johnny and isnt big
            if (alerted)
            {
                // The scale is 1 when stunned or dead, 1 closer than 100 px and 2 beyond 500 px,
                // rising linearly in between. For example, at 300 px: (300-100)/400 = 0.5, giving
                // a scale of 1.5. It only changes while alerted.
                if (Stunned || HP <= 0)
                    scale = 1;
                else if (Vector2.Distance(JohnnyPos, center) > 500)
                    scale = 2;
                else if (Vector2.Distance(JohnnyPos, center) < 100)
                    scale = 1;
                else
                {
                    float size = Vector2.Distance(JohnnyPos, center);
                    size -= 100;
                    size /= 400;
                    scale = (1 * size) + 1;
                }

            }

            Depth = eventHolder.FindDepth(objectRect.Y + objectRect.Height);
            if (healthBar != null)
                healthBar.Draw(spritebatch);

            // The icon is created on first draw and shows a stun mark while stunned, drawn at
            // center X and the top of the sprite.
            if (displayIcon == null)
                displayIcon = new Icon(ref Sprites);
            if (Stunned)
                displayIcon.SetIcon(IconType.StunMark, gameTime);
            displayIcon.Draw(spritebatch, gameTime, Depth, new Vector2(center.X, position.Y));

            if (SpriteSheet == null)
            {

                // Without a sheet, a dead enemy uses column 1 of row 4. If it is still moving
                // after alive is cleared, it spins 0.17 radians per draw.
                if (HP <= 0)
                {
                    spriteRect.X = spriteWidth;
                    spriteRect.Y = spriteHeight * 4;
                    if (!alive)
                    {
                        if (velocity.X != 0 || velocity.Y != 0)
                        {
                            CantCollide = true;
                            rotation += 0.17f;
                        }
                    }
                }
                else if (HP > 0)
                {
                    if (gameTime >= animationTimer)
                    {
                        // Frames cycle 0,1,2,3 every 0.3 s. Rows are 3 for jumping, 4 when a
                        // target is acquired, and otherwise set by direction, with 2 and 3 sharing
                        // row 2.
                        animationTimer = gameTime + 0.3;
                        if (animationNumber >= 3)
                            animationNumber = 0;
                        else
                            animationNumber++;
                    }

                    if (isJumping)
                        spriteRect.Y = spriteHeight * 3;
                    else if (targetAcquired)
                        spriteRect.Y = spriteHeight * 4;
                    else
                    {
                        if (direction == 1)
                            spriteRect.Y = spriteHeight;
                        else if (direction == 0)
                            spriteRect.Y = 0;
                        else if (direction == 3)
                            spriteRect.Y = spriteHeight * 2;
                        else if (direction == 2)
                            spriteRect.Y = spriteHeight * 2;
                    }
                    if (direction == 3)
                        mirrored = true;



                    // A stationary enemy shows frame 0.
                    if (velocity == Vector2.Zero)
                        animationNumber = 0;
                    spriteRect.X = animationNumber * spriteWidth;
                }
            }
            else
            {
                // With a sheet, direction picks the animation row, and direction 3 reuses row 2
                // flipped. Jumping or an acquired target leaves the current animation unchanged.
                SpriteSheet.alpha = alpha;
                SpriteSheet.PermanentlyFlip = false;
                if (isJumping)
                {
                }
                else
                {
                    if (!targetAcquired)
                    {
                        if (direction == 1)
                        {
                            SpriteSheet.Animate(1, true);
                            SpriteSheet.SetDefaultImage(1, 2);
                        }
                        else if (direction == 0)
                        {
                            SpriteSheet.Animate(0, true);
                            SpriteSheet.SetDefaultImage(1, 1);
                        }
                        else if (direction == 3)
                        {
                            SpriteSheet.Animate(2, true);
                            SpriteSheet.SetDefaultImage(1, 3);
                            SpriteSheet.PermanentlyFlip = true;
                        }
                        else if (direction == 2)
                        {
                            SpriteSheet.Animate(2, true);
                            SpriteSheet.SetDefaultImage(1, 3);
                        }
                    }
                }

                // Zero velocity freezes the animation.
                if (velocity == Vector2.Zero)
                    SpriteSheet.StopAnimation();

            }



            // The drawing position is rounded to whole pixels; the equality test only skips
            // rounding values that are already whole.
            if (position.X == (float)Math.Round(position.X))
                spritepos.X = position.X;
            else
                spritepos.X = (float)Math.Round(position.X);

            if (position.Y == (float)Math.Round(position.Y))
                spritepos.Y = position.Y;
            else
                spritepos.Y = (float)Math.Round(position.Y);


            if (SpriteSheet == null)
            {


                // A dead enemy in a jump is drawn about its frame center with origin, so rotation
                // spins it in place.
                if (HP <= 0 && isJumping)
                    spritebatch.Draw(sprite, new Vector2(spritepos.X + spriteWidth/2, spritepos.Y + spriteHeight/2), spriteRect, new Color(255, 255, 255, (int)alpha), rotation, origin, scale, SpriteEffects.None, Depth);
                else if (mirrored)
                    spritebatch.Draw(sprite, spritepos, spriteRect, new Color(255, 255, 255, (int)alpha), rotation, Vector2.Zero, scale, SpriteEffects.FlipHorizontally, Depth);
                else
                    spritebatch.Draw(sprite, spritepos, spriteRect, new Color(255, 255, 255, (int)alpha), rotation, Vector2.Zero, scale, SpriteEffects.None, Depth);

                mirrored = false;
            }
            else
            {
                // While stunned, out of FakeHP, or blinking, the sheet is drawn 50 pixels lower.
                if (Stunned || FakeHP <= 0 || blinking)
                    spritepos.Y += 50;
                if (visible)
                    SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime);

            }
            // The drop shadow fills the foot box at alpha 100, drawn at a depth 0.0002 above the
            // sprite's.
            if (visible)
                spritebatch.Draw(Sprites.dropshadow, CollisionRect, null, new Color(255, 255, 255, 100), 0, Vector2.Zero, SpriteEffects.None, Depth + .0002f);
        }

    }
}
