/*
 * A word placed on a grid: equality uses only orientation and text, and character positions map to
 * flat grid indices.
 */
using System;
using System.Runtime.CompilerServices;

public class Word
{
    private int orientation;
    private string word;
    private int headIndex;
    private int width;
    private int height;

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is Word))
        {
            return false;
        }

        Word w = (Word)obj;

        return this.orientation == w.orientation && this.word.Equals(w.word);
    }

    public int mapPositiionFromCharPosition(int i)
    {
        int ret;

        // Orientation 0 steps one cell per character, any other steps one row of width; e.g. head
        // 12, width 5, i 2 gives 14 or 22.
        if (orientation == 0)
        {
            ret = headIndex + i;
        }
        else
        {
            ret = headIndex + width * i;
        }
        return ret;
    }

}
