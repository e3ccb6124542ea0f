/*
 * Converts between raw values and percentages, mainly on a 0–255 scale.
 */
using System;

namespace Zaldaren.Bridgewater.Serialization
{
  internal static class SerializationMathHelpers
  {
    public static double ComputePercentageOf(double value, double divisor, int decimalPrecision = 3)
    {
      // For example, 128 of 255 gives 50.196 at three decimals. Math.Round defaults to rounding
      // midpoints to even, and a zero divisor yields infinity or NaN.
      return Math.Round((value / divisor) * 100d, decimalPrecision);
    }
    public static double ComputePercentageOf255(double value, int decimalPrecision = 3)
    {
      return ComputePercentageOf(value, 255, decimalPrecision);
    }

    public static int TakePercentageOfValue(int value, int percentage)
    {
      // The cast truncates, so 50 percent of 255 is 127.5 and returns 127.
      return (int)((percentage / 100f) * value);
    }
    public static int TakePercentageOf255(int percentage)
    {
      return TakePercentageOfValue(255, percentage);
    }
  }
}
