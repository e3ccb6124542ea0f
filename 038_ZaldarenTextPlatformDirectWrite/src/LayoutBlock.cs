/*
 * Lays out one styled block of text with DirectWrite, then draws it and maps between carets,
 * points and lines. BeginSetStyle, AppendStyle (once per span) and EndSetStyle build the owned
 * content runs, each cut at bidi, script and newline boundaries, with list-marker runs added ahead
 * of the spans. UpdateLayout then shapes those runs, breaks them into lines within Width and the
 * block's margins, and flattens every line's runs into positioned runs at block coordinates. Draw
 * and the caret methods read only the lines and positioned runs, so they reflect the most recent
 * UpdateLayout. Runs created by splitting are disposed as soon as they are orphaned, while the
 * original content runs are disposed only by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Text;
using Zaldaren.Utility;

using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;

using static Zaldaren.Text.BlockStyleExtensions;

using Font = SharpDX.DirectWrite.Font;
using FlowDirection = Zaldaren.Enums.FlowDirection;

namespace Zaldaren.Text.Platform.DirectWrite
{
    /// <summary>
    /// Owns contentRuns and the lines built from them; Dispose releases both, with split-off runs
    /// that are not in contentRuns released along with the lines.
    /// </summary>
    internal sealed class LayoutBlock : IDisposable
    {
        private readonly IColorFactory colorFactory;
        private readonly float scale;
        private ScaleStyle scaleStyle;
        /// <summary>
        /// Block-relative offset where the next AppendStyle span starts; BeginSetStyle and
        /// EndSetStyle reset it to 0.
        /// </summary>
        private int styledCharacterCount;
        /// <summary>
        /// Style of the most recent span or marker; LayoutLines uses it as the newline style of the
        /// last line when no newline run supplied one.
        /// </summary>
        private ISpanStyle lastSpanStyle;
        private readonly IFontCache fontCache;
        private readonly FontLoader fontLoader;
        /// <summary>
        /// Rebuilt on every LayoutLines call; the first entry is a line that starts out empty at
        /// block offset 0.
        /// </summary>
        private readonly List<Line> lines;
        /// <summary>
        /// Runs built by AppendStyle and AppendMarkerStyle, in that order of calls;
        /// DisposeOrphanedRun treats membership here as ownership.
        /// </summary>
        private readonly List<Run> contentRuns;
        /// <summary>
        /// Runs of all lines in line order, each offset already including LineX and the line's
        /// baseline Y; rebuilt by UpdatePositionedRuns.
        /// </summary>
        private readonly List<PositionedRun> positionedRuns;

        private FlowDirection BaseFlowDirection => Style.FlowDirection.Value;

        private int BaseBidiLevel => BaseFlowDirection.ToBidiLevel();

        public float Width { get; set; }
        public int CharCount { get; set; }
        public float BoundsWidth { get; set; }
        public IBlockStyle Style { get; set; }
        public float Height { get; private set; }
        /// <summary>
        /// Widest line including its leading padding; concatenating 0 keeps Max from throwing when
        /// there are no lines and makes 0 the floor.
        /// </summary>
        public float OccupiedWidth => lines.Select((line, index) => this.LeadingPadding(index) + line.OccupiedWidth).Concat(new[] { 0f }).Max();
        /// <summary>
        /// For justified text the width runs from RenderingXOffset to Width; otherwise it is the
        /// widest line's render width plus its leading padding, floored at 0.
        /// </summary>
        public float RenderingWidth => Style.GetVisualJustification() == TextAlign.Justify ? Width - RenderingXOffset : lines.Select((line, index) => this.LeadingPadding(index) + line.RenderWidth).Concat(new[] { 0f }).Max();
        public float RenderingXOffset
        {
            get
            {
                switch (Style.GetVisualJustification() ?? TextAlign.Left)
                {
                    case TextAlign.Left:
                    case TextAlign.Justify:
                        // Smallest half-difference between occupied and rendered width, never
                        // above 0; e.g. occupied 100 and render width 104 give -2, shifting
                        // rendering left so overhanging glyphs stay visible.
                        return lines.Select(line => (line.OccupiedWidth - line.RenderWidth) / 2f).Concat(new[] { 0f }).Min();
                    case TextAlign.Center:
                        return (this.BoundsWidth - this.RenderingWidth) / 2f;
                    case TextAlign.Right:
                        // Right-aligned rendering starts after the unused bounds width, plus half
                        // of the smallest RenderSpacer among the lines.
                        return (this.BoundsWidth - this.RenderingWidth) + lines.Min(line => line.RenderSpacer) / 2f;
                }

                // Reached only for alignment values not handled above.
                return 0f;
            }
        }

        public CharDataRange Chars { get; }
        public int LineCount => this.lines.Count;
        public bool IsRightToLeft => this.BaseFlowDirection == FlowDirection.RightToLeft;
        public IReadOnlyList<Line> Lines => new ReadOnlyListWrapper<Line>(this.lines);
        public float BlockX { get; private set; }

        public LayoutBlock(IBlockStyle blockStyle, IFontCache fontCache, IColorFactory colorFactory, float scale, ScaleStyle scaleStyle, CharDataRange chars, FontLoader fontLoader, IBlockStyle themeStyle)
        {
            this.Chars = chars;
            // Starts equal to the character range's count but has a public setter, so SetMarker's
            // empty-block test uses whatever value it holds.
            this.CharCount = this.Chars.Count;
            // Block style is always scaled with ScaleStyle.Both regardless of the scaleStyle
            // argument; that argument is only stored.
            this.Style = BlockStyles.Scaled(blockStyle, scale, themeStyle, ScaleStyle.Both);
            this.fontCache = fontCache;
            this.colorFactory = colorFactory;
            this.scale = scale;
            this.scaleStyle = scaleStyle;
            this.fontLoader = fontLoader;
            this.lines = new List<Line>();
            this.contentRuns = new List<Run>();
            this.positionedRuns = new List<PositionedRun>();
        }

        public void Dispose()
        {
            this.DisposeLines();
            this.DisposeContentRuns();
        }

        /// <summary>
        /// Must come before AppendStyle calls: resets the span offset and adds the list-marker
        /// runs, so in contentRuns they precede all span runs.
        /// </summary>
        public void BeginSetStyle(ISpanStyle firstSpanStyle, int itemNumber, bool caretInBlock, Func<string, FlowDirection, ITextAnalysis> markerScriptAnalysisFactory)
        {
            this.styledCharacterCount = 0;
            this.SetMarker(firstSpanStyle, itemNumber, caretInBlock, markerScriptAnalysisFactory);
        }

        /// <summary>
        /// Covers block characters [styledCharacterCount, styledCharacterCount + spanLength) and
        /// cuts them first by intersecting bidi ranges, then by script ranges, then at '\r' and
        /// '\n'. For example, span 0..10 against bidi ranges 0..4 and 4..12 within one script range
        /// yields runs 0..4 and 4..10, each with a single bidi level and script.
        /// </summary>
        public void AppendStyle(ISpanStyle spanStyle, int spanLength)
        {
            var styleRange = new Range(this.styledCharacterCount, this.styledCharacterCount + spanLength);
            // Writes the block's text style factory onto the caller's span style object before
            // scaling.
            spanStyle.TextStyleFactory = Style.TextStyleFactory;
            // Local that hides the field of the same name: the span is scaled by the block scale
            // and stacked with the block's base span style.
            var scaleStyle = SpanStyles.Stacked(SpanStyles.Scaled(spanStyle, this.scale), this.Style.BaseSpanStyle);

            var intersectingBidiRanges = from r in this.Chars.BidiRanges
                                         where r.Intersects(styleRange)
                                         select r;

            foreach (var intersectingBidiRange in intersectingBidiRanges)
            {
                var subBidiRange = intersectingBidiRange.Intersect(styleRange);

                var intersectingScriptRanges = from r in this.Chars.ScriptRanges
                                               where r.Intersects(subBidiRange)
                                               select r;

                foreach (var s in intersectingScriptRanges)
                {
                    var finalRange = s.Intersect(subBidiRange);
                    // AddRunToLines recognizes a line break only when it arrives as a run of
                    // exactly one '\r' or '\n', which this split guarantees.
                    foreach (CharDataRange subChars in this.Chars.Sub(finalRange).Split(new[] { '\r', '\n' } /* Force Newline to be its own Run */))
                    {
                        contentRuns.Add(new Run(subChars, scaleStyle, this.fontCache, this.colorFactory, false, this.fontLoader));
                    }
                }
            }

            // Advances the offset so consecutive AppendStyle calls cover adjacent character
            // ranges.
            this.lastSpanStyle = spanStyle;
            this.styledCharacterCount += spanLength;
        }

        public void EndSetStyle()
        {
            this.styledCharacterCount = 0;
        }

        /// <summary>
        /// Order matters: UpdatePositionedRuns reads the lines and their heights that LayoutLines
        /// has just rebuilt.
        /// </summary>
        public void UpdateLayout(float desktopDpiHeight, int spaceBefore, int spaceAfter, bool wrap)
        {
            this.LayoutLines(desktopDpiHeight, spaceBefore, spaceAfter, wrap);
            this.UpdatePositionedRuns();
        }

        /// <summary>
        /// Get a proper font from a font face.
        /// </summary>
        public Font GetFont(FontFace fontFace)
        {
            return this.fontLoader.GetFontFromFontFace(fontFace);
        }

        /// <summary>
        /// Calculate general, line-independent X value for a given line
        /// </summary>
        public float LineX(int lineIndex)
        {
            // Unused horizontal space in the bounds. Example, left to right, BoundsWidth 200,
            // occupied 150, left padding 10: Left gives 10, Center gives 10 + (50 - 10) / 2 = 30,
            // Right gives 50.
            var blank = this.BoundsWidth - this.LineOccupiedWidth(lineIndex);
            var left = this.LeftPadding(lineIndex);
            var right = this.RightPadding(lineIndex);

            var lineX = blank;
            switch (this.Style.GetVisualJustification() ?? TextAlign.Left)
            {
                case TextAlign.Left:
                    lineX = left;
                    break;
                case TextAlign.Center:
                    lineX = left + (lineX - (this.IsRightToLeft ? right : left)) / 2f;
                    break;
                case TextAlign.Right:
                    lineX -= this.IsRightToLeft ? right : 0;
                    break;
                case TextAlign.Justify:
                    // Justified lines start at the left padding, except the last line of a
                    // right-to-left block, which is right-aligned inside the right padding.
                    lineX = this.IsRightToLeft && lineIndex == this.lines.Count - 1 ? lineX - right : left;
                    break;
            }

            // rendering always starts at the left of a line
            if (this.IsRightToLeft && lineIndex < this.lines.Count)
            {
                // The guard lets the method run for a line index that has not been laid out yet.
                lineX -= lines[lineIndex].TrailingWhitespaceWidth;
            }

            return lineX;
        }

        /// <summary>
        /// Returns a rectangle 1 wide in block coordinates. It uses the last positioned run whose
        /// block-relative character range contains the caret index, since the loop does not stop at
        /// the first match.
        /// </summary>
        public RectangleF CaretLayout(Caret caret)
        {
            var result = new RectangleF(PointF.Empty, new SizeF(1f, 0));

            PositionedRun positionSpanToRender = null;

            var index = caret.CharacterIndex;
            foreach (PositionedRun positionSpan in this.positionedRuns)
            {
                var begin = positionSpan.Run.Chars.Offset - this.Chars.Offset;
                var end = positionSpan.Run.Chars.Offset - this.Chars.Offset + positionSpan.Run.Chars.Count;
                if (index >= begin && index < end)
                {
                    positionSpanToRender = positionSpan;
                }
            }

            // Marker runs have no block characters, and some carets fall outside every run, so the
            // caret is placed at a line edge using the line's blank-caret metrics instead.
            if (positionSpanToRender == null || positionSpanToRender.Run.MarkerRun)
            {
                var lineIndex = 0;
                // With no line matching, the caret is trailing as long as any lines exist.
                var isTrailing = this.lines.Count > 0;
                for (var i = 0; i < this.lines.Count; i++)
                {
                    if (index >= this.lines[i].Chars.Offset - this.Chars.Offset && index < this.lines[i].Chars.Offset - this.Chars.Offset + this.lines[i].Chars.Count)
                    {
                        lineIndex = i;
                        break;
                    }
                    else if (index < this.lines[i].Chars.Offset - this.Chars.Offset)
                    {
                        // The index lies before line i, in a gap between lines, so a trailing
                        // caret goes to line i and a leading one to the previous line, with the
                        // side flipped.
                        lineIndex = caret.IsTrailing ? i : i - 1;
                        isTrailing = caret.IsTrailing == false;
                        break;
                    }
                }

                // An index at or past the block end always lands on the last line as trailing.
                if (index >= this.Chars.Count)
                {
                    lineIndex = this.lines.Count - 1;
                    isTrailing = true;
                }

                // The caret sits at LineX when its trailing flag equals the block's right-to-left
                // flag, otherwise at LineX plus the line width; e.g. a trailing caret in
                // left-to-right text goes to the line end.
                result.X = this.LineX(lineIndex) + (isTrailing == this.IsRightToLeft ? 0 : this.lines[lineIndex].Width);
                result.Y += this.lines[lineIndex].HeightOffset + this.lines[lineIndex].BlankCursorOffset;
                result.Height = this.lines[lineIndex].BlankCursorHeight;
            }
            else
            {
                // Makes the caret run-relative. Y moves from the run's top by FullAscent minus
                // Ascent plus YOffset, so sub- and superscript carets match their glyphs.
                var blockCaret = caret - (positionSpanToRender.Run.Chars.Offset - this.Chars.Offset);
                result.Location = PointF.Empty
                + (positionSpanToRender.LocationOffset
                + new SizeF(positionSpanToRender.Run.XForCaret(blockCaret),
                            positionSpanToRender.Run.FullAscent - positionSpanToRender.Run.Ascent + positionSpanToRender.Run.YOffset));
                result.Height = positionSpanToRender.Run.Height;
            }

            // Centers the caret on the position (half of width 1 is 0.5) and clamps X at 0.
            result.X = Math.Max(result.X - (result.Width / 2), 0);
            return result;
        }

        public float CalculateGlyphOffset(Caret caret, HitTestMetrics metrics)
        {
            // Interpolates linearly inside a hit-test cluster; e.g. length 2, width 20 and
            // EditIndex one past TextPosition give 10. A near-zero length × width (within 1e-5)
            // returns 0 instead of dividing.
            return FloatingPointHelper.Equal(metrics.Length * metrics.Width, 0, 1E-05) ?
                       0 :
                       ((float)(caret.EditIndex - metrics.TextPosition) / metrics.Length) * metrics.Width;
        }

        public Caret CaretForPoint(PointF point)
        {
            return this.CaretForPointOnLine(LineForY(point.Y), point.X);
        }

        /// <summary>
        /// Returns -1 when there are no lines. Gaps between lines follow the caret's trailing flag
        /// as in CaretLayout, and an index past every line maps to the last line.
        /// </summary>
        public int LineForCaret(Caret blockCaret)
        {
            if (lines.Count == 0)
            {
                return -1;
            }
            var i = 0;
            var absoluteBlockCaret = blockCaret.CharacterIndex;
            for (; i < lines.Count; i++)
            {
                if (absoluteBlockCaret >= lines[i].Chars.Offset - Chars.Offset && absoluteBlockCaret < lines[i].Chars.Offset - Chars.Offset + lines[i].Chars.Count)
                {
                    break;
                }
                else if (absoluteBlockCaret < lines[i].Chars.Offset - Chars.Offset)
                {
                    i = blockCaret.IsTrailing ? i : i - 1;
                    break;
                }
            }

            return i == lines.Count ? i - 1 : i;
        }

        public Caret CaretForPointOnLine(int lineIndex, int x)
        {
            return this.CaretForPointOnLine(lineIndex, (float)x);
        }

        public Caret HomeCaret(int lineIndex)
        {
            return new Caret(this.Lines[lineIndex].Chars.Range.Begin, 0);
        }

        public Caret EndCaret(int lineIndex)
        {
            return new Caret(this.Lines[lineIndex].Chars.Range.End, 0);
        }

        public void Draw(IRenderSurface renderSurface, float scale, float offsetWidth, float offsetHeight, bool shadow)
        {
            // Starts at the caller's offset; each run's offset is added and removed again in every
            // iteration, so run offsets never accumulate.
            var drawingOffset = new SizeF(offsetWidth, offsetHeight);

            var groupName = string.Empty;
            for (var i = 0; i < this.positionedRuns.Count; i++)
            {
                var positionSpan = this.positionedRuns[i];
                drawingOffset += positionSpan.LocationOffset;
                var run = positionSpan.Run;

                // Runs that carry an image are not painted here, and they leave groupName
                // unchanged.
                if (run.Image?.Image == null)
                {
                    var line = this.LineFromRun(run);
                    // The background covers the run's width and the full height of its line,
                    // starting at the line's top.
                    renderSurface.PaintBackground(run.Style.BackgroundColor, new RectangleF(new PointF(drawingOffset.Width, offsetHeight + line.HeightOffset), new SizeF(run.Width, line.Height)));

                    var prevRun = i > 0 ? this.positionedRuns[i - 1] : null;
                    var nextRun = this.positionedRuns.Count - 1 > i ? this.positionedRuns[i + 1] : null;

                    // Baseline: run top plus the full ascent, the run's sub/superscript offset and
                    // the line gap.
                    float baseY = drawingOffset.Height + run.FullAscent + run.YOffset + line.LineGap;

                    // Boxed runs join their neighbour on either side when it has the same BoxedId
                    // and is on the same line, so one box spans them.
                    if (!string.IsNullOrEmpty(run.Style.BoxedId))
                    {
                        renderSurface.PaintBoxedRectangle(new RectangleF(new PointF(drawingOffset.Width, baseY - run.Ascent), new SizeF(run.Width, run.Height)),
                                                          run.Style.BoxedBackColor,
                                                          run.Style.BoxedBorderColor,
                                                          run.Style.BoxedStyle,
                                                          this.ShouldMergeRuns(run, prevRun, line),
                                                          this.ShouldMergeRuns(run, nextRun, line));
                    }

                    // Each underlined or hyperlink run gets a fresh group key; runs with neither
                    // get an empty name.
                    var linkUnderlineGroupName = run.Style.Underlined || run.Style.IsHyperlink ? CommonUtils.GetUniqueKey() : string.Empty;

                    // When TrailingWhitespaceIndex is 0, the run reuses the previous run's group
                    // name instead of its fresh key.
                    if (run.Chars.TrailingWhitespaceIndex == 0 && !string.IsNullOrEmpty(linkUnderlineGroupName))
                    {
                        linkUnderlineGroupName = groupName;
                    }

                    // Carries this run's group name into the next iteration for the reuse check
                    // above.
                    groupName = linkUnderlineGroupName;

                    if (run.Chars.Visual)
                    {
                        // The shadow is drawn first at the shadow offset, and the offset is then
                        // removed so the main glyphs are drawn on top at the original position.
                        if (shadow && !run.Style.Shadow.IsNullOrNone())
                        {
                            var color = this.colorFactory.GetColor((Zaldaren.Model.Text.TextColor)run.Style.Shadow.Color);

                            drawingOffset += run.Style.Shadow.Offset;
                            renderSurface.DrawGlyphRun(drawingOffset.Width, baseY + run.Style.Shadow.Offset.Height, run.GlyphRun, run.GetGlyphRunDescription(), color, run.Style.Font.GdiFontName, string.Empty);
                            drawingOffset -= run.Style.Shadow.Offset;
                        }

                        renderSurface.DrawGlyphRun(drawingOffset.Width, baseY, run.GlyphRun, run.GetGlyphRunDescription(), run.Style.ForegroundColor, run.Style.Font.GdiFontName, linkUnderlineGroupName);
                    }

                    if (run.Style.Strikeout)
                    {
                        var strikethrough = run.GetStrikethrough();
                        renderSurface.DrawStrikethrough(drawingOffset.Width, baseY, ref strikethrough, run.Style.ForegroundColor, scale);
                    }

                    if (!string.IsNullOrEmpty(linkUnderlineGroupName))
                    {
                        var underlineInfo = run.GetUnderline();
                        // Hyperlinks without underlining still get an underline call, in
                        // transparent color, under their group name.
                        var color = run.Style.Underlined ? run.Style.ForegroundColor : Color.Transparent;
                        // For subscript runs the underline baseline drops the run's YOffset.
                        renderSurface.DrawUnderline(drawingOffset.Width, baseY - (run.Style.Elevation == Elevation.Subscript ? run.YOffset : 0), ref underlineInfo, color, scale, linkUnderlineGroupName);
                    }

                    if (!run.Style.WavyUnderlineColor.IsTransparent())
                    {
                        renderSurface.PaintWavyLine(run.Style.WavyUnderlineColor, new SizeF(drawingOffset.Width, baseY - run.Ascent), positionSpan.LocationOffset, scale, run.Width, run.Height);
                    }
                }

                drawingOffset -= positionSpan.LocationOffset;
            }
        }

        private Line LineFromRun(Run run)
        {
            // Marker runs hold no block characters, so they resolve to the line holding block
            // index 0; other runs use their block-relative start.
            return this.Lines[this.LineForCaret(new Caret(run.MarkerRun ? 0 : run.Chars.Offset - this.Chars.Offset, 0))];
        }

        private bool ShouldMergeRuns(Run currentRun, PositionedRun otherPositionedRun, Line currentLine)
        {
            // A missing neighbour never merges.
            return otherPositionedRun != null
                   && otherPositionedRun.Run.Style.BoxedId == currentRun.Style.BoxedId
                   && this.LineFromRun(otherPositionedRun.Run) == currentLine;
        }

        private void SetMarker(ISpanStyle firstSpanStyle, int itemNumber, bool caretInBlock, Func<string, FlowDirection, ITextAnalysis> markerScriptAnalysisFactory)
        {
            var listStyle = this.Style.ListStyle;
            // Blocks without a list style get no marker runs.
            if (listStyle == null || listStyle.IsNone)
            {
                return;
            }

            var listItem = listStyle.GetMarker(itemNumber, firstSpanStyle);

            var style = listItem.Style;

            var markerString = listItem.Style.StyleText(listItem.Text);

            // An empty block, or one starting with '\n', shows its marker only while the caret is
            // inside it; otherwise the marker text is cleared.
            if (this.CharCount == 0 || this.Chars.Chars[0] == '\n')
            {
                if (caretInBlock)
                {
                    // Alpha 85 of 255 draws the placeholder marker faded over its normal
                    // foreground color.
                    var tempSpanStyle = new SpanStyle { ForegroundColor = new Zaldaren.Model.Text.TextColor(Color.FromArgb(85, this.colorFactory.GetColor(style.ForegroundColor.Value))) };
                    style = SpanStyles.Stacked(tempSpanStyle, style);
                }
                else
                {
                    markerString = string.Empty;
                }
            }

            // After this, the marker text is at least the tab, even when the marker was cleared
            // above.
            markerString = markerString + "\t"; //Add Tab here so that we don't need a new run to shape it later

            if (markerString.Length == 0)
            {
                return;
            }

            // The marker text is analysed in the block's base flow direction, and its runs come
            // from that analysis rather than the block's characters.
            this.AppendMarkerStyle(style, markerScriptAnalysisFactory.Invoke(markerString, this.BaseFlowDirection));
        }

        private void AppendMarkerStyle(ISpanStyle spanStyle, ITextAnalysis markerScriptAnalysis)
        {
            var scaledSpanStyle = SpanStyles.Stacked(SpanStyles.Scaled(spanStyle, this.scale),
                                                     this.Style.BaseSpanStyle);

            foreach (var markerRange in markerScriptAnalysis.ScriptAnalyses.Keys)
            {
                // One marker run per script range of the marker analysis; the true flag keeps it
                // from being wrapped or hit-tested as content.
                contentRuns.Add(new Run(new CharDataRange(markerScriptAnalysis, markerRange), scaledSpanStyle, this.fontCache, this.colorFactory, true, this.fontLoader));
            }

            this.lastSpanStyle = spanStyle;
        }

        /// <summary>
        /// Stacks the lines vertically: each line's HeightOffset is its top, and its runs sit on
        /// its baseline, shifted right by LineX. Example: ascent 12, descent 4, gap 2 puts the
        /// first line's runs at Y 12 and the second line's top at 18.
        /// </summary>
        private void UpdatePositionedRuns()
        {
            this.positionedRuns.Clear();
            this.positionedRuns.Capacity = this.lines.Sum(l => l.Runs.Count);
            this.Height = 0;

            for (var i = 0; i < this.lines.Count; i++)
            {
                var line = this.lines[i];
                line.HeightOffset = this.Height;
                this.Height += line.Ascent;

                foreach (var positionedRun in line.Runs)
                {
                    this.positionedRuns.Add(new PositionedRun(positionedRun.LocationOffset + new SizeF(this.LineX(i), this.Height), positionedRun.Run));
                }

                this.Height += line.Descent;
                this.Height += line.LineGap;
            }
        }

        private float LineOccupiedWidth(int lineIndex)
        {
            // Index past the laid-out lines returns 0.
            if (lineIndex >= this.lines.Count) //not yet laid out, we should really not be asking
            {
                return 0;
            }
            return this.lines[lineIndex].OccupiedWidth;
        }

        /// <summary>
        /// In right-to-left blocks the leading margin is on the right, so left and right padding
        /// swap.
        /// </summary>
        private float LeftPadding(int lineIndex) => this.IsRightToLeft ? this.TrailingPadding() : this.LeadingPadding(lineIndex);

        private float RightPadding(int lineIndex) => this.IsRightToLeft ? this.LeadingPadding(lineIndex) : this.TrailingPadding();

        private Caret CaretForPointOnLine(int lineNumber, float x)
        {
            var line = this.lines[lineNumber];

            var lineX = this.LineX(lineNumber);
            // Block-relative start of the line; both branches of the conditional give the same
            // value.
            var leadingIndex = (line.Chars.Offset - this.Chars.Offset) == 0 ? 0 : line.Chars.Offset - this.Chars.Offset;

            // Blank lines and marker runs both return the line's start.
            if (line.IsEmpty) //blank
            {
                return new Caret(leadingIndex, 0);
            }


            var positionSpanRun = line.RunForX(x - lineX);

            if (positionSpanRun.Run.MarkerRun)
            {
                return new Caret(leadingIndex, 0);
            }

            // The run returns a run-relative caret, and adding the run's block-relative offset
            // makes it block-relative.
            return positionSpanRun.Run.CaretForX(x - lineX - positionSpanRun.LocationOffset.Width) + positionSpanRun.Run.Chars.Offset - this.Chars.Offset;
        }

        private int LineForY(float y)
        {
            for (var i = 0; i < this.lines.Count; i++)
            {
                y -= this.lines[i].Height;
                if (y < 0)
                {
                    return i;
                }
            }
            return this.lines.Count - 1;
        }

        /// <summary>
        /// Shapes and wraps the content runs into lines. Shaping takes the current line's glyph
        /// data and an x of leading padding plus current width, which TabScanner needs to place tab
        /// stops. A run that Shape splits goes back on the stack as pieces; the others are
        /// appended, with wrapping handled in AddRunToLines.
        /// </summary>
        private void LayoutLines(float desktopDpiHeight, int spaceBefore, int spaceAfter, bool wrap)
        {
            this.DisposeLines();
            var tabScanner = new TabScanner(this.Style);

            var currentLine = new Line(this.Chars.Sub(new Range(0, 0)), wrap); //create a blank first line;
            var availableWidth = this.AvailableWidth(this.lines.Count);
            lines.Add(currentLine);

            var contentStack = new Stack<Run>();
            //pushes an inverted list of runs so stack will pop off in the proper order.
            for (var i = this.contentRuns.Count - 1; 0 <= i; i--)
            {
                contentStack.Push(this.contentRuns[i]);
            }

            while (contentStack.Count != 0)
            {
                var run = contentStack.Pop();

                var splits = run.Shape(currentLine.GlyphData, this.LeadingPadding(this.lines.Count - 1) + currentLine.Width, tabScanner);
                if (splits == null)
                {
                    this.AddRunToLines(tabScanner, ref currentLine, run, ref availableWidth, wrap, contentStack.Count == 0);
                }
                else
                {
                    var runSplitsTotalCount = run.Chars.Count;
                    for (var i = splits.Count - 1; 0 <= i; i--)
                    {
                        // Splits are lengths, pushed from the end. A 10-character run split as [3,
                        // 7] pushes 3..10, then 0..3, so 0..3 pops first.
                        contentStack.Push(run.Sub(new Range(runSplitsTotalCount - splits[i], runSplitsTotalCount)));
                        runSplitsTotalCount -= splits[i];
                    }
                    // A run that was already a split piece is disposed here; original content runs
                    // stay owned by contentRuns.
                    if (DisposeOrphanedRun(run))
                    {
                        run.Dispose();
                    }
                }
            }

            //add any excess style to the last (empty) line
            if (currentLine.NewlineStyle == null)
            {
                currentLine.NewlineStyle = new LayoutSpanStyle(SpanStyles.Stacked(this.lastSpanStyle, this.Style.BaseSpanStyle), this.fontCache, this.colorFactory, this.fontLoader);
            }

            // Breaks the last line using its own leading padding and the next line's, with the
            // block's base bidi level and the orphan test deciding which dropped runs get
            // disposed.
            currentLine = currentLine.Break(availableWidth,
                                            this.LeadingPadding(this.lines.Count - 1),
                                            this.LeadingPadding(this.lines.Count),
                                            tabScanner,
                                            (byte)this.BaseBidiLevel,
                                            this.DisposeOrphanedRun);

            for (var i = 0; i < this.lines.Count; i++)
            {
                var lineSpacingBefore = 0;
                var lineSpacingAfter = 0;
                // Paragraph spacing goes only on the first line (before) and the last line
                // (after); a single line gets both.
                if (spaceBefore > 0 && i == 0)
                {
                    lineSpacingBefore = spaceBefore;
                }

                if (spaceAfter > 0 && i == this.lines.Count - 1)
                {
                    lineSpacingAfter = spaceAfter;
                }

                this.lines[i].FixHeight(desktopDpiHeight, this.Style, lineSpacingBefore, lineSpacingAfter);
                this.lines[i].Layout();
            }

            // Justify
            var visualJustification = this.Style.GetVisualJustification();
            if (visualJustification.HasValue && visualJustification.Value == TextAlign.Justify)
            {
                // The last line is left unjustified.
                for (var i = 0; i < this.lines.Count - 1; i++)
                {
                    this.lines[i].Justify(this.AvailableWidth(i));
                }
            }

            // Smallest line start X, capped at Width.
            this.BlockX = this.Width;
            for (var i = 0; i < this.lines.Count; i++)
            {
                this.BlockX = Math.Min(this.BlockX, LineX(i));
            }
        }

        private void AddRunToLines(TabScanner tabScanner, ref Line line, Run run, ref float availableWidth, bool wrap, bool lastRun)
        {
            //create a new line any time there is a newline
            if (run.Chars.Count == 1 && (run.Chars.Chars[0] == '\r' || run.Chars.Chars[0] == '\n'))
            {
                line.NewlineStyle = run.Style;

                run.ReleaseGlyphs();

                //return if excess is a block break, \r\n is klunky, but does happen
                if (run.Chars.Chars[0] == '\n')
                {
                    return;
                }

                line.Break(availableWidth,
                           this.LeadingPadding(this.lines.Count - 1),
                           this.LeadingPadding(this.lines.Count),
                           tabScanner,
                           (byte)this.BaseBidiLevel,
                           this.DisposeOrphanedRun);

                // Shapes the newline run at the broken line's end position; the result is not
                // used.
                run.Shape(line.GlyphData, this.LeadingPadding(this.lines.Count - 1) + line.Width, tabScanner);

                var lo = line.Chars.Count;
                // The next line starts empty, one character past the end of the current line's
                // block-relative range.
                var nextChars = this.Chars.Sub(new Range(lo + 1, lo + 1).Offset(line.Chars.Offset - this.Chars.Offset));

                line = new Line(nextChars, wrap);
                // Later lines use the margin, not the first-line indent.
                availableWidth = this.AvailableWidth(this.lines.Count);
                lines.Add(line);
                return;
            }

            line.Append(run);

            //Marker Runs don't get split
            if (run.MarkerRun)
            {
                return;
            }

            // Each Break returns the overflow as a new line, repeated until the current line fits.
            // On the final run, an empty overflow line is not added.
            while (line.OccupiedWidth > availableWidth)
            {
                line = line.Break(availableWidth,
                                  this.LeadingPadding(this.lines.Count - 1),
                                  this.LeadingPadding(this.lines.Count),
                                  tabScanner,
                                  (byte)this.BaseBidiLevel,
                                  this.DisposeOrphanedRun);

                if (lastRun && line.IsEmpty)
                {
                    break;
                }

                availableWidth = this.AvailableWidth(this.lines.Count);
                lines.Add(line);
            }
        }

        private bool DisposeOrphanedRun(Run run)
        {
            // True only for runs not in contentRuns, i.e. pieces from splitting, which nothing
            // else will dispose.
            return !this.contentRuns.Contains(run);
        }

        private float AvailableWidth(int lineIndex)
        {
            var leadingPadding = this.LeadingPadding(lineIndex);
            var trailingPadding = this.TrailingPadding();

            // Width minus both paddings, floored at 0; e.g. Width 300, leading 20, trailing 10
            // give 270.
            return Math.Max(this.Width - leadingPadding - trailingPadding, 0f);
        }

        private int LeadingPadding(int lineIndex)
        {
            float firstLineIndent = this.Style.FirstLineMargin ?? 0f;
            bool isList = this.Style.ListStyle != null && !this.Style.ListStyle.IsNone;
            var margin = this.Style.LeadingMargin ?? 0f;
            firstLineIndent = (firstLineIndent > margin && isList) ? margin : firstLineIndent;
            var padding = lineIndex == 0 ? Math.Max(firstLineIndent, 0f) : margin;

            return BlockStyleExtensions.IndentToPixels(padding);
        }

        private int TrailingPadding() => BlockStyleExtensions.IndentToPixels(this.Style.TrailingMargin.Value);

        private void DisposeLines()
        {
            // Split-off runs held by lines are disposed before the lines themselves; Except skips
            // the owned content runs.
            var contentSpansToDisposeofEarly = this.lines.SelectMany(l => l.Runs.Select(positionedRun => positionedRun.Run)).Except(this.contentRuns);
            foreach (var runToDispose in contentSpansToDisposeofEarly)
            {
                runToDispose.Dispose();
            }

            this.lines.ForEach(l => l.Dispose());
            this.lines.Clear();
        }

        private void DisposeContentRuns()
        {
            // Called only from Dispose, since content runs must survive repeated layouts.
            this.contentRuns.ForEach(run => run.Dispose());
            this.contentRuns.Clear();
        }
    }
}
