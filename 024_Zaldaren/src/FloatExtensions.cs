using System;

namespace Zaldaren;

public static class FloatExtensions
{
    /// <summary>The value rounded to the nearest whole number (halves to even), as an int.</summary>
    public static int RoundToInt(this float value) => (int)Math.Round(value);
}
