/*
 * Wraps one host tab for the strip. Paint draws the tab at the x offset it is given and records
 * where it landed, so the strip can hit-test clicks against Bounds afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Windows.Forms
{
    internal sealed class TabStripTab
    {
        internal TabStripTab(ITabStripTab panel, TabStrip parent)
        {
            this.panel = panel;
            this.parent = parent;
        }

        public ITabStripTab Panel
        {
            get
            {
                return panel;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                // Holds the position from the last Paint, spanning the strip's full height. Before
                // any paint it is an empty rectangle at 0.
                return new Rectangle(left, 0, width, parent.Height);
            }
        }

        internal void Paint(Graphics g, int left, out int width)
        {
            // A hidden tab keeps width 0 and still records its left, so its Bounds cannot contain
            // a click.
            width = 0;

            if (panel.TabVisible)
            {
                int padSize = 6;
                SizeF size = g.MeasureString(panel.TabText, parent.Font);
                // Despite its name, this is the vertical text offset. With Height 21 and a text
                // height of 15 it is 3.
                int textLeft = (parent.Height - (int)size.Height) / 2;
                // The width is the measured text plus 6 pixels each side. Text 50.4 pixels wide
                // gives 50 + 12 = 62.
                width = (int)size.Width + 2 * padSize;

                if (panel == parent.Host.SelectedTab)
                {
                    using (SolidBrush sb = new SolidBrush(parent.ColorSelectedTab))
                    {
                        using (GraphicsPath gp = new GraphicsPath())
                        {
                            // The selected shape runs 8 pixels past the width at the bottom and
                            // stops 2 short at the top. With left 0 and width 62 that is 70 at the
                            // bottom and 60 at the top, a slanted right edge that overlaps the
                            // next tab.
                            int space = 8;

                            int right = left + width + space;
                            int right2 = left + width - 2;

                            Point[] points = {
                                new Point(left, 0),
                                new Point(left, parent.Height),
                                new Point(left, parent.Height),
                                new Point(right, parent.Height),
                                new Point(right, parent.Height),
                                new Point(right2, 0)
                            };

                            gp.AddLines(points);
                            gp.CloseFigure();
                            g.FillPath(sb, gp);

                            // The fill uses the closed figure. The outline reuses the points
                            // without closing them, so no line is drawn along the top edge.
                            gp.Reset();
                            gp.AddLines(points);

                            using (Pen pen = new Pen(parent.ColorDarkLines))
                            {
                                g.DrawPath(pen, gp);
                            }
                        }
                    }
                }

                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.DrawString(panel.TabText, parent.Font, Brushes.Black, left + padSize, textLeft);
            }

            // These are stored on every call, including for hidden tabs, so Bounds always reflects
            // the latest layout pass.
            this.left = left;
            this.width = width;
        }

        private readonly ITabStripTab panel;
        private readonly TabStrip parent;

        private int left;
        private int width;
    }
}
