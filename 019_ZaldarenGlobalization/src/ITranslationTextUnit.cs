using System;
using Zaldaren.Text;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    /// <summary>
    /// A translatable text unit that both Word and XLIFF export and import can use.
    /// </summary>
    public interface ITranslationTextUnit : ITranslationUnit, 
        IWordTranslationUnit, // Word export support
        IXliffTranslationUnit // Xliff export support
    {
        string SourceDocument { get; }

        /// <summary>
        /// The Guid of the unit's translation node, which the Word export writes as the unit's id.
        /// </summary>
        Guid TranslationNodeGuid { get; }

        TranslationUnitFormat TranslationUnitFormat { get; }

        string FlattenedSourceDocument { get; }

        /// <summary>
        /// Original text to translate separated to paragraphs per line.
        /// </summary>
        string SourceText { get; }
        
        /// <summary>
        /// Source checksum. The same kind of value is passed to ShouldBeTranslatedForLanguage and
        /// to the parent's SetSourceCheckSumForAllLanguages.
        /// </summary>
        string SourceCheckSum { get; }
        
        /// <summary>
        /// Sets xliff document translation value and check if translation is valid.
        /// </summary>
        void SetTargetDocumentForLanguage(TranslationArgs args);

        /// <summary>
        /// Sets xliff TextTarget translation value and check if translation is valid.
        /// </summary>
        void SetTargetTextForLanguage(TranslationArgs args);

        /// <summary>
        /// Checks the validity of the string for translation
        /// </summary>
        /// <param name="language">The language.</param>
        bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum);

        /// <summary>
        /// Gets the localized text for a specific language.
        /// </summary>
        /// <param name="language">The language.</param>
        string GetLocalizedTextForLanguage(ILanguage language);
        
        /// <summary>
        /// Gets the localized document for a specific language.
        /// </summary>
        /// <param name="language">The language.</param>
        string GetLocalizedDocumentForLanguage(ILanguage language);
        
        /// <summary>
        /// Parameterless counterpart of ITranslatableStringParent.SetSourceCheckSumForAllLanguages.
        /// </summary>
        void SetSourceCheckSumForAllLanguages();
    }
}
