using System;

namespace Zaldaren;

/// <summary>
/// Small conversions shared by several parts.
/// </summary>
public static partial class CommonUtils
{
    /// <summary>
    /// A Unix time in seconds as a UTC date and time.
    /// </summary>
    public static DateTime EpochToDateTime(long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
}
