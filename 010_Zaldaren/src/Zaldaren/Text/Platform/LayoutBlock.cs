/*
 * Lays out one block of styled text into lines and positioned runs, then answers caret, line and
 * hit-test queries against that layout. UpdateLayout first wraps content runs into lines, where
 * AddRunToLines breaks an overfull line and starts a new one at a carriage return.
 * UpdatePositionedRuns then copies every line's runs into block coordinates and sums the height.
 * Line and run char offsets count the marker text ahead of the content while carets do not, so the
 * caret methods add or subtract markerTextLength. Dispose releases lines, runs, the itemizer and
 * both char data buffers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Zaldaren.Enums;

namespace Zaldaren.Text.Platform
{
    public unsafe partial class LayoutBlock : IDisposable
    {
        private int width;
        private int boundsWidth;
        private int height;
        private readonly IBlockStyle blockStyle;
        private readonly IFontCache fontCache;
        private readonly IColorFactory colorFactory;
        /// <summary>
        /// Height of the caret rectangle that CaretLayout starts from before a run or line supplies
        /// its own height.
        /// </summary>
        private int blankCursorHeight;
        private int blankCursorY;
        private readonly CharDataPointer charData;
        private readonly CharDataPointer internalCharData;
        private readonly TextItemizer itemization;
        private readonly List<Run> contentRuns;
        private int styledCharCount;
        /// <summary>
        /// Number of marker chars at the start of the char data; line and run offsets include them,
        /// carets exclude them.
        /// </summary>
        private int markerTextLength;
        private readonly float scale;
        /// <summary>
        /// Lines in top-to-bottom order; index 0 is the first line, which LeadingPadding treats
        /// differently from the rest.
        /// </summary>
        private readonly List<Line> lines;
        /// <summary>
        /// Flat list of every line's runs, shifted into block coordinates by UpdatePositionedRuns.
        /// </summary>
        private readonly List<PositionedRun> positionedRuns;
        private readonly ReadOnlyListWrapper<Line> linesExposed;
        private readonly ReadOnlyListWrapper<PositionedRun> positionedRunsExposed;

        /// <summary>
        /// Disposes lines, then positioned runs, then content runs, and empties each list so a
        /// second call finds nothing left to dispose. GC.KeepAlive keeps this object reachable
        /// until the end of the method.
        /// </summary>
        private void NativeDispose()
        {
            foreach (Line line in lines)
            {
                IDisposable disposable = line;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            lines.Clear();
            
            foreach (PositionedRun positionedRun in positionedRuns)
            {
                IDisposable disposable = positionedRun as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            positionedRuns.Clear();
            
            foreach (Run run in contentRuns)
            {
                if (run != null)
                {
                    ((IDisposable)run).Dispose();
                }
            }
            contentRuns.Clear();
            GC.KeepAlive(this);
        }

        ///<summary>The block's width in pixels. Set this property to constrain lines.</summary>
		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public int BoundsWidth
		{
			get
			{
				return boundsWidth;
			}
			set
			{
				boundsWidth = value;
			}
		}

		/// <summary>
		/// Widest line including its leading padding, or 0 with no lines; e.g. render widths 100
		/// and 120 with paddings 20 and 10 give max(120, 130) = 130.
		/// </summary>
		public int RequiredWidth
        {
            get
            {
                int value = 0;
                for (int i = 0; i < lines.Count; i++)
                {
                    value = Math.Max(value, lines[i].RenderWidth + LeadingPadding(i));
                }
                GC.KeepAlive(this);
                return value;
            }
        }

        ///<summary>The block's height in pixels.</summary>
        public int Height
        {
            get
            {
                return height;
            }
        }

        public int MarkerTextLength
        {
            get
            {
                return markerTextLength;
            }
        }

        public bool IsRightToLeft
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reads FlowDirection.Value, so the block style must have a flow direction set; a
                // null one makes Value throw InvalidOperationException.
                FlowDirection? nullable = blockStyle.FlowDirection;
                FlowDirection value = nullable.Value;
                GC.KeepAlive(this);
                return value == FlowDirection.RightToLeft;
            }
        }

        ///<summary>Gets the lines of the block.</summary>
        public IReadOnlyList<Line> Lines
        {
            get
            {
                return linesExposed;
            }
        }

        ///<summary>Gets the positioned runs of the block.</summary>
        public IReadOnlyList<PositionedRun> Runs
        {
            get
            {
                return positionedRunsExposed;
            }
        }

        ///<summary>Gets the number of chars in the block.</summary>
		public int CharCount
		{
			get
			{
				// The count comes from the native char sequence behind charData, not from the runs
				// or lines.
				int value = (int)Module1.ara((NativeCharSequence*)((CharBufferHandle)charData).get());
                GC.KeepAlive(this);
                return value;
			}
		}

        ///<summary>Gets the style object associated with the block.</summary>
        public IBlockStyle Style
        {
            get
            {
                return blockStyle;
            }
        }

        ///<summary>Wraps the block's contents into lines.</summary>
		public void UpdateLayout(HDC__* hdc, int spaceBefore, int spaceAfter, [MarshalAs(UnmanagedType.U1)] bool wrap)
        {
            // Lines must be laid out first, because UpdatePositionedRuns, the height and every
            // caret query read the lines built here.
            LayoutLines(hdc, spaceBefore, spaceAfter, wrap);
            UpdatePositionedRuns();
        }

        ///<summary>Appends a span of chars to the end of the block with a specified style.</summary>
        public void AppendStyle(ISpanStyle style, int length)
        {
            AppendStyle(style, length, false);
        }

        public void EndSetStyle()
        {
        }

        ///<summary>
        ///<para>Gets the bounding rectangle of the caret</para>
        ///<para>
        ///The rectangle is typically one pixel in width and equal in height to the run at the insertion position. If 
        ///the line is empty, the height is equal to the line's default blank cursor height.
        ///</para>
        ///</summary>
		public Rectangle CaretLayout(Caret caret)
        {
            // The width of 1 survives every branch below; the location and height are replaced by
            // the run or line that holds the caret.
            Rectangle result = new Rectangle(default(Point), new Size(1, blankCursorHeight));
            PositionedRun positionedRun = null;
            int markerTextLength = this.markerTextLength;
            // Caret indexes exclude marker text while run offsets include it, so the marker length
            // is added before comparing; e.g. marker 2 and caret 7 give index 9.
            int index = caret.CharacterIndex + markerTextLength;
            // The loop does not stop at a match, so if several runs contain the index, the last
            // one in list order is used.
            for (int i = 0; i < positionedRuns.Count; i++)
            {
                int offset = positionedRuns[i].Run.Chars.Offset;
                int offset2 = positionedRuns[i].Run.Chars.Offset;
				List<PositionedRun> list = positionedRuns;
                int count = list[i].Run.Chars.Count;
                if (index >= offset && index < offset2 + count)
                {
                    positionedRun = positionedRuns[i];
                }
            }
            // Marker runs fall through to the line-based branch, so the caret is never placed
            // inside the marker.
            if (positionedRun != null && !positionedRun.Run.MarkerRun)
            {
                // Converts to a run-relative caret: with marker 2, run offset 5 and caret 7 this
                // gives 7 - 5 + 2 = 4, the same as index 9 minus offset 5.
                Caret caret2 = caret - positionedRun.Run.Chars.Offset + markerTextLength;
                Size size = default(Size);
                size = new Size(positionedRun.Run.XForCaret(caret2), 0);
                // The caret x within the run plus the run's block offset from UpdatePositionedRuns
                // gives the caret position.
                Size caretOffset = positionedRun.LocationOffset + size;
                Point location = default(Point) + caretOffset;
                result.Location = location;
                result.Height = positionedRun.Run.Height;
            }
            else
            {
                // No run holds the index, as on an empty line or at a newline char; the default is
                // the last line, at its end edge when any line exists.
                int lineIndex = Math.Max(lines.Count - 1, 0);
                bool flag = lines.Count > 0;
                for (int j = 0; j < lines.Count; j++)
                {
                    if (index >= lines[j].Chars.Offset)
                    {
                        List<Line> list = lines;
                        if (index < list[j].Chars.Count + lines[j].Chars.Offset)
                        {
                            lineIndex = j;
                            break;
                        }
                    }
                    // The index falls in a gap before this line, such as the skipped carriage
                    // return: a leading caret goes to the previous line's end, a trailing one to
                    // this line's start.
                    if (index < lines[j].Chars.Offset)
                    {
                        lineIndex = ((!caret.IsTrailing) ? (j - 1) : j);
                        flag = !caret.IsTrailing;
                        break;
                    }
                }
                // flag means the end of the line, which is the right edge for left-to-right and
                // the left edge for right-to-left, so the line width is added only when the two
                // differ.
                int edgeOffset = (flag != IsRightToLeft) ? lines[lineIndex].Width : 0;
                result.X = LineX(lineIndex) + edgeOffset;
                List<Line> list2 = lines;
                List<Line> list3 = lines;
                // Y is the line's top, set by UpdatePositionedRuns, plus the line's own blank
                // cursor offset.
                int cursorOffsetY = list2[lineIndex].HeightOffset + list3[lineIndex].BlankCursorOffset;
                result.Y = result.Y + cursorOffsetY;
                result.Height = lines[lineIndex].BlankCursorHeight;
            }
            // Centers the caret box on its x position; with width 1, integer division gives 0, so
            // X is unchanged.
            int halfWidth = result.Width / 2;
            result.X = result.X - halfWidth;
			GC.KeepAlive(this);
			return result;
        }

        ///<summary>Gets the caret corresponding to a point.</summary>
        public Caret CaretForPoint(Point p)
        {
            // Hit testing takes two steps: the y picks a line, then the x picks a caret on that
            // line.
            Caret result = CaretForPointOnLine(LineForY(p.Y), p.X);
            GC.KeepAlive(this);
            return result;
        }

        ///<summary>Gets the caret corresponding to a point on a line.</summary>
        public Caret CaretForPointOnLine(int lineNumber, int x)
        {
            Line line = lines[lineNumber];
            int lineX = LineX(lineNumber);
            int lineStart;
            // Only the first line has offset 0, and it takes no marker subtraction, so its start
            // maps to caret 0; otherwise e.g. offset 12 with marker 2 gives caret 10.
            if (line.Chars.Offset == 0)
            {
                lineStart = 0;
            }
            else
            {
                int markerLength = markerTextLength;
                lineStart = line.Chars.Offset - markerLength;
            }
            // Empty lines and clicks on a marker run both return the line start with no trailing
            // flag.
            if (line.IsEmpty)
            {
                Caret result = new Caret(lineStart, 0);
                GC.KeepAlive(this);
                return result;
            }
            // x is made line-relative by removing LineX, then run-relative by removing the run's
            // horizontal offset; the run's caret is then shifted back into block caret space by
            // the run offset minus the marker length.
            int lineRelativeX = x - lineX;
            PositionedRun positionedRun = line.RunForX(lineRelativeX);
            if (positionedRun.Run.MarkerRun)
            {
                Caret result = new Caret(lineStart, 0);
                GC.KeepAlive(this);
                return result;
            }
            int runRelativeX = lineRelativeX - positionedRun.LocationOffset.Width;
            Caret result2 = positionedRun.Run.CaretForX(runRelativeX) + positionedRun.Run.Chars.Offset - markerTextLength;
            GC.KeepAlive(this);
            return result2;
        }

        ///<summary>Gets the line number corresponding to a caret.</summary>
        public int LineForCaret(Caret caret)
        {
            // Returns -1 when no lines have been laid out.
            if (lines.Count == 0)
            {
                GC.KeepAlive(this);
                return -1;
            }
            int i;
            int num = markerTextLength;
            int index = caret.CharacterIndex + num;
            for (i = 0; i < lines.Count; i++)
            {
                if (index >= lines[i].Chars.Offset)
                {
                    List<Line> list = lines;
                    if (index < list[i].Chars.Offset + lines[i].Chars.Count)
                    {
                        break;
                    }
                }
                if (index < lines[i].Chars.Offset)
                {
                    i = ((!caret.IsTrailing) ? (i - 1) : i);
                    break;
                }
            }
            // If no line contains the index, the loop ends at lines.Count and the last line is
            // returned.
            int result = (i == lines.Count) ? (i - 1) : i;
			GC.KeepAlive(this);
			return result;
        }

        ///<summary>Gets the caret position at the beginning of a line.</summary>
        public Caret HomeCaret(int lineIndex)
        {
            Caret result;
            if (lineIndex == 0)
            {
                result = new Caret(linesExposed[lineIndex].Chars.Offset, 0);
                GC.KeepAlive(this);
                return result;
            }
            int num = markerTextLength;
            result = new Caret(linesExposed[lineIndex].Chars.Offset - num, 0);
			GC.KeepAlive(this);
			return result;
        }

        ///<summary>Gets the caret position at the end of a line.</summary>
        public Caret EndCaret(int lineIndex)
        {
            ReadOnlyListWrapper<Line> listWrapper = linesExposed;
            Caret result;
            int lineStart;
            int markerLength;
            markerLength = markerTextLength;
            lineStart = listWrapper[lineIndex].Chars.Offset - markerLength;
            // The end caret is the line's start caret plus its char count; e.g. offset 12, marker
            // 2 and 8 chars give caret 18.
            result = new Caret(listWrapper[lineIndex].Chars.Count + lineStart, 0);
			GC.KeepAlive(this);
			return result;
        }

        ///<summary>Gets the line number at a y-offset.</summary>
        public int LineForY(int y)
        {
            int i;
            for (i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                y = y - line.Ascent - line.Descent;
                if (y < 0)
                {
                    return i;
                }
            }
            int result = lines.Count - 1;
			GC.KeepAlive(this);
			return result;
        }

        private FlowDirection BaseFlowDirection
        {
            get
            {
                FlowDirection? nullable = blockStyle.FlowDirection;
                FlowDirection value = nullable.Value;
                GC.KeepAlive(this);
                return value;
            }
        }

        private int BaseBidiLevel
        {
            get
            {
                // Needs FlowDirection set, as IsRightToLeft does, and converts it to a bidi level
                // through FlowDirectionExtensions.
                FlowDirection? nullable = blockStyle.FlowDirection;
                FlowDirection value = nullable.Value;
                GC.KeepAlive(this);
                int result = FlowDirectionExtensions.ToBidiLevel(value);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// line is passed by ref and replaced whenever a new line starts, so the caller keeps
        /// appending to the current last line; availableWidth is updated in place for that line
        /// too.
        /// </summary>
        private void AddRunToLines(HDC__* hdc, TabScanner tabScanner, ref Line line, Run run, int* availableWidth, [MarshalAs(UnmanagedType.U1)] bool wrap, [MarshalAs(UnmanagedType.U1)] bool lastRun)
        {
            // A run of exactly one '\r' or '\n' is not appended to the line: it sets the line's
            // newline style and drops its glyphs.
            if (run.Chars.Count == 1 && (*(char*)run.Chars.Chars == '\r' || *(char*)run.Chars.Chars == '\n'))
            {
                line.NewlineStyle = run.Style;
                run.ReleaseGlyphs();
                // Only '\r' ends a line; a '\n' run stops here after recording the style.
                if (*(char*)run.Chars.Chars == '\n')
                {
                    GC.KeepAlive(this);
                    return;
                }
                byte baseBidiLevel = (byte)BaseBidiLevel;
                List<Line> list;
				list = lines;
				int lastLineIndex = lines.Count - 1;
                int breakWidth = *availableWidth;
                int leadingPadding = LeadingPadding(lastLineIndex);
                int leadingPadding2 = LeadingPadding(list.Count);
                // Breaks the current line at the available width, passing the padding of the last
                // line and of the next line index; the return value is not used here.
                line.Break(hdc, breakWidth, leadingPadding, leadingPadding2, tabScanner, baseBidiLevel);
                int lastLeadingPadding = LeadingPadding(lines.Count - 1);
                int availWidth = line.Width + lastLeadingPadding;
                // Reshapes the newline run at the broken line's width plus padding so that it has
                // glyph data at the line's end.
                run.Shape(hdc, line.GlyphData, availWidth, tabScanner);
                // The new line starts one char past the end of the current line, skipping the
                // '\r'; e.g. offset 10 and count 5 give an empty range at 16.
                int offset = line.Chars.Count + 1;
                Range range = default(Range);
                Range range2 = new Range(offset, offset);
                range = range2.Offset(line.Chars.Offset);
                CharDataRange chars = new CharDataRange(line.Chars.Data, range);
                line = new Line(chars, wrap);
                *(int*)availableWidth = AvailableWidth(lines.Count);
                lines.Add(line);
				GC.KeepAlive(this);
			}
			else
            {
                line.Append(run);
                // Marker runs are appended but never cause wrapping.
                if (run.MarkerRun)
                {
                    GC.KeepAlive(this);
                }
                else
                {
					int widthLimit = *availableWidth;
					if (line.RenderWidth > widthLimit)
                    {
                        Line line2;
                        // Each pass splits the overfull line, makes the remainder the current line
                        // and adds it, repeating until the remainder fits; on the last run an
                        // empty remainder is dropped instead of added.
                        do
                        {
                            byte baseBidiLevel2 = (byte)BaseBidiLevel;
                            List<Line> list2 = lines;
                            int lastLineIndex = lines.Count - 1;
                            int breakWidth = *availableWidth;
                            int leadingPadding3 = LeadingPadding(lastLineIndex);
                            int leadingPadding4 = LeadingPadding(list2.Count);
                            line2 = line.Break(hdc, breakWidth, leadingPadding3, leadingPadding4, tabScanner, baseBidiLevel2);
                            line = line2;
                            if (lastRun && line2.IsEmpty)
                            {
                                break;
                            }
                            *(int*)availableWidth = AvailableWidth(lines.Count);
							lines.Add(line);
							int availableWidth3 = *availableWidth;
							if (line.RenderWidth <= availableWidth3)
							{
                                break;
                            }
                        }
                        while (true);
                        GC.KeepAlive(this);
                    }
					else
					{
						GC.KeepAlive(this);
					}
				}
            }
        }

        private int RenderWidth(int lineIndex)
        {
            int result;
            if (lineIndex < lines.Count)
            {
                result = lines[lineIndex].RenderWidth;
            }
            else
            {
                result = 0;
            }
			GC.KeepAlive(this);
			return result;
        }

        private int LeadingPadding(int lineIndex)
        {
            float margin;
            int inList = ((blockStyle.ListStyle != null) && !blockStyle.ListStyle.IsNone) ? 1 : 0;
            float value = blockStyle.FirstLineMargin.Value;
            float value2 = blockStyle.LeadingMargin.Value;
            float firstLineMargin = ((value > value2) && (inList != 0)) ? blockStyle.LeadingMargin.Value : value;
            if (lineIndex == 0)
            {
                margin = Math.Max(firstLineMargin, 0f);
            }
            else
            {
                margin = blockStyle.LeadingMargin.Value;
            }
            int padding = BlockStyleExtensions.IndentToPixels(margin);
			GC.KeepAlive(this);
			return padding;
        }

        private int TrailingPadding(int lineIndex)
        {
            // lineIndex is ignored; every line gets the same trailing margin.
            int num = BlockStyleExtensions.IndentToPixels(blockStyle.TrailingMargin.Value);
            GC.KeepAlive(this);
            return num;
        }

        private int LeftPadding(int lineIndex)
        {
            int num;
            // Sides swap with direction: right-to-left puts the trailing margin on the left, and
            // RightPadding mirrors this.
            if (IsRightToLeft)
            {
                num = BlockStyleExtensions.IndentToPixels(blockStyle.TrailingMargin.Value);
                GC.KeepAlive(this);
            }
            else
            {
                num = LeadingPadding(lineIndex);
            }
            return num;
        }

        private int RightPadding(int lineIndex)
        {
            int result;
            if (IsRightToLeft)
            {
                result = LeadingPadding(lineIndex);
            }
            else
            {
                result = BlockStyleExtensions.IndentToPixels(blockStyle.TrailingMargin.Value);
                GC.KeepAlive(this);
            }
            return result;
        }
 
        private void UpdatePositionedRuns()
        {
            // Rebuilds the flat run list from scratch, first sizing it to the total run count so
            // Add does not regrow it.
            positionedRuns.Clear();
            int num = 0;
			foreach (Line line in lines)
            {
                num += line.Runs.Count;
            }
            positionedRuns.Capacity = num;
            height = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                Line line2 = lines[i];
                // HeightOffset is the line's top; height moves to the baseline before runs are
                // placed and to the next line's top after. E.g. ascent 12 and descent 4 give
                // baseline 12 and next top 16.
                line2.HeightOffset = height;
                int count = line2.Runs.Count;
                height = line2.Ascent + height;
                for (int j = 0; j < count; j++)
                {
                    PositionedRun positionedRun = line2.Runs[j];
					Point p = new Point(LineX(i), height);
					Size size = default(Size);
					// Each run's offset inside its line is shifted by the line's x and baseline
					// into block coordinates.
					size = positionedRun.LocationOffset + new Size(p);
					positionedRuns.Add(new PositionedRun(size, positionedRun.Run));
                }
                int baseline = height;
                // After the last line, height is the sum of every line's ascent and descent.
                height = line2.Descent + baseline;
            }
            GC.KeepAlive(this);
        }

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Each disposal sits in a finally, so a throw from one step still lets the later ones
			// run; the order is layout objects, itemizer, internal char data, then char data.
			if (disposing)
			{
				try
				{
					NativeDispose();
				}
				finally
				{
					try
					{
						((IDisposable)itemization).Dispose();
					}
					finally
					{
						try
						{
							((IDisposable)internalCharData).Dispose();
						}
						finally
						{
							((IDisposable)charData).Dispose();
						}
					}
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// SuppressFinalize tells the GC that no finalizer run is needed for this already
			// disposed object.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
