/*
 * Word-wraps a list of lines in place to a pixel width measured with the given SpriteFont. Words
 * that don't fit are carried to the start of the next line, and lines are appended when the last
 * one overflows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class TextSplitter
    {
        public void StringSplitter(ref List<string> Strings, SpriteFont theFont, int LinePixelLength)
        {
            int lineLength = 0;
            string overflow = string.Empty;
            char[] separators = new char[] { ' ' };

            for (int i = 0; i < Strings.Count; i++)
            {
                string line = string.Empty;
                if (overflow.Length > 0)
                {
                    Strings[i] = Strings[i].Insert(0, overflow);
                    overflow = string.Empty;
                }

                string[] words = Strings[i].Split(separators);
                Strings[i] = string.Empty;

                // Each pass rebuilds the line from the first word up to wordCount. The last line
                // that still fits is kept, and every word from the first one that breaks the width
                // goes to overflow; e.g. if "aa bb" fits and "aa bb cc" does not, the line is "aa
                // bb" and overflow is "cc ".
                for (int wordCount = 0; wordCount < words.Count(); wordCount++)
                {
                    line = words[0];
                    for (int k = 1; k <= wordCount; k++)
                    {
                        line = line + " " + words[k];
                    }

                    lineLength = (int)theFont.MeasureString(line).X;
                    if (lineLength > LinePixelLength)
                    {
                        for (int k = wordCount; k < words.Count(); k++)
                        {
                            overflow = overflow + words[k] + " ";
                        }
                        break;
                    }

                    Strings[i] = line;
                    line = string.Empty;
                }

                // Adding an empty line makes the loop run once more, since Count is rechecked, to
                // wrap the overflow. If the last line took no word at all, the overflow is
                // appended below instead.
                if (overflow.Length > 0 && i == Strings.Count - 1 && Strings[i].Length > 0)
                {
                    Strings.Add(string.Empty);
                }
            }

            if (overflow.Length > 0)
            {
                Strings.Add(overflow.TrimEnd());
            }
        }
    }
}
