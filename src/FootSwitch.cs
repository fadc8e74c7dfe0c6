/*
 * A floor switch that checks, on each update, whether the player's feet, a collidable enemy or a
 * kickable object rests on it, and acts when that state changes. A press plays its animation and
 * calls Switch, which toggles any attached doors and bullet trap. A repeatable switch also
 * reverses and calls Switch again on release; a one-shot switch stays pressed. AddWalls and
 * AddBulletTrap attach the targets, and an attached spawner is updated from here with the shared
 * bullet list while active. TurnOn and TurnOff set the pressed state from outside.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class FootSwitch : HitObjects
    {
        public bool On;
        /// <summary>
        /// Triggered keeps the pressed state across updates, while On is only what was found this
        /// update; comparing the two detects presses and releases.
        /// </summary>
        public bool Triggered;

        public Player Johnny;

        public List<HitObjects> theObjects;
        public List<Enemies> theEnemies;

        private bool repeatable;

        private List<Door> WallObjects;

        //for bullet traps
        List<Bullet> firedBullets;
        BulletSpawner bulletSpawner;

        public FootSwitch(MySprite objectSprite, Vector2 pos, Boolean Loops, ref EventHolder events,ref List<Enemies> enemies, ref List<HitObjects> Objects, ref Player thePlayer, ref MyGameTime GTime)
        {
            Events = events;

            Johnny = thePlayer;

            gameTime = GTime;

            theEnemies = enemies;
            theObjects = Objects;

            // The switch is not solid, so things can stand on it.
            collision = false;
            isKickable = false;

            HP = 0;

            holdsItems = false;

            repeatable = Loops;

            SpriteSheet = new MySprite(objectSprite);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;

            position = pos;
            lastposition = position;
            FixedPosition = pos;

            invincible = false;
            reflective = false;

            alive = true;

            isCover = false;

            holdsItems = false;

            collision = false;

            origin = Vector2.Zero;

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();

            Events = events;

            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;

            // Always drawn at the fixed depth .99, here and on every update.
            Depth = .99f;

            originalMovementTrack = Vector2.Zero;

            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
        }

        public override void Update(Vector2 movementTrack)
        {
            Used = false;
            Depth = .99f;

            lastposition = position;
            center.X = position.X + (spriteWidth / 2);
            center.Y = position.Y + (spriteHeight / 2);

            // On is rebuilt from scratch every update, so the switch reads as released as soon as
            // nothing is found on it; the player counts only while not jumping.
            On = false;
            //check if johnny and any kickable objects are onit...
            if (!Johnny.isJumping)
            {
                if (Johnny.FootCollision.Intersects(objectRect))
                {
                    On = true;
                }
            }

            //or any enemies...
            foreach (Enemies i in theEnemies)
            {
                if (!i.CantCollide)
                {
                    if (i.CollisionRect.Intersects(objectRect))
                    {
                        On = true;
                    }
                }
            }

            //or any HITOBJECTS
            foreach (HitObjects object1 in theObjects)
            {
                // The switch is itself among theObjects, so it skips itself.
                if (object1 != this)
                {
                    if (object1.isKickable && object1.objectRect.Intersects(objectRect))
                    {
                        On = true;
                    }
                }
            }

            if (On)
            {
                if (Triggered == false)
                {
                    Triggered = true;

                    SpriteSheet.Animate(0, false);
                    SpriteSheet.SetDefaultImage(4, 1);
                    Switch();
                }
            }

            else if (repeatable && Triggered)
            {
                // Release only has an effect on repeatable switches; on any other switch Triggered
                // stays true after the first press.
                Triggered = false;

                SpriteSheet.ReverseAnimate(0, false);
                SpriteSheet.SetDefaultImage(1, 1);
                Switch();
            }

            // The spawner runs only while Active, which Switch flips on every press and release.
            if (bulletSpawner != null && bulletSpawner.Active)
            {
                bulletSpawner.Update(ref firedBullets, gameTime.totalSeconds, movementTrack);
            }
        }

        public void AddWalls(List<Door> Walls)
        {
            WallObjects = Walls;
        }

        public void AddBulletTrap(BulletSpawner Spawner, ref List<Bullet> FiredBullets)
        {
            bulletSpawner = Spawner;
            firedBullets = FiredBullets;
        }

        public void Switch()
        {
            if (WallObjects != null)
            {
                // Each door is toggled by its own state: an alive door is opened and any other is
                // closed, so doors in mixed states all flip.
                foreach (Door door in WallObjects)
                {
                    if (door.alive)
                        door.Open();
                    else
                        door.Close();
                }
            }

            if (bulletSpawner != null)
                bulletSpawner.Active = !bulletSpawner.Active;
        }

        /// <summary>
        /// Resets the switch to its released look without calling Switch, so doors and the bullet
        /// trap keep their current state; the next press then toggles them again.
        /// </summary>
        public void TurnOff()
        {
            if (Triggered)
            {
                On = false;
                Triggered = false;

                SpriteSheet.ReverseAnimate(0, false);
                SpriteSheet.SetDefaultImage(1, 1);
            }
        }

        /// <summary>
        /// Works like a press in Update, and does nothing if the switch is already pressed.
        /// </summary>
        public void TurnOn()
        {
            if (!Triggered)
            {
                Triggered = true;

                SpriteSheet.Animate(0, false);
                SpriteSheet.SetDefaultImage(4, 1);
                Switch();
            }
        }

        /// <summary>
        /// Leaves every field at its default, so the sprite, lists and player must be set before
        /// Update or Switch runs.
        /// </summary>
        public FootSwitch() 
        { 
        }
    }

}
