using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Reads the enemy section of a map file and turns each entry into an enemy, a platform or a
    /// spike platform.
    /// </summary>
    class EnemyReader
    {
        #region SetIDs

        /// <summary>
        /// Sets each enemy's ID to its current index in the list. An empty list is left untouched.
        /// </summary>
        public void SetIDs(ref List<Enemies> theEnemyList)
        {
            if (theEnemyList.Count != 0)
            {
                for( int i = 0; i < theEnemyList.Count; i++)
                {
                    theEnemyList[i].ID = i;
                }
            }
       }

        #endregion
        #region ReadIn
        public int ReadIn(string filename, ref List<Enemies> theEnemyList, ref List<HitObjects> theObjectsList, 
            ref SpriteHolder Sprites, ref EventHolder Events, ref Player Johnny, Vector2 MovementTrack, 
            int BGHeight, ref MyGameTime myGameTime, ref Controls theControls, ref Background theBackground,
            Level ThisLevel)
        {
            StreamReader streamReader;
            string newLine;

            Stream titleStream = TitleContainer.OpenStream("Content\\MapFiles\\" + filename + ".txt");
            streamReader = new StreamReader(titleStream);
            // Consecutive separators produce empty fields, so fields must be separated by a single
            // separator. For example, "Name 3  4" puts an empty string at index 2, and int.Parse
            // throws on it.
            char[] whitespace = new char[] { ' ', ',', ':', '\t' };

            // The first line is a header and is never read.
            streamReader.ReadLine();
            newLine = streamReader.ReadLine();
            string[] eventString = newLine.Split(whitespace);
            // The first number is the map event count N, and N * 2 + 2 lines are skipped after it.
            // For example, 3 events skip 8 lines.
            int numOfMapEvents = int.Parse(eventString[0]);
            numOfMapEvents = (numOfMapEvents * 2) + 2;  // Change in v. 1_05a -- this skips over the commented out lines

            for (int i = 0; i < numOfMapEvents; i++)
            {
                streamReader.ReadLine();
            }

            // Skip over the Map Switch List
            newLine = streamReader.ReadLine();
            eventString = newLine.Split(whitespace);
            // Each map switch takes exactly one line.
            int numInMapSwitchList = int.Parse(eventString[0]);
            for (int i = 0; i < numInMapSwitchList; i++)
            {
                streamReader.ReadLine();
            }

            // One separator line sits between the switch list and the enemy count.
            streamReader.ReadLine();

            newLine = streamReader.ReadLine();
            eventString = newLine.Split(whitespace);
            // Each entry takes two lines: a descriptor line "Name x y [finalString]
            // [killWithPlayer]", then a path line.
            int startHere = int.Parse(eventString[0]);
            string theName;
            int x;
            int y;
            List<Vector3> thePath;

            for (int i = 0; i < startHere; i++)
            {
                newLine = streamReader.ReadLine();  // Breaking into pieces
                eventString = newLine.Split(whitespace);

                theName = eventString[0];
                x = int.Parse(eventString[1]);
                y = int.Parse(eventString[2]);

                string finalString = null;
                if (eventString.Length > 3) finalString = eventString[3];
                bool killWithPlayer = false;
                // Boolean.Parse accepts only "True" or "False" (any case) and throws on anything
                // else.
                if (eventString.Length > 4) killWithPlayer = Boolean.Parse(eventString[4]);

                // Read in the next line with the Path, and add.
                newLine = streamReader.ReadLine();

                // The path line is split on spaces only, so each token is one point whose
                // coordinates are joined by commas, colons or tabs.
                eventString = newLine.Split(' ');

                thePath = new List<Vector3>();
                // The last space-separated token is never read. A path line ending in a trailing
                // space keeps every point, because the empty final token is the one dropped.
                for (int j = 0; j < eventString.Count() - 1; j++)
                {
                    string[] pair;
                    pair = (eventString[j].Split(whitespace));

                    float locX;
                    float locY;

                    // In case someone is cheap and decides to do Vector2 instead of Vector3 in the path.
                    float locZ = 0;

                    locX = float.Parse(pair[0]);
                    locY = float.Parse(pair[1]);
                    if (pair.Count() > 2) { locZ = float.Parse(pair[2]); }
                    thePath.Add(new Vector3(locX, locY, locZ));
                }

                // Before passing to the synthesizer, have to create a corresponding enemyConverter.enemyType.
                EnemyConverter.enemyType theType;
                // The name must match an enemyType member exactly, otherwise Enum.Parse throws.
                theType = (EnemyConverter.enemyType)Enum.Parse(typeof(EnemyConverter.enemyType), theName);

                // Base platforms have to be separated into a different list so they can be sorted in order to
                // accomplish proper collision physics.  Thus, the below statement uses a different synthesizer
                // function than the statement that follows it.
                if (theType == EnemyConverter.enemyType.Platform)
                {
                    ThisLevel.PlatformList.Add( new EnemyConverter().SynthesizePlatform(
                        x,
                        y,
                        thePath,
                        killWithPlayer,     // In the event a platform is to disappear when Johnny dies...
                        ref Sprites,
                        ref theObjectsList,
                        ref Events,
                        ref Johnny,
                        MovementTrack,
                        BGHeight,
                        ref myGameTime,
                        ref theEnemyList,
                        ref theControls,
                        ref theBackground,
                        theType));

                    // Each platform goes into both lists. Its ID is its index in theObjectsList at
                    // the moment it is added.
                    theObjectsList.Add(ThisLevel.PlatformList[ThisLevel.PlatformList.Count - 1]);
                    theObjectsList[theObjectsList.Count - 1].ID = theObjectsList.Count - 1;
                }
                else if (theType == EnemyConverter.enemyType.SpikePlatform)
                {
                    theObjectsList.Add(new EnemyConverter().SynthesizeSpikePlatform(
                        x,
                        y,
                        thePath,
                        ref Sprites,
                        ref theObjectsList,
                        ref Events,
                        ref Johnny,
                        MovementTrack,
                        BGHeight,
                        ref myGameTime,
                        ref theEnemyList,
                        ref theControls,
                        ref theBackground,
                        ref theControls.FiredBullets,
                        theType)
                        );

                    theObjectsList[theObjectsList.Count - 1].ID = theObjectsList.Count - 1;
                }
                else
                {

                    theEnemyList.Add(new EnemyConverter().Synthesize(
                        theName,
                        x,
                        y,
                        finalString,
                        killWithPlayer,     // If an enemy is to disappear when Johnny dies...
                        thePath,
                        ref Sprites,
                        ref theObjectsList,
                        ref Events,
                        ref Johnny,
                        MovementTrack,
                        BGHeight,
                        ref myGameTime,
                        ref theEnemyList,
                        ref theControls,
                        ref theBackground));

                    theEnemyList[theEnemyList.Count - 1].ID = theEnemyList.Count - 1;
                }
            }

            // Sort the Platforms, assign them to object list items...
            if (ThisLevel.PlatformList.Count > 1)
            {
                // Only PlatformList is reordered. Object-list positions and the IDs already
                // assigned stay as they were.
                ThisLevel.PlatformList.Sort();
            }

            // This count includes platforms and spike platforms, not just enemies.
            return startHere;
        }
        #endregion

        #region From the levels, to create Horse Levels
        /// <summary>
        /// Same file layout as ReadIn, but every entry becomes a ListedEnemyItem with a spawn time
        /// instead of going into theEnemyList.
        /// </summary>
        public List<ListedEnemyItem> HorseLevelReadIn(string filename, ref List<Enemies> theEnemyList, 
            ref List<HitObjects> theObjectsList, 
            ref SpriteHolder Sprites, ref EventHolder Events, ref Player Johnny, Vector2 MovementTrack,
            int BGHeight, ref MyGameTime myGameTime, ref Controls theControls, ref Background theBackground)
        {
            List<ListedEnemyItem> newEnemyList;
            newEnemyList = new List<ListedEnemyItem>();

            // Holds the Y of the path's first point, which doubles as the spawn time in units of
            // 30.
            float enemyCounter = 0;

            StreamReader streamReader;
            string newLine;

            Stream titleStream = TitleContainer.OpenStream("Content\\MapFiles\\" + filename + ".txt");
            streamReader = new StreamReader(titleStream);
            char[] whitespace = new char[] { ' ', ',', ':', '\t' };

            streamReader.ReadLine();
            newLine = streamReader.ReadLine();
            string[] eventString = newLine.Split(whitespace);
            int numOfMapEvents = int.Parse(eventString[0]);
            int numOfMapEventsInt = numOfMapEvents;
            numOfMapEvents = (numOfMapEvents * 2) + 2;  // Change in v. 1_05a -- this skips over the commented out lines

            for (int i = 0; i < numOfMapEvents; i++)
            {
                streamReader.ReadLine();
            }

            // Skip over the Map Switch List
            newLine = streamReader.ReadLine();
            eventString = newLine.Split(whitespace);
            int numInMapSwitchList = int.Parse(eventString[0]);
            for (int i = 0; i < numInMapSwitchList; i++)
            {
                streamReader.ReadLine();
            }

            streamReader.ReadLine();

            newLine = streamReader.ReadLine();
            eventString = newLine.Split(whitespace);
            int startHere = int.Parse(eventString[0]);
            string theName;
            int x;
            int y;
            List<Vector3> thePath;

            for (int i = 0; i < startHere; i++)
            {
                newLine = streamReader.ReadLine();  // Breaking into pieces
                eventString = newLine.Split(whitespace);

                theName = eventString[0];
                x = int.Parse(eventString[1]);
                y = int.Parse(eventString[2]);

                string finalString = null;
                if (eventString.Length > 3) finalString = eventString[3];
                bool killWithPlayer = false;
                if (eventString.Length > 4) killWithPlayer = Boolean.Parse(eventString[4]);

                // New integers which determine spawn multiplicities and spawn multiplicity spawn location offsets
                int thisEnemyMultiMult;  // Amount of each enemy to spawn in the multiplicity
                int thisSpawnOffset;    // How far to space this spawn in the multiplicity
                bool thisEnemyDies;     // This flag will determine whether or not the platform it's assigned to dies along with it -- for flag waving platforms.
                // Columns 5 to 7 are optional. They default to 1 copy, 0 offset and dying after
                // the path.
                if (eventString.Length > 5) thisEnemyMultiMult = int.Parse(eventString[5]);  // Added later -- if it's not here, assume 1.
                else thisEnemyMultiMult = 1;
                if (eventString.Length > 6) thisSpawnOffset = int.Parse(eventString[6]);  // Same, assume 0 if not there.
                else thisSpawnOffset = 0;
                if (eventString.Length > 7) thisEnemyDies = Boolean.Parse(eventString[7]);
                else thisEnemyDies = true;

                // Read in the next line with the Path, and add.
                newLine = streamReader.ReadLine();

                float groundReader = 0;
                bool useGroundAdjust = false;
                string[] groundHeight;
                float locX = 0;
                float locY = 0;

                eventString = newLine.Split(' ');

                // The Y value picks how the path height is based off the horizon.
                if (y == 2) locX = 10;
                if (y == 3) locX = 0;
                if (y == 2 || y == 3)
                {
                    groundHeight = eventString[0].Split(whitespace);  // first thing in path will be the adjustment and path Y.
                    useGroundAdjust = true;

                    enemyCounter = float.Parse(groundHeight[1]);
                    // BGHeight / 80 is integer division. For example, BGHeight 800 and an
                    // adjustment token "x,4" give groundReader 10 - 4 = 6.
                    groundReader = BGHeight / 80 - float.Parse(groundHeight[1]);     // This is the actual adjustment!
                }

                thePath = new List<Vector3>();

                for (int j = 0; j < eventString.Count() - 1; j++)
                {
                    string[] pair;

                    // Jumping j to 1 means the adjustment token never becomes a point.
                    if (useGroundAdjust && j == 0) j = 1;  // Skip the first iteration -- this holds the adjustment value for the ground!

                    pair = (eventString[j].Split(whitespace));

                    // In case someone is cheap and decides to do Vector2 instead of Vector3 in the path.
                    float locZ = 0;

                    // For y of 0 or 1, the first point sits at the horizon height (BGHeight / 80,
                    // or 7 less for y == 1), and its file Y sets the offset for every later point.
                    // For example, BGHeight 800, y 0, first "5,3" gives locY 10 and groundReader
                    // 7, so a later "8,2" lands at Y 9.
                    if (j == 0 && !useGroundAdjust)
                    {
                        if (y == 0)
                        {
                            locY = BGHeight / 80;
                            groundReader = BGHeight / 80 - float.Parse(pair[1]);
                        }
                        if (y == 1)
                        {
                            locY = BGHeight / 80 - 7;
                            groundReader = BGHeight / 80 - 7 - float.Parse(pair[1]);
                        }
                        enemyCounter = float.Parse(pair[1]);
                        locX = float.Parse(pair[0]);
                    }
                    else if (useGroundAdjust && j == 1)
                    {
                        // X is not read here; it keeps the 10 or 0 chosen from y.
                        locY = float.Parse(pair[1]) + groundReader;  // New -- base the final path height off the horizon!
                    }
                    else
                    {
                        locY = float.Parse(pair[1]) + groundReader;
                        locX = float.Parse(pair[0]);
                    }

                    if (pair.Count() > 2) { locZ = float.Parse(pair[2]); }
                    thePath.Add(new Vector3(locX, locY, locZ));
                }

                // Each copy spawns at (int)(enemyCounter * 30 + thisSpawnOffset * k). For example,
                // counter 3, offset 20 and k 2 give 130. A multiplicity of 0 or less spawns
                // nothing, but the entry's two lines are still consumed.
                for (int k = 0; k < thisEnemyMultiMult; k++)
                {
                    // Each copy gets its own list, so copies never share one path List.
                    List<Vector3> newPath = new List<Vector3>();
                    foreach (Vector3 item in thePath)
                    {
                        newPath.Add(new Vector3(item.X, item.Y, item.Z));
                    }
                    // Actually make the enemy...
                    Enemies tempEnemy;
                    tempEnemy = new EnemyConverter().Synthesize(
                        theName,
                        x,
                        y,
                        finalString,
                        killWithPlayer,     // If an enemy is to disappear when Johnny dies...
                        newPath,
                        ref Sprites,
                        ref theObjectsList,
                        ref Events,
                        ref Johnny,
                        MovementTrack,
                        BGHeight,
                        ref myGameTime,
                        ref theEnemyList,
                        ref theControls,
                        ref theBackground);

                    // Set after Synthesize, so this overrides whatever Synthesize assigned.
                    tempEnemy.dieAfterPath = thisEnemyDies;   // Modified this in order to make platforms die when their enemy dies.

                    // Put it in its item...
                    newEnemyList.Add(new ListedEnemyItem(tempEnemy,
                        (int)(enemyCounter * 30 + thisSpawnOffset * k)));

                    // Add in the ID , -1 is used as place holder, making it myself because its useless
                    newEnemyList[newEnemyList.Count - 1].enemy.ID = -1;
                }
            }
            return newEnemyList;
        }
        #endregion
    }
}
