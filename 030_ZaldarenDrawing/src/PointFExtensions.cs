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

        /// <summary>
        /// The angle in degrees, from 0 up to 360, at which point lies seen from center: 0 to the
        /// right, growing clockwise on the screen (y down).
        /// </summary>
        public static float CalculateAngleDegrees(this PointF center, PointF point)
        {
            var degrees = (float)(System.Math.Atan2(point.Y - center.Y, point.X - center.X) * 180.0 / System.Math.PI);
            return degrees < 0 ? degrees + 360f : degrees;
        }
    }
}
