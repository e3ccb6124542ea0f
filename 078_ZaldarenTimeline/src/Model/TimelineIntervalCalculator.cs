/*
 * Picks the finest time-grid unit whose tick spacing on screen is more than 5 pixels, for a
 * timeline of the given duration and width. It tries quarter seconds, half seconds, seconds, ten
 * seconds, thirty seconds, minutes and hours in that order. For each unit, the spacing in pixels
 * is the width divided by the number of ticks in the duration, truncated to an int. Hours is
 * accepted without any test, so the loop always ends.
 */
namespace Zaldaren.Timeline.Model;

public static class TimelineIntervalCalculator
{
    /// <summary>
    /// Initialize the timeline visual time grid.
    /// </summary>
    /// <param name="millisecs">Total duration in milliseconds.</param>
    /// <param name="width">Total width to work with.</param>
    /// <param name="size">Size of the visible Interval.</param>
    /// <param name="interval">Type of the visible Interval.</param>
    public static void CalcIntervalSizeAndType(int millisecs, int width, out int size, out TimelineIntervalType interval)
    {
        // Player duration in seconds
        var totalSeconds = (float)millisecs / 1000;

        // Start with the smallest interval and work up until the interval is larger than 5 pixels.

        var currentInterval = TimelineIntervalType.QuarterSeconds;

        var currentSize = (int)(width / (totalSeconds * 4));

        var found = false;
        // Example: 60000 ms over 600 pixels gives 60 seconds. Quarters give 600/240 = 2 and halves
        // give 600/120 = 5, which is not above 5. Seconds give 600/60 = 10, so the result is a
        // size of 10 with Seconds.
        while (!found)
        {
            switch (currentInterval)
            {
                case TimelineIntervalType.QuarterSeconds:
                {
                    var totalIntervals = (float)totalSeconds * 4;
                    currentSize = (int)(width / totalIntervals);
                    // The test is strictly greater than 5, so a spacing of exactly 5 pixels moves
                    // on to the next coarser unit.
                    if (currentSize > 5)
                    {
                        found = true;
                    }
                    else
                    {
                        currentInterval = TimelineIntervalType.HalfSeconds;
                    }
                }
                    break;
                case TimelineIntervalType.HalfSeconds:
                {
                    var totalIntervals = (float)totalSeconds * 2;
                    currentSize = (int)(width / totalIntervals);
                    if (currentSize > 5)
                    {
                        found = true;
                    }
                    else
                    {
                        currentInterval = TimelineIntervalType.Seconds;
                    }
                }
                    break;
                case TimelineIntervalType.Seconds:
                    currentSize = (int)(width / totalSeconds);
                    if (currentSize > 5)
                    {
                        found = true;
                    }
                    else
                    {
                        currentInterval = TimelineIntervalType.TenSeconds;
                    }

                    break;
                case TimelineIntervalType.TenSeconds:
                {
                    // For units longer than a second, ticks are counted by dividing instead of
                    // multiplying; for example, 120 seconds make 12 ten-second ticks.
                    var totalIntervals = (float)totalSeconds / 10;
                    currentSize = (int)(width / totalIntervals);
                    if (currentSize > 5)
                    {
                        found = true;
                    }
                    else
                    {
                        currentInterval = TimelineIntervalType.ThirtySeconds;
                    }
                }
                    break;
                case TimelineIntervalType.ThirtySeconds:
                {
                    var totalIntervals = (float)totalSeconds / 30;
                    currentSize = (int)(width / totalIntervals);
                    if (currentSize > 5)
                    {
                        found = true;
                    }
                    else
                    {
                        currentInterval = TimelineIntervalType.Minutes;
                    }
                }
                    break;
                case TimelineIntervalType.Minutes:
                {
                    var totalIntervals = (float)totalSeconds / 60;
                    currentSize = (int)(width / totalIntervals);
                    if (currentSize > 5)
                    {
                        found = true;
                    }
                    else
                    {
                        currentInterval = TimelineIntervalType.Hours;
                    }
                }
                    break;
                case TimelineIntervalType.Hours:
                {
                    // Calulate as accurate as possible
                    var totalIntervals = (float)totalSeconds / 60 / 60;
                    currentSize = (int)(width / totalIntervals);
                    // Hours is the coarsest unit and is accepted whatever its spacing, so size can
                    // be 5 or less here, or even 0 when the width is small.
                    found = true;
                }
                    break;
            }
        }

        size = currentSize;
        interval = currentInterval;
    }
}
