/*
 * Runs one non-visual scripted action as a Dialogue step: firing a Trigger, switching or fading
 * background music, advancing a GlobalEvent or marking it as the bounty event, or firing a
 * PointEvent. Each constructor fills only the fields its action needs, and Update picks the action
 * from which of those fields are non-null, in a fixed priority order. The base Run call decides
 * whether the step is running. Once it is, the step ends when gameTime reaches FinishTime, which
 * is fixed on the first running frame as gameTime plus Duration. SuperSkip applies the same effect
 * at once, and gives a music fade zero length.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class EventCommands : Dialogue
    {
        Trigger trigger;
        PointEvent Event;
        SoundManager theSounds;
        Microsoft.Xna.Framework.Media.Song TheSong;
        GlobalEvent GEvent;
        /// <summary>
        /// When true, the GlobalEvent is handed to EventHolder.SetBountyEvent instead of being
        /// advanced one phase.
        /// </summary>
        bool BountyEvent;
        EventHolder Events;

        string SoundName;

        public EventCommands(ref Trigger Trigger)
        {
            trigger = Trigger;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        public EventCommands(ref GlobalEvent GlobalEventToPhaseUp, ref EventHolder events)
        {
            GEvent = GlobalEventToPhaseUp;
            Events = events;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        public EventCommands(ref GlobalEvent GlobalEventToPhaseUp, bool bountyEvent, ref EventHolder events)
        {
            GEvent = GlobalEventToPhaseUp;
            BountyEvent = bountyEvent;
            Events = events;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        public EventCommands(ref PointEvent theEvent, ref SoundManager Sounds)
        {
            theSounds = Sounds;
            Event = theEvent;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }
        public EventCommands(String soundName, ref SoundManager Sounds)
        {
            theSounds = Sounds;
            SoundName = soundName;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        public EventCommands(ref Microsoft.Xna.Framework.Media.Song Song, ref SoundManager Sounds)
        {
            theSounds = Sounds;
            TheSong = Song;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        /// <summary>
        /// This is the only constructor that sets a nonzero Duration, so Update calls FadeMusic on
        /// every running frame until Duration seconds have passed. For example, a fade that starts
        /// at gameTime 10 with Duration 2 is called on each frame up to 12.
        /// </summary>
        public EventCommands(double duration, ref SoundManager Sounds)
        {
            
            theSounds = Sounds;
            Duration = duration;
            
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        /// <summary>
        /// Nothing below acts unless isRunning is true after Run.
        /// </summary>
        public override void Update(double gameTime)
        {

            Run();

            if (isRunning)
            {
                // trigger, theSounds and GEvent form one else-if chain, so at most one of these
                // effects runs per frame. The PointEvent constructor also sets theSounds, but with
                // no song and a Duration of 0 that branch does nothing for it.
                if (trigger != null)
                {
                    trigger.triggered = true;
                }
                else if (theSounds != null)
                {
                    if (TheSong != null)
                    {
                        theSounds.setBGMusic(TheSong);
                    }
                    else if (Duration > 0)
                    {
                        theSounds.FadeMusic(gameTime, Duration);
                    }
                }
                else if (GEvent != null && GEvent.Name.Length > 0)
                {
                    if (BountyEvent)
                    {
                        Events.SetBountyEvent(ref GEvent);
                    }
                    else
                    {
                        GEvent.AdvancePhase();
                    }
                }
                // This check sits outside the chain so a PointEvent still fires even though its
                // constructor also set theSounds. The theSounds.Update call depends on that same
                // constructor having set theSounds.
                if (Event != null)
                {
                    Event.Trigger(new Vector2(0, 0), EnemyType.LongRange);
                    theSounds.Update(gameTime);
                }
                // FinishTime is fixed once per run. With Duration 0 it equals the current
                // gameTime, so the check below ends the command on this same frame, and a trigger,
                // phase advance or PointEvent fires once per run.
                if (!TimeSet)
                {
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }
                if (gameTime >= FinishTime)
                {
                    // Resetting TimeSet lets the command be run again later with a fresh
                    // FinishTime.
                    isRunning = false;
                    TimeSet = false;
                }
            }
        }
        /// <summary>
        /// Applies the effect without waiting, and calls the fade with a zero length. Unlike
        /// Update, the PointEvent is reached only when none of the earlier cases match.
        /// </summary>
        public override void SuperSkip(double gametime)
        {
            if (trigger != null)
            {
                trigger.triggered = true;
            }
            else if (TheSong != null)
            {
                theSounds.setBGMusic(TheSong);
            }
            else if (theSounds != null && Duration > 0)
            {
                theSounds.FadeMusic(gametime, 0);
            }
            else if(GEvent != null && GEvent.Name.Length > 0)
            {
                if (BountyEvent)
                {
                    Events.SetBountyEvent(ref GEvent);
                }
                else
                {
                    GEvent.AdvancePhase();
                }
            }
            else if (Event != null)
            {
                Event.Trigger(new Vector2(0, 0), EnemyType.LongRange);
                theSounds.Update(gametime);
            }
        }
    }
}
