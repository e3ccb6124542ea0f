namespace Zaldaren.Windows.Forms.Metro
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// The shapes, font and colours shared by the Metro buttons.
    /// </summary>
    public static class MetroButtonRenderer
    {
        /// <summary>The radius of the rounded corners, in pixels.</summary>
        private const int CornerRadius = 2;

        public static Color DefaultDisabledFontColor => MetroTheme.ColorTable.WindowDisabledTextColor;

        public static Font CreateFont() => new Font(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>A rectangle with slightly rounded corners.</summary>
        public static GraphicsPath CreatePath(Rectangle bounds)
        {
            var path = new GraphicsPath();
            if (bounds.Width <= 2 * CornerRadius || bounds.Height <= 2 * CornerRadius)
            {
                path.AddRectangle(bounds);
                return path;
            }

            int d = 2 * CornerRadius;
            path.AddArc(bounds.Left, bounds.Top, d, d, 180, 90);
            path.AddArc(bounds.Right - d, bounds.Top, d, d, 270, 90);
            path.AddArc(bounds.Right - d, bounds.Bottom - d, d, d, 0, 90);
            path.AddArc(bounds.Left, bounds.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
