/*
 * Records sound cues as a point event. During a frame, callers trigger it with a position and
 * either an enemy type or an explicit sound set. The last trigger's position and set win, and a
 * counter counts every trigger. Reset closes the frame: it stores how many triggers happened,
 * moves the triggered position into LastLocation and clears the live state. FullReset clears the
 * counters and flags entirely.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    class SoundEvent : PointEvent
    {
        public SoundSet ThisSet;

        /// <summary>
        /// Sound families a trigger can select. The enemy-type Trigger maps to Normal, Cactus,
        /// Coyote or Bat; the other values are reachable only through the SoundSet overload.
        /// </summary>
        public enum SoundSet
        {
            None,
            Normal,
            Cactus,
            Coyote,
            Bat,
            Wood,
            Soft

        }

        public SoundEvent()
        {
            ThisSet = SoundSet.Normal;
            isTriggered = false;
            Location = Vector2.Zero; ;
        }

        public override void Trigger(Vector2 pos, EnemyType TriggeringEnemy)
        {
            // previousCounter is captured only on the first trigger since the last Reset, so later
            // triggers in the same frame keep adding to the difference Reset computes.
            if (!isTriggered)
            {
                previousCounter = Counter;
            }
            Counter++;
            // BadCactus and Pasqual share the Cactus set, Coyote and Bat get their own sets, and
            // every other type uses Normal.
            switch (TriggeringEnemy)
            {
                case EnemyType.BadCactus:
                case EnemyType.Pasqual:
                    ThisSet = SoundEvent.SoundSet.Cactus;
                    break;

                case EnemyType.Coyote:
                    ThisSet = SoundEvent.SoundSet.Coyote;
                    break;

                case EnemyType.Bat:
                    ThisSet = SoundEvent.SoundSet.Bat;
                    break;

                default:
                    ThisSet = SoundEvent.SoundSet.Normal;
                    break;

            }


          
            Location = pos;
            isTriggered = true;
            // LastLocation is seeded from the first trigger only while it is still the zero
            // vector; after that, only Reset updates it.
            if (LastLocation == Vector2.Zero)
            {
                LastLocation = Location;
            }
        }

        public void Trigger(Vector2 pos, SoundSet SSet)
        {
            if (!isTriggered)
            {
                previousCounter = Counter;
            }
            Counter++; 
            ThisSet = SSet;
             
            Location = pos;

            isTriggered = true;
            if (LastLocation == Vector2.Zero)
            {

                LastLocation = Location;

            }

        }

        public override void Reset()
        {
            // CounterChange is the number of triggers since the previous Reset. Three triggers in
            // one frame give 3, and a frame with none gives 0.
            CounterChange = Counter - previousCounter;
            previousCounter = Counter;
            if (isTriggered)
            {
                wasTriggered = true;
                LastLocation = Location;
            }
            else
            {
                wasTriggered = false;
            }
            isTriggered = false;
            Location = Vector2.Zero;



        }

        /// <summary>
        /// Clears the flags, position and counters, but leaves ThisSet and LastLocation as they
        /// were.
        /// </summary>
        public override void FullReset()
        {
            isTriggered = false;
            wasTriggered = false;
            Location = Vector2.Zero;
            Counter = 0;
            previousCounter = Counter;

        }

    }
}
