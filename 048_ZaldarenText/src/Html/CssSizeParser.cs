/*
 * Reads a CSS length such as "12.5px" into a number and a unit, and converts absolute units to
 * points. ParseSizeValueToPoints calls ParseSizeValue, which runs one precompiled regex, then
 * multiplies by a per-unit factor.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Zaldaren.Text.Html {
    public class CssSizeParser {
        private const string ParsePattern = @"(?<numbers>(\d+\.\d+)|\d+)?\s*(?<unit>[a-zA-Z%]*)";

        private static readonly Regex ParseRegex =
            new Regex(@"(?<numbers>(\d+\.\d+)|\d+)?\s*(?<unit>[a-zA-Z%]*)", RegexOptions.Compiled);

        public static double ParseSizeValueToPoints(string fontSize) {
            var (size, unit) = ParseSizeValue(fontSize);

            // The unit match is case-sensitive, so "PX" falls to the default; "12.5px" gives 12.5
            // × 0.75 = 9.375 pt.
            var multiplyBy = unit switch {
                "pt" => 1.0,
                "px" => 0.75, // 1pt = 4/3px
                "in" => 72.0,
                "cm" => 72.0 / 2.54,
                "mm" => 72.0 / 25.4,
                "Q" => 72.0 / 101.6,
                "pc" => 12.0,
                _ => 0.0
            };

            // Unknown or empty units return the bare number, so "2em" yields 2.
            if (multiplyBy == 0) {
                return size;
            }

            return multiplyBy * size;
        }

        public static (double size, string unit) ParseSizeValue(string fontSize) {
            var matches = ParseRegex.Match(fontSize);

            var matchedSizeString = matches.Groups["numbers"].Value;
            var matchedUnit = matches.Groups["unit"].Value;

            // A missing number, as in "pt" alone, leaves matchedSize at 0, because TryParse's
            // result is ignored.
            double.TryParse(matchedSizeString, NumberStyles.Float, CultureInfo.InvariantCulture, out var matchedSize);

            return (matchedSize, matchedUnit);
        }
    }
}
