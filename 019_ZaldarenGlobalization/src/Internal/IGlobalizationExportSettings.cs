/*
 * Settings that the export and import flows use: player language, the default XLIFF conformance
 * level, the Word column and table choices, the last file names and import type, and the
 * languages. A second, public interface exposes only the current player language.
 */
using System.Globalization;
using Zaldaren.Globalization.Internal.Xliff;
using Zaldaren.Translation;

namespace Zaldaren.Globalization.Internal
{
    internal interface IGlobalizationExportSettings
    {
        CultureInfo CurrentPlayerLanguage { get; }
        XliffVersion DefaultConformanceLevel { get; set; }

        bool WordIncludeOriginalTextColumn { get; set; }

        bool WordExportSingleTable { get; set; }

        string LastXliffTranslationExportFileName { get; set; }

        string LastWordTranslationExportFileName { get; set; }
        /// <summary>
        /// These two are set-only through this interface, so they cannot be read back from it.
        /// </summary>
        string LastImportFileName { set; }
        TranslationType LastImportTranslationType { set; }

        ILanguages Languages { get; }
    }

    public interface IGlobalizationPlayerLanguageProvider
    {
        CultureInfo CurrentPlayerLanguage { get; }
    }
}
