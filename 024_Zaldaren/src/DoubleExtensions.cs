using System;

namespace Zaldaren;

public static class DoubleExtensions
{
    /// <summary>The value rounded to the nearest whole number (halves to even), as an int.</summary>
    public static int RoundToInt(this double value) => (int)Math.Round(value);

    /// <summary>The value rounded to the nearest whole number by <paramref name="mode"/>, as an int.</summary>
    public static int RoundToInt(this double value, MidpointRounding mode) => (int)Math.Round(value, mode);
}
