using System.Globalization;

namespace Zaldaren.Translation;

/// <summary>
/// A language known by its ISO code ("fr-FR", "de"), described through its culture.
/// </summary>
public sealed class Language : ILanguage
{
    private readonly CultureInfo cultureInfo;

    /// <summary>
    /// The language of the invariant culture (no language).
    /// </summary>
    public static Language Invariant { get; } = new Language(CultureInfo.InvariantCulture.Name);

    public Language(string name)
    {
        this.Name = name;
        this.cultureInfo = CultureInfoFactory.GetCultureInfo(name, true);
    }

    public string Name { get; }

    public Formality Formality { get; set; }

    public string DisplayName => this.cultureInfo.DisplayName;

    public string DisplayNativeName => this.cultureInfo.DisplayNativeName();

    public string TwoLetterName => this.cultureInfo.TwoLetterISOLanguageName;

    public string ThreeLetterName => this.cultureInfo.ThreeLetterISOLanguageName;

    public CultureInfo CultureInfo => this.cultureInfo;

    public bool IsRightToLeft => this.cultureInfo.TextInfo.IsRightToLeft;

    public ILanguage GetNeutralLanguage() => new Language(CultureInfoExtensions.GetNeutralCulture(this.cultureInfo).Name);
}
