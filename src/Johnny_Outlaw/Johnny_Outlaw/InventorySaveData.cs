/*
 * A serializable record of one inventory entry: its usable type, count, in-use flag and remaining
 * duration, all set by the constructor.
 */
namespace JohnnyOutlaw
{
    [System.Serializable]
    public struct InventorySaveData
    {
        public UsableType Type;

        public int Count;

        public bool CurrentlyUsed;

        public double durationRemaining;

        public InventorySaveData(UsableType type, int count, bool currentlyUsed,double timeleft)
        {
            Type = type;
            Count = count;
            CurrentlyUsed = currentlyUsed;
            durationRemaining = timeleft;
        }
    }
}
