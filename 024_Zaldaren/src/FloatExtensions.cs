using System;

namespace Zaldaren;

public static class FloatExtensions
{
    /// <summary>The value rounded to the nearest whole number (halves to even), as an int.</summary>
    public static int RoundToInt(this float value) => (int)Math.Round(value);

    /// <summary>The value rounded to the nearest whole number (halves to even).</summary>
    public static float Round(this float value) => (float)Math.Round(value);

    /// <summary>The value rounded to the nearest whole number (halves to even).</summary>
    public static double Round(this double value) => Math.Round(value);

    /// <summary>Whether the two values are equal within FloatingPointHelper's tolerance.</summary>
    public static bool Equal(this float value, float other) => Utility.FloatingPointHelper.Equal(value, other);
}
