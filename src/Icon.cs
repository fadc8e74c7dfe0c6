/*
 * Draws one status marker above a world position and animates it with alpha, elevation, flash and
 * rotation state that persists across frames. Callers choose the marker through the SetIcon
 * overloads and then call Draw once per frame. Draw applies timers, fades, pulsing and flashing
 * before it picks the texture and draws it. An untimed SetIcon keeps the marker only while it is
 * called every frame. The timed overloads keep it until their end time and then fade it out. Alpha
 * steps are sized on the assumption of 60 Draw calls per second.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace JohnnyOutlaw
{
    class Icon
    {
        #region variables
        //sprites
        SpriteHolder Sprites;
        /// <summary>
        /// Selects both the texture and the animation that Draw applies; SoftSetIcon changes it
        /// without touching any other state.
        /// </summary>
        public IconType currentIcon;
        Texture2D CurrentSprite;
        MySprite CurrentMySprite;
        MySprite TalkIcon;
        
        //time variables
        double FlashTime = 0.1;
        //draw conditions
        public bool DrawThis = false;
        /// <summary>
        /// White tint whose alpha byte carries every fade and flash; the double alpha field tracks
        /// the same value so fractional steps are not lost to byte rounding.
        /// </summary>
        Color IconColor;
        
        //time to keep it there
        bool TimeSet = false;
        /// <summary>
        /// Absolute game time, in the same seconds as gameTime, after which a timed marker starts
        /// its 0.25-second fade-out.
        /// </summary>
        double endTime = 0;

        //up and down stuff
        double Elevation = 0;
        /// <summary>
        /// Elevation is the upward offset in pixels that is subtracted from the draw Y; goingUp
        /// gives the direction UpAndDown moves it next.
        /// </summary>
        bool goingUp = false;

        //how to fade it...
        double alpha = 0;
        double alphaEndTime = 0;
        /// <summary>
        /// Alpha change per Draw call, computed once at the start of each fade from the remaining
        /// range divided by the fade length times 60 frames.
        /// </summary>
        double alphaPerFrame = 0;    
        /// <summary>
        /// These guards make FadeOut and FadeIn compute their step only at the start of a fade;
        /// they must be cleared before a new fade so that its step is recomputed from the current
        /// alpha.
        /// </summary>
        bool FadeSet = false;
        bool FadeInSet = false;
        /// <summary>
        /// Set by Draw for the quest, talk, duck and arrow markers; while it is set and no fade-in
        /// runs, each Draw fades the marker out, and it keeps DrawThis from being cleared until
        /// that fade ends.
        /// </summary>
        public bool hasFade = false;
        bool FadingIn = false;

        //flashing
        double FlashTimer = 0;
        /// <summary>
        /// Flashing runs between FlashStart and endTime and toggles alpha every FlashTime seconds;
        /// FlashTimer holds the time of the next toggle.
        /// </summary>
        bool Flasher = false;
        double FlashStart = 0;

        //pulsing
        bool Pulser = false;

        //rotating
        float rotation = 0f;

        #endregion
        #region Methods
        /// <summary>
        /// Starts fully opaque white so that markers without a fade-in draw at full strength.
        /// </summary>
        public Icon(ref SpriteHolder sprites)
        {
            Sprites = sprites;
            IconColor = new Color(255, 255, 255, 255);
            TalkIcon = sprites.talkicon;
        }
        /// <summary>
        /// Clears the animation state between different markers; it restores opaque alpha but
        /// leaves the fade-in guard, the timer, endTime and the stored alpha value as they were.
        /// </summary>
        public void Reset()
        {
            Elevation = 0;
            goingUp = false;
            IconColor.A = 255;
            FadeSet = false;
            hasFade = false;
            FadingIn = false;
            Flasher = false;
            rotation = 0;
            Pulser = false;
        }
        /// <summary>
        /// Untimed show: a different type resets the animation and restarts its fade-in from zero
        /// alpha, while the same type continues the current fade-in by one step. Because hasFade
        /// and TimeSet are cleared, Draw hides the marker again at the end of this frame, so
        /// callers repeat this call every frame; markers that Draw gives hasFade fade out over 0.15
        /// seconds once the calls stop.
        /// </summary>
        public void SetIcon(IconType Type, double gameTime)
        {
            bool reset = false;
            DrawThis = true;
            if (this.currentIcon != Type)
            {
                this.Reset();
                reset = true;
            }
            this.currentIcon = Type;

            //fade it in
            FadeIn(gameTime, reset);

            // Once no fade-in is running, the fade-out guard is cleared so that a later fade-out
            // recomputes its step from the current alpha.
            if (!FadingIn)
                FadeSet = false;
            hasFade = false;
            Flasher = false;
            TimeSet = false;
        }
        /// <summary>
        /// Timed show: repeated calls with the same type are ignored, so the end time is not
        /// extended. MoneyMark is the exception and restarts its timer and its bobbing on each
        /// call. Example: duration 2 at gameTime 10 shows until 12 and then fades out over 0.25
        /// seconds.
        /// </summary>
        public void SetIcon(IconType Type, double duration, double gameTime)
        {
            if (currentIcon != Type || currentIcon == IconType.MoneyMark)
            {
                DrawThis = true;
                currentIcon = Type;
                TimeSet = true;
                endTime = duration + gameTime;
                Reset();
            }
        }
        /// <summary>
        /// Always restarts, unlike the other timed overload. With duration 3 and flashTime 1 at
        /// gameTime 10, the marker shows steadily until 11, toggles between alpha 255 and 25 every
        /// 0.1 seconds until 13, then fades out; targeting markers also spin faster after 11.
        /// </summary>
        public void SetIcon(IconType Type, double duration, double flashTime, double gameTime)
        {
            Reset();
            
            DrawThis = true;
            this.currentIcon = Type;
            this.TimeSet = true;
            this.endTime = duration + gameTime;
            this.Flasher = true;
            this.FlashStart = gameTime + flashTime;
        }
        /// <summary>
        /// Changes the type only; visibility, timers and fades carry on as before.
        /// </summary>
        public void SoftSetIcon(IconType Type)
        {
            currentIcon = Type;
        }
        /// <summary>
        /// Called once per Draw, it moves Elevation by elevationPerFrame toward the current limit,
        /// clamps at 0 or MaxElevation and reverses there. Example: a maximum of 10 at 0.35 per
        /// call climbs 28 steps to 9.8, clamps to 10 on the next call, then descends the same way.
        /// </summary>
        public void UpAndDown(int MaxElevation, double elevationPerFrame)
        {
            //up and down
            if (!goingUp && Elevation == 0)
                goingUp = true;

            if (goingUp)
            {
                if (Elevation + elevationPerFrame < MaxElevation)
                {
                    Elevation += elevationPerFrame;
                }
                else
                {
                    Elevation = MaxElevation;
                    goingUp = false;
                }
            }
            else
            {
                if (Elevation - elevationPerFrame > 0)
                {
                    Elevation -= elevationPerFrame;
                }
                else
                {
                    Elevation = 0;
                    goingUp = true;
                }
            }
        }
        /// <summary>
        /// Turns on continuous pulsing, which Draw drives from then on; only Reset turns it off,
        /// and repeated calls change nothing.
        /// </summary>
        public void SetPulse()
        {
            if (!Pulser)
            {
                Pulser = true;
                FadingIn = true;
            }
        }
        /// <summary>
        /// Advances a fade-in by one step per call. Only the talk and quest markers (0.5 seconds)
        /// and DuckMark (0.25 seconds) fade in, or any marker at 0.5 seconds while pulsing. DifIcon
        /// starts the fade from zero alpha; otherwise it continues from the current alpha.
        /// </summary>
        public void FadeIn(double gameTime, bool DifIcon)
        {
            double timetofade = 0;

            //pulser first
            if (Pulser)
            {
                timetofade = .5;
            }
            else
            {
                //see which ones to fade in
                switch (this.currentIcon)
                {
                    case IconType.TalkIcon:
                    case IconType.QuestAvailable:
                    case IconType.QuestAccepted:
                    case IconType.QuestCompleted:
                        FadingIn = true;
                        timetofade = .5;
                        //reset if it's a different icon
                        if (DifIcon)
                        {
                            IconColor.A = 0;
                        }
                        break;
                    case IconType.DuckMark:
                        FadingIn = true;
                        timetofade = .25;
                        //reset if it's a different icon
                        if (DifIcon)
                        {
                            IconColor.A = 0;
                        }
                        break;
                    default:
                        FadingIn = false;
                        break;
                }
            }
            if (FadingIn)
            {                             
                //only do it once
                if (!FadeInSet)
                {
                    FadeInSet = true;
                    alphaEndTime = timetofade + gameTime;
                    alpha = IconColor.A;
                    // Example: from alpha 0 over 0.5 seconds the step is 255 / 0.5 / 60 = 8.5, so
                    // about 30 calls reach full opacity.
                    alphaPerFrame =(255 - alpha) / timetofade / 60;
                }
                // When the next step would pass 255, the fade ends and both guards clear, so the
                // next fade computes a fresh step.
                if (alpha + alphaPerFrame <= 255)
                {
                    alpha += alphaPerFrame;
                    IconColor.A = (byte)alpha;
                }
                else
                {

                    //have to set all these to false eventually
                    FadingIn = false;

                    FadeInSet = false;
                    FadeSet = false;
                }

            }
        }
        /// <summary>
        /// Lowers alpha by one step per call over Time seconds, starting from wherever alpha was
        /// when the fade began. Example: 255 over 0.25 seconds gives 17 per frame, or about 15
        /// frames. When the next step would go below zero, the marker is hidden and its timer and
        /// hasFade are cleared.
        /// </summary>
        public void FadeOut(double Time, double gameTime)
        {
            //only do it once
            if (!FadeSet)
            {
                FadeSet = true;
                alphaEndTime = Time + gameTime;
                alpha = IconColor.A;
                alphaPerFrame = alpha / Time / 60;
            }
            if (alpha - alphaPerFrame >= 0)
            {
                alpha -= alphaPerFrame;
                IconColor.A = (byte)alpha;
            }
            else
            {
                TimeSet = false;
                hasFade = false;
                DrawThis = false;
            }
        }
        /// <summary>
        /// Hides the marker at once, without a fade, and cancels its timer.
        /// </summary>
        public void Stop()
        {
            DrawThis = false;
            TimeSet = false;
        }
        /// <summary>
        /// Runs the animations in a fixed order (timed fade-out, hasFade fade-out, pulse, flash)
        /// before drawing, so a flash can override alpha that a fade set in the same frame.
        /// Position is the point the marker sits above.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, double gameTime, float Depth, Vector2 Position)
        {
            //remove yourself eventually
            if (TimeSet && gameTime >= endTime)
            {
                FadeOut(.25, gameTime);
            }
            //fade out
            if (hasFade && !FadingIn)
            {
                FadeOut(.15, gameTime);
            }
            //pulsing
            if (Pulser)
            {
                //switch between the two
                if (Math.Round(alpha) == 0)
                {
                    FadingIn = true;
                }
                else if (Math.Round(alpha) == 255)
                {
                    FadingIn = false;
                }
                // Pulsing turns round when alpha rounds to 0 or 255, and each half of the pulse
                // takes 0.5 seconds.
                if (!FadingIn)
                {
                    FadeOut(.5, gameTime);
                }
                else
                    FadeIn(gameTime, false);
            }

            //the flasher
            if (Flasher)
            {
                if (gameTime < endTime)
                {
                    if (gameTime > FlashStart)
                    {
                        if (gameTime > FlashTimer)
                        {
                            // The next toggle is scheduled FlashTime (0.1 seconds) ahead; any
                            // alpha other than exactly 255 flips to full.
                            FlashTimer = FlashTime + gameTime;
                            //flash it
                            if (alpha == 255)
                                alpha = 25;
                            else
                                alpha = 255;
                            IconColor.A = (byte)alpha;
                        }
                    }
                }
            }
            
            if (DrawThis)
            {
                //set the sprite
                switch (this.currentIcon)
                {
                    case IconType.UseMark:
                        CurrentSprite = Sprites.usemark;
                        break;
                    case IconType.HostageMark:
                        CurrentSprite = Sprites.hostageicon;
                        break;
                    case IconType.KickMark:
                        CurrentSprite = Sprites.kickicon;
                        break;
                    case IconType.PlungerMark:
                        CurrentSprite = Sprites.plungericon;
                        break;
                    case IconType.DuckMark:
                        CurrentSprite = Sprites.DuckIcon;
                        // Setting hasFade on every frame keeps these markers alive until their
                        // fade-out completes after callers stop setting them.
                        this.hasFade = true;
                        this.UpAndDown(10, .35);
                        break;
                    case IconType.TargettedMark:
                        CurrentSprite = Sprites.TargettedIcon;
                        // Targeting markers spin 0.02 radians per frame, and 0.07 per frame once
                        // past FlashStart.
                        this.rotation += .02f;
                        if (gameTime > FlashStart)
                            rotation += .05f;
                        break;
                    case IconType.FailTargettedMark:
                        CurrentSprite = Sprites.FailTargettedIcon;
                        this.rotation += .02f;
                        if (gameTime > FlashStart)
                            rotation += .05f;
                        break;
                    case IconType.StunMark:
                        CurrentSprite = Sprites.stunmark;
                        break;
                    case IconType.AlertMark:
                        CurrentSprite = Sprites.alertmark;
                        break;
                    case IconType.SoundAlertMark:
                        CurrentSprite = Sprites.questionmark;
                        break;
                    case IconType.RedArrow:
                        CurrentSprite = Sprites.RedArrow;
                        this.hasFade = true;
                        this.UpAndDown(10, .35);
                        break;
                    case IconType.EnemyHostageMark:
                        CurrentSprite = Sprites.EnemyHostageIcon;
                        break;
                    case IconType.TalkIcon:
                        // The talk marker is an animated MySprite rather than a texture, so the
                        // second switch draws it through its own path.
                        CurrentMySprite = Sprites.talkicon;
                        this.hasFade = true;
                        break;
                    case IconType.QuestAccepted:
                        CurrentSprite = Sprites.QuestAccepted;
                        this.hasFade = true;
                        break;
                    case IconType.QuestAvailable:
                        CurrentSprite = Sprites.QuestAvailable;
                        this.hasFade = true;
                        break;
                    case IconType.QuestCompleted:
                        CurrentSprite = Sprites.QuestCompleted;
                        this.hasFade = true;
                        break;
                    case IconType.MoneyMark:
                        CurrentSprite = Sprites.moneymark;
                        // MoneyMark rises 2 pixels per frame up to 100 and back; each timed call
                        // restarts it from 0 through Reset.
                        UpAndDown(100, 2);
                        break;
                }
                //draw it, but check everything else first
                switch (this.currentIcon)
                {
                    case (IconType.TalkIcon):
                        // Integer halving of the width centres the marker on Position.X;
                        // subtracting the height and Elevation puts its bottom edge above
                        // Position.Y.
                        Position = new Vector2(Position.X - (CurrentMySprite.Width / 2), (float)(Position.Y - (CurrentMySprite.Height) - Elevation));
                        CurrentMySprite.Animate(0, true);
                        CurrentMySprite.Draw(Position, Depth, rotation, Vector2.Zero,  spriteBatch, gameTime, IconColor);
                        break;
                    default:
                        Position = new Vector2(Position.X - (CurrentSprite.Width / 2), (float)(Position.Y - (CurrentSprite.Height) - Elevation));
                        // A rotated texture is drawn about its centre, so the position moves by
                        // half its size to land where the unrotated draw would.
                        if (rotation > 0)
                        {
                            spriteBatch.Draw(CurrentSprite, new Vector2(Position.X + CurrentSprite.Width /2, Position.Y + CurrentSprite.Height / 2), null, IconColor, rotation, new Vector2(CurrentSprite.Width / 2, CurrentSprite.Height / 2), 1, SpriteEffects.None, Depth);
                        }
                        else
                        {
                            spriteBatch.Draw(CurrentSprite, Position, null, IconColor, 0f, Vector2.Zero, 1, SpriteEffects.None, Depth);
                        }
                        break;
                }            
                //check to eventually turn things off
            }
            // A fade-in that ended or stopped this frame releases both guards, so the next fade
            // recomputes its step.
            if (!FadingIn && FadeInSet)
            {

                this.FadeInSet = false;
                this.FadeSet = false;
            }
            // Markers with neither a running timer nor hasFade stay visible only for the frame in
            // which they were set.
            if (!this.TimeSet && !hasFade)
                DrawThis = false;
            // Without pulsing, a fade-in continues only while the untimed SetIcon keeps being
            // called, because that call is what sets FadingIn again.
            if (!Pulser)
                FadingIn = false;

        }
        #endregion
    }
}
