/*
 * Exposes a span of an editor's document, given as a Range of edit indices, as one object for
 * reading and changing its text, font, paragraph, list, link, variable and boxed-style properties.
 * Reads go through a lazily built cache of the range's sub-content and its common block, span and
 * explicit span styles. The cache is cleared whenever the document reports a change or the range
 * moves. Writes go to the document or to the editor, and an empty range often acts on the word
 * around the caret. Content replacement runs inside the document's change stack, so it is undone
 * together with restoring the range, and whole-block operations first widen the range with
 * ExpandToBlock.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.Xml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Text
{
    public class TextRange : TextPropertiesBase, ITextRange, IMutableBoxedStyle, IBoxedStyle, ICaretRange
    {
        private readonly IEditor editor;
        private readonly ILayout layout;
        /// <summary>
        /// Shared by all instances; GrowFontSize and ShrinkFontSize step point sizes through it.
        /// </summary>
        private static readonly PointSizeCalculator FontSizeCalculator = new PointSizeCalculator();
        /// <summary>
        /// Both carets are built by SetRange with a second argument of 0, and Range is read back
        /// from their EditIndex values.
        /// </summary>
        private Caret beginCaret;
        private Caret endCaret;
        /// <summary>
        /// The cached sub-content and three cached styles. Null means not yet computed, and each
        /// lazy getter below calls UpdateCache when it finds null.
        /// </summary>
        private IContent rangeContent = null;
        private IBlockStyle commonBlockStyle = null;
        private ISpanStyle commonSpanStyle = null;
        private ISpanStyle commonExplicitSpanStyle = null;
        /// <summary>
        /// Kept in a field so the listener lives as long as this range; any document change it
        /// receives clears the cache.
        /// </summary>
        private readonly WeakEventListener<DocumentChangedEventArgs> documentChangedListener;
        /// <summary>
        /// Taken only around the final style assignments in UpdateCache.
        /// </summary>
        private readonly object updateCacheLock = new object();

        public TextRange(IEditor editor, ILayout layout, Range range)
        {
            this.editor = editor;
            this.layout = layout;
            // Calls SetRange rather than the Range setter, so OnRangeChanged does not run while
            // the cache is still empty.
            SetRange(range);
            documentChangedListener = new WeakEventListener<DocumentChangedEventArgs>((s, e) => { InvalidateCache(); });
            DocumentChangedWeakEventManager.AddListener(this.editor.Document, documentChangedListener);
        }

        public Caret BeginCaret { get { return beginCaret; } }
        public Caret EndCaret { get { return endCaret; } }

        public Range Range
        {
            // A new Range is built on each read from the two carets.
            get { return new Range(BeginCaret.EditIndex, EndCaret.EditIndex); }
            // Only a different range replaces the carets and clears the cache, so assigning the
            // same range keeps the cached styles.
            set { if (Range != value) { SetRange(value); OnRangeChanged(); } }
        }

        void SetRange(Range range)
        {
            beginCaret = new Caret(range.Begin, 0);
            endCaret = new Caret(range.End, 0);
        }

        protected virtual void OnRangeChanged()
        {
            InvalidateCache();
        }

        /// <summary>
        /// Every read and write goes to whatever document the editor holds at that moment.
        /// </summary>
        IWritableDocument Document
        {
            get { return editor.Document; }
        }

        /// <summary>
        /// Builds all cached values from the document in one pass over the blocks of the range's
        /// sub-content.
        /// </summary>
        void UpdateCache()
        {
            var range = Range;

            rangeContent = Document.Content.Sub(range);

            IBlockStyle commonBlockStyle = null;
            ISpanStyle commonSpanStyle = null;
            ISpanStyle commonExplicitSpanStyle = null;

            var themeStyle = Document.ThemeStyle;

            // Each block style is stacked on the theme and folded into the common block style.
            // Each span's style is stacked on that block's base span style for the effective
            // common, while the raw span style feeds the explicit common.
            foreach (var block in rangeContent.Blocks)
            {
                // Gives the block's own style the theme's factory before it is stacked.
                if (block.Style != null)
                    block.Style.ThemeTextStyleFactory = themeStyle.ThemeTextStyleFactory;

                var blockStyle = BlockStyles.Stacked(block.Style, themeStyle);

                commonBlockStyle = BlockStyles.Common(commonBlockStyle, blockStyle);

                foreach (var span in block.Spans)
                {
                    var spanStyle = SpanStyles.Stacked(span.Style, blockStyle.BaseSpanStyle);

                    commonSpanStyle = SpanStyles.Common(commonSpanStyle, spanStyle);
                    commonExplicitSpanStyle = SpanStyles.Common(commonExplicitSpanStyle, span.Style);
                }

                // A block's end-of-block span style joins both commons unless it equals
                // SpanStyles.None.
                if (!block.EndBlockSpanStyle.Equals(SpanStyles.None))
                {
                    commonSpanStyle = SpanStyles.Common(commonSpanStyle, SpanStyles.Stacked(block.EndBlockSpanStyle, blockStyle.BaseSpanStyle));
                    commonExplicitSpanStyle = SpanStyles.Common(commonExplicitSpanStyle, block.EndBlockSpanStyle);
                }
            }

            // With no blocks in the sub-content, the block style falls back to
            // BlockStyles.DefaultBase.
            commonBlockStyle = commonBlockStyle ?? BlockStyles.DefaultBase;

            // For a collapsed range where no span was found, both span styles fall back to the
            // editor's caret insert style; the effective one is stacked on the common block base.
            if (range.Length == 0)
            {
                commonSpanStyle = commonSpanStyle ?? SpanStyles.Stacked(editor.CaretInsertSpanStyle, commonBlockStyle.BaseSpanStyle);
                commonExplicitSpanStyle = commonExplicitSpanStyle ?? editor.CaretInsertSpanStyle;
            }

            // The explicit style is stored in unboxed form via Document.CreateUnboxedSpanStyle.
            lock (updateCacheLock)
            {
                this.commonBlockStyle = commonBlockStyle;
                this.commonSpanStyle = commonSpanStyle;
                this.commonExplicitSpanStyle = Zaldaren.Text.Document.CreateUnboxedSpanStyle(commonExplicitSpanStyle);
            }
        }

        /// <summary>
        /// Clearing the fields is enough, because the next read of any lazy getter rebuilds
        /// everything.
        /// </summary>
        void InvalidateCache()
        {
            rangeContent = null;
            commonBlockStyle = null;
            commonSpanStyle = null;
            commonExplicitSpanStyle = null;
        }

        IContent RangeContent
        {
            get
            {
                if (rangeContent == null)
                    UpdateCache();

                return rangeContent;
            }

            // Replaces the range's content as one change-stack entry tagged as an insert. The
            // steps are delete, insert at the begin with no style inheritance, then resize the
            // range to the inserted length. For example, replacing [5,10) with content of length 3
            // leaves the range at [5,8).
            set
            {
                // Captured before the edit so the undo step can restore the original extent.
                var savedRange = Range;

                Document.ChangeStack.Apply(undoSteps =>
                {
                    Document.Delete(Range);
                    Document.Insert(new InsertionPoint(Range.Begin, InsertionStyleInheritance.None), value, null, null);
                    Range = new Range(Range.Begin, Range.Begin + value.Length);
                    // The Range setter only invalidates when the range differs. This call also
                    // clears the cache when the new range equals the old one, since the content
                    // has changed anyway.
                    OnRangeChanged();
                    undoSteps.Add(() => Range = savedRange);
                },
                new ChangeTag(ChangeType.Insert), "Replace Content", false);
            }
        }

        IBlockStyle CommonBlockStyle
        {
            get
            {
                if (commonBlockStyle == null)
                    UpdateCache();

                return commonBlockStyle;
            }
        }

        ISpanStyle CommonSpanStyle
        {
            get
            {
                if (commonSpanStyle == null)
                    UpdateCache();

                return commonSpanStyle;
            }
        }

        ISpanStyle CommonExplicitSpanStyle
        {
            get
            {
                if (commonExplicitSpanStyle == null)
                    UpdateCache();

                return commonExplicitSpanStyle;
            }
        }

        /// <summary>
        /// Plain property bag returned by GetCommonStyle. UnderlineColor has no setter, and any
        /// property GetCommonStyle does not fill stays null.
        /// </summary>
        sealed class CommonSpanStyles : ITextStyleSpanStyle
        {
            public string FontFamily { get; set; }
            public float? FontSize { get; set; }
            public bool? FontIsBold { get; set; }
            public bool? FontIsItalic { get; set; }
            public bool? FontIsUnderline { get; set; }
            public bool? FontIsStrikeout { get; set; }
            public TextUnderlineStyle? UnderlineStyle { get; set; }
            public TextColor? ForegroundColor { get; set; }
            public TextColor? BackgroundColor { get; set; }
            public TextColor? UnderlineColor { get; }
            public TextColor? LinkColor { get; set; }
            public TextStyleShadowStyle? Shadow { get; set; }
            public Elevation? Elevation { get; set; }
            public float? Spacing { get; set; }
            public bool? IgnoreKerningTable { get; set; }
            public TextCase? DisplayCase { get; set; }
        }

        protected override ISpanStyle ExposedSpanStyle
        {
            get { return CommonSpanStyle; }
        }

        /// <summary>
        /// A collapsed range widens to the word around the caret. If that word is empty too, the
        /// style goes to the editor instead of the document.
        /// </summary>
        protected override void ApplySpanStyle(ISpanStyle spanStyle)
        {
            var spanRange = Range.Length > 0
                ? Range
                : editor.GetWordRange(BeginCaret, EndCaret);

            if (spanRange.Length > 0)
            {
                Document.Apply(spanRange, spanStyle);
            }
            else
            {
                editor.Apply(spanStyle);
            }
        }
        /// <summary>
        /// Unlike ApplySpanStyle, uses Range as it is, with no word fallback.
        /// </summary>
        protected override void ResetSpanStyle()
        {
            Document.ResetSpanStyle(Range, true);
        }

        protected override IBlockStyle ExposedBlockStyle
        {
            get { return CommonBlockStyle; }
        }

        protected override void ApplyBlockStyle(AppliedBlockStyle style, RangeExpansion expansion = RangeExpansion.None)
        {
            // Fills in the theme's text style factory only when the caller left it null; with no
            // theme style it stays null.
            if (style.TextStyleFactory == null)
                style.TextStyleFactory = Document.ThemeStyle?.TextStyleFactory;

            Document.Apply(Range, style, expansion);
        }

        /// <summary>
        /// Works on whole blocks. The range is widened to block bounds, and every block touching it
        /// gains one indent level and IndentSize more on both the first-line and leading margins.
        /// </summary>
        public override void IncreaseIndent()
        {
            var range = Document.Content.ExpandToBlock(Range);

            // The block list is materialised with ToList before any Apply, so its ranges are those
            // from before the changes.
            var allBlocks = Document.Content.Blocks.WithRanges(false).ToList();

            foreach (var block in allBlocks)
            {
                // Exact equality is tested too, so a block whose range matches counts whatever
                // Intersects reports for it.
                if (range.Intersects(block.Key) || range == block.Key)
                {
                    Document.Apply(block.Key, new AppliedBlockStyle
                    {
                        IndentLevel = block.Value.Style.IndentLevel.GetValueOrDefault() + 1,
                        FirstLineMargin = block.Value.Style.FirstLineMargin.GetValueOrDefault() + IndentSize,
                        LeadingMargin = block.Value.Style.LeadingMargin.GetValueOrDefault() + IndentSize
                    });
                }
            }
        }

        public override void DecreaseIndent()
        {
            var range = Document.Content.ExpandToBlock(Range);

            var allBlocks = Document.Content.Blocks.WithRanges(false).ToList();

            foreach (var block in allBlocks)
            {
                if (range.Intersects(block.Key) || range == block.Key)
                {
                    // Blocks at level 0 or with no level are skipped. The others drop one level
                    // and lose IndentSize from both margins, clamped at 0: level 1 with margin 10
                    // and IndentSize 20 becomes level 0 with margin 0.
                    if (block.Value.Style.IndentLevel > 0)
                    {
                        Document.Apply(block.Key, new AppliedBlockStyle
                        {
                            IndentLevel = Math.Max(0, block.Value.Style.IndentLevel.GetValueOrDefault() - 1),
                            FirstLineMargin = Math.Max(0f, block.Value.Style.FirstLineMargin.GetValueOrDefault() - IndentSize.GetValueOrDefault()),
                            LeadingMargin = Math.Max(0f, block.Value.Style.LeadingMargin.GetValueOrDefault() - IndentSize.GetValueOrDefault())
                        });
                    }
                }
            }
        }

        /// <summary>
        /// With a selection, each effective style run overlapping it grows from its own current
        /// size. Runs of 10pt and 14pt each move one step instead of both being set to one size.
        /// With no word at the caret, the new size is computed from the common span size and handed
        /// to the editor.
        /// </summary>
        public override void GrowFontSize()
        {
            Range spanRange = Range.Length > 0
                ? Range
                : editor.GetWordRange(BeginCaret, EndCaret);

            if (spanRange.Length == 0)
            {
                editor.Apply(new SpanStyle { FontSize = FontSizeCalculator.Increase(ExposedSpanStyle.FontSize.Value) });
            }
            else
            {
                // Runs come from the whole document on the theme's base span style, and only their
                // part inside spanRange is changed.
                foreach (var pair in Document.Content.EffectiveSpanStylesWithRanges(Document.ThemeStyle.BaseSpanStyle))
                {
                    if (spanRange.Intersects(pair.Key) || spanRange == pair.Key)
                    {
                        Document.Apply(pair.Key.Intersect(spanRange), new SpanStyle { FontSize = FontSizeCalculator.Increase(pair.Value.FontSize.Value) });
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of GrowFontSize, stepping each run down with FontSizeCalculator.Decrease.
        /// </summary>
        public override void ShrinkFontSize()
        {
            Range spanRange = Range.Length > 0
                ? Range
                : editor.GetWordRange(BeginCaret, EndCaret);

            if (spanRange.Length == 0)
            {
                editor.Apply(new SpanStyle { FontSize = FontSizeCalculator.Decrease(ExposedSpanStyle.FontSize.Value) });
            }
            else
            {
                foreach (var pair in Document.Content.EffectiveSpanStylesWithRanges(Document.ThemeStyle.BaseSpanStyle))
                {
                    if (spanRange.Intersects(pair.Key) || spanRange == pair.Key)
                    {
                        Document.Apply(pair.Key.Intersect(spanRange), new SpanStyle { FontSize = FontSizeCalculator.Decrease(pair.Value.FontSize.Value) });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of the first block touching the widened range. Zip pairs numbered
        /// blocks and block ranges by position, so both sequences must list blocks in the same
        /// order. When no block matches, FirstOrDefault yields 0 rather than null.
        /// </summary>
        public override int? ListIndex
        {
            get
            {
                Range blockRange = Document.Content.ExpandToBlock(Range);
                var allBlocks = Document.Content.Blocks.WithRanges(false).ToList();

                return Document.Content.Blocks.Numbered().ToList().Zip(allBlocks, (numberkvp, rangekvp) =>
                    new Tuple<int, KeyValuePair<Range, IBlock>>(numberkvp.Key, rangekvp))
                    .Where(t => t.Item2.Key.Intersects(blockRange))
                    .Select(t => t.Item1).FirstOrDefault();
            }
        }

        public override int? ListStart
        {
            get
            {
                return base.ListStart;
            }
            set
            {
                // The base value is set to 0. The requested start travels in a list style applied
                // at the collapsed begin of the range with RangeExpansion.EndOfList.
                base.ListStart = 0;
                Document.Apply(new Range(Range.Begin, Range.Begin), new AppliedBlockStyle { ListStyle = new ListStyle { Start = value }}, RangeExpansion.EndOfList);
            }
        }

        public int Start
        {
            get { return Range.Begin; }
        }

        public int Length
        {
            get { return Range.Length; }
        }

        public string Text
        {
            get { return RangeContent.Text; }
            set
            {
                // Text that matches by ordinal comparison returns early, so setting the same text
                // adds no change-stack entry.
                if (StringComparer.Ordinal.Equals(Text, value))
                    return;

                // The new text gets one explicit span style, the one common to the whole range, so
                // differing styles inside the old range are not kept.
                var stringContent = new StringContent(value);
                stringContent.SetSpanStyle(new Range(0, value.Length), CommonExplicitSpanStyle);
                RangeContent = stringContent;
            }
        }

        public string State
        {
            // Round-trips the range content through the XML serializer; setting it replaces the
            // content as one undoable change.
            get { return Zaldaren.Text.Xml.Serializer.SaveContent(RangeContent); }
            set { RangeContent = Zaldaren.Text.Xml.Serializer.LoadContent(value); }
        }

        public ITextFont Font
        {
            // The range serves as its own font and paragraph interface, so both views read and
            // write the same range.
            get { return this; }
        }

        public ITextPara Paragraph
        {
            get { return this; }
        }

        /// <summary>
        /// A collapsed range acts on the word around the caret. The style-keeping replace is tried
        /// first. If the document throws ArgumentException, the text goes through the Text setter
        /// instead, which gives it one common explicit style.
        /// </summary>
        public void ChangeCase(TextCase textCase)
        {
            var spanRange = Range.Length > 0 ? Range : editor.GetWordRange(this.BeginCaret, this.EndCaret);

            // A separate TextRange over spanRange reads the text, since this range may be
            // collapsed.
            var transformedText = new TextRange(editor, layout, spanRange).Text.ChangeCase(textCase);

            try
            {
                Document.ReplaceTextKeepStyles(spanRange, transformedText);
            }
            catch (ArgumentException)
            {
                if (Range.Length > 0)
                    Text = transformedText;
                else
                    new TextRange(editor, layout, spanRange).Text = transformedText;
            }
        }

        /// <summary>
        /// Changes the editor selection only when it differs from this range.
        /// </summary>
        public void Select()
        {
            var selectionRange = editor.SelectionRange();
            if (selectionRange != Range)
            {
                editor.SetSelection(Range, false);
            }
        }

        public IEnumerable<Rectangle> Bounds 
        {
            // A collapsed range yields one rectangle, the caret layout at EndCaret. Otherwise each
            // layout bound is rounded to integer coordinates.
            get { return Range.Length <= 0 ? 
                new[] { Rectangle.Round(layout.GetCaretLayout(EndCaret)) } : 
                layout.GetBounds(Range).Select(Rectangle.Round); }
        }

        public IHyperlink Hyperlink
        {
            get 
            {
                // A non-empty range is itself the link target.
                if (Length > 0)
                    return new Hyperlink(this);

                // At a collapsed caret inside a link, the link's extent is found by scanning
                // outward while characters share this LinkId, with document start and end as
                // limits. With link characters 4 to 8 and a character index of 6, the backward
                // scan stops at 3 (start 4) and the forward scan stops at 9, giving [4,9).
                if (LinkId != null && LinkId != Guid.Empty)
                {
                    int wordStart = 0;
                    int wordEnd = Document.Content.Length;

                    for (int i = BeginCaret.CharacterIndex - 1; i >= 0; i--)
                    {
                        if (Document.Content.SpanStyleAt(i).LinkId != LinkId)
                        {
                            wordStart = i + 1;
                            break;
                        }
                    }

                    for (int i = EndCaret.CharacterIndex; i < wordEnd; i++)
                    {
                        if (Document.Content.SpanStyleAt(i).LinkId != LinkId)
                        {
                            wordEnd = i;
                            break;
                        }
                    }

                    return new Hyperlink(new TextRange(editor, layout, new Range(wordStart, wordEnd)));
                }

                // With no link at the caret, the word around the caret becomes the target.
                return new Hyperlink(new TextRange(editor, layout, editor.GetWordRange(BeginCaret, EndCaret)));
            }
        }

        public string VariableName
        {
            get { return ExposedSpanStyle.VariableName; }
            // Setting goes through ApplySpanStyle, so a collapsed range names the word at the
            // caret.
            set { ApplySpanStyle(new SpanStyle { VariableName = value }); }
        }

        public ITextRange VariableRange
        {
            get 
            {
                int startIndex = BeginCaret.EditIndex;
                int endIndex = EndCaret.EditIndex;
                // Steps an index back by one unless it starts a block, so the character before the
                // caret is checked; a caret at 7 inside a run [5,10) checks index 6.
                int AdjustIndex(int index)
                {
                    if (Document.Content.IsBlockStart(index)) return index;
                    return index - 1;
                }
                startIndex = AdjustIndex(startIndex);
                endIndex = AdjustIndex(endIndex);

                // A run qualifies when it carries a non-empty VariableName and either contains one
                // of the adjusted indices or lies wholly inside the adjusted span.
                var ranges = Document.Content.EffectiveSpanStylesWithRanges(Document.ThemeStyle.BaseSpanStyle)
                    .Where(styleWithRange => !string.IsNullOrEmpty(styleWithRange.Value.VariableName))
                    .Where(styleWithRange => styleWithRange.Key.Contains(startIndex) ||
                    styleWithRange.Key.Contains(endIndex) || new Range(startIndex, endIndex).Contains(styleWithRange.Key))
                    .Select(styleWithRange => new TextRange(editor, layout, styleWithRange.Key))
                    .ToList();
                // More than one matching run is ambiguous and yields null; no match also yields
                // null.
                if (ranges.Count > 1) return null;
                return ranges.FirstOrDefault();
            }
        }

        /// <summary>
        /// Boxed properties read the common span style and write through ApplySpanStyle, like the
        /// other span properties.
        /// </summary>
        public TextColor? BoxedLightColor
        {
            get { return ExposedSpanStyle.BoxedLightColor; }
            set { ApplySpanStyle(new SpanStyle { BoxedLightColor = value }); }
        }

        public TextColor? BoxedDarkColor
        {
            get { return ExposedSpanStyle.BoxedDarkColor; }
            set { ApplySpanStyle(new SpanStyle { BoxedDarkColor = value }); }
        }

        public BoxedStyle? BoxedStyle
        {
            get { return ExposedSpanStyle.BoxedStyle; }
            set { ApplySpanStyle(new SpanStyle { BoxedStyle = value }); }
        }

        /// <summary>
        /// Clears direct block formatting on each block touching the range but keeps its text style
        /// reference. It then clears, from spans across the whole blocks, the properties that match
        /// the range's stacked span style.
        /// </summary>
        public override void ResetBlockAndSpansMatchingSelection()
        {
            // ToList fixes the block ranges before the loop resets and reapplies styles.
            var blockRangesAndStyles = Document.Content.Blocks.WithRanges(false).ToList()
                .Where(blockPair => Range.Intersects(blockPair.Key));

            foreach (var blockRangeAndStyle in blockRangesAndStyles)
            {
                // Saved before ResetBlockStyle and applied again afterwards, so only the rest of
                // the block formatting is removed.
                ITextStyleRef savedInlineStyle = blockRangeAndStyle.Value.Style.TextStyle;

                Document.ResetBlockStyle(blockRangeAndStyle.Key);

                Document.Apply(blockRangeAndStyle.Key, new AppliedBlockStyle
                {
                    TextStyle = savedInlineStyle
                });
            }

            // The common style comes from spans inside Range only, while the reset below reaches
            // every span of the touched blocks.
            var commonStyle = SpanStyles.Stacked(Document.GetSpanStyles(Range).Select(rangeAndStyle => rangeAndStyle.Value).ToList());

            foreach (var kvp in Document.GetSpanStyles(Document.Content.ExpandToBlock(Range)))
            {
                kvp.Value.ResetMatchingProperties(commonStyle);
            }
        }

        /// <summary>
        /// Without a given style, the values from GetCommonStyle are used. Matching properties are
        /// cleared across the touched blocks, and the blocks then get the paragraph text style
        /// named by TextStyleLevel.P.
        /// </summary>
        public override void ResetStylesKeepFormatting(ITextStyleSpanStyle commonStyle = null)
        {
            if (commonStyle == null)
                commonStyle = GetCommonStyle();

            foreach (var kvp in Document.GetSpanStyles(Document.Content.ExpandToBlock(Range)))
                kvp.Value.ResetMatchingProperties(commonStyle);

            ApplyTextStyle(new TextStyleRef(TextStyleLevel.P.ToString()));
        }

        public override void ResetSpanFormatting(bool preserveFont)
        {
            // Each span style in the range resets itself, and preserveFont is passed through
            // unchanged.
            foreach (var kvp in Document.GetSpanStyles(Range))
            {
                kvp.Value.ResetFormatting(preserveFont);
            }
        }

        /// <summary>
        /// Reduces each property with MostCommon over the span styles in the range, and each span
        /// adds one entry per property whatever its length. Underline style, underline color, link
        /// color, shadow and kerning are not collected and stay null.
        /// </summary>
        public override ITextStyleSpanStyle GetCommonStyle()
        {
            var fontFamilies = new List<string>();
            var fontSizes = new List<float?>();
            var fontIsBold = new List<bool?>();
            var fontIsItalic = new List<bool?>();
            var fontIsUnderline = new List<bool?>();
            var fontIsStrikeout = new List<bool?>();
            var foregroundColor = new List<TextColor?>();
            var backgroundColor = new List<TextColor?>();
            var elevation = new List<Elevation?>();
            var spacing = new List<float?>();
            var textCase = new List<TextCase?>();

            foreach (var kvp in Document.GetSpanStyles(Range))
            {
                fontFamilies.Add(kvp.Value.FontFamily);
                fontSizes.Add(kvp.Value.FontSize);
                fontIsBold.Add(kvp.Value.FontIsBold);
                fontIsItalic.Add(kvp.Value.FontIsItalic);
                fontIsUnderline.Add(kvp.Value.FontIsUnderline);
                fontIsStrikeout.Add(kvp.Value.FontIsStrikeout);
                foregroundColor.Add(kvp.Value.ForegroundColor);
                backgroundColor.Add(kvp.Value.BackgroundColor);
                elevation.Add(kvp.Value.Elevation);
                spacing.Add(kvp.Value.Spacing);
                textCase.Add(kvp.Value.DisplayCase);
            }

            return new CommonSpanStyles 
            { 
                FontFamily = fontFamilies.MostCommon(), 
                FontSize = fontSizes.MostCommon(), 
                FontIsBold = fontIsBold.MostCommon(),
                FontIsItalic = fontIsItalic.MostCommon(), 
                FontIsUnderline = fontIsUnderline.MostCommon(), 
                FontIsStrikeout = fontIsStrikeout.MostCommon(), 
                ForegroundColor = foregroundColor.MostCommon(), 
                BackgroundColor = backgroundColor.MostCommon(),
                Elevation = elevation.MostCommon(),
                Spacing = spacing.MostCommon(),
                DisplayCase = textCase.MostCommon()
            };
        }

        /// <summary>
        /// Wraps the block style change in a change-stack transaction; finally closes the
        /// transaction even when applying throws.
        /// </summary>
        protected override void ApplyTextStyle(ITextStyleRef textStyleRef)
        {
            Document.ChangeStack.BeginTransaction();
            try
            {
                ApplyBlockStyle(new AppliedBlockStyle()
                {
                    TextStyle = textStyleRef
                });
            }
            finally
            {
                Document.ChangeStack.EndTransaction();
            }
        }

        /// <summary>
        /// Resets the style of each block touching the widened range, keeping lists, hyperlinks and
        /// boxed styles. A document with a single block always has that block reset, whether or not
        /// it intersects.
        /// </summary>
        public override void ResetStylesOnBlock()
        {
            var blocksWithRanges = Document.Content.Blocks.WithRanges(forLayout: false).ToList();

            var blockRange = Document.Content.ExpandToBlock(Range);

            foreach (var blockPair in blocksWithRanges.Where(blockPair => blocksWithRanges.Count == 1 || blockRange.Intersects(blockPair.Key)))
            {
                Document.ResetStyle(blockPair.Key, PreserveStyles.Lists | PreserveStyles.Hyperlinks | PreserveStyles.Boxed);
            }
        }

        /// <summary>
        /// Save and Restore carry the XML State string. Restore calls ToString on whatever it is
        /// given, so it expects the value Save returned.
        /// </summary>
        public object Save()
        {
            return State;
        }

        public void Restore(object state)
        {
            State = state.ToString();
        }
    }
}
