using System.Globalization;

namespace Zaldaren.Translation;

/// <summary>
/// The read-only, cached culture for a language tag. Strict lookups throw a
/// CultureNotFoundException for a tag no culture is known by; others give null. No tag gives the
/// invariant culture.
/// </summary>
public static class CultureInfoFactory
{
    public static CultureInfo GetCultureInfo(string name = "", bool strict = true)
    {
        try
        {
            return CultureInfo.GetCultureInfo(name);
        }
        catch (CultureNotFoundException) when (!strict)
        {
            return null;
        }
    }
}
