/*
 * Holds enemy and civilian tallies for a scene as plain get/set properties. EventHolder.Reset
 * copies StartEnemies and AdditionalEnemies from it, and CalculateStars later scores with those
 * copies.
 */
namespace JohnnyOutlaw
{
    class EnemyCount
    {
        private int CurrentEnemies, CurrentCivillians;
        private int StartingEnemies;
        private int AddedEnemies;

        /// <summary>
        /// Current, civilian and starting counts begin at -1, and the added count begins at 0. If
        /// StartEnemies is never set, CalculateStars sees StartEnemies + AddedEnemies = -1 + 0,
        /// which is not above 0, so it skips the hit ratio.
        /// </summary>
        public EnemyCount()
        {
            CurrentEnemies = -1;
            CurrentCivillians = -1;
            StartingEnemies = -1;
            AddedEnemies = 0;
        }

        public int StartEnemies
        {
            get { return StartingEnemies; }
            set { StartingEnemies = value; }
        }

        public int AdditionalEnemies
        {
            get { return AddedEnemies; }
            set { AddedEnemies = value; }
        }

        public int Enemies
        {
            get { return CurrentEnemies; }
            set { CurrentEnemies = value; }
        }

        public int Civillians
        {
            get { return CurrentCivillians; }
            set { CurrentCivillians = value; }
        }
    }
}
