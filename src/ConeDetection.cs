/*
 * Finds which enemies sit inside a circular sector around a center point and applies a hit to each
 * one that a test bullet reaches. CheckCone turns the target direction into a counterclockwise
 * angle in degrees and widens it by the cone width into upper and lower limits. It then tests the
 * angle of every collidable enemy that is near enough against those limits, wrapping at 0/360. A
 * detected enemy gets a sight bullet stepped toward it, and each step that reports a hit applies
 * shotgun knockback or a stun, depending on the weapon. The constructor that takes a weapon also
 * spawns a fan of translucent dummy bullets on every call.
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
using Microsoft.Xna.Framework.Net;

namespace JohnnyOutlaw
{
    /// <summary>
    /// coneRadius is compared directly with position distances, and width is the full cone angle in
    /// degrees, split evenly on either side of the aim.
    /// </summary>
    class ConeDetection
    {
        private int coneRadius;
        private int width;
        /// <summary>
        /// Recomputed on every CheckCone call, and may end up above 360 or below 0; the range tests
        /// handle both cases by wrapping.
        /// </summary>
        private float UpperLimitAngle;
        private float LowerLimitAngle;
        private bool Detected;
        private Bullet sightBullet;
        private Weapons thisweapon;
        private Microsoft.Xna.Framework.Graphics.Texture2D bulletSprite;
        /// <summary>
        /// True only through the full constructor, which is also the only one that sets Johnny,
        /// lasso, bulletSprite and thisweapon. The dummy-bullet fan and the shotgun branch both
        /// depend on those fields.
        /// </summary>
        private bool shotgun;
        private Player Johnny;
        private Lasso lasso;
        public ConeDetection(int distanceMax, int angleWidth, Weapons thisWeapon, Texture2D Sprite, Player Johnny, Lasso theLasso)
        {
            lasso = theLasso;
            thisweapon = thisWeapon;
            coneRadius = distanceMax;
            width = angleWidth;
            bulletSprite = Sprite;
            shotgun = true;
            this.Johnny = Johnny;
        }
        /// <summary>
        /// Leaves thisweapon, Johnny and lasso unset, so CheckCone never fires the fan and every
        /// hit takes the stun path.
        /// </summary>
        public ConeDetection(int distanceMax, int angleWidth)
        {
            coneRadius = distanceMax;
            width = angleWidth;
            shotgun = false;
        }

        /// <summary>
        /// TargettedPos sets the cone's direction and JohnnyCenter its apex. The lists and level
        /// objects are passed by ref so the sight bullets can update against them, and tempDamage
        /// is used only in the shotgun branch.
        /// </summary>
        public void CheckCone(Vector2 TargettedPos, Vector2 JohnnyCenter, ref List<Bullet> FiredBullets, ref List<Enemies> theEnemies, ref List<HitObjects> theObjects, ref EventHolder Events, double gameTime, Vector2 movementTrack, ref Background theBackground, Controls theControls, int tempDamage)
        {
            //For Triangle
            double tempX = TargettedPos.X - JohnnyCenter.X;
            // Asin gives -90..90 degrees and cannot tell left from right, so the branches below
            // fold in the sign of tempX. The final 360 minus flips screen Y (which points down)
            // into counterclockwise degrees. For example, up-left (-1,-1) gives -45, then 225,
            // then 135. Straight up ends at 90, straight down at 270, and straight right at 360
            // rather than 0.
            double tempY = TargettedPos.Y - JohnnyCenter.Y;
            double hyp = Math.Sqrt(tempX * tempX + tempY * tempY);
            // If the target equals the center, hyp is 0 and the angle becomes NaN, so none of the
            // limit tests below can pass.
            double angle = Math.Asin(tempY / hyp);
            float angle1 = (float)angle;
            angle1 = MathHelper.ToDegrees(angle1);
            if (angle1 < 0 && tempX < 0)
            {
                angle1 = 180 - angle1;
            }
            else
            {
                if (angle1 < 0) angle1 = 360 + angle1;
                if (tempX < 0) angle1 = 180 - angle1;
            }
            angle1 = 360 - angle1;
            // width / 2 is integer division, so a 45-degree cone spreads 22 degrees either side.
            // Aiming right (360) with width 60 gives limits 330 and 390.
            UpperLimitAngle = angle1 + width / 2;
            LowerLimitAngle = angle1 - width / 2;

            float aimAngle, angleSpread;
            if(shotgun)
            {
                // The fan aims from the mouse direction relative to Johnny's center, not from
                // TargettedPos. The angle in degrees is turned by 180 and backed off by 22 so the
                // loop below starts at one edge of the fan.
                aimAngle = MathHelper.ToDegrees((float)Math.Atan2(theControls.mousePos.Y - Johnny.center.Y, theControls.mousePos.X - Johnny.center.X)) + 180f - 22.0f;
                aimAngle = MathHelper.ToRadians(aimAngle);
                angleSpread = MathHelper.ToRadians(4.5f);
                // index runs from 0 to 10 inclusive, giving 11 bullets 4.5 degrees apart that span
                // 45 degrees from the base angle.
                for (int index = 0; index <= 10; index++)
                {
                    DummyBullet dummybullet = new DummyBullet(bulletSprite, 0.0f, aimAngle + angleSpread * index, 20f, coneRadius, Johnny.movementTrack, Johnny);
                    FiredBullets.Add((Bullet)dummybullet);
                    dummybullet.Alpha = 100;
                }
            }


            foreach (JohnnyOutlaw.Enemies enemy in theEnemies)
            {
                // Coarse range test: an enemy counts if any of the four corners of the box at its
                // position, sized by CollisionRect, lies within coneRadius of the apex. Enemies
                // with CantCollide set are skipped.
                if(enemy.CantCollide == false && (Vector2.Distance(enemy.position, JohnnyCenter) <= coneRadius || Vector2.Distance(new Vector2(enemy.position.X + enemy.CollisionRect.Width, enemy.position.Y), JohnnyCenter) <= coneRadius ||
                                            Vector2.Distance(new Vector2(enemy.position.X, enemy.position.Y + enemy.CollisionRect.Height), JohnnyCenter) <= coneRadius ||
                                            Vector2.Distance(new Vector2(enemy.position.X + enemy.CollisionRect.Width,enemy.position.Y + enemy.CollisionRect.Height),JohnnyCenter) <= coneRadius))
                {
                    //For Triangle
                    double tempX1 = enemy.center.X - JohnnyCenter.X;
                    double tempY1 = enemy.center.Y - JohnnyCenter.Y;
                    double hyp1 = Math.Sqrt(tempX1 * tempX1 + tempY1 * tempY1);
                    // Same angle conversion as for the target, applied here to the enemy's center.
                    double angle2 = Math.Asin(tempY1 / hyp1);
                    float angle3 = (float)angle2;
                    angle3 = MathHelper.ToDegrees(angle3);
                    if (angle3 < 0 && tempX1 < 0)
                    {
                        angle3 = 180 - angle3;
                    }
                    else
                    {
                        if (angle3 < 0) angle3 = 360 + angle3;
                        if (tempX1 < 0) angle3 = 180 - angle3;
                    }
                    angle3 = 360 - angle3;

                    // Reset for each enemy so that an earlier enemy's detection does not carry
                    // over.
                    Detected = false;

                    // When the cone crosses 0/360 the accepted range splits in two. With limits
                    // 330 and 390, angles 0..30 and 330..360 both count.
                    if (UpperLimitAngle > 360)
                    {
                        if ((angle3 >= 0 && angle3 <= UpperLimitAngle - 360) || (angle3 >= LowerLimitAngle && angle3 <= 360))
                        {
                            Detected = true;
                        }
                    }
                    else if (LowerLimitAngle < 0)
                    {
                        // With a lower limit below 0, such as limits -20 and 40, the accepted
                        // angles are 0..40 and 340..360.
                        if ((angle3 >= 0 && angle3 <= UpperLimitAngle) || (angle3 >= 360 + LowerLimitAngle && angle3 <= 360))
                        {
                            Detected = true;
                        }
                    }
                    else
                    {
                        if (angle3 <= UpperLimitAngle && angle3 >= LowerLimitAngle)
                        {
                            Detected = true;
                        }
                    }

                    if (Detected)
                    {
                        // The sight bullet is aimed from the apex at the enemy center and tied to
                        // that enemy through makeThisAFightBullet. It is stepped here in the same
                        // call and is not added to FiredBullets.
                        sightBullet = new Bullet(enemy.bulletSprite, JohnnyCenter, enemy.center, false, 0, movementTrack, gameTime);
                        sightBullet.makeThisAFightBullet(enemy);
                        // Steps at most coneRadius times and stops early once the bullet is no
                        // longer alive. Every step whose Update returns true applies the effect
                        // below.
                        for (int i = 0; sightBullet.alive && i < coneRadius; i++)
                        {
                            if (sightBullet.Update(movementTrack, ref theObjects, gameTime, ref Events, ref theBackground, ref FiredBullets))
                            {
                                // The shotgun branch is reachable only through the full
                                // constructor; otherwise every hit becomes a two-second stun.
                                if(thisweapon != null && thisweapon.thisWeapon == Weapons.WeaponTypes.shotgun)
                                {
                                    if (enemy.HP > 0)
                                    {
                                        if (!enemy.isHostage)
                                        {
                                            // A living enemy that is not a hostage is halted and
                                            // given a push of length 5 directed away from Johnny,
                                            // plus the pending damage. It is then queued on the
                                            // lasso's list, which is created on first use.
                                            enemy.MoveStop = true;
                                            enemy.JumpStop();
                                            enemy.tempVelocity = Vector2.Multiply(Vector2.Normalize(Vector2.Subtract(enemy.center, Johnny.center)), 5.0f);
                                            enemy.tempDamage = tempDamage;
                                            enemy.shotgun = true;
                                            if (lasso.theseEnemies == null) lasso.theseEnemies = new List<Enemies>();
                                            lasso.theseEnemies.Add(enemy);
                                        }
                                        else
                                        {
                                            // A hostage takes the damage on tempHP immediately and
                                            // slides: its velocity gains the same length-5 push,
                                            // and StunSlide also receives one sixtieth of the new
                                            // velocity.
                                            enemy.shotgun = true;
                                            enemy.tempHP -= tempDamage;
                                            enemy.velocity += Vector2.Multiply(Vector2.Normalize(Vector2.Subtract(enemy.center, Johnny.center)), 5.0f);

                                            Vector2 temp = enemy.velocity / 60;
                                            enemy.StunSlide(enemy.velocity, temp);
                                        }
                                    }
                                    else
                                    {
                                        // An enemy already at zero HP is handed to CheckShotgunHit
                                        // with Johnny's center instead.
                                        enemy.CheckShotgunHit(gameTime, Johnny.center);
                                    }
                                }
                                else
                                {
                                    enemy.StunEnemy(gameTime, 2);
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
