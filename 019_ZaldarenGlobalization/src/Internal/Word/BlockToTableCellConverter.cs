/*
 * Turns each block of a content model into one or more Word table cells, each holding a single
 * paragraph of runs. ConvertContent walks the source and flattened blocks in pairs and splits each
 * source block into runs of spans whose styles agree on everything except the properties SpanToRun
 * turns into run formatting. Each group goes to the private constructor, which builds the cell and
 * records the matching slice of the flattened spans. Cells with no text are dropped.
 */
using Zaldaren.Enums;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model.Text;
using Zaldaren.Text;

using TextDirection = DocumentFormat.OpenXml.Wordprocessing.TextDirection;
namespace Zaldaren.Globalization.Internal.Word;

internal sealed class BlockToTableCellConverter
{
    public TableCell TranslationCell { get; }

    /// <summary>
    /// Slice of the flattened block's spans at the same positions as this cell's source spans,
    /// found by counting spans in order.
    /// </summary>
    public ArraySegment<ISpan> CorrespondingFlattenedSpans { get; }

    public IBlock FlattenedBlock { get; }

    public IEnumerable<ISpan> Spans { get; }

    public IBlock Block { get; }

    private BlockToTableCellConverter(IBlock sourceBlock, List<ISpan> sourceSpans, IBlock flattenedBlock, ArraySegment<ISpan> flattenedSpans)
    {
        CorrespondingFlattenedSpans = flattenedSpans;
        FlattenedBlock = flattenedBlock;
        Block = sourceBlock;
        Spans = sourceSpans;

        // Right-to-left or other non-default flow turns on the paragraph's bidirectional flag; a
        // null or left-to-right flow leaves the properties empty.
        var paragraphProperties = new ParagraphProperties();

        if (sourceBlock.Style.FlowDirection != null && sourceBlock.Style.FlowDirection != FlowDirection.LeftToRight)
        {
            paragraphProperties.BiDi = new BiDi();

            paragraphProperties.TextDirection = new TextDirection
            {
                Val = sourceBlock.Style.FlowDirection == FlowDirection.LeftToRight
                    ? TextDirectionValues.LefToRightTopToBottom
                    : TextDirectionValues.BottomToTopLeftToRight
            };
        }

        // The width uses dxa units, which are twentieths of a point.
        TranslationCell = new TableCell(
            new TableCellProperties(new TableCellWidth { Width = 2991.ToString(), Type = TableWidthUnitValues.Dxa }),

            new Paragraph((from span in sourceSpans select SpanToRun(span)).ToArray<OpenXmlElement>())
            {
                ParagraphProperties = paragraphProperties
            }
        );
    }

    /// <summary>
    /// Maps one span to a Word run, setting only the formatting the style actually specifies; null
    /// style properties add no element, so the run inherits them.
    /// </summary>
    private OpenXmlElement SpanToRun(ISpan span)
    {
        // Initialize the run's properties
        var runProperties = new RunProperties();

        var style = span.Style;

        string contents;

        if (style.FontIsBold != null)
        {
            // The complex-script variants are set alongside so bold and italic also apply to
            // scripts that Word formats through the complex-script properties.
            runProperties.Bold = new Bold { Val = style.FontIsBold };
            runProperties.BoldComplexScript = new BoldComplexScript { Val = style.FontIsBold };
        }

        if (style.FontIsItalic != null)
        {
            runProperties.Italic = new Italic { Val = style.FontIsItalic };
            runProperties.ItalicComplexScript = new ItalicComplexScript { Val = style.FontIsItalic };
        }

        if (style.FontIsStrikeout != null)
        {
            runProperties.Strike = new Strike { Val = style.FontIsStrikeout };
        }

        if (style.FontIsUnderline != null)
        {
            var underline = new Underline();

            if (style.FontIsUnderline != null)
            {
                underline.Val = style.FontIsUnderline.Value
                    ? UnderlineValues.Single
                    : UnderlineValues.None;
            }

            runProperties.Underline = underline;
        }

        if (style.Elevation != null)
        {
            runProperties.VerticalTextAlignment = new VerticalTextAlignment
            {
                Val = style.Elevation switch
                {
                    Elevation.Normal => VerticalPositionValues.Baseline,
                    Elevation.Superscript => VerticalPositionValues.Superscript,
                    Elevation.Subscript => VerticalPositionValues.Subscript,
                    _ => throw new ArgumentOutOfRangeException()
                }
            };
        }

        // Carriage returns become line feeds, so "a\r\nb" becomes "a\n\nb".
        contents = span.Text.Replace("\r", "\n", StringComparison.Ordinal);

        // Create a run that only has text content
        return new Run(
            runProperties,
            new DocumentFormat.OpenXml.Wordprocessing.Text(contents)
            {
                Space = SpaceProcessingModeValues.Preserve
            }
        );
    }

