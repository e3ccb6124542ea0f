/*
 * Reshapes blocks around "\n" breaks. SplitListItems cuts one WriterBlock into one block per line,
 * and IsSingleParagraph lets a block whose only break is its last character pass through
 * unchanged. EndBlocksWithSeparators and TrimFinalSeparator edit Zaldaren Xml blocks in place: the
 * first adds a styled "\n" between blocks, and the second removes one trailing "\n" from the last
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using WriterListType=Zaldaren.Model.Text.ListType;
using WriterFlowDirection=Zaldaren.Enums.FlowDirection;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

internal static class WriterBlockNormalizer
{
    private const string CarriageReturnLineFeed = "\r\n";

    /// <summary>
    /// This is a lazy iterator. With readsWindowsLineEndings set, each CRLF counts as one break;
    /// when it is false, "\r" stays in the text.
    /// </summary>
    internal static IEnumerable<WriterBlock> SplitListItems(
        WriterBlock block,
        bool readsWindowsLineEndings = true)
    {
        block = (block ?? new WriterBlock()) with { Spans = block?.Spans ?? Array.Empty<WriterSpan>() };

        if (IsSingleParagraph(block, readsWindowsLineEndings))
        {
            yield return readsWindowsLineEndings ? WithNormalizedParagraphBreaks(block) : block;
            yield break;
        }

        var paragraphs = GroupParagraphs(block, readsWindowsLineEndings);

        // For example, spans "a\n" and "\nb\n" group into [a], [], [b], []. A list block keeps [a]
        // and [b], while any other block drops only the final empty group, giving [a], [], [b].
        if (block.List?.Type is { } listType && listType != default(WriterListType))
        {
            paragraphs.RemoveAll(paragraph => paragraph.Count == 0);
        }
        else if (paragraphs.Count > 1 && paragraphs[^1].Count == 0)
        {
            paragraphs.RemoveAt(paragraphs.Count - 1);
        }

        foreach (var paragraph in paragraphs)
            yield return block with { Spans = paragraph.ToArray() };
    }

    /// <summary>
    /// Appends a "\n" span to each block except the last, unless the block's text already ends with
    /// "\n". The span arrays are replaced, but the block objects in the list are changed in place.
    /// </summary>
    internal static void EndBlocksWithSeparators(System.Collections.Generic.IReadOnlyList<Zaldaren.Text.Xml.Block> blocks)
    {
        for (int i = 0; i < blocks.Count - 1; i++)
        {
            if (!blocks[i].Text.EndsWith("\n", StringComparison.Ordinal))
            {
                var separatorStyle = CreateSeparatorStyle(blocks[i]);

                blocks[i].spans =
                [
                    .. blocks[i].spans,
                    new Zaldaren.Text.Xml.Span("\n", separatorStyle),
                ];
            }
        }
    }

    /// <summary>
    /// Strips one "\n" from the final block's last non-empty span. Zero-length spans are dropped
    /// when this happens. For example, spans "x" and "y\n" become "x" and "y", and a lone "\n" span
    /// is removed.
    /// </summary>
    internal static void TrimFinalSeparator(System.Collections.Generic.IReadOnlyList<Zaldaren.Text.Xml.Block> blocks)
    {
        var finalSpan = blocks.Count == 0
            ? null
            : blocks[^1].spans?.Where(span => span.Length > 0).ToArray();

        if (finalSpan is not { Length: > 0 })
            return;

        var finalSpanValue = finalSpan[^1];

        if (!finalSpanValue.Text.EndsWith("\n", StringComparison.Ordinal))
            return;

        var trimmedText = finalSpanValue.Text[..^1];
        var finalBlock = blocks[^1];

        finalBlock.spans = trimmedText.Length == 0
            ? [.. finalSpan.Take(finalSpan.Length - 1)]
            : [.. finalSpan.Take(finalSpan.Length - 1), new Zaldaren.Text.Xml.Span(trimmedText, finalSpanValue.Style)];

        // If no spans remain, the removed newline's style becomes endBlockSpanStyle, unless one is
        // already set.
        if (finalBlock.spans.Length is 0)
            finalBlock.endBlockSpanStyle ??= new Zaldaren.Text.Xml.SpanStyle(finalSpanValue.Style);
    }

    /// <summary>
    /// Each "\n" closes the current group and opens a new one. Each non-empty piece is stored as a
    /// copy of its span, so the span's formatting carries over.
    /// </summary>
    private static List<List<WriterSpan>> GroupParagraphs(WriterBlock block, bool readsWindowsLineEndings)
    {
        var paragraphs = new List<List<WriterSpan>> { new() };

        foreach (var span in block.Spans)
        {
            var parts = NormalizeParagraphBreaks(span.Text, readsWindowsLineEndings).Split('\n');

            for (var i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length > 0)
                    paragraphs[^1].Add(span with { Text = parts[i] });

                if (i < parts.Length - 1)
                    paragraphs.Add([]);
            }
        }

        return paragraphs;
    }

    /// <summary>
    /// Null spans and null texts count as empty. One final break is ignored, and any other break
    /// means there are several paragraphs.
    /// </summary>
    private static bool IsSingleParagraph(WriterBlock block, bool readsWindowsLineEndings)
    {
        var text = NormalizeParagraphBreaks(
            string.Concat(block.Spans.Select(span => span?.Text)),
            readsWindowsLineEndings);

        var withoutFinalBreak = text.EndsWith('\n') ? text[..^1] : text;

        return !withoutFinalBreak.Contains('\n');
    }

    private static WriterBlock WithNormalizedParagraphBreaks(WriterBlock block)
    {
        if (!block.Spans.Any(span => span?.Text?.Contains(CarriageReturnLineFeed, StringComparison.Ordinal) == true))
            return block;

        return block with
        {
            Spans = block.Spans
                .Select(span => span?.Text is null
                    ? span
                    : span with { Text = NormalizeParagraphBreaks(span.Text, readsWindowsLineEndings: true) })
                .ToArray()
        };
    }

    private static string NormalizeParagraphBreaks(string? text, bool readsWindowsLineEndings) =>
        readsWindowsLineEndings
            ? (text ?? string.Empty).Replace(CarriageReturnLineFeed, "\n")
            : text ?? string.Empty;

    internal static bool HasSoftBreakBeforeParagraphBreak(string? text) =>
        text?.Contains(CarriageReturnLineFeed, StringComparison.Ordinal) == true;

    /// <summary>
    /// Uses a copy of endBlockSpanStyle if it is set. Otherwise it copies the last span's style
    /// with its link id and boxed style cleared, or returns SpanStyles.None when there is no such
    /// style.
    /// </summary>
    private static ISpanStyle CreateSeparatorStyle(Zaldaren.Text.Xml.Block block)
    {
        if (block.endBlockSpanStyle is not null)
            return new Zaldaren.Text.Xml.SpanStyle(block.endBlockSpanStyle);

        var finalSpan = block.spans?.LastOrDefault();

        if (finalSpan?.Style is null)
            return SpanStyles.None;

        var separatorStyle = new Zaldaren.Text.Xml.SpanStyle(finalSpan.Style);
        separatorStyle.LinkId = null;
        separatorStyle.ClearBoxedStyle();
        return separatorStyle;
    }
}
