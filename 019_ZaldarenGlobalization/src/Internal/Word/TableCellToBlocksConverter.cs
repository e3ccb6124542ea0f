using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using DocumentFormat.OpenXml.Wordprocessing;
using BlockStyle = Zaldaren.Text.Xml.BlockStyle;
using SpanStyle = Zaldaren.Text.Xml.SpanStyle;

namespace Zaldaren.Globalization.Internal.Word;

/// <summary>
/// Converts one translation table cell into blocks, one per paragraph that yields text, so a
/// block's index need not equal its paragraph's index.
/// </summary>
internal sealed class TableCellToBlocksConverter
{
    public List<Block> Blocks { get; }

    public TableCell TranslationCell { get; }

    public TableCellToBlocksConverter(TableCell sourceTable)
    {
        TranslationCell = sourceTable;

        Blocks = [];

        // Descendants also reaches paragraphs inside nested tables, which become blocks of this
        // cell too.
        foreach (var paragraph in sourceTable.Descendants<Paragraph>())
        {
            var block = new Block();

            var blockStyle = new BlockStyle();
            // Flow direction is set only when the paragraph has both BiDi and a text direction;
            // otherwise it keeps BlockStyle's default. Values mapped to null leave the direction
            // unset, and an unlisted value throws.
            if (paragraph.ParagraphProperties?.BiDi != null
                && paragraph.ParagraphProperties?.TextDirection?.Val?.Value is not null)
            {
                blockStyle.FlowDirection = paragraph.ParagraphProperties.TextDirection.Val.Value switch
                {
                    TextDirectionValues.LefToRightTopToBottom => FlowDirection.LeftToRight,
                    TextDirectionValues.TopToBottomRightToLeft => FlowDirection.LeftToRight,
                    TextDirectionValues.BottomToTopLeftToRight => FlowDirection.RightToLeft,
                    TextDirectionValues.LefttoRightTopToBottomRotated => FlowDirection.RightToLeft,
                    TextDirectionValues.TopToBottomRightToLeftRotated => null,
                    TextDirectionValues.TopToBottomLeftToRightRotated => null,
                    TextDirectionValues.LeftToRightTopToBottom2010 => null,
                    TextDirectionValues.TopToBottomRightToLeft2010 => null,
                    TextDirectionValues.BottomToTopLeftToRight2010 => null,
                    TextDirectionValues.LeftToRightTopToBottomRotated2010 => null,
                    TextDirectionValues.TopToBottomRightToLeftRotated2010 => null,
                    TextDirectionValues.TopToBottomLeftToRightRotated2010 => null,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }

            block.style = blockStyle;

            // Runs with empty text are skipped before conversion, and spans are filtered again
            // afterwards on their converted text.
            block.spans = paragraph
                .Descendants<Run>()
                .Where(run => !string.IsNullOrEmpty(run.InnerText))
                .Select(RunToSpan)
                .Where(span => !string.IsNullOrEmpty(span.Text))
                .ToArray();

            // A paragraph with no remaining text is dropped rather than kept as an empty block.
            if (block.Length > 0)
            {
                Blocks.Add(block);
            }
        }
    }

    /// <summary>
    ///     Using the source style, replace the <see cref="SpanStyle" />'s properties that would not be XLIFF-serializable.
    /// </summary>
    /// <param name="sourceStyle"></param>
    public void ApplyReferenceSpanStyle(ISpanStyle sourceStyle)
    {
        // A null source style leaves every span unchanged.
        if (sourceStyle == null)
        {
            return;
        }

        // Only spans of the concrete Span type are restyled; other ISpan implementations keep
        // their style.
        var spans = Blocks.SelectMany(block => block.Spans.OfType<Span>());
        foreach (var span in spans)
        {
            span.style = MergeSpanStyleWithReferenceStyle(span.style, sourceStyle);
        }
    }

    /// <summary>
    ///     Using the source style to guide us on not adding properties that violate the XLIFF standard, process the target's
    ///     target blocks, possibly adding values to make sure <see cref="BlockStyle" /> properties that would not be
    ///     XLIFF-serializable.
    /// </summary>
    /// <param name="referenceBlock"></param>
    public void ApplyReferenceBlockStyle(IBlock referenceBlock)
    {
        // referenceBlock must not be null. Every block takes the reference style and keeps only
        // its own flow direction.
        foreach (var block in Blocks)
        {
            block.style = MergeBlockStyleWithReferenceStyle(block.Style, referenceBlock.Style);

            // Check if this block is in a list
            if (block.style.ListStyle != null)
            {
                // List blocks end their last span with a newline. Each call appends another one,
                // so this runs once per converter.
                var span = block.spans.LastOrDefault();
                if (span != null)
                {
                    span.text += "\n";
                }
            }
        }
    }

    /// <summary>
    /// Copies the trailing whitespace of the given span onto the last span of the last block. A
    /// null span or an empty cell leaves the text unchanged.
    /// </summary>
    public void FixUpWhitespace(ISpan lastOrDefault)
    {
        // Handle whitespace
        if (lastOrDefault == null)
        {
            return;
        }

        var lastBlock = Blocks.LastOrDefault();
        var lastSpan = lastBlock?.spans.LastOrDefault();

        // Preserve whitespace on the end of the last span
        if (lastSpan == null)
        {
            return;
        }

        // With "Hello \t" as the given text and "Hola  " as the last span, the result is "Hola
        // \t".
        var existingWhitespace = string.Concat(lastOrDefault.Text.Reverse().TakeWhile(char.IsWhiteSpace).Reverse());
        lastSpan.text = lastSpan.Text.TrimEnd() + existingWhitespace;
    }

    private Span RunToSpan(Run run)
    {
        var span = new Span();
        var spanStyle = new SpanStyle();

        // Newlines in run text are stored as carriage returns in the span.
        span.text = run.InnerText.Replace("\n", "\r", StringComparison.Ordinal);
        span.style = spanStyle;

        var runProperties = run.RunProperties;

        if (runProperties == null)
        {
            return span;
        }

        #region bold

        // The order below matters because each later step overrides the earlier one. A bare
        // element means true, an explicit value replaces that, and the complex-script form wins
        // when the run is complex script.
        if (runProperties.Bold != null)
        {
            spanStyle.FontIsBold = true;
        }

        if (runProperties.Bold?.Val != null)
        {
            spanStyle.FontIsBold = runProperties.Bold.Val;
        }

        // When complex script is on, a bare BoldComplexScript forces bold even if Bold was
        // explicitly false.
        if (runProperties.ComplexScript?.Val != null
            && runProperties.ComplexScript.Val
            && runProperties.BoldComplexScript != null)
        {
            spanStyle.FontIsBold = true;
        }

        if (runProperties.ComplexScript?.Val != null
            && runProperties.ComplexScript.Val)
        {
            if (runProperties.BoldComplexScript?.Val != null)
            {
                spanStyle.FontIsBold = runProperties.BoldComplexScript.Val;
            }
        }

        #endregion

        #region italic

        // Italic follows the same precedence as bold.
        if (runProperties.Italic != null)
        {
            spanStyle.FontIsItalic = true;
        }

        if (runProperties.Italic?.Val != null)
        {
            spanStyle.FontIsItalic = runProperties.Italic.Val;
        }

        if (runProperties.ComplexScript?.Val != null
            && runProperties.ComplexScript.Val
            && runProperties.ItalicComplexScript != null)
        {
            spanStyle.FontIsItalic = true;
        }

        if (runProperties.ComplexScript?.Val != null
            && runProperties.ComplexScript.Val)
        {
            if (runProperties.ItalicComplexScript?.Val != null)
            {
                spanStyle.FontIsItalic = runProperties.ItalicComplexScript.Val;
            }
        }

        #endregion

        #region strikethrough

        // Strike has no complex-script variant, so only presence and value apply.
        if (runProperties.Strike != null)
        {
            spanStyle.FontIsStrikeout = true;
        }

        if (runProperties.Strike?.Val != null)
        {
            spanStyle.FontIsStrikeout = runProperties.Strike.Val;
        }

        #endregion

        #region underline

        // Underline is touched only when a value is given; a bare element leaves the span's
        // underline unset.
        if (runProperties.Underline?.Val != null)
        {
            (spanStyle.FontIsUnderline, spanStyle.UnderlineStyle) =
                runProperties.Underline.Val.Value switch
                {
                    UnderlineValues.Single => (true, TextUnderlineStyle.Single),
                    UnderlineValues.Words => (true, TextUnderlineStyle.Word),
                    UnderlineValues.Double => (true, TextUnderlineStyle.Double),
                    UnderlineValues.Thick => (true, TextUnderlineStyle.Thick),
                    UnderlineValues.Dotted => (true, TextUnderlineStyle.Dotted),
                    UnderlineValues.DottedHeavy => (true, TextUnderlineStyle.DottedHeavy),
                    UnderlineValues.Dash => (true, TextUnderlineStyle.Dash),
                    UnderlineValues.DashedHeavy => (true, TextUnderlineStyle.DashedHeavy),
                    UnderlineValues.DashLong => (true, TextUnderlineStyle.DashLong),
                    UnderlineValues.DashLongHeavy => (true, TextUnderlineStyle.DashLongHeavy),
                    UnderlineValues.DotDash => (true, TextUnderlineStyle.DotDash),
                    UnderlineValues.DashDotHeavy => (true, TextUnderlineStyle.DotDashHeavy),
                    UnderlineValues.DotDotDash => (true, TextUnderlineStyle.DotDotDash),
                    UnderlineValues.DashDotDotHeavy => (true, TextUnderlineStyle.DotDotDashHeavy),
                    UnderlineValues.Wave => (true, TextUnderlineStyle.Wave),
                    UnderlineValues.WavyHeavy => (true, TextUnderlineStyle.WaveHeavy),
                    UnderlineValues.WavyDouble => (true, TextUnderlineStyle.WaveDouble),
                    UnderlineValues.None => (false, TextUnderlineStyle.None),

                    _ => (false, Enums.TextUnderlineStyle.None)
                };
            // Plain single underline and no underline keep no explicit style, so only non-default
            // styles are stored.
            if (spanStyle.FontIsUnderline != true
                || spanStyle.UnderlineStyle == TextUnderlineStyle.Single)
            {
                spanStyle.UnderlineStyle = null;
            }
        }

        #endregion

        #region vertical align, elevation

        if (runProperties.VerticalTextAlignment?.Val != null)
        {
            // Baseline and any unlisted position both mean no elevation.
            spanStyle.Elevation = runProperties.VerticalTextAlignment.Val.Value switch
            {
                VerticalPositionValues.Baseline => Elevation.Normal,
                VerticalPositionValues.Superscript => Elevation.Superscript,
                VerticalPositionValues.Subscript => Elevation.Subscript,
                _ => Elevation.Normal
            };
        }

        #endregion

        return span;
    }

    private BlockStyle MergeBlockStyleWithReferenceStyle(IBlockStyle style, IBlockStyle referenceStyle)
    {
        // The merge starts from a copy of the reference style, so the target block contributes
        // nothing but its flow direction.
        var mergedStyle = new BlockStyle(referenceStyle);

        // Preserve flow direction
        if (style.FlowDirection.HasValue)
        {
            mergedStyle.FlowDirection = style.FlowDirection;
        }

        return mergedStyle;
    }

    private static SpanStyle MergeSpanStyleWithReferenceStyle(ISpanStyle style, ISpanStyle referenceStyle)
    {
        // The span keeps its own copied properties, such as bold and italic, while every property
        // listed here is taken from the reference. referenceStyle must not be null.
        var mergedStyle = new SpanStyle(style)
        {
            // Preserve the font family of the target text
            FontFamily = referenceStyle.FontFamily,

            // Not persisted in the XLIFF. Use the font size of the target text
            FontSize = referenceStyle.FontSize,

            // Not persisted in the XLIFF. Use the fore color of the target text
            ForegroundColor = referenceStyle.ForegroundColor,

            // Not persisted in the XLIFF. Use the back color of the target text
            BackgroundColor = referenceStyle.BackgroundColor,

            // Not persisted in the XLIFF. Use the underline color of the target text
            UnderlineColor = referenceStyle.UnderlineColor,
            LinkColor = referenceStyle.LinkColor,

            // Not persisted in the XLIFF. Use the shadow of the target text
            Shadow = referenceStyle.Shadow,

            // Not persisted in the XLIFF. Use the spacing of the target text
            Spacing = referenceStyle.Spacing,

            // Not persisted in the XLIFF. Use the ignore kerning table, display case and language id of the target text.
            IgnoreKerningTable = referenceStyle.IgnoreKerningTable,
            DisplayCase = referenceStyle.DisplayCase,
            LanguageId = referenceStyle.LanguageId,

            // Not persisted in the XLIFF. Use the link id of the target text
            LinkId = referenceStyle.LinkId,

            // Not persisted in the XLIFF. Use the image of the target text
            Image = referenceStyle.Image,

            // Not persisted in the XLIFF. Use the wavy underline color of the target text
            WavyUnderlineColor = referenceStyle.WavyUnderlineColor,

            // for extra data in Word, e.g. hyperlinks and data bindings
            TextStyle = referenceStyle.TextStyle
        };

        return mergedStyle;
    }
}
