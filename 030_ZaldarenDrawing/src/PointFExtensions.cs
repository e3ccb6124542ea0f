using System.Drawing;

namespace Zaldaren.Drawing
{
    public static class PointFExtensions
    {
        public static PointF Add(this PointF point1, PointF point2)
        {
            return new PointF(point1.X + point2.X, point1.Y + point2.Y);
        }

        public static PointF Subtract(this PointF point1, PointF point2)
        {
            return new PointF(point1.X - point2.X, point1.Y - point2.Y);
        }

        public static PointF Multiply(this PointF point, float factor)
        {
            return new PointF(point.X * factor, point.Y * factor);
        }
        public static PointF Multiply(this PointF point, float xFactor, float yFactor)
        {
            return new PointF(point.X * xFactor, point.Y * yFactor);
        }

        /// <summary>
        /// A factor of zero gives infinity or NaN coordinates instead of throwing.
        /// </summary>
        public static PointF Divide(this PointF point, float factor)
        {
            return new PointF(point.X / factor, point.Y / factor);
        }
    }
}
