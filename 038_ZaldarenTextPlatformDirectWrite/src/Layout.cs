using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Zaldaren.Enums;
using SharpDX.DirectWrite;
using FlowDirection = Zaldaren.Enums.FlowDirection;

namespace Zaldaren.Text.Platform.DirectWrite
{
    /// <summary>Lays out text, produces measurements.</summary>
    /// <remarks>
    /// This class lays blocks of characters out for display, producing locations and measurements
    /// for portions of the text, information about line positions and baselines, wrapping
    /// and other display properties. It also manages caret movement. It does not rasterize or
    /// render text.
    /// </remarks>
    internal sealed class Layout : ILayout, IDisposable, ILayoutBounds, IScriptAnalyzer
    {
        internal const float DefaultCaretWidth = 1f;

        private Rectangle bounds;
        private bool layoutValid = false;
        private RectangleF occupied = RectangleF.Empty;
        private ScaleStyle scaleStyle;
        private Caret beginCaret;
        private Caret endCaret;
        private bool contentValid = false;
        private int charCount;
        private ITextAnalysis analysis;
        private string analyzedText;
        private bool wrap = true;
        private bool disposed;
        private readonly IDocument document;
        private readonly ICaretSource caretSource;
        private readonly Factory directWriteFactory;
        private readonly float desktopDpiHeight;
        private readonly List<ITextAnalysis> markerScriptAnalyses;

        public Layout(
            IDocument document,
            ICaretSource caretSource,
            IFontCache fontCache,
            IColorFactory colorFactory,
            Factory directWriteFactory,
            float desktopDpiHeight,
            FontLoader fontLoader)
        {
            this.document = document;
            this.caretSource = caretSource;
            this.directWriteFactory = directWriteFactory;
            this.desktopDpiHeight = desktopDpiHeight;
            this.FontCache = fontCache;
            this.ColorFactory = colorFactory;
            this.FontLoader = fontLoader;
            this.markerScriptAnalyses = new();
            document.Changed += this.OnDocumentChanged;
            // The caret source may be null, in which case the carets stay at Caret.None.
            if (caretSource != null)
            {
                caretSource.CaretChanged += this.OnCaretChanged;
            }
            this.UpdateCarets(caretSource);
            this.Blocks = new List<PositionedBlock>();
        }

        /// <summary>
        /// Raised when the layout needs updating. This can happen when caret movement would vacate a
        /// line, for example.
        /// </summary>
        /// <remarks>
        /// This event suggests that ValidateLayout may be a more appropriate name for this event. It
        /// only is raised as a result of something that we would see as an invalid layout, however.
        /// </remarks>
        public event EventHandler Invalidated;

        public event EventHandler ValidateLayout;

        public event EventHandler LayoutUpdated;

