/*
 * Gathers translation text and media units for a target from a provider, optionally limited to
 * given languages. It also lists units for reviewing one language and decides whether a single
 * unit is processed for a list of languages.
 */
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    public interface ITranslationItemProcessor
    {
        IEnumerable<ITranslationTextUnit> ProcessItems(TranslationTarget target, ITranslationItemsProvider translationItemsProvider, IEnumerable<ILanguage> languages = null);

        bool ShouldProcessItem(ITranslationTextUnit unit, IList<ILanguage> languages);

        IEnumerable<ITranslationTextUnit> ReviewItemsForLanguage(ILanguage language, ITranslationItemsProvider translationItemsProvider);

        IEnumerable<ITranslationMediaUnit> ProcessMedia(TranslationTarget target, ITranslationMediaItemsProvider translationItemsProvider, IEnumerable<ILanguage> languages = null);
    }
}
