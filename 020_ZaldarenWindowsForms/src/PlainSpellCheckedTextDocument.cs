/*
 * Document for the spell-checked pane that replaces the spell checker's own findings with the
 * pane's chosen range.
 */
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms
{
    internal class PlainSpellCheckedTextDocument : SpellCheckedDocument
    {
        private readonly PlainSpellCheckedTextPane provider;
        public PlainSpellCheckedTextDocument(IEditor editor, PlainSpellCheckedTextPane provider)
            : base(editor)
        {
            this.provider = provider;
        }

        protected override IContent CreateContent(IContent content, RangeMap<SpellCheckResult> results, Range suppressRange)
        {
            // Every position is reset to None, then only FocusedRange is marked as an error, and
            // no range is suppressed, so at most that one range is highlighted.
            results.Set(results.Domain, SpellCheckResult.None);
            results.Set(this.provider.FocusedRange, SpellCheckResult.SpellingError); //actual error
            suppressRange = Range.None;
            return new PlainSpellCheckedTextContent(content, results, suppressRange, provider);
        }
    }
}
