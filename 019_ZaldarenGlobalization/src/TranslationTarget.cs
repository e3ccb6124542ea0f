namespace Zaldaren.Globalization
{
    /// <summary>
    /// The destination that units are gathered for: XLIFF, Word, AI, HTML, or review.
    /// </summary>
    public enum TranslationTarget
    {
        Xliff,
        Word,
        Ai,
        Html,
        Review,
        Standard,
        Proofing,
        GenerateCaptions,
        LocalizationPlatform,
        Overlay,
        MachineTranslation,
        HumanTranslations,
        LocalizationLanguageKit,
        LocalizationSyncVerification
    }

    public static class TranslationTargetExtensions
    {
        /// <summary>
        /// True for the target that gathers units for the localization platform.
        /// </summary>
        public static bool IsLocalizationPlatformTarget(this TranslationTarget target) => target == TranslationTarget.LocalizationPlatform;
    }
}
