/*
 * Presents a range of a StringContentBase's text as a span with one fixed style, reading the text
 * through the content's Substring on each request.
 */
using System;

namespace Zaldaren.Text {
    public class StringSpan : SpanBase {
        private readonly StringContentBase content;
        private readonly Range range;
        private readonly ISpanStyle style;

        /// <summary>
        /// The range must lie within the content, and the style must not be null.
        /// </summary>
        public StringSpan(StringContentBase content, Range range, ISpanStyle style) {
            if (range.Begin < 0) throw new ArgumentException();
            if (content.Length < range.End) throw new ArgumentException();
            if (style == null) throw new ArgumentNullException();

            this.content = content;
            this.range = range;
            this.style = style;
        }

        public override int Length {
            get { return range.Length; }
        }

        public override string Text {
            get { return content.Substring(range); }
        }

        public override ISpanStyle Style {
            get { return style; }
        }

        /// <summary>
        /// subRange is relative to this span, so it is shifted into content positions and
        /// intersected with this span's range. A span over 10 to 20 given Sub of 2 to 5 covers 12
        /// to 15.
        /// </summary>
        public override ISpan Sub(Range subRange) {
            if (subRange.Begin < 0) throw new ArgumentException();
            if (Length < subRange.End) throw new ArgumentException();
            return new StringSpan(content, range.Intersect(subRange.Offset(this.range.Begin)), style);
        }
    }
}
