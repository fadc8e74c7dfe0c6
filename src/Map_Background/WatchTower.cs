using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// A tower that sweeps its sight around and fires falling bullets at the player once spotted.
    /// The sweep can be limited to a range of angles.
    /// </summary>
    class WatchTower : HitObjects
    {
        float aimerRotation;
        Vector2 SightPos;
        Rectangle SightRect;
        List<Bullet> FiredBullets;
        SpriteHolder Sprites;
        Player Johnny;
        Rectangle FadeRect;
        // How fast the weapon turns around
        float rotationPerFrame;
        /// <summary>
        /// Distance from center at which the sight box sweeps; Johnny is lost beyond twice this.
        /// </summary>
        int sightRange;
        float sightRotation;
        bool alerted;
        bool unalerted;
        // Time between shots
        float ReloadTimer;
        // Current sight range as it goes to default sight range
        int currentSightRange;

        // Limits of the sweep in degrees
        float start;
        float end;
        float clockwiseSpeed;
        float counterSpeed;
        bool hasStartAndEnd;
        float goat;

        // Disables spotting and the sight marker
        public bool StopSight;

        /// <summary>
        /// Draw depth of the sight marker.
        /// </summary>
        float aimerdepth = 0.9887f;

        /// <summary>
        /// Seconds of totalSeconds between shots while alerted.
        /// </summary>
        float ReloadTime = 1.5f;

        /// <summary>
        /// Creates a tower that sweeps all the way around
        /// </summary>
        /// <param name="sightrange">Range that it will spot targets</param>
        /// <param name="sightwidth">Width that it will spot targets</param>
        public WatchTower(MySprite objectSprite, int sightrange, int sightwidth, float RPF, int health, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref MyGameTime GameTime, ref List<Bullet> theBullets,ref Player thePlayer)
        {
            Johnny = thePlayer;
            // Passed as reference, holds all sprites used by bullets
            Sprites = sprites;
            FiredBullets = theBullets;

            // Radians per update; Update converts it to degrees before adding it to sightRotation.
            rotationPerFrame = RPF;
            SpriteSheet = new MySprite(objectSprite);
            // Set the gametime 
            gameTime = GameTime;
            // The HP of the tower
            HP = health;
            MaxHP = HP;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            // While invincible, the HP check in Update never kills the tower.
            invincible = true;
            reflective = false;
            alive = true;

            isCover = false;
            holdsItems = false;
            collision = true;
            isUsable = false;
            isKickable = false;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = Vector2.Zero;
            objectRect = SpriteSheet.FootBox(position);
            center.X = objectRect.Center.X;
            center.Y = objectRect.Center.Y;

            // Sight guide's line
            sightRange = sightrange;
            // Rotation 0 points the sight straight down (+Y) from the foot-box center.
            SightPos = new Vector2(objectRect.Center.X, objectRect.Center.Y + sightrange);
            SightRect = new Rectangle((int)(center.X - sightwidth / 2), (int)(center.Y - sightwidth / 2), sightwidth, sightwidth);
            currentSightRange = sightRange;
            hasStartAndEnd = false;
        }

        /// <summary>
        /// Creates a tower that sweeps back and forth between two angles
        /// </summary>
        /// <param name="start">Angle in degrees where the sweep starts</param>
        /// <param name="end">Angle in degrees where the sweep ends</param>
        /// <param name="startAtEnd">True to start the sight at the end angle</param>
        public WatchTower(MySprite objectSprite, int sightrange, int sightwidth, float RPF, int health, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, ref MyGameTime GameTime, ref List<Bullet> theBullets, ref Player thePlayer, float start, float end, bool startAtEnd)
            : this(objectSprite, sightrange, sightwidth, RPF, health, pos, ref sprites, ref events, ref GameTime, ref theBullets, ref thePlayer)
        {
            this.start = start;
            this.end = end;
            hasStartAndEnd = true;
            sightRotation = startAtEnd ? end : start;
            // Turn one way or the other at the limits
            clockwiseSpeed = RPF;
            // Only the sign matters; Update swaps rotationPerFrame between these two at the
            // limits.
            counterSpeed = -RPF;
        }

        public override void Update(Vector2 movementTrack)
        {
            // Covers from the sprite's top to the bottom of its foot box, so Johnny standing
            // behind the tower fades it.
            FadeRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, (int)(objectRect.Y + objectRect.Height - position.Y));
            if (Johnny.FootCollision.Intersects(FadeRect))
            {
                // Starts the fade to 150 only from full opacity, so it is not restarted every
                // update.
                if (alpha == 255)
                {
                    StartFade(150, 1, gameTime.totalSeconds);
                }
            }
            else
            {
                // Waits for any running fade to finish before fading back in.
                if (alpha < 255 && alphaPerFrame == 0)
                {
                    StartFade(255, 1, gameTime.totalSeconds);
                }
            }
            Fade(gameTime.totalSeconds);

            aimerRotation = aimerRotation + 0.05f;
            Used = false;
            // Undrawables have no depth and are initialized in the event immediately
            if (!undrawable)
            {
                Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
            }

            // Keep the sight rotation within 0 to 360 degrees
            if (sightRotation > 360f) sightRotation -= 360f;
            // One wrap per update is enough: atan2 below gives at least -270, which becomes 90.
            if (sightRotation < 0f) sightRotation += 360f;

            // Turn back at the limits of the sweep
            if (hasStartAndEnd)
            {
                goat = sightRotation;
                // Plain range, e.g. 30 to 120: past 120 the sight turns back, and below 30 it
                // turns forward.
                if (end > start)
                {
                    if (goat > end) rotationPerFrame = counterSpeed;
                    else if (goat < start) rotationPerFrame = clockwiseSpeed;
                }
                else
                {
                    // The sweep passes through 0 degrees
                    bool inSweep = (goat >= start && goat <= 360f) || (goat >= 0f && goat <= end);
                    // Wrapped range, e.g. 300 to 60. Just below start is also above end, so the 5°
                    // window tells which edge was crossed: 296 to 299 turns clockwise, 61 to 295
                    // turns counter-clockwise. Steps must stay under 5° per update for this to
                    // work.
                    if (!inSweep)
                    {
                        if (goat < start && goat > start - 5f) rotationPerFrame = clockwiseSpeed;
                        else if (goat > end) rotationPerFrame = counterSpeed;
                    }
                }
            }

            lastposition = position;

            center.X = objectRect.Center.X;
            center.Y = objectRect.Center.Y;
            if (unalerted)
            {
                // Pulls the sight back 3 per update from twice the range, e.g. 200 down to 100
                // takes about 34 updates.
                if (currentSightRange > sightRange) currentSightRange -= 3;
                else unalerted = false;
            }
            // Sweep the sight when not alerted
            if (!alerted)
            {
                // Do this when detecting targets as normal
                if (!unalerted)
                {
                    SightPos = new Vector2(center.X, center.Y + sightRange);
                    // While the sight is pulling back, the angle stays fixed at the direction
                    // Johnny left in.
                    sightRotation += MathHelper.ToDegrees(rotationPerFrame);
                }
                else // Do this to return the sight to the sentry
                    SightPos = new Vector2(center.X, center.Y + currentSightRange);

                SightPos -= center;
                SightPos = Vector2.Transform(SightPos, Matrix.CreateRotationZ(MathHelper.ToRadians(sightRotation)));
                SightPos += center;
            }
            // Follow the player when alerted
            else
            {
                    // The sight sits on Johnny's feet, so the detect event below fires on every
                    // alerted update unless StopSight is set.
                    SightPos = new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y);
            }
            SightRect.X = (int)SightPos.X - SightRect.Width / 2;
            SightRect.Y = (int)SightPos.Y - SightRect.Width / 2;

            // Sees player
            if (Johnny.FootCollision.Intersects(SightRect) && !StopSight)
            {
                Events.WatchTowerDetect.Trigger(new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y), EnemyType.LongRange);
                alerted = true;
            }

            if (alerted && Vector2.Distance(new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y), center) > sightRange * 2)
            {
                alerted = false;
                unalerted = true;
                currentSightRange = sightRange * 2;
                // atan2 measures from +X, while the sight's 0 is +Y, so 90° is taken off. The
                // sight comes back from where Johnny left.
                sightRotation = MathHelper.ToDegrees((float)Math.Atan2((Johnny.FootCollision.Center.Y - center.Y), (Johnny.FootCollision.Center.X - center.X)) - MathHelper.ToRadians(90));
            }

            // Fires at Johnny when detecting him
            if (alerted)
            {
                // One bullet is aimed at Johnny's feet, and one 100 ahead in the first direction
                // he is moving or facing: up, then right, left, down.
                if (gameTime.totalSeconds > ReloadTimer)
                {
                    ReloadTimer = (float)gameTime.totalSeconds + ReloadTime;
                    FiredBullets.Add(new FallingBullet(Sprites.enemyBullet, center, new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y), (int)110, 1, 1, false, 1, movementTrack, gameTime.totalSeconds));
                    
                    if (Johnny.JohnnyUp || Johnny.MoveUp)
                    {
                        FiredBullets.Add(new FallingBullet(Sprites.enemyBullet, center, new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y - 100), (int)110, 1, 1, false, 1, movementTrack, gameTime.totalSeconds));
                    }
                    else if (Johnny.JohnnyRight || Johnny.MoveRight)
                    {
                        FiredBullets.Add(new FallingBullet(Sprites.enemyBullet, center, new Vector2(Johnny.FootCollision.Center.X + 100, Johnny.FootCollision.Center.Y), (int)110, 1, 1, false, 1, movementTrack, gameTime.totalSeconds));
                    }
                    else if (Johnny.MoveLeft || Johnny.JohnnyLeft)
                    {
                        FiredBullets.Add(new FallingBullet(Sprites.enemyBullet, center, new Vector2(Johnny.FootCollision.Center.X - 100, Johnny.FootCollision.Center.Y), (int)110, 1, 1, false, 1, movementTrack, gameTime.totalSeconds));
                    }
                    else if (Johnny.MoveDown || Johnny.JohnnyDown)
                    {
                        FiredBullets.Add(new FallingBullet(Sprites.enemyBullet, center, new Vector2(Johnny.FootCollision.Center.X, Johnny.FootCollision.Center.Y + 100), (int)110, 1, 1, false, 1, movementTrack, gameTime.totalSeconds));
                    }
                }
            }

            if (alive)
            {
                // Die once the health runs out
                if (!invincible && HP <= 0)
                {
                    alive = false;
                    if (SpriteSheet != null)
                    {
                        SpriteSheet.Animate(1, false);
                        SpriteSheet.SetDefaultImage(4, 2);
                    }
                    spriteRect.X = spriteWidth + 1;
                }
            }
            FadeOut();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!StopSight)
            {
                // With the origin at the texture center, the rectangle's X and Y are where that
                // center is drawn, so the marker spins about the sight box center.
                spriteBatch.Draw(Sprites.TargettedIcon, new Rectangle(SightRect.Center.X, SightRect.Center.Y, SightRect.Width, SightRect.Height), null, new Color(255, 255, 255, 155), aimerRotation, new Vector2(Sprites.TargettedIcon.Width / 2, Sprites.TargettedIcon.Height / 2), SpriteEffects.None, aimerdepth);
            }
            base.Draw(spriteBatch);
        }
    }
}
