/*
 * Runs scripted actions as dialogue entries: adding an object to a shared hit-object list, forcing
 * a chest open, or making an item fall and then adding it. Each constructor fixes the command and
 * clears the run flags. Update performs the action once Run has left isRunning set, and SuperSkip
 * performs it straight away without touching the timing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    //allows for events to control the appearance of different hitobjects
    class HitObjectCommands : Dialogue
    {
        public enum CommandType
        {
            AddDestination,
            AddObject,
            OpenChest
        };

        /// <summary>
        /// Set only by the chest constructor; Update and SuperSkip use this null check, not
        /// ThisCommand, to choose between opening the chest and adding an object.
        /// </summary>
        LockedChest Chest;

        CommandType ThisCommand;
        MovementTrack moveTrack;
        bool Direction;
        int speed, distance;
        HitObjects theObject;
        List<HitObjects> theObjects;

        //adds a hitobject to the list of hitobjects
        public HitObjectCommands(HitObjects Object, ref List<HitObjects> theobjects)
        {
            ThisCommand = CommandType.AddObject;
            theObjects = theobjects;
            theObject = Object;
            Duration = 0;

            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        //openes a chest
        public HitObjectCommands(ref LockedChest theChest)
        {
            Chest = theChest;
            ThisCommand = CommandType.OpenChest;
            Duration = 0;

            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        //makes an item fall onto the floor
        public HitObjectCommands(Item Object, ref List<HitObjects> theobjects)
        {
            // The item is switched on and given its fall here, when the command is built, not when
            // the command later adds it to the list.
            Object.TurnOn();
            Object.MakeFall(100, 45);
            ThisCommand = CommandType.AddObject;
            theObjects = theobjects;
            theObject = Object;
            Duration = 0;

            isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Drawable = false;
        }

        public override void Update(double gameTime)
        {
            Run();
            if(isRunning)
            {
                // The action repeats on every Update while isRunning is true; with Duration 0 it
                // runs only once, because FinishTime equals gameTime and the check below ends the
                // run in the same call.
                if(ThisCommand == CommandType.AddDestination)
                    theObject.AddDestination(Direction, distance, speed, 0, moveTrack.Track);
                else if (Chest != null)
                    Chest.ForceOpen();
                else
                    theObjects.Add(theObject);
                

                if(!TimeSet)
                {
                    // FinishTime is fixed only on the first running call; for example, Duration 0
                    // at gameTime 12.5 gives a FinishTime of 12.5.
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }

                if(gameTime >= FinishTime)
                {
                    isRunning = false;
                    TimeSet = false;
                }
            }
        }

        /// <summary>
        /// Skipping performs the same action directly and leaves isRunning, TimeSet and FinishTime
        /// unchanged.
        /// </summary>
        public override void SuperSkip(double gametime)
        {
            if (ThisCommand == CommandType.AddDestination)
                theObject.AddDestination(Direction, distance, speed, 0, moveTrack.Track);
            else if (Chest != null)
                Chest.ForceOpen();
            else
                theObjects.Add(theObject);
        }
    }
}
