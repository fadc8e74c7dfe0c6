/*
 * Implements a switch that flips between on and off when its HP drops to zero or it is used, and
 * can keep a list of DelayBullet spike traps in step with it. One constructor makes a standalone,
 * usable switch that may be repeatable; the other registers its traps in the shared object list
 * and sets them to match the starting state. Each Update turns a use into zero HP and runs an
 * optional timer that forces the switch back off. It then performs the toggle, playing the
 * animation forward or in reverse and picking the resting frame.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class SpikeSwitch : HitObjects
    {
        /// <summary>
        /// On rests on frame (spriteSheetScaleX, 1) and off on frame (1, 1), both in the
        /// constructors and after each toggle.
        /// </summary>
        public bool On;
        List<DelayBullet> TrapList;
        bool Repeatable;
        /// <summary>
        /// Seconds the switch stays on before Update forces it off; the default of 0 disables the
        /// timer.
        /// </summary>
        double respawnTime;
        double respawnTimer;
        bool respawnTimerSet;

        /// <summary>
        /// Standalone switch with no traps; isUsable lets it be triggered through Used as well as
        /// by damage.
        /// </summary>
        public SpikeSwitch(MySprite objectSprite, Vector2 pos, ref EventHolder events, bool StartOn, ref MyGameTime GameTime, bool repeatable)
        {
            SpriteSheet = new MySprite(objectSprite);
            Repeatable = repeatable;
            gameTime = GameTime;
            HP = 1;

            On = StartOn;
            if (On)
                SpriteSheet.SetDefaultImage(SpriteSheet.spriteSheetScaleX, 1);
            else
                SpriteSheet.SetDefaultImage(1, 1);

            position = pos;
            lastposition = position;
            FixedPosition = pos;
            invincible = false;
            reflective = false;
            alive = true;
            isCover = false;
            holdsItems = false;
            collision = true;
            origin = Vector2.Zero;

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;

            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);

            originalMovementTrack = Vector2.Zero;

            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
            isUsable = true;
        }
        /// <summary>
        /// Trap-driving switch; the traps are added to theObjects here, so the caller does not add
        /// them. Repeatable is never assigned, so this switch is non-repeatable.
        /// </summary>
        public SpikeSwitch(MySprite objectSprite, Vector2 pos, ref EventHolder events, bool StartOn, 
            ref MyGameTime GameTime, List<DelayBullet> SpikeTraps, ref List<HitObjects> theObjects)
        {
            TrapList = SpikeTraps;
            foreach (DelayBullet d in TrapList)
            {
                HitObjects o = d;
                theObjects.Add(o);
            }
            SpriteSheet = new MySprite(objectSprite);
            gameTime = GameTime;
            HP = 1;

            On = StartOn;
            if (On)
            {
                SpriteSheet.SetDefaultImage(SpriteSheet.spriteSheetScaleX, 1);
                foreach (DelayBullet d in TrapList)
                {
                    DelayBullet o = d;
                    o.TurnOn();
                }
            }
            else
            {
                SpriteSheet.SetDefaultImage(1, 1);
                foreach (DelayBullet d in TrapList)
                {
                    DelayBullet o = d;
                    o.TurnOff();
                }
            }

            position = pos;
            lastposition = position;
            FixedPosition = pos;
            invincible = false;
            reflective = false;
            alive = true;
            isCover = false;
            holdsItems = false;
            collision = true;
            origin = Vector2.Zero;

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;

            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);

            originalMovementTrack = Vector2.Zero;

            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
        }

        /// <summary>
        /// Sets the auto-off delay; a positive value makes Update turn the switch off that many
        /// seconds after it first sees it on.
        /// </summary>
        public void AddResetTime(double Time)
        {
            respawnTime = Time;
        }

        /// <summary>
        /// Empty override: a hit plays nothing here, and the switch reacts only through its HP in
        /// Update.
        /// </summary>
        public override void HitAnimate()
        {
        }

        public override void Update(Vector2 movementTrack)
        {
            // A use counts as a hit; Used is cleared on every call, so each use flips the switch
            // once.
            if (Used)
            {
                HP = 0;
            }
            Used = false;
            if (!undrawable)
            {
                Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
            }

            lastposition = position;

            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;

            // The timer starts on the first Update that finds the switch on, including a switch
            // that started on.
            if (respawnTime > 0 && On && !respawnTimerSet)
            {
                respawnTimerSet = true;
                respawnTimer = gameTime.totalSeconds + respawnTime;
            }

            // Forcing the switch off restores HP to 1, which also re-arms a non-repeatable switch.
            // Example: with a 5 second delay, a non-repeatable switch hit at 20 s turns on, the
            // timer starts on the next call, and shortly after 25 s the switch is off and can be
            // hit again.
            if (respawnTimerSet && gameTime.totalSeconds > respawnTimer)
            {
                respawnTimerSet = false;
                On = false;
                HP = 1;

                SpriteSheet.ReverseAnimate(0, false);
                SpriteSheet.SetDefaultImage(1, 1);
                if (TrapList != null)
                {
                    foreach (DelayBullet d in TrapList)
                    {
                        d.TurnOff();
                    }
                }
            }

            // A repeatable switch flips every time HP reaches 0 and gets its HP back; a
            // non-repeatable switch only flips from off to on and keeps HP at 0, so it stays on
            // until the timer resets it.
            if (HP <= 0 && (Repeatable || (!Repeatable && !On)))
            {
                On = !On;

                if(Repeatable)
                    HP = 1;

                // Turning on plays the animation forward and rests on the on frame; turning off
                // plays it in reverse and rests on frame (1, 1); in both cases any traps follow.
                if (On)
                {
                    SpriteSheet.Animate(0, false);
                    SpriteSheet.SetDefaultImage(SpriteSheet.spriteSheetScaleX, 1);
                    if (TrapList != null)
                    {
                        foreach (DelayBullet d in TrapList)
                        {
                            DelayBullet o = d;
                            o.TurnOn();
                        }
                    }
                }
                else
                {
                    SpriteSheet.ReverseAnimate(0, false);
                    SpriteSheet.SetDefaultImage(1, 1);
                    if (TrapList != null)
                    {
                        foreach (DelayBullet d in TrapList)
                        {
                            DelayBullet o = d;
                            o.TurnOff();
                        }
                    }
                }
            }
        }
    }
}
