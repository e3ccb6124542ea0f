/*
 * A block with no spans and no text: Length is 0, Text is empty and AppendTextTo writes nothing,
 * while the block style and end-of-block style passed in are kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zaldaren.Text
{
    public class EmptyBlock : BlockBase
    {
        private readonly IBlockStyle blockStyle;
        private readonly ISpanStyle endBlockSpanStyle;

        public EmptyBlock(IBlockStyle blockStyle, ISpanStyle endBlockSpanStyle)
        {
            this.blockStyle = blockStyle;
            this.endBlockSpanStyle = endBlockSpanStyle;
        }

        public override IEnumerable<ISpan> Spans => Enumerable.Empty<ISpan>();

        public override IBlockStyle Style => this.blockStyle;

        /// <summary>
        /// A null end style becomes SpanStyles.None, so callers always get a non-null end style;
        /// Style is returned exactly as given.
        /// </summary>
        public override ISpanStyle EndBlockSpanStyle => this.endBlockSpanStyle ?? SpanStyles.None;

        public override int Length => 0;

        public override string Text => string.Empty;

        public override void AppendTextTo(StringBuilder stringBuilder)
        {
        }
    }
}
