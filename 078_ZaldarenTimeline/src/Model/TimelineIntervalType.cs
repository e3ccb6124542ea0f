/*
 * Timeline tick intervals whose numeric values are their lengths in milliseconds; for example,
 * Seconds is 1000.
 */
namespace Zaldaren.Timeline.Model
{
    public enum TimelineIntervalType
    {
        Eighths = 125,
        QuarterSeconds = 250,
        HalfSeconds = 500,
        Seconds = 1000,
        TenSeconds = 10000,
        ThirtySeconds = 30000,
        Minutes = 60000,
        Hours = 3600000
    }
}
