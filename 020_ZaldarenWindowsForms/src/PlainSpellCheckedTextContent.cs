/*
 * Builds the content layer for the spell-checked pane. Each block of the wrapped content becomes a
 * PlainSpellCheckedTextBlock, with the pane passed on as that block's format provider.
 */
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms
{
    internal class PlainSpellCheckedTextContent : SpellCheckedContent
    {
        private readonly PlainSpellCheckedTextPane provider;
        public PlainSpellCheckedTextContent(IContent inner, RangeMap<SpellCheckResult> results, Range suppressRange, PlainSpellCheckedTextPane provider)
            : base(inner, results, suppressRange)
        {
            this.provider = provider;
        }

        protected override IBlock GetBlock(IBlock inner, RangeMap<SpellCheckResult> results, Range suppressRange, int offset)
        {
            return new PlainSpellCheckedTextBlock(inner, results, suppressRange, offset, provider);
        }
    }
}
