/*
 * Places a fixed hazard that emits a stationary bullet into the shared FiredBullets list. A
 * bulletDuration of 0 selects switch mode, where TurnOn and TurnOff control emission and the
 * bullet gets a very long lifetime. Any other value selects timed mode, where the bullet lasts
 * bulletLength seconds. The cycle then either repeats after delayTime or, when not infinite, ends
 * with a reverse animation and removal. The same Bullet instance is reset and re-added each time.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JohnnyOutlaw
{
    class DelayBullet : HitObjects
    {
        List<Bullet> FiredBullets;

        Bullet theBullet;
        double delayTime;
        double delayTimer;
        double bulletLength;
        double bulletTimer;

        bool bulletTimerSet = false;
        bool DelayTimerSet = false;

        bool Infinite;

        float bulletDepth;

        bool SwitchBased;
        bool turnedOn;

        public DelayBullet(Vector2 Pos, Vector2 moveTrack, Bullet bullet, MySprite theSprite, double delayDuration, double startDelay,
            double bulletDuration, ref MyGameTime GameTime, ref EventHolder events, ref List<Bullet> firedBullets, bool infinite)
        {
            // A zero duration means switch mode. Every other value, including a negative one,
            // means timed mode.
            if (bulletDuration == 0) {
                SwitchBased = true;
            }
            Events = events;
            position = Pos;
            // FixedPosition is stored without the scroll offset so Update can rebuild the
            // on-screen position from each frame's movementTrack.
            FixedPosition = Pos-moveTrack;
            theBullet = bullet;
            theBullet.noRotate = true;
            SpriteSheet = new MySprite(theSprite);
            
            theBullet.bulletRect = SpriteSheet.FootBox(position);
            theBullet.undrawable = true;
            gameTime = GameTime;
            delayTime = delayDuration;

            // Only timed mode schedules the first emission, startDelay seconds after construction.
            // Built at 10 with startDelay 1, the bullet appears at 11.
            if (!SwitchBased)
            {
                delayTimer = GameTime.totalSeconds + startDelay;
            }
            DelayTimerSet = true;

            bulletLength = bulletDuration;
            FiredBullets = firedBullets;
            Infinite = infinite;
            Depth = 0.99f;
            
            alive = true;
        }

        /// <summary>
        /// Schedules the next switch-mode emission delayTime seconds from now and marks the hazard
        /// on, so Update re-emits whenever the bullet dies.
        /// </summary>
        public void TurnOn() {
            delayTimer = gameTime.totalSeconds + delayTime;
            DelayTimerSet = true;
            turnedOn = true;
        }

        /// <summary>
        /// Cancels any pending emission. The next switch-mode Update then kills a live bullet.
        /// </summary>
        public void TurnOff() {
            DelayTimerSet = false;
            turnedOn = false;
        }

        public override void Update(Vector2 movementTrack)
        {
            position = FixedPosition +movementTrack;
            Depth = Events.FindDepth(position.Y+SpriteSheet.Height);

            if (!SwitchBased)
            {
                if (DelayTimerSet && gameTime.totalSeconds >= delayTimer)
                {
                    // The bullet is reset at the foot box with zero velocity so it stays in place,
                    // and bulletLength also sets when the cycle ends. Continuing the example with
                    // bulletDuration 2 and delayTime 3: the bullet lasts from 11 to 13, and when
                    // Infinite the next one appears at 16.
                    theBullet.ResetBullet(new Vector2((float)SpriteSheet.FootBox(position).X, (float)SpriteSheet.FootBox(position).Y), new Vector2(SpriteSheet.FootBox(position).Center.X, (float)SpriteSheet.FootBox(position).Center.Y), movementTrack, 1);
                    theBullet.position = new Vector2((float)SpriteSheet.FootBox(position).X, (float)SpriteSheet.FootBox(position).Y);
                    theBullet.velocity = Vector2.Zero;
                    FiredBullets.Add(theBullet);
                    theBullet.SetTime(gameTime.totalSeconds, bulletLength);
                    bulletTimer = gameTime.totalSeconds + bulletLength;
                    DelayTimerSet = false;
                    bulletTimerSet = true;
                    SpriteSheet.Animate(0, false);

                    SpriteSheet.SetDefaultImage(4, 1);
                }

                // A bullet that dies early ends the cycle on this frame, because bulletTimer is
                // pulled to 0.
                if (!theBullet.alive) {
                    bulletTimer = 0;
                }

                if (bulletTimerSet && gameTime.totalSeconds >= bulletTimer)
                {
                    if (Infinite)
                    {
                        DelayTimerSet = true;
                        delayTimer = gameTime.totalSeconds + delayTime;
                        bulletTimerSet = false;
                    }
                    else
                    {
                        // A non-infinite hazard ends in two steps. The first frame reverses the
                        // animation and clears alive, and later frames wait for the animation to
                        // finish before setting RemoveThis. bulletTimerSet stays true, so this
                        // branch keeps running.
                        if (alive)
                        {
                            SpriteSheet.ReverseAnimate(0, false);
                            SpriteSheet.SetDefaultImage(1, 1);
                            alive = false;

                        }
                        else if (!SpriteSheet.isAnimating)
                        {
                            RemoveThis = true;
                        }
                    }

                }

                // While active, the bullet is pinned to the top edge of the foot box at the
                // sprite's horizontal middle, and follows the scroll each frame.
                if (bulletTimerSet)
                {
                    theBullet.position = new Vector2((float)(SpriteSheet.FootBox(position).X + SpriteSheet.Width / 2), (float)SpriteSheet.FootBox(position).Y);
                }

            }
            else
            {
                // In switch mode with no pending emission, the hazard keeps one live bullet while
                // on and kills it while off.
                if (!DelayTimerSet)
                {
                    if (turnedOn && !theBullet.alive)
                    {
                        theBullet.ResetBullet(new Vector2(position.X + sprite.Width / 2, position.Y + sprite.Height / 2), new Vector2(position.X + sprite.Width / 2, position.Y + sprite.Height / 2), movementTrack, 1);
                        FiredBullets.Add(theBullet);
                        // 100000000 seconds acts as no expiry, so the bullet stays until something
                        // else sets its alive flag to false.
                        theBullet.SetTime(gameTime.totalSeconds, 100000000);
                    }
                    else if (!turnedOn && theBullet.alive)
                    {
                        theBullet.alive = false;
                    }
                }

                if (DelayTimerSet && gameTime.totalSeconds >= delayTimer)
                {
                    theBullet.ResetBullet(new Vector2(position.X + sprite.Width / 2, position.Y + sprite.Height / 2), new Vector2(position.X + sprite.Width / 2, position.Y + sprite.Height / 2), movementTrack, 1);
                    FiredBullets.Add(theBullet);

                    theBullet.SetTime(gameTime.totalSeconds, 100000000);
                    DelayTimerSet = false;
                }

            }
            

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            
            SpriteSheet.Draw(position, Depth, rotation, Vector2.Zero, spriteBatch, gameTime.totalSeconds);
        }

    }
}
