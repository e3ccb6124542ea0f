using System;

namespace Zaldaren.Utility;

/// <summary>
/// Compares floating-point values within a tolerance (1e-5 unless the caller names one) and
/// divides without failing on a zero divisor.
/// </summary>
public static class FloatingPointHelper
{
    public const double DefaultEpsilon = 1e-5;

    public static bool Equal(double a, double b, double epsilon = DefaultEpsilon) => Math.Abs(a - b) <= epsilon;

    public static bool Equal(float a, float b, float epsilon = (float)DefaultEpsilon) => Math.Abs(a - b) <= epsilon;

    /// <summary>Both coordinates within the tolerance.</summary>
    public static bool Equal(System.Drawing.PointF a, System.Drawing.PointF b, double epsilon = DefaultEpsilon) => Equal(a.X, b.X, epsilon) && Equal(a.Y, b.Y, epsilon);

    public static bool NotEqual(double a, double b, double epsilon = DefaultEpsilon) => !Equal(a, b, epsilon);

    public static bool NotEqual(float a, float b, float epsilon = (float)DefaultEpsilon) => !Equal(a, b, epsilon);

    /// <summary>Null when either value is missing.</summary>
    public static bool? NotEqual(float? a, float? b, float epsilon = (float)DefaultEpsilon) =>
        a.HasValue && b.HasValue ? NotEqual(a.Value, b.Value, epsilon) : null;

    /// <summary>Null when either value is missing.</summary>
    public static bool? NotEqual(double? a, double? b, double epsilon = DefaultEpsilon) =>
        a.HasValue && b.HasValue ? NotEqual(a.Value, b.Value, epsilon) : null;

    /// <summary>a lies above b by more than the tolerance.</summary>
    public static bool GreaterThan(double a, double b, double epsilon = DefaultEpsilon) => a - b > epsilon;

    public static bool GreaterThan(float a, float b, float epsilon = (float)DefaultEpsilon) => a - b > epsilon;

    /// <summary>a is below b or equal to it within the tolerance.</summary>
    public static bool EqualLessThan(double a, double b, double epsilon = DefaultEpsilon) => a < b || Equal(a, b, epsilon);

    /// <summary>a / b, or 0 when b is (within the tolerance) zero.</summary>
    public static float SafeDivide(float a, float b) => Equal(b, 0f) ? 0f : a / b;

    public static double SafeDivide(double a, double b) => Equal(b, 0d) ? 0d : a / b;

    /// <summary>The value rounded to the nearest multiple of 0.5 (halves away from zero).</summary>
    public static float RoundToNearestHalf(float value) => (float)(Math.Round(value * 2, MidpointRounding.AwayFromZero) / 2);

    public static double RoundToNearestHalf(double value) => Math.Round(value * 2, MidpointRounding.AwayFromZero) / 2;
}
