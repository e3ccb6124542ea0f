// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a line's construction,
// breaking and height. Lines break after a stretch of whitespace (else between characters when a word is
// wider than the line); runs are laid left to right in logical order (no bidi reordering).
using System;
using System.Collections.Generic;

namespace Zaldaren.Text.Platform
{
    public unsafe partial class Line
    {
        public Line(CharDataRange chars, bool wrap)
        {
            this.chars = chars;
            this.wrap = wrap;
            glyphData = new GlyphDataPointer(Platform.GlyphData.Create());
            runs = new List<PositionedRun>();
            runsExposed = new ReadOnlyListWrapper<PositionedRun>(runs);
            visualToLogicalRunMap = new int[0];
            logicalToVisualRunMap = new int[0];
        }

        /// <summary>
        /// Ends the line where it fits in availableWidth (when wrapping) and answers the next line,
        /// holding the runs that did not fit, shaped again at the next line's start.
        /// </summary>
        public Line Break(HDC__* hdc, int availableWidth, int leadingPadding, int nextLeadingPadding, TabScanner tabScanner, byte bidiLevel)
        {
            var poppedRuns = new Stack<Run>();
            if (wrap && runs.Count > 0 && RenderWidth > availableWidth)
            {
                var breakIndex = BreakIndex(availableWidth);
                while (runs.Count > 0 && runs[runs.Count - 1].Run.Chars.Offset - chars.Offset >= breakIndex)
                {
                    poppedRuns.Push(Pop());
                }
                if (runs.Count > 0)
                {
                    var last = runs[runs.Count - 1].Run;
                    var lastStart = last.Chars.Offset - chars.Offset;
                    if (lastStart + last.Chars.Count > breakIndex)
                    {
                        poppedRuns.Push(Pop());
                        RestorePartialRun(hdc, poppedRuns, breakIndex - lastStart, leadingPadding, tabScanner);
                    }
                }
            }
            UpdateRunMaps();

            var end = chars.Offset + chars.Count;
            var next = new Line(new CharDataRange(chars.Data, new Range(end, end)), wrap);
            while (poppedRuns.Count > 0)
            {
                var run = poppedRuns.Pop();
                run.Shape(hdc, next.GlyphData, next.Width + nextLeadingPadding, tabScanner);
                next.Append(run);
            }
            next.UpdateRunMaps();
            return next;
        }

        /// <summary>
        /// The number of the line's characters that go on it: up to the last whitespace after which
        /// the text fits, else as many characters as fit (at least one).
        /// </summary>
        int BreakIndex(int availableWidth)
        {
            var count = chars.Count;
            for (var k = count - 1; k > 0; k--)
            {
                if (char.IsWhiteSpace(chars.Chars[k - 1]) && !char.IsWhiteSpace(chars.Chars[k]))
                {
                    var textEnd = k;
                    while (textEnd > 0 && char.IsWhiteSpace(chars.Chars[textEnd - 1]))
                    {
                        textEnd--;
                    }
                    if (chars.WidthAt(textEnd - 1) <= availableWidth)
                    {
                        return k;
                    }
                }
            }
            var fit = 1;
            while (fit < count && chars.WidthAt(fit) <= availableWidth)
            {
                fit++;
            }
            return fit;
        }

        void UpdateRunMaps()
        {
            visualToLogicalRunMap = new int[runs.Count];
            logicalToVisualRunMap = new int[runs.Count];
            for (var i = 0; i < runs.Count; i++)
            {
                visualToLogicalRunMap[i] = i;
                logicalToVisualRunMap[i] = i;
            }
        }

        /// <summary>
        /// Sets the line's ascent and descent from its runs (an empty line from its newline style's
        /// font), with the block's spacing before the first line and after the last.
        /// </summary>
        internal void FixHeight(HDC__* hdc, int spaceBefore, int spaceAfter)
        {
            ascent = 0;
            descent = 0;
            foreach (var positionedRun in runs)
            {
                ascent = Math.Max(ascent, positionedRun.Run.Ascent);
                descent = Math.Max(descent, positionedRun.Run.Descent);
            }
            if (runs.Count == 0 && newlineStyle?.Font != null)
            {
                if (!newlineStyle.Font.IsMeasured)
                {
                    newlineStyle.Font.Measure(hdc);
                }
                ascent = newlineStyle.Font.Ascent;
                descent = newlineStyle.Font.Descent;
            }
            blankCursorOffset = spaceBefore;
            blankCursorHeight = ascent + descent;
            ascent += spaceBefore;
            descent += spaceAfter;
        }

        void DestroyGlyphRange()
        {
            foreach (var positionedRun in runs)
            {
                positionedRun.Run.Glyphs.Detach();
            }
        }
    }
}
