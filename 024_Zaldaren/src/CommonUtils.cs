using System;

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
}
