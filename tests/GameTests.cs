/*
 * Plays short scripted games on a real MainForm. Each test resets the grid with Init, builds
 * chosen cells to set levels and taps cell centres. It then calls MoveShots by hand until the
 * shots settle, and checks drops, score, level, game-over state and the score file.
 */
using System;
using System.IO;
using Xunit;

namespace _winmob__ToxicBubbles
{
    // Drives the form's own tap and tick code; the real timer never ticks without a message loop.
    public class GameTests
    {
        /// <summary>
        /// Each IncreaseState call adds one level to a cell that starts empty. Levels stay in 1 to
        /// 4, since a fifth raise would burst.
        /// </summary>
        static void SetLevel(DataLayer data, int x, int y, int level)
        {
            for (int i = 0; i < level; i++) data.IncreaseState(x, y);
        }

        static void Settle(MainForm form)
        {
            // The cap of 20 ticks ends the loop even if a shot never settled; a shot leaves the
            // 6-cell board in at most 6 moves.
            for (int i = 0; i < 20 && form.bullets.Exists(b => b.state == 1); i++) form.MoveShots();
        }

        static void Tap(MainForm form, int x, int y)
        {
            // Adding 20 taps the middle of the 40-pixel cell, which Tap divides back to x, y.
            form.Tap(x * 40 + 20, y * 40 + 20);
        }

        [Fact]
        public void NewGameDealsAFullBoardWithTenDrops()
        {
            using (MainForm form = new MainForm())
            {
                // The tap changes the board, drops and score, so the asserts show NewGame resets
                // them.
                Tap(form, 0, 0);
                form.NewGame();
                Assert.Equal(10, form.data.GetDrops());
                Assert.Equal(1, form.level);
                Assert.Equal(0, form.score);
                for (int x = 0; x < 6; x++)
                    for (int y = 0; y < 6; y++)
                        Assert.InRange(form.data.GetDataAtPoint(x, y), 0, 4);
            }
        }

        [Fact]
        public void TapSpendsADropAndRaisesTheBubbleButNotOffTheBoard()
        {
            using (MainForm form = new MainForm())
            {
                // Clears the board dealt by the constructor, so only the cells set below hold
                // bubbles. The drop count still starts at ten here.
                form.data.Init(6, 6);
                SetLevel(form.data, 1, 2, 2);
                Tap(form, 1, 2);
                Assert.Equal(3, form.data.GetDataAtPoint(1, 2));
                Assert.Equal(9, form.data.GetDrops());
                // Pixel (100,250) is cell (2,6), below the board, so no drop is spent.
                form.Tap(100, 250);
                Assert.Equal(9, form.data.GetDrops());
            }
        }

        [Fact]
        public void BurstSendsShotsThatRaiseNeighboursAndChain()
        {
            using (MainForm form = new MainForm())
            {
                form.data.Init(6, 6);
                SetLevel(form.data, 2, 2, 4);
                SetLevel(form.data, 2, 4, 4);
                SetLevel(form.data, 4, 2, 1);
                SetLevel(form.data, 5, 5, 1);
                Tap(form, 2, 2);
                Assert.Equal(4, form.bullets.FindAll(b => b.state == 1).Count);
                // Shots are still flying, so this tap is ignored: (5,5) stays at 1 and no drop is
                // spent, which is why drops end at 9.
                Tap(form, 5, 5);
                Assert.Equal(1, form.data.GetDataAtPoint(5, 5));
                // On tick two the right shot hits (4,2) and raises it 1 to 2, while the down shot
                // bursts (2,4) for the second point; none of the new shots reaches (5,5).
                Settle(form);
                Assert.Equal(0, form.data.GetDataAtPoint(2, 2));
                Assert.Equal(2, form.data.GetDataAtPoint(4, 2));
                Assert.Equal(0, form.data.GetDataAtPoint(2, 4));
                // The chained burst at (2,4) sent a shot right along row 4 and one down to (2,5).
                Assert.Equal(2, form.score);
                Assert.Equal(9, form.data.GetDrops());
                // (4,2) and (5,5) still hold bubbles, so no new level is dealt.
                Assert.Equal(1, form.level);
            }
        }

        [Fact]
        public void ClearedBoardOnTheLastDropDealsTheNextLevel()
        {
            using (MainForm form = new MainForm())
            {
                form.data.Init(6, 6);
                SetLevel(form.data, 3, 3, 4);
                // The tap spends the only drop and sets noDrops. Once the four shots leave the
                // empty board, CheckBoard finds it clear and deals level 2 instead of ending the
                // game.
                form.data.SetDrops(1);
                Tap(form, 3, 3);
                Settle(form);
                Assert.Equal(2, form.level);
                Assert.Equal(10, form.data.GetDrops());
                Assert.False(form.gameOver);
            }
        }

        [Fact]
        public void GameOverEntersTheScoreInTheFile()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "highscore.txt");
            // The constructor reads highscore.txt from the base directory, so this file seeds the
            // table with Bob at 5.
            File.WriteAllText(file, "Bob\n5\n");
            using (MainForm form = new MainForm())
            {
                // Shown so nameBox.Visible can read true; WinForms reports a child as hidden while
                // its form is not visible.
                form.Show();
                form.data.Init(6, 6);
                SetLevel(form.data, 0, 0, 4);
                SetLevel(form.data, 5, 5, 1);
                form.data.SetDrops(2);
                Tap(form, 0, 0);
                // The shots from (0,0) run along row 0 and column 0 and leave without reaching
                // (5,5). One drop is left, so the game goes on.
                Settle(form);
                Assert.False(form.gameOver);
                // Spends the last drop and raises (5,5) from 1 to 2 without a burst, so no shots
                // fly and CheckBoard ends the game at once.
                Tap(form, 5, 5);
                Assert.True(form.gameOver);
                // Ignored after game over, so the cell stays at 2.
                Tap(form, 5, 5);
                Assert.Equal(2, form.data.GetDataAtPoint(5, 5));
                Assert.True(form.nameBox.Visible);
                form.nameBox.Text = "Ann";
                form.SaveScore();
            }
            Highscore highscore = new Highscore();
            highscore.SetFileName(file);
            // Read returns 0 when the file loads; Ann at 1 ranks below Bob at 5.
            Assert.Equal(0, highscore.Read());
            Assert.Equal("Bob", highscore.GetNameAt(0));
            Assert.Equal("Ann", highscore.GetNameAt(1));
            Assert.Equal(1, highscore.GetScoreAt(1));
            File.Delete(file);
        }
    }
}