    /// <summary>
    /// Uses the same content as its own flattened form.
    /// </summary>
    public static IEnumerable<BlockToTableCellConverter> ConvertContent(IContent content)
    {
        return ConvertContent(content, content);
    }

    /// <summary>
    ///     Takes an IContent (flattened or not does not matter) and turns it into a sequence of TableCell that we then insert in a table in the Word doc.
    /// </summary>
    /// <remarks>
    ///     We use a static method, not a constructor, because for multiline blocks we need to create multiple
    ///     BlockToTableCellConverter, so that each has only one paragraph (otherwise Word clones the cell when we add more,
    ///     bad for perf).
    /// </remarks>
    public static IEnumerable<BlockToTableCellConverter> ConvertContent(IContent content, IContent flattenedContent)
    {
        // Zip stops at the shorter sequence, so blocks beyond the end of either content produce no
        // cells.
        foreach (var (block, flattenedBlock) in content.Blocks.Zip(flattenedContent.Blocks, (block, flattenedBlock) => (block, flattenedBlock)))
        {
            var start = 0;
            // The flattened block must have at least as many spans as the source block, or
            // building the ArraySegment below throws once the running offset passes its end.
            var flattenedSpans = flattenedBlock.Spans.ToArray();

            foreach (var sourceSpans in PartitionBlockByStyle(block))
            {
                var converter = new BlockToTableCellConverter(block, sourceSpans, flattenedBlock, new ArraySegment<ISpan>(flattenedSpans, start, sourceSpans.Count));

                // Advancing by each group's count keeps the flattened slices contiguous and
                // aligned with the source groups.
                start += sourceSpans.Count;

                // Some blocks would give an empty table cell. Remove those
                if (string.IsNullOrEmpty(converter.TranslationCell.InnerText))
                {
                    continue;
                }

                yield return converter;
            }
        }
    }

    /// <summary>
    /// Groups consecutive spans into lists. A span joins the current list when its style matches
    /// the previous span's style under AreEqualIgnoringStylesWeProcess. Otherwise the list is
    /// emitted and a new one starts. For example, spans A (bold, font X), B (italic, font X) and C
    /// (font Y) give [A, B] and [C]. The final list is always emitted, even when the block has no
    /// spans.
    /// </summary>
    private static IEnumerable<List<ISpan>> PartitionBlockByStyle(IBlock block)
    {
        ISpan? previous = null;
        var sourceSpans = new List<ISpan>();

        foreach (var span in block.Spans)
        {
            if (previous == null)
            {
                sourceSpans.Add(span);
            }
            else
            {
                if (AreEqualIgnoringStylesWeProcess(previous.Style, span.Style))
                {
                    sourceSpans.Add(span);
                }
                else
                {
                    yield return sourceSpans;
                    // A new list is created rather than cleared, because the emitted list is still
                    // held by the caller.
                    sourceSpans = [span];
                }
            }

            previous = span;
        }

        yield return sourceSpans;
    }

    /// <summary>
    /// Must be kept in sync with SpanToRun, since we only compare ISpanStyle properties we actually create.
    /// </summary>
    internal static bool AreEqualIgnoringStylesWeProcess(ISpanStyle? first, ISpanStyle? second)
    {
        // Two null styles count as equal; exactly one null counts as different.
        if (first is null && second is null)
        {
            return true;
        }

        if (first is null || second is null)
        {
            return false;
        }

        // Bold, italic, strikeout, underline and elevation are deliberately left out, so spans
        // differing only in those share a cell and become separately formatted runs.
        return first.FontFamily == second.FontFamily
               && first.FontSize == second.FontSize
               && first.ForegroundColor == second.ForegroundColor
               && first.BackgroundColor == second.BackgroundColor
               && first.UnderlineColor == second.UnderlineColor
               && first.LinkColor == second.LinkColor
               && Equals(first.Shadow, second.Shadow)
               && first.Spacing == second.Spacing
               && first.IgnoreKerningTable == second.IgnoreKerningTable
               && first.DisplayCase == second.DisplayCase
               && first.LanguageId == second.LanguageId
               && first.LinkId == second.LinkId
               && Equals(first.Image, second.Image)
               && first.WavyUnderlineColor == second.WavyUnderlineColor
               && Equals(first.TextStyle, second.TextStyle);
    }
}
