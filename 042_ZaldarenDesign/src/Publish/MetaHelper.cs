using System;
using System.Globalization;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Writes the course metadata's values in the form the publish settings and the LMS manifests
/// read back.
/// </summary>
public static class MetaHelper
{
    /// <summary>
    /// The duration as "hh:mm:ss" (whole seconds; hours may exceed 23), e.g. "01:05:30" for an hour,
    /// five minutes and thirty seconds; the LMS writers parse it back with TimeSpan.Parse.
    /// </summary>
    public static string DurationToString(TimeSpan duration) =>
        string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", (int)duration.TotalHours, duration.Minutes, duration.Seconds);
}
