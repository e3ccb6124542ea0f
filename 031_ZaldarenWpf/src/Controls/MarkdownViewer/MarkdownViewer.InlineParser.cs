using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using static System.String;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

/// <summary>
///     A markdown parser that uses RegEx
/// </summary>
internal sealed class MarkdownParser
{
    /// <summary>
    /// Matches a list marker ("-", "*", "+" or "1.") after optional indentation; it needs trailing
    /// whitespace, so "-text" or "1.5" stays a paragraph.
    /// </summary>
    private const string ListRegex = @"^(\s*([-*+]|\d+\.)\s+)";
    private const string ListContentRegex = @"^(\s*([-*+]|\d+\.)\s+)(.*)";
    private const string OrderedListRegex = @"^\s*\d+\.\s+";
    private const string HeadingRegex = @"^\s*(#{1,6})\s+(.*)";
    /// <summary>
    /// Three or more of the same character (backreference \1), with spaces allowed between, and
    /// nothing else on the line: "- - -" and "***" match, "-*-" does not.
    /// </summary>
    private const string HorizontalRuleRegex = @"^\s*([-*_])\s*(?:\1\s*){2,}\s*$";
    private const string NewLine = "\n";
    private const string CodeBlockStart = "```";
    private const string BlockQuoteStart = ">";

    /// <summary>
    /// The \b after the digits rejects longer runs such as "#12345" instead of matching their first
    /// three digits.
    /// </summary>
    private const string HexPattern =
        @"(?<hex>#(?<hexValue>[0-9A-Fa-f]{3}|[0-9A-Fa-f]{4}|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}))\b";

    /// <summary>
    /// Channel values are only limited to three digits here; values above 255 are rejected later in
    /// ParseMatchToColor. Alpha accepts 0, 1 or a fraction such as ".5" or "0.25".
    /// </summary>
    private const string RgbPattern =
        @"(?<rgb>rgba?\s*\(\s*(?<r>\d{1,3})\s*,\s*(?<g>\d{1,3})\s*,\s*(?<b>\d{1,3})\s*(?:,\s*(?<a>0|1|0?\.\d+)\s*)?\))";

    private const string HslPattern =
        @"(?<hsl>hsla?\s*\(\s*(?<h>\d{1,3})\s*,\s*(?<s>\d{1,3})%\s*,\s*(?<l>\d{1,3})%\s*(?:,\s*(?<a>0|1|0?\.\d+)\s*)?\))";

    // A map for basic color names to their corresponding System.Drawing.Color
    private static readonly Dictionary<string, Color> NamedColorMap =
        Enum.GetValues(typeof(KnownColor))
            .Cast<KnownColor>()
            .Select(Color.FromKnownColor)
            .Where(color => !color.IsSystemColor)
            .ToDictionary(
                color => color.Name,
                color => color,
                StringComparer.OrdinalIgnoreCase); // Optional: Allows case-insensitive matching

    // A single regex pattern that OR's all named colors together, ordered by length descending so that longer names are matched before shorter ones
    private static readonly string NamedColorsPattern =
        @$"\b(?<named>{Join("|", NamedColorMap.Keys.OrderByDescending(k => k.Length).Select(Regex.Escape))})\b";

    /// <summary>
    /// Null when no format is enabled; it is rebuilt each time RenderedColorBlocks is set, so
    /// changing the formats never leaves a stale regex behind.
    /// </summary>
    private Regex? currentColorRegex;
    private ColorCodeFormats renderedColorBlocks;

    /// <summary>
    ///     Gets or sets the color code formats.
    /// </summary>
    /// <value>
    ///     The color code formats.
    /// </value>
    public ColorCodeFormats RenderedColorBlocks
    {
        get => renderedColorBlocks;
        set
        {
            renderedColorBlocks = value;
            currentColorRegex = GetColorRegex(value);
        }
    }

