/*
 * Runs a boss enemy built from three cannons set side by side. Once alerted it fires cannonballs
 * at intervals, with more and faster shots as its HP drops. The constructor fills the inherited
 * enemy state and sizes a base sprite to span all three cannons. Update recomputes cannon and
 * muzzle positions, fires, and runs the death blink and removal timers. It then steps movement
 * with collision checks against the player, background and hit objects, and takes damage from at
 * most one player bullet. Draw renders the base and the three cannons at a depth taken from the
 * cannons' bottom edge.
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
    class TriCannon: Enemies
    {
        private bool reloadtimeSet;
        private int LastHP;
        private Vector2 FirePos1;
        private Vector2 FirePos2;
        private Vector2 FirePos3;
        private Vector2 Cannon1Pos;
        private Vector2 Cannon2Pos;
        private Vector2 Cannon3Pos;
        private MySprite Cannon1;
        private MySprite Cannon2;
        private MySprite Cannon3;
        /// <summary>
        /// Set once the all-three volley below 30% HP has fired, so that volley happens only once.
        /// </summary>
        private bool LineFired;

        /// <summary>
        /// pos is offset by OMT, and events supplies both the background height and the depth
        /// lookup.
        /// </summary>
        public TriCannon(ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events)
        {
            eventHolder = events;
            canBeKicked = false;
            Sprites = sprites;
            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            isBoss = true;
            // Position, last position and FixedPosition all start at pos offset by OMT.
            position = pos+OMT;
            lastposition = pos + OMT;
            FixedPosition = pos+OMT;
            Loaded = true;
            rand = new Random();
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;
            NotHostageable = true;
            bulletProof = false;
            prickleResistant = true;
            bulletSprite = sprites.cannonball;
            speedDefault = 1;
            speed = speedDefault;
            // Seconds between shots; Update lowers it to 0.9 after the low-HP volley.
            reloadtime = 1.6;
            JumpSpeed = 0;
            JumpTimeConst = 99;
            DodgeTimerConst = 0;
            aimerTimeConst = 0;
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            // The width covers three cannons spaced spriteWidth + 5 apart, that is three widths
            // plus two 5-pixel gaps, matching Cannon2Pos and Cannon3Pos in Update. A cannon width
            // of 20 gives 70.
            int AnimationWidth = sprites.CannonDown.spriteWidth * 3 + 10;
            int AnimationHeight = sprites.CannonDown.spriteHeight;
            Rectangle animateRect = new Rectangle(0, 0, AnimationWidth * 100, AnimationHeight * 100);
            // The base is built from sprites.pixel rather than a cannon image; the hitbox, foot
            // box and size below all come from it.
            SpriteSheet = new MySprite(sprites.pixel, 1, 1, 1, animateRect, animateRect, new Rectangle(0, 0, 100, 100), 0.1);
            // Three separate MySprite objects are built from the same CannonDown sprite, and
            // Update animates each one only when that cannon fires.
            Cannon1 = new MySprite(sprites.CannonDown);
            Cannon2 = new MySprite(sprites.CannonDown);
            Cannon3 = new MySprite(sprites.CannonDown);
            objectRect = SpriteSheet.HitBox(position);
            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            LastHP = HP;
            // MaxHP is the base for the 30%, 50% and 80% thresholds in Update.
            MaxHP = HP;
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;
            BGheight = events.BGheight();
            // Depth here comes from the base sprite's bottom; Draw recomputes it from the cannon
            // height.
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // These probe rectangles are three times the hitbox width and are used in Update to
            // flag objects that are near but not yet touching.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
            ID = -1;
        }

        /// <summary>
        /// Called once per frame with the shared bullet list. New cannonballs are appended to
        /// FiredBullets, and the same call later scans that list for player hits.
        /// </summary>
        public override void Update(Vector2 movementTrack, ref Player Johnny, ref List<Bullet> FiredBullets,
        ref List<HitObjects> HitObjects, double gameTime, ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {
            // JohnnyPos is the centre of the player's foot box.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);
            // alive clears as soon as HP reaches 0, while removal waits for the blink and death
            // timers below.
            if (HP <= 0)
            {
                alive = false;
            }
            // Cannons sit spriteWidth + 5 apart starting at position, and each muzzle is at its
            // cannon's bottom centre. With width 20 and height 30 at (100, 50), cannons sit at X
            // 100, 125 and 150, and muzzles at (110, 80), (135, 80) and (160, 80).
            Cannon1Pos = position;
            Cannon2Pos = new Vector2(Cannon1Pos.X + Cannon1.spriteWidth + 5, Cannon1Pos.Y);
            Cannon3Pos = new Vector2(Cannon2Pos.X + Cannon1.spriteWidth + 5, Cannon1Pos.Y);
            FirePos1 = new Vector2(Cannon1Pos.X + Cannon1.spriteWidth / 2, Cannon1Pos.Y + Cannon1.spriteHeight);
            FirePos2 = new Vector2(Cannon2Pos.X + Cannon1.spriteWidth / 2, Cannon2Pos.Y + Cannon1.spriteHeight);
            FirePos3 = new Vector2(Cannon3Pos.X + Cannon1.spriteWidth / 2, Cannon3Pos.Y + Cannon1.spriteHeight);
            // While cantAlert is true, everything below is skipped, including movement, damage and
            // death handling; only the positions above keep updating.
            if ((cantAlert == false)) {
                // Being hit sets alerted further down, which lets this block fire on later
                // updates.
                if (HP > 0 && alerted == true)
                {
                    // Loaded is recomputed from the reload deadline on every update rather than
                    // carried over.
                    Loaded = false;

                    // If reloadtimeup is 12.0, nothing fires at gameTime 11.9. At 12.0 a shot goes
                    // out and the next deadline becomes 13.6.
                    if (gameTime >= reloadtimeup)
                        Loaded = true;

                    if (Loaded)
                    {

                        // Integer maths: MaxHP 100 gives thresholds 80 and 30, and MaxHP 25 gives
                        // 20 and 7. Since the 30% mark is below the 80% mark, this holds whenever
                        // HP is at or below 80%.
                        if (HP <= MaxHP * 8 / 10 || HP < MaxHP * 3 / 10)
                        {
                            
                            // Picks the first cannon from 0 to 2. Each case then picks one of the
                            // other two with rand.Next(2), so two balls fire.
                            randNumber = rand.Next(3);

                            // The first update below 30% sets randNumber to 3 so all three fire,
                            // and drops reloadtime to 0.9 for the rest of the fight. This happens
                            // before reloadtimeup is computed, so this volley already uses the
                            // shorter delay.
                            if (HP < MaxHP * 3 / 10 && LineFired == false)
                            {
                                reloadtime = 0.9;
                                LineFired = true;
                                randNumber = 3;
                            }

                            // The next shot is allowed reloadtime seconds from now: 1.6 normally,
                            // 0.9 after the volley.
                            reloadtimeup = reloadtime + gameTime;
                            Loaded = false;
                            // One shot event fires per volley, whatever the number of balls.
                            Events.EnemyShootsShotgun.Trigger(center, ThisEnemy);

                            switch (randNumber)
                            {
                                case 0:
                                    // Each ball is given its muzzle and a point 5 pixels directly
                                    // below it.
                                    FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos1, new Vector2(FirePos1.X, FirePos1.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                    Cannon1.Animate(0, false);

                                    randNumber = rand.Next(2);

                                    switch (randNumber)
                                    {
                                        case 0:
                                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos2, new Vector2(FirePos2.X, FirePos2.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            Cannon2.Animate(0, false);
                                            break;
                                        case 1:
                                            Cannon3.Animate(0, false);
                                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos3, new Vector2(FirePos3.X, FirePos3.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            break;
                                    }
                                    
                                    break;

                                case 1:
                                    FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos2, new Vector2(FirePos2.X, FirePos2.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                    Cannon2.Animate(0, false);

                                    randNumber = rand.Next(2);

                                    switch (randNumber)
                                    {
                                        case 0:
                                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos1, new Vector2(FirePos1.X, FirePos1.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            Cannon1.Animate(0, false);
                                            break;
                                        case 1:
                                            Cannon3.Animate(0, false);
                                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos3, new Vector2(FirePos3.X, FirePos3.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            break;
                                    }

                                    break;

                                case 2:
                                    Cannon3.Animate(0, false);
                                    FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos3, new Vector2(FirePos3.X, FirePos3.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));

                                    randNumber = rand.Next(2);

                                    switch (randNumber)
                                    {
                                        case 0:
                                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos1, new Vector2(FirePos1.X, FirePos1.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            Cannon1.Animate(0, false);
                                            break;
                                        case 1:
                                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos2, new Vector2(FirePos2.X, FirePos2.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                            Cannon2.Animate(0, false);
                                            break;
                                    }
                                    break;

                                case 3:
                                    // Reached only through the one-time volley, which forces
                                    // randNumber to 3.
                                    FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos1, new Vector2(FirePos1.X, FirePos1.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                    Cannon1.Animate(0, false);
                                    FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos2, new Vector2(FirePos2.X, FirePos2.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                    Cannon2.Animate(0, false);
                                    Cannon3.Animate(0, false);
                                    FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos3, new Vector2(FirePos3.X, FirePos3.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                                    // The three newest entries are this volley's balls, and each
                                    // gets SetTime(gameTime, 20) and speed 3.
                                    FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                                    FiredBullets[FiredBullets.Count - 2].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 2].ChangeSpeed(3);
                                    FiredBullets[FiredBullets.Count - 3].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 3].ChangeSpeed(3);
                                    break;


                            }
 
                        }
                        else
                        {

                            // Above 80% HP, one random cannon fires a single ball per reload.
                            reloadtimeup = reloadtime + gameTime;
                            Loaded = false;
                            Events.EnemyShootsShotgun.Trigger(center, ThisEnemy);

                    randNumber = rand.Next(3);

                    switch (randNumber)
                    {
                        case 0:
                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos1, new Vector2(FirePos1.X, FirePos1.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                            Cannon1.Animate(0, false);
                            break;

                        case 1:
                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos2, new Vector2(FirePos2.X, FirePos2.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                            Cannon2.Animate(0, false);
                            break;

                        case 2:
                            Cannon3.Animate(0, false);
                            FiredBullets.Add(new Tomahawk(10, bulletSprite, FirePos3, new Vector2(FirePos3.X, FirePos3.Y + 5), false, false, 1, movementTrack, gameTime, ref FiredBullets));
                            break;
                    }
                        }



                        // Tunes the newest balls by HP band and relies on how many this volley
                        // added. The damaged path adds two, or three for the volley, whose last
                        // two are set again here. Above 80% only one is added.
                        if (HP <= MaxHP * 3 / 10)
                        {
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                            FiredBullets[FiredBullets.Count - 2].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 2].ChangeSpeed(3);
                        }
                        else if (HP <= MaxHP * 5 / 10)
                        {
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 1].ChangeSpeed(5);
                            FiredBullets[FiredBullets.Count - 2].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 2].ChangeSpeed(3);
                        }
                        else if (HP <= MaxHP * 8 / 10)
                        {
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                            FiredBullets[FiredBullets.Count - 2].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 2].ChangeSpeed(3);
                        }
                        else
                        {
                            // Above 80% only one ball was added, so only the last entry is
                            // touched.
                            FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 20); FiredBullets[FiredBullets.Count - 1].ChangeSpeed(3);
                        }



                    }


                    // Runs on every update while HP is above 0 and the cannon is alerted, whether
                    // or not a shot fired.
                    Jump(gameTime);

                }

                //Blinking for Enemy Death
                if (HP <= 0 && blinking == false)
                {
                    // The first pass starts a 2.4 s delay. After it, once not jumping, blinking
                    // starts with a 1.5 s death timer, so removal comes at least 3.9 s after HP
                    // first reads 0 here.
                    if (blinkTimerSet == false)
                    {
                        blinkTimer = gameTime + 2.4;
                        blinkTimerSet = true;
                    }
                    else if (blinkTimer <= gameTime && isJumping == false)
                    {
                        blinking = true;
                        deathTimer = gameTime + 1.5;
                        deathTimerSet = true;
                        // A dying cannon stops colliding, being kicked and dodging.
                        CantCollideEver = true;
                        CantCollide = true;
                        CantCollideJohnny = true;
                        canBeKicked = false;
                        CanDodge = false;
                        visible = true;
                        blinkTimer = gameTime + .1;
                    }
                }
                if (blinking == true)
                {
                    // Toggles visible every 0.1 s to make the blink.
                    if (blinkTimer <= gameTime)
                    {

                        blinkTimer = gameTime + .1;
                        if (visible == true)
                        {
                            visible = false;
                        }
                        else
                            visible = true;
                    }
                }

                if (deathTimerSet == true)
                {
                    if (deathTimer <= gameTime)
                    {
                        alive = false;
                        RemoveThis = true;
                    }

                }
                if (hasDestination == true && HP > 0)
                {
                    DestinationUpdate(movementTrack, gameTime);
                }


                setSight();

                // speed, 1 by default, is the number of velocity steps taken this update, each
                // with its own collision check.
                for (int f = 0; f < speed; f++)
                {
                    //Refresh Varaibles
                    isCollidingUp = false;
                    isCollidingDown = false;
                    isCollidingLeft = false;
                    isCollidingRight = false;
                    couldCollideXleft = false;
                    couldCollideXright = false;
                    couldCollideYup = false;
                    couldCollideYdown = false;


                    // Moves both axes, then builds an X probe at the new X and old Y and a Y probe
                    // at the old X and new Y. This lets each axis be blocked on its own.
                    position.X = position.X + velocity.X;
                    position.Y = position.Y + velocity.Y;
                    CollisionRect = SpriteSheet.FootBox(new Vector2(position.X, lastposition.Y));
                    // The near-miss probes are anchored to the last position: CouldCollideX starts
                    // one foot-box width to its left, and CouldCollideY starts one foot-box height
                    // above it.
                    CouldCollideX.X = (int)lastposition.X - CollisionRect.Width;
                    CouldCollideX.Y = CollisionRect.Y;
                    YCollisionRect = SpriteSheet.FootBox(new Vector2(lastposition.X, position.Y));
                    CouldCollideY.X = (int)lastposition.X;
                    CouldCollideY.Y = (int)lastposition.Y - CollisionRect.Height;


                    if (HP > 0 && CantCollide == false)
                    {

                        // Touching the player's foot box blocks that axis in the direction of
                        // travel; a zero velocity sets no flag.
                        if (Johnny.FootCollision.Intersects(CollisionRect))
                        {
                            wasCollidingJohnny = true;
                            if (velocity.X > 0)
                            {
                                isCollidingRight = true;
                            }
                            else if (velocity.X < 0)
                            {
                                isCollidingLeft = true;
                            }
                        }
                        if (Johnny.FootCollision.Intersects(YCollisionRect))
                        {
                            wasCollidingJohnny = true;
                            if (velocity.Y > 0)
                            {
                                isCollidingDown = true;
                            }
                            else if (velocity.Y < 0)
                            {
                                isCollidingUp = true;
                            }
                        }

                        CheckBGCollision(ref theBackground, movementTrack);
                        foreach (HitObjects h in HitObjects)
                        {

                            // A solid object touching the X probe blocks by velocity sign, with
                            // zero velocity counting as left. Otherwise an object inside
                            // CouldCollideX only sets a near-miss flag, chosen by which side of
                            // the object's centre the last position lies.
                            if (isCollidingRight == false || isCollidingLeft == false)
                            {
                                if (h.collision == true && h.objectRect.Intersects(CollisionRect))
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
                                else if (couldCollideXright == false || couldCollideXleft == false)
                                {
                                    if (CouldCollideX.Intersects(h.objectRect))
                                    {
                                        if (lastposition.X < h.center.X)
                                        {
                                            couldCollideXright = true;
                                        }
                                        else if (lastposition.X > h.center.X)
                                        {
                                            couldCollideXleft = true;
                                        }
                                    }
                                }
                            }
                            // The Y axis mirrors this using the Y probe and CouldCollideY, with
                            // zero vertical velocity counting as up.
                            if (isCollidingUp == false || isCollidingDown == false)
                            {
                                if (h.collision == true && h.objectRect.Intersects(YCollisionRect))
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
                                else if (couldCollideYup == false || couldCollideYdown == false)
                                {
                                    if (CouldCollideY.Intersects(h.objectRect))
                                    {
                                        if (lastposition.Y < h.center.Y)
                                        {
                                            couldCollideYdown = true;
                                        }
                                        else if (lastposition.Y > h.center.Y)
                                        {
                                            couldCollideYup = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Fomatting

                    if (isCollidingUp == true && velocity.Y < 0)
                    {
                        // A blocked axis undoes this step's move on that axis; while jumping, that
                        // axis's velocity is also zeroed.
                        position.Y = position.Y - velocity.Y;
                        if (isJumping == true)
                        {
                            velocity.Y = 0;
                        }
                    }
                    else if (isCollidingDown == true && velocity.Y > 0)
                    {
                        position.Y = position.Y - velocity.Y;
                        if (isJumping == true)
                        {
                            velocity.Y = 0;
                        }
                    }
                    if (isCollidingRight == true && velocity.X > 0)
                    {
                        position.X = position.X - velocity.X;
                        if (isJumping == true)
                        {
                            velocity.X = 0;
                        }
                    }
                    else if (isCollidingLeft == true && velocity.X < 0)
                    {
                        position.X = position.X - velocity.X;
                        if (isJumping == true)
                        {
                            velocity.X = 0;
                        }
                    }
                    // Any contact on any side ends a jump.
                    if (isCollidingDown == true || isCollidingLeft == true || isCollidingRight == true || isCollidingUp == true)
                    {
                        JumpStop();
                        wasColliding = true;
                    }
                    else
                    {
                        wasColliding = false;
                    }

                    // lastposition becomes the anchor for the next step's probes.
                    lastposition = position;
                }




                posLastUpdate = position;

                // The hitbox and foot box are rebuilt at the final position before the bullet
                // check uses objectRect.
                objectRect = SpriteSheet.HitBox(position);
                CollisionRect = SpriteSheet.FootBox(position);

                // center is the foot-box centre, not the sprite centre, and it is passed to the
                // events triggered below.
                center.X = CollisionRect.Center.X;
                center.Y = CollisionRect.Center.Y;

                //See if it's been shot
                shot = false;

                // The break means at most one bullet is handled per update. Only live bullets with
                // Good set count. A dummy bullet is consumed without damage or a shot event.
                foreach (Bullet f in FiredBullets)
                {
                    if (f.Good == true && f.alive == true && HP > 0 && f.bulletRect.Intersects(objectRect))
                    {
                        f.alive = false;
                        if (f.dummy == false)
                        {
                            Events.EnemyisShot.Trigger(center, ThisEnemy);
                            // With bulletProof set, the shot event still fires but no damage is
                            // taken.
                            if (bulletProof == false)
                            {
                                HP = HP - f.Damage;
                                getHurt(gameTime);

                            }

                            shot = true;
                        }
                        break;
                    }
                }


                HurtUpdate(gameTime);
                checkAlive(ref Events);

                // Being hit raises alerted, which enables the firing block from the next update.
                if (isHit == true)
                {
                    Events.EnemyisHit.Trigger(center, ThisEnemy);
                    alerted = true;
                    isHit = false;
                    if (isKicked == true)
                    {
                        Events.EnemyisKicked.Trigger(center, EnemyType.AxeMan);
                        isKicked = false;
                    }
                }

                healthBar.Update(position, gameTime, Depth, HP);
                // Cleared so contact with the player is detected afresh on the next update.
                wasCollidingJohnny = false;
            }

        }
        public override void Draw(SpriteBatch spritebatch, double gameTime)
        {
            // The constructor sets isBoss, so this cannon's bar is not drawn here.
            if (healthBar != null && !isBoss)
            {
                healthBar.Draw(spritebatch);
            }

            //SpritePosistion -  these lines is to prevent fractals
            if (position.X == (float)Math.Round((double)position.X))
            {
                // Both branches end with the rounded value. Math.Round sends halves to the even
                // neighbour, so 10.5 gives 10 and 11.5 gives 12.
                spritepos.X = position.X;
            }
            else { spritepos.X = (float)Math.Round((double)position.X); }
            if (position.Y == (float)Math.Round((double)position.Y))
            {
                spritepos.Y = position.Y;
            }
            else { spritepos.Y = (float)Math.Round((double)position.Y); }


            // Cannon positions use the unrounded position and the same spacing as in Update.
            Cannon1Pos = position;
            Cannon2Pos = new Vector2(Cannon1Pos.X + Cannon1.spriteWidth + 5, Cannon1Pos.Y);
            Cannon3Pos = new Vector2(Cannon2Pos.X + Cannon1.spriteWidth + 5, Cannon1Pos.Y);

            // Depth is looked up from the cannons' bottom edge rather than the base sprite's
            // height.
            Depth = eventHolder.FindDepth(position.Y + Cannon1.spriteHeight);

            if (visible)
            {
                // While hurt, all four sprites draw in HurtColor, with HurtAlpha as its alpha.
                if (isHurt == true)
                {
                    HurtColor.A = HurtAlpha;
                    SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime, HurtColor);
                    Cannon1.Draw(Cannon1Pos, Depth, 0, Vector2.Zero, spritebatch, gameTime, HurtColor);
                    Cannon2.Draw(Cannon2Pos, Depth, 0, Vector2.Zero, spritebatch, gameTime, HurtColor);
                    Cannon3.Draw(Cannon3Pos, Depth, 0, Vector2.Zero, spritebatch, gameTime, HurtColor);
                }
                else
                {
                    SpriteSheet.Draw(spritepos, Depth, rotation, Vector2.Zero, spritebatch, gameTime);
                    Cannon1.Draw(Cannon1Pos, Depth, 0, Vector2.Zero, spritebatch, gameTime);
                    Cannon2.Draw(Cannon2Pos, Depth, 0, Vector2.Zero, spritebatch, gameTime);
                    Cannon3.Draw(Cannon3Pos, Depth, 0, Vector2.Zero, spritebatch, gameTime);
                }
            }
        }
    }
}
