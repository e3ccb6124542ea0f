using System;
using System.Globalization;

namespace Zaldaren.Translation
{
    /// <summary>
    /// Compares cultures by the neutral culture (the language) they belong to, so en-US and en-GB
    /// match while en-US and de-DE do not.
    /// </summary>
    public static class CultureInfoExtensions
    {
        public static bool NeutralCulturesMatch(this CultureInfo cultureInfo, CultureInfo otherCultureInfo)
        {
            return string.Equals(GetNeutralCulture(cultureInfo).Name, GetNeutralCulture(otherCultureInfo).Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The culture's name in its own language.
        /// </summary>
        public static string DisplayNativeName(this CultureInfo cultureInfo) => cultureInfo.NativeName;

        /// <summary>
        /// The neutral culture (the language) the culture belongs to: "en" for en-GB.
        /// </summary>
        public static CultureInfo NeutralCulture(this CultureInfo cultureInfo) => GetNeutralCulture(cultureInfo);

        internal static CultureInfo GetNeutralCulture(CultureInfo cultureInfo)
        {
            // Walks up the parents until a neutral culture; the invariant culture is its own parent.
            while (!cultureInfo.IsNeutralCulture && !cultureInfo.Equals(CultureInfo.InvariantCulture))
            {
                cultureInfo = cultureInfo.Parent;
            }

            return cultureInfo;
        }
    }
}