    /// <summary>
    ///     Parses the blocks.
    /// </summary>
    /// <param name="markdown">The markdown.</param>
    /// <returns>List&lt;MarkdownBlock&gt;.</returns>
    public List<MarkdownBlock> ParseBlocks(string markdown)
    {
        // CRLF is folded to LF before splitting so that no line keeps a trailing '\r', which would
        // break the "$" anchor in HorizontalRuleRegex and end up in block content.
        var lines = markdown.Replace("\r\n", NewLine)
            .Split(['\n']);

        var blocks = new List<MarkdownBlock>();

        for (var i = 0; i < lines.Length; i++)
        {
            var line = lines[i];

            if (line.StartsWith(CodeBlockStart, StringComparison.Ordinal))
            {
                // Code block
                var lineStart = ++i;
                // Scans to the closing fence. If there is none, the code block runs to the end of
                // the input.
                for (; i < lines.Length && !lines[i].StartsWith(CodeBlockStart, StringComparison.Ordinal); i++)
                {
                }

                // lineStart..i-1 covers only the lines between the fences. For an empty block
                // (fence directly followed by fence) the count is 0 and the content is empty.
                var codeContent = Join($"{NewLine}", lines, lineStart, i - lineStart);
                blocks.Add(new MarkdownBlock
                {
                    Type = MarkdownBlockType.Code,
                    Content = codeContent,
                    CodeBlockLanguage = line.Length > CodeBlockStart.Length
                        ? line.Substring(CodeBlockStart.Length).Trim()
                        : Empty
                });

                // i is left on the closing fence; the loop's own i++ steps over it to the next line.
            }
            else if (line.StartsWith(BlockQuoteStart, StringComparison.Ordinal))
            {
                // Inline blockquote
                var quoteLines = new List<string>();
                // Consecutive ">" lines form one quote. Afterwards i is stepped back so that the
                // outer i++ lands on the first non-quote line.
                for (; i < lines.Length && lines[i].StartsWith(BlockQuoteStart, StringComparison.Ordinal); i++)
                {
                    // Drops the ">" and any spaces after it, so "> text" and ">text" give the same
                    // line.
                    quoteLines.Add(lines[i].Substring(1).TrimStart());
                }

                i--;

                var content = Join(NewLine, quoteLines);
                blocks.Add(new MarkdownBlock
                {
                    Type = MarkdownBlockType.BlockQuote,
                    Content = content,
                    ColorMatches = ParseColorMatches(content)
                });
            }
            else
            {
                // Paragraph including lists and inline-elements
                var block = new MarkdownBlock { Type = MarkdownBlockType.Paragraph };

                var listLevel = 0;
                // Indentation is counted in whitespace characters, so a tab counts the same as one
                // space.
                var previousIndent = line.TakeWhile(char.IsWhiteSpace).Count();
                var levelIndents = new List<int>();

                MarkdownBlock? currentListItem = null;
                var currentListItemIndent = 0;

                // A paragraph block takes lines until a fence or quote starts. i is then stepped
                // back so the outer loop's i++ lands on that line and it is parsed as a fence or
                // quote.
                while (i < lines.Length && !lines[i].StartsWith(CodeBlockStart, StringComparison.Ordinal) &&
                       !lines[i].StartsWith(BlockQuoteStart, StringComparison.Ordinal))
                {
                    var line2 = lines[i];

                    if (Regex.IsMatch(line2, HorizontalRuleRegex))
                    {
                        // A rule ends the current paragraph block so the rule is placed between
                        // the blocks in order. The list state is reset because the next block
                        // starts fresh.
                        if (block.SubItems.Count > 0)
                        {
                            blocks.Add(block);
                            block = new MarkdownBlock
                            {
                                Type = MarkdownBlockType.Paragraph
                            };
                            listLevel = 0;
                            previousIndent = 0;
                            levelIndents.Clear();
                        }

                        blocks.Add(new MarkdownBlock
                        {
                            Type = MarkdownBlockType.HorizontalRule
                        });

                        i++;
                        continue;
                    }

                    // Check for headings
                    var headingMatch = Regex.Match(line2, HeadingRegex);
                    if (headingMatch.Success)
                    {
                        block.SubItems.Add(new MarkdownBlock
                        {
                            Type = MarkdownBlockType.Heading,
                            HeadingLevel = headingMatch.Groups[1].Value.Length,
                            Content = headingMatch.Groups[2].Value.Trim()
                        });
                        currentListItem = null;
                        i++;
                    }
                    else if (!Regex.IsMatch(line2, ListRegex))
                    {
                        // If a non-empty line and current list item,
                        // then there may be content with indent spaces on this line that belongs to the list item.
                        // Include it as a new paragraph inside list item section.
                        if (currentListItem is not null &&
                            !IsNullOrWhiteSpace(line2))
                        {
                            var indent = line2.TakeWhile(char.IsWhiteSpace).Count();
                            // Only text indented deeper than its list item's marker counts as a
                            // continuation; equal or shallower text becomes an ordinary paragraph.
                            if (indent > currentListItemIndent)
                            {
                                var paragraphContent = line2.TrimStart();
                                var listItemParagraph = new MarkdownBlock
                                {
                                    Type = MarkdownBlockType.Paragraph,
                                    Content = paragraphContent,
                                    ColorMatches = ParseColorMatches(paragraphContent),
                                    IsListContinuation = true
                                };
                                block.SubItems.Add(listItemParagraph);

                                i++;
                                continue;
                            }
                        }

                        var paragraph = new MarkdownBlock
                        {
                            Type = MarkdownBlockType.Paragraph,
                            Content = line2,
                            ColorMatches = ParseColorMatches(line2)
                        };
                        block.SubItems.Add(paragraph);

                        // Non-empty line found, so the list item ends
                        if (!Regex.IsMatch(line2, ListRegex) &&
                            !IsNullOrWhiteSpace(line2))
                        {
                            currentListItem = null;
                        }

                        i++;
                    }
                    else
                    {
                        var indent = line2.TakeWhile(char.IsWhiteSpace).Count();
                        if (indent < previousIndent)
                        {
                            // On an outdent, the level is the position of a matching earlier
                            // indent. If no level had that exact indent, IndexOf returns -1 and
                            // the level becomes 0. For example, indents 0, 2, 4, then 2 give
                            // levels 0, 1, 2, then 1.
                            listLevel = indent >= 1 ? levelIndents.IndexOf(indent) + 1 : 0;
                        }
                        else if (indent > previousIndent)
                        {
                            // levelIndents[n] records the indent that opened level n+1. An
                            // existing entry is overwritten when a level is reopened with a
                            // different indent.
                            if (levelIndents.Count <= listLevel)
                            {
                                levelIndents.Add(indent);
                            }
                            else
                            {
                                levelIndents[listLevel] = indent;
                            }

                            listLevel++;
                        }

                        previousIndent = indent;

                        var listItemMatch = Regex.Match(line2, ListContentRegex);
                        var listItemContent = listItemMatch.Success ? listItemMatch.Groups[3].Value : Empty;
                        var listItem = new MarkdownBlock
                        {
                            Type = Regex.IsMatch(line2, OrderedListRegex)
                                ? MarkdownBlockType.OrderedList
                                : MarkdownBlockType.UnorderedList,
                            ListLevel = listLevel,
                            Content = listItemContent,
                            ColorMatches = ParseColorMatches(listItemContent)
                        };
                        block.SubItems.Add(listItem);
                        currentListItem = listItem;

                        currentListItemIndent = indent;

                        i++;
                    }
                }

                i--;
                blocks.Add(block);
            }
        }

        return blocks;
    }

