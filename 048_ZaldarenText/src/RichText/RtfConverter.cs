/*
 * Converts between RTF and the application's block-and-span content model, running all RichTextBox
 * work on one shared STA thread. RTF import loads the input into two RichTextConverter setups with
 * different theme defaults, records formatting per character for each, and compares them. Where
 * both runs show their own theme's default, the value came from the theme, so the resulting style
 * leaves it unset and lets it be inherited. Export goes the other way: it writes the text into a
 * RichTextBox, applies paragraph then character formatting through selections, and reads back the
 * Rtf. There are also helpers for an index table of hyperlink ids and for rewriting a few fixed
 * RTF shapes into document markup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Text.RichText
{
    public static class RtfConverter
    {
        /// <summary>
        /// Blocks the caller until the STA worker finishes. Because Result is used, any failure in
        /// the worker reaches the caller wrapped in an AggregateException.
        /// </summary>
        public static IContent RtfToContent(string rtf, IColorFactory colorFactory, IBlockStyle baseStyle = null, bool fromClipboard = false)
        {
            // run on an STA thread because richtextbox is not threadsafe (uses oleconvertertorichtext)
            return Task.Factory.StartNew(() =>
                RtfToContentWork(rtf, colorFactory, baseStyle, fromClipboard),
                CancellationToken.None, TaskCreationOptions.None, StaTaskScheduler.Value).Result;
        }

        /// <summary>
        /// Produces RTF for content by merging its block and span styles over baseStyle. Failures
        /// propagate unchanged, but with a summary of the content's shape attached to the
        /// exception's Data first.
        /// </summary>
        public static string ContentToRtf(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory)
        {
            try
            {
                // run on an STA thread because richtextbox is not threadsafe (uses oleconvertertorichtext)
                return Task.Factory.StartNew(() =>
                    ContentToRtfWork(content, baseStyle, fontCache, colorFactory),
                    CancellationToken.None, TaskCreationOptions.None, StaTaskScheduler.Value).Result;
            }
            catch (Exception exception) when (AttachContentDiagnostics(exception, content))
            {
                throw;
            }
        }

        /// <summary>
        /// Used as an exception filter, so it runs before the stack unwinds. Returning false keeps
        /// the catch block from running and lets the original exception travel on as though nothing
        /// had caught it. The data goes on the inner exception of an AggregateException, because
        /// that is the worker's real failure.
        /// </summary>
        private static bool AttachContentDiagnostics(Exception exception, IContent content)
        {
            // If the exception is an AggregateException with no inner exception, the ?? falls back
            // to the aggregate itself.
            Exception thrown = (exception as AggregateException)?.InnerException ?? exception;
            try
            {
                thrown.Data["ContentToRtf.ContentShape"] = DescribeContentShape(content);
            }
            catch
            {
                // Never let diagnostics mask the original exception.
            }

            return false;
        }

        /// <summary>
        /// Builds a one-line summary of counts only, with no span text. Example for two plain spans
        /// in one block: "length=5; blocks=1; spans=2; fontFamilies=1; languageIds=[]; links=0;
        /// images=0". A nonPrintable section is added only when such characters exist.
        /// </summary>
        private static string DescribeContentShape(IContent content)
        {
            if (content == null)
            {
                return "content=null";
            }

            var builder = new StringBuilder();
            // A null Blocks collection counts as zero blocks instead of throwing. Null blocks and
            // null spans are skipped below for the same reason.
            var blocks = content.Blocks?.ToList() ?? new List<IBlock>();
            builder.Append("length=").Append(content.Length)
                .Append("; blocks=").Append(blocks.Count);

            var spanCount = 0;
            // Distinct family names are counted with ordinal comparison, so names that differ only
            // in case count separately.
            var fontFamilies = new HashSet<string>(StringComparer.Ordinal);
            var languageIds = new HashSet<int>();
            var linkedSpans = 0;
            var imageSpans = 0;
            // Maps each flagged character's code to the number of times it occurs across all
            // spans.
            var anomalousCharacters = new Dictionary<int, int>();
            foreach (var block in blocks)
            {
                foreach (var span in block?.Spans ?? Enumerable.Empty<ISpan>())
                {
                    if (span == null)
                    {
                        continue;
                    }

                    spanCount++;
                    var style = span.Style;
                    if (style != null)
                    {
                        if (!string.IsNullOrEmpty(style.FontFamily))
                        {
                            fontFamilies.Add(style.FontFamily);
                        }

                        if (style.LanguageId.HasValue)
                        {
                            languageIds.Add(style.LanguageId.Value);
                        }

                        if (style.LinkId.HasValue)
                        {
                            linkedSpans++;
                        }

                        if (style.Image != null)
                        {
                            imageSpans++;
                        }
                    }

                    var text = span.Text;
                    if (text == null)
                    {
                        continue;
                    }

                    foreach (var character in text)
                    {
                        // Flags control characters, lone surrogate halves and Unicode format
                        // characters. A surrogate pair is therefore counted as two separate
                        // entries.
                        if (char.IsControl(character) || char.IsSurrogate(character) ||
                            char.GetUnicodeCategory(character) == UnicodeCategory.Format)
                        {
                            // TryGetValue leaves count at 0 for a new key, so the first hit stores
                            // 1.
                            anomalousCharacters.TryGetValue(character, out var count);
                            anomalousCharacters[character] = count + 1;
                        }
                    }
                }
            }

            builder.Append("; spans=").Append(spanCount)
                .Append("; fontFamilies=").Append(fontFamilies.Count)
                .Append("; languageIds=[").Append(string.Join(",", languageIds.OrderBy(id => id))).Append(']')
                .Append("; links=").Append(linkedSpans)
                .Append("; images=").Append(imageSpans);

            if (anomalousCharacters.Count > 0)
            {
                // Keeps at most the 32 most frequent characters, each written as its hex code and
                // count. For example, three tab characters become "U+0009x3".
                var anomalies = anomalousCharacters
                    .OrderByDescending(pair => pair.Value)
                    .Take(32)
                    .Select(pair => $"U+{pair.Key:X4}x{pair.Value}");
                builder.Append("; nonPrintable=[").Append(string.Join(",", anomalies)).Append(']');
            }

            return builder.ToString();
        }

        /// <summary>
        /// Null stays null. Otherwise the value goes through MathEx.Constrain with bounds 0 and
        /// float.MaxValue before it is returned.
        /// </summary>
        internal static float? GetTrailingMarginValue(float? originalValue)
        {
            if (!originalValue.HasValue)
            {
                return null;
            }

            float constraint = originalValue.Value;
            MathEx.Constrain(ref constraint, 0, float.MaxValue);

            return constraint;
        }

        /// <summary>
        /// Converts RTF to content on the STA thread. A null rtf throws; an empty one gives empty
        /// StringContent without creating any control.
        /// </summary>
        private static IContent RtfToContentWork(string rtf,
            IColorFactory colorFactory,
            IBlockStyle baseStyle = null,
            bool fromClipboard = false)
        {
            if (rtf == null)
            {
                throw new ArgumentNullException(nameof(rtf));
            }
            if (string.IsNullOrEmpty(rtf))
            {
                return new StringContent(string.Empty);
            }

            using var richTextBox = new RtfConvertingRichTextBox();

            // The verbatim string is the four characters backslash, r, backslash, n. It removes
            // that literal text from the RTF, not real line breaks.
            rtf = rtf.Replace(@"\r\n", string.Empty);
            var content = new StringBuilderContent();
            RichTextConverter richTextConverter1 = CreateThemeOneRichTextConverter();
            RichTextConverter richTextConverter2 = CreateThemeTwoRichTextConverter();
            // Both converters process the same input. Their outputs differ only where a value
            // falls back to a theme default, which is what the comparisons in SelectionSpanStyle
            // and SelectionBlockStyle rely on.
            var rtf1 = richTextConverter1.ConvertToRtf(rtf, false);
            var rtf2 = richTextConverter2.ConvertToRtf(rtf, false);
            KeyedArray<SpanStyleThemeCompareProperties> rtfConvertedSpanStyleProperties =
                new KeyedArray<SpanStyleThemeCompareProperties>();
            KeyedArray<SpanStyleThemeCompareProperties> rtfFallbackSpanStyleProperties =
                new KeyedArray<SpanStyleThemeCompareProperties>();
            KeyedArray<BlockStyleThemeCompareProperties> rtfConvertedBlockStyleProperties =
                new KeyedArray<BlockStyleThemeCompareProperties>();
            KeyedArray<BlockStyleThemeCompareProperties> rtfFallbackBlockStyleProperties =
                new KeyedArray<BlockStyleThemeCompareProperties>();
            // The theme-two RTF is loaded first and the theme-one RTF last. This order matters:
            // the box must end up holding the theme-one text, because the loop below walks
            // richTextBox. Both property arrays are read by character index, so each index is
            // expected to mean the same character in both runs.
            ReadStyleProperties(richTextBox, rtf2, richTextConverter2, baseStyle, colorFactory, fromClipboard,
                rtfFallbackBlockStyleProperties, rtfFallbackSpanStyleProperties);
            ReadStyleProperties(richTextBox, rtf1, richTextConverter1, baseStyle, colorFactory, fromClipboard,
                rtfConvertedBlockStyleProperties, rtfConvertedSpanStyleProperties);
            // currentStart is the content offset where the open paragraph began. currentBlockStyle
            // is null between paragraphs, so the first visible character of the next paragraph
            // captures that paragraph's block style.
            var currentStart = 0;
            BlockStyle currentBlockStyle = null;
            for (var i = 0; i < richTextBox.TextLength;)
            {
                richTextBox.Select(i, 1);
                if (currentBlockStyle == null)
                {
                    currentBlockStyle = SelectionBlockStyle(rtfConvertedBlockStyleProperties[i],
                        rtfFallbackBlockStyleProperties[i], fromClipboard);
                }
                var selectionText = richTextBox.SelectedText;
                // An empty selection yields no text, so the position is skipped without taking a
                // span style.
                if (selectionText.Length == 0)
                {
                    i++;
                    continue;
                }

                SpanStyle currentSpanStyle = SelectionSpanStyle(rtfConvertedSpanStyleProperties[i],
                    rtfFallbackSpanStyleProperties[i], richTextConverter1, richTextConverter2, colorFactory, baseStyle);

                if (fromClipboard)
                {
                    currentSpanStyle.LinkId = null;
                }

                // A line break carrying the \line control word becomes '\r', a break inside the
                // block. Any other CR or LF becomes '\n', which ends the paragraph.
                if (selectionText[0] == '\r' || selectionText[0] == '\n')
                {
                    if (richTextBox.SelectedRtf.Contains(@"\line", StringComparison.Ordinal))
                    {
                        content.Append('\r'.ToString(),
                            currentSpanStyle,
                            currentBlockStyle);
                    }
                    else
                    {
                        content.Append('\n'.ToString(),
                            currentSpanStyle,
                            currentBlockStyle);
                        // The paragraph's list style is stacked under one whose Color is the
                        // text's foreground, so a bullet or number takes the colour of its
                        // paragraph mark.
                        currentBlockStyle.ListStyle = ListStyles.Stacked(new ListStyle
                        {
                            Color = currentSpanStyle.ForegroundColor
                        }, currentBlockStyle.ListStyle);
                        // Applies the captured block style to the whole block that contains
                        // currentStart. The style is then cleared, and the next paragraph starts
                        // after the '\n' just appended.
                        content.SetBlockStyle(content.ExpandToBlock(new Range(currentStart, currentStart)),
                            currentBlockStyle);
                        currentBlockStyle = null;
                        currentStart = content.Length;
                    }

                    // A CR followed by LF is one paragraph break. Re-selecting two characters and
                    // bumping i makes the advance below skip the LF. Example: CR at 10 and LF at
                    // 11 gives selection 10 with length 2, so nextIndex is 12 and i becomes 12.
                    if (selectionText[0] == '\r' && i + 2 <= richTextBox.TextLength)
                    {
                        richTextBox.Select(i, 2);
                        if (richTextBox.SelectedText[1] == '\n')
                        {
                            i++;
                        }
                    }
                }
                else
                {
                    // Characters that Characters.IsAllowedCharacter rejects are dropped, but their
                    // position is still consumed.
                    if (Characters.IsAllowedCharacter(selectionText[0]))
                    {
                        content.Append(selectionText, currentSpanStyle, currentBlockStyle);
                    }
                }
                var nextIndex = richTextBox.SelectionStart + richTextBox.SelectionLength;
                // Moves to the end of the selection, and always by at least one, so the loop
                // cannot stall if the box reports a selection that does not move forward.
                i = nextIndex <= i ? i + 1 : nextIndex;
            }

            // A null style here means the text ended on a paragraph break. An empty final block is
            // then styled at the content end, using the last character's properties, so the
            // trailing paragraph keeps its formatting.
            if (currentBlockStyle == null && richTextBox.TextLength > 0)
            {
                richTextBox.Select(richTextBox.TextLength, 0);
                var currentSpanStyle = SelectionSpanStyle(rtfConvertedSpanStyleProperties[richTextBox.TextLength - 1],
                    rtfFallbackSpanStyleProperties[richTextBox.TextLength - 1],
                    richTextConverter1, richTextConverter2, colorFactory, baseStyle);
                currentBlockStyle = SelectionBlockStyle(rtfConvertedBlockStyleProperties[richTextBox.TextLength - 1],
                    rtfFallbackBlockStyleProperties[richTextBox.TextLength - 1], fromClipboard);
                currentBlockStyle.BaseSpanStyle = SpanStyles.BaseStacked(currentSpanStyle, currentBlockStyle.BaseSpanStyle);
                content.SetBlockStyle(new Range(content.Length, content.Length), currentBlockStyle);
            }
            return content;
        }

        /// <summary>
        /// Builds RTF on the STA thread. Paragraph formatting goes block by block first, then
        /// character formatting span by span, all through selections on a temporary RichTextBox.
        /// baseStyle must be non-null, since its BaseSpanStyle is read right away.
        /// </summary>
        private static string ContentToRtfWork(IContent content, IBlockStyle baseStyle, IFontCache fontCache,
            IColorFactory colorFactory)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            using var richTextBox = new RtfConvertingRichTextBox();

            // The base font is set before the text, so characters that no span overrides get it as
            // they are inserted.
            richTextBox.SelectionGdiFont = baseStyle.BaseSpanStyle.GetFont(fontCache);
            richTextBox.Text = content.Text;

            // Holds one numbering value per block, matched to the blocks in WithRanges by position
            // through blockIndex. A value of 0 leaves the control's numbering start unchanged.
            var numberings = content.Blocks.Numbered().Select(kvp => kvp.Key).ToList();
            int blockIndex = 0;
            foreach (var kvp in content.Blocks.WithRanges())
            {
                var range = kvp.Key;
                var blockStyle = (IBlockStyle)BlockStyles.Stacked(kvp.Value.Style, baseStyle);
                // Stops before the last character of the block, so only the block's final break
                // stays a paragraph mark. Each earlier '\n' is rewritten from \par to \line so it
                // stays inside the paragraph. The lookahead keeps control words such as \pard from
                // matching.
                for (var i = range.Begin; i < range.End - 1; i++)
                {
                    richTextBox.Select(i, 1);
                    if (richTextBox.SelectedText.Length > 0 && richTextBox.SelectedText[0] == '\n')
                    {
                        richTextBox.SelectedRtf = Regex.Replace(richTextBox.SelectedRtf, @"\\par(?![a-z])", @"\line");
                    }
                }

                richTextBox.Select(range.Begin, range.Length);
                // A missing rule means Multiple, and missing spacing means 20, which is single
                // spacing in SetSelectionLineSpacing's units.
                SetSelectionLineSpacing(richTextBox,
                    blockStyle.LineSpacingRule.GetValueOrDefault(LineSpacingRule.Multiple),
                    (int)blockStyle.LineSpacing.GetValueOrDefault(20));
                // Multiplies spacing by 20, undoing the division by 20 that SelectionBlockStyle
                // does on import.
                richTextBox.SelectionSpacingBefore = (int)(blockStyle.SpacingBefore.GetValueOrDefault() * 20);
                richTextBox.SelectionSpacingAfter = (int)(blockStyle.SpacingAfter.GetValueOrDefault() * 20);
                // Margins are kept in tenths of the twip value that SelectionBlockStyle produces,
                // so they are multiplied by 10 and converted back to screen pixels. The hanging
                // indent is the leading margin minus the first-line margin. Example:
                // FirstLineMargin 36 and LeadingMargin 72 each give 360 before conversion.
                richTextBox.SelectionIndent = (int)Math.Round(Twips.ToScreenPixelX(blockStyle.FirstLineMargin.GetValueOrDefault() * 10));
                richTextBox.SelectionHangingIndent =
                    (int)Math.Round(
                        Twips.ToScreenPixelX((blockStyle.LeadingMargin.GetValueOrDefault() -
                                              blockStyle.FirstLineMargin.GetValueOrDefault()) * 10));
                richTextBox.SelectionNumberingFormat = ToNumberingFormat(blockStyle.ListStyle);
                if (numberings[blockIndex] != 0)
                {
                    richTextBox.SelectionNumberingStart = (short)numberings[blockIndex];
                }
                // FromJustification throws when the stacked style has no Justification.
                richTextBox.SelectionAlignment = FromJustification(blockStyle.Justification);
                blockIndex++;
            }

            // Ranges and styles come already resolved against the base span style, so each range
            // gets its full effective formatting.
            foreach (var kvp in content.EffectiveSpanStylesWithRanges(baseStyle.BaseSpanStyle))
            {
                var range = kvp.Key;
                var spanStyle = kvp.Value;

                richTextBox.Select(range.Begin, range.Length);
                Zaldaren.Drawing.Text.GdiFont font = spanStyle.GetFont(fontCache);
                // SelectionFont is null when the selection mixes fonts. The font is reassigned in
                // that case, or when it differs, which avoids needless font changes.
                if (richTextBox.SelectionFont == null || !richTextBox.SelectionGdiFont.Equals(font))
                {
                    richTextBox.SelectionGdiFont = font;
                }

                // Effects are only ever switched on here, never explicitly switched off.
                if (spanStyle.FontIsItalic.GetValueOrDefault())
                {
                    richTextBox.SetSelectionEffect(CharFormatEffect.Italic, true);
                }
                if (spanStyle.FontIsBold.GetValueOrDefault())
                {
                    richTextBox.SetSelectionEffect(CharFormatEffect.Bold, true);
                }
                if (spanStyle.FontIsUnderline.GetValueOrDefault())
                {
                    richTextBox.SetSelectionEffect(CharFormatEffect.Underline, true);
                }
                if (spanStyle.FontIsStrikeout.GetValueOrDefault())
                {
                    richTextBox.SetSelectionEffect(CharFormatEffect.Strikeout, true);
                }

                richTextBox.SelectionColor = spanStyle.ForegroundColor == null
                    ? Color.Black
                    : colorFactory.GetColor(spanStyle.ForegroundColor.Value);
                // A background colour that is fully transparent, or absent, becomes Color.Empty,
                // so no highlight is written.
                var highlight = spanStyle.BackgroundColor == null ? Color.Empty : colorFactory.GetColor(spanStyle.BackgroundColor.Value);
                if (highlight.A == 0)
                {
                    highlight = Color.Empty;
                }
                richTextBox.SelectionHighlightColor = highlight;
                if (spanStyle.DisplayCase == TextCase.Upper)
                {
                    richTextBox.SelectionAllCaps = true;
                }

                // Hyperlinks are always underlined. They use LinkColor when it is set and
                // otherwise keep the foreground colour just applied.
                if (spanStyle.IsHyperlink())
                {
                    richTextBox.SelectionHyperlinkId = spanStyle.LinkId.Value;
                    richTextBox.SetSelectionEffect(CharFormatEffect.Underline, true);
                    richTextBox.SelectionColor = spanStyle.LinkColor == null
                        ? richTextBox.SelectionColor
                        : colorFactory.GetColor(spanStyle.LinkColor.Value);
                }

                switch (spanStyle.Elevation.GetValueOrDefault())
                {
                    case Elevation.Subscript:
                        richTextBox.SetSelectionEffect(CharFormatEffect.Subscript, true);
                        break;
                    case Elevation.Superscript:
                        richTextBox.SetSelectionEffect(CharFormatEffect.Superscript, true);
                        break;
                }

            }

            return richTextBox.Rtf;
        }

        /// <summary>
        /// Loads richText into the shared box and appends one block record and one span record per
        /// character. Entry i therefore describes character i. The appends need the arrays to start
        /// empty.
        /// </summary>
        private static void ReadStyleProperties(RtfConvertingRichTextBox rtfConvertingRichTextBox, string richText,
            RichTextConverter richTextConverter2, IBlockStyle baseStyle, IColorFactory colorFactory,
            bool fromClipboard,
            KeyedArray<BlockStyleThemeCompareProperties> rtf2BlockStyleProperties, KeyedArray<SpanStyleThemeCompareProperties> rtf2SpanStyleProperties)
        {
            rtfConvertingRichTextBox.Rtf = richText;
            for (var i = 0; i < rtfConvertingRichTextBox.TextLength; i++)
            {
                rtfConvertingRichTextBox.Select(i, 1);
                rtf2BlockStyleProperties.Add(CreateBlockStyleProperties(rtfConvertingRichTextBox, fromClipboard));
                rtf2SpanStyleProperties.Add(CreateSpanStyleProperties(rtfConvertingRichTextBox));
            }
        }

        private static SpanStyleThemeCompareProperties CreateSpanStyleProperties(
            RtfConvertingRichTextBox rtfConvertingRichTextBox)
        {
            // Only the subscript effect state is captured, together with the link id, colours,
            // font and caps flag.
            return new SpanStyleThemeCompareProperties(rtfConvertingRichTextBox.GetSelectionEffect(CharFormatEffect.Subscript),
                rtfConvertingRichTextBox.SelectionHyperlinkId,
                rtfConvertingRichTextBox.SelectionColor, rtfConvertingRichTextBox.SelectionHighlightColor,
                rtfConvertingRichTextBox.SelectionFontName, rtfConvertingRichTextBox.SelectionFontSize,
                rtfConvertingRichTextBox.SelectionFontStyle, rtfConvertingRichTextBox.SelectionAllCaps);
        }

        private static BlockStyleThemeCompareProperties CreateBlockStyleProperties(
            RtfConvertingRichTextBox rtfConvertingRichTextBox,
            bool fromClipboard)
        {
            // Line spacing is read through EM_GETPARAFORMAT, because the RichTextBox has no
            // property for it. The remaining values are read from the selection.
            GetSelectionLineSpacing(rtfConvertingRichTextBox, fromClipboard, out var requestedRule,
                out var requestedSpacing);

            return new BlockStyleThemeCompareProperties(requestedRule, requestedSpacing,
                rtfConvertingRichTextBox.SelectionIndent,
                rtfConvertingRichTextBox.SelectionHangingIndent, rtfConvertingRichTextBox.SelectionNumberingFormat,
                rtfConvertingRichTextBox.CustomTabStops.Select(i => (float)i).ToList(),
                rtfConvertingRichTextBox.SelectionSpacingBefore, rtfConvertingRichTextBox.SelectionSpacingAfter,
                rtfConvertingRichTextBox.SelectionRightToLeft, rtfConvertingRichTextBox.SelectionAlignment,
                rtfConvertingRichTextBox.SelectionRightIndent);
        }

        /// <summary>
        /// Theme-two defaults differ from theme one in every field: font names, size 12, white
        /// text, light-blue links, bold, all caps and centred. A value matching each theme's
        /// default in its own run can therefore only have come from the theme.
        /// </summary>
        private static RichTextConverter CreateThemeTwoRichTextConverter()
        {
            return new RichTextConverter
            {
                DefaultFontName = "Zaldaren 2",
                MajorFontName = "Zaldaren 2 Major",
                MinorFontName = "Zaldaren 2 Minor",
                DefaultFontSize = 12,
                DefaultForeColor = Color.White,
                DefaultLinkColor = Color.LightBlue,
                DefaultFontStyle = FontStyle.Bold,
                DefaultCapType = CapitalizationType.AllCaps,
                DefaultAlignment = HorizontalAlign.Center
            };
        }

        /// <summary>
        /// Theme-one defaults are size 11, black text, blue links, regular style, no caps and left
        /// alignment. Most values in the result are read from this run.
        /// </summary>
        private static RichTextConverter CreateThemeOneRichTextConverter()
        {
            return new RichTextConverter
            {
                DefaultFontName = "Zaldaren 1",
                MajorFontName = "Zaldaren 1 Major",
                MinorFontName = "Zaldaren 1 Minor",
                DefaultFontSize = 11,
                DefaultForeColor = Color.Black,
                DefaultLinkColor = Color.Blue,
                DefaultFontStyle = FontStyle.Regular,
                DefaultCapType = CapitalizationType.None,
                DefaultAlignment = HorizontalAlign.Left
            };
        }

        /// <summary>
        /// Builds a span style from the theme-one properties and clears each value that matches the
        /// theme defaults in both runs or matches baseStyle, so it is inherited instead. Example:
        /// black text in run one and white text in run two means the colour was never set, so
        /// ForegroundColor ends up null.
        /// </summary>
        private static SpanStyle SelectionSpanStyle(SpanStyleThemeCompareProperties rtf1Properties,
            SpanStyleThemeCompareProperties rtf2Properties,
            RichTextConverter richTextConverter1, RichTextConverter richTextConverter2, IColorFactory colorFactory,
            IBlockStyle baseStyle)
        {
            var currentSpanStyle = new SpanStyle();
            if (rtf1Properties.SelectionEffect == BoolState.Indeterminate)
            {
                currentSpanStyle.Elevation = Elevation.Subscript;
            }
            else if (rtf1Properties.SelectionEffect == BoolState.Indeterminate)
            {
                currentSpanStyle.Elevation = Elevation.Superscript;
            }

            if (rtf1Properties.SelectionHighlightColor != richTextConverter1.DefaultForeColor ||
                rtf2Properties.SelectionHighlightColor != richTextConverter2.DefaultForeColor)
            {
                var color = rtf1Properties.SelectionHighlightColor;
                if (color != Color.Empty)
                {
                    currentSpanStyle.BackgroundColor = color;
                }
            }

            // White highlight with no base style, or highlight equal to the base background, is
            // treated as no background.
            if (baseStyle == null && rtf1Properties.SelectionHighlightColor == Color.White)
            {
                currentSpanStyle.BackgroundColor = null;
            }
            if (baseStyle != null && rtf1Properties.SelectionHighlightColor.EqualsColor(colorFactory.GetColor(baseStyle.BaseSpanStyle.BackgroundColor.GetValueOrDefault())))
            {
                currentSpanStyle.BackgroundColor = null;
            }

            var rtfSelectionColor = rtf1Properties.SelectionColor;
            if (rtf1Properties.SelectionHyperlinkId != Guid.Empty)
            {
                // Colours are rebuilt from RGB only, so any alpha from the control is dropped.
                // Link text sets LinkColor; other text sets ForegroundColor.
                currentSpanStyle.LinkColor = Color.FromArgb(rtfSelectionColor.R, rtfSelectionColor.G, rtfSelectionColor.B);
                if (baseStyle != null && rtfSelectionColor.EqualsColor(colorFactory.GetColor(baseStyle.BaseSpanStyle.LinkColor.GetValueOrDefault())))
                {
                    currentSpanStyle.LinkColor = new TextColor(ThemeColorType.LinkColor);
                }
                // Blue in run one with light blue in run two means the colour came from the
                // theme's link colour. It is stored as the theme reference, not as a fixed colour.
                if (rtfSelectionColor == richTextConverter1.DefaultLinkColor &&
                    rtf2Properties.SelectionColor == richTextConverter2.DefaultLinkColor)
                {
                    currentSpanStyle.LinkColor = new TextColor(ThemeColorType.LinkColor);
                }
            }
            else
            {
                currentSpanStyle.ForegroundColor = Color.FromArgb(rtfSelectionColor.R, rtfSelectionColor.G, rtfSelectionColor.B);
                if (baseStyle != null && rtfSelectionColor.EqualsColor(colorFactory.GetColor(baseStyle.BaseSpanStyle.ForegroundColor.GetValueOrDefault())))
                {
                    currentSpanStyle.ForegroundColor = null;
                }

                if (rtfSelectionColor == richTextConverter1.DefaultForeColor &&
                    rtf2Properties.SelectionColor == richTextConverter2.DefaultForeColor)
                {
                    currentSpanStyle.ForegroundColor = null;
                }
                if (rtfSelectionColor == richTextConverter1.DefaultLinkColor &&
                    rtf2Properties.SelectionColor == richTextConverter2.DefaultLinkColor)
                {
                    currentSpanStyle.ForegroundColor = new TextColor(ThemeColorType.LinkColor);
                }
            }

            var selectionFontName1 = rtf1Properties.SelectionFontName;
            var selectionFontName2 = rtf2Properties.SelectionFontName;
            var selectionFontSize1 = rtf1Properties.SelectionFontSize;
            var selectionFontSize2 = rtf2Properties.SelectionFontSize;
            var selectionFontStyle1 = rtf1Properties.SelectionFontStyle;
            var selectionFontStyle2 = rtf2Properties.SelectionFontStyle;

            currentSpanStyle.FontFamily = selectionFontName1;
            currentSpanStyle.FontSize = selectionFontSize1;
            currentSpanStyle.SetFontStyle(selectionFontStyle1);

            // Only the stored family is trimmed. The comparisons below use the untrimmed names.
            currentSpanStyle.FontFamily = selectionFontName1.Trim();
            // Names equal to both themes' major or minor fonts become the "+major" or "+minor"
            // tokens. Default names, or the base style's family, become null.
            if (selectionFontName1 == richTextConverter1.MajorFontName && selectionFontName2 == richTextConverter2.MajorFontName)
            {
                currentSpanStyle.FontFamily = "+major";
            }
            if (selectionFontName1 == richTextConverter1.MinorFontName && selectionFontName2 == richTextConverter2.MinorFontName)
            {
                currentSpanStyle.FontFamily = "+minor";
            }
            if (selectionFontName1 == richTextConverter1.DefaultFontName && selectionFontName2 == richTextConverter2.DefaultFontName)
            {
                currentSpanStyle.FontFamily = null;
            }
            if (baseStyle != null && selectionFontName1 == baseStyle.BaseSpanStyle.FontFamily)
            {
                currentSpanStyle.FontFamily = null;
            }

            // Size 11 in run one with 12 in run two is the theme default, so it is cleared.
            if (selectionFontSize1 == richTextConverter1.DefaultFontSize &&
                selectionFontSize2 == richTextConverter2.DefaultFontSize)
            {
                currentSpanStyle.FontSize = null;
            }

            if (baseStyle != null && selectionFontSize1 == baseStyle.BaseSpanStyle.FontSize)
            {
                currentSpanStyle.FontSize = null;
            }

            // Regular in run one with bold in run two means no style was set, so all four flags
            // become unset instead of false.
            if (selectionFontStyle1 == richTextConverter1.DefaultFontStyle &&
                selectionFontStyle2 == richTextConverter2.DefaultFontStyle)
            {
                currentSpanStyle.FontIsBold = null;
                currentSpanStyle.FontIsItalic = null;
                currentSpanStyle.FontIsStrikeout = null;
                currentSpanStyle.FontIsUnderline = null;
            }

            if (rtf1Properties.SelectionAllCaps)
            {
                currentSpanStyle.DisplayCase = TextCase.Upper;
            }

            if (rtf1Properties.SelectionHyperlinkId != Guid.Empty)
            {
                currentSpanStyle.LinkId = rtf1Properties.SelectionHyperlinkId;
            }

            return currentSpanStyle;
        }

        /// <summary>
        /// Converts the control's paragraph format into a block style, mostly from the theme-one
        /// run. Indents go through Twips.ToScreenTwipX and are divided by 10. The right indent
        /// passes through GetTrailingMarginValue.
        /// </summary>
        private static BlockStyle SelectionBlockStyle(BlockStyleThemeCompareProperties rtf1Properties,
            BlockStyleThemeCompareProperties rtf2Properties, bool fromClipboard)
        {
            var currentBlockStyle = new BlockStyle
            {
                FirstLineMargin = (int)Math.Round((float)Twips.ToScreenTwipX(rtf1Properties.SelectionIndent) / 10),
                LeadingMargin = (int)Math.Round((float)Twips.ToScreenTwipX(rtf1Properties.SelectionIndent +
                                                                 rtf1Properties.SelectionHangingIndent) / 10),
                TrailingMargin = GetTrailingMarginValue((int)Math.Round((float)Twips.ToScreenTwipX(
                                                                 rtf1Properties.SelectionRightIndent) / 10)),
                ListStyle = ToListStyle(rtf1Properties.SelectionNumberingFormat),
                CustomTabStops = rtf1Properties.SelectionTabs.Select(i => (float)i).ToList(),
                LineSpacingRule = rtf1Properties.LineSpacingRule,
                LineSpacing = rtf1Properties.LineSpacing,
                SpacingBefore = rtf1Properties.SelectionSpacingBefore / (float)20,
                SpacingAfter = rtf1Properties.SelectionSpacingAfter / (float)20,
                FlowDirection = rtf1Properties.SelectionRightToLeft
            };
            // The indent level is the first-line margin divided by 36. Example: a converted indent
            // of 720 gives a margin of 72 and an IndentLevel of 2. With no positive indent,
            // IndentLevel is left unset.
            if (rtf1Properties.SelectionIndent > 0)
            {
                currentBlockStyle.IndentLevel = (int)Math.Round((float)Twips.ToScreenTwipX(rtf1Properties.SelectionIndent) / 10 / 36);
            }

            // Left in run one with centre in run two is the theme default, so Justification stays
            // unset. Any other pair is converted to a value set on the block.
            if (rtf1Properties.SelectionAlignment != HorizontalAlignment.Left ||
                rtf2Properties.SelectionAlignment != HorizontalAlignment.Center)
            {
                currentBlockStyle.Justification =
                    currentBlockStyle.FromVisualJustification(ToJustification(rtf1Properties.SelectionAlignment));
            }
            return currentBlockStyle;
        }

        /// <summary>
        /// Covers the three values of the Windows Forms HorizontalAlignment. Any other value
        /// throws.
        /// </summary>
        private static TextAlign? ToJustification(HorizontalAlignment selectionAlignment)
        {
            switch (selectionAlignment)
            {
                case HorizontalAlignment.Left:
                    return TextAlign.Left;
                case HorizontalAlignment.Right:
                    return TextAlign.Right;
                case HorizontalAlignment.Center:
                    return TextAlign.Center;
                default:
                    throw new ArgumentOutOfRangeException(nameof(selectionAlignment));
            }
        }

        /// <summary>
        /// Maps a <see cref="TextAlign"/> back to the RTF alignment.
        /// </summary>
        private static HorizontalAlignment FromJustification(TextAlign? visualJustification)
        {
            if (!visualJustification.HasValue)
            {
                throw new ArgumentNullException(nameof(visualJustification));
            }
            switch (visualJustification.Value)
            {
                case TextAlign.Left:
                case TextAlign.Leading:
                case TextAlign.Justify:
                    return HorizontalAlignment.Left;
                case TextAlign.Center:
                    return HorizontalAlignment.Center;
                case TextAlign.Right:
                case TextAlign.Trailing:
                    return HorizontalAlignment.Right;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Numbering kinds not listed give ListType.None. Parenthesis formatting is ignored for
        /// bullets, which stay Plain. Bullets get the '·' character with the Symbol font; other
        /// lists get no bullet character and Arial.
        /// </summary>
        private static IListStyle ToListStyle(NumberingFormat numberingFormat)
        {
            ListType listType = ListType.None;
            ListTypeFormat listTypeFormat = ListTypeFormat.Plain;
            switch (numberingFormat.Numbering)
            {
                case Numbering.Bullet:
                    listType = ListType.Bullet;
                    break;
                case Numbering.Arabic:
                    listType = ListType.ListNumberedAsArabic;
                    break;
                case Numbering.Lowercase:
                    listType = ListType.ListNumberAsLCLetter;
                    break;
                case Numbering.Uppercase:
                    listType = ListType.ListNumberAsUCLetter;
                    break;
                case Numbering.LowercaseRoman:
                    listType = ListType.ListNumberAsLCRoman;
                    break;
                case Numbering.UppercaseRoman:
                    listType = ListType.ListNumberAsUCRoman;
                    break;
            }

            switch (numberingFormat.NumberingStyle)
            {
                case NumberingStyle.Period:
                    listTypeFormat = ListTypeFormat.Period;
                    break;
                case NumberingStyle.RightParenthesis:
                    listTypeFormat = listType == ListType.Bullet ? ListTypeFormat.Plain : ListTypeFormat.Parentheses;
                    break;
                case NumberingStyle.None:
                    listTypeFormat = ListTypeFormat.Plain;
                    break;
            }

            return new ListStyle
            {
                ListType = listType,
                ListTypeFormat = listTypeFormat,
                BulletChar = listType == ListType.Bullet ? (char?)'·' : null,
                BulletFont = listType == ListType.Bullet ? "Symbol" : "Arial"
            };
        }

        /// <summary>
        /// Reverse mapping of ToListStyle. A null list style, and any unlisted list type or format,
        /// maps to no numbering.
        /// </summary>
        private static NumberingFormat ToNumberingFormat(IListStyle listStyle)
        {
            var numbering = Numbering.None;
            var numberingStyle = NumberingStyle.None;
            if (listStyle == null)
            {
                return new NumberingFormat(Numbering.None, NumberingStyle.None, null, null, null, '•',
                    null, null);
            }
            switch (listStyle.ListType)
            {
                case ListType.Bullet:
                    numbering = Numbering.Bullet;
                    break;
                case ListType.ListNumberedAsArabic:
                    numbering = Numbering.Arabic;
                    break;
                case ListType.ListNumberAsLCLetter:
                    numbering = Numbering.Lowercase;
                    break;
                case ListType.ListNumberAsUCLetter:
                    numbering = Numbering.Uppercase;
                    break;
                case ListType.ListNumberAsLCRoman:
                    numbering = Numbering.LowercaseRoman;
                    break;
                case ListType.ListNumberAsUCRoman:
                    numbering = Numbering.UppercaseRoman;
                    break;
            }

            switch (listStyle.ListTypeFormat)
            {
                case ListTypeFormat.Period:
                    numberingStyle = NumberingStyle.Period;
                    break;
                case ListTypeFormat.Parentheses:
                    numberingStyle = NumberingStyle.RightParenthesis;
                    break;
                case ListTypeFormat.Plain:
                    numberingStyle = NumberingStyle.None;
                    break;
            }

            return new NumberingFormat(numbering, numberingStyle, null, null, null, '•', null, null);
        }

        /// <summary>
        /// Sets line spacing for the selected paragraphs by sending EM_SETPARAFORMAT with only the
        /// line-spacing mask, so other paragraph settings are left alone. Multiple takes spacing as
        /// is, in twentieths of a line, so 20 is single and 40 double. AtLeast and Exactly convert
        /// spacing from pixels to twips.
        /// </summary>
        private static void SetSelectionLineSpacing(RichTextBox rtb, LineSpacingRule rule, int spacing)
        {
            if (rule == LineSpacingRule.Multiple)
            {
                rule = LineSpacingRule.Multiple;
            }

            var parameters = new PARAFORMAT2();
            parameters.dwMask = ParaFormatMask.LineSpacing;
            parameters.bLineSpacingRule = (byte)rule;
            parameters.dyLineSpacing = spacing;
            switch (rule)
            {
                case LineSpacingRule.AtLeast:
                case LineSpacingRule.Exactly:
                    parameters.dyLineSpacing =
                        (int)DeviceIndependentUnit.Convert(spacing).FromPixels().ToTwips();
                    break;
            }

            user32.SendMessage(new HandleRef(rtb, rtb.Handle), Messages.EM_SETPARAFORMAT, 0, parameters);
        }

        /// <summary>
        /// Reads the selection's line spacing and reports Multiple spacing in twentieths of a line,
        /// and AtLeast or Exactly spacing in pixels. If the returned mask lacks line spacing, the
        /// result is Single with 20.
        /// </summary>
        private static void GetSelectionLineSpacing(RichTextBox rtb, bool fromClipboard, out LineSpacingRule rule,
            out int spacing)
        {
            spacing = 20;
            var parameters = new PARAFORMAT2();
            parameters.rgxTabs = new int[32];
            user32.SendMessage(new HandleRef(rtb, rtb.Handle), Messages.EM_GETPARAFORMAT, 0, parameters);

            if ((parameters.dwMask & ParaFormatMask.LineSpacing) == 0)
            {
                rule = LineSpacingRule.Single;
                return;
            }

            rule = (LineSpacingRule)parameters.bLineSpacingRule;
            switch (rule)
            {
                // With fromClipboard set, these preset rules leave spacing at its initial 20.
                // Otherwise they give 20, 30 or 40.
                case LineSpacingRule.Single:
                    spacing = fromClipboard ? spacing : 20;
                    break;

                case LineSpacingRule.SinglePt5:
                    spacing = fromClipboard ? spacing : 30;
                    break;
                case LineSpacingRule.Double:
                    spacing = fromClipboard ? spacing : 40;
                    break;
                case LineSpacingRule.AtLeast:
                case LineSpacingRule.Exactly:
                    spacing = (int)DeviceIndependentUnit.Convert(parameters.dyLineSpacing)
                        .FromTwips()
                        .ToPixels();
                    break;
                case LineSpacingRule.Multiple:
                    spacing = parameters.dyLineSpacing;
                    break;
            }

            // Outside clipboard imports, spacing is raised to at least 20 and the rule is
            // recomputed. Exactly 20 becomes Single; anything else becomes Multiple. Example:
            // SinglePt5 gives Multiple with 30, and Multiple with 10 gives Single with 20.
            if (!fromClipboard && rule != LineSpacingRule.AtLeast && rule != LineSpacingRule.Exactly)
            {
                spacing = Math.Max(spacing, 20);
                rule = spacing == 20 ? LineSpacingRule.Single : LineSpacingRule.Multiple;
            }
        }

        /// <summary>
        /// Position in this table plus one is the hyperlink id. The 60 entries are distinct, so the
        /// two methods below invert each other for ids 1 to 60.
        /// </summary>
        private static readonly int[] HyperlinkLcids =
        {
            123, 125, 137, 138, 139, 141, 142, 143, 144, 2087, 7180, 8200, 53, 1077, 52, 1076, 1075, 1073, 1092, 1064,
            1114,
            1070, 1143, 1115, 1074, 1072, 1083, 1047, 1096, 1148, 1153, 1088, 1111, 1107, 1120, 1146, 1136, 1140, 1156,
            2094,
            1122, 5179, 1080, 1071, 1109, 1059, 6203, 7227, 2092, 1101, 8251, 1087, 1108, 1104, 2128, 1105, 1091, 2115,
            1103,
            12297
        };

        /// <summary>
        /// Returns the 1-based position of lcid in HyperlinkLcids, so the first entry maps to 1. A
        /// value not in the table gives 0.
        /// </summary>
        public static int HyperlinkIdFromLcid(int lcid)
        {
            if (!HyperlinkLcids.Contains(lcid))
            {
                return 0;
            }

            return HyperlinkLcids.AsSpan().IndexOf(lcid) + 1;
        }

        /// <summary>
        /// Ids outside 1 to the table length, including 0, give 0.
        /// </summary>
        public static int LcidFromHyperlinkId(int hyperlinkId)
        {
            if (hyperlinkId < 1 || hyperlinkId > HyperlinkLcids.Length)
            {
                return 0;
            }

            return HyperlinkLcids[hyperlinkId - 1];
        }

        /// <summary>
        /// A lazily created scheduler with a single thread, shared by both public conversions, so
        /// their RichTextBox work runs one call at a time on that thread.
        /// </summary>
        private static readonly Lazy<TaskScheduler> StaTaskScheduler = new(() => new Threading.TaskSchedulers.StaTaskScheduler(1));

        /// <summary>
        /// Tries each pattern in CommonRtfConversions in the dictionary's enumeration order, and
        /// converts with the first one that matches a non-empty span. If none matches, the input is
        /// returned unchanged.
        /// </summary>
        public static string CommonRtfToDocumentState(string internalText)
        {
            foreach (var commonRtfConversion in CommonRtfConversions)
            {
                var matches = Regex.Match(internalText, commonRtfConversion.Key);
                if (matches.Length > 0)
                {
                    return commonRtfConversion.Value(matches);
                }
            }

            return internalText;
        }

        /// <summary>
        /// Keys are regular expressions and values build the replacement from the match. The first
        /// pattern turns group 2's text into a document with one span, adding a bold style when the
        /// optional group 1 captured. The other two patterns map to an empty string.
        /// </summary>
        private static readonly Dictionary<string, Func<Match, string>> CommonRtfConversions = new()
        {
            {
                @"\{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033\{\\fonttbl\{\\f0\\fnil\\fcharset0 <!fontname>;\}\}\r\n\{\\colortbl ;\\red<!red>\\green<!green>\\blue<!blue>;\}\r\n\\viewkind4\\uc1\\pard<!palign>\\cf1(\\b)?\\f0\\fs<!fontsize>([^\\]*)(\\b0)?\\par",
                matches => $"<Document><Content><Block><Span Text=\"{matches.Groups[2].Captures[0]}\">" +
                           (matches.Groups[1].Captures.OfType<System.Text.RegularExpressions.Capture>().Any() ? @"<Style FontIsBold=""True""/>" : string.Empty) +
                           "</Span></Block></Content></Document>"
            },
            {
                @"\{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033\{\\fonttbl\{\\f0\\fnil\\fcharset0 <!fontname>;\}\}\r\n\{\\colortbl ;\\red<!red>\\green<!green>\\blue<!blue>;\}\\viewkind4\\uc1\\pard<!palign>\\cf1\\f0\\fs23([^\\]*)\\cf1\\par",
                matches => string.Empty
            },
            {
                @"\{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033\{\\fonttbl\{\\f0\\fnil\\fcharset0 <!fontname>;\}\}\r\n\{\\colortbl ;\\red0\\green0\\blue0;\}\r\n\\viewkind4\\uc1\\pard\\cf1\\f0\\fs<!fontsize>\\par",
                matches => string.Empty
            }
        };
    }
}
