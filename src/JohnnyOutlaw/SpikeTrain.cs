/*
 * Runs a spiked platform back and forth along a straight track between its first two destinations.
 * The constructor builds an 80-wide trigger strip along the track, and each Update shifts that
 * strip by movementTrack. When Johnny's feet or a live enemy touch the strip, and the train is
 * idle or already heading toward them, it charges at speed 4 to the second destination. Touching
 * any other object, or running out of destination during a charge, sends it back to the first
 * destination at speed 1. Enemies it overlaps lose HP every frame, and contact with Johnny's feet
 * knocks him back and changes the controls mode.
 */
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    // move in straight line
    // player or enemy adjacent -> angers -> move at fast speed to the far end
    // hitting an object or arriving -> returns to normal mode
    class SpikeTrain : Platform
    {
        /// <summary>
        /// Zone that starts a charge; it is left unset when the first two destinations share
        /// neither X nor Y.
        /// </summary>
        Rectangle TriggerRect;
        List<Bullet> FiredBullets;
        Controls theControls;
        /// <summary>
        /// True during a charge; it blocks new triggers until the train is sent home.
        /// </summary>
        bool Angered;
        float angerSpeed;
        /// <summary>
        /// The constructor's list itself: index 0 is the rest end and index 1 the charge target, so
        /// at least two entries are required.
        /// </summary>
        List<Vector3> destinations;
        /// <summary>
        /// Trigger origin before offsetting; Update adds movementTrack to it every frame.
        /// </summary>
        Vector2 TrigPos;

        public SpikeTrain(MySprite objectSprite, List<Vector3> Destinations, Boolean Alive, float Speed, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, ref Player thePlayer, ref List<Enemies> EnemyList, ref List<HitObjects> ObjectList, ref Background background,
            Vector2 movementTrack, ref List<Bullet> firedBullets, ref Controls thecontrols, ref SpriteHolder sprites)
        {
            Initialize(ref thePlayer, objectSprite, GameTime, pos, ref events, ref sprites);
            theControls = thecontrols;
            theEnemies = EnemyList;
            theObjects = ObjectList;
            theBackground = background;
            FiredBullets = firedBullets;
            alive = Alive;
            destinations = Destinations;

            // Vertical track: the strip starts at the train's X, is 80 wide, and spans the two Ys.
            // Ends at Y 500 and 200 give a strip at Y 200 with height 300.
            if (Destinations[0].X == Destinations[1].X)
            {
                TriggerRect.X = (int)position.X;
                TriggerRect.Width = 80;

                if (Destinations[0].Y > Destinations[1].Y)
                {
                    TriggerRect.Y = (int)Destinations[1].Y;
                }
                else
                {
                    TriggerRect.Y = (int)Destinations[0].Y;
                }

                TriggerRect.Height = (int)Math.Abs(Destinations[0].Y - Destinations[1].Y);
            }

            else
                if (Destinations[0].Y == Destinations[1].Y)
                {
                    // Horizontal track: the strip is 80 high from the train's Y and spans the two
                    // Xs.
                    TriggerRect.Y = (int)position.Y;
                    TriggerRect.Height = 80;

                    if (Destinations[0].X > Destinations[1].X)
                    {
                        TriggerRect.X = (int)Destinations[1].X;
                    }
                    else
                    {
                        TriggerRect.X = (int)Destinations[0].X;
                    }

                    TriggerRect.Width = (int)Math.Abs(Destinations[0].X - Destinations[1].X);
                }
            TrigPos = new Vector2(TriggerRect.X, TriggerRect.Y);
            CantCollide = true;
            CollidesWithJohnny = false;

            speed = 1;
            HP = 1;
            angerSpeed = 4;
            moveSpeed = Speed;
        }

        public override void Update(Vector2 movementTrack)
        {
            DestinationUpdate(movementTrack, gameTime.totalSeconds);
            MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground, movementTrack);

            // Recomputed from TrigPos rather than moved, so offsets never accumulate; TrigPos
            // (400,100) with movementTrack (-50,0) puts the strip at (350,100).
            TriggerRect.X = (int)(TrigPos.X + movementTrack.X);
            TriggerRect.Y = (int)(TrigPos.Y + movementTrack.Y);
            Depth = 0.9799f;

            // Same rule as a plain Platform: paused while the switch is off.
            if (theSwitch != null)
            {
                if (!theSwitch.On)
                {
                    pauseDestination = true;
                    velocity = Vector2.Zero;
                }

                else
                {
                    pauseDestination = false;
                }
            }

            // A charge starts only when the train has no destination or its velocity on some axis
            // points toward Johnny, so a train already moving away from him is not re-aimed.
            if (!Angered && Johnny.FootCollision.Intersects(TriggerRect))//player adjacent, set in danger!
            {
                //if it is already in motion, must be facing player
                if (!hasDestination || (velocity.X > 0 && Johnny.center.X > center.X) ||
                    (velocity.X < 0 && Johnny.center.X < center.X) ||
                    (velocity.Y > 0 && Johnny.center.Y > center.Y) ||
                    (velocity.Y < 0 && Johnny.center.Y < center.Y))
                {
                    // Speed rises to angerSpeed and the target becomes the far end,
                    // destinations[1].
                    moveSpeed = angerSpeed;
                    if (DestinationList != null)
                    {
                        DestinationList.Clear();
                    }
                    Angered = true;

                    List<Vector3> newDest = new List<Vector3>();
                    newDest.Add(destinations[1]);
                    AddDestinations(newDest, movementTrack, false);
                }
            }

            // Every frame, each other object overlapping the train slows it and sends it home,
            // whether or not it is charging. The enemy loop runs after this and can re-anger it in
            // the same frame.
            foreach (HitObjects h in theObjects)
            {
                if (h != this)
                {
                    if(h.objectRect.Intersects(objectRect))
                    {
                        moveSpeed = 1;
                        Angered = false;

                        List<Vector3> newDest = new List<Vector3>();
                        newDest.Add(destinations[0]);
                        AddDestinations(newDest, movementTrack, false);
                    }
                }
            }

            foreach (Enemies e in theEnemies)
            {
                // Enemies trigger a charge by the same facing rule as Johnny, but only while their
                // HP is above zero.
                if (!Angered && e.HP > 0 && e.objectRect.Intersects(TriggerRect))//a baddy is adjacent, something is afoot!
                {//if it is already in motion, must be facing the baddy
                    if (!hasDestination || (velocity.X > 0 && e.center.X > center.X) ||
                        (velocity.X < 0 && e.center.X < center.X) || 
                        (velocity.Y > 0 && e.center.Y > center.Y) ||
                        (velocity.Y < 0 && e.center.Y < center.Y))
                    {
                        moveSpeed = angerSpeed;
                        if (DestinationList != null)
                        {
                            DestinationList.Clear();
                        }
                        Angered = true;

                        List<Vector3> newDest = new List<Vector3>();
                        newDest.Add(destinations[1]);
                        AddDestinations(newDest, movementTrack, false);
                    }
                }

                // Each frame of overlap costs an enemy 10 HP. checkAlive and the hit flags apply
                // only while alive is still true.
                if (e.objectRect.Intersects(objectRect))
                {
                    e.HP -= 10;
                    if (e.alive)
                    {
                        e.checkAlive(ref Events);
                        e.isHit = true;
                        e.isKicked = true;
                    }
                }
            }
            
            // A charge that ends with no destination left calms the train and sends it back to
            // destinations[0].
            if (Angered && !hasDestination)
            {
                moveSpeed = 1;
                Angered = false;
                List<Vector3> newDest = new List<Vector3>();
                newDest.Add(destinations[0]);
                AddDestinations(newDest, movementTrack, false);
            }

            if (Johnny.FootCollision.Intersects(objectRect))
            {
                // This runs on every frame of contact while Johnny is not invincible, so each such
                // frame adds another bullet and another knockback.
                if (!Johnny.invincible)
                {
                    FiredBullets.Add(new Bullet(Johnny.Sprites.enemyBullet, Johnny.center, false, 1, false));
                    Johnny.KickKnockBack(center);
                    theControls.SetMode(4, theControls.LevelSelect);
                    Johnny.Jump(gameTime.totalSeconds);
                }
            }
        }
    }
}
