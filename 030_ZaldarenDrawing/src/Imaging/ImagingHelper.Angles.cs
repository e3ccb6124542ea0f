using System;

namespace Zaldaren.Drawing.Imaging;

public static partial class ImagingHelper
{
    public static float Degree2Radian(this float degrees) => (float)(degrees * Math.PI / 180.0);

    public static double Degree2Radian(this double degrees) => degrees * Math.PI / 180.0;

    public static float Radian2Degree(this float radians) => (float)(radians * 180.0 / Math.PI);

    public static double Radian2Degree(this double radians) => radians * 180.0 / Math.PI;
}
