/*
 * Draws its Text centred in the control in bold dark-green Tahoma, measuring the string on each
 * paint to place it; unlike gButton, it keeps the default background painting.
 */
using System.Windows.Forms;
using System.Drawing;

namespace _winmob__ToxicBubbles
{
    class gLabel : Control
    {
        Font font;
        SolidBrush font_brush;

        public gLabel()
        {
            font = new Font("Tahoma", 11, FontStyle.Bold);
            font_brush = new SolidBrush(Color.DarkGreen);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SizeF tS = e.Graphics.MeasureString(Text,font);
            // With a Width of 120 and text 80 wide, drawing starts at x = 20.
            e.Graphics.DrawString(Text, font, font_brush, Width / 2 - tS.Width / 2, Height / 2 - tS.Height / 2);
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }
    }
}
