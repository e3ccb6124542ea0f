/*
 * Builds Translations from a writer and a content provider. The second overload also takes a
 * target language.
 */
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Translation;

namespace Zaldaren.Player;

public interface ITranslationsJsonBuilder
{
    Translations Build(IPlayerWriter writer, IPlayerContentProvider contentProvider);
    Translations Build(IPlayerWriter writer, IPlayerContentProvider contentProvider, ILanguage targetLanguage);
}
