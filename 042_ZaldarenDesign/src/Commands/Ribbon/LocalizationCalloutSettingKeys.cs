/*
 * Setting keys for localization callouts and the credits usage banner; each key is the constant's
 * string value, so renaming a constant does not change the key.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public static class LocalizationCalloutSettingKeys
    {
        public const string LanguageSwitcher = "CalloutWindowLanguageSwitcher";
        public const string LanguageSwitcherPlg = "CalloutWindowLanguageSwitcherPlg";
        public const string VideoTranslation = "CalloutWindowVideoTranslation";
        public const string NovaCreditsUsageBanner = "BannerNovaCreditsUsage";
    }
}
