/*
 * Fires timed volleys of non-reflectable bullets from a row of start points, and runs a bear trap
 * that snaps on whoever walks into it. The spawner shoots one bullet per slot every stutterTime,
 * steps the slot along bulletPosSeparation, and after the last slot waits reloadTime and either
 * starts over or deactivates. Remap queues a new layout that takes effect only between volleys,
 * and AddCanons adds one cannon object per slot that plays a fire animation when its slot shoots.
 * The trap halts a non-jumping player or any collidable enemy on contact, then fades out after a
 * delay.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace JohnnyOutlaw
{
    class BulletSpawner
    {
        //sprite sheet data
        private Texture2D theSprite;
        private BulletType thisType;
        /// <summary>
        /// Picks which bullet class each shot creates.
        /// </summary>
        public enum BulletType
        {
            normal,
            tomahawk,
            falling
        }
        /// <summary>
        /// Level-fixed first slot and target; startPos and endPos are rebuilt from them every
        /// update with the movement track and the current slot's offset.
        /// </summary>
        private Vector2 fixedstartPos;
        private Vector2 fixedendPos;
        private Vector2 startPos;
        private Vector2 endPos;
        private Vector2 bulletPosSeparation;
        /// <summary>
        /// Index of the last slot, so a volley is bulletNumber + 1 shots: with 3, slots 0 to 3
        /// fire.
        /// </summary>
        private int bulletNumber;
        /// <summary>
        /// Slot about to fire; it is 0 exactly between volleys.
        /// </summary>
        private int bulletCount;
        private List<BSCannon> Cannons;

        //spawner data
        private double reloadTime;
        /// <summary>
        /// Absolute times that must be passed before a shot: reloadTimeUp between volleys,
        /// stutterTimeUp between shots; both start at 0.
        /// </summary>
        private double reloadTimeUp;
        private double stutterTime;
        private double stutterTimeUp;
       
        //remapping data
        private bool remapped;
        /// <summary>
        /// Pending layout from Remap, held until bulletCount is back at 0 so no volley mixes old
        /// and new slots.
        /// </summary>
        private Vector2 remappedStartpos;
        private Vector2 remappedFixedStartpos;
        private Vector2 remappedEndpos;
        private Vector2 remappedFixedEndpos;
        private Vector2 remappedSeparation;
        private int remappedBulletNumber;
        private double remappedReloadTime;
        private double remappedStutterTime;
        private bool looping;
        public bool Active;
        private bool hascannons;
        private EventHolder Events;

        //speedset
        private bool speedSet;
        private int speed;

        //ExtraTime
        public double ExtraTime = 0;
        public BulletSpawner(BulletType bullet, Texture2D sprite, Vector2 startpos, Vector2 endpos, Vector2 separation, int bulletNum, double reloadtime
            , double stuttertime, ref EventHolder events, bool loop, bool active)
        {
            theSprite = sprite;
            thisType = bullet;
            fixedstartPos = startpos;
            fixedendPos = endpos;
            startPos = startpos;
            endPos = endpos;
            bulletPosSeparation = separation;
            bulletNumber = bulletNum;
            reloadTime = reloadtime;
            stutterTime = stuttertime;
            Events = events;
            reloadTimeUp = 0;
            stutterTimeUp = 0;
            bulletCount = 0;
            looping = loop;
            Active = active;
        }
        /// <summary>
        /// Only records the new layout; Update applies it at the next volley boundary.
        /// </summary>
        public void Remap(Vector2 startpos, Vector2 endpos, Vector2 separation, int bulletNum, double reloadtime, double stuttertime)
        {
            remapped = true;
            remappedStartpos = startpos;
            remappedEndpos = endpos;
            remappedFixedStartpos = startpos;
            remappedFixedEndpos = endpos;
            remappedSeparation = separation;
            remappedBulletNumber = bulletNum;
            remappedReloadTime = reloadtime;
            remappedStutterTime = stuttertime;
        }
        /// <summary>
        /// One cannon per slot, built from the layout at call time: each is centred horizontally on
        /// its slot with its bottom edge at the slot's start, so a 20 by 30 cannon for a slot at
        /// (100, 200) goes to (90, 170).
        /// </summary>
        public void AddCanons(MySprite CannonSprite, Vector2 movementTrack, ref MyGameTime GameTime, ref List<HitObjects> theObjects)
        {
            hascannons = true;
            Cannons = new List<BSCannon>();
            for (int i = 0; i <= bulletNumber; i++)
            {
                Cannons.Add(new BSCannon(CannonSprite, new Vector2(fixedstartPos.X + bulletPosSeparation.X * i - CannonSprite.spriteWidth /2, fixedstartPos.Y + bulletPosSeparation.Y * i - CannonSprite.spriteHeight), ref Events, ref GameTime));
            }
            foreach (BSCannon can in Cannons)
            {
                theObjects.Add(can);
                // Cannons face the other way when the shots travel left.
                if (endPos.X < startPos.X)
                {
                    can.SpriteSheet.PermanentlyFlip = true;
                }
            }
        }
        public void SetSpeed(int newspeed)
        {
            speedSet = true;
            speed = newspeed;
        }
        public void Update(ref List<Bullet> firedBullets, double gametime, Vector2 movementTrack)
        {
            if (Active)
            {
                // A queued remap replaces the layout only at a volley boundary.
                if (remapped && bulletCount==0)
                {
                    remapped = false;
                    fixedstartPos = remappedStartpos;
                    fixedendPos = remappedEndpos;
                    startPos = remappedStartpos;
                    endPos = remappedEndpos;
                    bulletPosSeparation = remappedSeparation;
                    bulletNumber = remappedBulletNumber;
                    reloadTime = remappedReloadTime;
                    stutterTime = remappedStutterTime;
                }
                // Slot 2 with separation (0, 50) starts 100 below the first slot, then shifted by
                // the movement track.
                startPos = fixedstartPos + movementTrack + (bulletPosSeparation * bulletCount);
                endPos = fixedendPos + movementTrack + (bulletPosSeparation * bulletCount);
                // Both deadlines must be passed. With bulletNumber 2, stutterTime 0.2 and
                // reloadTime 3, a volley starting at 1.0 fires on the first frames after 1.0, 1.2
                // and 1.4, and the next volley waits until after 4.4.
                if (gametime > reloadTimeUp)
                {
                    if (gametime > stutterTimeUp)
                    {
                        Events.SpawnerShot = true;
                        switch (thisType)
                        {
                            case BulletType.normal:
                                firedBullets.Add (new Bullet(theSprite, startPos, endPos, false, 1, movementTrack, gametime));
                                firedBullets[firedBullets.Count- 1].unreflectable = true;
                                break;
                            case BulletType.tomahawk:
                                firedBullets.Add(new Tomahawk(1, theSprite, startPos, endPos, false, true, 1, movementTrack, gametime, ref firedBullets));
                               firedBullets[firedBullets.Count- 1].unreflectable = true;
                                break;
                            case BulletType.falling:
                                firedBullets.Add(new FallingBullet(theSprite, startPos, endPos, 100, 1, 1, false, 1, movementTrack, gametime));
                                firedBullets[firedBullets.Count - 1].unreflectable = true;
                                break;
                        }
                        // The shot just added is the last item in the list; it gets a lifetime of
                        // 2 + ExtraTime from now and the set speed if there is one.
                        firedBullets[firedBullets.Count - 1].SetTime(gametime, 2 + ExtraTime);
                        if (speedSet)
                        {
                            firedBullets[firedBullets.Count - 1].ChangeSpeed(speed);
                        }
                        if (hascannons) 
                        {
                            // Cannons is indexed by slot, so the cannon at the firing slot
                            // animates.
                            Cannons[bulletCount].FireAnimation(); 
                        }
                        stutterTimeUp = gametime + stutterTime;
                        // After the last slot the counter wraps to 0, the reload starts, and a
                        // non-looping spawner switches itself off.
                        if (bulletCount < bulletNumber)
                        {
                            bulletCount++;
                        }
                        else
                        {
                            bulletCount = 0;
                            reloadTimeUp = gametime + reloadTime;
                            if (!looping)
                            {
                                Active = false;
                            }
                        }
                    }
                }
            }


        }
    }

    /// <summary>
    /// A floor switch with no HP that springs on first contact, stops its victim and then fades
    /// away.
    /// </summary>
    class BearTrap : FootSwitch
    {
        //fade time
        private double FadeDelay;

        public BearTrap(MySprite objectSprite, Vector2 pos, ref EventHolder events, ref List<Enemies> enemies, ref Player thePlayer, ref MyGameTime GTime)
        {
            //map specific prefernces
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            theEnemies = enemies;
            //meta data
            collision = false;
            isKickable = false;
            HP = 0;
            MaxHP = HP;
            holdsItems = false;
            //grid data
            SpriteSheet = new MySprite(objectSprite);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            //behavior data
            invincible = false;
            reflective = false;
            alive = true;
            isCover = false;
            holdsItems = false;
            collision = false;
            //graphical data
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = Events.FindDepth(position.Y + spriteHeight);
            originalMovementTrack = new Vector2(0, 0);
            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
            FadeDelay = 3;
            fadeTime = 1.5;
        }
        public override void Update(Vector2 movementTrack)
        {
            Used = false;
            Depth = Events.FindDepth(position.Y + spriteHeight);
            lastposition = position;
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            // Only an unsprung trap checks for victims; a jumping player passes over it, and every
            // overlapping collidable enemy is stopped, so several can be caught in one frame.
            if (!On)
            {
                //if player steps in it, switch turns on and stops the player
                if (!Johnny.isJumping && Johnny.FootCollision.Intersects(objectRect))
                {
                    On = true;
                    Johnny.StopMovement(3, gameTime.totalSeconds);
                }
                foreach (Enemies enemies in theEnemies)
                {
                    if (enemies.CantCollide == false)
                    {
                        if (enemies.objectRect.Intersects(objectRect))
                        {
                            On = true;
                            enemies.StopMovement(gameTime.totalSeconds, 3);
                        }
                    }
                }

            }
            if (On)
            {
                // Triggered makes the snap animation and the fade deadline happen only once.
                if (!Triggered)
                {
                    Triggered = true;
                    SpriteSheet.Animate(0, false);
                    SpriteSheet.SetDefaultImage(2, 1);
                    FadeDelay += gameTime.totalSeconds;
                    fading = true;

                }

            }
            // Once the deadline passes, FadeOut runs every frame and its alpha is copied to the
            // sprite.
            if (fading)
            {
                if (gameTime.totalSeconds >= FadeDelay)
                {
                    FadeOut();
                    SpriteSheet.alpha = alpha;
                }
            }
        }
    }
}
