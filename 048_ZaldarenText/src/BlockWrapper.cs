/*
 * Wraps another block and passes each overridden block member (text, length, spans, style,
 * end-of-block span style and appending text) straight to it, so a subclass can replace single
 * members and reach the wrapped block through Inner.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zaldaren.Text
{
    public class BlockWrapper : BlockBase
    {
        private readonly IBlock inner;

        public BlockWrapper(IBlock inner)
        {
            // Rejecting null here lets every forwarding member use Inner without a check.
            if (inner == null)
            {
                throw new ArgumentNullException("inner");
            }
            
            this.inner = inner;
        }

        protected IBlock Inner
        {
            get { return inner; }
        }

        #region Implementation of IBlock

        public override ISpanStyle EndBlockSpanStyle
        {
            get { return Inner.EndBlockSpanStyle; }
        }

        public override int Length
        {
            get { return Inner.Length; }
        }

        public override string Text
        {
            get { return Inner.Text; }
        }

        public override void AppendTextTo(StringBuilder stringBuilder)
        {
            Inner.AppendTextTo(stringBuilder);
        }

        public override IEnumerable<ISpan> Spans
        {
            get { return Inner.Spans; }
        }

        public override IBlockStyle Style
        {
            get { return Inner.Style; }
        }

        #endregion
    }
}
