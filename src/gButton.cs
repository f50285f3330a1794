/*
 * Draws a custom push button from two bitmaps. It stretches the off image over the client area
 * normally and the on image while the mouse is held down, then draws the control's Text centred on
 * top. SetBitmaps must be called before the first paint, because OnPaint draws whichever bitmap
 * matches the pressed state. Mouse down and mouse up flip the pressed flag and invalidate the
 * control so it repaints.
 */
using System.Windows.Forms;
using System.Drawing;

namespace _winmob__ToxicBubbles
{
    class gButton : Control
    {
        Bitmap offBmp;
        Bitmap onBmp;
        /// <summary>
        /// 0 while released, 1 while pressed.
        /// </summary>
        int is_pushed;
        Pen pen;
        SolidBrush back_brush;
        SolidBrush font_brush;
        Font font;
        public gButton()
        {
            pen = new Pen(Color.Blue);
            back_brush = new SolidBrush(Color.LightBlue);
            font = new Font("ToxicBubblesFont", 13, FontStyle.Bold);
            font_brush = new SolidBrush(Color.Black);
        }

        public void SetBitmaps(string on, string off)
        {
            offBmp = new Bitmap(off);
            onBmp = new Bitmap(on);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The text is measured on each paint so it can be centred.
            SizeF tS = e.Graphics.MeasureString(Text, font);
            if (is_pushed == 0)
            {
                e.Graphics.DrawImage(offBmp, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height),
                                   new Rectangle(0, 0, offBmp.Width, offBmp.Height),
                                   GraphicsUnit.Pixel);
            }
            else
            {
                e.Graphics.DrawImage(onBmp, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height),
                                  new Rectangle(0, 0, onBmp.Width, onBmp.Height),
                                  GraphicsUnit.Pixel);
            }
            // Centring uses the control's full size; for example, a 100-wide control with 40-wide
            // text starts drawing at x = 30.
            e.Graphics.DrawString(Text, font, font_brush, 
                Width/2 - tS.Width/2, Height/2 - tS.Height/2);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            is_pushed = 0;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            is_pushed = 1;
            Invalidate();
        }

        /// <summary>
        /// Left empty so the default background erase is skipped; the stretched bitmap covers the
        /// whole client area anyway.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }
    }
}
