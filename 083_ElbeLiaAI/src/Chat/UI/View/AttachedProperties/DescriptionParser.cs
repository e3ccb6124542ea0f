/*
 * Turns a description string into WPF inlines and places a small color swatch before each
 * recognized color reference. FindColorReferences scans the text three times: hex codes first,
 * then rgb(...) calls, then known color names. It drops any later match that overlaps one already
 * taken, so the earlier kinds win. ParseDescription sorts the remaining spans by position and adds
 * plain runs for the gaps between them. The name lookup table and the compiled name regex are
 * built once in static initializers, and the regex is built from the table's keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using D = System.Drawing;

namespace ElbeLia.AI.Chat.UI.View.AttachedProperties
{
    internal static class DescriptionParser
    {
        public static IEnumerable<Inline> ParseDescription(string description)
        {
            var inlines = new List<Inline>();
            if (string.IsNullOrEmpty(description))
                return inlines;

            var matches = FindColorReferences(description);
            if (matches.Count == 0)
            {
                inlines.Add(new Run(description));
                return inlines;
            }

            int lastIndex = 0;
            // Sorting is needed because the results are grouped by kind, not by position. For
            // example, "Use #F00 here" gives Run("Use "), the swatch, Run(" "), Run("#F00") and
            // Run(" here"), so the matched text stays visible after its swatch.
            foreach (var match in matches.OrderBy(m => m.Index))
            {
                if (match.Index > lastIndex)
                {
                    string text = description.Substring(lastIndex, match.Index - lastIndex);
                    inlines.Add(new Run(text));
                }

                var colorBlock = CreateColorBlock(match.Color);
                inlines.Add(new InlineUIContainer()
                {
                    Child = colorBlock,
                    BaselineAlignment = BaselineAlignment.Center
                });
                inlines.Add(new Run(" "));

                inlines.Add(new Run(match.Text));

                // Spans never overlap, so the next gap's length is never negative.
                lastIndex = match.Index + match.Length;
            }

            if (lastIndex < description.Length)
            {
                string remainingText = description.Substring(lastIndex);
                inlines.Add(new Run(remainingText));
            }

            return inlines;
        }

        private static readonly Dictionary<string, D.Color> ColorNameMap = BuildColorNameMap();
        /// <summary>
        /// This must stay declared after ColorNameMap, because static initializers run in textual
        /// order and BuildColorNameRegex reads the map's keys.
        /// </summary>
        private static readonly Regex ColorNameRegex = BuildColorNameRegex();

        private sealed class ColorMatch
        {
            public int Index { get; set; }
            public int Length { get; set; }
            public string Text { get; set; }
            public D.Color Color { get; set; }
        }

        private static List<ColorMatch> FindColorReferences(string text)
        {
            var results = new List<ColorMatch>();

            // Hex: #RGB, #RRGGBB, or eight hex digits
            const string hexPattern = @"#([0-9A-Fa-f]{3}|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})\b";
            // Because \b follows the digits, "#FF0000" first tries three digits. That fails the
            // boundary since '0' follows, and the match backtracks to six digits. A run of four or
            // five digits matches nothing.
            foreach (Match match in Regex.Matches(text, hexPattern))
            {
                var color = TryParseHexColor(match.Value);
                if (color != null)
                {
                    results.Add(new ColorMatch
                    {
                        Index = match.Index,
                        Length = match.Length,
                        Text = match.Value,
                        Color = color.Value
                    });
                }
            }

            // RGB functional notation: rgb(r, g, b)
            const string rgbPattern = @"rgb\s*\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)\s*\)";
            foreach (Match match in Regex.Matches(text, rgbPattern, RegexOptions.IgnoreCase))
            {
                bool overlaps = results.Any(m => Overlaps(m.Index, m.Length, match.Index, match.Length));
                if (overlaps)
                    continue;

                // TryParse fails on numbers too large for int, so such a call stays plain text.
                if (int.TryParse(match.Groups[1].Value, out var r) &&
                    int.TryParse(match.Groups[2].Value, out var g) &&
                    int.TryParse(match.Groups[3].Value, out var b))
                {
                    // Each component is clamped to 0–255, so rgb(300, 10, 20) becomes (255, 10,
                    // 20).
                    var drawColor = D.Color.FromArgb(Math.Min(255, Math.Max(0, r)), Math.Min(255, Math.Max(0, g)), Math.Min(255, Math.Max(0, b)));
                    results.Add(new ColorMatch
                    {
                        Index = match.Index,
                        Length = match.Length,
                        Text = match.Value,
                        Color = drawColor
                    });
                }
            }

            // Named colors (alphanumeric only; uses regex with word boundaries)
            foreach (Match match in ColorNameRegex.Matches(text))
            {
                bool overlaps = results.Any(m => Overlaps(m.Index, m.Length, match.Index, match.Length));
                if (overlaps)
                    continue;

                // Both the regex and the map ignore case, so "RED" finds the Red entry.
                if (ColorNameMap.TryGetValue(match.Value, out var color))
                {
                    results.Add(new ColorMatch
                    {
                        Index = match.Index,
                        Length = match.Length,
                        Text = match.Value,
                        Color = color
                    });
                }
            }

            return results;
        }

        private static bool Overlaps(int index1, int length1, int index2, int length2)
        {
            int end1 = index1 + length1;
            int end2 = index2 + length2;
            // Spans are half-open. For (0,4) and (4,3), end1 = 4 is not greater than 4, so spans
            // that only touch do not count as overlapping.
            return end1 > index2 && end2 > index1;
        }

        private static D.Color? TryParseHexColor(string hex)
        {
            try
            {
                // FromHtml throws on input it cannot read. Any exception becomes null, so that
                // match is simply not colored.
                return D.ColorTranslator.FromHtml(hex);
            }
            catch
            {
                return null;
            }
        }

        private static UIElement CreateColorBlock(D.Color color)
        {
            var brush = new SolidColorBrush(Zaldaren.Wpf.DrawingColorExtensions.ToWpfColor(color));
            brush.Freeze();

            return new Border
            {
                Width = 12,
                Height = 12,
                BorderThickness = new Thickness(1),
                BorderBrush = new SolidColorBrush(Colors.Gray),
                Background = brush,
                Margin = new Thickness(0, 0, 2, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        private static Dictionary<string, D.Color> BuildColorNameMap()
        {
            // Keys ignore case, so the "gray" and "grey" assignments below replace or add entries
            // whatever casing the KnownColor names use.
            var map = new Dictionary<string, D.Color>(StringComparer.OrdinalIgnoreCase);
            foreach (var known in (D.KnownColor[])Enum.GetValues(typeof(D.KnownColor)))
            {
                var color = D.Color.FromKnownColor(known);
                // System colors are skipped. When two known colors share a name, the earlier enum
                // value is kept.
                if (!color.IsSystemColor && !map.ContainsKey(color.Name)) // First match wins
                {
                    map.Add(color.Name, color);
                }
            }

            // Add gray aliases
            map["gray"] = D.Color.Gray;
            map["grey"] = D.Color.Gray;
            return map;
        }

        private static Regex BuildColorNameRegex()
        {
            var names = ColorNameMap.Keys
                .Select(Regex.Escape)
                .OrderByDescending(name => name.Length);
            var pattern = $@"\b(?:{string.Join("|", names)})\b";
            return new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }
    }
}
