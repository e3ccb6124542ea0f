using System;
namespace Zaldaren.ClosedCaptionsEditor
{
    /// <summary>
    /// A set of static utility methods for working with timelines
    /// </summary>
    internal sealed class Utilities
    {
        /// <summary>
        /// Evaluates the argument times for which is largest then returns it.
        /// </summary>
        /// <param name="time1">The first time.</param>
        /// <param name="time2">The second time.</param>
        /// <returns>The larger timespan.</returns>
        public static TimeSpan Max(TimeSpan time1, TimeSpan time2)
        {
            // Compares ticks, so it is exact; with equal values either argument gives the same
            // result.
            return TimeSpan.FromTicks(Math.Max(time1.Ticks, time2.Ticks));
        }

        /// <summary>
        /// Evaluates the argument times for which is smallest then returns it.
        /// </summary>
        /// <param name="time1">The first time.</param>
        /// <param name="time2">The second time.</param>
        /// <returns>The smaller timespan.</returns>
        public static TimeSpan Min(TimeSpan time1, TimeSpan time2)
        {
            return TimeSpan.FromTicks(Math.Min(time1.Ticks, time2.Ticks));
        }
    }
}
