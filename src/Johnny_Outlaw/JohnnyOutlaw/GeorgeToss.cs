/*
 * Runs the aim-and-throw sequence that launches a GeorgePrickleson object. ThrowGeorge starts a
 * charge at MinDistance, and each Update during the charge widens a distance ring by one pixel, up
 * to MaxDistance. Releasing the left mouse button creates the object at the player's feet, clamps
 * the distance to the cursor, probes the path with a distance bullet and sends the object the
 * measured distance. EnemyThrow performs the same launch at once from given points, starting from
 * MaxDistance. Draw shows the rotating ring while the player is charging.
 */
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
    class GeorgeToss
    {
        Player Johnny;
        List<HitObjects> theObjects;
        MyGameTime gameTime;
        SpriteHolder sprites;
        Controls theControls;
        /// <summary>
        /// The most recently launched object; a player throw also hands it to the player as
        /// TheTrueGeorge.
        /// </summary>
        public GeorgePrickleson theGeorge;
        Bullet detectBullet;
        public bool isThrowing = false;
        Vector2 TargetPos;
        Vector2 StartPos;
        /// <summary>
        /// Bounds for the charged throw distance in pixels, which is also the ring's on-screen
        /// radius.
        /// </summary>
        int MaxDistance;
        int MinDistance;
        int currentDistance;
        /// <summary>
        /// How far the probe bullet's center got from StartPos; this value, not currentDistance, is
        /// passed to MoveToDest.
        /// </summary>
        int ActualDistance;
        Rectangle DistanceRect;
        double countdownTimer;
        bool countdownTimerSet;
        double countdownTime;
        Rectangle countdownRect;
        float RingScale;
        float RingRotation;
        Vector2 dynaIconPos = new Vector2(600, 450);
        public GeorgeToss(ref SpriteHolder Sprites, ref Player thePlayer, ref Controls controls, 
            ref List<HitObjects> Objects, ref MyGameTime GameTime, int MinDist, int MaxDist)
        {
            Johnny = thePlayer;
            theControls = controls;
            theObjects = Objects;
            gameTime = GameTime;
            sprites = Sprites;
            MinDistance = MinDist;
            MaxDistance = MaxDist;
        }
        /// <summary>
        /// Begins charging at the minimum distance. RingScale makes the ring's radius equal
        /// currentDistance: a 200-pixel-wide ring texture and a distance of 50 give scale 0.5 and a
        /// 100-pixel rectangle.
        /// </summary>
        public void ThrowGeorge()
        {
            currentDistance = MinDistance;
            isThrowing = true;
            
            RingScale = (float)currentDistance / (float)(sprites.dynamiteRing.Width / 2);

            DistanceRect.Width = (int)(sprites.dynamiteRing.Width * RingScale);
            DistanceRect.Height = (int)(sprites.dynamiteRing.Height * RingScale);
        }
        /// <summary>
        /// Cancels a charge without launching anything.
        /// </summary>
        public void Reset()
        {
            isThrowing = false;
        }
        public void Update(MouseState mouseState, Vector2 movementTrack, ref EventHolder events, ref List<Enemies> theEnemies, ref List<Bullet> firedBullets,
            ref Background theBackground)
        {
            if (isThrowing)
            {
                // Releasing the button ends the charge: the player gives up the held object, is
                // marked as throwing and may swap weapons again.
                if (mouseState.LeftButton == ButtonState.Released)
                {
                    Johnny.throwsGeorge = true;
                    Johnny.hasGeorge = false;
                    theControls.BlockWeaponswap = false;
                    isThrowing = false;
                    StartPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);
                    TargetPos = new Vector2(mouseState.X, mouseState.Y);

                    // The object is created at StartPos minus movementTrack, while StartPos and
                    // the mouse target stay unshifted for the distance math below.
                    theObjects.Add(theGeorge = new GeorgePrickleson(10, 10, StartPos - movementTrack, ref sprites, ref events, ref theEnemies, ref theObjects,
                        ref firedBullets, ref Johnny, ref gameTime, ref theControls));
                    Johnny.TheTrueGeorge = theGeorge;
                    
                    
                    // A cursor closer than the charged distance shortens the throw to the cursor
                    // distance; for example, a charge of 150 with the cursor 90 away gives 90.
                    if (Vector2.Distance(StartPos, TargetPos) <= currentDistance)
                    {
                        currentDistance = (int)Vector2.Distance(StartPos, TargetPos);
                    }

                    detectBullet = new Bullet(sprites.dynamite, StartPos, TargetPos, true, 0, movementTrack, gameTime.totalSeconds);
                    detectBullet.makeThisADistanceBullet(currentDistance);

                    // The probe bullet is stepped repeatedly within this one call, and the loop
                    // ends only when Bullet.Update clears alive; the distance its center reached
                    // from StartPos becomes the throw length, sent at speed 3.
                    while (detectBullet.alive)
                    {
                        detectBullet.Update(movementTrack, ref theObjects, gameTime.totalSeconds, 
                            ref events, ref theBackground, ref firedBullets);
                    }
                    ActualDistance = (int)Vector2.Distance(detectBullet.center, StartPos);
                    theGeorge.MoveToDest(TargetPos, ActualDistance, movementTrack, 3);
                }
                // Each Update during the charge adds one pixel of range and 0.1 radian of ring
                // spin until MaxDistance is reached.
                if (currentDistance < MaxDistance)
                {
                    currentDistance++;
                    RingRotation += 0.1f;
                    RingScale = (float)currentDistance / (float)(sprites.dynamiteRing.Width / 2);

                    DistanceRect.Width = (int)(sprites.dynamiteRing.Width * RingScale);
                    DistanceRect.Height = (int)(sprites.dynamiteRing.Height * RingScale);
                }
            }
        }
        /// <summary>
        /// Launches without a charge: the distance starts at MaxDistance, then goes through the
        /// same cursor clamp and probe as a player release, and the player's flags are left
        /// untouched.
        /// </summary>
        public void EnemyThrow(Vector2 Start, Vector2 End, Vector2 movementTrack, ref EventHolder events, ref List<Enemies> theEnemies, ref List<Bullet> firedBullets, 
            ref Background theBackground)
        {
            currentDistance = MaxDistance;
            isThrowing = false;
            StartPos = Start;
            TargetPos = End;
            theObjects.Add(theGeorge = new GeorgePrickleson(10, 10, StartPos-movementTrack, ref sprites, ref events, ref theEnemies, ref theObjects,
                        ref firedBullets, ref Johnny, ref gameTime, ref theControls));

            if (Vector2.Distance(StartPos, TargetPos) <= currentDistance)
            {
                currentDistance = (int)Vector2.Distance(StartPos, TargetPos);
            }

            detectBullet = new Bullet(sprites.dynamite, StartPos, TargetPos, true, 0, movementTrack, gameTime.totalSeconds);
            detectBullet.makeThisADistanceBullet(currentDistance);

            while (detectBullet.alive)
            {
                detectBullet.Update(movementTrack, ref theObjects, gameTime.totalSeconds, ref events, ref theBackground, ref firedBullets);
            }
            ActualDistance = (int)Vector2.Distance(detectBullet.center, StartPos);
            theGeorge.MoveToDest(TargetPos, ActualDistance, movementTrack, 3);
        }
        /// <summary>
        /// Draws the ring only while the player holds the object and is charging, centered on the
        /// foot rectangle through a texture-center origin and tinted with InterfaceColor.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color InterfaceColor)
        {
            if (Johnny.hasGeorge)
            {
                byte theOpacity = 100;

                if (InterfaceColor.A != 255)
                {
                    theOpacity = InterfaceColor.A;
                }

                if (isThrowing)
                {
                    DistanceRect.X = Johnny.FootCollision.Center.X;
                    DistanceRect.Y = Johnny.FootCollision.Center.Y;

                    spriteBatch.Draw(sprites.dynamiteRing, DistanceRect, null, InterfaceColor, RingRotation, new Vector2(sprites.dynamiteRing.Width / 2, sprites.dynamiteRing.Height / 2), SpriteEffects.None, 0.043f);
                }
            }
        }
    }
}
