/*
 * Converts System.Drawing rectangles to SharpDX raw rectangles given by left, top, right and
 * bottom edges.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    using System.Drawing;

    using SharpDX.Mathematics.Interop;

    internal static class RectangleExtensions
    {
        /// <summary>
        /// For example, x 10, y 20, width 30 and height 40 become edges 10, 20, 40 and 60.
        /// </summary>
        public static RawRectangleF ToRawRectangleF(this RectangleF rectangle)
        {
            return new RawRectangleF(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }

        public static RawRectangle ToRawRectangle(this Rectangle rectangle)
        {
            return new RawRectangle(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }
    }
}
