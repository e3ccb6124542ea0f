/*
 * Paints a two-color swatch over the base tool button: BlockColor fills the left half and
 * DualColor the right, inset 4 pixels, inside a theme border. Each color setter invalidates the
 * control so OnPaint redraws it; while disabled, only the base painting and the disabled border
 * appear.
 */
using Zaldaren.Windows.Forms.Metro;
using System.Windows.Forms;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    public sealed class DualColorButton : MetroToolButton
    {
        public DualColorButton()
        {
        }

        Color dualcolor = Color.White;
        Color blockcolor = Color.White;

        public Color DualColor
        {
            get
            {
                return dualcolor;
            }
            set
            {
                dualcolor = value;
                this.Invalidate();
            }
        }

        public Color BlockColor
        {
            get
            {
                return blockcolor;
            }
            set
            {
                blockcolor = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            Rectangle rect = ClientRectangle;
            // A 30 by 20 client area gives a 22 by 12 swatch at (4, 4), split into two 11-pixel
            // halves.
            rect.Inflate(-4, -4);

            Graphics g = pevent.Graphics;

            // If the control is enabled, draw our control specific stuffs...
            // If it's not enabled, we'll leave everything up to the base class...
            if (Enabled == true)
            {
                // Fill base block color on the left...
                using (SolidBrush b = new SolidBrush(this.BlockColor))
                {
                    g.FillRectangle(b, new Rectangle(rect.X, rect.Y, rect.Width / 2, rect.Height));
                }

                Rectangle inner = rect;
                // The right half starts where the left half ends; with an odd width such as 23
                // both halves are 11 wide, leaving the last column unfilled.
                inner.X = inner.Left + (inner.Width / 2);
                inner.Width = inner.Width / 2;

                // Fill DualColor on the right...
                if (this.DualColor == Color.Transparent)
                {
                    // Transparent is drawn as an alpha-0 fill, which leaves the base painting
                    // visible, marked with a red diagonal from bottom left to top right.
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(0, 255, 255, 255)))
                    {
                        g.FillRectangle(b, inner);
                    }

                    g.DrawLine(Pens.Red, inner.Left, inner.Bottom, inner.Right, inner.Top);
                }
                else
                {
                    using (SolidBrush b = new SolidBrush(this.DualColor))
                    {
                        g.FillRectangle(b, inner);
                    }
                }

                // The divider is also drawn in DualColor, so for Color.Transparent it leaves no
                // visible mark.
                using (Pen p = new Pen(this.DualColor, 1.0f))
                {
                    g.DrawLine(p, inner.Left, inner.Top, inner.Left, inner.Bottom - 1);
                }
            }

            // DrawRectangle covers one pixel beyond width and height, so shrinking by one keeps
            // the border on the swatch's 22 by 12 pixels.
            rect.Width -= 1;
            rect.Height -= 1;

            if (Enabled == true)
            {
                using (Pen p = new Pen(MetroTheme.ColorTable.ToolButtonBorderColor))
                {
                    g.DrawRectangle(p, rect);
                }
            }
            else
            {
                using (Pen p = new Pen(MetroTheme.ColorTable.ToolButtonBorderDisabledColor))
                {
                    g.DrawRectangle(p, rect);
                }
            }
        }
    }
}
