/*
 * Wraps document content so that every block it hands out is a PlainTextBlock using the given
 * format provider. It is the link between PlainTextDocument and PlainTextBlock.
 */
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms
{
    internal class PlainTextContent : SpellCheckedContent
    {
        private readonly ITextBaseFormatProvider provider;
        public PlainTextContent(IContent inner, RangeMap<SpellCheckResult> results, Range suppressRange, ITextBaseFormatProvider provider)
            : base(inner, results, suppressRange)
        {
            this.provider = provider;
        }

        protected override IBlock GetBlock(IBlock inner, RangeMap<SpellCheckResult> results, Range suppressRange, int offset)
        {
            return new PlainTextBlock(inner, results, suppressRange, offset, provider);
        }
    }
}
