/*
 * Turns a plain description string into WPF inlines in which every recognized color reference is
 * shown with a small swatch before it. FindColorReferences scans in three passes: hex codes, then
 * rgb(r,g,b) calls, then known color names. A later pass drops any match that overlaps one already
 * found, so the matches never overlap. ParseDescription sorts the matches by position and
 * interleaves plain text runs with a swatch, a space and the matched text. The name map and name
 * regex are built once, in static initialization.
 */
using System.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Drawing;
using Zaldaren.Wpf;
using System.Text.RegularExpressions;
using Color = System.Drawing.Color;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;

static class DescriptionParser
{
    /// <summary>
    /// Static initializers run in textual order, and BuildColorNameRegex reads ColorNameMap, so
    /// this field must stay above ColorNameRegex.
    /// </summary>
    private static readonly Dictionary<string, Color> ColorNameMap = BuildColorNameMap();
    private static readonly Regex ColorNameRegex = BuildColorNameRegex();

    public static IEnumerable<Inline> ParseDescription(string description)
    {
        List<Inline> inlines = new();
        // Null or empty input gives an empty list, not one empty Run.
        if (string.IsNullOrEmpty(description))
            return inlines;

        var colorMatches = FindColorReferences(description);

        if (colorMatches.Count == 0)
        {
            inlines.Add(new Run(description));
            return inlines;
        }

        int lastIndex = 0;
        // Matches are gathered pass by pass, not by position, so they are sorted first; because
        // none overlap, lastIndex only grows and every slice is valid.
        foreach (var match in colorMatches.OrderBy(m => m.Index))
        {
            if (match.Index > lastIndex)
            {
                var plainText = description[lastIndex..match.Index];
                inlines.Add(new Run(plainText));
            }
            var colorBlock = CreateColorBlock(match.Color);
            // Example: "use #FF0000 here" gives Run "use ", swatch, Run " ", Run "#FF0000";
            // lastIndex becomes 4+7=11, and Run " here" is added after the loop.
            inlines.Add(new InlineUIContainer { Child = colorBlock, BaselineAlignment = System.Windows.BaselineAlignment.Center });
            inlines.Add(new Run(" "));
            inlines.Add(new Run(match.Text));

            lastIndex = match.Index + match.Length;
        }
        if (lastIndex < description.Length)
        {
            var remainingText = description[lastIndex..];
            inlines.Add(new Run(remainingText));
        }

        return inlines;
    }

    private static List<ColorMatch> FindColorReferences(string text)
    {
        var matches = new List<ColorMatch>();

        // The trailing \b rejects a 3-digit match that is followed by more hex digits. "#FF0000"
        // therefore falls through to the 6-digit alternative, and "#FFFF" matches nothing.
        const string hexPattern = @"#([0-9A-Fa-f]{3}|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})\b";
        foreach (Match match in Regex.Matches(text, hexPattern))
        {
            // Hex text that ColorTranslator cannot parse yields null, and that match is dropped.
            var color = TryParseHexColor(match.Value);
            if (color.HasValue)
            {
                matches.Add(new ColorMatch
                {
                    Index = match.Index,
                    Length = match.Length,
                    Text = match.Value,
                    Color = color.Value
                });
            }
        }

        const string rgbPattern = @"rgb\s*\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)\s*\)";
        foreach (Match match in Regex.Matches(text, rgbPattern, RegexOptions.IgnoreCase))
        {
            if (matches.Any(m => Overlaps(m.Index, m.Length, match.Index, match.Length)))
                continue;

            // A digit run too large for int fails TryParse and is skipped; values within int range
            // are clamped, so rgb(300,0,0) gives red 255.
            if (int.TryParse(match.Groups[1].Value, out int r) &&
                int.TryParse(match.Groups[2].Value, out int g) &&
                int.TryParse(match.Groups[3].Value, out int b))
            {
                Color color = Color.FromArgb(
                    Math.Min(255, Math.Max(0, r)),
                    Math.Min(255, Math.Max(0, g)),
                    Math.Min(255, Math.Max(0, b))
                );

                matches.Add(new ColorMatch
                {
                    Index = match.Index,
                    Length = match.Length,
                    Text = match.Value,
                    Color = color
                });
            }
        }

        foreach (Match match in ColorNameRegex.Matches(text))
        {
            if (matches.Any(m => Overlaps(m.Index, m.Length, match.Index, match.Length)))
                continue;

            // The regex ignores case and the map compares ordinally without case, so "Red" and
            // "RED" both resolve.
            if (ColorNameMap.TryGetValue(match.Value, out var color))
            {
                matches.Add(new ColorMatch
                {
                    Index = match.Index,
                    Length = match.Length,
                    Text = match.Value,
                    Color = color
                });
            }
        }

        return matches;
    }

    private static bool Overlaps(int index1, int length1, int index2, int length2)
    {
        int end1 = index1 + length1;
        int end2 = index2 + length2;

        // Ranges are half-open: [0,4) and [4,7) touch but do not overlap.
        return (end1 > index2) && (end2 > index1);
    }

    private static Color? TryParseHexColor(string hex)
    {
        try
        {
            return System.Drawing.ColorTranslator.FromHtml(hex);
        }
        catch
        {
            return null;
        }
    }

    private static UIElement CreateColorBlock(Color color)
    {
        var write = color.ToWpfColor();
        var brush = new SolidColorBrush(write);
        brush.Freeze();

        var border = new Border
        {
            Width = 12,
            Height = 12,
            BorderThickness = new Thickness(1),
            BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Gray),
            Background = brush,
            Margin = new Thickness(0, 0, 2, 0),
            VerticalAlignment = VerticalAlignment.Center
        };

        return border;
    }

    private static Dictionary<string, Color> BuildColorNameMap()
    {
        var map = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);

        // System colors such as ControlText are left out. ContainsKey guards against a name that
        // repeats without regard to case, because Add would throw on it.
        foreach (KnownColor knownColor in Enum.GetValues(typeof(KnownColor)))
        {
            var color = Color.FromKnownColor(knownColor);
            if (!color.IsSystemColor && !map.ContainsKey(color.Name))
                map.Add(color.Name, color);
        }

        // Map both spellings of gray to the same color
        map["gray"] = Color.Gray;
        // Gray's own name covers "gray"; "grey" is added as an alias for the same color.
        map["grey"] = Color.Gray;

        return map;
    }

    private static Regex BuildColorNameRegex()
    {
        // Names are escaped and sorted longest first, so GreenYellow is tried before Green. The \b
        // anchors also stop "Red" from matching inside "DarkRed".
        var names = ColorNameMap.Keys.Select(Regex.Escape).OrderByDescending(name => name.Length);
        var pattern = @"\b(?:" + string.Join("|", names) + @")\b";
        return new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
    }

    /// <summary>
    /// Index and Length locate the match in the source string; Text keeps the original spelling for
    /// display next to the swatch.
    /// </summary>
    private class ColorMatch
    {
        public int Index { get; set; }
        public int Length { get; set; }
        public string Text { get; set; } = string.Empty;
        public Color Color { get; set; }
    }
}
