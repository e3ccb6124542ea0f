using System;

namespace Zaldaren.Drawing.Imaging;

public static partial class ImagingHelper
{
    public static float Degree2Radian(this float degrees) => (float)(degrees * Math.PI / 180.0);

    public static double Degree2Radian(this double degrees) => degrees * Math.PI / 180.0;

    public static float Radian2Degree(this float radians) => (float)(radians * 180.0 / Math.PI);

    /// <summary>
    /// The point at parameter t on the line from p1 to p2 (0 gives p1, 1 gives p2), rounded to
    /// whole units.
    /// </summary>
    public static System.Drawing.Point GetPointOnLine(float t, System.Drawing.PointF p1, System.Drawing.PointF p2) =>
        new System.Drawing.Point(Convert.ToInt32(p1.X + (p2.X - p1.X) * t), Convert.ToInt32(p1.Y + (p2.Y - p1.Y) * t));

    public static double Radian2Degree(this double radians) => radians * 180.0 / Math.PI;
}
