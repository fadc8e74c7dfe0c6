/*
 * Moves enemies between lists according to their horizontal position. XDistanceSplitter sorts the
 * given list with Enemies.CompareXPos, keeps the enemies at or left of a split X in that same
 * list, and returns the ones beyond it. An instance built with the three-argument constructor is
 * polled each frame through Update. Once the player passes one X, it adds its stored list to the
 * live enemies; once he passes another, it replaces the live list with that stored list. Each of
 * the two triggers fires at most once per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class EnemySplitter
    {
        private bool ClearTriggered;
        private bool AddTriggered;
        private int XClearPos;
        private int XAddPos;
        private List<Enemies> NewList;

        public List<Enemies> XDistanceSplitter(ref List<Enemies> TheEnemiesList, int XSplitDistance)
        {
            List<Enemies> TheList = new List<Enemies>();
            List<Enemies> TheOutputList = new List<Enemies>();
            TheEnemiesList.Sort(Enemies.CompareXPos);
            for (int i = 0; i < TheEnemiesList.Count; i++)
            {
                // Only a strictly greater X is split off, so with XSplitDistance 800 an enemy at
                // 800 stays and one at 801 is returned.
                if (TheEnemiesList[i].position.X > XSplitDistance)
                {
                    TheOutputList.Add(TheEnemiesList[i]);
                }
                else
                {
                    TheList.Add(TheEnemiesList[i]);
                }
            }
            // The caller's list object is refilled in place rather than replaced, so every holder
            // of that list sees only the kept enemies, in sorted order.
            TheEnemiesList.Clear();
            foreach (Enemies o in TheList)
            {
                TheEnemiesList.Add(o);
            }
            return TheOutputList;
        }
        public EnemySplitter(int XDistClearPos, List<Enemies> NewEnemiesList, int XDistAddPos)
        {
            NewList = NewEnemiesList;
            XClearPos = XDistClearPos;
            XAddPos = XDistAddPos;
        }

        /// <summary>
        /// Leaves NewList null and both thresholds at zero; XDistanceSplitter uses no instance
        /// state.
        /// </summary>
        public EnemySplitter()
        {
        }

        public void Update(Vector2 JohnnyPos, Vector2 movementTrack, ref List<Enemies> theEnemies)
        {
            if (!ClearTriggered || !AddTriggered)
            {
                // Subtracting the scroll offset lets XAddPos and XClearPos be compared against a
                // position that does not shift as movementTrack changes.
                JohnnyPos -= movementTrack;
                if (JohnnyPos.X > XAddPos && !AddTriggered)
                {
                    AddTriggered = true;
                    theEnemies.AddRange(NewList);
                }
                // If both thresholds are crossed in one frame, the add runs first and the clear
                // then leaves exactly NewList's enemies, with no duplicates.
                if (JohnnyPos.X > XClearPos && !ClearTriggered)
                {
                    ClearTriggered = true;
                    theEnemies.Clear();
                    foreach (Enemies y in NewList)
                    {
                        theEnemies.Add(y);
                    }
                }
            }
        }

    }
}
