/*
 * Records the triggers of a game event. Trigger counts one occurrence and stores where it
 * happened. Reset closes a period: it computes how many triggers arrived since the last Reset and
 * moves the flag and location into wasTriggered and LastLocation. FullReset zeroes the counts.
 */
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class PointEvent
    {
       
        public int Counter = 0;
        public bool isTriggered;
        public bool wasTriggered;
        public Vector2 Location;
        public Vector2 LastLocation;

        public int CounterChange;
        public int previousCounter;
        public PointEvent()
        {
            isTriggered = false;
            Location = Vector2.Zero;
        }
        public virtual void Trigger(Vector2 pos, EnemyType tpe)
        {
            Counter++;
            Location = pos;
            isTriggered = true;
            // LastLocation is seeded by the first trigger while it is still zero.
            if (LastLocation == Vector2.Zero)
            {
                LastLocation = Location;
            }
        }
        public virtual void Reset()
        {
            // Counter 5 with previousCounter 3 gives a CounterChange of 2.
            CounterChange = Counter - previousCounter;
            previousCounter = Counter;
            if (isTriggered)
            {
                wasTriggered = true;
                LastLocation = Location;
            }
            else { wasTriggered = false; }
            isTriggered = false;
            Location = Vector2.Zero;


        }

        public virtual void FullReset()
        {
            isTriggered = false;
            wasTriggered = false;
            Location = Vector2.Zero;
            Counter = 0;
            previousCounter = Counter;
        }
        
    }
}
