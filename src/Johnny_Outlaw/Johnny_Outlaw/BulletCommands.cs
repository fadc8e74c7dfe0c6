/*
 * Queues a bullet into a shared fired-bullet list as a one-shot scripted command. Each running
 * Update aims the bullet, applies the current movement track and appends the bullet to the list
 * the constructor was given. The constructor used decides the aim: no re-aiming, enemy to a fixed
 * point, or between the player and the enemy in the direction the flag picks. Because Duration
 * stays 0, the command finishes in the same Update it starts. SavedSuperSkip takes the bullet back
 * out of that list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace JohnnyOutlaw
{
    class BulletCommands : Dialogue
    {
        /// <summary>
        /// This is the same list instance the caller passed, so bullets added here show up in the
        /// caller's list.
        /// </summary>
        private List<Bullet> FiredBullets;
        private MovementTrack moveTrack;
        private Bullet theBullet;
        private Vector2 endPos;
        private Enemies Enemy;
        private Player Johnny;
        /// <summary>
        /// Only the player-and-enemy constructor sets this. True aims from the player's foot box to
        /// the enemy, false aims the other way.
        /// </summary>
        private bool FromJohnny;
        /// <summary>
        /// This constructor sets neither an enemy nor a player, so Update only resets the bullet
        /// and appends it without calling ResetBullet.
        /// </summary>
        public BulletCommands(Bullet aBullet, ref List<Bullet> firedbullets, ref MovementTrack MTrack)
        {
            FiredBullets = firedbullets;
            theBullet = aBullet;
            moveTrack = MTrack;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;

            Drawable = false;
        }
        public BulletCommands(Bullet aBullet, ref List<Bullet> firedbullets, ref Enemies enemy, Vector2 endpos, ref MovementTrack MTrack)
        {
            FiredBullets = firedbullets;
            theBullet = aBullet;
            moveTrack = MTrack;
            Enemy = enemy;
            endPos = endpos;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;

            Drawable = false;
        }
        public BulletCommands(Bullet aBullet, ref List<Bullet> firedbullets, ref Enemies enemy, ref Player johnny, ref MovementTrack MTrack, bool JohnnyToEnemy)
        {
            FromJohnny = JohnnyToEnemy;
            FiredBullets = firedbullets;
            theBullet = aBullet;
            moveTrack = MTrack;
            Enemy = enemy;
            Johnny = johnny;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;

            Drawable = false;
        }

        public override void Update(double gameTime)
        {
            Run();
            if (isRunning)
            {
                theBullet.Reset(gameTime);
                // The player branch takes priority. The enemy-to-endPos branch runs only when no
                // player was given.
                if (Johnny != null)
                {
                    if (FromJohnny)
                    {
                        theBullet.ResetBullet(
                            new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y),
                            new Vector2((float)Enemy.objectRect.Center.X, (float)Enemy.objectRect.Center.Y),
                            moveTrack.Track,
                            2);
                        // Only shots from the player get ChangeSpeed(6); the other two aims make
                        // no speed call.
                        theBullet.ChangeSpeed(6);
                    }
                    else
                    {
                        theBullet.ResetBullet(
                            new Vector2((float)Enemy.objectRect.Center.X, (float)Enemy.objectRect.Center.Y),
                            new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y),
                            moveTrack.Track,
                            2);
                    }
                }
                else if (Enemy != null)
                {
                    theBullet.ResetBullet(
                        new Vector2((float)Enemy.objectRect.Center.X, (float)Enemy.objectRect.Center.Y),
                        endPos,
                        moveTrack.Track,
                        4);
                }
                theBullet.MovementTrackUpdate(moveTrack.Track);
                // List.Add does not check for duplicates, so each running Update appends this same
                // bullet object once more.
                FiredBullets.Add(theBullet);
                if (!TimeSet)
                {
                    // With Duration 0, FinishTime equals this gameTime, so the check below is true
                    // at once and the command stops after a single running Update. Clearing
                    // TimeSet lets a later run set a fresh finish time.
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }
                if (gameTime >= FinishTime)
                {
                    isRunning = false;
                    TimeSet = false;
                }
            }
        }


        public override void SuperSkip(double gametime)
        {
        }

        public override void SavedSuperSkip()
        {
            // List.Remove takes out only the first occurrence of the bullet and does nothing if
            // the bullet is not in the list.
            FiredBullets.Remove(theBullet);
        }
    }
}
