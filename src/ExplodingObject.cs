/*
 * Implements a kickable object that explodes a set time after its HP reaches zero, damaging
 * enemies, hit objects and the player within a radius. Update drives the sequence. Once HP is
 * zero, whether from damage, from striking an enemy or from every attached switch being On, Update
 * arms CountdownTimer. A later Update past that time calls ExplosionDetectionFunction, marks the
 * object dead and sets ExpTimer. Draw shows a five-frame timer strip while the object is armed and
 * the explosion texture while it is dead. The object flags itself for removal half a second after
 * the blast. Objects tied to switches cannot be kicked and are made invincible.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class ExplodingObject : Kickable
    {
        /// <summary>
        /// Blast reach, compared with the distance between centers: a target center 150 away is
        /// hit, one 151 away is not.
        /// </summary>
        public int BlastRadius = 150;
        public int ExplosionDamage = 3;
        public HealthBar healthBar;
        public Controls theControls;
        public Texture2D Explosion;
        /// <summary>
        /// Game time after which a dead object sets RemoveThis; it is set to the blast time plus
        /// 0.5.
        /// </summary>
        public double ExpTimer;
        public double CountdownTimer;
        /// <summary>
        /// Once true, later HP checks cannot re-arm the countdown and push the blast further away.
        /// </summary>
        public Boolean CountdownSet;
        public double CountdownTime;
        public int speedcounter;
        public Boolean SwitchBased;
        public SpikeSwitch theSwitch;
        public List<SpikeSwitch> theSwitches;
        /// <summary>
        /// Source rectangle selecting one of five equal-width frames of the dynamite timer texture.
        /// </summary>
        public Rectangle countdownRect;

        public ExplodingObject(MySprite objectSprite, int health, Vector2 pos, ref SpriteHolder sprites, ref EventHolder events,
            ref List<Enemies> enemies, ref List<HitObjects> hitObjects, ref Player thePlayer, ref MyGameTime GTime, ref Controls contr, ref Background theBG)
        {
            SpriteSheet = new MySprite(objectSprite);
            theBackground = theBG;
            hasVelocity = true;
            speed = 1;
            moveSpeed = 3;
            kickDistance = 160;
            CountdownTime = 1;
            Events = events;
            Johnny = thePlayer;
            theControls = contr;
            gameTime = GTime;
            Sprites = sprites;
            theEnemies = enemies;
            theObjects = hitObjects;
            Explosion = Sprites.Explosion;
            collision = true;
            isKickable = true;
            HP = health;
            MaxHP = HP;
            holdsItems = false;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = false;
            alive = true;
            CollidesEnemies = true;
            spriteSheetScaleX = SpriteSheet.spriteSheetScaleX;
            spriteSheetScaleY = SpriteSheet.spriteSheetScaleY;
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            healthBar = new HealthBar(health, spriteWidth, 15, Sprites);
            origin = new Vector2(0, 0);
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Depth = Events.FindDepth(position.Y + spriteHeight);
            objectRect = SpriteSheet.FootBox(position);
            originalMovementTrack = new Vector2(0, 0);
            Hitbox = SpriteSheet.HitBox(position);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
            rotation = 0;
            scale = 1;
            halfDistanceTime = (80) / moveSpeed / 60;
        }
        public ExplodingObject()
        {
        }
        /// <summary>
        /// Ties the object to a switch. The list is created on first use, and from then on Update
        /// ignores kicks and sets HP to 0 only when every listed switch is On.
        /// </summary>
        public void AddSwitch(SpikeSwitch Switch)
        {
            if (theSwitches == null)
                theSwitches = new List<SpikeSwitch>();
            theSwitches.Add(Switch);

            SwitchBased = true;
            invincible = true;
            isKickable = false;
        }
        public override void Update(Vector2 movementTrack)
        {
            DestinationUpdate(movementTrack, gameTime.totalSeconds);
            MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground, movementTrack);
            if (alive)
                Depth = Events.FindDepth(position.Y + (float)spriteHeight) - depthMod;
            else
            {
                Depth = .99f;
            }
            lastposition = position;
            center.X = objectRect.Center.X;
            center.Y = objectRect.Center.Y;
            // Airborne objects cannot be kicked; on the ground, kicking returns only for objects
            // not tied to switches.
            if (Elevation > 0)
            {
                isKickable = false;
                isKicked = false;
            }
            else
            {
                if (!SwitchBased)
                    isKickable = true;
                collision = true;
            }
            // Once halfTimer passes during a kick, the rise is replaced by a fall from the current
            // Elevation to 0, completing the arc.
            if (hasDestination)
            {
                if (!halfTime && gameTime.totalSeconds >= halfTimer)
                {
                    halfTime = true;
                    SetFall(Elevation, 0, halfDistanceTime, 1, 1, alpha, alpha, (byte)shadowAlpha, (byte)shadowAlpha);
                }
            }
            if (alive)
            {
                // The armed check runs before the HP check, so a countdown armed by HP depletion
                // is first tested on a later Update. HP hitting zero at t=10 with CountdownTime 1
                // explodes on the first Update after t=11.
                if (CountdownSet)
                {
                    if (gameTime.totalSeconds > CountdownTimer)
                    {
                        ExplosionDetectionFunction();
                        spriteRect.X = spriteWidth + 1;
                        collision = false;
                        alive = false;
                        ExpTimer = gameTime.totalSeconds + .5;
                    }
                }
                if (HP <= 0)
                {
                    if (!CountdownSet)
                    {
                        CountdownSet = true;
                        CountdownTimer = gameTime.totalSeconds + CountdownTime;
                    }
                }
            }
            else
            {
                if (ExpTimer <= gameTime.totalSeconds)
                {
                    RemoveThis = true;
                }
            }

            // Switch-based objects count the switches that are On. When all of them are, HP is set
            // to 0 after this Update's HP check, so the countdown arms on the next Update.
            if (!SwitchBased)
            {
                if (isKicked)
                {
                    isKicked = false;
                    KickStart(movementTrack);
                }
            }
            else
            {
                int hits = 0;
                foreach (SpikeSwitch s in theSwitches)
                {
                    if (s.On)
                        hits++;
                }
                if (hits == theSwitches.Count)
                    HP = 0;
            }
            healthBar.Update(position, gameTime.totalSeconds, Depth, HP);
        }
        /// <summary>
        /// Arms the countdown with a custom delay, replacing any earlier CountdownTimer;
        /// CountdownSet then keeps a later HP depletion from overriding it.
        /// </summary>
        public void SetTimer(double TimerTime)
        {
            CountdownSet = true;
            CountdownTimer = gameTime.totalSeconds + TimerTime;
        }
        /// <summary>
        /// Runs once per blast. It raises the event flag, then hurts each enemy, hit object and the
        /// player whose center lies within BlastRadius. An enemy 100 away goes to CheckExplosion
        /// with ExplosionDamage 3; one 200 away is skipped.
        /// </summary>
        public void ExplosionDetectionFunction()
        {
            Events.BarrelExplode = true;
            foreach (Enemies e in theEnemies)
            {
                if (Vector2.Distance(e.center, center) <= BlastRadius)
                {
                    e.CheckExplosion(center, ExplosionDamage, 4, 2, ref Events);
                }
            }
            foreach (HitObjects h in theObjects)
            {
                // An explodable object is hurt even when it is invincible or non-colliding; any
                // other object must be both vulnerable and collidable.
                if (Vector2.Distance(h.center, center) <= BlastRadius && (!h.invincible || h.explodable))
                {
                    if (h.collision || h.explodable)
                        h.HP -= ExplosionDamage;
                }
            }
            // A player who is not invincible loses HP, gets one second of invincibility, is
            // knocked away from the blast, has the controls set to mode 4 and jumps.
            if (Johnny.invincible != true)
            {
                if (Vector2.Distance(Johnny.center, center) <= BlastRadius)
                {
                    Johnny.HP -= ExplosionDamage;
                    Johnny.InvincibilityStart(1, gameTime.totalSeconds);
                    Johnny.KickKnockBack(center);
                    theControls.SetMode(4, theControls.LevelSelect);
                    Johnny.Jump(gameTime.totalSeconds);
                }
            }

        }

        /// <summary>
        /// Makes one destination kickDistance away along the rounded KickVelocity, measured from
        /// the foot box center shifted by -movementTrack. KickVelocity (0.7, -0.2) rounds to (1,
        /// 0), so with kickDistance 160 the target lies 160 to the right. SetFall receives
        /// Elevation and Elevation + 20 for the rise, and halfTimer marks when Update starts the
        /// descent.
        /// </summary>
        public override void KickStart(Vector2 movementTrack)
        {
            ((PointEvent)Events.EnemyisHit).Trigger(center, EnemyType.KickNickle);
            KickVelocity.X = (float)Math.Round(KickVelocity.X);
            KickVelocity.Y = (float)Math.Round(KickVelocity.Y);
            List<Vector3> tmpDestinationList = new List<Vector3>();
            tmpDestinationList.Add(new Vector3
                ((float)(objectRect.Center.X - movementTrack.X + kickDistance * KickVelocity.X),
                    (float)(objectRect.Center.Y - movementTrack.Y + kickDistance * KickVelocity.Y), 0));

            AddDestinations(tmpDestinationList, movementTrack, false);
            Elevation = 1;
            SetFall(Elevation, Elevation + 20, halfDistanceTime, 1, 1, alpha, alpha, 0, 50);
            halfTimer = halfDistanceTime + gameTime.totalSeconds;
            halfTime = false;
        }
        /// <summary>
        /// Pushes the object at speed 4 along one axis, away from JohnnyPos. It moves right if that
        /// point is left of the foot box's left edge and left if it is right of the right edge.
        /// Otherwise it moves down when the point is level with or above center, and up when below.
        /// With a box width of 64, a point at center.X - 40 gives velocity (1, 0).
        /// </summary>
        public void KickKnockBack(Vector2 JohnnyPos)
        {
            speed = 4;
            if (JohnnyPos.X <= center.X - (objectRect.Width / 2))
            {
                velocity.X = 1;
                velocity.Y = 0;
            }
            else if (JohnnyPos.X >= center.X + (objectRect.Width / 2))
            {
                velocity.X = -1;
                velocity.Y = 0;
            }

            else if (JohnnyPos.Y <= center.Y)
            {
                velocity.X = 0;
                velocity.Y = 1;
            }
            else
            {
                velocity.X = 0;
                velocity.Y = -1;
            }
        }
        /// <summary>
        /// Striking an enemy deals 2 damage, knocks it back at moveSpeed + 2 and halts this
        /// object's travel; HP 0 then lets Update arm the countdown.
        /// </summary>
        public override void EnemyCollisionCheck(Enemies enemy)
        {
            enemy.HP = enemy.HP - 2;
            enemy.KickKnockBack(center, (int)moveSpeed + 2, .5);
            velocity = Vector2.Zero;
            velocityholder = Vector2.Zero;
            hasDestination = false;
            HP = 0;
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (healthBar != null)
                healthBar.Draw(spriteBatch);
            if (!alive)
            {
                spriteBatch.Draw(Explosion, new Vector2(center.X - (float)(.5 * Explosion.Width), center.Y - (float)(.5 * Explosion.Height)),
                    null, Color.White, 0,
                    new Vector2(0, 0), 1, SpriteEffects.None, .0311f);
            }
            if (!undrawable)
            {
                if (DrawThis(position, new Vector2(position.X + spriteWidth, position.Y + spriteHeight)))
                {
                    if (SpriteSheet != null)
                    {
                        SpriteSheet.alpha = 255;
                        // The sprite is drawn at whole pixels and raised by Elevation while the
                        // shadow stays on the foot box, so a kicked object lifts off its shadow.
                        SpriteSheet.Draw(
                            new Vector2((float)Math.Round(position.X), (float)Math.Round(position.Y - Elevation)),
                        Depth, rotation, origin, spriteBatch, gameTime.totalSeconds);
                        ShadowRect = objectRect;
                        shadowAlpha = 150;
                        spriteBatch.Draw(Sprites.dropshadow, ShadowRect, null, new Color(255, 255, 255, (int)(byte)shadowAlpha), 0, new Vector2(0, 0), SpriteEffects.None, Depth + .0002f);
                    }
                }
            }
            if (alive && CountdownSet)
            {
                // The frame index is 5 minus the whole seconds left, clamped to the last frame
                // below one second. After SetTimer(3), 3.0 s left shows frame 2 and 2.5 s shows
                // frame 3. Under 1 s it shows frame 4, where the index would otherwise be 5.
                countdownRect.X = ((5- (int)(CountdownTimer - gameTime.totalSeconds)) *( Sprites.dynamiteTimer.Width / 5));
                if (CountdownTimer - gameTime.totalSeconds < 1)
                    countdownRect.X = (Sprites.dynamiteTimer.Width / 5) * 4;
                countdownRect.Y = 0;
                countdownRect.Width = Sprites.dynamiteTimer.Width / 5;
                countdownRect.Height = Sprites.dynamiteTimer.Height;
                spriteBatch.Draw(Sprites.dynamiteTimer, new Vector2(position.X- countdownRect.Width, position.Y- countdownRect.Height), countdownRect, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.043f);
            }
        }
        /// <summary>
        /// Returns the object to a live, full-health, resting state with the source rectangle back
        /// on its first frame; switch links and invincibility are left as they are.
        /// </summary>
        public override void Reset(Vector2 movementTrack)
        {
            originalMovementTrack = movementTrack;
            CountdownSet = false;
            BonusVelocity = Vector2.Zero;
            isKicked = false;
            alive = true;
            HP = MaxHP;
            hasHit = false;
            collision = true;
            alpha = 255;
            fading = false;
            speed = 1;
            speedcounter = 0;
            velocity = Vector2.Zero;
            Elevation = 0;
            hasDestination = false;
            spriteRect.X = 0;
        }
        public override void HitAnimate()
        {
        }

    }
}
