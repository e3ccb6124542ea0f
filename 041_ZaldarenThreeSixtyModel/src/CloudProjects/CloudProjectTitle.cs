namespace Zaldaren.ThreeSixty.Model.CloudProjects
{
    /// <summary>
    /// Bounds project titles before they are stored or sent to the platform.
    /// </summary>
    public static class CloudProjectTitle
    {
        public const int MaxLength = 255;

        /// <summary>
        /// Truncates at <see cref="MaxLength"/> characters without splitting a surrogate pair in half.
        /// </summary>
        public static string Clamp(string title)
        {
            if (title == null)
            {
                return null;
            }

            var end = 0;
            // Counts code points, not UTF-16 units, so the result can be up to 510 chars long: 255
            // surrogate pairs count as 255.
            for (var count = 0; end < title.Length && count < MaxLength; count++)
            {
                // A lone or trailing high surrogate is not a pair and advances by one unit, so
                // malformed input never reads past the end.
                end += char.IsSurrogatePair(title, end) ? 2 : 1;
            }

            // An untruncated title returns the same instance, with no copy.
            return end == title.Length ? title : title.Substring(0, end);
        }
    }
}
