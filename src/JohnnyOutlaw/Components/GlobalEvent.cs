/*
 * Tracks a named event's progress as one integer Phase, compared against three thresholds given at
 * construction and starting at 0. Callers raise it with MakeAvailable and AdvancePhase and query
 * it with the is checks. CheckMission copies description text into a MissionTab while Phase lies
 * between the accepted and completed thresholds.
 */
using System.Collections.Generic;

namespace JohnnyOutlaw
{
    public class GlobalEvent
    {
        public string Name;
        public int Phase;
        public List<string> DescriptionList;
        /// <summary>
        /// The constructor never sets this, so it starts false and CheckMission reports nothing
        /// until a caller sets it.
        /// </summary>
        public bool Checkable;
        private int AvailablePhase;
        private int AcceptedPhase;
        private int CompletedPhase;

        

        public GlobalEvent(string name, int availablePhaseNum, int acceptedPhaseNum, int completedPhaseNum, List<string> Descriptions)
        {
            Name = name;
            Phase = 0; // Not Available
            AvailablePhase = availablePhaseNum;
            AcceptedPhase = acceptedPhaseNum;
            CompletedPhase = completedPhaseNum;
            DescriptionList = Descriptions;
        }

        /// <summary>
        /// Only raises Phase to the available threshold and never lowers it.
        /// </summary>
        public void MakeAvailable()
        {
            if (Phase < AvailablePhase)
            {
                Phase = AvailablePhase;
            }
        }

        public bool isAvailable()
        {
            if (Phase == AvailablePhase)
            {
                return true;
            }
            else
                return false;
        }

        public bool isAccepted()
        {
            if (Phase == AcceptedPhase)
            {
                return true;
            }
            else return false;
                
        }

        /// <summary>
        /// Uses &gt;=, so phases past the completed threshold still count, unlike
        /// isAtCompletePhase.
        /// </summary>
        public bool isCompleted()
        {
            if (Phase >= CompletedPhase)
            {
                return true;
            }
            else
                return false;
        }

        public bool isAtCompletePhase()
        {
            if (Phase == CompletedPhase)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// There is no upper bound, so Phase can pass CompletedPhase.
        /// </summary>
        public void AdvancePhase()
        {
            Phase++;
        }
        public bool CheckMission(MissionTab TheTab)
        {
            if (Phase >= AcceptedPhase && Phase <= CompletedPhase && Checkable)
            {
                // Entry 0 is the label and entry Phase is the instruction, so the list needs
                // CompletedPhase + 1 entries. With thresholds 1, 2 and 4, phases 2 to 4 show
                // entries 2 to 4.
                TheTab.label = DescriptionList[0];
                TheTab.MissionInstruction = DescriptionList[Phase];
                
                return true;
            }
            else
                return false;
        }
    }
}
