using System.Globalization;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// Exposes a few culture names behind ICultureInfo so tests can substitute them.
/// </summary>
internal sealed class CultureInfoWrapper : ICultureInfo
{
    private readonly CultureInfo cultureInfo;

    public CultureInfoWrapper(CultureInfo cultureInfo) => this.cultureInfo = cultureInfo;

    public string Name => cultureInfo.Name;

    public string DisplayName => cultureInfo.DisplayName;

    public string NativeName => cultureInfo.NativeName;

    public string TwoLetterIsoLanguageName => cultureInfo.TwoLetterISOLanguageName;
}
