namespace Zaldaren.Analytics
{
    /// <summary>
    /// Canonical values for the <c>localization_experience</c> Mixpanel super property,
    /// so that dashboards can split cleanly by cohort.
    ///
    /// Mirrors existing Mixpanel terminology on purpose:
    /// <list type="bullet">
    ///   <item><term><see cref="Paid"/></term><description>Agency / expert user.</description></item>
    ///   <item><term><see cref="Nova"/></term><description>Pay-as-you-go via Nova credits.</description></item>
    ///   <item><term><see cref="Plg"/></term><description>Publishes in a non-English locale but has not opted in to Global Translation. PLG = product-led growth.</description></item>
    ///   <item><term><see cref="None"/></term><description>English-only or no localization context.</description></item>
    /// </list>
    /// </summary>
    public static class LocalizationExperiences
    {
        /// <summary>
        /// Values are case-sensitive; "PLG" is all upper case while the others use title case.
        /// </summary>
        public const string Paid = "Paid";
        public const string Nova = "Nova";
        public const string Plg = "PLG";
        /// <summary>
        /// Used for English-only or no localization context, so every session carries a value.
        /// </summary>
        public const string None = "None";
    }
}
