/*
 * Supplies the media units for a translation target; the language argument is optional and
 * defaults to null.
 */
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    public interface ITranslationMediaItemsProvider
    {
        IEnumerable<ITranslationMediaUnit> GetTranslationMediaItemsForTarget(TranslationTarget target, ILanguage language = null);
    }
}
