/*
 * Declares a translatable unit with metadata and group ids that accepts translated text or
 * documents per language, returns localized content, and decides from a source checksum whether a
 * language needs translating.
 */
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Globalization;

public interface ILocalizableTranslationUnit : ITranslationUnitIdentity
{
    TranslationMetaData MetaData { get; }

    IEnumerable<string> GroupIds { get; }

    void SetTargetDocumentForLanguage(TranslationArgs args);
    
    void SetTargetTextForLanguage(TranslationArgs args);

    bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum);

    string GetLocalizedTextForLanguage(ILanguage language);

    string GetLocalizedDocumentForLanguage(ILanguage language);

    void SetSourceCheckSumForAllLanguages();

}
