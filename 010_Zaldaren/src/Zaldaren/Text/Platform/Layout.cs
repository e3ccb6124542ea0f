/*
 * Lays out a document as a vertical stack of blocks and answers caret, line-navigation and
 * selection geometry queries against that stack. Content is reloaded from the document only while
 * contentValid is false, and the layout pass then places each block below the previous one and
 * accumulates the occupied area. Each block carries a character offset into the whole text and a
 * pixel offset, so queries turn document carets into block-local carets, ask the block, and shift
 * the answer back. Document changes and changes to scale, wrap, resize or bounds clear the
 * validity flags and raise Invalidated so callers run layout again.
 */
#pragma warning disable 109
using System;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using HDC = System.IntPtr;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;

namespace Zaldaren.Text.Platform
{
    public partial class Layout : ILayout
    {
        #region constructors/destructors

        /// <summary>
        /// Only explicit disposal unhooks events and disposes blocks through Clear.
        /// </summary>
        protected virtual void Dispose(bool manual)
        {
            if (manual)
            {
                Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion
        #region methods

        /// <summary>
        /// Detaches the document and caret handlers so neither source calls back into this layout,
        /// then disposes each block before emptying the list; a null Block is skipped.
        /// </summary>
        private void Clear()
        {
            document.Changed -= OnDocumentChanged;
            if (caretSource != null)
            {
                caretSource.CaretChanged -= OnCaretChanged;
            }

            foreach (PositionedBlock positionedBlock in blocks)
            {
                LayoutBlock block = positionedBlock.Block;
                block?.Dispose();
            }
            blocks.Clear();

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reloads blocks from the document content and theme style only after content was
        /// invalidated, then invalidates layout so the next layout pass positions the new blocks.
        /// </summary>
        public virtual void UpdateContent()
        {
            if (!contentValid)
            {
                contentValid = true;

                LoadContent(this, document.Content, document.ThemeStyle);
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Returns one range covering the whole text, mapped to null, so every character shares the
        /// same entry; e.g. content of length 12 yields the single range 0 to 12.
        /// </summary>
        public virtual RangeMap<string> GetFontFallbackRanges()
        {
            var fallbacks = new RangeMap<string>();
            var fallback = new Range(0, document.Content.Length);
            fallbacks.Set(fallback, null);

            GC.KeepAlive(this);
            return fallbacks;
        }

        /// <summary>
        /// Invalidating content also invalidates layout, so both UpdateContent and a new layout
        /// pass are needed afterwards.
        /// </summary>
        public virtual void InvalidateContent()
        {
            contentValid = false;

            InvalidateLayout();
        }

        /// <summary>
        /// Only clears the flag and notifies Invalidated subscribers; nothing is recomputed here.
        /// </summary>
        public virtual void InvalidateLayout()
        {
            layoutValid = false;

            this.raise_Invalidated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Borrows a device context from graphics for one layout pass, and the using block gives it
        /// back even if layout throws.
        /// </summary>
        public virtual unsafe void UpdateLayout(Graphics graphics)
        {
            using (GraphicsDC hdc = new GraphicsDC(graphics))
                UpdateLayout(hdc.op_Implicit());

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the raw handle to the native HDC pointer type and forwards to the pointer
        /// overload.
        /// </summary>
        public virtual void UpdateLayout(HDC hdc)
        {
            unsafe
            {
                UpdateLayout((HDC__*)hdc.ToPointer());
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Stacks blocks downward from bounds.Top, giving each a LocationOffset whose width holds
        /// bounds.Left and whose height is the running top. A PositionedBlock whose offset changed
        /// is replaced by a new one. Occupied grows to the summed height and the widest
        /// RequiredWidth. Example: with a top of 10 and block heights 20 and 30, the offsets are 10
        /// and 30 and the occupied height is 60 - 10 = 50.
        /// </summary>
        private unsafe void UpdateLayoutForWidth(HDC__* hdc, int width)
        {
            occupied.Location = new Point(bounds.Left, bounds.Top);
            occupied.Size = Size.Empty;
            Size size = new Size(bounds.Left, bounds.Top);
            int index;
            for (index = 0; blocks.Count > 0 && index < blocks.Count; ++index)
            {
                if (blocks[index].LocationOffset != size)
                {
                    PositionedBlock block = blocks[index];
                    blocks[index] = new PositionedBlock(size, blocks[index].ContentOffset, blocks[index].Block);
                    (block as IDisposable)?.Dispose();
                }

                // Every block is laid out against the same width argument, with the bounds width
                // set separately.
                blocks[index].Block.Width = width;
                blocks[index].Block.BoundsWidth = this.bounds.Width;
                int spacingBefore = 0;
                int spacingAfter = 0;

                // Spacing before applies only from the second block on, and spacing after only
                // before the last block, so the stack gets no extra space at its outer edges.
                if (index > 0 && blocks[index].Block.Style.SpacingBefore.Value > 0)
                {
                    float? spacingBeforeInPt = blocks[index].Block.Style.SpacingBefore;
                    // Points are converted with the device-caps value divided by 72 and rounded
                    // up; e.g. 5 pt with a value of 144 gives ceil(10) = 10.
                    double scaling = Module1.GetDeviceCaps(hdc, 88) / 72.0;
                    spacingBefore = (int)Math.Ceiling(spacingBeforeInPt.Value * scaling);
                }

                if (index < blocks.Count - 1 && blocks.Count > 1 && blocks[index].Block.Style.SpacingAfter.Value > 0)
                {
                    float? spacingAfterInPt = blocks[index].Block.Style.SpacingAfter;
                    double scaling = Module1.GetDeviceCaps(hdc, 88) / 72.0;
                    spacingAfter = (int)Math.Ceiling(spacingAfterInPt.Value * scaling);
                }

                this.blocks[index].Block.UpdateLayout(hdc, spacingBefore, spacingAfter, this.wrap);
                // The running top advances by the height the block's UpdateLayout call just
                // computed, so that call must come first.
                size += new Size(0, blocks[index].Block.Height);
                occupied.Height = size.Height - bounds.Top;

                occupied.Width = System.Math.Max(occupied.Width, blocks[index].Block.RequiredWidth);
            }

            occupied.Size = occupied.Size;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Forces a content reload when the end caret sits in a list block of at most one
        /// character, or past the end of the text while the last block is a list; a negative caret
        /// index gives -1 and triggers nothing.
        /// </summary>
        private void InvalidateEmptyBlock()
        {
            int index = CharToBlockIndex(endCaret.CharacterIndex);
            if (index == blocks.Count)
            {
                if (blocks.Count > 0 && blocks[index - 1].Block.Style.IsList())
                {
                    InvalidateContent();
                }
            }
            else if (index >= 0 && blocks[index].Block.CharCount <= 1 && blocks[index].Block.Style.IsList())
            {
                InvalidateContent();
            }
        }

        /// <summary>
        /// Empties the list and resets the running offset so the next AppendBlock starts at
        /// character 0.
        /// </summary>
        private void ClearBlocks()
        {
            blocks.Clear();
            charCount = 0;
        }

        /// <summary>
        /// Each new block gets the current bounds width and takes the running character count as
        /// its content offset; e.g. blocks of 3 and 4 characters get offsets 0 and 3 and leave
        /// charCount at 7. The pixel offset stays empty until the layout pass sets it.
        /// </summary>
        private void AppendBlock(LayoutBlock block)
        {
            block.Width = bounds.Width;
            blocks.Add(new PositionedBlock(new Size(), charCount, block));
            charCount += block.CharCount;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Maps a caret to a block index. Past the end it falls back to the last block, or -1 when
        /// there are none, and a negative index stays -1. A trailing caret on a block's last
        /// character moves into the following block; e.g. with block 0 at offset 0 holding 5
        /// characters, caret (4, trailing 1) returns block 1.
        /// </summary>
        private int BlockForCaret(Caret caret)
        {
            var blockIndex = CharToBlockIndex(caret.CharacterIndex);
            if (blockIndex == this.blocks.Count)
            {
                // Caret points to character that does not exist - return last block
                GC.KeepAlive(this);
                return blocks.Count - 1;
            }

            // The last block has no following block, so the trailing adjustment applies only
            // before it.
            if (blockIndex < blocks.Count - 1)
            {
                // If caret is trailing happens when caret is at x >= middle of line height. 
                // Caret index is same as next char index.
                // i.e. "Go to beginning of line for 2nd line caret(2, -1) index is same as last caret of first line(1, +1) where 
                // (charIndex, trailing).
                if (caret.Trailing > 0)
                {
                    var charCount = blocks[blockIndex].Block.CharCount;
                    var lastCharBlockIndex = (blocks[blockIndex].ContentOffset + charCount) - 1;
                    if (caret.CharacterIndex == lastCharBlockIndex)
                    {
                        GC.KeepAlive(this);
                        return blockIndex + 1;
                    }
                }
            }

            return blockIndex;
        }

        /// <summary>
        /// Block carets are document carets shifted by the block's ContentOffset, and these two
        /// helpers undo each other.
        /// </summary>
        private static Caret ToBlockCaret(PositionedBlock block, Caret caret)
        {
            return caret - block.ContentOffset;
        }

        private static Caret FromBlockCaret(PositionedBlock block, Caret caret)
        {
            return caret + block.ContentOffset;
        }

        /// <summary>
        /// The block gives the caret rectangle in block coordinates, and adding LocationOffset
        /// places it in layout coordinates.
        /// </summary>
        private System.Drawing.Rectangle CaretLayoutInBlock(PositionedBlock block, Caret caret)
        {
            var blockCaret = caret - block.ContentOffset;

            var rectangle = block.Block.CaretLayout(blockCaret);
            var offset = block.LocationOffset;
            var newLocation = rectangle.Location + offset;
            rectangle.Location = newLocation;

            GC.KeepAlive(this);
            return rectangle;
        }

        /// <summary>
        /// Subtracts each block's character count until the index goes negative. E.g. with counts 3
        /// and 4, index 5 maps to block 1 (5-3=2, 2-4=-2), and index 7 maps to blocks.Count,
        /// meaning past the end. Negative input returns -1.
        /// </summary>
        private int CharToBlockIndex(int index)
        {
            if (index < 0)
            {
                return -1;
            }
            for (var i = 0; i < blocks.Count; i++)
            {
                index -= blocks[i].Block.CharCount;
                if (index < 0)
                {
                    return i;
                }
            }
            var result = blocks.Count;
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Same walk as CharToBlockIndex but over block heights measured from bounds.Top; a y above
        /// the top returns -1, and one below every block returns blocks.Count.
        /// </summary>
        private int YToBlockIndex(int y)
        {
            y = y - bounds.Top;
            if (y < 0)
            {
                GC.KeepAlive(this);
                return -1;
            }
            for (int i = 0; i < blocks.Count; ++i)
            {
                y -= (int)blocks[i].Block.Height;
                if (y < 0)
                {
                    return i;
                }
            }

            var result = blocks.Count;
            GC.KeepAlive(this);
            return result;
        }

        #endregion

        #region fields

        private int lineCount;
        private EventHandler invalidatedHandler;
        private EventHandler validateLayoutHandler;
        private EventHandler layoutUpdatedHandler;
        private readonly IDocument document;
        private readonly ICaretSource caretSource;
        private IFontCache fontCache;
        private IColorFactory colorFactory;
        /// <summary>
        /// Area assigned to the layout: blocks start at its top-left corner, and AppendBlock gives
        /// each new block its width.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// Area the laid-out blocks actually use, rebuilt on each layout pass; the Bounds setter
        /// checks it to decide whether the current layout can stay.
        /// </summary>
        private Rectangle occupied;
        private float scale = 1;
        private ScaleStyle scaleStyle = ScaleStyle.Both;
        /// <summary>
        /// Selection endpoints in document coordinates; endCaret is the active caret that caret and
        /// line-navigation queries start from.
        /// </summary>
        private Caret beginCaret;
        private Caret endCaret;
        private bool contentValid;
        private bool layoutValid;
        private bool wrap = false;
        private bool resize;

        /// <summary>
        /// Blocks in document order, each paired with its character offset into the whole text and
        /// its pixel offset in the layout.
        /// </summary>
        private readonly List<PositionedBlock> blocks = new List<PositionedBlock>();
        private readonly ReadOnlyListWrapper<PositionedBlock> blocksExposed;

        /// <summary>
        /// Running sum of the CharCount of appended blocks, used as the next block's offset and as
        /// the total text length in range checks.
        /// </summary>
        private int charCount;

        #endregion

        #region properties

        /// <summary>
        /// Layout is kept only if it is currently valid, the top-left corner is unchanged, and the
        /// new size is no larger than the old one yet still holds the occupied area. E.g. old
        /// 200x100 with occupied 150x80 keeps layout for 180x90 but not for 140x90. The new bounds
        /// are stored either way.
        /// </summary>
        public virtual Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                if (bounds.Equals(value))
                {
                    GC.KeepAlive(this);
                    return;
                }

                bool keepLayout;
                if (layoutValid)
                {
                    Point newLocation = value.Location;
                    Point oldLocation = bounds.Location;
                    keepLayout = oldLocation.Equals(newLocation) && occupied.Width <= value.Width && value.Width <= bounds.Width && occupied.Height <= value.Height && value.Height <= bounds.Height;
                }
                else
                    keepLayout = false;

                bounds = value;
                if (keepLayout)
                {
                    return;
                }

                InvalidateLayout();
                this.raise_Invalidated(this, EventArgs.Empty);
            }
        }

        public virtual RectangleF Occupied => occupied;

        public virtual float Scale => scale;

        /// <summary>
        /// Rejects zero or negative scales and ignores calls that change nothing; otherwise
        /// content, not just layout, is invalidated so the next UpdateContent reloads the blocks.
        /// </summary>
        public virtual void SetScale(float newScale, ScaleStyle newScaleStyle)
        {
            if (newScale <= 0.0)
            {
                throw new ArgumentOutOfRangeException(nameof(newScale), "Scale must be greater than 0.");
            }

            if (scale == (double)newScale && scaleStyle == newScaleStyle)
            {
                return;
            }

            scale = newScale;
            scaleStyle = newScaleStyle;
            InvalidateContent();
        }

        /// <summary>
        /// Finds the block and line holding the end caret and returns that line's home caret in
        /// document coordinates; with no blocks it returns endCaret unchanged.
        /// </summary>
        public virtual Caret GetLineHomeCaret()
        {
            var blockIndex = BlockForCaret(endCaret);
            if (blockIndex < 0)
            {
                return endCaret;
            }

            var block = blocks[blockIndex];
            Caret blockCaret = endCaret - block.ContentOffset;

            var line = block.Block.LineForCaret(blockCaret);
            Caret lineHome = line < 0 ? endCaret : block.Block.HomeCaret(line);

            var originalCaret = lineHome + block.ContentOffset;
            GC.KeepAlive(this);
            return originalCaret;
        }

        /// <summary>
        /// Mirrors GetLineHomeCaret but returns the end caret of the current line.
        /// </summary>
        public virtual Caret GetLineEndCaret()
        {
            var blockIndex = BlockForCaret(endCaret);
            if (blockIndex < 0)
            {
                return endCaret;
            }

            var block = blocks[blockIndex];
            Caret blockCaret = endCaret - block.ContentOffset;

            var line = block.Block.LineForCaret(blockCaret);
            Caret lineEnd = line < 0 ? endCaret : block.Block.EndCaret(line);

            var originalCaret = lineEnd + block.ContentOffset;
            GC.KeepAlive(this);
            return originalCaret;
        }

        public virtual Caret GetLinePreviousCaret(int x)
        {
            var blockIndex = BlockForCaret(endCaret);
            if (blockIndex < 0)
            {
                return endCaret;
            }

            var line = blocks[blockIndex].Block.LineForCaret(endCaret - blocks[blockIndex].ContentOffset) - 1;
            if (line < 0)
            {
                // Each step back adds the previous block's line count, so a negative line becomes
                // an index counted from the end of that block.
                do
                {
                    if (blockIndex == 0)
                    {
                        GC.KeepAlive(this);
                        return endCaret;
                    }
                    --blockIndex;
                    line += blocks[blockIndex].Block.Lines.Count;
                } while (line < 0);
            }

            var previousCaret = blocks[blockIndex].Block.CaretForPointOnLine(line, x);
            var originalCaret = previousCaret + blocks[blockIndex].ContentOffset;
            GC.KeepAlive(this);
            return originalCaret;
        }

        public virtual Caret GetLineNextCaret(int x)
        {
            var blockIndex = BlockForCaret(endCaret);
            if (blockIndex < 0)
            {
                return endCaret;
            }

            var line = blocks[blockIndex].Block.LineForCaret(endCaret - blocks[blockIndex].ContentOffset) + 1;

            if (blocks[blockIndex].Block.Lines.Count <= line)
            {
                do
                {
                    if (blockIndex == blocksExposed.Count - 1)
                    {
                        GC.KeepAlive(this);
                        return endCaret;
                    }
                    // The current block's line count is subtracted before advancing, turning the
                    // overflow into an index in the next block.
                    line -= blocks[blockIndex].Block.Lines.Count;
                    ++blockIndex;
                }
                while (blocks[blockIndex].Block.Lines.Count <= line);
            }

            var nextCaret = blocks[blockIndex].Block.CaretForPointOnLine(line, x);
            var originalCaret = nextCaret + blocks[blockIndex].ContentOffset;
            GC.KeepAlive(this);
            return originalCaret;
        }

        /// <summary>
        /// Top-left corner of the end caret's rectangle, empty when the caret is invalid or nothing
        /// is laid out.
        /// </summary>
        public virtual PointF CurrentCaretPosition
        {
            get
            {
                var layout = CaretLayout;
                var location = layout.Location;
                GC.KeepAlive(this);
                return location;
            }
        }

        /// <summary>
        /// Builds selection rectangles in layout coordinates: one for each run slice the range
        /// covers and one narrow box for each line break it covers. Empty ranges and ranges outside
        /// 0 to charCount yield nothing.
        /// </summary>
        public virtual IEnumerable<RectangleF> GetBounds(Range range)
        {
            if (range.Length == 0)
                return Enumerable.Empty<RectangleF>();

            var originalRange = new Range(0, charCount);
            GC.KeepAlive(this);
            if (!range.Intersects(originalRange))
            {
                return Enumerable.Empty<RectangleF>();
            }

            var layouts = new List<RectangleF>();
            foreach (var block in blocks)
            {
                var blockRange = new Range(block.ContentOffset, block.Block.CharCount + block.ContentOffset);
                if (!range.Intersects(blockRange))
                {
                    continue;
                }
                // Shifts range into the block's character coordinates, which differ from document
                // offsets by the block's MarkerTextLength.
                var rangeBlock = range.Offset(block.Block.MarkerTextLength - block.ContentOffset);
                // y starts at the block's pixel top and advances by each line's ascent plus
                // descent, whether or not that line is selected.
                var y = block.LocationOffset.Height;

                for (var i = 0; i < block.Block.Lines.Count; ++i)
                {
                    Line line = block.Block.Lines[i];
                    var lineRange = line.Chars.Range;
                    var x = block.Block.LineX(i) + block.LocationOffset.Width;
                    if (rangeBlock.Intersects(lineRange))
                    {
                        foreach (var run in line.Runs)
                        {
                            // Marker runs never get a selection rectangle.
                            if (run.Run.MarkerRun) continue;
                            var charRange = run.Run.Chars.Range;
                            if (!rangeBlock.Intersects(charRange)) continue;
                            var range2 = run.Run.Chars.Range;
                            // The covered slice is made run-relative, and XForCaret at its two
                            // ends gives the horizontal span inside the run, which is then shifted
                            // by the run offset and the line's x.
                            var range1 = rangeBlock.Intersect(range2);
                            var range3 = range1.Offset(-run.Run.Chars.Offset);

                            Caret caret1 = new Caret(range3.End, 0);
                            Caret caret2 = new Caret(range3.Begin, 0);

                            var range4 = new Range(run.Run.XForCaret(caret2), run.Run.XForCaret(caret1));

                            var height = line.Ascent + line.Descent;

                            var location = new Point(run.LocationOffset.Width + range4.Begin + x,
                                y);

                            var layout = new Rectangle(location, new Size(range4.Length, height));

                            layouts.Add(layout);
                        }
                    }

                    // A line break counts as a virtual character from the end of the line's text
                    // to the start of the next line, or one past the end on the block's last line,
                    // so a selection across a break highlights it.
                    var lineLastCharIndex = 0;
                    // Set a virtual range for newlines
                    if (i < block.Block.Lines.Count - 1)
                    {
                        lineLastCharIndex = block.Block.Lines[i + 1].Chars.Offset;
                    }
                    else
                    {
                        var charRange = line.Chars.Range;
                        lineLastCharIndex = charRange.End + 1;
                    }

                    var charRange2 = line.Chars.Range;
                    var lineNewLineRange = new Range(charRange2.End, lineLastCharIndex);

                    // add character for new line
                    if (lineNewLineRange.Length > 0 &&  rangeBlock.Intersects(lineNewLineRange))
                    {

                        // check rtl caret
                        int newLineCharacterWidth = (line.Ascent + line.Descent) / 5;
                        // The break box is one fifth of the line height wide (ascent 12 plus
                        // descent 3 gives 3 pixels). It sits right after the line text in
                        // left-to-right blocks and just left of the line start in right-to-left
                        // ones.
                        int offsetX;
                        if (block.Block.IsRightToLeft)
                        {
                            offsetX = -newLineCharacterWidth;
                        }
                        else
                        {
                            offsetX = line.Width;
                        }

                        // add one character to the end of a line to represent end of line
                        var newLineSize = new Size(newLineCharacterWidth, line.Ascent + line.Descent);
                        var newLineLocation = new Point(offsetX + x, y);
                        var newLineRectangle = new Rectangle(newLineLocation, newLineSize);
                        var charNewLineRectangle = (RectangleF) newLineRectangle;
                        layouts.Add(charNewLineRectangle);
                    }

                    y += line.Ascent + line.Descent;
                }
            }

            GC.KeepAlive(this);
            return layouts;
        }

        /// <summary>
        /// An invalid caret, a caret with no block and a block with no lines each give an empty
        /// rectangle; otherwise the block's caret rectangle is shifted into layout coordinates.
        /// </summary>
        public virtual RectangleF GetCaretLayout(Caret caret)
        {
            if (!caret.IsValid)
            {
                GC.KeepAlive(this);
                return Rectangle.Empty;
            }

            var blockIndex = this.BlockForCaret(caret);
            if (blockIndex < 0)
            {
                return System.Drawing.Rectangle.Empty;
            }
            var block = blocks[blockIndex];
            return blocks.Count == 0 || block.Block.Lines.Count == 0
                ? (RectangleF) Rectangle.Empty
                : CaretLayoutInBlock(block, caret);
        }

        /// <summary>
        /// Selection between beginCaret and endCaret by edit index, as GetBounds rectangles.
        /// </summary>
        public virtual IEnumerable<System.Drawing.RectangleF> SelectionAreas
        {
            get
            {
                var selectionRange = new Range(beginCaret.EditIndex, endCaret.EditIndex);
                var areas = GetBounds(selectionRange);

                GC.KeepAlive(this);
                return areas;
            }
        }

        public virtual RectangleF CaretLayout
        {
            get { return GetCaretLayout(endCaret); }
        }

        public virtual IFontCache FontCache
        {
            get
            {
                return fontCache;
            }
            set { fontCache = value; }
        }

        public virtual IColorFactory ColorFactory
        {
            get
            {
                return colorFactory;
            }
            set { colorFactory = value; }
        }

        /// <summary>
        /// Only a real change invalidates layout, and the new value reaches every block on the next
        /// layout pass.
        /// </summary>
        public virtual bool Wrap
        {
            get
            {
                return wrap;
            }
            set
            {
                if (wrap == value)
                {
                    return;
                }

                wrap = value;
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Setting the same value returns early and raises no Invalidated event.
        /// </summary>
        public virtual bool Resize
        {
            get
            {
                return resize;
            }
            set
            {
                if (resize == value)
                {
                    return;
                }

                resize = value;
                InvalidateLayout();
            }
        }

        public virtual int LineCount
        {
            get
            {
                return lineCount;
            }
            set
            {
                lineCount = value;
            }
        }

        /// <summary>
        /// Synchronized accessors lock on this instance, so concurrent add and remove calls cannot
        /// lose a handler while the delegate is recombined.
        /// </summary>
        public virtual event EventHandler Invalidated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                invalidatedHandler = (EventHandler)Delegate.Combine(invalidatedHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                invalidatedHandler = (EventHandler)Delegate.Remove(invalidatedHandler, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The handler is copied into a local before the null check, so a concurrent remove cannot
        /// leave a null delegate between the check and the call.
        /// </summary>
        protected virtual void raise_Invalidated(object value0, EventArgs value1)
        {
            EventHandler eventHandler = invalidatedHandler;
            if (eventHandler == null)
            {
                return;
            }

            eventHandler(value0, value1);
        }

        public virtual event EventHandler ValidateLayout
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                validateLayoutHandler = (EventHandler)Delegate.Combine(validateLayoutHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                validateLayoutHandler = (EventHandler)Delegate.Remove(validateLayoutHandler, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_ValidateLayout(object value0, EventArgs value1)
        {
            EventHandler eventHandler = validateLayoutHandler;
            if (eventHandler == null)
            {
                return;
            }

            eventHandler(value0, value1);
        }

        public virtual event EventHandler LayoutUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                layoutUpdatedHandler = (EventHandler)Delegate.Combine(layoutUpdatedHandler, value);
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                layoutUpdatedHandler = (EventHandler)Delegate.Remove(layoutUpdatedHandler, value);
                GC.KeepAlive(this);
            }
        }

        protected virtual void raise_LayoutUpdated(object value0, EventArgs value1)
        {
            EventHandler eventHandler = layoutUpdatedHandler;
            if (eventHandler == null)
            {
                return;
            }

            eventHandler(value0, value1);
        }
        #endregion

        public IReadOnlyList<PositionedBlock> Blocks => blocksExposed;

        /// <summary>
        /// Whole text range from 0 to the running character count.
        /// </summary>
        private Range Range
        {
            get
            {
                var r = new Range(0, charCount);
                GC.KeepAlive(this);
                return r;
            }
        }

        /// <summary>
        /// Any document change marks content stale and raises Invalidated, so the next
        /// UpdateContent reloads every block.
        /// </summary>
        private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            InvalidateContent();
        }
    }
}
