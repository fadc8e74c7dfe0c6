/*
 * A door that blocks movement while alive is true and opens by setting alive and collision to
 * false. Each constructor arms one way to open it: a kick or plain use, a timer bar driven by
 * holding use, a lock that costs a key, targets that must all be dead, foot switches that open it
 * partway or fully, or a spike switch it follows. Update checks these triggers in a fixed order
 * every frame and calls Open, Close or the half-open steps. Open and Close are also passed on to
 * an attached sub door.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JohnnyOutlaw
{
    class Door : HitObjects
    {
        /// <summary>
        /// Set for doors built as not kickable by the first constructor; Update then forces
        /// isUsable to false every frame.
        /// </summary>
        public bool neverUse;
        Door SubDoor;
        /// <summary>
        /// Comes from FlatDeath and makes an opened door use FlatDepth or the AlternateHeight depth
        /// instead of the footbox depth.
        /// </summary>
        bool nodepth;
        public float FlatDepth = 0.99f;
        public int AlternateHeight;
        public bool halfOpen;
        bool TimerBased;
        public bool Locked;
        /// <summary>
        /// Becomes true when the timer door is used and stays true until controls.Mode leaves 6; it
        /// is passed to the timer bar on each Update.
        /// </summary>
        bool ConstantUse;
        Controls controls;
        TimerBar timeBar;
        Texture2D Chains;
        Texture2D Lock;
        /// <summary>
        /// Alpha applied in Draw once an opened door has finished animating.
        /// </summary>
        public byte deathAlpha = 255;
        List<DoorTarget> doorTargets;
        List<FootSwitch> doorFootSwitches;
        Player Johnny;
        SpikeSwitch TheSwitch;

        public Door(MySprite objectSprite, bool Alive, bool kickable,
            Vector2 pos,
            ref EventHolder events,
            ref MyGameTime GameTime,
            bool FlatDeath,
            ref Player thePlayer)
        {
            Johnny = thePlayer;
            SpriteSheet = new MySprite(objectSprite);
            nodepth = FlatDeath;
            gameTime = GameTime;
            position = pos;
            // The first three constructors move Y to the top of the sprite's hit box; the later
            // ones keep pos as given.
            position.Y = SpriteSheet.HitBox(position).Y;

            lastposition = position;
            FixedPosition = position;
            invincible = true;
            reflective = false;
            alive = Alive;
            isCover = false;
            holdsItems = false;
            isKickable = kickable;
            if (!kickable)
            {
                isUsable = false;
                hasDialogues = false;
                neverUse = true;
            }
            if (Alive)
            {
                collision = true;
            }
            else
            {
                collision = false;
                // A door built already open shows the same default frame, (4, 2), that Open sets.
                SpriteSheet.SetDefaultImage(4, 2);
            }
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

        public Door(MySprite objectSprite,
            double OpenTime,
            Vector2 pos,
            ref EventHolder events,
            ref MyGameTime GameTime,
            bool FlatDeath,
            ref Controls theControls,
            ref SpriteHolder sprites,
            ref Player thePlayer)
        {
            Johnny = thePlayer;
            controls = theControls;
            SpriteSheet = new MySprite(objectSprite);
            // Timer door: the bar is as wide as the sprite, and Update opens the door when the bar
            // reports done.
            timeBar = new TimerBar(OpenTime, SpriteSheet.Width, 20, sprites);
            TimerBased = true;
            nodepth = FlatDeath;
            gameTime = GameTime;
            position = pos;
            position.Y = SpriteSheet.HitBox(position).Y;

            lastposition = position;
            FixedPosition = position;
            invincible = true;
            reflective = false;
            alive = true;
            collision = true;
            isCover = false;
            isUsable = true;
            holdsItems = false;
            isKickable = false;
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

        public Door(MySprite objectSprite,
            ref Player thePlayer,
            Vector2 pos,
            ref EventHolder events,
            ref MyGameTime GameTime,
            bool FlatDeath,
            ref SpriteHolder sprites)
        {
            Johnny = thePlayer;
            SpriteSheet = new MySprite(objectSprite);
            // Locked door: the Chains and Lock textures are drawn over it while it stays closed.
            Locked = true;
            Chains = sprites.doorchains;
            Lock = sprites.doorlock;
            nodepth = FlatDeath;
            gameTime = GameTime;
            position = pos;
            position.Y = SpriteSheet.HitBox(position).Y;

            lastposition = position;
            FixedPosition = position;
            invincible = true;
            reflective = false;
            alive = true;
            collision = true;
            isCover = false;
            isUsable = true;
            holdsItems = false;
            isKickable = false;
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

        public Door(MySprite objectSprite,
            Vector2 pos,
            List<DoorTarget> theTargets,        
            ref EventHolder events,
            ref MyGameTime GameTime,
            bool FlatDeath,
            ref Player thePlayer,
            bool Collision)
        {
            // Opens once every DoorTarget in the list is dead; Collision decides whether it blocks
            // before then.
            doorTargets = theTargets;
            Johnny = thePlayer;
            SpriteSheet = new MySprite(objectSprite);
            
            nodepth = FlatDeath;
            gameTime = GameTime;
            position = pos;

            lastposition = position;
            FixedPosition = position;
            invincible = true;
            reflective = false;
            alive = true;
            isCover = false;
            holdsItems = false;
            isKickable = false;
            collision = Collision;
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

        public Door(MySprite objectSprite,
            Vector2 pos,
            List<FootSwitch> theFootSwitches,
            ref EventHolder events,
            ref MyGameTime GameTime,
            bool FlatDeath,
            ref Player thePlayer,
            bool Collision)
        {
            doorFootSwitches = theFootSwitches;
            Johnny = thePlayer;
            SpriteSheet = new MySprite(objectSprite);

            nodepth = FlatDeath;
            gameTime = GameTime;
            position = pos;

            lastposition = position;
            FixedPosition = position;
            invincible = true;
            reflective = false;
            alive = true;
            isCover = false;
            holdsItems = false;
            isKickable = false;
            collision = Collision;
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

        public Door(MySprite objectSprite,
            Vector2 pos,
            SpikeSwitch Aswitch,
            ref EventHolder events,
            ref MyGameTime GameTime,
            bool FlatDeath,
            ref Player thePlayer)
        {
            TheSwitch = Aswitch;
            Johnny = thePlayer;
            SpriteSheet = new MySprite(objectSprite);

            nodepth = FlatDeath;
            gameTime = GameTime;
            position = pos;

            lastposition = position;
            FixedPosition = position;
            invincible = true;
            reflective = false;
            alive = true;
            isCover = false;
            holdsItems = false;
            isKickable = false;
            isUsable = false;
            collision = true;
            origin = Vector2.Zero;

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            // Depth here comes from the footbox bottom, as in Update, rather than from position.Y
            // plus the sprite height.
            Depth = Events.FindDepth(SpriteSheet.FootBox(position).Bottom);
            originalMovementTrack = Vector2.Zero;
            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
        }

        public override void Update(Vector2 movementTrack)
        {
            // A closed door is usable only when it is a plain door (a player is set, no spike
            // switch, not kickable, no targets) or a timer door.
            if (neverUse)
                isUsable = false;
            else if ((alive && (Johnny != null && TheSwitch == null && !isKickable &&
                doorTargets == null)) || (alive && TimerBased))
                isUsable = true;
            else
                isUsable = false;
            // Depth follows the footbox bottom minus depthMod unless the object is marked
            // undrawable.
            if (!undrawable)
                Depth = Events.FindDepth(SpriteSheet.FootBox(position).Bottom) - depthMod;
            // An open flat door moves to FlatDepth (0.99 by default). When AlternateHeight is set,
            // it uses the depth at position.Y plus AlternateHeight instead.
            if (nodepth && !alive)
            {
                Depth = FlatDepth;
                if (AlternateHeight != 0)
                    Depth = Events.FindDepth(position.Y + AlternateHeight) - depthMod;
            }
            // A kick opens the door once; clearing isKickable keeps this branch from running
            // again.
            if (isKickable && isKicked)
            {
                isKickable = false;
                Open();
            }

            // The triggers are checked in order (lock, targets, foot switches, spike switch) and
            // only the first that applies runs, so a locked door ignores the others.
            if (Locked)
            {
                // Using a closed locked door while holding a key spends one key and opens it; with
                // no keys, nothing happens.
                if (alive && Used && Johnny.Keys > 0)
                {
                    Johnny.Keys--;
                    Open();
                }
            }

            //*********doortargets******************
            else if (doorTargets != null && doorTargets.Count > 0 && alive)
            {
                int x = 0;
                foreach (DoorTarget target in doorTargets)
                {
                    if (!target.alive)
                        x++;
                }
                // With three targets and two dead, x is 2 and the door stays shut. The third death
                // opens it and marks all three with permanentDeath.
                if (x == doorTargets.Count)
                {
                    foreach (DoorTarget target in doorTargets)
                        target.permanentDeath = true;
                    Open();
                }
            }

            //*********DoorFootswitches*********
            else if (doorFootSwitches != null && doorFootSwitches.Count > 0)
            {
                int x = 0;
                foreach (FootSwitch aswitch in doorFootSwitches)
                {
                    if (aswitch.On)
                        x++;
                }
                // x is the number of switches that are on. With two switches, one on opens the
                // door halfway, both on open it fully, and dropping back to one returns it to half
                // open but blocking. With none on it closes, going through half open first if it
                // was fully open.
                if (!Locked)
                {
                    if (x == doorFootSwitches.Count && alive)
                        Open();
                    else if (x < doorFootSwitches.Count && !alive)
                        OpenToHalfClose();
                    else if (x > 0 && !halfOpen && alive)
                        HalfOpen();
                    else if (x == 0 && halfOpen && alive)
                        HalfClose();
                }
            }
            else if (TheSwitch != null)
            {
                // The door follows the switch: it opens while the switch is on and closes when it
                // turns off, acting only when its state differs from the switch.
                if (!alive && !TheSwitch.On)
                    Close();
                else if (alive && TheSwitch.On)
                    Open();
            }

            if (TimerBased)
            {
                if (alive)
                {
                    // Using a closed timer door sets controls.Mode to 6 and holds ConstantUse true
                    // until other code changes the mode.
                    if (Used)
                    {
                        controls.Mode = 6;
                        ConstantUse = true;
                    }
                    if (controls.Mode != 6)
                        ConstantUse = false;
                    // When the bar reports done, the door opens, controls.Mode returns to 1 and
                    // TimerBased is cleared, so the bar is never updated or drawn again.
                    if (alive && timeBar.Update(ConstantUse, position, gameTime.totalSeconds, Depth))
                    {
                        Open();
                        controls.Mode = 1;
                        TimerBased = false;
                    }
                }
            }
            // Used is cleared every frame, so a use counts only in the Update that sees it.
            Used = false;
            lastposition = position;

            // center is rebuilt from position and sprite size, the same way the constructors
            // compute it.
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (TimerBased)
                timeBar.Draw(spriteBatch);

            if (Locked)
            {
                if (alive)
                {
                    // The chains start a quarter of the way down the sprite and cover 2.8/4 of its
                    // height, with the lock centered on them. A 64x80 door at (100, 200) gives
                    // chains at (100, 220, 64, 56) and a 16x16 lock at (124, 240).
                    Rectangle ChainRect = new Rectangle((int)position.X, (int)position.Y + spriteHeight / 4, spriteWidth, (int)(spriteHeight * 2.8 / 4));
                    Vector2 LockPos = new Vector2(ChainRect.Center.X - Lock.Width / 2, ChainRect.Center.Y - Lock.Height / 2);
                    // Both use the door's alpha and depths just below the door's, the lock lower
                    // still, which fixes the order of the three layers.
                    spriteBatch.Draw(Chains, ChainRect, null, new Color(255, 255, 255, (int)alpha),
                        0, Vector2.Zero, SpriteEffects.None, Depth - 0.000001f);
                    spriteBatch.Draw(Lock, LockPos, null, new Color(255, 255, 255, (int)alpha),
                        0, Vector2.Zero, 1, SpriteEffects.None, Depth - 0.0000011f);
                }
            }
            // Once an opened door's animation ends, its alpha becomes deathAlpha, which is 255
            // unless changed.
            if (!alive && !SpriteSheet.isAnimating)
            {
                alpha = deathAlpha;
            }
            base.Draw(spriteBatch);
        }

        public void Open()
        {
            // Sets the shared DoorOpen flag and clears the player's couldUse, canUse and canKick
            // before disabling the door. It then plays animation 1 and leaves frame (4, 2) as the
            // resting image.
            Events.DoorOpen = true;
            Johnny.couldUse = false;
            Johnny.canUse = false;
            Johnny.canKick = false;
            isUsable = false;
            alive = false;
            collision = false;
            SpriteSheet.Animate(1, false);
            SpriteSheet.SetDefaultImage(4, 2);
            // An attached sub door opens along with this one.
            if (SubDoor != null)
                SubDoor.Open();
        }
        public void HalfOpen()
        {
            // The halfOpen guard keeps the animation from restarting every frame while the
            // switches stay partly on.
            if (!halfOpen)
            {
                halfOpen = true;
                SpriteSheet.Animate(1, 2, false);
                SpriteSheet.SetDefaultImage(2, 2);
            }
        }
        public void HalfClose()
        {
            if (halfOpen)
            {
                halfOpen = false;
                SpriteSheet.ReverseAnimate(1, 2, false);
                SpriteSheet.SetDefaultImage(1, 1);
            }
        }
        /// <summary>
        /// Runs the opening animation backwards to the half-open frame and makes the door block
        /// again. Update calls this only while the door is open, and because alive becomes true it
        /// runs once.
        /// </summary>
        public void OpenToHalfClose()
        {
            halfOpen = true;
            SpriteSheet.ReverseAnimate(1, 2, false);
            SpriteSheet.SetDefaultImage(2, 2);
            alive = true;
            collision = true;
        }

        /// <summary>
        /// Restores the closed, blocking state and frame (1, 1), and closes the sub door too.
        /// </summary>
        public void Close()
        {
            halfOpen = false;
            alive = true;
            collision = true;
            SpriteSheet.ReverseAnimate(1, false);
            SpriteSheet.SetDefaultImage(1, 1);
            if (SubDoor != null)
                SubDoor.Close();
        }

        /// <summary>
        /// Anything that would kill this object opens the door instead.
        /// </summary>
        public override void SetDeath()
        {
            Open();
        }

        /// <summary>
        /// Holds a single sub door; a later call replaces it.
        /// </summary>
        public void addSubDoor(Door Sub)
        {
            SubDoor = Sub;
        }
    }
}
