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
        /// <summary>The units the mobile app reads.</summary>
        MobileApp,
        /// <summary>The units of the published output.</summary>
        Output,
        Standard,
        Proofing,
        GenerateCaptions,
        LocalizationPlatform,
        Overlay,
        /// <summary>
        /// The names of slides, layouts and scenes only.
        /// </summary>
        Names,
        VideoLanguages,
        MachineTranslation,
        HumanTranslations,
        LocalizationLanguageKit,
        LocalizationSyncVerification,
        /// <summary>The units of a full course translation.</summary>
        Translation,
        AltText,
        NvdaScript,
        JawsScript,
        SnaViaAltTextScript
    }

    public static class TranslationTargetExtensions
    {
        /// <summary>
        /// True for the target that gathers units for the localization platform.
        /// </summary>
        public static bool IsLocalizationPlatformTarget(this TranslationTarget target) => target == TranslationTarget.LocalizationPlatform;
    }
}
