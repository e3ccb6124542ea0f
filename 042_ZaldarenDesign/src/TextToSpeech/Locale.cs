/*
 * Maps a UI or document language to a text-to-speech locale. It prefers a match in a
 * caller-supplied list of available locales, then falls back to a small built-in table of UI
 * cultures, and finally to US English. Before matching, a lowercase alias table rewrites some
 * Chinese and German codes; matching then compares full culture names before neutral cultures.
 * Each instance keeps a voice culture code, its language name and a display name, which comes from
 * resource strings when the code is in the supported list. Equality compares all three strings,
 * while hashing uses only the code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.TextToSpeech;

public sealed class Locale : IEquatable<Locale>
{
    /// <summary>
    /// Only codes in this list get a localized display name from the resources in GetName; any
    /// other code keeps the language name it was given.
    /// </summary>
    private static readonly IEnumerable<string> SupportedCultureCodes = new List<string>
    {
        "arb",
        "ar-AE",
        "ca-ES",
        "cmn-CN",
        "cs-CZ",
        "cy-GB",
        "da-DK",
        "de-AT",
        "de-CH",
        "de-DE",
        "en-AU",
        "en-GB",
        "en-GB-WLS",
        "en-IE",
        "en-IN",
        "en-NZ",
        "en-SG",
        "en-US",
        "en-ZA",
        "es-ES",
        "es-MX",
        "es-US",
        "fi-FI",
        "fr-BE",
        "fr-CA",
        "fr-FR",
        "is-IS",
        "it-IT",
        "ja-JP",
        "ko-KR",
        "nb-NO",
        "nl-BE",
        "nl-NL",
        "pl-PL",
        "pt-BR",
        "pt-PT",
        "ro-RO",
        "ru-RU",
        "sv-SE",
        "tr-TR",
        "yue-CN"
    };
        
    private static readonly Locale DefaultLocale = new("en-US", "US English");

    /// <summary>
    /// TryGetUiCultureLocale scans this table linearly rather than by key. The "es" entry is
    /// reached either by an exact "es" name or through the neutral-culture pass.
    /// </summary>
    private static readonly IDictionary<CultureInfo, Locale> UiCultureToTextToSpeechLocale = new Dictionary<CultureInfo, Locale>
    {
        [CultureInfoFactory.GetCultureInfo("de-DE", true)] = new("de-DE", "German"),
        [CultureInfoFactory.GetCultureInfo("fr-FR", true)] = new("fr-FR", "French"),
        [CultureInfoFactory.GetCultureInfo("en-US", true)] = DefaultLocale,
        [CultureInfoFactory.GetCultureInfo("es", true)] = new("es-US", "US Spanish")
    };

    /// <summary>
    /// Keys are lowercase because lookups use language.Name.ToLowerInvariant(). For example,
    /// "zh-TW" becomes "yue-CN" and plain "de" becomes "de-DE".
    /// </summary>
    private static readonly Dictionary<string, string> CultureToTextToSpeechLocale = new()
    {
        {"zh-hans", "cmn-CN"},
        {"zh-cn", "cmn-CN"},
        {"zh-hant", "yue-CN"},
        {"zh-tw", "yue-CN"},
        {"de", "de-DE"}
    };

    private static bool TryGetUiCultureLocale(ILanguage language, out Locale locale)
    {
        // FirstOrDefault on the dictionary yields a default pair with a null Value when nothing
        // matches. That null lets ??= run the neutral-culture pass. The exact-name comparison here
        // is case-sensitive.
        locale = UiCultureToTextToSpeechLocale.FirstOrDefault(pair => pair.Key.Name.Equals(language.Name)).Value;
        locale ??= UiCultureToTextToSpeechLocale.FirstOrDefault(pair => pair.Key.NeutralCulture().Name.Equals(language.GetNeutralLanguage().Name)).Value;
        return locale != null;
    }

    private static string GetName(string cultureCode, string languageName)
    {
        if (!SupportedCultureCodes.Contains(cultureCode))
        {
            return languageName;
        }

        // Resource keys use underscores, so "en-GB-WLS" is looked up as "en_GB_WLS". A missing or
        // empty resource falls back to languageName.
        string name = Zaldaren.Properties.Resources.ResourceManager.GetString(cultureCode.Replace('-', '_'));
        return string.IsNullOrEmpty(name) ? languageName : name;
    }

    private static ILanguage GetSpeechLanguage(ILanguage language)
    {
        // Returns null when there is no alias, so callers write "?? language" to keep the original
        // language.
        if (!CultureToTextToSpeechLocale.TryGetValue(language.Name.ToLowerInvariant(), out string speechCultureCode))
        {
            return null;
        }

        return new Language(speechCultureCode);
    }

    /// <summary>
    /// Never returns null: it uses the UI-culture table first, then DefaultLocale.
    /// </summary>
    public static Locale FromLanguage(ILanguage language) => TryGetUiCultureLocale(language, out Locale locale) ? locale : DefaultLocale;

    public static Locale FromLanguage(ILanguage language, IList<Locale> locales)
    {
        ILanguage speechCultureInfo = GetSpeechLanguage(language) ?? language;
        // Tries the aliased culture name, case-insensitively, then its neutral culture, then the
        // UI table or default. When several locales match, their order in the list decides.
        return locales.FirstOrDefault(locale => locale.Culture.Name.EqualsIgnoreCase(speechCultureInfo.Name))
            ?? locales.FirstOrDefault(locale => locale.Culture.NeutralCulture().Name.EqualsIgnoreCase(speechCultureInfo.GetNeutralLanguage().Name))
            ?? FromLanguage(language);
    }

    /// <summary>
    /// The extra languageCode lets the caller pick one voice code among locales with the same
    /// culture. The first two checks compare against the unaliased language.Name. For "zh-TW",
    /// speechLanguageCode is "yue-CN": those checks need a Culture named zh-TW, and the third finds
    /// any locale whose LanguageCode is "yue-CN".
    /// </summary>
    public static Locale FromLanguage(ILanguage language, IList<Locale> locales, string languageCode)
    {
        if (!CultureToTextToSpeechLocale.TryGetValue(language.Name.ToLowerInvariant(), out string speechLanguageCode))
        {
            speechLanguageCode = language.Name;
        }
        ILanguage speechCultureInfo = GetSpeechLanguage(language) ?? language;
        return locales.FirstOrDefault(l => l.Culture.Name.EqualsIgnoreCase(language.Name) && l.LanguageCode == languageCode)
            ?? locales.FirstOrDefault(l => l.Culture.Name.EqualsIgnoreCase(language.Name) && l.LanguageCode == speechLanguageCode)
            ?? locales.FirstOrDefault(l => l.LanguageCode.EqualsIgnoreCase(speechLanguageCode))
            ?? locales.FirstOrDefault(l => l.Culture.NeutralCulture().Name.EqualsIgnoreCase(speechCultureInfo.GetNeutralLanguage().Name))
            ?? FromLanguage(language);
    }

    /// <summary>
    /// Uses the same matching as FromLanguage(language, locales) but only answers whether a match
    /// exists. A language matched by the UI table counts as supported even when locales is empty.
    /// </summary>
    public static bool IsSupportedLanguage(ILanguage language, IList<Locale> locales)
    {
        ILanguage speechCultureInfo = GetSpeechLanguage(language) ?? language;
        return locales.Any(locale => locale.Culture.Name.EqualsIgnoreCase(speechCultureInfo.Name))
            || locales.Any(locale => locale.Culture.NeutralCulture().Name.EqualsIgnoreCase(speechCultureInfo.GetNeutralLanguage().Name))
            || TryGetUiCultureLocale(language, out _);
    }
        
    internal string Name { get; }
    internal CultureInfo Culture { get; }
    private string LanguageName { get; }
    internal string LanguageCode { get; }

    public Locale(IVoice voice)
        : this(voice.LanguageCode, voice.LanguageName)
    {
    }

    public Locale(string cultureCode, string languageName)
    {
        Culture = CultureInfoFactory.GetCultureInfo(cultureCode, true);
        LanguageCode = cultureCode;
        LanguageName = languageName;
        Name = GetName(cultureCode, languageName);
    }

    /// <summary>
    /// True when VoiceExtensions.PreviewText returns anything other than an empty string for this
    /// locale's code.
    /// </summary>
    public bool HasPreview() => VoiceExtensions.PreviewText(LanguageCode, string.Empty) != string.Empty;

    public override bool Equals(object obj) => Equals(obj as Locale);

    public bool Equals(Locale other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;
        // Equal locales share LanguageCode, so GetHashCode stays consistent with this comparison.
        return LanguageCode == other.LanguageCode && LanguageName == other.LanguageName && Name == other.Name;
    }

    /// <summary>
    /// Locales are used as dictionary keys by LocalesAndVoicesProvider, which relies on this hash
    /// and Equals.
    /// </summary>
    public override int GetHashCode() => LanguageCode.GetHashCode(StringComparison.Ordinal);

    /// <summary>
    /// object.Equals(a, b) handles nulls on either side before calling the overridden Equals, so ==
    /// never throws on null.
    /// </summary>
    public static bool operator ==(Locale a, Locale b) => Equals(a, b);
    public static bool operator !=(Locale a, Locale b) => !(a == b);
}
