/*
 * Converts between an editor's rich-text content and the flat Writer model of blocks, spans and
 * text box layout. Export opens an editor on the source, resolves each block and span style
 * against the theme, and emits plain values with HTML hex colors. Import loads the source through
 * an editor, indexes its text styles, span styles, theme colors and variables into one import
 * context, and pairs each model paragraph with a source paragraph. It then strips duplicated
 * hyperlink runs and builds blocks whose styles write only values that differ from what the source
 * already shows. Rejected values are collected as dropped tokens and returned with the serialized
 * content and its plain text.
 */
using IContentHost = Zaldaren.Text.IContentHost;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Globalization;
using System.Xml.Linq;
using System.Text.Json;
using Zaldaren.Globalization;
using Zaldaren.Text.Forms;
using Zaldaren.Model.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Text;
using Zaldaren.Design;
using static Zaldaren.Text.BlockStyleExtensions;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Utility;
using System.Drawing;
using Zaldaren.Model;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.ThreeSixty;
using Block = Zaldaren.Text.Xml.Block;
using BlockStyle = Zaldaren.Text.Xml.BlockStyle;
using Content = Zaldaren.Text.Xml.Content;
using ListStyle = Zaldaren.Text.ListStyle;
using Span = Zaldaren.Text.Xml.Span;
using SpanStyle = Zaldaren.Text.Xml.SpanStyle;
using TextStyleRef = Zaldaren.Text.Xml.TextStyleRef;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Writer.Document
{
    /// <summary>
    ///     Translates between the Writer document model and a text document.
    /// </summary>
    internal sealed class WriterDocumentConverter
    {
        /// <summary>
        ///     The least share of an existing paragraph's words that a rewritten paragraph must
        ///     still share with it. Below it the paragraph is judged new and written as one.
        /// </summary>
        private const double MinimumEditedParagraphSimilarity = 0.5;

        /// <summary>
        ///     Placeholder text for a paragraph that has no text style to select. It exists only to
        ///     make the editor create the paragraph, which is then cloned for every such paragraph
        ///     in the document: the editor cannot hand back a handle to a paragraph it has just
        ///     created.
        /// </summary>
        private const string NewParagraphSampleText = "x";

        /// <summary>
        ///     Weighting for identifying which matched source hyperlink a converted model hyperlink
        ///     run belongs to. <see cref="LinkTextScore" /> (the dominant text-match score) is
        ///     truncated below so the Before/After context can never reach a full text match's
        ///     total: a (source hyperlink, model run) candidate pair with no text match nor After
        ///     context but a Before context scores 1, so it still wins over no link's pair and no
        ///     source hyperlink's pair if those all score zero.
        /// </summary>
        private const int LinkTextScore = 4;
        /// <summary>
        /// With text worth 4, after 2 and before 1, a run whose text and after context both match
        /// scores 6, while one matching only on both contexts scores 3.
        /// </summary>
        private const int LinkAfterScore = 2;
        private const int LinkBeforeScore = 1;

        /// <summary>
        ///     Token name under which discarded hyperlink ids are reported.
        /// </summary>
        private const string LinkTokenName = "link";

        /// <summary>
        ///     Digit counts of the hex colors accepted on import.
        /// </summary>
        private const int ShortHexColorDigits = 3;
        private const int RgbHexColorDigits = 6;
        private const int ArgbHexColorDigits = 8;

        /// <summary>
        ///     Alpha bits for an opaque RGB color, which parses to alpha zero otherwise.
        /// </summary>
        private const uint OpaqueAlphaBits = 0xFF000000;
        /// <summary>
        /// ToHtml compares a color's alpha against this value to choose between six-digit and
        /// eight-digit output.
        /// </summary>
        private const byte OpaqueAlpha = 0xFF;

        /// <summary>
        ///     Reads the text content of a text box.
        /// </summary>
        public WriterDocument Export(ITextBoxBase textBox, string documentState = null) =>
            Export(WriterTextSource.ForTextBox(textBox, documentState));

        /// <summary>
        ///     Reads the text content from a source.
        /// </summary>
        public WriterDocument Export(WriterTextSource source)
        {
            // A null source, or one without a base format, gives an empty document with no layout,
            // and no editor is created.
            if (source?.BaseFormat == null)
            {
                return new WriterDocument { Blocks = Array.Empty<WriterBlock>() };
            }

            // The editor is disposed when Export returns, so everything read from it is converted
            // to arrays before then.
            using var editor = source.CreateEditor();
            // The cast throws InvalidCastException if the source's editor control is not a
            // TextPane.
            var textEditor = (TextPane)editor.Control;
            var content = ((IContentHost)textEditor.Document).Content;
            var themeStyle = ((IContentHost)textEditor.Document).ThemeStyle;
            var textBox = source.TextBox;

            // ToArray forces each block to be converted while the editor is still open; each
            // span's effective style is resolved from the block's effective style.
            var blocks = content.Blocks
                .Select(block => ExportBlock(block, themeStyle, textEditor.ColorFactory)).ToArray();
            // Layout is exported only for a source that has a text box; other sources leave Layout
            // null.
            var layout = textBox == null ? null : ExportLayout(textBox);

            return new WriterDocument { Blocks = blocks, Layout = layout };
        }

        /// <summary>
        ///     Writes the model's content onto the text box, keeping the per paragraph text styles
        ///     of the source content.
        /// </summary>
        public WriterConversionResult Import(
            WriterDocument document, ITextBoxBase textBox, string sourceDocumentState = null) =>
            Import(document, WriterTextSource.ForTextBox(textBox, sourceDocumentState));

        /// <summary>
        ///     Writes the model's content into a source.
        /// </summary>
        public WriterConversionResult Import(WriterDocument document, WriterTextSource source)
        {
            // When the source has no base format or an empty document state, this returns null
            // content and a null editor; a using statement over a null resource is allowed and
            // does nothing on exit.
            var sourceContent = LoadSourceContent(
                source,
                out var sourceThemeStyle,
                out var sourceColorFactory,
                out var sourceEditorBlocks,
                out var editor);
            // The editor is disposed only after ImportContent returns, because the editor blocks
            // passed in belong to it.
            using (editor)
            {
                return ImportContent(
                    document,
                    source,
                    sourceContent,
                    sourceThemeStyle,
                    sourceColorFactory,
                    sourceEditorBlocks);
            }
        }

        /// <summary>
        ///     Applies text box level layout. Margins below zero, and scroll on overflow outside
        ///     the auto-height mode, keep their current value. Autofit is applied before scroll on
        ///     overflow, so the latter is checked against the new autofit.
        /// </summary>
        public void ApplyLayout(ITextBoxBase textBox, WriterTextBoxLayout layout)
        {
            // With either argument null nothing changes on the text box.
            if (textBox == null || layout == null)
            {
                return;
            }

            // Each layout setting is nullable; an absent value leaves the text box's current value
            // in place.
            if (layout.VerticalAlign is { } verticalAlign)
            {
                textBox.VerticalAlign = verticalAlign;
            }
            if (layout.TextDirection is { } textDirection)
            {
                textBox.TextDirection = textDirection;
            }
            if (layout.Autofit is { } autofit)
            {
                textBox.Autofit = autofit;
            }
            if (layout.WrapText is { } wrapText)
            {
                textBox.WrapText = wrapText;
            }
            // The check reads textBox.Autofit after the Autofit step above, so a layout that sets
            // Autofit to Resize and ScrollOnOverflow to true applies both in one call, whatever
            // mode the box was in before.
            if (layout.ScrollOnOverflow is { } scrollOnOverflow
                && ScrollOnOverflowApplies(textBox.Autofit))
            {
                textBox.ScrollOnOverflow = scrollOnOverflow;
            }
            if (layout.Shadow is { } shadow)
            {
                textBox.TextShadow = shadow;
            }
            // Negative margins are skipped here; ImportContent reports the same values as dropped
            // tokens through ReportIgnoredLayout.
            SetMargin(layout.Margins?.Left, value => textBox.TextMarginLeft = value);
            SetMargin(layout.Margins?.Right, value => textBox.TextMarginRight = value);
            SetMargin(layout.Margins?.Top, value => textBox.TextMarginTop = value);
            SetMargin(layout.Margins?.Bottom, value => textBox.TextMarginBottom = value);

            // Applies one margin through the given setter only when it is present and at least
            // zero; zero itself is applied.
            void SetMargin(int? margin, Action<int> set)
            {
                if (margin is { } marginValue && IsValidMargin(marginValue))
                {
                    set(marginValue);
                }
            }
        }

        /// <summary>
        ///     The current text box level layout.
        /// </summary>
        public static WriterTextBoxLayout ExportLayout(ITextBoxBase textBox) => new()
        {
            VerticalAlign = textBox.VerticalAlign,
            TextDirection = textBox.TextDirection,
            Autofit = textBox.Autofit,
            WrapText = textBox.WrapText,
            ScrollOnOverflow = textBox.ScrollOnOverflow,
            Shadow = textBox.TextShadow,
            Margins = new WriterTextBoxMargins
            {
                Left = textBox.TextMarginLeft,
                Right = textBox.TextMarginRight,
                Top = textBox.TextMarginTop,
                Bottom = textBox.TextMarginBottom
            }
        };

        /// <summary>
        ///     The import against content already being on hand; the tool runs it inside one editing
        ///     session.
        /// </summary>
        internal static WriterConversionResult ImportContent(
            WriterDocument document,
            WriterTextSource source,
            IContent sourceContent,
            IBlockStyle sourceThemeStyle,
            IColorFactory sourceColorFactory,
            System.Collections.Generic.IReadOnlyList<IBlock> sourceEditorBlocks)
        {
            // Null content, or content with null Blocks, gives no source blocks, so the indexing
            // loop below does nothing and every model block goes without a text match.
            var sourceBlocks = sourceContent?.Blocks?.ToArray() ?? Array.Empty<IBlock>();
            // Variable names are gathered from the effective span styles of the whole source and
            // compared case-insensitively; with no source content the set is empty, so every model
            // variable is later reported as dropped.
            var allowedVariables = sourceContent == null
                ? new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                : sourceContent.EffectiveSpanStylesWithRanges(new SpanStyle())
                    .Select(pair => pair.Value.VariableName)
                    .Where(variableName => !string.IsNullOrEmpty(variableName))
                    .ToHashSet(StringComparer.OrdinalIgnoreCase);
            // One context collects all per-import state: the lookup tables filled below, the
            // new-paragraph cache, the source link cache and the dropped tokens.
            var importContext = new WriterImportContext(
                source,
                sourceThemeStyle,
                sourceColorFactory,
                allowedVariables);

            // Layout problems are reported first, so their tokens come before those from block
            // content in the result.
            ReportIgnoredLayout(document?.Layout, source?.TextBox, importContext.DroppedTokens);

            // The theme's default text style key is always treated as known, even when no source
            // block uses it.
            var defaultTextStyleKey = source?.ThemeTextStyleFactory?.TextStyle?.UniqueKey;
            if (defaultTextStyleKey != null)
            {
                importContext.SourceTextStyleKeys.Add(defaultTextStyleKey);
            }

            // The editor's blocks are used only while they line up with the source blocks.
            var editorBlocks = sourceEditorBlocks?.Count == sourceBlocks.Length ? sourceEditorBlocks : null;
            for (var i = 0; i < sourceBlocks.Length; i++)
            {
                var sourceBlock = sourceBlocks[i];
                // With no editor blocks, or a count mismatch, editorBlock is null and the source
                // block's own data is used throughout.
                var editorBlock = editorBlocks?[i];
                var textStyleKey = sourceBlock.Style?.TextStyle?.UniqueKey;
                if (textStyleKey != null)
                {
                    importContext.SourceTextStyleKeys.Add(textStyleKey);
                }

                if (editorBlock != null)
                {
                    // This is the formatting BuildBlockStyle compares the model against to tell an
                    // echoed value from a changed one.
                    importContext.ShownSourceBlocks[sourceBlock] = ExportParagraphFormatting(editorBlock);
                }

                var spans = (sourceBlock.Spans ?? Array.Empty<ISpan>()).ToArray();
                // Zero-length editor spans are dropped before the count comparison, so empty
                // styling spans do not break the positional pairing.
                var editorSpans = editorBlock?.Spans
                    ?.Where(span => span.Length > 0).ToArray();
                // The merged source attributes stored on the spans lag behind a paragraph's text
                // style override; the echo of an untouched paragraph must compare against what
                // the editor itself reports.
                var spansMatchEditor = editorSpans != null && editorSpans.Length == spans.Length;
                // Because resolvedSpans falls back to the source spans themselves when counts
                // differ, the spanIndex lookup below is always in range.
                var resolvedSpans = spansMatchEditor ? editorSpans : spans;
                var effectiveBlockStyle = TextContentModel.ResolveEffectiveBlockStyle(
                    spansMatchEditor ? editorBlock : sourceBlock,
                    sourceThemeStyle);
                // Each entry keeps the span's raw style, its effective style and its text with
                // trailing line breaks removed; the raw style is later copied, the effective one
                // is used for diffing.
                var blockSpans = spans.Select((span, spanIndex) => new WriterSourceSpanStyle(
                    span.Style,
                    TextContentModel.ResolveEffectiveSpanStyle(resolvedSpans[spanIndex], effectiveBlockStyle),
                    NormalizeSpanText(span.Text))).ToArray();
                // Spans with no text are left out of the text table; TryAdd keeps the first span
                // in document order for each text, so a later span with the same text never
                // replaces it.
                foreach (var blockSpan in blockSpans.Where(blockSpan => blockSpan.Text.Length > 0))
                {
                    importContext.SourceSpanStylesByText.TryAdd(blockSpan.Text, blockSpan);
                    // Theme colors found here become the pool ToTextColor reuses when a model
                    // color resolves to the same value.
                    AddThemeColor(blockSpan.Effective?.ForegroundColor, importContext);
                    AddThemeColor(blockSpan.Effective?.BackgroundColor, importContext);
                }
                importContext.SourceSpanStylesByBlock[sourceBlock] = blockSpans;
            }
            // Any on an empty source is false, so with no source blocks this flag is true; it is
            // passed on to every SplitListItems call.
            var readsWindowsLineEndings = !sourceBlocks.Any(sourceBlock => WriterBlockNormalizer.HasSoftBreakBeforeParagraphBreak(string.Concat(
                (sourceBlock.Spans ?? Array.Empty<ISpan>()).Select(span => span.Text))));
            // SplitListItems may turn one model block into several, so all later arrays are
            // indexed by the split blocks, not by the document's own blocks.
            var modelBlocks = (document?.Blocks ?? Array.Empty<WriterBlock>())
                .SelectMany(block => WriterBlockNormalizer.SplitListItems(block, readsWindowsLineEndings))
                .ToArray();
            // The result runs parallel to modelBlocks; an entry stays null when no source
            // paragraph was close enough.
            var matchedSourceBlocks = MatchSourceBlocks(modelBlocks, sourceBlocks);

            // RemoveLinkCopies replaces blocks but keeps their count and order, so
            // matchedSourceBlocks still lines up with the returned array.
            modelBlocks = RemoveLinkCopies(modelBlocks, matchedSourceBlocks, sourceBlocks, importContext);
            for (var i = 0; i < modelBlocks.Length; i++)
            {
                // Unmatched blocks borrow an editor-created paragraph for their text style; the
                // entry stays null when the source has no base format.
                matchedSourceBlocks[i] ??= GetNewParagraphSource(modelBlocks[i], importContext);
            }

            var blocks = modelBlocks
                .Select((block, blockIndex) => ImportBlock(block, matchedSourceBlocks[blockIndex], importContext))
                .ToArray();
            // Both normalizers run on the finished block array after every block is imported.
            WriterBlockNormalizer.TrimFinalSeparator(blocks);
            WriterBlockNormalizer.EndBlocksWithSeparators(blocks);

            var content = new Content(blocks);
            // The document state is the serialized new content; the plain text is read from the
            // same content object.
            var documentState = Serializer.SaveContent(content);
            var plainText = ((ContentBase)content).Text;
            var droppedTokens = new List<string> { };
            // Distinct collapses repeated tokens, so an invalid color on five spans is reported
            // once, at the place of its first occurrence.
            droppedTokens.AddRange(importContext.DroppedTokens.Distinct());
            return new WriterConversionResult(documentState, plainText, droppedTokens);
        }

        /// <summary>
        /// Accepts a known, non-system color name or a hex color after '#'. For example, "#abc"
        /// expands to "aabbcc" and gets alpha FF; "#80FF0000" keeps alpha 0x80; "white" parses;
        /// "Window", a system color, and "#12345" or "#abcd" do not.
        /// </summary>
        internal static bool TryParseColor(string value, out Color color)
        {
            color = default;
            var text = value?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Without a leading '#' the text is tried only as a color name; hex digits alone are
            // rejected.
            if (text[0] != '#')
            {
                var namedColor = Color.FromName(text);
                if (namedColor.IsKnownColor
                    && namedColor.IsSystemColor == false)
                {
                    color = namedColor;
                    return true;
                }

                return false;
            }

            var hex = text[1..];
            if (hex.Length == ShortHexColorDigits)
            {
                // Each of the three digits is doubled: "f0a" becomes "ff00aa".
                hex = string.Concat(hex.Select(digit => $"{digit}{digit}"));
            }

            // Only six or eight digits are parsed, as an unsigned hex value in the invariant
            // culture.
            if ((hex.Length != RgbHexColorDigits && hex.Length != ArgbHexColorDigits)
                || uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var argb) == false)
            {
                return false;
            }

            // Six digits get opaque alpha ORed in; the uint to int cast wraps in the default
            // unchecked context, so an alpha of 0x80 or more gives a negative int, which FromArgb
            // accepts.
            color = Color.FromArgb((int)(hex.Length == RgbHexColorDigits ? OpaqueAlphaBits | argb : argb));
            return true;
        }

        /// <summary>
        /// Zero is a valid margin; only negative values are rejected.
        /// </summary>
        internal static bool IsValidMargin(int margin) => margin >= 0;

        /// <summary>
        /// ScrollOnOverflow is applied and accepted only in the Resize autofit mode.
        /// </summary>
        internal static bool ScrollOnOverflowApplies(Autofit autofit) =>
            autofit == Autofit.Resize;

        /// <summary>
        /// Reports, without applying anything, the layout values that ApplyLayout will skip:
        /// negative margins and a ScrollOnOverflow change outside the Resize mode.
        /// </summary>
        private static void ReportIgnoredLayout(
            WriterTextBoxLayout layout, ITextBoxBase textBox, List<string> droppedTokens)
        {
            if (layout == null)
            {
                return;
            }

            void ReportNegativeMargin(int? margin, string side)
            {
                // A negative margin gives a token such as "marginsLeft:-4".
                if (margin is { } marginValue && IsValidMargin(marginValue) == false)
                {
                    droppedTokens.Add(DroppedToken("Margins" + side, marginValue));
                }
            }

            ReportNegativeMargin(layout.Margins?.Left, "Left");
            ReportNegativeMargin(layout.Margins?.Right, "Right");
            ReportNegativeMargin(layout.Margins?.Top, "Top");
            ReportNegativeMargin(layout.Margins?.Bottom, "Bottom");

            // The value silently does nothing outside auto-height mode; report it only to a
            // caller that actually changes the value, and without applying it.
            if (layout.ScrollOnOverflow is { } scrollOnOverflow
                && scrollOnOverflow != textBox?.ScrollOnOverflow
                && (layout.Autofit ?? textBox?.Autofit) is { } autofit
                && ScrollOnOverflowApplies(autofit) == false)
            {
                // For example, with layout ScrollOnOverflow true, the box at false, no Autofit in
                // the layout and the box not in Resize mode, the token is "scrollOnOverflow:True";
                // a value equal to the box's current one is not reported.
                droppedTokens.Add(DroppedToken(nameof(WriterTextBoxLayout.ScrollOnOverflow), scrollOnOverflow));
            }
        }

        /// <summary>
        /// Builds the new paragraph style as a copy of the source block's style with the model's
        /// changes written over it; when the model names a different text style, every present
        /// value is written, since the inherited values no longer apply.
        /// </summary>
        private static BlockStyle BuildBlockStyle(WriterBlock model, IBlock sourceBlock, WriterImportContext importContext, bool paragraphStyleChanged)
        {
            // Shown formatting exists only for blocks captured from the editor in ImportContent or
            // created by GetNewParagraphSource; other source blocks write every present value.
            var shownParagraphModel = sourceBlock != null && importContext.ShownSourceBlocks.TryGetValue(sourceBlock, out var shownBlock)
                ? shownBlock
                : null;
            var colorFactory = importContext.ColorFactory;
            var droppedTokens = importContext.DroppedTokens;
            // Starting from a copy of the source style keeps every property the model leaves out.
            var style = sourceBlock?.Style == null ? new BlockStyle() : new BlockStyle(sourceBlock.Style);

            // By now WithKnownTextStyle has removed any key that is not known, so only a usable
            // key reaches this point.
            if (!string.IsNullOrEmpty(model.TextStyle))
            {
                style.TextStyle = new TextStyleRef(model.TextStyle);
            }

            // Only a changed value is written over the source block style, so a value that merely
            // echoes the shown style stays inherited.
            var writeEchoes = paragraphStyleChanged || shownParagraphModel == null;

            // For example, with writeEchoes false, model SpacingAfter 6 against shown 6 gives null
            // and the value stays inherited; model 8 gives 8 and is written.
            T? WithDiff<T>(T? value, T? shown) where T : struct => writeEchoes || !Equals(value, shown) ? value : null;

            var direction = WithDiff(model.Direction, shownParagraphModel?.Direction);
            if (direction != null)
            {
                style.FlowDirection = direction;
            }

            // Once the direction changes, the alignment is always written, because the stored
            // justification depends on the paragraph's direction.
            var align = direction != null ? model.Align : WithDiff(model.Align, shownParagraphModel?.Align);
            if (align != null)
            {
                // Converts the visual alignment to a justification for the paragraph's flow direction.
                var normalized = new Zaldaren.Text.BlockStyle(style, null, 1f)
                {
                    TextStyleFactory = importContext.Source?.TextStyleFactory,
                    ThemeTextStyleFactory = importContext.Source?.ThemeTextStyleFactory
                };
                // The direction for the conversion comes from the new style, else from the shown
                // paragraph unless its text style changed, else from the theme.
                normalized.FlowDirection ??= (paragraphStyleChanged
                    ? null
                    : shownParagraphModel?.Direction) ?? importContext.ThemeStyle?.FlowDirection;

                // Stores the justification that shows the model's visual alignment under that
                // direction.
                style.Justification = normalized.FromVisualJustification(align);
            }

            // Invalid values are not applied and are reported, such as "indentLevel:-1" for a
            // negative indent level.
            ApplyIfValid(WithDiff(model.IndentLevel, shownParagraphModel?.IndentLevel), "IndentLevel",
                value => value >= 0, value => style.IndentLevel = value, droppedTokens);
            ApplyIfValid(WithDiff(model.LeadingMargin, shownParagraphModel?.LeadingMargin), "LeadingMargin",
                value => value >= 0, value => style.LeadingMargin = value, droppedTokens);
            ApplyIfValid(WithDiff(model.TrailingMargin, shownParagraphModel?.TrailingMargin), "TrailingMargin",
                value => value >= 0, value => style.TrailingMargin = value, droppedTokens);
            if (WithDiff(model.FirstLineMargin, shownParagraphModel?.FirstLineMargin) is { } firstLineMargin)
            {
                style.FirstLineMargin = firstLineMargin;
            }
            // IndentSize is applied whenever present, without comparing it with the shown value.
            ApplyIfValid(model.IndentSize, "IndentSize",
                value => value >= 0, value => style.IndentSize = value, droppedTokens);
            if (WithDiff(model.LineSpacingRule, shownParagraphModel?.LineSpacingRule) is { } lineSpacingRule)
            {
                style.LineSpacingRule = lineSpacingRule;
            }
            // Line spacing must be strictly positive; zero is reported as "lineSpacing:0".
            ApplyIfValid(WithDiff(model.LineSpacing, shownParagraphModel?.LineSpacing), "LineSpacing",
                value => value > 0, value => style.LineSpacing = value, droppedTokens);
            ApplyIfValid(WithDiff(model.SpacingBefore, shownParagraphModel?.SpacingBefore), "SpacingBefore",
                value => value >= 0, value => style.SpacingBefore = value, droppedTokens);
            ApplyIfValid(WithDiff(model.SpacingAfter, shownParagraphModel?.SpacingAfter), "SpacingAfter",
                value => value >= 0, value => style.SpacingAfter = value, droppedTokens);

            // The effective list style includes one inherited from the text style or theme, not
            // only the block's own.
            var sourceListStyle = sourceBlock == null
                ? null
                : TextContentModel.ResolveEffectiveBlockStyle(sourceBlock, importContext.ThemeStyle).ListStyle;
            // When the model's list only repeats the inherited one, no list style is written and
            // the paragraph keeps inheriting it.
            var echoesInheritedList = EchoesInheritedList(model, sourceBlock, sourceListStyle, paragraphStyleChanged, colorFactory);
            if (model.List != null && echoesInheritedList == false)
            {
                // With writeEchoes the model writes every list value; a paragraph without its own
                // list compares against the defaults for the model's type; otherwise against its
                // effective list as exported.
                var shownListModel = writeEchoes ? null :
                    sourceBlock?.Style?.ListStyle == null ? GetDefaultListStyle(model.List.Type, colorFactory) : ExportListStyle(sourceListStyle, colorFactory);
                style.ListStyle = BuildListStyle(
                    model.List, shownListModel, sourceBlock?.Style?.ListStyle, colorFactory, droppedTokens);
            }
            else if (model.List == null && sourceListStyle is { IsNone: false, IsPictureBullet: false })
            {
                // Clears the inherited list from a paragraph the model took out of the list.
                style.ListStyle = new ListStyle(ListStyles.None);
            }

            // The returned style keeps all source properties the model did not change.
            return style;
        }

        /// <summary>
        /// True only when the text style is unchanged, the model has a list, the block has no list
        /// of its own, the inherited list is a visible one and every list value the model gives
        /// matches it.
        /// </summary>
        private static bool EchoesInheritedList(WriterBlock model, IBlock sourceBlock, IListStyle effectiveSourceList, bool paragraphStyleChanged, IColorFactory colorFactory)
        {
            return paragraphStyleChanged == false
                && model.List != null
                && sourceBlock?.Style?.ListStyle == null
                && effectiveSourceList is { IsNone: false }
                && EchoesList(model.List, ExportListStyle(effectiveSourceList, colorFactory));
        }

        /// <summary>
        /// Null model fields match anything, so a model giving only Type = Bullet echoes any
        /// exported bullet list; a null export, as for picture bullets or None, never matches.
        /// </summary>
        private static bool EchoesList(WriterListStyle model, WriterListStyle exported) =>
            exported is { } &&
            (model.Type == null || model.Type == exported.Type) &&
            (model.Format == null || model.Format == exported.Format) &&
            (model.BulletCharacter == null || model.BulletCharacter == exported.BulletCharacter) &&
            (model.BulletFont == null || string.Equals(model.BulletFont, exported.BulletFont, StringComparison.Ordinal)) &&
            (model.Size == null || model.Size == exported.Size) &&
            (model.Color == null || IsSameColor(model.Color, exported.Color)) &&
            (model.Start == null || model.Start == exported.Start);

        /// <summary>
        /// Both sides must parse, so "#FFF" and "white" compare equal by ARGB, while any
        /// unparseable value never equals anything.
        /// </summary>
        private static bool IsSameColor(string first, string second) =>
            TryParseColor(first, out var firstColor) && TryParseColor(second, out var secondColor) &&
            firstColor.ToArgb() == secondColor.ToArgb();

        /// <summary>
        /// Skips a null value, applies a valid one through the setter, and reports an invalid one
        /// as a dropped token under the given name.
        /// </summary>
        private static void ApplyIfValid<T>(T? value, string name, Func<T, bool> isValid, Action<T> set, ICollection<string> droppedTokens) where T : struct
        {
            if (value is not { } valueOrDefault)
            {
                return;
            }

            if (isValid(valueOrDefault))
            {
                set(valueOrDefault);
            }
            else
            {
                droppedTokens.Add(DroppedToken(name, valueOrDefault));
            }
        }

        /// <summary>
        /// The name is camel-cased and the value formatted invariantly: ("LineSpacing", 0f) gives
        /// "lineSpacing:0".
        /// </summary>
        private static string DroppedToken(string propertyName, object value) =>
            JsonNamingPolicy.CamelCase.ConvertName(propertyName) + ":" + Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Builds a list style from a copy of the source block's own list style with the model's
        /// changed values written over it, reporting values it rejects.
        /// </summary>
        private static ListStyle BuildListStyle(WriterListStyle model, WriterListStyle shown, IListStyle sourceStyle, IColorFactory colorFactory, List<string> droppedTokens)
        {
            var style = new ListStyle(sourceStyle);

            // Unlike the block level helper, this one writes every present value when there is no
            // shown list to compare with.
            T? WithDiff<T>(T? value, T? shownValue) where T : struct => shown != null && Equals(value, shownValue) ? null : value;

            if (WithDiff(model.Type, shown?.Type) is { } listType)
            {
                style.ListType = listType;
                // Setting the type to None, or changing a picture-bullet list's type, also clears
                // the bullet picture.
                if (listType == ListType.None || sourceStyle is { IsPictureBullet: true })
                {
                    style.BulletPicture = null;
                }
            }

            if (WithDiff(model.Format, shown?.Format) is { } listFormat)
            {
                style.ListTypeFormat = listFormat;
            }

            var bulletCharacter = WithDiff(model.BulletCharacter, shown?.BulletCharacter);
            // The character must fit in a char and be a valid XML character: 0x2022 is applied,
            // 0xFFFE and 0x10000 are reported as bulletCharacter tokens.
            if (bulletCharacter is { } bulletCharacterValue
                && bulletCharacterValue is >= 0 and <= 0xFFFF
                && XmlConvert.IsXmlChar((char)bulletCharacterValue))
            {
                style.BulletChar = (char)bulletCharacterValue;
                // An explicit bullet character replaces any picture bullet.
                style.BulletPicture = null;
            }
            else if (bulletCharacter is { } invalidBulletCharacter)
            {
                droppedTokens.Add(DroppedToken(nameof(WriterListStyle.BulletCharacter), invalidBulletCharacter));
            }

            // The bullet font is written when it differs ordinally from the shown font, or when
            // there is no shown list.
            if (model.BulletFont != null && string.Equals(model.BulletFont, shown?.BulletFont, StringComparison.Ordinal) == false)
            {
                style.BulletFont = model.BulletFont;
            }

            // A size of zero or below is reported under listSize.
            ApplyIfValid(WithDiff(model.Size, shown?.Size), "ListSize",
                size => size > 0, size => style.SizePercent = size, droppedTokens);

            // A valid color is written only when it differs as text from the shown color and the
            // source list color does not already resolve to it, which keeps a theme color
            // reference in place.
            if (TryParseColor(model.Color, out var color))
            {
                if (string.Equals(model.Color, shown?.Color, StringComparison.OrdinalIgnoreCase) == false
                    && ResolvesTo(sourceStyle?.Color, color, colorFactory) == false)
                {
                    style.Color = new TextColor(color);
                }
            }
            else if (string.IsNullOrWhiteSpace(model.Color) == false)
            {
                droppedTokens.Add(DroppedToken("ListColor", model.Color));
            }

            if (WithDiff(model.Start, shown?.Start) is { } start)
            {
                style.Start = start;
            }

            return style;
        }

        /// <summary>
        /// Builds a span style from a copy of the source span's raw style, writing only the model
        /// values that differ from the source's effective formatting, and sets or removes the
        /// span's link and variable.
        /// </summary>
        private static SpanStyle BuildSpanStyle(
            WriterSpan model,
            WriterSourceSpanStyle source,
            WriterImportContext importContext,
            Guid? linkId,
            bool paragraphStyleChanged)
        {
            var sourceEffective = source?.Effective;
            // With a changed text style the comparison base is null, so every present model value
            // is written; for example, Bold true against a null effective value differs and is
            // written.
            var effective = paragraphStyleChanged ? null : sourceEffective;
            var droppedTokens = importContext.DroppedTokens;
            var style = source?.Raw == null ? new SpanStyle() : new SpanStyle(source.Raw);
            // A span belongs to one link, so a source span's own link id must not survive onto a different
            // paragraph's span.
            var hadSourceLink = sourceEffective?.LinkId is { } sourceLink && sourceLink != Guid.Empty;
            style.LinkId = null;
            // The boxed style is cleared here and set again further down only for an allowed
            // variable.
            style.ClearBoxedStyle();

            // The font family comparison is ordinal, so a change only in letter case is written.
            if (model.FontFamily != null && string.Equals(model.FontFamily, effective?.FontFamily, StringComparison.Ordinal) == false)
            {
                style.FontFamily = model.FontFamily;
            }

            // A size of zero or below is reported; a valid size is written only when the helper
            // reports it as differing from the effective size.
            ApplyIfValid(model.FontSize, "FontSize", fontSize => fontSize > 0,
                fontSize =>
                {
                    if (FloatingPointHelper.NotEqual(fontSize, effective?.FontSize) == true)
                    {
                        style.FontSize = fontSize;
                    }
                },
                droppedTokens);

            // A nullable comparison against a missing effective value counts as a difference, so
            // the model value is written.
            if (model.Bold is { } bold && bold != effective?.FontIsBold)
            {
                style.FontIsBold = bold;
            }

            if (model.Italic is { } italic && italic != effective?.FontIsItalic)
            {
                style.FontIsItalic = italic;
            }

            if (model.Underline is { } underline && underline != effective?.FontIsUnderline)
            {
                style.FontIsUnderline = underline;
            }

            if (model.Strikeout is { } strikeout && strikeout != effective?.FontIsStrikeout)
            {
                style.FontIsStrikeout = strikeout;
            }

            if (model.Elevation is { } elevation && elevation != effective?.Elevation)
            {
                style.Elevation = elevation;
            }

            // A color the source already resolves to is not written, so a theme color reference in
            // the raw style survives.
            if (TryParseColor(model.Color, out var foreground))
            {
                if (ResolvesTo(effective?.ForegroundColor, foreground, importContext.ColorFactory) == false)
                {
                    style.ForegroundColor = ToTextColor(foreground, importContext);
                    // A linked span shows the link color, so it gets the color too.
                    if (linkId != null)
                    {
                        // Linked text shows its link color, so the same color is stored there too,
                        // or the new color would not show on the link.
                        style.LinkColor = ToTextColor(foreground, importContext);
                    }
                }
            }
            else if (string.IsNullOrWhiteSpace(model.Color) == false)
            {
                droppedTokens.Add(DroppedToken("Color", model.Color));
            }

            if (TryParseColor(model.HighlightColor, out var highlight))
            {
                // Alpha zero comes from an eight-digit color such as "#00FFFFFF".
                if (highlight.A == 0)
                {
                    // A transparent highlight only replaces a source background that paints
                    // something.
                    style.BackgroundColor = ShowsHighlight(effective?.BackgroundColor, importContext.ColorFactory)
                        || paragraphStyleChanged
                        ? new TextColor(highlight)
                        : style.BackgroundColor;
                }
                else if (ResolvesTo(effective?.BackgroundColor, highlight, importContext.ColorFactory) == false)
                {
                    // An opaque or partly transparent highlight is written unless the source
                    // background already resolves to it.
                    style.BackgroundColor = ToTextColor(highlight, importContext);
                }
            }
            else if (string.IsNullOrWhiteSpace(model.HighlightColor) == false)
            {
                droppedTokens.Add(DroppedToken("HighlightColor", model.HighlightColor));
            }

            if (model.CharacterSpacing is { } characterSpacing
                && FloatingPointHelper.NotEqual(characterSpacing, effective?.Spacing) == true)
            {
                style.Spacing = characterSpacing;
            }

            if (model.TextCase is { } textCase && textCase != effective?.DisplayCase)
            {
                style.DisplayCase = textCase;
            }

            // Only a link id that AssignLink accepted reaches this point as linkId.
            if (linkId != null)
            {
                style.LinkId = linkId.Value;
            }
            else
            {
                if (hadSourceLink)
                {
                    // The source underline came with the link, so it is removed unless the model
                    // sets an underline different from the source's.
                    if (model.Underline is not { } modelUnderline || modelUnderline == sourceEffective?.FontIsUnderline)
                    {
                        style.FontIsUnderline = false;
                    }
                    // Only a hyperlink theme link color is removed; any other link color stays.
                    if (style.LinkColor is { ThemeColorType: ThemeColorType.Hyperlink or ThemeColorType.FollowedHyperlink })
                    {
                        style.LinkColor = null;
                    }
                }

                // A model link id that was not accepted is reported, as "link:" followed by the
                // id.
                if (model.LinkId is { } discardedLinkId)
                {
                    droppedTokens.Add(DroppedToken(LinkTokenName, discardedLinkId));
                }
            }

            if (string.IsNullOrEmpty(model.Variable) == false)
            {
                // Only variables already present in the source content are attached; others are
                // reported under variable.
                if (importContext.AllowedVariables.Contains(model.Variable))
                {
                    style.SetBoxedStyle(model.Variable);
                }
                else
                {
                    droppedTokens.Add(DroppedToken("Variable", model.Variable));
                }
            }

            return style;
        }

        /// <summary>
        /// Exports a block with its paragraph formatting, its effective list style and spans
        /// carrying their effective formatting.
        /// </summary>
        private static WriterBlock ExportBlock(
            IBlock block, IBlockStyle themeStyle, IColorFactory colorFactory)
        {
            // Span styles are resolved from the block's effective style, so values inherited from
            // the text style and theme show on every span.
            var effectiveBlockStyle = TextContentModel.ResolveEffectiveBlockStyle(block, themeStyle);
            var spans = block.Spans
                .Select(span => ExportSpan(span, TextContentModel.ResolveEffectiveSpanStyle(span, effectiveBlockStyle), colorFactory))
                .ToArray();
            // The paragraph record is copied with its list and spans filled in.
            return ExportParagraphFormatting(block) with
            {
                List = ExportListStyle(effectiveBlockStyle.ListStyle, colorFactory),
                Spans = spans
            };
        }

        /// <summary>
        /// Reads the block's own style without resolving it against the theme; BuildBlockStyle
        /// compares model values against this same form.
        /// </summary>
        private static WriterBlock ExportParagraphFormatting(IBlock block)
        {
            var style = block.Style;
            return new WriterBlock
            {
                TextStyle = style.TextStyle?.UniqueKey,
                Align = style.GetVisualJustification(),
                Direction = style.FlowDirection,
                IndentLevel = style.IndentLevel,
                LeadingMargin = style.LeadingMargin,
                TrailingMargin = style.TrailingMargin,
                FirstLineMargin = style.FirstLineMargin,
                IndentSize = style.IndentSize,
                LineSpacingRule = style.LineSpacingRule,
                LineSpacing = style.LineSpacing,
                SpacingBefore = style.SpacingBefore,
                SpacingAfter = style.SpacingAfter
            };
        }

        /// <summary>
        ///     The default list style of a list type, without the type itself. <c>null</c> when
        ///     there is no list type.
        /// </summary>
        private static WriterListStyle GetDefaultListStyle(
            ListType? type, IColorFactory colorFactory)
        {
            // A missing type or None has no defaults, so BuildListStyle then writes every present
            // list value.
            if (type is not { } listType || listType == ListType.None)
            {
                return null;
            }

            // Defaults come from exporting a list style that sets only the type; leaving Type out
            // of the result means BuildListStyle always writes the model's type, since it differs
            // from null.
            var defaults = ExportListStyle(new ListStyle { ListType = listType }, colorFactory);
            return new WriterListStyle
            {
                Format = defaults.Format,
                BulletCharacter = defaults.BulletCharacter,
                BulletFont = defaults.BulletFont,
                Size = defaults.Size,
                Color = defaults.Color,
                Start = defaults.Start
            };
        }

        /// <summary>
        ///     The formatting the model can echo; paragraph level properties the model has no place
        ///     for are left out. <c>null</c> for lists whose markers a renderer cannot reproduce.
        /// </summary>
        private static WriterListStyle ExportListStyle(IListStyle style, IColorFactory colorFactory)
        {
            // A picture bullet renders its own image, and None numbers paragraphs without any visible
            // marker: neither survives a round trip through the model's type, format, character, font, size, and
            // color, so neither is exported.
            if (style == null || style.IsNone || style.IsPictureBullet)
            {
                return null;
            }

            // Bullet characters and colors are optional; the color is null without a color
            // factory.
            return new WriterListStyle
            {
                Type = style.ListType,
                Format = style.ListTypeFormat,
                BulletCharacter = style.BulletChar is char bulletCharacter ? bulletCharacter : null,
                BulletFont = style.BulletFont,
                Size = style.SizePercent,
                Color = ToHtml(style.Color, colorFactory),
                Start = style.Start
            };
        }

        /// <summary>
        /// A Guid.Empty link id is exported as no link; colors go through ToHtml and are null
        /// without a color factory.
        /// </summary>
        private static WriterSpan ExportSpan(ISpan span, ISpanStyle style, IColorFactory colorFactory) =>
            new()
            {
                Text = span.Text,
                FontFamily = style?.FontFamily,
                FontSize = style?.FontSize,
                Bold = style?.FontIsBold,
                Italic = style?.FontIsItalic,
                Underline = style?.FontIsUnderline,
                Strikeout = style?.FontIsStrikeout,
                Elevation = style?.Elevation,
                Color = ToHtml(style?.ForegroundColor, colorFactory),
                HighlightColor = ToHtml(style?.BackgroundColor, colorFactory),
                CharacterSpacing = style?.Spacing,
                TextCase = style?.DisplayCase,
                LinkId = style?.LinkId is { } linkId && linkId != Guid.Empty ? linkId : null,
                Variable = style?.VariableName
            };

        /// <summary>
        ///     Matches each model block with a source block of identical (rendered) text. Unchanged
        ///     paragraphs are aligned first, so a split or a move reuses the paragraphs around it;
        ///     insertions and changed paragraphs then take the earliest source block with the same
        ///     text, and otherwise the unused source block they most resemble. Matched source
        ///     blocks keep their paragraph level properties.
        /// </summary>
        private static IBlock[] MatchSourceBlocks(WriterBlock[] modelBlocks, IBlock[] sourceBlocks)
        {
            // Each source block is used at most once across the three passes, tracked by
            // usedSourceIndexes and then by the shrinking unusedSourceIndexes list.
            var matches = new IBlock[modelBlocks.Length];
            var usedSourceIndexes = new HashSet<int>();
            // Paragraph texts have trailing line breaks removed, so an end-of-paragraph break does
            // not block an exact match.
            var modelTexts = modelBlocks.Select(block =>
                JoinSpanTexts(block.Spans.Select(span => span.Text))).ToArray();
            var sourceTexts = sourceBlocks.Select(block =>
                JoinSpanTexts(block.Spans?.Select(span => span.Text) ?? Enumerable.Empty<string>())).ToArray();

            // First pass: unchanged paragraphs in order.
            foreach (var (modelIndex, sourceIndex) in AlignUnchangedParagraphs(modelTexts, sourceTexts))
            {
                matches[modelIndex] = sourceBlocks[sourceIndex];
                usedSourceIndexes.Add(sourceIndex);
            }
            for (var modelIndex = 0; modelIndex < modelBlocks.Length; modelIndex++)
            {
                if (matches[modelIndex] != null)
                {
                    continue;
                }

                var modelText = modelTexts[modelIndex];
                // An empty model paragraph never matches by text; in the word pass below it can
                // still pair with an unused empty source paragraph, whose word similarity is 1.
                if (modelText.Length == 0)
                {
                    continue;
                }

                // Second pass: the earliest unused source paragraph with exactly the same text,
                // which catches a paragraph that moved.
                for (var sourceIndex = 0; sourceIndex < sourceBlocks.Length; sourceIndex++)
                {
                    if (usedSourceIndexes.Contains(sourceIndex)
                        || string.Equals(sourceTexts[sourceIndex], modelText, StringComparison.Ordinal) == false)
                    {
                        continue;
                    }

                    matches[modelIndex] = sourceBlocks[sourceIndex];
                    usedSourceIndexes.Add(sourceIndex);
                    break;
                }
            }
            var unmatchedModelIndexes = Enumerable.Range(0, modelBlocks.Length)
                .Where(modelIndex => matches[modelIndex] == null).ToList();
            var unusedSourceIndexes = Enumerable.Range(0, sourceBlocks.Length)
                .Where(sourceIndex => usedSourceIndexes.Contains(sourceIndex) == false).ToList();
            // Word sets for the unused source paragraphs are computed once and reused for every
            // unmatched model paragraph.
            var sourceWords = unusedSourceIndexes.ToDictionary(sourceIndex => sourceIndex, sourceIndex => GetWords(sourceTexts[sourceIndex]));

            // A paragraph whose words mostly survived keeps its paragraph level formatting
            // instead of counting as a new paragraph.
            foreach (var modelIndex in unmatchedModelIndexes)
            {
                var words = GetWords(modelTexts[modelIndex]);
                var bestMatch = -1;
                var bestSimilarity = 0d;
                foreach (var sourceIndex in unusedSourceIndexes)
                {
                    // For example, model "Hello big world" against source "Hello world" has word
                    // similarity 2/3, and unchanged ends "Hello " (6) plus "world" (5) over 11
                    // characters give 1, so the larger score, 1, counts.
                    var similarity = Math.Max(GetWordSimilarity(words, sourceWords[sourceIndex]),
                        GetUnchangedShare(modelTexts[modelIndex], sourceTexts[sourceIndex]));
                    // The strict comparison keeps the earliest source paragraph among equal
                    // scores.
                    if (similarity >= MinimumEditedParagraphSimilarity && similarity > bestSimilarity)
                    {
                        bestSimilarity = similarity;
                        bestMatch = sourceIndex;
                    }
                }

                if (bestMatch >= 0)
                {
                    matches[modelIndex] = sourceBlocks[bestMatch];
                    // Removing the source index stops a later model paragraph from taking the same
                    // source paragraph.
                    unusedSourceIndexes.Remove(bestMatch);
                }
            }
            return matches;
        }

        /// <summary>
        ///     Pairs up the longest sequence of paragraphs that are unchanged, in order, so a
        ///     paragraph inserted or removed does not shift the pairing of the paragraphs after it.
        /// </summary>
        private static List<(int modelIndex, int sourceIndex)> AlignUnchangedParagraphs(
            string[] modelTexts, string[] sourceTexts)
        {
            // Longest common subsequence table: lengths[m, s] is the number of equal paragraphs
            // that can be paired in order from m and s onward; the extra row and column stay zero.
            var lengths = new int[modelTexts.Length + 1, sourceTexts.Length + 1];
            for (var modelIndex = modelTexts.Length - 1; modelIndex >= 0; modelIndex--)
            {
                for (var sourceIndex = sourceTexts.Length - 1; sourceIndex >= 0; sourceIndex--)
                {
                    // An empty model paragraph never counts as equal, so blank lines do not anchor
                    // the alignment.
                    lengths[modelIndex, sourceIndex] = modelTexts[modelIndex].Length > 0
                        && string.Equals(modelTexts[modelIndex], sourceTexts[sourceIndex], StringComparison.Ordinal)
                        ? lengths[modelIndex + 1, sourceIndex + 1] + 1
                        : Math.Max(lengths[modelIndex + 1, sourceIndex], lengths[modelIndex, sourceIndex + 1]);
                }
            }

            // Ties skip the paragraphs the model inserted and keep the source paragraphs unmatched.
            var matches = new List<(int modelIndex, int sourceIndex)>();
            // The walk follows the table from the start, taking a pair whenever the two texts are
            // equal.
            var modelIndex0 = 0;
            var sourceIndex0 = 0;
            while (modelIndex0 < modelTexts.Length && sourceIndex0 < sourceTexts.Length)
            {
                if (modelTexts[modelIndex0].Length > 0
                    && string.Equals(modelTexts[modelIndex0], sourceTexts[sourceIndex0], StringComparison.Ordinal))
                {
                    matches.Add((modelIndex0++, sourceIndex0++));
                }
                else if (lengths[modelIndex0 + 1, sourceIndex0] >= lengths[modelIndex0, sourceIndex0 + 1])
                {
                    // For example, model [A, X, B] against source [A, B] pairs (0, 0), skips X,
                    // then pairs (2, 1).
                    modelIndex0++;
                }
                else
                {
                    sourceIndex0++;
                }
            }
            return matches;
        }

        /// <summary>
        /// Splits on whitespace, strips surrounding punctuation and lowercases, so "Hello, hello!"
        /// yields the single word "hello"; repeated words count once.
        /// </summary>
        private static HashSet<string> GetWords(string text) =>
            text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(word => word.Trim('.', ',', ';', ':', '!', '?', '"', '\'', '(', ')').ToLowerInvariant())
                .Where(word => word.Length > 0)
                .ToHashSet(StringComparer.Ordinal);

        /// <summary>
        /// Jaccard similarity: shared words over all distinct words; two empty sets score 1, and
        /// one empty set against a non-empty one scores 0.
        /// </summary>
        private static double GetWordSimilarity(HashSet<string> first, HashSet<string> second)
        {
            if (first.Count == 0 && second.Count == 0)
            {
                return 1;
            }

            var matchingWords = first.Count(second.Contains);
            // For example, {a, b, c} against {b, c, d} shares 2 of 4 distinct words and scores
            // 0.5, exactly the matching threshold.
            return (double)matchingWords / (first.Count + second.Count - matchingWords);
        }

        /// <summary>
        ///     The characters left unchanged at the paragraph's start and end, as a share of the
        ///     source text. Formatting-only rewrites keep the whole text and score 1; a paragraph
        ///     whose only survivors are an unchanged stretch in its middle scores 0.
        /// </summary>
        private static double GetUnchangedShare(string modelText, string sourceText)
        {
            // An empty source scores 0 here, whatever the model text is.
            if (sourceText.Length == 0)
            {
                return 0;
            }

            var (prefix, suffix) = GetUnchangedEnds(modelText, sourceText);

            return (double)(prefix + suffix) / sourceText.Length;
        }

        /// <summary>
        /// Counts equal characters from the start, then from the end, limiting the suffix so the
        /// two never overlap: "aa" against "aaa" gives prefix 2 and suffix 0.
        /// </summary>
        private static (int prefix, int suffix) GetUnchangedEnds(string modelText, string sourceText)
        {
            var overlap = Math.Min(modelText.Length, sourceText.Length);
            var prefix = 0;
            while (prefix < overlap && modelText[prefix] == sourceText[prefix])
            {
                prefix++;
            }

            var suffix = 0;
            while (suffix < overlap - prefix
                && modelText[^(suffix + 1)] == sourceText[^(suffix + 1)])
            {
                suffix++;
            }

            return (prefix, suffix);
        }

        /// <summary>
        /// Span texts are joined before the trailing line breaks are trimmed, so only breaks at the
        /// paragraph's end are removed.
        /// </summary>
        private static string JoinSpanTexts(IEnumerable<string> spanTexts) =>
            NormalizeSpanText(string.Concat(spanTexts));

        /// <summary>
        /// Builds one paragraph from a model block and its matched source: each model span is split
        /// at the source's formatting changes, each piece gets a source style, and an all-empty
        /// paragraph keeps only an end-of-paragraph style.
        /// </summary>
        private static Block ImportBlock(WriterBlock model, IBlock sourceBlock, WriterImportContext importContext)
        {
            model = WithKnownTextStyle(model, sourceBlock, importContext);
            var sourceSpans = GetSourceSpans(sourceBlock, importContext);
            var spans = model.Spans;
            // True only when the model names a known text style other than the source block's;
            // unknown keys were already removed by WithKnownTextStyle.
            var paragraphStyleChanged = string.IsNullOrEmpty(model.TextStyle) == false
                && string.Equals(model.TextStyle, sourceBlock?.Style?.TextStyle?.UniqueKey, StringComparison.Ordinal) == false;

            var runs = SplitAtSourceRuns(spans, sourceSpans);
            var paragraphSpans = new Span[runs.Count];
            // For a paragraph created by GetNewParagraphSource the single captured style is
            // applied to every run, so new text takes the new paragraph's formatting.
            var sourceParagraphSpan = sourceBlock != null && importContext.NewParagraphSources.ContainsValue(sourceBlock)
                ? sourceSpans[0]
                : null;
            for (var i = 0; i < runs.Count; i++)
            {
                var (span, modelSpanIndex, runSource) = runs[i];
                // A new paragraph's style comes first, then the source run found by splitting,
                // then a text or position lookup.
                var sourceSpan = sourceParagraphSpan
                    ?? runSource
                    ?? FindSourceSpanStyle(span, modelSpanIndex, spans.Length, sourceSpans, importContext.SourceSpanStylesByText);
                paragraphSpans[i] = new Span(
                    span.Text ?? string.Empty,
                    BuildSpanStyle(span, sourceSpan, importContext, AssignLink(span, importContext), paragraphStyleChanged));
            }

            // Spans without content contribute only the style a new paragraph would show there.
            SpanStyle endBlockSpanStyle = null;
            // All on an empty array is true, so a block with no spans also becomes an empty
            // paragraph.
            if (paragraphSpans.All(span => span.Length == 0))
            {
                // The first span's style is kept as the end style unless it is None; otherwise it
                // comes from the source paragraph's end.
                endBlockSpanStyle = paragraphSpans.Length > 0 && paragraphSpans[0].Style.Equals(SpanStyles.None) == false
                    ? new SpanStyle(paragraphSpans[0].Style)
                    : CreateEndBlockSpanStyle(sourceBlock);
                paragraphSpans = Array.Empty<Span>();
            }

            return new Block
            {
                spans = paragraphSpans,
                style = BuildBlockStyle(model, sourceBlock, importContext, paragraphStyleChanged),
                endBlockSpanStyle = endBlockSpanStyle
            };
        }

        /// <summary>
        ///     A paragraph text style that is not in effect, in the source content or on the text
        ///     box, would fail the whole apply; such a key is dropped and the paragraph keeps its
        ///     original text style.
        /// </summary>
        private static WriterBlock WithKnownTextStyle(
            WriterBlock model, IBlock sourceBlock, WriterImportContext importContext)
        {
            // A block without a text style, or with a known one, passes through unchanged.
            if (string.IsNullOrEmpty(model.TextStyle)
                || IsKnownTextStyle(model.TextStyle, sourceBlock, importContext))
            {
                return model;
            }

            // The unknown key is reported, and the paragraph keeps its source text style because
            // BuildBlockStyle then leaves it alone.
            importContext.DroppedTokens.Add(DroppedToken("TextStyle", model.TextStyle));
            return model with { TextStyle = null };
        }

        /// <summary>
        /// Without a text style factory there is no way to check, so every key counts as known.
        /// </summary>
        private static bool IsKnownTextStyle(string textStyle, IBlock sourceBlock, WriterImportContext importContext)
        {
            var source = importContext.Source;
            var textStyleFactory = source?.TextStyleFactory;
            if (textStyleFactory == null)
            {
                return true;
            }

            // A key is known when it is the source block's own key, was seen in the source or
            // theme, or the factory resolves it.
            return string.Equals(textStyle, sourceBlock?.Style?.TextStyle?.UniqueKey, StringComparison.Ordinal)
                || importContext.SourceTextStyleKeys.Contains(textStyle)
                || textStyleFactory.GetTextStyle(new TextStyleRef(textStyle)) != null;
        }

        /// <summary>
        ///     A paragraph as the editor creates it, with the model's text style when that style is
        ///     known; created once per text style.
        /// </summary>
        private static IBlock GetNewParagraphSource(
            WriterBlock model, WriterImportContext importContext)
        {
            // Returns null when the source has no base format, leaving the model block without a
            // source paragraph.
            var source = importContext.Source;
            var baseFormat = source?.BaseFormat;
            if (baseFormat == null)
            {
                return null;
            }

            // An unknown key falls back to the empty key, so such a paragraph is created with the
            // default style and shares that cache entry.
            var textStyle = string.IsNullOrEmpty(model.TextStyle)
                || IsKnownTextStyle(model.TextStyle, null, importContext)
                    ? model.TextStyle ?? string.Empty
                    : string.Empty;
            // The cache key is the text style, so each distinct style costs one editor session per
            // import.
            if (importContext.NewParagraphSources.TryGetValue(textStyle, out var cached))
            {
                return cached;
            }

            var sampleContent = new Content(new IBlock[]
            {
                new Block
                {
                    spans = new[] { new Span(NewParagraphSampleText, new SpanStyle()) },
                    style = textStyle.Length == 0 ? new BlockStyle() : new BlockStyle { TextStyle = new TextStyleRef(textStyle) }
                }
            });
            // A separate editor loads the sample content; it is disposed when this method returns.
            using var editor = source.CreateEditor(Serializer.SaveContent(sampleContent));
            var editorContent = (IContentHost)((ITextReader)editor.Control).Document;
            var editorParagraph = editorContent.Content.Blocks.First();
            var editorSpan = editorParagraph.Spans.First(span => span.Length > 0);
            var editorBlockStyle = TextContentModel.ResolveEffectiveBlockStyle(editorParagraph, editorContent.ThemeStyle);

            // The wrapped block is the key stored in all context tables, and ImportBlock
            // recognizes new paragraphs by finding it among the cached values.
            var paragraph = new Content(new[] { editorParagraph }).Blocks.First();
            // Recording the new paragraph's own formatting lets BuildBlockStyle leave values the
            // editor sets by default as they are.
            importContext.ShownSourceBlocks[paragraph] = ExportParagraphFormatting(editorParagraph);
            // One entry with an empty raw style and empty text: every run of the paragraph takes
            // this effective style and no text lookup can match it.
            importContext.SourceSpanStylesByBlock[paragraph] = new[]
            {
                new WriterSourceSpanStyle(
                    new SpanStyle(),
                    TextContentModel.ResolveEffectiveSpanStyle(editorSpan, editorBlockStyle),
                    string.Empty)
            };
            importContext.NewParagraphSources[textStyle] = paragraph;
            return paragraph;
        }

        /// <summary>
        /// Returns the end-of-paragraph span style to keep for an emptied paragraph, or null when
        /// the source has none.
        /// </summary>
        private static SpanStyle CreateEndBlockSpanStyle(IBlock sourceBlock)
        {
            if (sourceBlock == null)
            {
                return null;
            }

            // Without an end-of-block style of its own, a paragraph may keep that style on a final
            // span that holds only line breaks.
            var style = sourceBlock.EndBlockSpanStyle;
            if (style == null || style.Equals(SpanStyles.None))
            {
                // For example, a last span whose text is "\r\n" normalizes to empty but has length
                // 2, so its style is used.
                style = sourceBlock.Spans?.LastOrDefault() is { } span
                    && NormalizeSpanText(span.Text).Length == 0 && (span.Text?.Length ?? 0) > 0
                        ? span.Style
                        : null;
            }
            // A None style is treated like no style at all.
            if (style == null || style.Equals(SpanStyles.None))
            {
                return null;
            }

            return new SpanStyle(style);
        }

        /// <summary>
        /// A block absent from the context, including a null block, gives no source spans.
        /// </summary>
        private static WriterSourceSpanStyle[] GetSourceSpans(IBlock sourceBlock, WriterImportContext importContext) =>
            sourceBlock != null && importContext.SourceSpanStylesByBlock.TryGetValue(
                sourceBlock, out var sourceSpans)
                ? sourceSpans
                : Array.Empty<WriterSourceSpanStyle>();

        /// <summary>
        ///     Whether a source color already yields the requested color once resolved, keeping
        ///     theme color references through a round trip.
        /// </summary>
        private static bool ResolvesTo(TextColor? sourceColor, Color color, IColorFactory colorFactory) =>
            sourceColor is { } value
            && colorFactory?.GetColor(value).ToArgb() == color.ToArgb();

        /// <summary>
        ///     A theme color already in the source content that yields the requested color is
        ///     reused; any other value is written as a direct color.
        /// </summary>
        private static TextColor ToTextColor(Color color, WriterImportContext importContext)
        {
            // Theme colors are tried in the order they were first met in the source; the first
            // that resolves to the same ARGB wins.
            foreach (var sourceColor in importContext.SourceThemeColors)
            {
                if (ResolvesTo(sourceColor, color, importContext.ColorFactory))
                {
                    return sourceColor;
                }
            }

            return new TextColor(color);
        }

        private static void AddThemeColor(TextColor? color, WriterImportContext importContext)
        {
            // Only theme colors are collected, and each once.
            if (color is { ThemeColorType: not ThemeColorType.None } value
                && importContext.SourceThemeColors.Contains(value) == false)
            {
                importContext.SourceThemeColors.Add(value);
            }
        }

        /// <summary>
        ///     Whether a source highlight paints anything.
        /// </summary>
        private static bool ShowsHighlight(TextColor? sourceColor, IColorFactory colorFactory) =>
            sourceColor is { } value
            && (colorFactory?.GetColor(value) ?? value.Color).A != 0;

        /// <summary>
        ///     The source formatting for a span: the source span at the same position with the same
        ///     text, else a source span of the paragraph with the same text, else one elsewhere in
        ///     the content with the same text, else the span at the same position when the paragraph
        ///     has as many spans as its source.
        /// </summary>
        private static WriterSourceSpanStyle FindSourceSpanStyle(
            WriterSpan span,
            int spanIndex,
            int modelSpanCount,
            WriterSourceSpanStyle[] sourceSpans,
            Dictionary<string, WriterSourceSpanStyle> sourceSpanStylesByText)
        {
            // For example, model text "intro" at position 2 first checks source span 2, then any
            // span of this paragraph with text "intro", then the first such span anywhere in the
            // content.
            var text = NormalizeSpanText(span.Text);
            if (spanIndex < sourceSpans.Length
                && string.Equals(sourceSpans[spanIndex].Text, text, StringComparison.Ordinal))
            {
                return sourceSpans[spanIndex];
            }

            var textMatch = text.Length == 0
                ? null
                : Array.Find(sourceSpans, sourceSpan => string.Equals(sourceSpan.Text, text, StringComparison.Ordinal));
            if (textMatch != null)
            {
                return textMatch;
            }

            // The content-wide lookup runs only for a paragraph with source spans; an unmatched
            // paragraph with none falls through to null.
            if (sourceSpans.Length != 0 && sourceSpanStylesByText.TryGetValue(text, out var sameText))
            {
                return sameText;
            }

            // The positional fallback applies only when the model paragraph has exactly as many
            // spans as its source.
            var paragraphMatches = modelSpanCount == sourceSpans.Length && spanIndex < sourceSpans.Length;
            return paragraphMatches ? sourceSpans[spanIndex] : null;
        }

        /// <summary>
        ///     Splits each model span at the positions where the source formatting changes within
        ///     the unchanged start and end of the paragraph text, and attaches the source formatting
        ///     stored there, so a formatting-only model keeps the runs the editor set. Changed text
        ///     takes the formatting at the start of the change.
        /// </summary>
        private static List<(WriterSpan span, int modelSpanIndex, WriterSourceSpanStyle sourceSpan)> SplitAtSourceRuns(
            WriterSpan[] modelSpans, WriterSourceSpanStyle[] sourceSpans)
        {
            // Example: source spans "Hello " (A) and "world" (B), model span "Hello world!". The
            // prefix covers all 11 source characters, the suffix is 0 and the length difference is
            // -1; pieces become "Hello " with A and "world!" with B, the added "!" taking B from
            // the text before it.
            var modelTexts = modelSpans.Select(span => NormalizeSpanText(span.Text)).ToArray();
            var modelText = string.Concat(modelTexts);
            var sourceText = string.Concat(sourceSpans.Select(sourceSpan => sourceSpan.Text));
            var (unchangedPrefix, unchangedSuffix) = GetUnchangedEnds(modelText, sourceText);
            var changedEnd = modelText.Length - unchangedSuffix;
            var lengthDifference = sourceText.Length - modelText.Length;
            var pieces = new List<(WriterSpan span, int modelSpanIndex, WriterSourceSpanStyle sourceSpan)>();
            var offset = 0;
            for (var modelSpanIndex = 0; modelSpanIndex < modelSpans.Length; modelSpanIndex++)
            {
                var span = modelSpans[modelSpanIndex];
                var spanText = modelTexts[modelSpanIndex];
                var spanEnd = offset + spanText.Length;
                // Empty spans, and spans lying wholly inside the changed middle, pass through
                // whole without a source; ImportBlock then finds them one through
                // FindSourceSpanStyle.
                if (spanEnd <= offset || (offset >= unchangedPrefix && spanEnd <= changedEnd))
                {
                    pieces.Add((span, modelSpanIndex, null));
                    offset = spanEnd;
                    continue;
                }

                // For a span reaching into the unchanged end, the source at the first mapped end
                // position seeds the formatting for changed text at the span's start.
                var preservedSource = spanEnd > changedEnd
                    ? FindSourceSpanAt(sourceSpans, Math.Max(offset, changedEnd) + lengthDifference, out _)
                    : null;
                var pieceOffset = offset;
                WriterSourceSpanStyle textSource = null;
                for (var position = offset; position < spanEnd;)
                {
                    WriterSourceSpanStyle positionSource;
                    int nextPosition;
                    if (position < unchangedPrefix)
                    {
                        positionSource = FindSourceSpanAt(sourceSpans, position, out var sourceEnd);
                        // In the unchanged start, a piece ends at the span's end, the prefix end
                        // or the source span's end, whichever comes first.
                        nextPosition = Math.Min(Math.Min(spanEnd, unchangedPrefix), positionSource == null ? spanEnd : sourceEnd);
                    }
                    else if (position >= changedEnd)
                    {
                        // Positions in the unchanged end map to the source by the length
                        // difference: with a source 1 character shorter, model position 11 reads
                        // source position 10.
                        positionSource = FindSourceSpanAt(sourceSpans, position + lengthDifference, out var sourceEnd);
                        nextPosition = positionSource == null ? spanEnd : Math.Min(spanEnd, sourceEnd - lengthDifference);
                    }
                    else
                    {
                        // The changed middle has no source position of its own.
                        positionSource = null;
                        nextPosition = Math.Min(spanEnd, changedEnd);
                    }

                    // Text without a source position takes the formatting of the change's start.
                    if (positionSource != null)
                    {
                        preservedSource = positionSource;
                    }
                    else if (position >= unchangedPrefix && position < changedEnd
                        && position == offset)
                    {
                        // Changed text opening the span takes the formatting preserved before it.
                        positionSource = preservedSource;
                    }
                    else
                    {
                        positionSource = textSource;
                    }

                    // A new piece starts whenever the attached source changes; pieces are compared
                    // by reference, not by style.
                    if (position > offset && ReferenceEquals(positionSource, textSource) == false)
                    {
                        pieces.Add((span with { Text = spanText[(pieceOffset - offset)..(position - offset)] }, modelSpanIndex, textSource));
                        pieceOffset = position;
                    }

                    textSource = positionSource;
                    position = nextPosition;
                }

                // The final piece puts back the trailing line breaks that normalization removed
                // from the span's text.
                pieces.Add((span with
                {
                    Text = spanText[(pieceOffset - offset)..] + span.Text[spanText.Length..]
                }, modelSpanIndex, textSource));
                offset = spanEnd;
            }

            return pieces;
        }

        /// <summary>
        /// Returns the source span covering the offset and its exclusive end offset; past the last
        /// span it returns null with end set to the total length.
        /// </summary>
        private static WriterSourceSpanStyle FindSourceSpanAt(
            WriterSourceSpanStyle[] sourceSpans, int offset, out int end)
        {
            end = 0;
            foreach (var sourceSpan in sourceSpans)
            {
                end += sourceSpan.Text.Length;
                if (offset < end)
                {
                    return sourceSpan;
                }
            }

            return null;
        }

        /// <summary>
        /// A model link id is kept only if the source's text box has hyperlinks that contain it;
        /// any other id leaves the span unlinked.
        /// </summary>
        private static Guid? AssignLink(WriterSpan span, WriterImportContext importContext)
        {
            if (span.LinkId is not Guid sourceHyperlinkId
                || (importContext.Source?.TextBox as ITextBox)?.Hyperlinks is not { } hyperlinks
                || hyperlinks.ContainsKey(sourceHyperlinkId) == false)
            {
                return null;
            }

            return sourceHyperlinkId;
        }

        /// <summary>
        ///     Removes the extra copies a link copy leaves: a link id the model repeats in several
        ///     runs keeps only the runs that pair with the link's occurrences in the source; the
        ///     other runs lose the link id.
        /// </summary>
        private static WriterBlock[] RemoveLinkCopies(
            WriterBlock[] modelBlocks,
            IBlock[] matchedSourceBlocks,
            IBlock[] sourceBlocks,
            WriterImportContext importContext)
        {
            // Without any linked spans the blocks are returned unchanged.
            var runsByLink = CollectLinkRuns(modelBlocks);
            if (runsByLink.Count == 0)
            {
                return modelBlocks;
            }

            // Every run the pairing did not select counts as a copy.
            var extraRuns = runsByLink
                .SelectMany(pair => pair.Value.Except(SelectOriginalRuns(
                    pair.Key, pair.Value, modelBlocks, matchedSourceBlocks, sourceBlocks, importContext)))
                .ToList();
            if (extraRuns.Count == 0)
            {
                return modelBlocks;
            }

            // The array is copied so the caller's array is untouched; changed blocks are replaced
            // with modified copies.
            modelBlocks = modelBlocks.ToArray();
            foreach (var extraRunsInBlock in extraRuns.GroupBy(run => run.Block))
            {
                var spans = modelBlocks[extraRunsInBlock.Key].Spans.ToArray();
                foreach (var extraRun in extraRunsInBlock)
                {
                    // The run's link id is read from its first span, before that span's link is
                    // cleared.
                    var sourceLinkId = spans[extraRun.FirstSpan].LinkId;
                    // Only a copy with visible text is reported as dropped.
                    if (string.IsNullOrWhiteSpace(extraRun.Text) == false)
                    {
                        importContext.DroppedTokens.Add(DroppedToken(LinkTokenName, sourceLinkId));
                    }

                    // An underline that only came with the link goes with it.
                    var linkUnderline = FindLinkUnderline(sourceLinkId, sourceBlocks, importContext);
                    // For example, if the source link shows underlined and a copied span has
                    // Underline true, the span's Underline becomes null so it inherits; an
                    // underline differing from the link's stays.
                    for (var spanIndex = extraRun.FirstSpan; spanIndex <= extraRun.LastSpan; spanIndex++)
                    {
                        var span = spans[spanIndex];
                        spans[spanIndex] = span with
                        {
                            LinkId = null,
                            Underline = linkUnderline is { } underline && span.Underline == underline ? null : span.Underline
                        };
                    }
                }

                // The block is replaced once after all its copies are cleared.
                modelBlocks[extraRunsInBlock.Key] = modelBlocks[extraRunsInBlock.Key] with { Spans = spans };
            }
            return modelBlocks;
        }

        /// <summary>
        ///     The effective underline of the first source span that carries the given link id.
        ///     Null if no span carries that link id.
        /// </summary>
        private static bool? FindLinkUnderline(Guid? linkId, IBlock[] sourceBlocks, WriterImportContext importContext) =>
            sourceBlocks
                .SelectMany(sourceBlock => GetSourceSpans(sourceBlock, importContext))
                .FirstOrDefault(sourceSpan => sourceSpan.Effective == null
                    ? linkId == null
                    : sourceSpan.Effective.LinkId == linkId)
                ?.Effective.FontIsUnderline;

        /// <summary>
        ///     The runs of consecutive spans that carry each model link id.
        /// </summary>
        private static Dictionary<Guid, List<WriterLinkRun>> CollectLinkRuns(WriterBlock[] modelBlocks)
        {
            // Adjacent spans with the same link id in one block merge into a single run; a span
            // without that link, or a block boundary, starts a new run.
            var runsByLink = new Dictionary<Guid, List<WriterLinkRun>>();
            for (var blockIndex = 0; blockIndex < modelBlocks.Length; blockIndex++)
            {
                var spans = modelBlocks[blockIndex].Spans;
                for (var spanIndex = 0; spanIndex < spans.Length; spanIndex++)
                {
                    if (spans[spanIndex]?.LinkId is not { } linkId)
                    {
                        continue;
                    }

                    if (runsByLink.TryGetValue(linkId, out var runs) == false)
                    {
                        runs = new List<WriterLinkRun>();
                        runsByLink[linkId] = runs;
                    }
                    var run = runs.LastOrDefault();
                    // For example, spans [L, L, none, L] in block 0 give two runs for L: spans 0
                    // to 1 and span 3 to 3.
                    if (run != null && run.Block == blockIndex && run.LastSpan == spanIndex - 1)
                    {
                        run.LastSpan = spanIndex;
                        run.Text += spans[spanIndex].Text;
                    }
                    else
                    {
                        runs.Add(new WriterLinkRun(blockIndex, spanIndex, spans[spanIndex].Text));
                    }
                }
            }

            return runsByLink;
        }

        /// <summary>
        /// Picks which runs of one link id are the link itself: runs are paired with the link's
        /// occurrences first within their matched source paragraph, then across paragraphs with
        /// whatever occurrences are left.
        /// </summary>
        private static List<WriterLinkRun> SelectOriginalRuns(
            Guid linkId, List<WriterLinkRun> runs, WriterBlock[] modelBlocks, IBlock[] matchedSourceBlocks, IBlock[] sourceBlocks, WriterImportContext importContext)
        {
            // Runs of the link that have no visible content (absent or whitespace-only text) are neither cross-paired
            // nor needed to survive their own pairing: only candidates (and matching source occurrences) with text
            // participate, so the run that still has text claims the source occurrence even when another paragraph
            // happens to hold a textless run for the same link id.
            var runsWithText = runs.Where(run => string.IsNullOrWhiteSpace(run.Text) == false).ToList();
            // With one run that has text, it is the link; with none, the first run is kept so the
            // link survives somewhere.
            if (runsWithText.Count <= 1)
            {
                return runsWithText.Count == 1 ? runsWithText : [runs[0]];
            }

            var paired = new List<WriterLinkRun> { };
            var unpairedSourceLinks = new List<WriterSourceLink>();
            // Source occurrences not claimed in their own paragraph collect in unpairedSourceLinks
            // for the cross-paragraph pass below.
            foreach (var sourceBlock in sourceBlocks)
            {
                if (GetSourceLinks(sourceBlock, importContext).TryGetValue(linkId, out var sourceLinks))
                {
                    var runsInBlock = runsWithText.Where(run => matchedSourceBlocks[run.Block] == sourceBlock).ToList();
                    paired.AddRange(PairRuns(runsInBlock, sourceLinks, modelBlocks, unpairedSourceLinks));
                }
            }
            // The second pass takes only runs whose matched source paragraph lacks the link, such
            // as a link moved to another paragraph; runs that lost a pairing in their own
            // paragraph are not tried again.
            var unpairedRuns = runsWithText.Where(run =>
                GetSourceLinks(matchedSourceBlocks[run.Block], importContext).ContainsKey(linkId) == false).ToList();
            paired.AddRange(PairRuns(unpairedRuns, unpairedSourceLinks, modelBlocks, null));

            // With no pairing at all, for example when the source never held this link, the first
            // run with text is kept.
            if (paired.Count <= 0)
            {
                return [runsWithText[0]];
            }

            return paired;
        }

        /// <summary>
        ///     Pairs the most certain candidates first, each run and each source occurrence once;
        ///     leftover runs stay out of the result and are the caller's copies.
        /// </summary>
        private static List<WriterLinkRun> PairRuns(
            List<WriterLinkRun> runs, List<WriterSourceLink> sourceLinks, WriterBlock[] modelBlocks, List<WriterSourceLink> unpairedSourceLinks)
        {
            // Local copies, so removing paired items leaves the caller's lists unchanged.
            runs = runs.ToList();
            sourceLinks = sourceLinks.ToList();
            var pairedRuns = new List<WriterLinkRun> { };
            while (runs.Count > 0 && sourceLinks.Count > 0)
            {
                // Starting below zero means a pair is taken even when every score is 0; among
                // equal scores the first source occurrence and then the first run win.
                var bestScore = -1;
                var bestRun = runs[0];
                var bestLink = sourceLinks[0];
                foreach (var sourceLink in sourceLinks)
                {
                    foreach (var run in runs)
                    {
                        var score = ScoreRun(run, sourceLink, modelBlocks);
                        if (score > bestScore)
                        {
                            bestScore = score;
                            bestRun = run;
                            bestLink = sourceLink;
                        }
                    }
                }
                pairedRuns.Add(bestRun);
                runs.Remove(bestRun);
                sourceLinks.Remove(bestLink);
            }
            // Source occurrences no run claimed go to the caller's pool when one is given.
            unpairedSourceLinks?.AddRange(sourceLinks);
            return pairedRuns;
        }

        /// <summary>
        ///     The links of a source block by link id, each with its text and the text of the spans
        ///     before and after it. Memoized once per block: a block's styles cannot change during
        ///     one import, and the grouping is otherwise redone for every link being paired in that
        ///     block.
        /// </summary>
        private static Dictionary<Guid, List<WriterSourceLink>> GetSourceLinks(IBlock sourceBlock, WriterImportContext importContext)
        {
            // A null block is treated as having no links.
            if (sourceBlock == null)
            {
                return EmptySourceLinks;
            }
            if (importContext.SourceLinksByBlock.TryGetValue(sourceBlock, out var sourceLinksByLinkId) == false)
            {
                sourceLinksByLinkId = FindSourceLinks(GetSourceSpans(sourceBlock, importContext));
                importContext.SourceLinksByBlock[sourceBlock] = sourceLinksByLinkId;
            }
            return sourceLinksByLinkId;

        }
        /// <summary>
        /// A shared empty table returned for a null block; callers only read from it.
        /// </summary>
        private static readonly Dictionary<Guid, List<WriterSourceLink>> EmptySourceLinks = new();

        /// <summary>
        /// Groups linked source spans into link occurrences: for spans "See " (none), "the docs"
        /// (L), "." (none), L gets one occurrence with before "See ", text "the docs" and after
        /// ".".
        /// </summary>
        private static  Dictionary<Guid, List<WriterSourceLink>> FindSourceLinks(WriterSourceSpanStyle[] sourceSpans)
        {
            var sourceLinksByLinkId = new Dictionary<Guid, List<WriterSourceLink>>();
            var spanIndex = 0;
            while (spanIndex < sourceSpans.Length)
            {
                if (sourceSpans[spanIndex].Effective?.LinkId is not { } linkId || linkId == Guid.Empty)
                {
                    spanIndex++;
                    continue;
                }
                var runEnd = spanIndex;
                // Adjacent spans with the same link id form one occurrence; a span without an
                // effective style ends it.
                while (runEnd + 1 < sourceSpans.Length
                    && sourceSpans[runEnd + 1].Effective is { } nextEffective
                    && nextEffective.LinkId == linkId)
                {
                    runEnd++;
                }
                if (sourceLinksByLinkId.TryGetValue(linkId, out var links) == false)
                {
                    links = new List<WriterSourceLink>();
                    sourceLinksByLinkId[linkId] = links;
                }
                links.Add(new WriterSourceLink(
                    spanIndex > 0 ? sourceSpans[spanIndex - 1].Text : string.Empty,
                    string.Concat(sourceSpans.Skip(spanIndex).Take(runEnd + 1 - spanIndex).Select(sourceSpan => sourceSpan.Text)),
                    runEnd < sourceSpans.Length - 1 ? sourceSpans[runEnd + 1].Text : string.Empty));
                spanIndex = runEnd + 1;
            }
            return sourceLinksByLinkId;
        }

        /// <summary>
        /// Adds 4 for equal run text, 2 for an equal following span and 1 for an equal preceding
        /// span; empty neighbours never score, so a run at a paragraph's edge can gain only from
        /// its text and one side.
        /// </summary>
        private static int ScoreRun(
            WriterLinkRun run, WriterSourceLink sourceLink, WriterBlock[] modelBlocks)
        {
            var spans = modelBlocks[run.Block].Spans;
            // Neighbouring span texts are normalized as the source texts were, so a trailing line
            // break does not prevent a match.
            var beforeSpan = run.FirstSpan > 0 ? NormalizeSpanText(spans[run.FirstSpan - 1]?.Text) : string.Empty;
            var afterSpan = run.LastSpan < spans.Length - 1 ? NormalizeSpanText(spans[run.LastSpan + 1]?.Text) : string.Empty;
            return
                (string.Equals(sourceLink.Text, NormalizeSpanText(run.Text), StringComparison.Ordinal) ? LinkTextScore : 0)
                + (afterSpan.Length > 0 && string.Equals(sourceLink.After, afterSpan, StringComparison.Ordinal) ? LinkAfterScore : 0)
                + (beforeSpan.Length > 0 && string.Equals(sourceLink.Before, beforeSpan, StringComparison.Ordinal) ? LinkBeforeScore : 0);
        }

        /// <summary>
        ///     An editor's end-of-paragraph styling spans render as an empty new line in the
        ///     rendered text; character for character comparisons treat that as nothing.
        /// </summary>
        private static string NormalizeSpanText(string text) => (text ?? string.Empty).TrimEnd('\r', '\n');

        /// <summary>
        ///     The source content as the editor loads it; `null` when the source has no content.
        ///     On success, the editor instance and its blocks are returned through the `out`
        ///     parameters and stay valid until the editor is disposed: the caller must dispose the
        ///     editor afterwards, after the converted content is read.
        /// </summary>
        private static Content LoadSourceContent(
            WriterTextSource source,
            out IBlockStyle themeStyle,
            out IColorFactory colorFactory,
            out IBlock[] editorBlocks,
            out IDisposable editor)
        {
            // Each output starts as null so an early return leaves every output set.
            themeStyle = null;
            colorFactory = null;
            editorBlocks = null;
            editor = null;
            var baseFormat = source?.BaseFormat;
            // Missing document state counts as no content: no editor is created and the caller
            // receives a null editor.
            if (baseFormat == null || string.IsNullOrEmpty(source.DocumentState))
            {
                return null;
            }

            // The editor is created only once the source has both a base format and document
            // state.
            var editorInstance = source.CreateEditor();
            try
            {
                var content = (IContentHost)((ITextReader)editorInstance.Control).Document;
                themeStyle = content.ThemeStyle;
                colorFactory = (editorInstance.Control as TextPane)?.ColorFactory;
                editorBlocks = content.Content.Blocks.ToArray();
                var sourceContent = new Content(editorBlocks);
                // The editor is handed out only after every read has succeeded, so the caller
                // never receives an editor that failed partway.
                editor = editorInstance;
                return sourceContent;
            }
            catch
            {
                // On failure the outputs are reset, the editor is disposed, and the exception is
                // rethrown to the caller.
                themeStyle = null;
                colorFactory = null;
                editorBlocks = null;
                editorInstance.Dispose();
                throw;
            }
        }

        /// <summary>
        ///     The color as an HTML hex color: #RRGGBB when opaque, #AARRGGBB otherwise.
        /// </summary>
        private static string ToHtml(TextColor? textColor, IColorFactory colorFactory)
        {
            // A null color or a missing color factory gives null, so an export without a factory
            // carries no colors.
            if (textColor is not { } value || colorFactory == null)
            {
                return null;
            }

            var color = colorFactory.GetColor(value);
            // Opaque red gives "#FF0000"; red at alpha 0x80 gives "#80FF0000", which TryParseColor
            // reads back unchanged.
            if (color.A != OpaqueAlpha)
            {
                return $"#{color.ToArgb():X8}";
            }
            return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
        }
    }
}
