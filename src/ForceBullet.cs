/*
 * A projectile that flies in a straight line at a fixed speed from a start point toward an end
 * point. The constructor turns start and end into a velocity of length 6. Update applies the
 * horizontal part at once, then walks the vertical part pixel by pixel. At each step it tests the
 * background and the scene objects, then the enemies or the player depending on which side fired.
 * The bullet ends on the first blocking hit or when its travel time runs out. Hits change HP,
 * knockback and flags on the shared Events holder, and the draw depth is recomputed from the final
 * position.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;



namespace JohnnyOutlaw
{
    class ForceBullet : Bullet
    {
        //References for the character and the enemy objects responsible for targeting collisions
        Player Johnny;
        private List<Enemies> theEnemies;
        private Controls theControls;


        public ForceBullet(Texture2D loadedTexture, Vector2 startPos, Vector2 endPos, bool isGood, ref List<Enemies> enemies,
                           ref Player player, ref Controls controls, int dam, Vector2 OMT, double gameTime)
        {
            selfCheck = true;

            Johnny = player;

            theEnemies = enemies;

            theControls = controls;

            Good = isGood;

            start = startPos;
            end = endPos;

            position = startPos;

            sprite = loadedTexture;

            bulletRect.X = (int)(startPos.X - (sprite.Width / 2));
            bulletRect.Y = (int)(startPos.Y - (sprite.Height / 2));
            bulletRect.Width = sprite.Width;
            bulletRect.Height = sprite.Height;

            alive = true;
            dummy = false;
            fistbullet = false;

            sightBullet = false;

            originalMovementTrack = OMT;


            // Lifetime ends at the game time of firing plus traveltimeConst; the check is at the
            // top of Update.
            traveltime = gameTime + traveltimeConst;

            Damage = dam;

            speed = 6f;

            adjacent = (float)Vector2.Distance(startPos, new Vector2(endPos.X, startPos.Y));
            hypoteneuse = (float)Vector2.Distance(startPos, endPos);
            opposite = (float)Vector2.Distance(new Vector2(endPos.X, startPos.Y), endPos);

            // Each branch picks the signs for the quadrant from start to end and splits the
            // direction in proportion to the horizontal and vertical distances. Example: start
            // (0,0) and end (3,-4) give adjacent 3 and opposite 4, so (3/7, -4/7), which
            // normalizes to (0.6, -0.8) and scales to (3.6, -4.8).
            if (endPos.X > startPos.X && endPos.Y < startPos.Y)
                velocity = new Vector2(adjacent / (adjacent + opposite), -(opposite / (adjacent + opposite))); 

            else if (endPos.X >= startPos.X && endPos.Y >= startPos.Y) 
                velocity = new Vector2(adjacent / (adjacent + opposite), opposite / (adjacent + opposite));

            else if (endPos.X < startPos.X && endPos.Y > startPos.Y)
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), opposite / (adjacent + opposite)); 
     
            else
                velocity = new Vector2(-(adjacent / (adjacent + opposite)), -(opposite / (adjacent + opposite))); 

            velocity.Normalize();
            velocity *= speed;

            // When start and end coincide, both distances are zero and the divisions give NaN. NaN
            // never equals itself, so this comparison catches it and leaves the bullet standing
            // still.
            if (velocity != velocity)
            {
                velocity = Vector2.Zero;
            }

        }

        //updates the position and change elements of the bullet based on its interaction with the world and its objects
        public override bool Update(Vector2 movementTrack, ref List<HitObjects> Hitobjects, double gameTime, ref EventHolder Events, ref Background theBackground, ref List<Bullet> FiredBullets)
        {

            bool dead = false;

            // A bullet with pongbullet set ignores the lifetime.
            if (gameTime >= traveltime && !pongbullet)
            {
                alive = false;
            }


            reflected = false;

            // The first pass moves by the fractional part and each later pass by one pixel in the
            // direction of travel; for velocity.X = -4.2 that is -0.2, then four steps of -1. No
            // hit tests run here, so horizontal motion is applied in full before the vertical
            // walk.
            for (int i = 0; i <= Math.Abs(velocity.X); i++)
            {
                lastposition = position;

                if (i != 0)
                {
                    position.X = position.X + velocity.X / Math.Abs(velocity.X);
                }
                else
                {
                    position.X = position.X + velocity.X - (int)velocity.X;
                }

                bulletRect.X = (int)position.X - bulletRect.Width / 2;
                bulletRect.Y = (int)position.Y - bulletRect.Height / 2;

                hasCollided = false;
            }
            

            // The same stepping is used for y, but each step runs the hit tests, and once alive is
            // false the remaining steps do nothing, so the bullet stops at the first pixel where
            // it hits.
            for (int i = 0; i <= Math.Abs(velocity.Y); i++)
            {

                if (alive)
                {
                    lastposition = position;

                    if (i != 0)
                    {
                        position.Y = position.Y + velocity.Y / Math.Abs(velocity.Y);
                    }
                    else
                    {
                        position.Y = position.Y + velocity.Y - (int)velocity.Y;
                    }

                    bulletRect.X = (int)position.X - bulletRect.Width / 2;
                    bulletRect.Y = (int)position.Y - bulletRect.Height / 2;

                    if (theBackground.IntersectsBG(bulletRect, movementTrack, false))
                    {
                        alive = false;
                    }

                    // For solid, non-reflective objects, a live, vulnerable object takes Damage
                    // and flinches, though animation 0 plays only when Damage is above zero. An
                    // invincible object just stops the bullet. Cover stops only enemy bullets. A
                    // crouchable or flagged object lets the bullet pass but marks a depth change.
                    foreach (HitObjects o in Hitobjects)
                    {
                        if (alive && !o.reflective && o.collision)
                        {
                            if (bulletRect.Intersects(o.Hitbox))
                            {
                                if (alive && !o.invincible && o.alive)
                                {

                                    o.HP = o.HP - Damage;

                                    if (o.SpriteSheet != null && Damage > 0)
                                    {
                                        o.SpriteSheet.Animate(0, false);
                                    }

                                    alive = false;
                                    break;
                                }

                                else if (alive && o.invincible)
                                {
                                    alive = false;
                                    break;
                                }
                                else if (alive && o.UsedAsCover && !Good)
                                {
                                    alive = false;
                                    break;
                                }
                                else if (o.Crouchable || o.bulletDepthflag)
                                {
                                    DepthChange = true;
                                }
                            }
                        }

                        else if (o.reflective && !unreflectable)
                        {

                            // A reflective object stops the bullet and raises MetalHit once, since
                            // reflected and hasCollided block a repeat in the same step.
                            if (bulletRect.Intersects(o.Hitbox))
                            {
                                if (!reflected && !hasCollided)
                                {
                                    Events.MetalHit = true;

                                    alive = false;

                                    reflected = true;

                                    hasCollided = true;
                                }

                                break;
                            }
                        }
                    }

                    if (Good)
                    {
                        // There is no break here, so every enemy the bullet overlaps at this step
                        // is damaged and knocked back from the bullet's center.
                        foreach (Enemies enemy in theEnemies)
                        {
                            if (bulletRect.Intersects(enemy.objectRect))
                            {
                                alive = false;

                                ((PointEvent)Events.EnemyisHit).Trigger(center, enemy.ThisEnemy);

                                enemy.HP -= Damage;
                                enemy.KickKnockBack(center, 3, 1);
                            }

                        }
                    }

                    else
                    {
                        // An enemy bullet that touches the player always ends, knocks the player
                        // back, sets the controls mode and starts a jump. HP loss and
                        // invincibility apply only when the player is not already invincible and
                        // Damage is above zero.
                        if (bulletRect.Intersects(Johnny.Hitbox))
                        {

                            alive = false;

                            if (!Johnny.invincible && Damage > 0)
                            {
                                Johnny.InvincibilityStart(Johnny.invincibilityLength, gameTime);
                                Johnny.HP = Johnny.HP - Damage;
                            }

                            Events.JohnnyisShot = true;

                            Johnny.KickKnockBack(center);

                            theControls.SetMode(4, theControls.LevelSelect);

                            Johnny.Jump(gameTime);
                        }
                    }

                    // center is updated after the hit tests of each step, so knockback and hit
                    // events in a step use the point reached on the previous step.
                    if (sprite != null)
                    {
                        center = position;
                    }
                }                
            }

            if (!sightBullet)
            {
                // Depth follows the bottom edge. After passing a crouchable or flagged object,
                // depth is set .1 below that value for one update and DepthChange is cleared;
                // otherwise it sits .001 above it.
                if (DepthChange)
                {
                    Depth = Events.FindDepth(position.Y + sprite.Height) - .1f;
                    DepthChange = false;
                }
                else
                {
                    Depth = Events.FindDepth(position.Y + sprite.Height) + .001f;
                }
            }

            lastposition = position;

            return dead;
         
        }
    }
}
