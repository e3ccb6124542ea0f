using System.Drawing;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// Colour conversions.
    /// </summary>
    public static class DrawingColorExtensions
    {
        /// <summary>
        /// The colour as a packed 0xRRGGBB integer, without its alpha.
        /// </summary>
        public static int ToRgb(this Color color)
        {
            return color.ToArgb() & 0xFFFFFF;
        }
    }
}
