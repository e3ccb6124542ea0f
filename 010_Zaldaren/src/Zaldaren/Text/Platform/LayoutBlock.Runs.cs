// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a block's construction
// over its text, its runs (one per span, newlines apart, one script item, no list markers) and the
// laying of its runs into lines.
using System;
using System.Collections.Generic;
using Zaldaren.Enums;

namespace Zaldaren.Text.Platform
{
    public unsafe partial class LayoutBlock
    {
        private readonly LayoutSpanStyle endStyle;

        public LayoutBlock(IBlockStyle blockStyle, IFontCache fontCache, IColorFactory colorFactory, float scale, string text, ISpanStyle endSpanStyle)
        {
            this.blockStyle = blockStyle;
            this.fontCache = fontCache;
            this.colorFactory = colorFactory;
            this.scale = scale;
            charData = new CharDataPointer(CharData.Create(text));
            internalCharData = new CharDataPointer(null);
            itemization = new TextItemizer(null);
            contentRuns = new List<Run>();
            lines = new List<Line>();
            positionedRuns = new List<PositionedRun>();
            linesExposed = new ReadOnlyListWrapper<Line>(lines);
            positionedRunsExposed = new ReadOnlyListWrapper<PositionedRun>(positionedRuns);
            endStyle = new LayoutSpanStyle(StackedStyle(endSpanStyle), fontCache, colorFactory);
        }

        ISpanStyle StackedStyle(ISpanStyle spanStyle)
        {
            return SpanStyles.Stacked(SpanStyles.Scaled(spanStyle, scale), blockStyle.BaseSpanStyle);
        }

        /// <summary>
        /// Appends the runs of the next length characters in the style; a carriage return or line
        /// feed is a run of its own.
        /// </summary>
        public void AppendStyle(ISpanStyle style, int length, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool marker)
        {
            var layoutStyle = new LayoutSpanStyle(StackedStyle(style), fontCache, colorFactory);
            var item = new tag_SCRIPT_ITEM { iCharPos = styledCharCount };
            var begin = styledCharCount;
            var end = styledCharCount + length;
            var chars = charData.get()->Chars;
            var runBegin = begin;
            for (var i = begin; i < end; i++)
            {
                if (chars[i] == '\r' || chars[i] == '\n')
                {
                    AddContentRun(runBegin, i, layoutStyle, item, marker);
                    AddContentRun(i, i + 1, layoutStyle, item, marker);
                    runBegin = i + 1;
                }
            }
            AddContentRun(runBegin, end, layoutStyle, item, marker);
            styledCharCount = end;
        }

        void AddContentRun(int begin, int end, LayoutSpanStyle style, tag_SCRIPT_ITEM item, bool marker)
        {
            if (end > begin)
            {
                contentRuns.Add(new Run(new CharDataRange(charData.get(), new Range(begin, end)), style, item, 0, marker, style.Font));
            }
        }

        void LayoutLines(HDC__* hdc, int spaceBefore, int spaceAfter, bool wrap)
        {
            DisposeLines();
            var tabScanner = new TabScanner(blockStyle);
            var line = new Line(new CharDataRange(charData.get(), new Range(0, 0)), wrap);
            var availableWidth = AvailableWidth(lines.Count);
            lines.Add(line);
            for (var i = 0; i < contentRuns.Count; i++)
            {
                var run = contentRuns[i];
                run.Shape(hdc, line.GlyphData, LeadingPadding(lines.Count - 1) + line.Width, tabScanner);
                AddRunToLines(hdc, tabScanner, ref line, run, &availableWidth, wrap, i == contentRuns.Count - 1);
            }
            if (line.NewlineStyle == null)
            {
                line.NewlineStyle = endStyle;
            }
            line.Break(hdc, availableWidth, LeadingPadding(lines.Count - 1), LeadingPadding(lines.Count), tabScanner, (byte)BaseBidiLevel);
            for (var i = 0; i < lines.Count; i++)
            {
                lines[i].FixHeight(hdc, i == 0 ? spaceBefore : 0, i == lines.Count - 1 ? spaceAfter : 0);
            }
        }

        /// <summary>Disposes the lines and the runs that breaking cut from the content runs.</summary>
        void DisposeLines()
        {
            foreach (var line in lines)
            {
                foreach (var positionedRun in line.Runs)
                {
                    if (!contentRuns.Contains(positionedRun.Run))
                    {
                        positionedRun.Run.Dispose();
                    }
                }
                line.Dispose();
            }
            lines.Clear();
        }

        /// <summary>Where a line starts, after its padding and by the block's alignment.</summary>
        public int LineX(int lineIndex)
        {
            var blank = boundsWidth - (lineIndex < lines.Count ? lines[lineIndex].RenderWidth : 0);
            var left = LeftPadding(lineIndex);
            var right = RightPadding(lineIndex);
            var lineX = blank;
            switch (blockStyle.GetVisualJustification() ?? TextAlign.Left)
            {
                case TextAlign.Left:
                    lineX = left;
                    break;
                case TextAlign.Center:
                    lineX = left + (lineX - (IsRightToLeft ? right : left)) / 2;
                    break;
                case TextAlign.Right:
                    lineX -= IsRightToLeft ? right : 0;
                    break;
                case TextAlign.Justify:
                    lineX = IsRightToLeft && lineIndex == lines.Count - 1 ? lineX - right : left;
                    break;
            }
            return lineX;
        }

        int AvailableWidth(int lineIndex)
        {
            return Math.Max(width - LeadingPadding(lineIndex) - TrailingPadding(lineIndex), 0);
        }
    }
}
