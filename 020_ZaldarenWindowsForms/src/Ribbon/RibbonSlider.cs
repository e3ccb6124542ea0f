/*
 * A zoom slider for the ribbon that draws flat minus and plus glyphs and a small round thumb in
 * the status bar text colour. Layout places a 16 pixel square hit area at each end of the content,
 * and each mouse move records which area the pointer is over. A left press on an area steps the
 * value by one and starts a repeat timer, and the press is not passed to the base. The timer waits
 * 500 ms, then repeats every 100 ms until the mouse button is released. When no tooltip is set, a
 * Zoom tooltip is created on first read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public class RibbonSlider : Slider
    {
        enum ButtonType
        {
            None,
            Minus,
            Plus
        }

        Rectangle minusrect = Rectangle.Empty;
        Rectangle plusrect = Rectangle.Empty;


        /// <summary>
        /// Holds the area under the pointer as of the last mouse move. Mouse down reads this value
        /// instead of hit-testing again.
        /// </summary>
        RibbonSlider.ButtonType button;
        protected bool draggingslider;

        Timer timer;

        /// <summary>
        /// The timer is created on first use with its Tick handler attached, so a slider whose
        /// glyphs are never pressed never allocates one.
        /// </summary>
        private Timer Timer
        {
            get
            {
                if (timer is null)
                {
                    timer = new Timer();
                    timer.Tick += timer_Tick;
                }
                return timer;
            }
        }





        /// <summary>
        /// Stays false until the first tick after a press, which marks the switch from the initial
        /// delay to the fast repeat interval.
        /// </summary>
        bool timerRunning;

        const int InitialTimerTickDuration = 500;
        const int RunningTimerTickDuration = 100;


        const int GlyphRectWidth = 16;

        /// <summary>
        /// Holding the plus glyph steps at the press, again after 500 ms, then every 100 ms, that
        /// is at 0, 500, 600, 700 ms and so on.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!timerRunning)
            {

                timerRunning = true;

                timer.Interval = RunningTimerTickDuration;
            }


            if (button == ButtonType.Minus)
            {
                ZoomOut();
            }
            else if (button == ButtonType.Plus)
            {
                ZoomIn();
            }
        }

        protected override void LayoutCore()
        {
            base.LayoutCore();

            Rectangle bounds = this.ContentBounds;
            // The -8 offset is half the glyph width, so each square is centred vertically on the
            // content.
            minusrect = new Rectangle(bounds.X, (bounds.Y + (bounds.Height / 2)) - 8, GlyphRectWidth, GlyphRectWidth);
            plusrect = new Rectangle((bounds.Right - GlyphRectWidth), (bounds.Y + (bounds.Height / 2)) - 8, GlyphRectWidth, GlyphRectWidth);
        }

        protected override void DrawMinusGlyph(RenderingContext context, Rectangle bounds)
        {
            // Produces a 7 by 2 bar placed about the centre of the glyph bounds.
            int left = bounds.X + (bounds.Width / 2) - 4;
            int top = (bounds.Y + (bounds.Height / 2)) - 2;

            using (Brush brush = CreateBrush())
            {
                context.Graphics.FillRectangle(brush, left + 1, top + 1, 7, 2);
            }
        }

        protected override void DrawPlusGlyph(RenderingContext context, Rectangle bounds)
        {
            // An 8 by 2 bar and a 2 by 8 bar cross near the middle of the bounds to form the plus.
            int left = bounds.X + (bounds.Width / 2) - 5;
            int top = (bounds.Y + (bounds.Height / 2)) - 5;

            using (Brush brush = CreateBrush())
            {
                context.Graphics.FillRectangle(brush, left + 1, top + 4, 8, 2);
                context.Graphics.FillRectangle(brush, left + 4, top + 1, 2, 8);
            }
        }

        protected override void DrawSliderGlyph(RenderingContext context, Rectangle bounds)
        {
            context.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Draws a 6 pixel circle, horizontally centred and 2 pixels below the top of the thumb
            // bounds, with a black fill and a 2 pixel outline.
            using (Pen borderPen = new Pen(MetroTheme.ColorTable.StatusBarTextColor, 2))
            {
                context.Graphics.FillEllipse(
                    Brushes.Black
                    , bounds.X + bounds.Width / 2 - 3, bounds.Y + 2, 6, 6);
                context.Graphics.DrawEllipse(
                    borderPen
                    , bounds.X + bounds.Width / 2 - 3, bounds.Y + 2, 6, 6);
            }
        }

        private Brush CreateBrush()
        {
            return new SolidBrush(MetroTheme.ColorTable.StatusBarTextColor);
        }


        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Point p = new Point(e.X, e.Y);

            if (minusrect.Contains(p))
            {
                this.button = ButtonType.Minus;
            }
            else if (plusrect.Contains(p))
            {
                this.button = ButtonType.Plus;
            }
            else
            {
                this.button = ButtonType.None;
            }
            // Dragging is flagged only while the left button is held outside both glyph areas.
            draggingslider = this.button == ButtonType.None && e.Button == MouseButtons.Left;
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Returning before the base call keeps the base handler from seeing a press that
                // landed on a glyph.
                if (this.button == ButtonType.Minus)
                {
                    this.ZoomOut();
                    timerRunning = false;

                    Timer.Interval = InitialTimerTickDuration;
                    Timer.Enabled = true;
                    return;
                }
                if (this.button == ButtonType.Plus)
                {
                    this.ZoomIn();

                    timerRunning = false;

                    Timer.Interval = InitialTimerTickDuration;
                    Timer.Enabled = true;
                    return;
                }
            }
            base.OnMouseDown(e);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            draggingslider = false;

            // Reads the field, not the property, so releasing the mouse never creates a timer.
            if (timer != null && timer.Enabled)
            {
                Timer.Enabled = false;
                timerRunning = false;
            }

            base.OnMouseUp(e);
        }

        protected virtual void ZoomIn()
        {
            // Steps stay within Minimum and Maximum. At either limit a press or tick leaves the
            // value as it is.
            if (this.Value < this.Maximum)
            {
                this.Value++;
            }
        }

        protected virtual void ZoomOut()
        {
            if (this.Value > this.Minimum)
            {
                this.Value--;
            }
        }

        public override SuperToolTip ToolTip
        {
            get
            {
                SuperToolTip background = base.ToolTip;
                if (background == null)
                {
                    // The tooltip is created once from the Zoom resource string and stored in the
                    // base, so later reads return the same instance.
                    background = new SuperToolTip(Properties.Resources.Zoom);
                    base.ToolTip = background;
                }
                return background;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (timer != null))
            {
                timer.Dispose();
                // Nulling the field lets the null check in OnMouseUp skip the disposed timer.
                this.timer = null;
            }
            base.Dispose(disposing);
        }
    }
}
