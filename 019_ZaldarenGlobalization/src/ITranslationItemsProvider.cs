/*
 * Supplies the text units for a translation target; the language argument is optional and defaults
 * to null.
 */
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    public interface ITranslationItemsProvider
    {
        IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language = null);
    }
}
