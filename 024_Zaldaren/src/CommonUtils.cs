using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren;

/// <summary>
/// Small conversions shared by several parts.
/// </summary>
public static partial class CommonUtils
{
    /// <summary>The multiple of interval nearest to value (itself when interval is not positive).</summary>
    public static double RoundToInterval(double value, double interval)
    {
        return interval > 0 ? Math.Round(value / interval, MidpointRounding.AwayFromZero) * interval : value;
    }

    /// <summary>
    /// A Unix time in seconds as a UTC date and time.
    /// </summary>
    public static DateTime EpochToDateTime(long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;

    /// <summary>
    /// Whether both sequences are null, or hold equal items in the same order.
    /// </summary>
    public static bool AreEqual<T>(IEnumerable<T> left, IEnumerable<T> right)
    {
        if (left == null || right == null)
            return ReferenceEquals(left, right);

        return left.SequenceEqual(right);
    }
}