        public Rectangle Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                if (this.bounds.Equals(value))
                {
                    return;
                }
                // The layout can be kept only when the origin is unchanged and the new size still
                // holds the occupied area without growing past the old bounds. For example, with
                // occupied 300x200 and bounds 400x300, a change to 350x250 keeps the layout, but
                // 450x300 or 250x250 forces a relayout.
                var boundsValidity = this.layoutValid &&
                    this.bounds.Location.Equals(value.Location) &&
                    this.occupied.Width <= value.Width && value.Width <= this.bounds.Width &&
                    this.occupied.Height <= value.Height && value.Height <= this.bounds.Height;
                this.bounds = value;
                // When the existing layout cannot be kept, it is invalidated.
                if (!boundsValidity)
                {
                    this.InvalidateLayout();
                    this.Invalidated?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public RectangleF Occupied => this.occupied;

        SizeF ILayoutBounds.Occupied => this.Occupied.Size;

        public RectangleF RenderBounds
        {
            get
            {
                float renderX = this.Blocks.Min(b => b.Block.RenderingXOffset);
                // The render width is at least 1, even when the blocks report no width.
                float renderWidth = Math.Max(1, this.Blocks.Max(b => b.Block.RenderingXOffset + b.Block.RenderingWidth) - renderX);
                float renderY = this.Bounds.Y, renderHeight = this.Occupied.Height;
                if (this.Blocks[0].Block.LineCount > 0)
                {
                    // Half of the first line's spacer extends the render area upward, and half of
                    // the last line's spacer extends it downward below the occupied height.
                    renderY -= this.Blocks[0].Block.Lines[0].RenderSpacer / 2;
                    renderHeight += this.Blocks[0].Block.Lines[0].RenderSpacer / 2;
                }
                var lastBlock = this.Blocks[this.Blocks.Count - 1];
                if (lastBlock.Block.LineCount > 0)
                {
                    var lastLineIndex = lastBlock.Block.LineCount - 1;
                    renderHeight += lastBlock.Block.Lines[lastLineIndex].RenderSpacer / 2;
                }
                return new RectangleF(this.Bounds.X + renderX, renderY, renderWidth, renderHeight);
            }
        }

        public bool Wrap
        {
            get
            {
                return this.wrap;
            }
            set
            {
                if (this.wrap != value)
                {
                    this.wrap = value;
                    this.InvalidateLayout();
                }
            }
        }

        public bool Resize { get; set; }

        public IFontCache FontCache { get; set; }

        public IColorFactory ColorFactory { get; set; }

        public PointF CurrentCaretPosition => this.CaretLayout.Location;

        public List<PositionedBlock> Blocks { get; set; }

        public int LineCount => this.Blocks.Sum(block => block.Block.LineCount);

        /// <summary>The display location of the caret.</summary>
        /// <remarks>
        /// Note that the height of the caret is the height of its line if it is at the end, and the
        /// height of its run otherwise. There is no particular desired height for the caret.
        /// </remarks>
        public RectangleF CaretLayout => this.GetCaretLayout(this.endCaret);

        public FontLoader FontLoader { get; }

        private ITextAnalysis Analysis
        {
            get
            {
                return this.analysis;
            }
            set
            {
                // Assigning a new analysis disposes the previous one, so this setter owns exactly
                // one live analysis.
                this.analysis?.Dispose();
                this.analysis = value;
            }
        }

        public IEnumerable<RectangleF> SelectionAreas => this.GetBounds(new Range(this.beginCaret.EditIndex, this.endCaret.EditIndex));

        public float Scale { get; private set; } = 1;

        /// <summary>
        /// Releases all managed resources owned by this Layout.
        /// </summary>
        public void Dispose()
        {
            // Dispose may be called more than once. Later calls return without doing anything.
            if (this.disposed)
            {
                return;
            }
            this.disposed = true;
            // Handlers are unsubscribed first, so that document or caret events do not reach a
            // layout that is being torn down.
            this.document.Changed -= this.OnDocumentChanged;
            if (this.caretSource != null)
            {
                this.caretSource.CaretChanged -= this.OnCaretChanged;
            }
            this.ClearBlocks();
            this.ClearMarkerScriptAnalyses();
            this.Analysis?.Dispose();
        }

        public IScriptAnalysis Analyze(string text, FlowDirection baseFlowDirection)
        {
            if (this.disposed)
            {
                // After disposal, no new native analysis is created.
                return new EmptyScriptAnalysis();
            }
            this.Analysis = new ScriptAnalysis(text, baseFlowDirection, this.directWriteFactory);
            this.analyzedText = text;
            return this.Analysis;
        }

        /// <summary>
        /// Updates all the layout for the current state of layout content, bounds and scale. Raises
        /// ValidateLayout, LayoutUpdated.
        /// </summary>
        public void Refresh()
        {
            this.InvalidateContent();
            this.UpdateLayout();
        }

        public void SetScale(float newScale, ScaleStyle newScaleStyle)
        {
            if (newScale <= 0)
            {
                // Only positive scales are accepted, because zero or negative values cannot size
                // text.
                throw new ArgumentOutOfRangeException(nameof(newScale), "Scale must be greater than 0.");
            }
            // If neither the scale nor the style changes, the content is left valid and nothing is
            // recomputed.
            if (this.Scale == newScale && this.scaleStyle == newScaleStyle)
            {
                return;
            }
            this.Scale = newScale;
            this.scaleStyle = newScaleStyle;
            this.InvalidateContent();
        }

        /// <summary>Get a caret for a display location.</summary>
        /// <remarks>
        /// No attempt is made to map a caret above or below the text to one on some visible text; it
        /// is the View's responsibility to do that if it wishes to support dragging up and down for
        /// selection.
        /// </remarks>
        public Caret GetCaretForPoint(PointF point)
        {
            // YToBlockIndex returns -1 above the text and Count below it, so both are clamped to a
            // real block. The index stays negative only when there are no blocks.
            int blockIndex = Math.Min(Math.Max(0, this.YToBlockIndex(point.Y)), this.Blocks.Count - 1);
            if (blockIndex < 0)
            {
                return this.endCaret;
            }
            var block = this.Blocks[blockIndex];
            Caret blockCaret = block.Block.CaretForPoint(point - block.LocationOffset);
            return blockCaret + block.ContentOffset;
        }

        /// <summary>Get the caret at the beginning of the line.</summary>
        public Caret GetLineHomeCaret()
        {
            int index = this.BlockForCaret(this.endCaret);
            if (index < 0)
            {
                return this.endCaret;
            }
            var block = this.Blocks[index];
            var blockcaret = ToBlockCaret(block, this.endCaret);
            int lineIndex = block.Block.LineForCaret(blockcaret);
            if (lineIndex < 0)
            {
                return this.endCaret;
            }
            return block.Block.HomeCaret(lineIndex) + block.ContentOffset;
        }

        /// <summary>Get the caret at the end of the line.</summary>
        public Caret GetLineEndCaret()
        {
            int index = this.BlockForCaret(this.endCaret);
            if (index < 0)
            {
                return this.endCaret;
            }
            var block = this.Blocks[index];
            var blockcaret = ToBlockCaret(block, this.endCaret);
            int lineIndex = block.Block.LineForCaret(blockcaret);
            if (lineIndex < 0)
            {
                return this.endCaret;
            }
            return block.Block.EndCaret(lineIndex) + block.ContentOffset;
        }

        /// <summary>Get the caret on the previous line at a desired indent position.</summary>
        public Caret GetLinePreviousCaret(int x)
        {
            int index = this.BlockForCaret(this.endCaret);
            if (index < 0)
            {
                return this.endCaret;
            }
            var blockcaret = this.endCaret - this.Blocks[index].ContentOffset;
            int lineIndex = this.Blocks[index].Block.LineForCaret(blockcaret);
            lineIndex--;
            // The line index is relative to the current block. A negative value is carried into
            // earlier blocks by adding their line counts. For example, line -1 in a block before
            // one with 3 lines becomes line 2 there. Blocks with no lines are stepped over.
            while (lineIndex < 0)
            {
                if (index == 0)
                {
                    // On the first line of the first block there is no previous line, and the
                    // caret stays where it is.
                    return this.endCaret;
                }
                index--;
                lineIndex += this.Blocks[index].Block.LineCount;
            }
            return this.Blocks[index].Block.CaretForPointOnLine(lineIndex, x) + this.Blocks[index].ContentOffset;
        }

        /// <summary>Get the caret on the next line at a desired indent position.</summary>
        public Caret GetLineNextCaret(int x)
        {
            int index = this.BlockForCaret(this.endCaret);
            if (index < 0)
            {
                return this.endCaret;
            }
            var blockcaret = this.endCaret - this.Blocks[index].ContentOffset;
            int lineIndex = this.Blocks[index].Block.LineForCaret(blockcaret);
            lineIndex++;
            // A line index past this block's lines is carried into later blocks by subtracting
            // this block's line count. On the last line of the last block, the caret stays where
            // it is.
            while (this.Blocks[index].Block.LineCount <= lineIndex)
            {
                if (index == this.Blocks.Count - 1)
                {
                    return this.endCaret;
                }
                lineIndex -= this.Blocks[index].Block.LineCount;
                index++;
            }
            return this.Blocks[index].Block.CaretForPointOnLine(lineIndex, x) + this.Blocks[index].ContentOffset;
        }

        /// <summary>Obtain bounds of the text for a given text range.</summary>
        /// <param name="range">Range to determine the bounds of.</param>
        public IEnumerable<RectangleF> GetBounds(Range range)
        {
            // An empty range, or one lying wholly outside the content, produces no rectangles.
            if (range.Length == 0 || !range.Intersects(new Range(0, this.charCount)))
            {
                return Enumerable.Empty<RectangleF>();
            }
            return this.Blocks
                .SelectMany(b => b.GetBounds(range));
        }

        public RectangleF GetCaretLayout(Caret caret)
        {
            if (!caret.IsValid)
            {
                return Rectangle.Empty;
            }
            int index = this.BlockForCaret(caret);
            if (index < 0)
            {
                return Rectangle.Empty;
            }
            // A block with no lines has no caret rectangle.
            if (this.Blocks.Count == 0 || this.Blocks[index].Block.LineCount == 0)
            {
                return RectangleF.Empty;
            }
            return this.CaretLayoutInBlock(this.Blocks[index], caret);
        }

        /// <summary>
        /// Marks the content as requiring reevaluation at next UpdateLayout(). This should be called
        /// if parts of the content change internally without reference of this overall class's
        /// interface, for example, due to a change in backing style. In such an event, one should,
        /// first, call InvalidateContent, and then, if one would like it to be evaluated immediately,
        /// call UpdateLayout.
        /// </summary>
        /// <remarks>
        /// Note that there should never be a need to call this method for changes to this.Content, as
        /// these are detected by this class.
        /// </remarks>
        public void InvalidateContent()
        {
            this.contentValid = false;
            this.InvalidateLayout();
        }

        /// <summary>
        /// Marks the layout as requiring reevaluation at next UpdateLayout(). This should be called
        /// if the bounds are directly manipulated in a manner other than changing ExpandingBounds
        /// or Bounds.
        /// </summary>
        /// <remarks>
        /// This method raises the Invalidated event.
        /// </remarks>
        public void InvalidateLayout()
        {
            this.layoutValid = false;
            this.Invalidated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Updates the layout as necessary, calculating vertical alignment, line and block bounds,
        /// positions, heights, and ascents. If wrapping and the ExpandingBounds properties are false,
        /// calculates the locations as if there infinite horizontal room for the layout.
        /// </summary>
        /// <remarks>
        /// This method raises the ValidateLayout event if the layout was invalid before it was called.
        /// Additionally, it raises the LayoutUpdated event.
        /// </remarks>
        public void UpdateLayout(Graphics graphics)
        {
            this.UpdateLayout();
        }

        public void UpdateLayout(nint hdc)
        {
            // ignore hdc
            this.UpdateLayout();
        }

        public RangeMap<string> GetFontFallbackRanges()
        {
            // The layout is brought up to date first, so the runs reflect the current content.
            this.UpdateLayout();
            var ranges = new RangeMap<string>();
            // The whole document is first mapped to the default value, and then each run drawn
            // with a fallback font overwrites its own characters with the fallback font name.
            ranges.Set(new Range(0, this.document.Content.Length), default);
            foreach (var run in this.Blocks
                                  .SelectMany(block => block.Block.Lines.SelectMany(line => line.Runs))
                                  .Where(run => run.Run.GlyphRun.UsingFallbackFont))
            {
                ranges.Set(run.Run.Chars.Range, run.Run.FallbackFontName);
            }
            return ranges;
        }

        /// <summary>
        /// Updates the layout content; that is, decomposes the content into text and positioned
        /// formatting sections. Raises ValidateLayout if the content was invalid before this was
        /// called.
        /// </summary>
        /// <remarks>
        /// Note that if LayoutContent was invalid before this was called, the bounds may be
        /// nonetheless valid, since the new layout content may not have any additional effect on the
        /// blocks overall. In such a case, the bounds will not change.
        /// </remarks>
        public void UpdateContent()
        {
            if (this.contentValid)
            {
                return;
            }
            // The script analysis is built from the full document text when none exists yet or the
            // text has changed since; an analysis an editor made for the current text is kept.
            var text = this.document.Content.Text;
            if (this.Analysis == null || this.analyzedText != text)
            {
                this.Analyze(text, this.document.ThemeStyle.FlowDirection.Value);
            }
            this.LoadContent(this.document.Content, this.document.ThemeStyle);
            this.contentValid = true;
            this.InvalidateLayout();
        }

        private void OnCaretChanged(object sender, CaretChangedEventArgs e)
        {
            this.UpdateCarets(this.caretSource);
            this.Invalidated?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateCarets(ICaretSource source)
        {
            // Without a source, or while the caret is hidden, both ends are Caret.None. The
            // selection is then empty, and the caret layout is empty.
            this.beginCaret = source != null && source.CaretIsVisible ? source.BeginCaret : Caret.None;
            this.endCaret = source != null && source.CaretIsVisible ? source.EndCaret : Caret.None;
        }

        internal void UpdateLayout()
        {
            // This is a loop because ValidateLayout handlers may call InvalidateLayout again, and
            // the pass repeats until no handler does. UpdateContent also invalidates the layout,
            // so layoutValid must only be set after the widths below have been applied.
            while (!this.layoutValid)
            {
                this.UpdateContent();
                if (!this.Wrap)
                {
                    // This very large width stands for unbounded room, so each block reports its
                    // natural unwrapped width in occupied.Width before the second pass below.
                    this.UpdateLayoutForWidth(1073741824f);
                    if (this.Resize)
                    {
                        // The second pass lays the blocks out again at the measured natural width.
                        // With Resize off, the width never drops below the bounds width, so
                        // alignment still uses the visible area.
                        this.UpdateLayoutForWidth(this.occupied.Width);
                    }
                    else
                    {
                        this.UpdateLayoutForWidth(Math.Max(this.occupied.Width, this.bounds.Width));
                    }
                }
                else
                {
                    this.UpdateLayoutForWidth(this.bounds.Size.Width);
                }
                // The flag is set before ValidateLayout is raised, so a handler that invalidates
                // the layout makes the loop run again instead of being overwritten.
                this.layoutValid = true;
                this.ValidateLayout?.Invoke(this, EventArgs.Empty);
            }
            this.LayoutUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            this.InvalidateContent();
        }

        private int YToBlockIndex(float y)
        {
            y -= this.bounds.Top;
            if (y < 0)
            {
                return -1;
            }
            for (int index = 0; index < this.Blocks.Count; index++)
            {
                y -= this.Blocks[index].Block.Height;
                if (y < 0)
                {
                    return index;
                }
            }
            return this.Blocks.Count;
        }

        private RectangleF CaretLayoutInBlock(PositionedBlock block, Caret caret)
        {
            RectangleF caretLayout = block.Block.CaretLayout(caret - block.ContentOffset);
            caretLayout.Location += block.LocationOffset;
            return caretLayout;
        }

        private int BlockForCaret(Caret caret)
        {
            // CharToBlockIndex returns Count for an index past the content, and that is clamped to
            // the last block above.
            int index = this.CharToBlockIndex(caret.CharacterIndex);
            if (index == this.Blocks.Count)
            {
                return this.Blocks.Count - 1;
            }
            // A caret trailing the last character of a block sits at the start of the next block,
            // so it is mapped there. The last block has no successor and keeps the caret.
            if (index < this.Blocks.Count - 1 && caret.Trailing > 0 &&
                caret.CharacterIndex == this.Blocks[index].ContentOffset + this.Blocks[index].Block.CharCount - 1)
            {
                return index + 1;
            }
            return index;
        }

        private int CharToBlockIndex(int index)
        {
            if (index < 0)
            {
                return -1;
            }
            for (int blockIndex = 0; blockIndex < this.Blocks.Count; blockIndex++)
            {
                index -= this.Blocks[blockIndex].Block.CharCount;
                if (index < 0)
                {
                    return blockIndex;
                }
            }
            return this.Blocks.Count;
        }

        private static Caret ToBlockCaret(PositionedBlock block, Caret caret)
        {
            return caret - block.ContentOffset;
        }

        private void UpdateLayoutForWidth(float width)
        {
            this.occupied.Location = new Point(this.bounds.Left, this.bounds.Top);
            this.occupied.Size = Size.Empty;
            this.occupied.X = width;
            var offset = new SizeF(this.bounds.Left, this.bounds.Top);
            for (int index = 0; index < this.Blocks.Count; index++)
            {
                // A positioned block is replaced only when its offset changes, which keeps
                // unchanged entries as they are.
                if (this.Blocks[index].LocationOffset != offset)
                {
                    this.Blocks[index] = new PositionedBlock(offset, this.Blocks[index].ContentOffset, this.Blocks[index].Block);
                }
                var block = this.Blocks[index].Block;
                block.Width = width;
                block.BoundsWidth = this.bounds.Width;
                int spacingBefore = 0;
                int spacingAfter = 0;
                // Spacing before is skipped for the first block, and spacing after is skipped for
                // the last block, so none is added at the outer edges. Fractional spacing rounds
                // up to whole units, so 2.3 becomes 3.
                if (index > 0 && block.Style.SpacingBefore > 0)
                {
                    spacingBefore = (int)Math.Ceiling(block.Style.SpacingBefore.Value);
                }
                if (index < this.Blocks.Count - 1 && block.Style.SpacingAfter > 0)
                {
                    spacingAfter = (int)Math.Ceiling(block.Style.SpacingAfter.Value);
                }
                block.UpdateLayout(this.desktopDpiHeight, spacingBefore, spacingAfter, this.Wrap);
                // Each block is placed directly below the previous one, so offset.Height minus the
                // top edge is the total height used so far.
                offset += new SizeF(0, block.Height);
                this.occupied.Height = offset.Height - this.bounds.Top;
                // The occupied width never falls below 1, even for empty content.
                this.occupied.Width = Math.Max(Math.Max(this.occupied.Width, block.OccupiedWidth), 1);
                this.occupied.X = Math.Min(this.occupied.X, block.BlockX);
            }
        }

        private void LoadContent(IContent content, IBlockStyle baseBlockStyle)
        {
            this.ClearBlocks();
            this.ClearMarkerScriptAnalyses();
            int offset = 0;
            int paragraphIndex = 0;
            foreach (var item in content.Blocks.Numbered())
            {
                // This is true only when the selection start is exactly at this block's first
                // character.
                bool caretInBlock = this.beginCaret != Caret.None && this.beginCaret.EditIndex == offset;
                this.AppendBlock(this.ToLayoutBlock(item.Value, baseBlockStyle, item.Key, offset, caretInBlock, this.ColorFactory.GetParagraphColorFactory(paragraphIndex)));
                offset += item.Value.Length;
                // Only paragraphs with visible text advance the paragraph number, so blank
                // paragraphs share the color factory of the next text paragraph.
                if (!string.IsNullOrWhiteSpace(item.Value.Text))
                {
                    paragraphIndex++;
                }
            }
            // There is always at least one block, even for empty content. RenderBounds and caret
            // lookup index into Blocks[0] and the last block.
            if (this.Blocks.Count == 0)
            {
                this.AppendBlock(this.EmptyBlock(baseBlockStyle));
            }
        }

        private LayoutBlock ToLayoutBlock(IBlock block, IBlockStyle baseBlockStyle, int itemNumber, int offset, bool caretInBlock, IColorFactory colorFactory)
        {
            var text = new StringBuilder();
            ISpanStyle firstSpanStyle = null;
            foreach (var span in block.Spans)
            {
                string styledText = span.Style.StyleText(span.Text);
                if (styledText.Length > 0)
                {
                    text.Append(styledText);
                }
                if (firstSpanStyle == null)
                {
                    // The first span's style is stacked over the block's and the base block's span
                    // styles, in that order of precedence.
                    firstSpanStyle = SpanStyles.Stacked(new[] { span.Style, block.Style.BaseSpanStyle, baseBlockStyle.BaseSpanStyle });
                }
            }
            IBlockStyle blockStyle = BlockStyles.Stacked(new[] { block.Style, baseBlockStyle });
            // The range is clamped to the analysed text length, so a block never reaches past the
            // characters the analysis holds.
            var range = new Range(offset, Math.Min(offset + text.Length, this.Analysis.CharCount));
            this.Analysis.Refresh(range, blockStyle.FlowDirection.Value);
            var layoutBlock = new LayoutBlock(blockStyle, this.FontCache, colorFactory, this.Scale, this.scaleStyle, new CharDataRange(this.Analysis, range), this.FontLoader, baseBlockStyle);
            // A block without spans falls back to its stacked base span style.
            if (firstSpanStyle == null)
            {
                firstSpanStyle = blockStyle.BaseSpanStyle;
            }
            // Styles must be set in this order: BeginSetStyle, then one AppendStyle per span in
            // document order, then EndSetStyle.
            layoutBlock.BeginSetStyle(firstSpanStyle, itemNumber, caretInBlock, this.CreateMarkerScriptAnalysis);
            foreach (var span in block.Spans)
            {
                layoutBlock.AppendStyle(span.Style, span.Length);
            }
            layoutBlock.EndSetStyle();
            return layoutBlock;
        }

        private ITextAnalysis CreateMarkerScriptAnalysis(string text, FlowDirection baseFlowDirection)
        {
            var markerAnalysis = new ScriptAnalysis(text, baseFlowDirection, this.directWriteFactory);
            // Marker analyses are kept here so they can be disposed on reload or with the layout.
            this.markerScriptAnalyses.Add(markerAnalysis);
            return markerAnalysis;
        }

        private LayoutBlock EmptyBlock(IBlockStyle baseBlockStyle)
        {
            var layoutBlock = new LayoutBlock(baseBlockStyle, this.FontCache, this.ColorFactory, this.Scale, this.scaleStyle, new CharDataRange(this.Analysis, new Range(0, 0)), this.FontLoader, baseBlockStyle);
            layoutBlock.BeginSetStyle(SpanStyles.None, 0, false, this.CreateMarkerScriptAnalysis);
            layoutBlock.EndSetStyle();
            return layoutBlock;
        }

        private void AppendBlock(LayoutBlock block)
        {
            block.Width = this.bounds.Width;
            // The content offset of each block is the running character count before the block is
            // added, so offsets are contiguous from 0.
            this.Blocks.Add(new PositionedBlock(default(SizeF), this.charCount, block));
            this.charCount += block.CharCount;
        }

        private void ClearBlocks()
        {
            // Blocks own their resources, so they are disposed before the list is cleared. The
            // character count restarts at 0 for the next load.
            this.Blocks.ForEach(block => block.Block.Dispose());
            this.Blocks.Clear();
            this.charCount = 0;
        }

        private void ClearMarkerScriptAnalyses()
        {
            this.markerScriptAnalyses.ForEach(markerScriptAnalysis => markerScriptAnalysis.Dispose());
            this.markerScriptAnalyses.Clear();
        }
    }
}
