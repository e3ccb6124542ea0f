using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Subclasses supply the border pen and fill brush; this class paints them as a rounded
    /// rectangle before the base paint runs.
    /// </summary>
    public abstract class BorderPanel : PanelEx
    {
        protected const int DefaultBorderRadius = 2;

        /// <summary>
        /// Used to build a new border.
        /// Disposal is responsibility of base control.
        /// </summary>
        protected abstract Pen GetBorderPen();

        /// <summary>
        /// Disposal is responsibility of calling function.
        /// </summary>
        protected abstract Brush GetBorderFillBrush();

        public int BorderRadius { get; set; }

        /// <summary>
        /// Paints the bordered background.
        /// </summary>
        /// <param name="e">Paint event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Get Background
            using (var backgroundBrush = GetBorderFillBrush())
            // Build border pen
            using (var borderPen = GetBorderPen())
            {
                // The background is painted first so that anything drawn by the base paint appears
                // on top of the bordered fill.
                PaintBorderedBackground(e.Graphics, ClientRectangle, BorderRadius, backgroundBrush, borderPen);
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Paints a background with a rounded rectangle border.
        /// </summary>
        /// <param name="graphics">Graphics to paint to.</param>
        /// <param name="rect">Rectangle that defines the extents of the border.</param>
        /// <param name="radius">Radius of the corners; set to 0 for square corners.</param>
        /// <param name="background">Brush to fill the background with</param>
        /// <param name="border">Pen to use to paint the border with</param>
        public static void PaintBorderedBackground(Graphics graphics, Rectangle rect, int radius, Brush background, Pen border)
        {
            // Fill comes before the outline so the border stroke is not covered by the fill.
            using (var borderPath = GetBorderPath(rect, radius))
            {
                graphics.FillPath(background, borderPath);
                graphics.DrawPath(border, borderPath);
            }
        }


        /// <summary>
        /// Gets a path suitable for painting with that includes rounded corners.
        /// </summary>
        /// <param name="rect">Rectangle that defines the extents of the border.</param>
        /// <param name="radius">Radius of the corners; set to 0 for square corners.</param>
        /// <returns>Path object.</returns>
        static GraphicsPath GetBorderPath(Rectangle rect, int radius)
        {
            // No border? Return an empty path
            if (rect.IsEmpty)
            {
                // An empty rectangle yields an empty path, so filling and drawing it paints
                // nothing.
                return new GraphicsPath();
            }

            // Straight border? Return a rectangle path
            if (radius == 0)
            {
                var straightPath = new GraphicsPath();
                straightPath.AddRectangle(new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1));
                return straightPath;
            }

            
            // Shrink the rectangle by one pixel so the border fits.
            var right = rect.Right - 1;
            // Right and Bottom lie one pixel past the last pixel inside the rectangle, so the
            // outline is pulled in by one pixel to stay visible. For a 100 by 40 rectangle at the
            // origin, the right edge is 99 and the bottom edge is 39.
            var bottom = rect.Bottom - 1;
            var left = rect.Left;
            var top = rect.Top;
            var diameter = radius * 2;

            // Offsets of the right and bottom corners
            var offRight = right - (diameter);
            // With radius 2 the diameter is 4, so on that rectangle the right corner boxes start
            // at x 95 and the bottom corner boxes start at y 35.
            var offBottom = bottom - (diameter);
            
            Rectangle corner = new Rectangle(left, top, diameter, diameter);
            Rectangle cornerTopRight = new Rectangle(offRight, top, diameter, diameter);
            Rectangle cornerBottomRight = new Rectangle(offRight, offBottom, diameter, diameter);
            Rectangle cornerBottomLeft = new Rectangle(left, offBottom, diameter, diameter);

            
            GraphicsPath path = new GraphicsPath();

            // Make sure it is a continuous figure
            path.StartFigure();
            // The arcs run clockwise from the top-left corner: 180 to 270, then 270 to 360, then 0
            // to 90, then 90 to 180. CloseFigure joins the last arc back to the first.
            path.AddArc(corner, 180, 90);
            path.AddArc(cornerTopRight, 270, 90);
            path.AddArc(cornerBottomRight, 0, 90);
            path.AddArc(cornerBottomLeft, 90, 90);
            path.CloseFigure();

            return path;
        }
    }
}
