/*
 * Reads a map's placeable objects from a text file under Content\MapFiles. The file is read line
 * by line. Three leading sections are skipped using the counts they declare. Each object then
 * comes from two lines, is built by ObjectConverter.Synthesize and is appended to theObjectList
 * with its list index as its ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class ObjectReader
    {
        public void ReadIn(string filename, ref List<HitObjects> theObjectList, ref List<HitObjects> AddedObjects, ref SpriteHolder Sprites, ref EventHolder Events, ref Player Johnny, ref List<Enemies> theEnemies, int BGHeight, ref Controls theControls, ref MyGameTime myGameTime, ref List<CheckPoint> CPlist, ref Background theBackground)
        {

            var s = TitleContainer.OpenStream("Content\\MapFiles\\" + filename + ".txt");
            StreamReader sr = new StreamReader(s);
            char[] delimiters = { ' ', ',', ':', '\t' };



            sr.ReadLine();
            // A missing line makes ReadLine return null, and Split then throws. A non-numeric
            // count makes int.Parse throw.
            string line = sr.ReadLine();
            string[] words = line.Split(delimiters);
            int source = (int.Parse(words[0]));

            // Each source entry takes two lines, plus two fixed lines. For a count of 3 this skips
            // 8 lines.
            int num = source * 2 + 2;
            for (int i = 0; i < num; i++)
            {
                sr.ReadLine();
            }

            line = sr.ReadLine();
            words = line.Split(delimiters);
            int ethanims = (int.Parse(words[0]));

            for (int i = 0; i < ethanims; i++)
            {
                sr.ReadLine();
            }

            // This header line is skipped before the background frame count. Each frame then spans
            // two lines.
            sr.ReadLine();
            line = sr.ReadLine();
            words = line.Split(delimiters);
            int bgframes = (int.Parse(words[0]));

            for (int i = 0; i < bgframes * 2; i++)
            {
                sr.ReadLine();
            }

            sr.ReadLine();
            line = sr.ReadLine();
            words = line.Split(delimiters);
            int itemNum = int.Parse(words[0]);
            for (int i = 0; i < itemNum; i++)
            {
                // The first line of a record holds a type name, two integers and an optional
                // fourth field. The next line holds the x and y location.
                line = sr.ReadLine();
                words = line.Split(delimiters);
                string Type = words[0];
                int Value1 = int.Parse(words[1]);
                int Value2 = int.Parse(words[2]);
                string Value3;
                // A trailing delimiter makes Split return an empty extra entry, so Value3 can be
                // an empty string instead of null.
                if (words.Count() > 3)
                {
                    Value3 = words[3];
                }
                else { Value3 = null; }
                line = sr.ReadLine();
                words = line.Split(delimiters);
                Vector2 Location = new Vector2(float.Parse(words[0]), float.Parse(words[1]));

                theObjectList.Add(new ObjectConverter().Synthesize(Type, Value1, Value2, Value3, Location, ref Sprites, BGHeight, ref Events, ref theEnemies, ref theObjectList, ref AddedObjects, ref Johnny, ref theControls, ref myGameTime, ref CPlist, ref theBackground));
                // The ID is the object's index in theObjectList right after it is added.
                theObjectList[theObjectList.Count - 1].ID = theObjectList.Count - 1;

            }
        }
    }
}
