using System.Text.RegularExpressions;

namespace Zaldaren.Utility
{
    /// <summary>
    /// Prepares names and texts for one-line display: line breaks, tabs and runs of white space
    /// become a single space, and the ends are trimmed.
    /// </summary>
    public static class StringDisplayHelper
    {
        private static readonly Regex WhitespaceRun = new Regex(@"\s+", RegexOptions.Compiled);

        public static string RemoveWhitespace(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : WhitespaceRun.Replace(value, " ").Trim();
        }
    }
}
