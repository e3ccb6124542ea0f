/*
 * Places a LayoutBlock at a location and at a character offset within the whole text. GetBounds
 * turns a character range into selection rectangles: one per selected piece of each run on each
 * line, plus a narrow box wherever the range covers the characters after a line's end.
 */
namespace Zaldaren.Text.Platform.DirectWrite
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    ///     This is a LayoutBlock which is performed at offset coordinates applied to all block layouts
    /// </summary>
    internal sealed class PositionedBlock
    {
        public PositionedBlock(SizeF locationOffset, int contentOffset, LayoutBlock block)
        {
            this.LocationOffset = locationOffset;
            this.ContentOffset = contentOffset;
            this.Block = block;
        }

        public SizeF LocationOffset { get; }

        public int ContentOffset { get; }

        public LayoutBlock Block { get; }

        public IEnumerable<RectangleF> GetBounds(Range range)
        {
            // The block's absolute character span; a range that misses it yields no rectangles.
            var layoutRange = new Range(this.ContentOffset, this.ContentOffset + this.Block.CharCount);
            if (!range.Intersects(layoutRange))
            {
                return Enumerable.Empty<RectangleF>();
            }

            var list = new List<RectangleF>();

            // Selection and run ranges are both shifted by -ContentOffset, so they compare in
            // block-relative terms.
            Range blockSelectionRange = range.Offset(-this.ContentOffset);
            // h is the top of the current line and grows by each line's height.
            float h = this.LocationOffset.Height;
            for (int lineIndex = 0; lineIndex < this.Block.Lines.Count; ++lineIndex)
            {
                Line line = this.Block.Lines[lineIndex];
                Range lineRange = line.Chars.Range.Offset(-this.ContentOffset);
                float w = this.LocationOffset.Width + this.Block.LineX(lineIndex);
                if (blockSelectionRange.Intersects(lineRange))
                {
                    foreach (PositionedRun positionedRun in line.Runs.Where(
                        r => !r.Run.MarkerRun && blockSelectionRange.Intersects(r.Run.Chars.Range.Offset(-this.ContentOffset))))
                    {
                        // selection range must start somewhere in this line, but may continue beyond the end of the line
                        // which is handled by the next loop, where whole lines are selected, up to intersection with this block
                        Range runSection = blockSelectionRange.Intersect(positionedRun.Run.Chars.Range.Offset(-this.ContentOffset))
                            .Offset(layoutRange.Begin - positionedRun.Run.Chars.Range.Begin);
                        // runSection is relative to the run's own start. For example,
                        // ContentOffset 100, run characters 105–110 and selection 107–120 give
                        // block ranges 5–10 and 7–20. Their intersection 7–10, shifted by 100 −
                        // 105, becomes 2–5, whose caret x values are the left and right edges.
                        float left = positionedRun.Run.XForCaret(new Caret(runSection.Begin, 0));
                        float right = positionedRun.Run.XForCaret(new Caret(runSection.End, 0));
                        list.Add(
                            new RectangleF(
                                new PointF(w + positionedRun.LocationOffset.Width + left, h),
                                new SizeF(right - left, line.Height)));
                    }
                }

                // The trailing span runs from this line's end to the next line's start, or one
                // character past the end on the last line, so it covers the characters between
                // lines.
                int end = lineIndex < this.Block.Lines.Count - 1
                              ? this.Block.Lines[lineIndex + 1]
                                  .Chars.Offset
                              : line.Chars.Range.End + 1;

                Range trailingRange = new Range(line.Chars.Range.End, end).Offset(-this.ContentOffset);
                if (trailingRange.Length > 0 && blockSelectionRange.Intersects(trailingRange))
                {
                    // Newlines have some width when selected
                    float newlineWidth = line.Height / 5;
                    float newlineLeft = this.Block.IsRightToLeft ? -newlineWidth : line.Width;
                    list.Add(
                        new RectangleF(
                            new PointF(w + newlineLeft, h),
                            new SizeF(newlineWidth, line.Height)));
                }

                h += line.Height;
            }

            return list;
        }
    }
}
