/*
 * Builds a foreground Background from a map text file. It skips the header and the
 * background-module block, then parses one TileGroup per line. The groups, a blank Width by Height
 * map, the triggers and the events are then handed to the Background constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class ForerGroundReader
    {
        public Background ReadIn(string filename, TileLoader theTiles, int Width, int Height, GraphicsDeviceManager graphics, ref List<Trigger> Triggers, EventHolder Events)
        {
            List<TileGroup> Groups = new List<TileGroup>();
            int[,] theMap = new Background().BlankMap(Width, Height);

            StreamReader sr;
            string line;

            Stream theStream = TitleContainer.OpenStream("Content\\MapFiles\\" +filename + ".txt");
            sr = new StreamReader(theStream);

            // Separators are not merged, so a comma followed by a space yields an empty token, and
            // the int.Parse that reads it throws FormatException.
            char[] parser = { ' ', ',', ':', '\t' };
            string[] strings;

            sr.ReadLine();
            line = sr.ReadLine();
            strings = line.Split(parser);

            int bgmodNum = int.Parse(strings[0]);
            // A module count n covers 2n lines plus 2 more; for example, a count of 3 skips 8
            // lines before the group count.
            bgmodNum = (bgmodNum * 2) + 2;
            for (int i = 0; i < bgmodNum; i++)
            {
                sr.ReadLine();
            }

            line = sr.ReadLine();
            strings = line.Split(parser);
            int groupnum = int.Parse(strings[0]);

            for (int i = 0; i < groupnum; i++)
            {
                List<int> Layers = new List<int>();
                line = sr.ReadLine();
                strings = line.Split(parser);
                // Tokens are x, y, width and height, followed by width*height layer ids. layernum
                // is the index just past the ids; for example, a 2 by 2 group has ids at indexes 4
                // to 7 and layernum 8.
                int layernum = int.Parse(strings[2]) * int.Parse(strings[3]) + 4;
                for (int j = 4; j < layernum; j++)
                {
                    Layers.Add(int.Parse(strings[j]));
                }
                bool toggle;
                // The token at index layernum is parsed only when there are more than layernum+1
                // tokens. A 2 by 2 line with 9 tokens therefore gets true, and it needs a tenth
                // token before index 8 is read.
                if (strings.Length > layernum + 1)
                {
                    toggle = bool.Parse(strings[layernum]);
                }
                else
                {
                    toggle = true;
                }

                // The stored y is one less than the value in the file.
                Groups.Add(new TileGroup(new Vector2(int.Parse(strings[0]), int.Parse(strings[1]) - 1), int.Parse(strings[2]), int.Parse(strings[3]), Layers, toggle));
            }

            Background forGround = new Background(theTiles, theMap, Groups, graphics, ref Triggers, Events);

            return forGround;
        }
    }
}
