/*
 * A scripted dialogue step that opens or closes one door and can also lock it, with nothing to
 * draw and no way to skip it. Once Run has set isRunning, Update applies the door action and ends
 * the step when the stored duration has passed. Because Duration is zero, FinishTime equals the
 * current time and the step ends on its first running update. SuperSkip applies the same door
 * state at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class DoorCommands : Dialogue
    {
        Door theDoor;
        bool openDoor;
        bool lockDoor;

        /// <summary>
        /// This constructor leaves lockDoor at its default of false, so the door is never locked.
        /// </summary>
        public DoorCommands(Door door, bool Open)
        {
            theDoor = door;
            openDoor = Open;
            Duration = 0f;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }
        public DoorCommands(Door door, bool Open, bool Lock)
        {
            theDoor = door;
            openDoor = Open;
            Duration = 0f;
            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;

            lockDoor = Lock;
        }
        public override void Update(double gameTime)
        {
            Run();
            if (isRunning)
            {
                //open door
                if (openDoor)
                {
                    theDoor.Open();
                }
                else
                {
                    theDoor.Close();
                }
                // This only ever sets Locked to true. It never unlocks a door that is already
                // locked.
                if (lockDoor)
                {
                    theDoor.Locked = true;
                }
                
                if (!TimeSet)
                {
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }
                if (gameTime >= FinishTime)
                {
                    isRunning = false;
                    TimeSet = false;
                }
            }
        }
        /// <summary>
        /// SuperSkip changes only the door. It leaves isRunning and TimeSet as they are.
        /// </summary>
        public override void SuperSkip(double gametime)
        {
            if (openDoor)
            {
                theDoor.Open();
            }
            else
            {
                theDoor.Close();
            }
            if (lockDoor)
            {
                theDoor.Locked = true;
            }
        }

    }
}
