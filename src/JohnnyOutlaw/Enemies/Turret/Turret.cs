/*
 * Stationary gun emplacement that stays dormant, invincible and ignoring bullets until the linked
 * Alarm has been triggered, then fires bursts at the player. Update handles arming, burst timing
 * and death. Draw paints the health bar, a ring around the footbox, muzzle smoke and, after death,
 * rising smoke, then the base object. All timers are compared against the shared MyGameTime's
 * totalSeconds, and world-space positions are shifted by the stored scroll offset when drawn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class Turret : HitObjects
    {
        TurretType thisTurret;
        Player Johnny;
        SpriteHolder Sprites;

        List<Bullet> FiredBullets;

        bool alerted;
        /// <summary>
        /// Reload and firing are absolute deadlines in game seconds; FiringNumber counts shots in
        /// the current burst.
        /// </summary>
        float ReloadTimer;
        float ReloadTime;
        int FiringNumber;
        float FiringTime;
        float FiringTimer;
        /// <summary>
        /// Burst aim point in world space, fixed at the first shot of each burst.
        /// </summary>
        Vector2 TargetPos;

        Alarm theAlarm;

        TrainSteamMaker DeathSmoke;

        Vector2 storeMovementTrack;

        HealthBar healthBar;
        MySprite GunSmoke;
        /// <summary>
        /// Four muzzle-smoke spots computed once from the spawn position; Draw adds the scroll
        /// offset.
        /// </summary>
        Vector2 GunPos1;
        Vector2 GunPos2;
        Vector2 GunPos3;
        Vector2 GunPos4;

        MySprite EnemyRing;

        public Turret(TurretType ThisTurret, int health, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events, 
            ref MyGameTime GameTime, ref List<Bullet> theBullets, ref Player thePlayer, ref Alarm alarm)
        {
            theAlarm = alarm;
            Johnny = thePlayer;
            Sprites = sprites;
            FiredBullets = theBullets;

            thisTurret = ThisTurret;

            // Only TurretType.Turret sets a sprite and timings: a 3 s reload and 0.2 s between
            // shots.
            switch (thisTurret)
            {
                case TurretType.Turret:
                    SpriteSheet = new MySprite(sprites.Turret);
                    ReloadTime = 3.0f;
                    FiringTime = 0.2f;
                    
                    break;
            }
            ignoreEnemyBullets = true;

            gameTime = GameTime;
            HP = health;
            MaxHP = HP;
            this.position = pos;
            lastposition = position;
            this.FixedPosition = pos;

            invincible = true;
            this.reflective = false;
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
            this.Depth = Events.FindDepth(position.Y + SpriteSheet.Height);

            originalMovementTrack = Vector2.Zero;

            objectRect = SpriteSheet.FootBox(position);
            this.center.X = objectRect.Center.X;
            this.center.Y = objectRect.Center.Y;

            healthBar = new HealthBar(health, spriteWidth, 10, sprites);

            // Smoke emitter that Draw runs only after the turret has died.
            DeathSmoke = new TrainSteamMaker(objectRect, 0.4, 0.6, ref sprites, gameTime.totalSeconds, originalMovementTrack, ref Events);

            GunSmoke = new MySprite(Sprites.GunSmoke);
            GunPos1 = new Vector2(position.X + SpriteSheet.Width / 2 - GunSmoke.Width / 2, position.Y + SpriteSheet.Height/3);
            GunPos2 = new Vector2(position.X - GunSmoke.Width / 2, position.Y + 5);
            GunPos3 = new Vector2(position.X + SpriteSheet.Width / 2 + GunSmoke.Width / 2, position.Y + 5);
            GunPos4 = new Vector2(position.X + SpriteSheet.Width / 2 - GunSmoke.Width / 2, position.Y - SpriteSheet.Height / 5);

            EnemyRing = new MySprite(Sprites.EnemyRing);
            // The ring is set to alpha 180 and then faded to 0 with zero duration, keeping it
            // hidden until the alarm fades it in.
            EnemyRing.alpha = 180;
            EnemyRing.changeAlpha(0, 0, gameTime.totalSeconds);
        }

        public override void Update(Vector2 movementTrack)
        {
            storeMovementTrack = movementTrack;
            // Until the alarm triggers, the turret ignores bullets each update. On the first
            // update after, it opens, becomes vulnerable, starts the first reload and fades in the
            // ring, and alerted keeps this from repeating.
            if(!alerted)
            {
                ignoreBullets = true;
                if (theAlarm.alreadyTriggered)
                {
                    SpriteSheet.Animate(0, false);
                    SpriteSheet.SetDefaultImage(3, 1);
                    ignoreBullets = false;
                    alerted = true;
                    invincible = false;
                    ReloadTimer = (float)gameTime.totalSeconds + ReloadTime;
                    EnemyRing.changeAlpha(120, 1, gameTime.totalSeconds);
                }
            }
            if(alerted && alive)
            {
                switch(thisTurret)
                {
                    case TurretType.Turret:
                        if(gameTime.totalSeconds > ReloadTimer)
                        {
                            // FiringTimer starts at 0, so the first shot comes as soon as the
                            // reload ends.
                            if(gameTime.totalSeconds > FiringTimer)
                            {
                                if (FiringNumber == 0)
                                {
                                    // The player's position is taken in world space, so the whole
                                    // burst keeps aiming at the same ground point while the screen
                                    // scrolls.
                                    TargetPos = Johnny.center - movementTrack;
                                }
                                Events.EnemyShoots.Trigger(center + movementTrack, EnemyType.Thug);
                                FiredBullets.Add(new Bullet(Sprites.enemyBullet, center + movementTrack, TargetPos + movementTrack,
                                false, 1, movementTrack, gameTime.totalSeconds));
                                GunSmoke.Animate(0, false);
                                FiringNumber++;
                                FiringTimer = (float)gameTime.totalSeconds + FiringTime;
                                // Five shots make a burst: after the fifth, FiringNumber is 5, the
                                // count resets and a 3 s reload starts. E.g. shots at 0, 0.2, 0.4,
                                // 0.6 and 0.8 s, then the next burst after 3.8 s.
                                if(FiringNumber > 4)
                                {
                                    FiringNumber = 0;
                                    ReloadTimer = (float)gameTime.totalSeconds + ReloadTime;
                                }
                            }
                        }
                        break;
                }

            }

            // Death is handled once, guarded by alive: the opening animation is reversed and the
            // ring fades out.
            if(HP <= 0 && alive)
            {
                alive = false;
                SpriteSheet.ReverseAnimate(0, false);
                SpriteSheet.SetDefaultImage(1, 1);
                EnemyRing.changeAlpha(0, 0.5, gameTime.totalSeconds);
            }
            if(!undrawable)
            {
                // Depth follows the sprite's bottom edge, minus depthMod.
                this.Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
            }
        }
        
        public override void HitAnimate()
        {
            
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            healthBar.Update(position, gameTime.totalSeconds, Depth, HP);
            healthBar.Draw(spriteBatch);

            Rectangle rect = objectRect;
            // Inflate widens the ring by 20 pixels on each side and heightens it by 15 on each
            // side.
            rect.Inflate(20, 15);
            EnemyRing.Draw(rect, Depth + 0.0002f, 0, Vector2.Zero, spriteBatch, gameTime.totalSeconds);

            // Smoke is drawn at all four muzzles while its animation runs; the fourth is given a
            // greater depth than the other three.
            if(GunSmoke.isAnimating)
            {
                GunSmoke.Draw(GunPos1 + storeMovementTrack, Depth - 0.0001f, 0, Vector2.Zero, spriteBatch, gameTime.totalSeconds);
                GunSmoke.Draw(GunPos2 + storeMovementTrack, Depth - 0.0001f, 0, Vector2.Zero, spriteBatch, gameTime.totalSeconds);
                GunSmoke.Draw(GunPos3 + storeMovementTrack, Depth - 0.0001f, 0, Vector2.Zero, spriteBatch, gameTime.totalSeconds);
                GunSmoke.Draw(GunPos4 + storeMovementTrack, Depth + 0.0001f, 0, Vector2.Zero, spriteBatch, gameTime.totalSeconds);
            }

            if(!alive)
            {
                DeathSmoke.Update(ref spriteBatch, objectRect, new Vector2(0, -1), gameTime.totalSeconds, storeMovementTrack, Depth - 0.0001f);
            }

            base.Draw(spriteBatch);
        }
    }
}
