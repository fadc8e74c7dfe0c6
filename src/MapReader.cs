/*
 * Loads tile maps from text files in the content folder into integer grids indexed [row, column],
 * and defines a serializable record of a shop item's save state. Each map file starts with a width
 * line and a height line. The one-argument ReadIn reads the first grid after these and stamps
 * multi-tile pieces into the cells they cover. The two-argument ReadIn skips that grid and one
 * more line, then reads a second grid of the same size without expanding anything.
 */
using System;
using System.IO; //for readin text
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;


namespace JohnnyOutlaw
{
    /// <summary>
    /// Save-state flags for one shop item, identified by its ShopItemType.
    /// </summary>
    [Serializable]
    public struct ItemSaveData
    {
        public ShopItemType ThisItem;
        public bool Locked;
        public bool Sold;
        public bool TempSold;
        public ItemSaveData(ShopItemType ID, bool isLocked, bool isSold, bool isTempSold)
        {
            ThisItem = ID;
            Locked = isLocked;
            Sold = isSold;
            TempSold = isTempSold;
        }
    }

    class MapReader
    {
        public int[,] ReadIn(string filename)
        {
            StreamReader map;
            string fileLine;

            // The file is opened through TitleContainer, so filename is a name under
            // Content\MapFiles without the .txt extension.
            Stream fileStream = TitleContainer.OpenStream("Content\\MapFiles\\" + filename + ".txt");
            map = new StreamReader(fileStream);
            fileLine = map.ReadLine();
            // Values may be separated by a space, comma, period, colon or tab, but only one
            // separator may sit between two values, since adjacent separators give an empty token
            // that Convert.ToInt32 rejects.
            char[] character = { ' ', ',', '.', ':', '\t' };
            string[] tokens = fileLine.Split(character);
            // Only the first token of each header line is read, so anything after the width or
            // height on that line is ignored.
            int maxValueX = Convert.ToInt32(tokens[0]);
            fileLine = map.ReadLine();
            tokens = fileLine.Split(character);
            int maxValueY = Convert.ToInt32(tokens[0]);
            int x, y;
            // Rows come first: each of the maxValueY lines must hold at least maxValueX values,
            // which fill mapNumbers[y, x].
            int[,] mapNumbers = new int[maxValueY, maxValueX];
            for (y = 0; y < maxValueY; y++)
            {
                fileLine = map.ReadLine();
                tokens = fileLine.Split(character);
                for (x = 0; x < maxValueX; x++)
                {
                    mapNumbers[y, x] = Convert.ToInt32(tokens[x]);
                }
            }

            //multi-block checker
            for (y = 0; y < maxValueY; y++)
            {
                for (x = 0; x < maxValueX; x++)
                {
                    // Codes 66, 67 and 68 mark the top-left cell of a multi-tile piece, and the
                    // piece's other cells are overwritten row by row with consecutive codes; e.g.
                    // a 66 at [2,5] sets [2,6]=81, [3,5]=82 and [3,6]=83. The filled codes (81 to
                    // 125) are never 66 to 68, so the row-major scan does not trigger again on
                    // them. A piece must fit inside the grid, or the writes go out of range.
                    if (mapNumbers[y, x] == 66)//2x2
                    {
                        mapNumbers[y, x + 1] = 81;
                        mapNumbers[y + 1, x] = 82;
                        mapNumbers[y + 1, x + 1] = 83;
                    }
                    else if (mapNumbers[y, x] == 67)//2x4
                    {
                        mapNumbers[y, x + 1] = 84;
                        mapNumbers[y, x + 2] = 85;
                        mapNumbers[y, x + 3] = 86;
                        mapNumbers[y + 1, x] = 87;
                        mapNumbers[y + 1, x + 1] = 88;
                        mapNumbers[y + 1, x + 2] = 89;
                        mapNumbers[y + 1, x + 3] = 90;
                    }
                    else if (mapNumbers[y, x] == 68)//4x9
                    {
                        mapNumbers[y, x + 1] = 91;
                        mapNumbers[y, x + 2] = 92;
                        mapNumbers[y, x + 3] = 93;
                        mapNumbers[y, x + 4] = 94;
                        mapNumbers[y, x + 5] = 95;
                        mapNumbers[y, x + 6] = 96;
                        mapNumbers[y, x + 7] = 97;
                        mapNumbers[y, x + 8] = 98;
                        mapNumbers[y + 1, x] = 99;
                        mapNumbers[y + 1, x + 1] = 100;
                        mapNumbers[y + 1, x + 2] = 101;
                        mapNumbers[y + 1, x + 3] = 102;
                        mapNumbers[y + 1, x + 4] = 103;
                        mapNumbers[y + 1, x + 5] = 104;
                        mapNumbers[y + 1, x + 6] = 105;
                        mapNumbers[y + 1, x + 7] = 106;
                        mapNumbers[y + 1, x + 8] = 107;
                        mapNumbers[y + 2, x] = 108;
                        mapNumbers[y + 2, x + 1] = 109;
                        mapNumbers[y + 2, x + 2] = 110;
                        mapNumbers[y + 2, x + 3] = 111;
                        mapNumbers[y + 2, x + 4] = 112;
                        mapNumbers[y + 2, x + 5] = 113;
                        mapNumbers[y + 2, x + 6] = 114;
                        mapNumbers[y + 2, x + 7] = 115;
                        mapNumbers[y + 2, x + 8] = 116;
                        mapNumbers[y + 3, x] = 117;
                        mapNumbers[y + 3, x + 1] = 118;
                        mapNumbers[y + 3, x + 2] = 119;
                        mapNumbers[y + 3, x + 3] = 120;
                        mapNumbers[y + 3, x + 4] = 121;
                        mapNumbers[y + 3, x + 5] = 122;
                        mapNumbers[y + 3, x + 6] = 123;
                        mapNumbers[y + 3, x + 7] = 124;
                        mapNumbers[y + 3, x + 8] = 125;
                    }
                }
            }

            return mapNumbers; //passes mapdata back
        }
        public int[,] ReadIn(string filename, bool Foreground)
        {
            StreamReader map;
            string fileLine;

            Stream fileStream = TitleContainer.OpenStream("Content\\MapFiles\\" + filename + ".txt");
            map = new StreamReader(fileStream);

            fileLine = map.ReadLine();
            char[] character = { ' ', ',', '.', ':', '\t' };
            string[] tokens = fileLine.Split(character);
            int maxValueX = Convert.ToInt32(tokens[0]);
            fileLine = map.ReadLine();
            tokens = fileLine.Split(character);
            int maxValueY = Convert.ToInt32(tokens[0]);
            int i = maxValueY + 1;
            for (int j = 0; j < i; j++)
            {
                map.ReadLine();
            }
            int x, y;
            int[,] mapNumbers = new int[maxValueY, maxValueX];
            for (y = 0; y < maxValueY; y++)
            {
                fileLine = map.ReadLine();
                tokens = fileLine.Split(character);
                for (x = 0; x < maxValueX; x++)
                {
                    mapNumbers[y, x] = Convert.ToInt32(tokens[x]);
                }
            }
            return mapNumbers; //passes mapdata back
        }
    }
}
