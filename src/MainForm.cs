/*
 * Runs a bubble game on a 6x6 grid of cells held by DataLayer, each cell at level 0 to 4. A tap
 * spends a drop and raises one cell. A cell raised past 4 bursts, scores a point and sends four
 * shots; the 100 ms timer moves them one cell per tick through MoveShots, and each raises the
 * first bubble it meets, so bursts can chain. CheckBoard runs after every tap and tick but acts
 * only once no shot flies: a clear board deals the next level, otherwise a spent last drop ends
 * the game. At game over, name entry appears if Highscore accepts the score, and SaveScore writes
 * it to highscore.txt and shows the table, which replaces the board and blocks taps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace _winmob__ToxicBubbles
{
    /// <summary>
    /// The game's window: the 6x6 board on top, the drops, score and level under it, then the
    /// buttons. Shots move one cell a timer tick; the score table is shown in place of the board.
    /// </summary>
    class MainForm : Form
    {
        /// <summary>
        /// Six 40-pixel cells fill the 240-pixel width; Tap and OnPaint both convert between pixels
        /// and cells with this size.
        /// </summary>
        const int cellSize = 40;
        // Directions 0 to 3: up, right, down, left.
        static readonly int[] dx = { 0, 1, 0, -1 };
        /// <summary>
        /// Screen y grows downward, so up is -1.
        /// </summary>
        static readonly int[] dy = { -1, 0, 1, 0 };

        internal DataLayer data;
        /// <summary>
        /// Pool of shots: state 1 is in flight and state 0 is free for reuse by Raise. NewGame
        /// empties it.
        /// </summary>
        internal List<Bullet> bullets;
        internal Highscore highscore;
        internal int score;
        internal int level;
        internal bool gameOver;
        /// <summary>
        /// Set when the last drop is spent. The game ends only after the shots settle with bubbles
        /// still on the board; a new level clears it.
        /// </summary>
        bool noDrops;
        bool showTable;
        /// <summary>
        /// Base directory for the score file and the button images.
        /// </summary>
        string dir;
        Timer timer;
        gLabel dropsLabel, scoreLabel, levelLabel, statusLabel;
        gLabel[] tableLabels;
        gButton okButton;
        internal TextBox nameBox;
        SolidBrush bubbleBrush, shotBrush;
        Pen gridPen;

        public MainForm()
        {
            Text = "Bubbles";
            ClientSize = new Size(240, 320);
            BackColor = Color.White;
            // Paints through an off-screen buffer, so the whole-form repaints on every tick don't
            // flicker.
            DoubleBuffered = true;
            bubbleBrush = new SolidBrush(Color.YellowGreen);
            shotBrush = new SolidBrush(Color.DarkRed);
            gridPen = new Pen(Color.Gainsboro);
            dir = AppDomain.CurrentDomain.BaseDirectory;

            highscore = new Highscore();
            highscore.SetFileName(Path.Combine(dir, "highscore.txt"));
            highscore.Read();

            dropsLabel = AddLabel(0, 240, 80);
            scoreLabel = AddLabel(80, 240, 80);
            levelLabel = AddLabel(160, 240, 80);
            statusLabel = AddLabel(0, 262, 100);
            // One label per table row, 40 pixels apart from y 20, laid over the board area that
            // OnPaint leaves blank while the table shows.
            tableLabels = new gLabel[highscore.GetListLength()];
            for (int i = 0; i < tableLabels.Length; i++)
            {
                tableLabels[i] = AddLabel(0, 20 + i * 40, 240);
            }
            nameBox = new TextBox();
            nameBox.Bounds = new Rectangle(102, 262, 80, 20);
            Controls.Add(nameBox);
            // Hidden by NewGame; shown with the name box only at game over.
            okButton = AddButton("OK", 186, 260, 52, 24, delegate { SaveScore(); });
            AddButton("New game", 2, 286, 116, 32, delegate { NewGame(); });
            AddButton("Scores", 122, 286, 116, 32, delegate { ShowTable(!showTable); });

            data = new DataLayer();
            bullets = new List<Bullet>();
            timer = new Timer();
            // Shots move one cell every 100 ms, ten cells a second.
            timer.Interval = 100;
            timer.Tick += delegate { MoveShots(); };
            // Must come last: NewGame uses data, bullets, the timer and every label, box and
            // button made above.
            NewGame();
        }

        gLabel AddLabel(int x, int y, int w)
        {
            gLabel l = new gLabel();
            l.Bounds = new Rectangle(x, y, w, 20);
            Controls.Add(l);
            return l;
        }

        gButton AddButton(string text, int x, int y, int w, int h, EventHandler click)
        {
            gButton b = new gButton();
            b.Text = text;
            b.Bounds = new Rectangle(x, y, w, h);
            b.SetBitmaps(Path.Combine(dir, "button_on.png"), Path.Combine(dir, "button_off.png"));
            b.Click += click;
            Controls.Add(b);
            return b;
        }

        internal void NewGame()
        {
            data.Init(6, 6);
            level = 1;
            data.Generate(level);
            score = 0;
            // Drops shots left from the last game, so Flying is false and taps are taken at once.
            bullets.Clear();
            noDrops = gameOver = false;
            statusLabel.Text = "";
            nameBox.Visible = okButton.Visible = false;
            ShowTable(false);
            // Restarts the timer that game over stopped.
            timer.Start();
            UpdateLabels();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Tap(e.X, e.Y);
        }

        /// <summary>
        /// A tap on a bubble spends a drop and raises it; taps off the board, while shots fly, over
        /// the table or after the game ended do nothing.
        /// </summary>
        internal void Tap(int px, int py)
        {
            // Integer division maps a pixel to its cell; for example pixel (100,250) gives cell
            // (2,6), below the board, where GetDataAtPoint reports -1.
            int x = px / cellSize;
            int y = py / cellSize;
            // An empty cell (level 0) passes this test, so a tap there still spends a drop and
            // raises the cell to 1.
            if (gameOver || showTable || Flying() || data.GetDataAtPoint(x, y) == -1) return;
            // SetDrops reports -1 once the count falls below one, so spending the last drop (1 to
            // 0) sets noDrops. The drop is spent before the raise, so a burst on the last drop can
            // still clear the board.
            noDrops = data.SetDrops(data.GetDrops() - 1) == -1;
            Raise(x, y);
            // If the tap started shots, CheckBoard returns at once and MoveShots repeats the check
            // every tick until they settle.
            CheckBoard();
            UpdateLabels();
        }

        /// <summary>
        /// A burst scores a point and starts four shots from the cell, reusing free ones.
        /// </summary>
        void Raise(int x, int y)
        {
            // IncreaseState gives 1 only when the cell bursts, and 0 for an off-board cell, so
            // only a burst scores and shoots.
            if (data.IncreaseState(x, y) != 1) return;
            score++;
            for (int d = 0; d < 4; d++)
            {
                Bullet b = bullets.Find(delegate(Bullet f) { return f.state == 0; });
                if (b == null)
                {
                    b = new Bullet();
                    bullets.Add(b);
                }
                b.x = x;
                b.y = y;
                b.direction = d;
                // Shots start on the burst cell; the first MoveShots call takes each to its
                // neighbour.
                b.state = 1;
            }
        }

        bool Flying()
        {
            return bullets.Exists(delegate(Bullet b) { return b.state == 1; });
        }

        /// <summary>
        /// Moves each shot in flight one cell; it ends off the board or on a bubble, which it raises.
        /// Shots started during this tick move from the next one.
        /// </summary>
        internal void MoveShots()
        {
            // A shot that stops this tick and is reused by Raise has already been moved in this
            // loop, and appended shots are not in this list, so new shots wait for the next tick.
            List<Bullet> flying = bullets.FindAll(delegate(Bullet b) { return b.state == 1; });
            if (flying.Count == 0) return;
            foreach (Bullet b in flying)
            {
                b.x += dx[b.direction];
                b.y += dy[b.direction];
                int v = data.GetDataAtPoint(b.x, b.y);
                // -1 means the shot left the board; 0 is an empty cell, which the shot passes
                // through.
                if (v == -1) b.state = 0;
                else if (v > 0)
                {
                    b.state = 0;
                    // A level-4 bubble bursts here and adds four more shots, chaining.
                    Raise(b.x, b.y);
                }
            }
            CheckBoard();
            UpdateLabels();
        }

        /// <summary>
        /// Once the shots have settled, a clear board deals the next level; otherwise, with no drops
        /// left, the game is over.
        /// </summary>
        void CheckBoard()
        {
            // The board is judged only once every shot has settled, since a flying shot can still
            // raise or burst a cell.
            if (Flying()) return;
            bool clear = true;
            for (int x = 0; x < data.GetWidth(); x++)
            {
                for (int y = 0; y < data.GetHeight(); y++)
                {
                    if (data.GetDataAtPoint(x, y) != 0) clear = false;
                }
            }
            if (clear)
            {
                level++;
                data.Generate(level);
                // Bursts on the last drop that clear the board lead here, not to game over.
                noDrops = false;
            }
            else if (noDrops)
            {
                gameOver = true;
                timer.Stop();
                statusLabel.Text = "Game over";
                // Name entry appears only if CheckScore accepts the score; a score of 0 is
                // refused.
                nameBox.Visible = okButton.Visible = highscore.CheckScore(score);
            }
        }

        internal void SaveScore()
        {
            highscore.Update(nameBox.Text, score);
            highscore.Save();
            nameBox.Visible = okButton.Visible = false;
            ShowTable(true);
        }

        void ShowTable(bool show)
        {
            showTable = show;
            for (int i = 0; i < tableLabels.Length; i++)
            {
                // The text is set even on hidden rows. A row is shown only if its score is above
                // 0, which hides empty slots.
                tableLabels[i].Text = highscore.GetNameAt(i) + " " + highscore.GetScoreAt(i);
                tableLabels[i].Visible = show && highscore.GetScoreAt(i) > 0;
            }
            // Repaints the child controls too, so the board comes back or goes away with the
            // table.
            Invalidate(true);
        }

        void UpdateLabels()
        {
            dropsLabel.Text = "Drops: " + data.GetDrops();
            scoreLabel.Text = "Score: " + score;
            levelLabel.Text = "Level: " + level;
            Invalidate(true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (showTable) return;
            for (int x = 0; x < data.GetWidth(); x++)
            {
                for (int y = 0; y < data.GetHeight(); y++)
                {
                    e.Graphics.DrawRectangle(gridPen, x * cellSize, y * cellSize, cellSize, cellSize);
                    // A bubble grows with its level; level 0 leaves the cell empty.
                    int size = 8 * data.GetDataAtPoint(x, y) + 6;
                    // Level 1 gives 14 pixels, centred at offset (40 - 14) / 2 = 13; level 4 gives
                    // 38, which still fits in the 40-pixel cell.
                    if (size > 6)
                    {
                        e.Graphics.FillEllipse(bubbleBrush, x * cellSize + (cellSize - size) / 2,
                            y * cellSize + (cellSize - size) / 2, size, size);
                    }
                }
            }
            foreach (Bullet b in bullets)
            {
                if (b.state == 1)
                {
                    // The 6-pixel dot starts at 17, so its centre is at 20, the middle of the
                    // cell.
                    e.Graphics.FillEllipse(shotBrush, b.x * cellSize + 17, b.y * cellSize + 17, 6, 6);
                }
            }
        }
    }
}
