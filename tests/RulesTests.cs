/*
 * Checks the game's rules apart from the form: DataLayer's cell levels, off-board reads and drop
 * count, and Highscore's ranking, entry test, saving and reading. Each Highscore test uses a fresh
 * temp file name, so none touches the game's highscore.txt.
 */
using System;
using System.IO;
using Xunit;

namespace _winmob__ToxicBubbles
{
    public class DataLayerTests
    {
        [Fact]
        public void RaisingPastFourBurstsAndEmptiesTheCell()
        {
            DataLayer data = new DataLayer();
            data.Init(6, 6);
            // IncreaseState returns 0 while the cell grows from 0 to 4.
            for (int i = 0; i < 4; i++) Assert.Equal(0, data.IncreaseState(1, 1));
            Assert.Equal(4, data.GetDataAtPoint(1, 1));
            // The fifth raise returns 1 and empties the cell; MainForm.Raise scores on this 1.
            Assert.Equal(1, data.IncreaseState(1, 1));
            Assert.Equal(0, data.GetDataAtPoint(1, 1));
        }

        [Fact]
        public void OutOfRangeReadsMinusOneAndIsNotRaised()
        {
            DataLayer data = new DataLayer();
            data.Init(6, 6);
            Assert.Equal(-1, data.GetDataAtPoint(-1, 0));
            Assert.Equal(-1, data.GetDataAtPoint(0, -1));
            Assert.Equal(-1, data.GetDataAtPoint(6, 0));
            Assert.Equal(-1, data.GetDataAtPoint(0, 6));
            // An off-board raise returns 0, so it never scores or starts shots.
            Assert.Equal(0, data.IncreaseState(6, 0));
            Assert.Equal(0, data.IncreaseState(0, 6));
        }

        [Fact]
        public void SetDropsBelowOneReportsNoDropsLeft()
        {
            DataLayer data = new DataLayer();
            // SetDrops returns 0 while at least one drop is left and -1 at zero; MainForm.Tap
            // turns the -1 into noDrops. The zero is still stored.
            Assert.Equal(0, data.SetDrops(1));
            Assert.Equal(-1, data.SetDrops(0));
            Assert.Equal(0, data.GetDrops());
        }
    }

    public class HighscoreTests
    {
        static Highscore Empty(string file)
        {
            Highscore highscore = new Highscore();
            highscore.SetFileName(file);
            // Read returns -1 for a file that does not exist, leaving the table empty.
            Assert.Equal(-1, highscore.Read());
            return highscore;
        }

        static string Missing()
        {
            // A new GUID gives a name no file has yet.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        }

        [Fact]
        public void UpdateKeepsHighestFirstAndPutsATieAboveTheOlder()
        {
            Highscore highscore = Empty(Missing());
            highscore.Update("a", 3);
            highscore.Update("b", 5);
            highscore.Update("c", 3);
            highscore.Update("zero", 0);
            // b has the top score. c ties a at 3 but was entered later, so it ranks above a. A
            // score of 0 is never entered, so slot 3 stays null.
            Assert.Equal(new[] { "b", "c", "a", null }, new[] { highscore.GetNameAt(0), highscore.GetNameAt(1), highscore.GetNameAt(2), highscore.GetNameAt(3) });
            Assert.Equal(3, highscore.GetScoreAt(1));
        }

        [Fact]
        public void CheckScoreRefusesZeroAndWhatAFullTableDoesNotTake()
        {
            Highscore highscore = Empty(Missing());
            Assert.False(highscore.CheckScore(0));
            // Fills all five slots with 10 down to 6. A 5 would not rank, while 6 equals the
            // lowest and is taken.
            for (int s = 10; s > 5; s--) highscore.Update("n" + s, s);
            Assert.False(highscore.CheckScore(5));
            Assert.True(highscore.CheckScore(6));
        }

        [Fact]
        public void SaveAndReadKeepTheTopFive()
        {
            string file = Missing();
            Highscore highscore = Empty(file);
            for (int s = 1; s <= 6; s++) highscore.Update("n" + s, s);
            // Six scores are entered but only the best five are saved: n6 down to n2, with 2 in
            // the last slot.
            Assert.Equal(0, highscore.Save());
            Highscore read = new Highscore();
            read.SetFileName(file);
            Assert.Equal(0, read.Read());
            Assert.Equal(5, read.GetReadSize());
            Assert.Equal("n6", read.GetNameAt(0));
            Assert.Equal(2, read.GetScoreAt(4));
            File.Delete(file);
        }

        [Fact]
        public void ReadKeepsAScoreAboveSixteenBitsAndStopsAtABadOne()
        {
            string file = Missing();
            // 40000 is above the 16-bit limit of 32767 and is kept whole. Bob's score is not a
            // number, so reading stops there and Cid is never read, yet Read still returns 0.
            File.WriteAllText(file, "Ann\n40000\nBob\nabc\nCid\n3\n");
            Highscore read = new Highscore();
            read.SetFileName(file);
            Assert.Equal(0, read.Read());
            Assert.Equal(1, read.GetReadSize());
            Assert.Equal(40000, read.GetScoreAt(0));
            File.Delete(file);
        }
    }
}
