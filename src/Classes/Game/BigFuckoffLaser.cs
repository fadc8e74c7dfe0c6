using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JohnnyOutlaw
{
    /// <summary>
    /// A beam weapon. A throwaway detection bullet sets how long it is. Damage is tested against a
    /// straight line through startPos and endPos. It can be charged first to scale damage, width
    /// and reach.
    /// </summary>
    class BigFuckoffLaser
    {
        public int Damage = 1;
        private Texture2D bulletSprite;
        private Texture2D laserSprite;
        private Texture2D ChargeBar;
        private Texture2D Crosshair;
        private float crosshairRotation;
        public bool isGood; //does this bullet hurt the enemies
        public bool isBad; //does this bullet hurt Johnny
        private bool instant; //does it hit instantly when pressing the button or does it take a while to charge
        private bool finished; //does the laser stop shooting
        private bool finishTimeSet;
        private bool fired;
        private bool firstRun;
        private bool maxDistSet;
        public bool HitJohnny;
        private int PowerMax = 100;
        private Vector2 startPos;
        private Vector2 endPos;
        private Vector2 maxDistPos;
        private double damageInterval;
        private double damageTime;
        private double Width; //width of the laser size.
        private double defaultWidth;
        private int Distance; //length of the laser in pixels
        private int defaultDistance;
        private int actualMaxDistance;
        private Vector2 center;
        private Vector2 target;
        public float slope;
        public float yIntercept;
        private int detectcounter;
        private Bullet detectBullet;
        private float rotation;
        private double finishTime;
        public bool rotating;
        private double rotationPerFrame;
        private double rotationInterval;
        public bool expanding;
        private double expansionPerFrame;
        private double expandingInterval;
        public bool fading;
        private double fadingInterval;
        private byte TargetAlpha;
        private byte fadingPerFrame;
        public bool isCharging;
        Random rand;
        private int PowerLevel;
        private int PowerInterval;
        private bool powerIncrease;
        private byte alpha;
        private Vector2 LaserChargerPos;
        private EventHolder Events;

        /// <summary>
        /// Width and distance given here are the defaults that every fire and finish resets to.
        /// Non-instant beams deal damage at most every 0.25 seconds.
        /// </summary>
        public BigFuckoffLaser(ref SpriteHolder theSprites, int width, int distance, bool good, bool bad, ref EventHolder events, bool Instant)
        {
            bulletSprite = theSprites.enemyBullet;
            laserSprite = theSprites.Laser;
            ChargeBar = theSprites.EnergyBar;
            Crosshair = theSprites.rifleCrosshair;
            Width = width;
            defaultWidth = width;
            Distance = distance;
            defaultDistance = distance;
            finished = false;
            instant = Instant;
            damageInterval = 0.25;
            isGood = good;
            isBad = bad;
            Events = events;
            alpha = 255;
        }

        //fires the laser in the form of a "beam."
        public void FireLaser(Vector2 StartPos, Vector2 EndPos, ref List<Enemies> theEnemies, ref List<HitObjects> theObjects, Player Johnny, Vector2 movementTrack, double gameTime, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            finished = false;
            firstRun = true;
            fired = true;
            Width = defaultWidth;
            startPos = StartPos;
            endPos = EndPos;
            alpha = 255;
            //CALCULATE THE DIRECTION THE BULLETS ARE GOING!
            center = startPos - movementTrack;
            target = endPos - movementTrack;
            double Xdelta = endPos.X - startPos.X;
            double Ydelta = endPos.Y - startPos.Y;
            double hypotenuse = Math.Sqrt(Math.Pow(Xdelta, 2) + Math.Pow(Ydelta, 2));//XY coordinates converted to polar
            // Asin only covers -90 to 90 degrees, so the branches below use the sign of Xdelta to
            // recover the full circle. Example: Xdelta -1 and Ydelta -1 give -45, which becomes
            // 180 - (-45) = 225. When start and end coincide, the hypotenuse is zero and Theta is
            // NaN.
            double Theta = Math.Asin(Ydelta / hypotenuse); //sin theta = y coords/hypot
            float toDegrees = (float)Theta;
            toDegrees = MathHelper.ToDegrees(toDegrees);
            if (toDegrees < 0 && Xdelta < 0)
            {
                toDegrees = 180 - toDegrees;
            }
            else
            {
                if (toDegrees < 0)
                    toDegrees = 360 + toDegrees;
                if (Xdelta < 0)
                    toDegrees = 180 - toDegrees;
            }


            //these next few lines of code assume the sprite is pointing in the opposite direction.
            toDegrees = 360 - toDegrees;
            rotation = MathHelper.ToRadians(360 - toDegrees);
            // When charging, FireChargedLaser calls this and sets Damage itself afterwards, so the
            // first damage tick happens on the next Update.
            if (!isCharging) //if its the charger, do NOT update the laser beam; its being done in the charger code
            {
                Damage = 1;
                Update(movementTrack, ref theObjects, ref theEnemies, Johnny, gameTime, ref theBackground, ref FiredBullets);
            }
        }
        //Every frame, we update the laser, subtracting the track and looking to see of the laser collides with any hitbox as well as growing and fading if instant is false.
        public void Update(Vector2 movementTrack, ref List<HitObjects> theObjects, ref List<Enemies> theEnemies, Player Johnny, double gameTime, ref Background theBackground, ref List<Bullet> FiredBullets)
        {
            // While charging, PowerLevel bounces between 0 and PowerMax by PowerInterval each
            // Update. With an interval of 2, a sweep from 0 to 100 takes 50 frames.
            if (isCharging)
            {
                // Charging stops here, but the power level still steps once more this frame.
                if (Events.WeaponSwap) //emergency stopper!
                {
                    isCharging = false;
                }
                if (powerIncrease)
                {
                    PowerLevel += PowerInterval;
                    if (PowerLevel > PowerMax)
                    {
                        PowerLevel = PowerMax;
                        powerIncrease = false;
                    }
                }
                else
                {
                    PowerLevel -= PowerInterval;
                    if (PowerLevel < 0)
                    {
                        PowerLevel = 0;
                        powerIncrease = true;
                    }
                }
            }

                if (fired)
                {
                    if (!finished)
                    {
                        // Reaching finishTime restores the default width and distance and clears
                        // fired, so later Updates skip the beam and Draw stops drawing it.
                        if (finishTimeSet && finishTime <= gameTime)
                        {
                            //do this instead of dropping the laser
                            Width = defaultWidth;
                            Distance = defaultDistance;
                            finished = true;
                            fired = false;
                            finishTimeSet = false;
                            maxDistSet = false;
                        }
                        if (rotating)
                        {
                            // Each step turns both the drawn angle and target around center by the
                            // same amount, so damage checks follow the picture.
                            if (rotationInterval >= gameTime)
                            {
                                rotation += MathHelper.ToRadians((float)rotationPerFrame);
                                target -= center;
                                target = Vector2.Transform(target, Matrix.CreateRotationZ(MathHelper.ToRadians((float)rotationPerFrame)));
                                target += center;
                            }
                            else
                                rotating = false;
                        }
                        // expanding stays true after the interval ends; Width just stops changing.
                        if (expanding)
                        {
                            if (expandingInterval >= gameTime)
                            {
                                Width += expansionPerFrame;
                            }
                        }
                        if (fading)
                        {
                            if (fadingInterval >= gameTime)
                            {
                                // fadingPerFrame is a byte, so a negative step is stored wrapped
                                // and the byte cast here wraps it back. A step of -14 is stored as
                                // 242, and 255 + 242 truncates to 241.
                                alpha = (byte)(fadingPerFrame + alpha);
                            }
                            else
                            {
                                // Snapping to the target absorbs the remainder lost when the step
                                // was truncated to a whole number.
                                alpha = TargetAlpha;
                                fading = false;
                            }
                        }
                    }
                    startPos = center + movementTrack;
                    endPos = target + movementTrack;

                    //new distance calculations:
                    if (firstRun || rotating)
                    {

                        // While rotating, the beam length is re-measured only every 15th Update,
                        // which limits how often the loop below runs. The first run always
                        // measures.
                        detectcounter++;
                        if (detectcounter % 15 == 0 || firstRun)
                        {
                            detectBullet = new Bullet(bulletSprite, startPos, endPos, false, 0, movementTrack, gameTime);
                            //since the bullet was made with endpos only, we need to tell it the distance it can travel
                            detectBullet.makeThisADistanceBullet(Distance);
                            // The detection bullet runs to completion within this frame. It ends
                            // where it hits something or reaches Distance.
                            while (detectBullet.alive)
                            {
                                detectBullet.Update(movementTrack, ref theObjects, gameTime, ref Events, ref theBackground, ref FiredBullets);
                            }
                            // actualMaxDistance is the beam length used for drawing and hit tests.
                            // It is shorter than Distance when something blocks the bullet.
                            actualMaxDistance = (int)Vector2.Distance(detectBullet.position, startPos);
                            maxDistPos = detectBullet.position;
                            maxDistSet = true;
                        }
                    }

                    // Reads as firstRun || (!instant && damageTime <= gameTime). An instant beam
                    // hits only on its first Update; others hit once per damageInterval.
                    if (firstRun || !instant && damageTime <= gameTime)
                    {
                        damageTime = gameTime + damageInterval;

                        // This float division does not throw for a vertical beam; slope becomes
                        // infinite or NaN instead.
                        slope = (startPos.Y - endPos.Y) / (startPos.X - endPos.X);
                        yIntercept = -(slope * startPos.X) + startPos.Y;
                        // A beam that is both good and bad tests every enemy through
                        // CheckEnemyRifleHit, without the bulletProof and HP filter.
                        if (isGood)
                        {
                            foreach (Enemies o in theEnemies)
                            {
                                //we have two different enemy collision Check methods to check for damage, we draw laser damage as being composed of many small high damage bullets rather than a single massive damage laser,m.
                                if (isBad)
                                {
                                    o.CheckEnemyRifleHit(this, ref Events); //for NPC without an HP Bar, but is usually neutral.
                                }
                                else
                                    if (!o.bulletProof && o.HP > 0)
                                    {
                                        o.CheckRifleHit(this, ref Events);
                                    }
                            }
                        }
                        if (isBad)
                        {
                            // HitJohnny is cleared on every damage tick, so it reports only the
                            // latest tick.
                            HitJohnny = false;
                            if (!Johnny.invincible)
                            {
                                if (CheckShortestDistance(slope, yIntercept, Johnny.Hitbox.Center, Johnny.Hitbox.Width))
                                {
                                    Johnny.HP = Johnny.HP - Damage;
                                    Events.JohnnyisShot = true; //blood effect
                                    // Later ticks skip Johnny while his invincible flag is set.
                                    Johnny.InvincibilityStart(1, gameTime);
                                    HitJohnny = true;
                                }
                            }

                        }
                    }
                    firstRun = false;
                }
        }

        //after the beam has fired, it does not remove itself from memory; use this to tell it how long to draw for and then expire.
        public void SetFinishTime(double duration, double gameTime)
        {
            // finishTime is absolute game time; Update compares it with the gameTime it is given.
            finishTimeSet = true;
            finishTime = gameTime + duration;
        }

        //can be used to rotate the laser during the duration; use duration = 0 to rotate instantly, but it defeats the purpose.
        public void RotateLaser(float degrees, double duration, double gameTime)
        {
            rotating = true;
            rotationInterval = duration + gameTime;
            // Steps assume 60 frames per second. Example: 90 degrees over 1.5 seconds is 1 degree
            // per frame.
            rotationPerFrame = degrees / duration / 60;
        }
        //use this to expand the laser over so mnay frames; use instant for 0.  Resulting Laser size gets "width" set to the new value
        public void ExpandLaser(int newWidth, double duration, double gameTime)
        {
            // A zero duration sets the width directly instead of dividing by it below.
            if (duration == 0)
                Width = newWidth;
            else
            {
                expanding = true;
                expandingInterval = duration + gameTime;
                // Example: shrinking from 20 to 0 over 0.5 seconds is -20 / 0.5 / 60, about -0.67
                // per frame.
                expansionPerFrame = (newWidth - Width) / duration / 60;
            }
        }
        // fades laser towards the new Alpha value (not added to the old one)
        public void FadeLaser(byte targetAlpha, double duration, double gameTime)
        {
            TargetAlpha = targetAlpha;
            fading = true;
            fadingInterval = duration + gameTime;
            // Example: going from 255 to 0 over 0.3 seconds is -255 / 0.3 / 60 = -14.17, which
            // truncates to -14 and is stored as byte 242. unchecked keeps that wrap from throwing
            // in a checked build.
            fadingPerFrame = unchecked((byte)(int)((targetAlpha - alpha) / duration / 60));
        }

        //draw the laser based on how its currently set up.
        public void Draw(SpriteBatch spriteBatch, Vector2 movementTrack)
        {
            //when it finishes, it does not disappear - this will make that happen.
            if (finished)
            {
                // alpha is a byte. Testing in int first keeps it from wrapping past zero to a high
                // value.
                if (alpha - 7 < 0)
                {
                    alpha = 0;
                }
                else
                    alpha -= 7;
            }

            if (maxDistSet && !isCharging && fired)
            {
                float depth;
                // bottomPos is the far end of the drawn beam. Whichever end is lower on screen is
                // the one passed to FindDepth.
                Vector2 bottomPos = new Vector2(center.X + actualMaxDistance, center.Y);
                bottomPos -= center;
                bottomPos = Vector2.Transform(bottomPos, Matrix.CreateRotationZ(rotation));
                bottomPos += center;
                bottomPos += movementTrack;
                if (bottomPos.Y > center.Y + movementTrack.Y)
                {
                    depth = Events.FindDepth(bottomPos.Y);
                }
                else depth = Events.FindDepth(center.Y);
                // The origin is the left middle of the sprite. The rectangle therefore runs from
                // center along rotation for actualMaxDistance pixels and is Width thick.
                spriteBatch.Draw(laserSprite, new Rectangle((int)(center.X + movementTrack.X), (int)(center.Y + movementTrack.Y), actualMaxDistance, (int)Width), null, new Color(255, 255, 255, (int)alpha), rotation, new Vector2(0, laserSprite.Height / 2), SpriteEffects.None, depth);
            }

            if (isCharging)
            {
                // Cleared so a beam measured before charging is not drawn again when the charged
                // shot fires; the next Update re-measures it.
                maxDistSet = false;
                LaserChargerPos.X = 600;
                // Draws one bar segment per 2 power points, 4 pixels apart, starting at x 604. A
                // full 100 draws 50 segments, reaching x 800.
                for (double i = 0; i < PowerLevel / 2; i++)
                {
                    LaserChargerPos.X += 4;
                    spriteBatch.Draw(ChargeBar, LaserChargerPos, null, Color.Turquoise, 0f, Vector2.Zero, 1f, SpriteEffects.None, .02f);
                }
                crosshairRotation += 0.05f;
                // The source rectangle is the first third of the crosshair sheet, and the origin
                // is its middle, so it spins in place on the target.
                spriteBatch.Draw(Crosshair, target + movementTrack, new Rectangle(0, 0, Crosshair.Width/3, Crosshair.Height ), Color.White, crosshairRotation 
			,new Vector2(Crosshair.Width / 6, Crosshair.Height / 2),1f, SpriteEffects.None, .02f);
            }
        }
        public void ChargeLaser(Vector2 StartPos, Vector2 EndPos, Vector2 movementTrack)
        {
            center = StartPos - movementTrack;
            target = EndPos - movementTrack;
            // Charging starts rising from a random level between 0 and 30 inclusive.
            rand = new Random();
            PowerLevel = rand.Next(31);
            PowerInterval = 2;
            isCharging = true;
            powerIncrease = true;
            LaserChargerPos = new Vector2(600, 430);
        }

        public void FireChargedLaser(Vector2 JohnnyPos, Vector2 movementTrack, ref List<Enemies> theEnemies, ref List<HitObjects> theObjects, ref Player Johnny, double gameTime, ref Background theBackground, ref List<Bullet> firedbullets)
        {
            if (isCharging)
            {
                FireLaser(JohnnyPos, target + movementTrack, ref theEnemies, ref theObjects, Johnny, movementTrack, gameTime, ref theBackground, ref firedbullets);
                // This is integer division: 100 gives 100 / 3 = 33, then / 10 = 3, and anything
                // below 30 gives 0, which is raised to 1 below. Distance is then 200 * (Damage +
                // 1), 800 at full power. Width is defaultWidth times Damage / 2.
                Damage = PowerLevel / 3 / 10;
                if (Damage < 1)
                {
                    Damage = 1;
                }
                Width = defaultWidth * Damage / 2.0;
                Distance = 200 * (Damage + 1);
                SetFinishTime(0.5, gameTime);
                // The beam shrinks to zero width over the same 0.5 seconds as the finish time, and
                // fades out sooner.
                ExpandLaser(0, 0.5, gameTime);
                FadeLaser(0, 0.3, gameTime);
                isCharging = false;
            }
        }




        //Do some vector math to see if the point we are testing matches up quadrants with the laser, because the line math makes the laser wide instead of one dimensional.
        public bool CheckQuadrant(Point Position)
        {
            // Returns true when the angle between the beam direction and the direction from
            // startPos to the point is at most 90 degrees, so the point is not behind the beam's
            // start. The line test alone would also hit points behind it.
            Vector2 A = new Vector2(Position.X, Position.Y) - startPos;
            Vector2 B = endPos - startPos;
            A.Normalize();
            B.Normalize();
            float C = Vector2.Dot(A, B);
            double CValue = Math.Acos((float)C);
            double an = MathHelper.ToDegrees((float)CValue);
            if (Math.Abs(an) <= 90)
                return true;
            else
                return false;
        }
        //Get the shortest distance between a point and a line so we can tell if its colliding with the laser line properly.  Do vector math to see if the point in question is on the right end of the line, then do calculations for the shortest distance and gets if our radius values are overlapping.
        public bool CheckShortestDistance(float slope, float yIntercept, Point Position, int rectWidth)
        {
            //CHECK QUADRANTS!
            if (CheckQuadrant(Position))
            {
                // Limits hits to the measured beam length instead of the whole infinite line.
                if (Vector2.Distance(new Vector2(Position.X, Position.Y), startPos) <= actualMaxDistance)
                {
                    //shortest distance formula
                    double numerator = Math.Abs(Position.Y - (slope * Position.X) - yIntercept);
                    double denominator = Math.Sqrt((double)(slope * slope + 1));
                    double f = numerator / denominator;

                    // rectWidth / 3 is integer division. Example: Width 20 and rectWidth 32 hit
                    // when the distance is under 10 + 10 = 20 pixels.
                    if (f < (Width / 2) + (rectWidth / 3))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }


}
