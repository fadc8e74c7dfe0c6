/*
 * Breaks depth ties among overlapping hit objects. Only objects whose Depth is exactly 0.98f take
 * part. For each overlapping pair with equal depth, the object with the larger ID is raised by
 * 0.0001f. The changes land on the objects in theObjects, because both lists hold the same
 * instances.
 */
using System.Collections.Generic;

namespace JohnnyOutlaw
{
    class DepthSorter
    {
        public void Sort(ref List<HitObjects> theObjects)
        {
            List<HitObjects> SortingVar = new List<HitObjects>(); 
            for (int i = 0; i < theObjects.Count; i++)
            {
                if (theObjects[i].Depth == 0.98f)
                    SortingVar.Add(theObjects[i]);
            }

            for (int i = 0; i < SortingVar.Count; i++)
            {
                for (int j = 0; j < SortingVar.Count; j++)
                {
                    if (i != j &&
                        SortingVar[i].Hitbox.Intersects(SortingVar[j].Hitbox))
                    {
                        if (SortingVar[i].Depth == SortingVar[j].Depth)
                        {
                            if (SortingVar[i].ID > SortingVar[j].ID)
                            {
                                // Depths change during the loop, so later pairs compare the
                                // updated values. For example, three mutually overlapping objects
                                // with IDs 1, 2 and 3 at 0.98 end at 0.98, 0.9801 and 0.9802.
                                SortingVar[i].Depth += 0.0001f;
                            }
                            else
                            {
                                SortingVar[j].Depth += 0.0001f;
                            }
                        }
                    }
                }
            }
        }

        public void Sort(ref List<Enemies> theEnemies, ref Player Johnny)
        {
        }
    }
}