    /// <summary>
    ///     Parses for color matches.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns>IEnumerable&lt;ColorMatch&gt;.</returns>
    public List<ColorMatch> ParseColorMatches(string text)
    {
        // Returns an empty list, never null, so callers can enumerate the result directly.
        if (RenderedColorBlocks == ColorCodeFormats.None || IsNullOrEmpty(text) || currentColorRegex == null)
        {
            return [];
        }

        var rawMatches = currentColorRegex.Matches(text);

        if (rawMatches.Count == 0)
        {
            return [];
        }

        var output = new List<ColorMatch>(rawMatches.Count);

        foreach (Match match in rawMatches)
        {
            // Matches whose values are out of range (e.g. rgb(300,0,0)) are skipped, not reported.
            if (ParseMatchToColor(match) is not { } color)
            {
                continue;
            }

            output.Add(new ColorMatch(match.Index, match.Length, match.Value, color));
        }

        return output;
    }

    /// <summary>
    ///     Gets the color regex.
    /// </summary>
    /// <param name="formats">The formats.</param>
    /// <returns>Regex.</returns>
    private static Regex? GetColorRegex(ColorCodeFormats formats)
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

        // If there are no patterns, return null (i.e., no color regex).
        if (patterns.Count <= 0)
        {
            return null;
        }

