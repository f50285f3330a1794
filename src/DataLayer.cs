/*
 * Stores a width-by-height grid of cell states from 0 to 4, along with a count of drops. Init must
 * run before any grid access, because the constructor only sets a 6x6 size and does not allocate
 * the array. Generate then fills every cell at random and resets drops to 10.
 */
using System;

namespace _winmob__ToxicBubbles
{
    class DataLayer
    {
        int[,] data;
        int width;
        int height;
        int drops;

        public DataLayer()
        {
            width = height = 6;
        }

        public void Init(int w, int h)
        {
            width = w;
            height = h;
            data = new int[w, h];
        }

        public int GetWidth()
        {
            return width;
        }

        public int GetHeight()
        {
            return height;
        }

        public int GetDataAtPoint(int x, int y)
        {
            // Coordinates outside the grid on any side return -1 instead of throwing.
            if ((x < 0) || (y < 0)) return -1;
            if ((x >= width) || (y >= height)) return -1;
            return data[x, y];
        }

        public int IncreaseState(int x, int y)
        {
            if ((x >= width) || (y >= height))
            {
                return 0;
            }
            data[x, y]++;
            // Cells cycle through 0..4, so incrementing a 4 gives 5, which wraps to 0 and returns
            // 1 to signal the overflow.
            if (data[x, y] > 4)
            {
                data[x, y] = 0;
                return 1;
            }
            return 0;
        }

        public void Generate(int level)
        {
            Random rand = new Random();

            drops = 10;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // rand.Next(5) yields 0 to 4, the same range that IncreaseState keeps.
                    data[i, j] = rand.Next(5);
                }
            }
        }

        public int GetDrops()
        {
            return drops;
        }

        public int SetDrops(int d)
        {
            drops = d;
            // Drops are stored even when the value is below 1, and in that case -1 is returned.
            if (drops < 1)
            {
                return -1;
            }
            return 0;
        }
    }
}
