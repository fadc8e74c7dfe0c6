/*
 * Manages the player's limited dynamite sticks: aiming with a growing target ring, lighting the
 * fuse, throwing, and drawing the ring, fuse timer and inventory icons. The caller first calls
 * ThrowDynamite to start aiming and may call SetFuse while aiming. The caller then calls
 * updateDynamite each update until the left mouse button is released or the lit fuse runs out. At
 * that point a Dynamite is created in a free slot of a three-slot list. The slot list drives the
 * count methods that Draw uses for the icon row, and the Controls weapon-swap block is set while
 * the fuse burns in hand.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class DynamiteThrower
    {
        // Variables für Dynamite
        private Player Johnny;
        /// <summary>
        /// Shared scene object list; thrown dynamites are added here as well as to their slot.
        /// </summary>
        private List<HitObjects> theObjects;
        private Vector2 dynaIconPos = new Vector2(600, 450);
        private MyGameTime gameTime;
        private SpriteHolder sprites;
        private Controls theControls;


        private Dynamite theDynamite;

        /// <summary>
        /// Three slots, one per stick; a slot is free when it is null or its dynamite has
        /// RemoveThis set.
        /// </summary>
        private List<Dynamite> DynamiteList;

        /// <summary>
        /// Probe projectile run to completion on release to measure how far the throw can really
        /// go.
        /// </summary>
        private Bullet detectBullet;
        public bool isThrowing;

        private Vector2 TargetPos;
        private Vector2 StartPos;
        private int MaxDistance;
        private int MinDistance;
        private int currentDistance;
        private int ActualDistance;
        /// <summary>
        /// Draw rectangle of the target ring, sized from currentDistance and centred on Johnny's
        /// feet in Draw.
        /// </summary>
        private Rectangle DistanceRect;

        /// <summary>
        /// Absolute deadline in gameTime.totalSeconds, valid only while countdownTimerSet is true.
        /// </summary>
        private double countdownTimer;
        private bool countdownTimerSet;
        /// <summary>
        /// Fuse length in seconds, added to the current time when the fuse is lit.
        /// </summary>
        private double countdownTime;
        private Rectangle countdownRect;

        private float RingScale;
        private float RingRotation;

        public DynamiteThrower(ref SpriteHolder Sprites, ref Player thePlayer, ref Controls controls, ref List<HitObjects> Objects, ref MyGameTime GameTime, double CountdownTime, int MinDist, int MaxDist)
        {   
            Johnny = thePlayer;
            theControls = controls;
            theObjects = Objects;
            gameTime = GameTime;
            sprites = Sprites;

            countdownTime = CountdownTime;
            MinDistance = MinDist;
            MaxDistance = MaxDist;

           

            // The list starts with three null entries, so every loop can index up to Capacity (3)
            // and all sticks start out free.
            DynamiteList = new List<Dynamite>(3);
            DynamiteList.Add(theDynamite);
            DynamiteList.Add(theDynamite);
            DynamiteList.Add(theDynamite);
        }

        //Anstoß, um die Dynamitewurf zu starten
        public Boolean ThrowDynamite()
        {
            if (DynaAvailable() > 0)
            {
                currentDistance = MinDistance;
                isThrowing = true;
                // The scale makes the ring's radius equal currentDistance in pixels, e.g. a 200 px
                // wide ring texture with a distance of 50 gives scale 0.5 and a 100 px wide
                // rectangle.
                RingScale = (float)currentDistance / (float)(sprites.dynamiteRing.Width / 2);
                DistanceRect.Width = (int)(sprites.dynamiteRing.Width * RingScale); //Zielkreis-Hitbox
                DistanceRect.Height = (int)(sprites.dynamiteRing.Height * RingScale);
                return true;
            }
            else
                return false;
            
        }

        public void SetFuse()
        {
            // Lighting only works while aiming, and only once per throw; the deadline is fixed
            // here, not when the stick leaves the hand.
            if (isThrowing && !countdownTimerSet)
            {
                countdownTimerSet = true;
                countdownTimer = gameTime.totalSeconds + countdownTime;
                theControls.BlockWeaponswap = true;

            }
        }
        
        //Spawnt ein (feindliches) Dynamite im Inventar des Feindes und lässt Johnny dann das Gemetzl beobachten...
        public bool PutDynamiteDownHisPants(Enemies enemy, ref List<HitObjects> theObjects, ref EventHolder Events, ref List<Enemies> theEnemies)
        {
            // The new Dynamite goes only into the passed object list, not into DynamiteList, so it
            // takes no slot here.
            if (DynaAvailable() > 0)
            {
                enemy.dynamited = true;
                theObjects.Add(new Dynamite(ref enemy, ref sprites, ref Events, ref theEnemies, ref theObjects, ref Johnny, ref gameTime, ref theControls));
               
                return true;
            }
            else
                return false;

        }

        public int DynaAvailable() //Anzahl der verfügbaren Dynamitestangen
        {
            int available = 0;
            // Counts free slots; e.g. one stick still live gives 2, and while aiming the stick in
            // hand lowers that to 1.
            for (int i = 0; i < DynamiteList.Capacity; i++)
            {
                if (DynamiteList[i] == null || DynamiteList[i].RemoveThis)
                {
                    available += 1;
                }
            }

            if (isThrowing) //Eine zum Wurf vorbereitete Stange wird optisch abgezogen 
                available -= 1;
            return available;
        }

        public int DynaOutNumber() //Gibt Anzahl der Auswurfbereiten Dynamites zurück
        {
            int available = 0;
            for (int i = 0; i < DynamiteList.Capacity; i++)
            {
                // Counts sticks that have been thrown and are not yet removed.
                if (DynamiteList[i] != null && !DynamiteList[i].RemoveThis)
                {
                    available += 1;
                }
            }
            return available;
        }

        public int DynaCountdownNumber() //Gibt Anzahl der Dynamites im Countdown zurück
        {
            int available = 0;
            for (int i = 0; i < DynamiteList.Capacity; i++)
            {
                if (DynamiteList[i] != null && !DynamiteList[i].RemoveThis && DynamiteList[i].CountdownSet)
                {
                    available += 1;
                }
            }
            return available;
        }

        public void updateDynamite(MouseState mouseState, Vector2 movementTrack, ref EventHolder events, ref List<Enemies> theEnemies, ref List<Bullet> firedBullets, ref Background theBackground)
        {
            if (isThrowing)
            {
                if (mouseState.LeftButton == ButtonState.Released)
                {
                    theControls.BlockWeaponswap = false;
                    isThrowing = false;
                    // Top-left of the dynamite sprite so that its bottom centre sits at the centre
                    // of Johnny's foot collision box.
                    StartPos = new Vector2(Johnny.FootCollision.Center.X - sprites.dynamite.Width / 2, Johnny.FootCollision.Center.Y - sprites.dynamite.Height);

                    TargetPos = new Vector2(mouseState.X, mouseState.Y);
                    // The first free slot gets the new stick; it is placed at StartPos shifted
                    // back by movementTrack.
                    for (int i = 0; i < DynamiteList.Capacity; i++)
                    {
                        if (DynamiteList[i] == null || DynamiteList[i].RemoveThis)
                        {
                            theObjects.Add(theDynamite = new Dynamite(1, StartPos - movementTrack, ref sprites, ref events, ref theEnemies, ref theObjects, ref firedBullets, ref Johnny, ref gameTime, ref theControls));
                            DynamiteList[i] = theDynamite;
                            break;
                        }
                    }
                    // If the cursor is nearer than the ring, the throw range shrinks to the cursor
                    // distance, so the stick lands on the cursor rather than past it.
                    if (Vector2.Distance(StartPos, TargetPos) <= currentDistance)
                    {
                        currentDistance = (int)Vector2.Distance(StartPos, TargetPos);
                    }

                    detectBullet = new Bullet(sprites.dynamite, StartPos, TargetPos, true, 0, movementTrack, gameTime.totalSeconds);
                    detectBullet.makeThisADistanceBullet(currentDistance);
                    // The probe is updated repeatedly within this same call until it is no longer
                    // alive; the distance from StartPos to where it ends becomes the distance the
                    // dynamite is moved.
                    while (detectBullet.alive)
                    {
                        detectBullet.Update(movementTrack, ref theObjects, gameTime.totalSeconds, ref events, ref theBackground, ref firedBullets);
                    }
                    ActualDistance = (int)Vector2.Distance(detectBullet.center, StartPos);
                    theDynamite.MoveToDest(TargetPos, ActualDistance, movementTrack, 5f);

                    // A fuse lit in hand keeps running: the stick gets only the time left until
                    // the deadline.
                    if (countdownTimerSet)
                    {
                        theDynamite.SetTimer(countdownTimer - gameTime.totalSeconds);
                        countdownTimerSet = false;
                    }
                }
                else if (countdownTimerSet && countdownTimer <= gameTime.totalSeconds) //Lässt Dynamite explodieren, falls der Spieler mit gezündeter Lunte zu lange wartet
                {
                    theControls.BlockWeaponswap = false;
                    isThrowing = false;
                    StartPos = new Vector2(Johnny.FootCollision.Center.X - sprites.dynamite.Width / 2, Johnny.FootCollision.Center.Y - sprites.dynamite.Height);
                    for (int i = 0; i < DynamiteList.Capacity; i++)
                    {
                        if (DynamiteList[i] == null || DynamiteList[i].RemoveThis)
                        {
                            theObjects.Add(theDynamite = new Dynamite(1, StartPos - movementTrack, ref sprites, ref events, ref theEnemies, ref theObjects, ref firedBullets, ref Johnny, ref gameTime, ref theControls));
                            DynamiteList[i] = theDynamite;
                            break;
                        }
                    }
                    theDynamite.SetTimer(countdownTimer - gameTime.totalSeconds);
                    countdownTimerSet = false;
                }

                // Still inside the isThrowing branch, so it also runs on the release frame; the
                // ring radius grows 1 px per update and turns 0.1 rad, e.g. from 50 to 200 px
                // takes 150 updates.
                if (currentDistance < MaxDistance)
                {
                    currentDistance += 1;
                    RingRotation += 0.1f;
                    RingScale = (float)currentDistance / (float)(sprites.dynamiteRing.Width / 2);
                    DistanceRect.Width = (int)(sprites.dynamiteRing.Width * RingScale); //Zielkreis-Hitbox
                    DistanceRect.Height = (int)(sprites.dynamiteRing.Height * RingScale);

                }

            }

            

        }

        public void Draw(SpriteBatch spriteBatch, int Ammo, Color InterfaceColor)
        {
            //Standardtransparenz des Bestandes
            Byte colorPercentage = 100;
            // Unless the interface is fully opaque, its alpha is reused for the icons of sticks
            // already thrown; otherwise they use alpha 100.
            if (InterfaceColor.A != (Byte)255)
            {
                colorPercentage = InterfaceColor.A;
            }
            if (isThrowing)
            {
                DistanceRect.X = Johnny.FootCollision.Center.X;
                DistanceRect.Y = Johnny.FootCollision.Center.Y;
                // The origin is the texture centre, so the ring is centred on the foot position
                // and rotates in place.
                spriteBatch.Draw(sprites.dynamiteRing, DistanceRect, null, InterfaceColor, RingRotation, new Vector2(sprites.dynamiteRing.Width / 2, sprites.dynamiteRing.Height / 2), SpriteEffects.None, 0.043f);

                if (countdownTimerSet)
                {
                    // The timer strip holds five frames, and the frame index is 5 minus the whole
                    // seconds left. For example, 4.3 s left gives frame 1 and 1.5 s gives frame 4.
                    countdownRect.X = (5 - (int)(countdownTimer - gameTime.totalSeconds)) * (sprites.dynamiteTimer.Width / 5);
                    // Under one second the formula would give frame 5, past the strip's end, so it
                    // is held at the last frame 4.
                    if (countdownTimer - gameTime.totalSeconds < 1)
                    {
                        countdownRect.X = (sprites.dynamiteTimer.Width / 5) * 4;
                    }
                    countdownRect.Y = 0;
                    countdownRect.Width = sprites.dynamiteTimer.Width / 5;
                    countdownRect.Height = sprites.dynamiteTimer.Height;
                    spriteBatch.Draw(sprites.dynamiteTimer, new Vector2(Johnny.position.X - countdownRect.Width, Johnny.position.Y - countdownRect.Height), countdownRect, InterfaceColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.043f);

                }
            }
            //Die Anzahl der bereits gezündeten (Out) Dynamites in der "Overworld"
            int DynaOut = DynaOutNumber();
            int DynaCountdownOut = DynaCountdownNumber();
            //i steht für die Icon-Position für die einzelnen Dynamites im Interface
            for (int i = 0; i < DynamiteList.Capacity; i++)
            {
                // The first Ammo icons are drawn in full interface colour, plus one more for the
                // stick in hand while aiming. That extra icon at index Ammo also gets the fuse
                // icon once lit.
                if (i < Ammo || (isThrowing && i < Ammo + 1))
                {
                    spriteBatch.Draw(sprites.DynamiteIcon, new Vector2(dynaIconPos.X + i * 50, dynaIconPos.Y), null, InterfaceColor, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.03f);
                    if (countdownTimerSet && i == Ammo)
                        spriteBatch.Draw(sprites.DynamiteFuseIcon, new Vector2((dynaIconPos.X + (Ammo) * 50), dynaIconPos.Y - 30), null, InterfaceColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.025f);
                }
                else if (DynaOut > 0 && ((isThrowing && i < DynaOut + Ammo + 1) || (!isThrowing && i < DynaOut + Ammo)))
                {              
                    spriteBatch.Draw(sprites.DynamiteIcon, new Vector2(dynaIconPos.X + i * 50, dynaIconPos.Y), null, new Color(255, 255, 255, (int)colorPercentage), 0, Vector2.Zero, 1f, SpriteEffects.None, 0.03f);
                    // Fuse icons mark as many of the faded positions as there are thrown sticks
                    // with a running countdown.
                    if (DynaCountdownOut > 0 && ((isThrowing && i < DynaCountdownOut + Ammo + 1) || (!isThrowing && i < DynaCountdownOut + Ammo)))
                    {
                        spriteBatch.Draw(sprites.DynamiteFuseIcon, new Vector2((dynaIconPos.X + i * 50), dynaIconPos.Y - 30), null, new Color(255, 255, 255, (int)colorPercentage), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.025f);
                    }

                }

            }
        }
    }
}
