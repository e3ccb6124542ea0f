/*
 * Looks up localized strings by culture and name, with checks for validity, for a culture and for
 * a single string.
 */
using System.Globalization;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ILocalization
    {
        bool IsValid { get; }
        bool HasCulture(CultureInfo cultureInfo);
        bool HasLocalization(CultureInfo cultureInfo, string name);
        string GetLocalization(CultureInfo cultureInfo, string name);
    }
}
