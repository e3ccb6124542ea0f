/*
 * Flags for what shaped a satisfaction rating; for example, TranslationAccuracy | Performance = 1
 * + 16 = 17.
 */
using System;

namespace Zaldaren.Design.Localization.ViewModel
{
    [Flags]
    public enum LocalizationCsatRatingFactor
    {
        None = 0,
        TranslationAccuracy = 1 << 0,
        ConfidenceInQuality = 1 << 1,
        LocaleSpecificCustomization = 1 << 2,
        MediaTranslations = 1 << 3,
        Performance = 1 << 4,
        Integrations = 1 << 5,
        Other = 1 << 6
    }
}
