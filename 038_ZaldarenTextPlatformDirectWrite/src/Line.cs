/*
 * Holds one line of shaped runs and its metrics. Runs are appended in logical order with running
 * widths. Break cuts an over-long line at a width: it reshapes the run that straddles the cut and
 * moves the remaining runs into a new Line, which it returns. Layout orders the runs visually by
 * bidi level and assigns x offsets, and Justify then stretches glyph advances to a width and
 * repositions the runs. FixHeight sets ascent, descent, gap and blank-caret metrics from the runs
 * and the block spacing, then refreshes the shared underline metrics.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Zaldaren.Enums;
    using Range = Zaldaren.Text.Range;

    internal sealed class Line : IDisposable
    {
        #region private
        /// <summary>
        /// When set, trailing whitespace is left out of OccupiedWidth.
        /// </summary>
        private readonly bool wrap;
        private CountedReference<LayoutSpanStyle> newlineStyle = new CountedReference<LayoutSpanStyle>();
        /// <summary>
        /// Sum of JustifiedWidth over the appended runs; Append places the next run at this x.
        /// </summary>
        private float justifiedWidth;
        /// <summary>
        /// Maps visual position to logical run index. Layout fills it, and Justify and RunForX
        /// index it, so Layout must run before either of them.
        /// </summary>
        private int[] visualToLogicalRunMap;
        #endregion private

        #region public
        /// <summary>
        /// Starts with no runs and zero widths. The line owns the GlyphData its runs are shaped
        /// into.
        /// </summary>
        public Line(CharDataRange chars, bool wrap)
        {
            Chars = chars;
            this.wrap = wrap;
            this.GlyphData = new GlyphData();
            this.Runs = new List<PositionedRun>();
            this.justifiedWidth = 0;
        }

        public float Width
        {
            get;
            private set;
        }

        public float Height => this.Ascent + this.Descent + this.LineGap;

        public float HeightOffset { get; set; }

        public float Ascent
        {
            get;
            private set;
        }

        public float Descent
        {
            get;
            private set;
        }

        public float LineGap
        {
            get;
            private set;
        }

        public GlyphData GlyphData
        {
            get;
        }

        public LayoutSpanStyle NewlineStyle
        {
            get => this.newlineStyle.Get();
            set => this.newlineStyle.Reset(value);
        }

        public float BlankCursorOffset
        {
            get;
            private set;
        }

        public float BlankCursorHeight
        {
            get;
            private set;
        }

        public bool IsEmpty => this.Runs.Count == 0;

        public float TrailingWhitespaceWidth => this.Chars.TrailingWhitespaceWidth;

        public float OccupiedWidth => this.wrap ? this.Width - this.TrailingWhitespaceWidth : this.Width;

        /// <summary>
        /// Twice the widest MaxAdvanceWidth among the runs, floored at 1 before doubling, so a
        /// non-empty line gets at least 2. For example, a widest advance of 7 gives 14.
        /// </summary>
        public float RenderSpacer => this.IsEmpty
                                         ? 0
                                         : 2 * Math.Max(this.Runs.Max(positionedRun => positionedRun.Run.MaxAdvanceWidth), 1);

        public float RenderWidth => this.OccupiedWidth + this.RenderSpacer;

        public CharDataRange Chars
        {
            get;
            private set;
        }

        public List<PositionedRun> Runs
        {
            get;
        }

        public void Dispose()
        {
            this.newlineStyle.Dispose();
        }

        /// <summary>
        /// A non-marker run extends Chars to end where the run ends, keeping the line's start. A
        /// marker run adds width and a position but no characters. Each run is placed at the
        /// current justified x and raised by its full ascent.
        /// </summary>
        public void Append(Run run)
        {
            if (!run.MarkerRun)
            {
                this.Chars = new CharDataRange(this.Chars, new Range(this.Chars.Offset, run.Chars.Offset + run.Chars.Count));
            }

            this.Runs.Add(new PositionedRun(new SizeF(this.justifiedWidth, -run.FullAscent), run));
            this.Width += run.Width;
            this.justifiedWidth += run.JustifiedWidth;
        }

        /// <summary>
        /// Keeps on this line the characters that fit availableWidth plus the whitespace after the
        /// cut, and returns a new line holding the rest. Runs that cross a cut are split and
        /// reshaped. The tab scanner is positioned for each line in turn and left at 0.
        /// </summary>
        public Line Break(
            float availableWidth,
            int lineIndent,
            int nextLineIndent,
            TabScanner tabScanner,
            byte baseBidiLevel,
            Func<Run, bool> disposeOrphanedRunFunc)
        {
            // Leading marker runs are counted so their width can be taken off the space left for
            // characters.
            int k;
            for (k = 0; k < this.Runs.Count; ++k)
            {
                if (!this.Runs[k].Run.MarkerRun)
                {
                    break;
                }
            }

            float baseWidth = this.Runs.Take(k)
                .Sum(r => r.Run.Width);

            // For example, if BreakIndex returns 2 for "ab cd", newlineEnd stays 2 because "b" is
            // not whitespace, and nextLineStart moves past the space to 3. "ab" and the space stay
            // on this line, and "cd" moves to the next one.
            int breakIndex = this.Chars.BreakIndex(availableWidth - baseWidth, false);
            int newlineEnd = breakIndex;
            for (; 0 < newlineEnd && this.Chars.IsWhiteSpace(newlineEnd - 1); --newlineEnd)
            {
                ;
            }

            int nextLineStart = breakIndex;
            for (; nextLineStart < this.Chars.Count && this.Chars.IsWhiteSpace(nextLineStart); ++nextLineStart)
            {
                ;
            }

            // The next line is created before any popping, so nextLineStart still indexes the
            // original characters. Its range starts empty and grows as runs are appended.
            var nextLine = new Line(this.Chars.Sub(new Range(nextLineStart, nextLineStart)), this.wrap);

            // Runs reshaped back onto this line count tabs from its indent.
            tabScanner.Position = lineIndent;

            var poppedRuns = new Stack<Run>();
            // Runs are popped from the end until the line holds no more than newlineEnd
            // characters. Their glyphs are released because they will be reshaped. Using a stack
            // means popping later restores logical order.
            while (newlineEnd < this.Chars.Count)
            {
                poppedRuns.Push(this.Pop());
                poppedRuns.Peek()
                    .ReleaseGlyphs();
            }

            // The last popped run straddles newlineEnd, so its head is reshaped onto this line and
            // its tail goes back on the stack.
            if (this.Chars.Count < newlineEnd)
            {
                this.RestorePartialRun(poppedRuns, newlineEnd - this.Chars.Count, lineIndent, tabScanner, disposeOrphanedRunFunc);
            }

            // Whole runs lying within the whitespace up to nextLineStart stay on this line. Their
            // bidi level is reset to the base level, so trailing whitespace is ordered with the
            // paragraph direction.
            while (0 < poppedRuns.Count && this.Chars.Count + poppedRuns.Peek()
                       .Chars.Count <= nextLineStart)
            {
                poppedRuns.Peek()
                    .Shape(this.GlyphData, lineIndent + this.Width, tabScanner);
                this.Append(poppedRuns.Peek());
                poppedRuns.Pop();
                this.Runs[this.Runs.Count - 1].Run.BidiLevel = baseBidiLevel;
            }

            // A run straddling nextLineStart is split the same way, and its whitespace head takes
            // the base level.
            if (this.Chars.Count < nextLineStart)
            {
                this.RestorePartialRun(poppedRuns, nextLineStart - this.Chars.Count, lineIndent, tabScanner, disposeOrphanedRunFunc);
                this.Runs[this.Runs.Count - 1].Run.BidiLevel = baseBidiLevel;
            }

            // On the next line, tabs count from 0, while shaping x starts from nextLineIndent.
            tabScanner.Position = 0;

            while (0 < poppedRuns.Count)
            {
                poppedRuns.Peek()
                    .Shape(nextLine.GlyphData, nextLineIndent + nextLine.Width, tabScanner);
                nextLine.Append(poppedRuns.Peek());
                poppedRuns.Pop();
            }

            return nextLine;
        }

        /// <summary>
        /// Assigns x offsets in visual order and keeps each run's vertical offset. For example,
        /// logical runs A (10 wide) and B (20 wide) with map [1, 0] put B at x 0 and A at x 20.
        /// </summary>
        public void Layout()
        {
            if (this.Runs.Count == 0)
            {
                return;
            }

            var bidiLevels = new byte[this.Runs.Count];

            for (int i = 0; i < this.Runs.Count; ++i)
            {
                bidiLevels[i] = this.Runs[i].Run.BidiLevel;
            }

            this.visualToLogicalRunMap = this.CalculateVisualToLogicalRunIndices();

            float offsetWidth = 0;
            for (int i = 0; i < this.Runs.Count; ++i)
            {
                PositionedRun lineRun = this.Runs[this.visualToLogicalRunMap[i]];
                this.Runs[this.visualToLogicalRunMap[i]] = new PositionedRun(new SizeF(offsetWidth, lineRun.LocationOffset.Height), lineRun.Run);
                offsetWidth += lineRun.Run.JustifiedWidth;
            }
        }

        /// <summary>
        /// Spreads availableWidth over the glyphs from the first character run up to the trailing
        /// whitespace. It writes the changed advances and offsets back into GlyphData, then re-lays
        /// the runs from their new justified widths.
        /// </summary>
        public void Justify(float availableWidth)
        {
            if (this.Runs.Count == 0)
            {
                return;
            }

            int charOffset = 0;
            int k;
            // Leading marker runs are skipped. Their characters go into charOffset, which shifts
            // line-relative indices into the run-by-run counting that RunForCharIndex uses. Their
            // width comes off the available width, never going below 0.
            for (k = 0; k < this.Runs.Count; ++k)
            {
                Run run = this.Runs[k].Run;
                if (!run.MarkerRun)
                {
                    break;
                }

                charOffset += run.Chars.Count;
                availableWidth = Math.Max(availableWidth - run.Width, 0);
            }
            // A line made only of marker runs is left as it is.
            if (k >= this.Runs.Count)
            {
                return;
            }

            int logicalStart = this.Runs[k].Run.Chars.Offset - this.Chars.Offset + charOffset;
            // Justification stops at the trailing whitespace, so that whitespace keeps its natural
            // advances.
            int logicalEnd = this.Chars.TrailingWhitespaceIndex + charOffset;
            PositionedRun lineLogicalEnd = this.RunForCharIndex(logicalEnd);
            int glyphOffset = this.RunForCharIndex(logicalStart)
                .Run.Glyphs.Offset;
            // With no trailing whitespace, the glyph range runs to the end of GlyphData. Otherwise
            // it ends at the glyph that the first trailing-whitespace character maps to within its
            // run.
            int endOffset = logicalEnd == this.Chars.Count + charOffset
                                ? this.GlyphData.Count
                                : lineLogicalEnd.Run.Glyphs.Offset + this.Chars.ToGlyphIndex[logicalEnd - charOffset];
            int glyphCount = endOffset - glyphOffset;

            // Copies of the justification opportunities, advances and offsets for the glyph range
            // go in, and the returned arrays are copied back in place.
            this.Chars.JustifyGlyphAdvances(
                availableWidth,
                glyphCount,
                this.GlyphData.JustificationOpportunities.Skip(glyphOffset)
                    .Take(glyphCount)
                    .ToArray(),
                this.GlyphData.Advances.Skip(glyphOffset)
                    .Take(glyphCount)
                    .ToArray(),
                this.GlyphData.Offsets.Skip(glyphOffset)
                    .Take(glyphCount)
                    .ToArray(),
                out float[] modifiedGlyphAdvances,
                out var modifiedGlyphOffsets);

            for (int i = 0; i < glyphCount; ++i)
            {
                this.GlyphData.Advances[glyphOffset + i] = modifiedGlyphAdvances[i];
                this.GlyphData.Offsets[glyphOffset + i] = modifiedGlyphOffsets[i];
            }

            // Runs are repositioned in visual order from their updated justified widths, using the
            // map built by Layout.
            this.justifiedWidth = 0;

            for (k = 0; k < this.Runs.Count; ++k)
            {
                PositionedRun lineRun = this.Runs[this.visualToLogicalRunMap[k]];
                lineRun = new PositionedRun(new SizeF(this.justifiedWidth, lineRun.LocationOffset.Height), lineRun.Run);
                this.Runs[this.visualToLogicalRunMap[k]] = lineRun;
                lineRun.Run.UpdateJustifiedWidth();
                this.justifiedWidth += lineRun.Run.JustifiedWidth;
            }
        }

        /// <summary>
        /// Scans visual positions from right to left and returns the first run whose left edge is
        /// at or before x. An x left of every run falls back to the visually first run. The line
        /// needs at least one run and the map from Layout.
        /// </summary>
        public PositionedRun RunForX(float x)
        {
            for (int i = this.Runs.Count - 1; 0 <= i; --i)
            {
                PositionedRun lineRun = this.Runs[this.visualToLogicalRunMap[i]];
                if (lineRun.LocationOffset.Width <= x)
                {
                    return lineRun;
                }
            }

            return this.Runs[this.visualToLogicalRunMap[0]];
        }

        /// <summary>
        /// Counts down run by run through all runs, markers included. For example, with run lengths
        /// 3 and 4, index 5 gives 2 and then -2, so the second run is returned. Index 3 also lands
        /// in the second run. An index past the end returns the last run.
        /// </summary>
        public PositionedRun RunForCharIndex(int index)
        {
            foreach (PositionedRun run in this.Runs)
            {
                index -= run.Run.Chars.Count;
                if (index < 0)
                {
                    return run;
                }
            }

            return this.Runs[this.Runs.Count - 1];
        }

        /// <summary>
        /// Sets the vertical metrics from scratch on each call, so it can be repeated after the
        /// runs change.
        /// </summary>
        public void FixHeight(
            float desktopDpiHeight,
            IBlockStyle blockStyle,
            int spaceBeforeLine,
            int spaceAfterLine)
        {
            this.Ascent = 0;
            this.Descent = 0;
            this.LineGap = 0;
            // A block without a rule uses the default base style's rule.
            var lineSpacingRule = blockStyle.LineSpacingRule ?? BlockStyles.DefaultBase.LineSpacingRule.Value;

            bool anyRun = false;
            foreach (PositionedRun run in this.Runs)
            {
                // Marker runs add to the height only under the Multiple rule.
                if (!run.Run.MarkerRun || lineSpacingRule == LineSpacingRule.Multiple)
                {
                    float oldHeight = this.Height;

                    this.Ascent = Math.Max(this.Ascent, run.Run.FullAscent);
                    this.Descent = Math.Max(this.Descent, run.Run.FullDescent);
                    // The gap is whatever a run's full height exceeds ascent plus descent by,
                    // never below 0. For example, from an empty line, ascent 10, descent 3 and
                    // full height 16 give a gap of 3.
                    this.LineGap = Math.Max(
                        0,
                        Math.Max(run.Run.FullHeight, oldHeight) - this.Ascent - this.Descent);
                    anyRun = true;
                }
            }

            this.BlankCursorHeight = this.Ascent + this.Descent;
            this.BlankCursorOffset = 0;

            // A line with no contributing run takes its height and caret from the newline style's
            // font.
            if (this.NewlineStyle?.Font != null
                && !anyRun)
            {
                float oldHeight = this.Height;

                this.Ascent = Math.Max(
                    this.Ascent,
                    this.NewlineStyle.Font.FullAscent);
                this.Descent = Math.Max(
                    this.Descent,
                    this.NewlineStyle.Font.FullDescent);
                this.LineGap = Math.Max(
                    0,
                    Math.Max(this.NewlineStyle.Font.FullHeight, oldHeight) - this.Ascent - this.Descent);

                // A superscript caret uses the superscript height at offset 0. A subscript caret
                // is moved down by the font ascent minus the subscript ascent.
                if (this.NewlineStyle.Elevation == Elevation.Superscript)
                {
                    this.BlankCursorHeight = this.NewlineStyle.Font.Superscript.Ascent
                                             + this.NewlineStyle.Font.Superscript.Descent;
                }
                else if (this.NewlineStyle.Elevation == Elevation.Subscript)
                {
                    this.BlankCursorHeight = this.NewlineStyle.Font.Subscript.Ascent
                                             + this.NewlineStyle.Font.Subscript.Descent;
                    this.BlankCursorOffset = this.NewlineStyle.Font.Ascent - this.NewlineStyle.Font.Subscript.Ascent;
                }
                else
                {
                    this.BlankCursorHeight = this.Ascent + this.Descent;
                }
            }

            float baseHeight = this.Ascent + this.Descent + this.LineGap;
            // heightFactor is the block's requested line height over the natural height.
            float height = blockStyle.GetLineHeight(desktopDpiHeight, baseHeight);
            float heightFactor = height / baseHeight;

            switch (lineSpacingRule)
            {
                // With a factor above 1, the extra height goes below the text. For example, ascent
                // 10, descent 3 and factor 1.5 give descent 13 × 1.5 − 10 = 9.5 and keep ascent
                // 10. A factor of 0.8 scales them to 8 and 2.4. Space before and after is added on
                // top.
                case LineSpacingRule.Multiple:
                    this.BlankCursorOffset += spaceBeforeLine;
                    this.Descent = (heightFactor > 1
                           ? (this.Ascent + this.Descent) * heightFactor - this.Ascent
                           : this.Descent * heightFactor) + spaceAfterLine;
                    this.Ascent = (heightFactor > 1 ? this.Ascent : this.Ascent * heightFactor) + spaceBeforeLine;
                    break;
                // Both parts scale, and the blank caret drops by the ascent's growth. For example,
                // ascent 10 at factor 1.2 becomes 12, and the caret offset rises by 2.
                default:
                    this.BlankCursorOffset += (this.Ascent * heightFactor - this.Ascent) + spaceBeforeLine;
                    this.Ascent = (this.Ascent * heightFactor) + spaceBeforeLine;
                    this.Descent = (this.Descent * heightFactor) + spaceAfterLine;
                    break;
            }

            this.UpdateUnderlinePosition();
        }

        /// <summary>
        /// Process all character runs in this line
        /// For each group of adjacent underlined runs,
        /// Set the underline position and size as the width-weighted mean over the group
        /// This normalizes underline positions across different character runs
        /// </summary>
        public void UpdateUnderlinePosition()
        {
            for (int i = 0; i < this.Runs.Count; i++)
            {
                float position = 0;
                float size = 0;
                if (this.Runs[i].Run.Style.Underlined)
                {
                    // Sum up the width of the underlined text segment
                    float width = 0;

                    // Inner range represents a text segment in the same line with different choice of underline metrics
                    for (int j = i; j < this.Runs.Count; j++)
                    {
                        if (!this.Runs[j].Run.Style.Underlined)
                        {
                            break;
                        }

                        position += this.Runs[j].Run.Style.Font.UnderlinePosition * this.Runs[j].Run.Width;
                        size += this.Runs[j].Run.Style.Font.UnderlineSize * this.Runs[j].Run.Width;
                        width += this.Runs[j].Run.Width;
                    }

                    if (width > 0)
                    {
                        size /= width;
                        position /= width;
                    }

                    // For example, widths 10 and 30 with positions 2 and 4 and size 1.5 average to
                    // position 3.5. The min with -1.5 makes it -1.5, and floor gives -2.
                    position = Math.Min(position, -size);

                    // Make all runs underlined with the average underline metrics
                    for (int j = i; j < this.Runs.Count; j++)
                    {
                        if (!this.Runs[j].Run.Style.Underlined)
                        {
                            break;
                        }

                        // Negative positions round away from zero to at most -1, and positive ones
                        // to at least 1.
                        this.Runs[j].Run.UnderlinePosition = (float)(position < 0
                                                                   ? Math.Min(-1, Math.Floor(position))
                                                                   : Math.Max(1, Math.Ceiling(position)));
                        this.Runs[j].Run.UnderlineSize = size;

                        // Skip processed underline runs
                        i = j;
                    }
                }
            }
        }
        #endregion public

        #region private
        /// <summary>
        /// Shrinks Chars to end where the last run starts and takes that run's widths off the
        /// totals.
        /// </summary>
        private Run Pop()
        {
            this.Chars = new CharDataRange(
                this.Chars,
                new Range(this.Chars.Offset, this.Runs[this.Runs.Count - 1].Run.Chars.Offset));
            this.Width -= this.Runs[this.Runs.Count - 1].Run.Width;
            this.justifiedWidth -= this.Runs[this.Runs.Count - 1].Run.JustifiedWidth;

            Run result = this.Runs[this.Runs.Count - 1].Run;
            this.Runs.RemoveAt(this.Runs.Count - 1);
            return result;
        }

        /// <summary>
        /// Splits the run on top of the stack at partialRunLength. The head is reshaped and
        /// appended here, and the tail replaces the original on the stack.
        /// </summary>
        private void RestorePartialRun(
            Stack<Run> poppedRuns,
            int partialRunLength,
            int lineIndent,
            TabScanner tabScanner,
            Func<Run, bool> disposeOrphanedRunFunc)
        {
            Run partialRun = poppedRuns.Peek()
                .Sub(new Range(0, partialRunLength));
            partialRun.Shape(this.GlyphData, lineIndent + this.Width, tabScanner);
            this.Append(partialRun);
            Run partialRemainder = poppedRuns.Peek()
                .Sub(new Range(partialRunLength, poppedRuns.Peek()
                        .Chars.Count));
            Run orphanedRun = poppedRuns.Pop();
            // The caller decides whether the original run, now split in two, is disposed.
            if (disposeOrphanedRunFunc(orphanedRun))
            {
                orphanedRun.Dispose();
            }

            poppedRuns.Push(partialRemainder);
        }

        /// <summary>
        /// Reorders run indices by bidi level: each maximal sequence at a raised level is reversed
        /// when the level difference to its neighbors is odd. For example, levels [0, 1, 1, 0] give
        /// [0, 2, 1, 3].
        /// </summary>
        private int[] CalculateVisualToLogicalRunIndices()
        {
            if (this.Runs.Count == 0)
            {
                return new int[0];
            }

            // A single run needs no reordering; the map is [0].
            if (this.Runs.Count == 1)
            {
                return new int[1];
            }

            int[] result = new int[this.Runs.Count];
            for (int i = 0; i < this.Runs.Count; ++i)
            {
                result[i] = i;
            }

            int start = 0;
            byte level = this.Runs[0].Run.BidiLevel;
            for (int i = 0; i < this.Runs.Count; ++i)
            {
                int nextIndex = i + 1;
                byte nextLevel = nextIndex < this.Runs.Count ? this.Runs[nextIndex].Run.BidiLevel : (byte)0;

                if (level <= nextLevel)
                {
                    if (level < nextLevel)
                    {
                        level = nextLevel;

                        // A run sequence can be expressed as a pair U+202B ( ... )
                        // https://unicode.org/reports/tr9/
                        start = i + 1;
                    }
                }
                else
                {
                    // Reverse back to normal level
                    while (true)
                    {
                        byte previousLevel;
                        if (start <= 0)
                        {
                            previousLevel = 0;
                        }
                        else
                        {
                            // Walks back over runs at or above the current level to find where
                            // this sequence starts. previousLevel is the level just before it, or
                            // 0 at the line start.
                            if (this.Runs[--start].Run.BidiLevel >= level)
                            {
                                continue;
                            }

                            previousLevel = this.Runs[start].Run.BidiLevel;
                            ++start;
                        }

                        // In the [0, 1, 1, 0] example, the drop after index 2 finds start 1 with
                        // neighbors at 0. The difference of 1 is odd, so indices 1 and 2 are
                        // swapped.
                        if ((Math.Min(level - nextLevel, level - previousLevel) & 1) != 0)
                        {
                            Array.Reverse(result, start, nextIndex - start);
                        }

                        // The level falls to the higher neighbor and the loop repeats. Nested
                        // sequences are thus reversed layer by layer, until the level no longer
                        // exceeds the next run's.
                        level = Math.Max(previousLevel, nextLevel);
                        if (level <= nextLevel)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }
        #endregion private
    }
}
