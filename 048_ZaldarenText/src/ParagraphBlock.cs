/*
 * Immutable record of one laid-out paragraph: its character span, bounding rectangle, plain text
 * and formatted text, captured once in the constructor and exposed read-only.
 */
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
    public class ParagraphBlock : IParagraphBlock
    {
        private readonly int start;
        private readonly int end;
        private readonly Rectangle bounds;
        private readonly string text;
        private readonly string formattedText;

        public ParagraphBlock(Range range,
            Rectangle bounds,
            string text,
            string state)
        {
            // Range orders its two ends on construction, so Start is never greater than End.
            start = range.Begin;
            end = range.End;
            this.bounds = bounds;
            this.text = text;
            formattedText = state;
        }


        public int Start => start;

        public int End => end;

        public Rectangle Bounds => bounds;

        public string Text => text;

        public string FormattedText => formattedText;
    }
}
