namespace Zaldaren.Video.Encoder.FFProbe.Internal
{
    using System.Globalization;
    using Zaldaren.Video.Encoder.FFProbe.Xml;

    /// <summary>
    /// Frames per second of a probed stream, from ffprobe's "num/den" rates.
    /// </summary>
    internal static class VideoFrameRateCalculator
    {
        /// <summary>
        /// The average rate, or the base rate when the average is unknown ("0/0"); 0 when neither
        /// is known. For example "30000/1001" gives 29.97.
        /// </summary>
        public static double Calculate(streamType stream)
        {
            var rate = ParseRate(stream.avg_frame_rate);
            return rate > 0 ? rate : ParseRate(stream.r_frame_rate);
        }

        private static double ParseRate(string rate)
        {
            var parts = rate?.Split('/');
            if (parts == null || parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var numerator)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var denominator)
                || denominator == 0)
            {
                return 0;
            }

            return numerator / denominator;
        }
    }
}
