/*
 * Spell-checked document whose CreateContent wraps content in PlainTextContent, passing the format
 * provider down so that blocks and spans use its defaults.
 */
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms
{
    internal class PlainTextDocument : SpellCheckedDocument
    {
        private readonly ITextBaseFormatProvider provider;
        public PlainTextDocument(IEditor editor, ITextBaseFormatProvider provider)
            : base(editor)
        {
            this.provider = provider;
        }

        protected override IContent CreateContent(IContent content, RangeMap<SpellCheckResult> results, Range suppressRange)
        {
            return new PlainTextContent(content, results, suppressRange, provider);
        }
    }
}
