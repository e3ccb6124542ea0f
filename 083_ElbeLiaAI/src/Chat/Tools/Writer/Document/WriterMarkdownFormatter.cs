/*
 * ToMarkdown walks the non-null blocks and first merges neighbouring spans that share emphasis and
 * link id. It formats each span with character escapes, hard line breaks and emphasis markers,
 * then escapes line starts across the whole block text. List blocks get an indent and a bullet or
 * number marker, with numbering tracked per indent level in a dictionary that any non-list block
 * clears. ToPlainText skips all escaping and joins raw span text block by block with newlines.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.Model.Text;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

internal sealed class WriterListStyle
{
    [System.ComponentModel.Description("List kind.")]
    public ListType? Type { get; init; }

    [System.ComponentModel.Description("Bullet or numbering suffix format.")]
    public ListTypeFormat? Format { get; init; }

    [System.ComponentModel.Description("Unicode code point for a character bullet.")]
    public int? BulletCharacter { get; init; }

    [System.ComponentModel.Description("Font family used for a character bullet.")]
    public string? BulletFont { get; init; }

    [System.ComponentModel.Description("Marker size as a percentage of the default.")]
    public int? Size { get; init; }

    [System.ComponentModel.Description("Marker color as #RRGGBB or #AARRGGBB, with alpha first (not the CSS #RRGGBBAA order).")]
    public string? Color { get; init; }

    [System.ComponentModel.Description("Starting number for a numbered list.")]
    public int? Start { get; init; }
}

/// <summary>
/// Formats plain text or Markdown from Writer block and span models.
/// </summary>
internal static class WriterMarkdownFormatter
{
    /// <summary>
    /// One indent unit per list nesting level.
    /// </summary>
    private const string ListIndent = "    ";
    /// <summary>
    /// Two trailing spaces before the newline make a Markdown hard line break.
    /// </summary>
    private const string MarkdownLineBreak = "  \n";

    /// <summary>
    /// Multiline makes ^ match at every line start; removing leading blanks stops a line from being
    /// read as an indented code block or continuation.
    /// </summary>
    private static readonly Regex LineIndentation = new(@"^[ \t]+", RegexOptions.Multiline);
    /// <summary>
    /// A leading #, &gt;, +, - or = could start a heading, quote, list item or setext underline, so
    /// it gets a backslash.
    /// </summary>
    private static readonly Regex LineStartBlockMarker = new(@"^([#>+\-=])", RegexOptions.Multiline);
    /// <summary>
    /// The backslash goes between the number and its delimiter, so "12. item" becomes "12\. item"
    /// and is no longer an ordered list marker.
    /// </summary>
    private static readonly Regex LineStartOrderedListMarker = new(@"^(\d{1,9})([.)])", RegexOptions.Multiline);

    /// <summary>
    /// Returns plain text without HTML, RTF payloads, XML, or markup.
    /// </summary>
    public static string ToPlainText(WriterDocument document)
    {
        IEnumerable<WriterBlock> blocks = GetBlocks(document);
        // Null spans are filtered out before the formatter runs, which is why span! holds.
        return string.Join("\n", blocks.Select(block => GetBlockText(block, span => span!.Text ?? string.Empty)));
    }

    public static string EscapePlainText(string? text)
    {
        // The order matters: characters are escaped first, then newlines become hard breaks, then
        // each new line start is escaped; "a\n# b" becomes "a  \n\# b".
        return EscapeLineStarts(ToMarkdownLineBreaks(Escape(text ?? string.Empty)));
    }

    /// <summary>
    /// Returns GitHub-flavored Markdown for the WriterBlock model.
    /// </summary>
    public static string ToMarkdown(WriterDocument document)
    {
        IEnumerable<WriterBlock> blocks = GetBlocks(document);
        StringBuilder builder = new();
        Dictionary<int, int> numberCounters = [];
        WriterBlock? previousBlock = null;
        int listLevel = -1;

        foreach (WriterBlock block in blocks)
        {
            bool isList = IsList(block);
            // Line-start escaping runs on the joined block text, so it also reaches lines created
            // by hard breaks inside spans.
            string text = EscapeLineStarts(GetBlockText(MergeEmphasisRuns(block), FormatSpan));

            if (previousBlock is not null)
            {
                // List items that follow each other get a single newline so they stay in one list;
                // everything else gets a blank line.
                builder.Append(isList && IsList(previousBlock) ? "\n" : "\n\n");
            }

            if (isList)
            {
                // A level can rise at most one step above the previous list item, and the first
                // item after a non-list block is clamped to 0; indents 0 then 3 give levels 0 then
                // 1.
                int level = Math.Clamp(block.IndentLevel ?? 0, 0, listLevel + 1);
                listLevel = level;
                builder.Append(string.Concat(Enumerable.Repeat(ListIndent, level)));
                builder.Append(GetListMarker(block, level, numberCounters));
                builder.Append(text);
            }
            else
            {
                // A non-list block ends the list, so the next numbered item restarts from its
                // Start value.
                numberCounters.Clear();
                listLevel = -1;
                builder.Append(text);
            }

            previousBlock = block;
        }

        return builder.ToString();
    }

    /// <summary>
    /// Converts line endings inside a model paragraph into Markdown hard line breaks.
    /// </summary>
    private static string ToMarkdownLineBreaks(string text)
    {
        return text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", MarkdownLineBreak);
    }

    private static IEnumerable<WriterBlock> GetBlocks(WriterDocument? document)
    {
        // A null document or null block array gives an empty sequence, and ToMarkdown then returns
        // an empty string.
        return (document?.Blocks ?? []).Where(static block => block is not null);
    }

    private static string GetBlockText(WriterBlock block, Func<WriterSpan?, string> spanFormatter)
    {
        // Trimming also drops a hard break left at the end of a block, since "  \n" is made only
        // of trimmed characters.
        return string.Concat((block.Spans ?? [])
            .Where(static span => span is not null)
            .Select(spanFormatter))
            .TrimEnd('\r', '\n', ' ');
    }

    private static bool IsList(WriterBlock block)
    {
        // A null List or a Type of null or None counts as a normal paragraph.
        return block.List?.Type is not null and not ListType.None;
    }

    private static string GetListMarker(WriterBlock block, int level, IDictionary<int, int> numberCounters)
    {
        // Counters for deeper levels are dropped so a nested list restarts at its Start when it
        // appears again; ToList copies the keys because the dictionary cannot change during
        // enumeration.
        foreach (int key in numberCounters.Keys.Where(key => key > level).ToList())
        {
            numberCounters.Remove(key);
        }

        if (block.List!.Type == ListType.Bullet)
        {
            // A bullet at this level clears its counter, so a later numbered item here starts
            // over.
            numberCounters.Remove(level);
            return "- ";
        }

        // Start is read only for the first item at a level and is raised to at least 1; Start 0
        // gives 1, and Start 5 gives 5 then 6.
        int number = numberCounters.TryGetValue(level, out int previous) ? previous + 1 : Math.Max(1, block.List.Start ?? 1);
        numberCounters[level] = number;
        return $"{number}. ";
    }

    /// <summary>
    /// Merges adjacent spans with the same emphasis before emphasis markers are added.
    /// </summary>
    private static WriterBlock MergeEmphasisRuns(WriterBlock block)
    {
        List<WriterSpan> spans = [];
        foreach (WriterSpan span in (block.Spans ?? []).Where(static span => span is not null))
        {
            // Underline, color, font and other properties are not compared, so the merged span
            // keeps those of the first span.
            if (spans.Count > 0 && HasSameEmphasis(spans[^1], span))
            {
                spans[^1] = spans[^1] with { Text = spans[^1].Text + span.Text };
                continue;
            }

            spans.Add(span);
        }

        return block with { Spans = spans.ToArray() };
    }

    private static bool HasSameEmphasis(WriterSpan first, WriterSpan second)
    {
        return first.Bold.GetValueOrDefault() == second.Bold.GetValueOrDefault()
            && first.Italic.GetValueOrDefault() == second.Italic.GetValueOrDefault()
            && first.Strikeout.GetValueOrDefault() == second.Strikeout.GetValueOrDefault()
            && first.LinkId == second.LinkId;
    }

    private static string FormatSpan(WriterSpan? span)
    {
        string text = ToMarkdownLineBreaks(Escape(span!.Text ?? string.Empty));
        // Spans made only of whitespace get no emphasis markers.
        if (string.IsNullOrWhiteSpace(text))
        {
            return text;
        }

        // Leading and trailing whitespace stays outside the markers, because CommonMark delimiters
        // next to whitespace do not open or close emphasis; " bold " becomes " **bold** ".
        string before = text[..(text.Length - text.TrimStart().Length)];
        string after = text[text.TrimEnd().Length..];
        string core = text.Trim();

        // Strikeout is applied innermost and italic next, so a bold italic "x" becomes "***x***".
        if (span.Strikeout == true)
        {
            core = "~~" + core + "~~";
        }

        if (span.Italic == true)
        {
            core = "*" + core + "*";
        }

        if (span.Bold == true)
        {
            // Bold stays the outermost marker so nesting follows CommonMark's closing-marker matching rules.
            core = "**" + core + "**";
        }

        return before + core + after;
    }

    private static string Escape(string text)
    {
        StringBuilder builder = new(text.Length);
        foreach (char character in text)
        {
            // Characters such as # or > are escaped only at line starts, by EscapeLineStarts.
            if (character is '\\' or '`' or '*' or '_' or '[' or ']' or '~' or '|' or '<' or '&')
            {
                builder.Append('\\');
            }

            builder.Append(character);
        }

        return builder.ToString();
    }

    private static string EscapeLineStarts(string text)
    {
        // Leading blanks are removed rather than escaped, so indentation inside block text is
        // lost.
        text = LineIndentation.Replace(text, string.Empty);
        text = LineStartBlockMarker.Replace(text, "\\$1");
        return LineStartOrderedListMarker.Replace(text, "$1\\$2");
    }
}
