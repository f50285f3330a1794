/*
 * Keeps a top-five table of names and scores in descending order, stored as a text file of
 * alternating name and score lines. SetFileName must be called before Read or Save. Read resets
 * every slot, then fills slots from the file until a line is missing or a score fails to parse.
 * CheckScore reports whether a score would enter the table. Update inserts it there, shifting
 * lower entries down and dropping the last one.
 */
using System;
using System.IO;

namespace _winmob__ToxicBubbles
{
    class Highscore
    {
        string file_name;
        int[] scores;
        string[] names;
        int hSize =5;
        StreamReader sr;
        StreamWriter sw;
        int readSize;
        public Highscore()
        {
            scores = new int[hSize];
            names = new string[hSize];
        }

        public int GetListLength()
        {
            return scores.Length;
        }

        public int Read()
        {
            try
            {
                for (int i = 0; i < hSize; i++)
                {
                    // A score of -1 marks an empty slot, so any positive score beats it in
                    // CheckScore and Update.
                    scores[i] = -1;
                    names[i] = null;
                }

                // A missing or unreadable file raises an IOException here and returns -1, leaving
                // every slot empty.
                sr = new StreamReader(file_name);
                readSize = 0;
                for (int i = 0; i < hSize; i++)
                {
                    try
                    {
                        names[i] = sr.ReadLine();
                        // A null name means the end of the file; a name with no following score
                        // line stays in names but is not counted.
                        if (names[i] == null) break;
                        string text = sr.ReadLine();
                        // A score that fails to parse or overflows stops reading, and that slot
                        // keeps its score of -1.
                        if (text != null) scores[i] = Int32.Parse(text);
                        else break;
                        readSize++;
                    }
                    catch (IOException)
                    {
                        break;
                    }
                    catch (FormatException)
                    {
                        break;
                    }
                    catch (OverflowException)
                    {
                        break;
                    }
                }
            }
            catch (IOException)
            {
                return -1;
            }
            sr.Close();
            // Returns -1 when no complete name/score pair was read, even if the file opened.
            if (readSize == 0) return -1;
            return 0;
        }


        public int Save()
        {
            try
            {
                sw = new StreamWriter(file_name, false);
                for (int i = 0; i < hSize; i++)
                {
                    try
                    {
                        if (names[i] != null) sw.WriteLine(names[i]);
                        // Writing stops at the first slot whose score is not positive, so empty
                        // slots are not written as scores.
                        if (scores[i] > 0) sw.WriteLine(scores[i]);
                        else break;
                    }
                    catch (IOException)
                    {
                        break;
                    }
                }
            }
            catch (IOException)
            {
                return -1;
            }
            sw.Close();
            return 0;
        }

        public int GetReadSize()
        {
            return readSize;
        }

        public int GetScoreAt(int i)
        {
            return scores[i];
        }
        public string GetNameAt(int i)
        {
            return names[i];
        }
        public void Update(string name, int current_score)
        {
            if (current_score > 0)
            {
                for (int i = 0; i < hSize; i++)
                {
                    // Inserts at the first slot the score meets or beats, so a tie goes above the
                    // existing entry; with 50,40,30,-1,-1, inserting 40 gives 50,40,40,30,-1.
                    if (current_score >= scores[i])
                    {
                        // Shifts the entries from the insertion point down one slot, overwriting
                        // the last entry.
                        for (int j = hSize - 1; j > i; j--)
                        {
                            scores[j] = scores[j - 1];
                            names[j] = names[j - 1];
                        }
                        scores[i] = current_score;
                        names[i] = name;
                        break;
                    }
                }
            }
        }

        public bool CheckScore(int current_score)
        {
            if (current_score > 0)
            {
                for (int i = 0; i < hSize; i++)
                {
                    // Uses the same rule as Update, so true means Update will place the score;
                    // scores of zero or below never qualify.
                    if (current_score >= scores[i])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void SetFileName(string fn)
        {
            file_name = fn;
        }
    }
}
