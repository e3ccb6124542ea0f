/*
 * Finds color literals in a run of text and turns each one into a small colored square followed by
 * the literal itself. Setting Formats joins the regex fragments for the chosen notations (hex,
 * rgb/rgba, hsl/hsla and named colors) into one case-insensitive alternation. FindReplacements
 * runs that expression, and TryParseMatchToColor reads which named group succeeded to decide how
 * to build a System.Drawing.Color, dropping matches whose numbers are out of range. Each remaining
 * match becomes a replacement of the matched span with a swatch inline plus the original text.
 * Until Formats is assigned there is no regex, so nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    /// <summary>
    /// Recognizes CSS and named color literals in inline text and produces replacements that
    /// include a swatch preview.
    /// </summary>
    public sealed class ColorCodeLiteralHandler : IMarkdownLiteralInlineHandler
    {
        // The known color names: everything that is not an OS system color.
        private static readonly Dictionary<string, Color> NamedColorMap =
            Enum.GetValues(typeof(KnownColor))
                .Cast<KnownColor>()
                .Select(Color.FromKnownColor)
                .Where(color => !color.IsSystemColor)
                .ToDictionary(color => color.Name, color => color, StringComparer.OrdinalIgnoreCase);

        // Longest names first so that e.g. "DarkSeaGreen" is preferred over "SeaGreen".
        private static readonly string NamedColorsPattern =
            $@"\b(?<named>{string.Join("|", NamedColorMap.Keys.OrderByDescending(k => k.Length).Select(Regex.Escape))})\b";

        /// <summary>
        /// Alternatives are tried shortest first, and the trailing \b makes the regex backtrack to
        /// a longer one when more hex digits follow. In "#abcdef" the 3-digit branch stops before
        /// "d", \b fails there, and the 6-digit branch wins. Five or seven digits never match
        /// completely: for "#abcde" every branch fails at that position.
        /// </summary>
        private const string HexPattern = @"(?<hex>#(?<hexValue>[0-9A-Fa-f]{3}|[0-9A-Fa-f]{4}|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}))\b";
        /// <summary>
        /// Each number allows up to three digits, so "rgb(300,0,0)" still matches and is rejected
        /// later by the range check. The optional fourth value is the alpha factor, and both "rgb"
        /// and "rgba" may have it or leave it out.
        /// </summary>
        private const string RgbPattern = @"(?<rgb>rgba?\s*\(\s*(?<r>\d{1,3})\s*,\s*(?<g>\d{1,3})\s*,\s*(?<b>\d{1,3})\s*(?:,\s*(?<a>0|1|0?\.\d+)\s*)?\))";
        /// <summary>
        /// Saturation and lightness need a percent sign, as in "hsl(120, 50%, 25%)". The alpha
        /// group has the same name "a" as in RgbPattern; only one branch can match, so Groups["a"]
        /// reads whichever one did.
        /// </summary>
        private const string HslPattern = @"(?<hsl>hsla?\s*\(\s*(?<h>\d{1,3})\s*,\s*(?<s>\d{1,3})%\s*,\s*(?<l>\d{1,3})%\s*(?:,\s*(?<a>0|1|0?\.\d+)\s*)?\))";

        /// <summary>
        /// Null until Formats is set, and null again after a value that has none of the four flags.
        /// </summary>
        private Regex currentColorRegex;

        /// <summary>
        /// The color formats to recognize. Setting this rebuilds the underlying regular expression.
        /// </summary>
        public ColorCodeFormats Formats
        {
            get => _formats;
            set
            {
                _formats = value;
                // The expression is rebuilt on every set, even when the value is unchanged, and
                // building with RegexOptions.Compiled is the costly step.
                currentColorRegex = CreateColorRegex(value);
            }
        }
        private ColorCodeFormats _formats;

        /// <summary>
        /// The body is a lazy iterator, so the guard and the regex are read when enumeration
        /// starts, not when the method is called. Regex.Matches yields non-overlapping matches from
        /// left to right, so the replacements come in text order.
        /// </summary>
        public IEnumerable<MarkdownLiteralReplacement> FindReplacements(string text)
        {
            if (Formats == ColorCodeFormats.None || string.IsNullOrEmpty(text) || currentColorRegex is null)
            {
                yield break;
            }

            foreach (Match match in currentColorRegex.Matches(text))
            {
                var color = TryParseMatchToColor(match);
                // A match that fits the pattern but holds out-of-range numbers, such as
                // "rgb(256,0,0)", is skipped and its text stays as it is.
                if (color is null)
                {
                    continue;
                }

                // The replacement covers exactly the matched span. The literal is kept after a
                // non-breaking space so that the swatch and its text stay on the same line.
                yield return new MarkdownLiteralReplacement(
                    match.Index,
                    match.Length,
                    new Inline[] { CreateSwatchInline(color.Value), new Run("\u00A0" + match.Value) });
            }
        }

        private static InlineUIContainer CreateSwatchInline(Color color)
        {
            var brush = new SolidColorBrush(color.ToWpfColor());
            // Freezing makes the brush read-only, so WPF does no change tracking on it and it can
            // be used from any thread.
            brush.Freeze();
            // The 12x12 square is centered on the text baseline, and its gray 1-unit border keeps
            // a white or transparent swatch visible.
            return new InlineUIContainer
            {
                Child = new System.Windows.Controls.Border
                {
                    Width = 12,
                    Height = 12,
                    BorderThickness = new System.Windows.Thickness(1),
                    BorderBrush = System.Windows.Media.Brushes.Gray,
                    Background = brush,
                    Margin = new System.Windows.Thickness(0, 0, 2, 0),
                    VerticalAlignment = System.Windows.VerticalAlignment.Center
                },
                BaselineAlignment = System.Windows.BaselineAlignment.Center
            };
        }

        /// <summary>
        /// Adds one pattern for each flag that is set, in a fixed order, and joins them with "|".
        /// HasFlag lets a combined value such as Hex | Rgb add both patterns. Returns null when no
        /// flag matched, which FindReplacements treats as nothing to find.
        /// </summary>
        private static Regex CreateColorRegex(ColorCodeFormats formats)
        {
            var patterns = new List<string>();
            if (formats.HasFlag(ColorCodeFormats.Hex))
            {
                patterns.Add(HexPattern);
            }

            if (formats.HasFlag(ColorCodeFormats.Rgb))
            {
                patterns.Add(RgbPattern);
            }

            if (formats.HasFlag(ColorCodeFormats.Hsl))
            {
                patterns.Add(HslPattern);
            }

            if (formats.HasFlag(ColorCodeFormats.Named))
            {
                patterns.Add(NamedColorsPattern);
            }

            if (patterns.Count == 0)
            {
                return null;
            }

            // ExplicitCapture keeps only the named groups that TryParseMatchToColor reads, and
            // IgnoreCase also lets "RGB(" and "RED" match.
            return new Regex(
                string.Join("|", patterns),
                RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }

        /// <summary>
        /// Tests the outer groups in the same order as the patterns. Because the patterns are
        /// alternatives, exactly one of hex, rgb, hsl or named succeeds for a given match. Returns
        /// null when a number is out of range or the hex text can't be read.
        /// </summary>
        private static Color? TryParseMatchToColor(Match match)
        {
            if (match.Groups["hex"].Success)
            {
                return TryParseHexColor(match.Value);
            }

            if (match.Groups["rgb"].Success)
            {
                // Each channel must be in 0..255, so "rgb(12, 300, 4)" fails on g and returns
                // null.
                if (!int.TryParse(match.Groups["r"].Value, out var r) || r is < 0 or > 255 ||
                    !int.TryParse(match.Groups["g"].Value, out var g) || g is < 0 or > 255 ||
                    !int.TryParse(match.Groups["b"].Value, out var b) || b is < 0 or > 255)
                {
                    return null;
                }

                // Alpha comes from the optional fourth value: "rgba(255,0,0,0.5)" gives alpha 127,
                // and with no fourth value it is 255.
                return Color.FromArgb(ParseAlphaChannel(match.Groups["a"].Value), r, g, b);
            }

            if (match.Groups["hsl"].Success)
            {
                // Hue must be in 0..360 degrees, and saturation and lightness in 0..100 percent.
                if (!int.TryParse(match.Groups["h"].Value, out var h) || h is < 0 or > 360 ||
                    !int.TryParse(match.Groups["s"].Value, out var s) || s is < 0 or > 100 ||
                    !int.TryParse(match.Groups["l"].Value, out var l) || l is < 0 or > 100)
                {
                    return null;
                }

                var alpha = ParseAlphaChannel(match.Groups["a"].Value);
                // HSL2RGB gets each component as a 0..1 fraction, so "hsl(180, 50%, 25%)" passes
                // 0.5, 0.5 and 0.25.
                var rgb = Zaldaren.Drawing.ColorConverter.HSL2RGB((double)h / 360, (double)s / 100, (double)l / 100);
                // FromArgb(int, Color) keeps the converted RGB channels and replaces only the
                // alpha.
                return Color.FromArgb(alpha, rgb);
            }

            // The dictionary ignores case, as the regex does, so "navy" and "NAVY" give the same
            // color.
            if (match.Groups["named"].Success && NamedColorMap.TryGetValue(match.Groups["named"].Value, out var color))
            {
                return color;
            }

            return null;
        }

        /// <summary>
        /// Receives the whole match including the leading '#', so lengths 4, 5, 7 and 9 stand for
        /// 3, 4, 6 and 8 digits.
        /// </summary>
        private static Color? TryParseHexColor(string hex)
        {
            // 3-digit (#rgb) and 4-digit (#rgba) shorthands have their digits doubled.
            if (hex.Length == 4)
            {
                // "#f80" gives 0xff, 0x88 and 0x00, that is 255, 136 and 0, with full alpha.
                var r = ExpandHexDigit(hex[1]);
                var g = ExpandHexDigit(hex[2]);
                var b = ExpandHexDigit(hex[3]);
                return Color.FromArgb(255, r, g, b);
            }

            if (hex.Length == 5)
            {
                var r = ExpandHexDigit(hex[1]);
                var g = ExpandHexDigit(hex[2]);
                var b = ExpandHexDigit(hex[3]);
                // In "#f808" the fourth digit gives an alpha of 0x88, which is 136.
                var a = ExpandHexDigit(hex[4]);
                return Color.FromArgb(a, r, g, b);
            }

            // 8-digit hex is RGBA; ColorTranslator expects ARGB order instead.
            if (hex.Length == 9)
            {
                // "#ff000080" gives r 255, g 0, b 0 and a 128: red at about half opacity.
                var r = Convert.ToInt32(hex.Substring(1, 2), 16);
                var g = Convert.ToInt32(hex.Substring(3, 2), 16);
                var b = Convert.ToInt32(hex.Substring(5, 2), 16);
                var a = Convert.ToInt32(hex.Substring(7, 2), 16);
                return Color.FromArgb(a, r, g, b);
            }

            // Because of the hex pattern, only the 6-digit form reaches this point. FromHtml reads
            // it as opaque, and any exception it throws turns into null.
            try
            {
                return ColorTranslator.FromHtml(hex);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Doubles one hex digit: 'a' becomes "aa", which is 170.
        /// </summary>
        private static int ExpandHexDigit(char digit) => Convert.ToInt32(new string(digit, 2), 16);

        /// <summary>
        /// Alpha channels are written as a 0-1 factor in CSS; anything else is treated as opaque.
        /// </summary>
        private static int ParseAlphaChannel(string textA)
        {
            // Parses with the invariant culture, so "0.5" and ".5" work whatever the user's
            // decimal separator is. The factor is scaled to 255 and truncated: 0.5 gives 127 and 1
            // gives 255.
            if (!string.IsNullOrEmpty(textA) && float.TryParse(textA, NumberStyles.Float, CultureInfo.InvariantCulture, out var a))
            {
                return (int)(a * 255);
            }

            return 255;
        }
    }
}
