/*
 * Block view over a range of a shared StringContentBase. Text is cut from the content on each
 * read, and spans are built by filling the gaps between styled ranges with unstyled spans.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zaldaren.Text {
    public class StringBlock : BlockBase, IRangeBlock {
        private readonly StringContentBase content;
        private readonly Range range;
        private readonly IBlockStyle blockStyle;
        private readonly ISpanStyle endBlockSpanStyle;

        public StringBlock(StringContentBase content, Range range, IBlockStyle blockStyle, ISpanStyle endBlockSpanStyle) {
            this.content = content;
            this.range = range;
            this.blockStyle = blockStyle;
            this.endBlockSpanStyle = endBlockSpanStyle;
        }

        /// <summary>
        /// Returns None when the text already ends with a newline; otherwise it returns the stored
        /// end style, or None when that is null.
        /// </summary>
        public override ISpanStyle EndBlockSpanStyle { get { return Text.EndsWith("\n", System.StringComparison.Ordinal) ? SpanStyles.None : (endBlockSpanStyle ?? SpanStyles.None); } }

        Range IRangeBlock.Range { get { return range; } }

        public override int Length { get { return range.Length; } }
        public override string Text { get { return content.Substring(range); } }
        public override void AppendTextTo(StringBuilder stringBuilder) {
            stringBuilder.Append(Text);
        }

        /// <summary>
        /// Walks the style ranges in the order GetSpanStyles yields them and skips zero-length
        /// entries. For example, block [10,30) with styled [14,20) yields [10,14) None, [14,20)
        /// styled and [20,30) None.
        /// </summary>
        public override IEnumerable<ISpan> Spans {
            get {
                int pos = range.Begin;
                foreach (var pair in content.GetSpanStyles(range)) {
                    if (pair.Key.Length != 0) {
                        if (pos < pair.Key.Begin)
                            yield return new StringSpan(content, new Range(pos, pair.Key.Begin), SpanStyles.None);
                        yield return new StringSpan(content, pair.Key, pair.Value);
                        pos = pair.Key.End;
                    }
                }
                if (pos < range.End)
                    yield return new StringSpan(content, new Range(pos, range.End), SpanStyles.None);
            }
        }
        /// <summary>
        /// subRange is block-local and must lie within [0, Length]. It is shifted into content
        /// coordinates, so block [10,30) with sub [2,5) becomes [12,15). The block style is
        /// dropped, but the computed end style is kept.
        /// </summary>
        public override IBlock Sub(Range subRange) {
            if (subRange.Begin < 0) throw new System.ArgumentException();
            if (Length < subRange.End) throw new System.ArgumentException();

            return new StringBlock(content, subRange.Offset(range.Begin), BlockStyles.None, EndBlockSpanStyle);
        }

        public override IBlockStyle Style { get { return blockStyle; } }
    }
}
