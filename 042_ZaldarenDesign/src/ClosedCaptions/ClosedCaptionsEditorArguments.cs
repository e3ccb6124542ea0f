/*
 * Carries the settings for starting the captions editor and finds the file for a language.
 * FileForLanguage treats the file with an empty or null Culture as the primary one and falls back
 * to it for any language without its own file. ToCommandLineArguments copies the culture, media
 * type and paths of each file, the language names, the current UI culture, the font settings and
 * this process's id into Zaldaren.ClosedCaptions.ClosedCaptionsEditorArguments. MediaAsset,
 * ReturnCode and HasBeenImportedFromFile are not passed on.
 */
using System.Linq;
using Zaldaren.Translation;

namespace Zaldaren.Design.ClosedCaptions
{
    /// <summary>
    ///     Holds the settings used to invoke the captions editor
    /// </summary>
    public sealed class ClosedCaptionsEditorArguments
    {
        #region Constructors

        public ClosedCaptionsEditorArguments(
            ClosedCaptionsEditorFile[] files,
            ILanguage primaryLanguage,
            ILanguage displayLanguage,
            ILanguage[] languages,
            string captionsFontFamily,
            int? captionsFontScalingPercentage)
        {
            Files = files;
            CaptionsFontFamily = captionsFontFamily;
            CaptionsFontScalingPercentage = captionsFontScalingPercentage;
            PrimaryLanguage = primaryLanguage;
            DisplayLanguage = displayLanguage;
            Languages = languages;
        }

        #endregion

        #region Public properties

        public ClosedCaptionsEditorFile[] Files { get; }

        public ILanguage PrimaryLanguage { get; }
        public ILanguage DisplayLanguage { get; }
        public ILanguage[] Languages { get; }

        public string CaptionsFontFamily { get; }

        public int? CaptionsFontScalingPercentage { get; }

        public ClosedCaptionsEditorFile PrimaryLanguageFile =>
            Files.FirstOrDefault(file => string.IsNullOrEmpty(file.Culture));

        /// <summary>
        ///     Caption file for the selected captions section, falling back to the primary language file.
        /// </summary>
        public ClosedCaptionsEditorFile FileForLanguage(ILanguage language)
        {
            // A null language gets the primary file, which is itself null when no file has an
            // empty or null Culture.
            if (language == null) return PrimaryLanguageFile;
            if (IsPrimaryLanguage(language)) return PrimaryLanguageFile;
            // Cultures are matched case-insensitively, so "fr-FR" finds a file with Culture
            // "FR-fr". An unmatched language falls back to the primary file, not null.
            return Files.FirstOrDefault(file => string.Equals(file.Culture, language.Name,
                       System.StringComparison.OrdinalIgnoreCase)) ??
                   PrimaryLanguageFile;
        }

        /// <summary>
        /// The editor process's command line: these arguments in the editor's own form (languages
        /// by name, this process as its parent), written to a file whose quoted path is returned.
        /// </summary>
        public string ToCommandLineArguments() =>
            new Zaldaren.ClosedCaptions.ClosedCaptionsEditorArguments(
                Files.Select(file => new Zaldaren.ClosedCaptions.ClosedCaptionsEditorFile(file.Culture, file.MediaType, file.MediaInputPath,
                    file.OriginalMediaFileName, file.ClosedCaptionsOutputPath, file.ClosedCaptionsInputPath, file.ClosedCaptionsImportPath)).ToArray(),
                PrimaryLanguage?.Name,
                DisplayLanguage?.Name,
                Languages?.Select(language => language.Name).ToArray(),
                System.Globalization.CultureInfo.CurrentUICulture.Name,
                CaptionsFontFamily,
                CaptionsFontScalingPercentage,
                System.Diagnostics.Process.GetCurrentProcess().Id,
                null, null, null, null).ToCommandLineArguments();

        /// <summary>
        /// Without a PrimaryLanguage this is false, so every language is looked up by culture
        /// instead.
        /// </summary>
        private bool IsPrimaryLanguage(ILanguage language)
        {
            return PrimaryLanguage != null &&
                   string.Equals(PrimaryLanguage.Name, language.Name, System.StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