        // Join the patterns with the OR (|) operator.
        return new Regex(
            Join("|", patterns),
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled
        );
    }

    /// <summary>
    ///     Parses the match to color.
    ///     Originally thinking was to just use <see cref="System.Drawing.ColorTranslator.FromHtml" /> for as many things as I
    ///     could but the HSL and RGB and not working.
    /// </summary>
    /// <param name="match">The match.</param>
    /// <returns>Color.</returns>
    private static Color? ParseMatchToColor(Match match)
    {
        if (match.Groups["hex"].Success)
        {
            // If we have full alpha color code, use this to get transparency
            if (match.Value.Length == 9)
            {
                var a = Convert.ToInt32(match.Value.Substring(7, 2), 16);
                var r = Convert.ToInt32(match.Value.Substring(1, 2), 16);
                var g = Convert.ToInt32(match.Value.Substring(3, 2), 16);
                var b = Convert.ToInt32(match.Value.Substring(5, 2), 16);
                return Color.FromArgb(a, r, g, b);
            }
            // Short alpha form: each digit is doubled, same RGBA order as the full alpha form
            if (match.Value.Length == 5)
            {
                var r = Convert.ToInt32(new string(match.Value[1], 2), 16);
                var g = Convert.ToInt32(new string(match.Value[2], 2), 16);
                var b = Convert.ToInt32(new string(match.Value[3], 2), 16);
                var a = Convert.ToInt32(new string(match.Value[4], 2), 16);
                return Color.FromArgb(a, r, g, b);
            }
            // If we don't use ARGB setting, Color.FromArgb does not know how to convert none fully formed colors of 3 digits
            return ColorTranslator.FromHtml(match.Value);
        }

        if (match.Groups["rgb"].Success)
        {
            // Validate numeric ranges without calling Substring + Parse more than once.
            if (!int.TryParse(match.Groups["r"].Value, out var r) || r is < 0 or > 255 ||
                !int.TryParse(match.Groups["g"].Value, out var g) || g is < 0 or > 255 ||
                !int.TryParse(match.Groups["b"].Value, out var b) || b is < 0 or > 255)
            {
                return null;
            }

            var aVal = 255;
            var aStr = match.Groups["a"].Value;
            if (!IsNullOrEmpty(aStr) && float.TryParse(aStr, NumberStyles.Float, CultureInfo.InvariantCulture, out var alpha))
            {
                // Maps a fraction to a byte and truncates: 0.5 gives 127, and 1 gives 255.
                aVal = (int)(alpha * 255);
            }

            return Color.FromArgb(aVal, r, g, b);
        }

        if (match.Groups["hsl"].Success)
        {
            // Parse H, S, L.
            if (!int.TryParse(match.Groups["h"].Value, out var h) || h is < 0 or > 360 ||
                !int.TryParse(match.Groups["s"].Value, out var s) || s is < 0 or > 100 ||
                !int.TryParse(match.Groups["l"].Value, out var l) || l is < 0 or > 100)
            {
                return null;
            }

            var aValue = 255;
            var aString = match.Groups["a"].Value;
            if (!IsNullOrEmpty(aString) && float.TryParse(aString, NumberStyles.Float, CultureInfo.InvariantCulture, out var alpha))
            {
                aValue = (int)(alpha * 255);
            }

            // Saturation and lightness are passed as fractions: 50% becomes 0.5.
            var color = Zaldaren.Drawing.ColorConverter.HSL2RGB(h, s / 100.0, l / 100.0);

            // Only the alpha is taken from the match; the RGB channels come from the converted
            // color.
            return Color.FromArgb(aValue, color);
        }

        // NamedColorMap ignores case, so "RED" and "red" resolve to the same color.
        if (match.Groups["named"].Success &&
            NamedColorMap.TryGetValue(match.Groups["named"].Value, out var foundColor))
        {
            return foundColor;
        }

        return null;
    }
}
