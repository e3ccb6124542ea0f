using System;
using System.Drawing;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// A length on the display, held in points (1/72 inch) and read in points or in pixels of the
    /// primary display; the static members give the display's resolution and its scale against
    /// the 96 pixels an inch that layouts are designed for.
    /// </summary>
    public readonly struct DisplayUnit
    {
        private const double DesignPixelsPerInch = 96d;
        private const double PointsPerInch = 72d;

        private static readonly Lazy<double> pixelsPerInch = new Lazy<double>(ReadPixelsPerInch);

        private readonly double points;

        private DisplayUnit(double points)
        {
            this.points = points;
        }

        public double Points => points;

        public double Pixels => points * PixelsPerInch / PointsPerInch;

        /// <summary>
        /// The size in the pixels of the Flash stage, which lays text out at 72 pixels an inch:
        /// the size in points.
        /// </summary>
        public double FlashPixelFontSize => points;

        public static bool operator ==(DisplayUnit left, DisplayUnit right) => left.points == right.points;

        public static bool operator !=(DisplayUnit left, DisplayUnit right) => !(left == right);

        public override bool Equals(object obj) => obj is DisplayUnit other && this == other;

        public override int GetHashCode() => points.GetHashCode();

        public static double PixelsPerInch => pixelsPerInch.Value;

        /// <summary>
        /// The display's pixels an inch against 96: 1.5 at 144.
        /// </summary>
        public static float ScaleFactor => (float)(PixelsPerInch / DesignPixelsPerInch);

        public static bool IsScaled => Math.Abs(ScaleFactor - 1d) > double.Epsilon;

        public static DisplayUnit FromPoints(double points) => new DisplayUnit(points);

        public static DisplayUnit FromPixels(double pixels) => new DisplayUnit(pixels * PointsPerInch / PixelsPerInch);

        /// <summary>
        /// A length designed at 96 pixels an inch, in pixels of the display.
        /// </summary>
        public static double ScaleToDisplay(double designPixels) => designPixels * ScaleFactor;

        /// <summary>
        /// A length in pixels of the display, in pixels at 96 an inch.
        /// </summary>
        public static double ScaleFromDisplay(double displayPixels) => displayPixels / ScaleFactor;

        private static double ReadPixelsPerInch()
        {
            try
            {
                using (var bitmap = new Bitmap(1, 1))
                using (var graphics = Graphics.FromImage(bitmap))
                using (var screen = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return screen.DpiY > 0 ? screen.DpiY : graphics.DpiY;
                }
            }
            catch (Exception)
            {
                // No display to ask (a service or a headless run): the design resolution.
                return DesignPixelsPerInch;
            }
        }
    }
}
