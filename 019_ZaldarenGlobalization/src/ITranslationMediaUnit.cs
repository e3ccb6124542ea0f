/*
 * A media item in translation: its display name, source file and transcript segments. It has
 * setters for the source transcript, for per-language results and for marking it untranslatable,
 * plus a check of whether it needs translating for a language.
 */
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Globalization
{
    public interface ITranslationMediaUnit
    {
        string DisplayName { get; }
        string SourceFile { get; }

        /// <summary>
        /// Nullable, so null is a third state alongside true and false.
        /// </summary>
        bool? IsTranslatable { get; }
        
        List<MediaTranslationTranscriptSegment> Transcript { get; }

        void SetSourceMediaTranscript(List<MediaTranslationTranscriptSegment> transcript);
        void SetTargetMediaForLanguage(ILanguage language, MediaTranslationTranscriptResult mediaTranslationTranscript);
        void SetTargetMediaIsNotTranslatable();

        /// <summary>
        /// Checks the validity of the string for translation
        /// </summary>
        /// <param name="language">The language.</param>
        bool ShouldMediaBeTranslatedForLanguage(ILanguage language);
    }
}
