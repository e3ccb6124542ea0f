/*
 * Immutable paragraph record: the constructor copies a range's begin and end, a bounding
 * rectangle, the plain text and a formatted-text string into read-only fields, and the properties
 * return them unchanged.
 */
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Model
{
    public class ParagraphBlock : IParagraphBlock
    {
        private readonly int start;
        private readonly int end;
        private readonly Rectangle bounds;
        private readonly string text;
        private readonly string formattedText;

        public ParagraphBlock(Range range, Rectangle bounds, string text, string state)
        {
            this.start = range.Begin;
            this.end = range.End;
            this.bounds = bounds;
            this.text = text;
            // The constructor's state argument is what FormattedText later returns.
            this.formattedText = state;
        }

        public int Start { get { return this.start; } }

        public int End { get { return this.end; } }

        public Rectangle Bounds { get { return this.bounds; } }

        public string Text { get { return this.text; } }

        public string FormattedText { get { return this.formattedText; } }
    }
}
