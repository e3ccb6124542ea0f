using System.Linq;
using System.Globalization;
using Zaldaren.Translation;
using System.Collections.Generic;

namespace Zaldaren.Design.TextToSpeech;

internal static class CultureInfoExtensions
{
	/// <summary>
	/// Fallback voice locale whenever no other match exists.
	/// </summary>
	private static readonly Locale DefaultLocale = new("en-US", "US English");

	// Amazon Polly and Microsoft Azure TTS both give Arabic voices as their first voice, which Zaldaren then defaults to by default
	// The only other language where the first listed voice could lead to weirdness is Chinese
	// Google's TTS API does not do that since it uses a different language code depending on locale.
	private static readonly IDictionary<CultureInfo, Locale> UiCultureToTextToSpeechLocale = new Dictionary<CultureInfo, Locale>
	{
		[CultureInfoFactory.GetCultureInfo("de-DE", true)!] = new("de-DE", "German"),
		[CultureInfoFactory.GetCultureInfo("fr-FR", true)!] = new("fr-FR", "French"),
		[CultureInfoFactory.GetCultureInfo("en-US", true)!] = DefaultLocale,
		[CultureInfoFactory.GetCultureInfo("es", true)!] = new("es-US", "US Spanish")
	};
	
	/// <summary>
	/// Chinese script and region names map to spoken language codes: simplified Chinese to
	/// Mandarin, traditional to Cantonese.
	/// </summary>
	private static readonly Dictionary<string, string> CultureToTextToSpeechLocale = new()
	{
		{ "zh-Hans", "cmn-CN" },
		{ "zh-CN", "cmn-CN" },
		{ "zh-Hant", "yue-CN" },
		{ "zh-TW", "yue-CN" },
		{ "de", "de-DE" }
	};

	public static Locale ToLocale(this CultureInfo cultureInfo)
	{
		return TryGetUiCultureLocale(cultureInfo, out var locale)
			? locale!
			: DefaultLocale;
	}

	/// <summary>
	/// Order: exact speech culture, then same neutral language, then the UI culture mapping, then
	/// US English.
	/// </summary>
	public static Locale ToLocale(this CultureInfo cultureInfo, IList<Locale> locales)
	{
		var speechCultureInfo = cultureInfo.GetSpeechCultureInfo() ?? cultureInfo;

		//First try to match the locale by looking for an exact match, then fall back to neutral language if necessary.
		return locales.FirstOrDefault(locale => locale.Culture.Equals(speechCultureInfo)) ?? 
		       locales.FirstOrDefault(locale => locale.Culture.NeutralCulture().Equals(speechCultureInfo.NeutralCulture())) ?? 
		       cultureInfo.ToLocale();
	}
	
	/// <summary>
	/// The explicit language code wins over the mapped speech code, and only for locales of exactly
	/// the same culture name.
	/// </summary>
	public static Locale ToLocale(this CultureInfo cultureInfo, IList<Locale> locales, string languageCode)
	{
		if (!CultureToTextToSpeechLocale.TryGetValue(cultureInfo.Name, out var speechLanguageCode))
			speechLanguageCode = cultureInfo.Name;

		var speechCultureInfo = cultureInfo.GetSpeechCultureInfo() ?? cultureInfo;

		// First, try to find all locales matching the culture.
		// Then find the locale matching the languageCode - if any.
		// Fallback to neutral culture with any language code, including fallback to US
		return locales.FirstOrDefault(l => l.Culture.Name == cultureInfo.Name && l.LanguageCode == languageCode) ??
		       locales.FirstOrDefault(l => l.Culture.Name == cultureInfo.Name && l.LanguageCode == speechLanguageCode) ??
		       locales.FirstOrDefault(l => l.LanguageCode == speechLanguageCode) ??
		       locales.FirstOrDefault(l => l.Culture.NeutralCulture().Equals(speechCultureInfo.NeutralCulture())) ??
		       cultureInfo.ToLocale();
	}

	private static CultureInfo? GetSpeechCultureInfo(this CultureInfo cultureInfo)
	{
		if (!CultureToTextToSpeechLocale.TryGetValue(cultureInfo.Name, out var languageCode))
			return null;

		return CultureInfoFactory.GetCultureInfo(languageCode, false);
	}

	// We are moving away from requiring publishing TextToSpeech modules for all languages as has historically been required
	// This is just a temporary solution until we have deactivated any translations that are not supported by player modules
	public static bool IsSupportedByTts(this CultureInfo cultureInfo, IList<Locale> locales)
	{
		// Supported when a voice shares the speech culture or its neutral language, or when the
		// culture maps to one of the UI voice locales even with no voice present.
		var speechCultureInfo = cultureInfo;

		if (CultureToTextToSpeechLocale.TryGetValue(cultureInfo.Name, out var languageCode))
			speechCultureInfo = CultureInfoFactory.GetCultureInfo(languageCode, false)!;

		if (locales.Any(locale => locale.Culture.Equals(speechCultureInfo) || locale.Culture.NeutralCulture().Equals(speechCultureInfo.NeutralCulture())))
			return true;

		if (TryGetUiCultureLocale(cultureInfo, out _))
			return true;

		return false;
	}

	/// <summary>
	/// Match project/UI culture to TTS locale list. Tries exact match first, then same neutral language
	/// so regional English (en-AU, en-CA, …) and Spanish variants map to default en-US / es-* TTS when needed.
	/// </summary>
	private static bool TryGetUiCultureLocale(CultureInfo cultureInfo, out Locale? locale)
	{
		// The dictionary has only four entries, so the linear scans cost little; the exact match
		// is tried before the neutral-language match.
		locale = UiCultureToTextToSpeechLocale.FirstOrDefault(pair => pair.Key.Equals(cultureInfo)).Value;
		if (locale is null)
		{
			locale = UiCultureToTextToSpeechLocale.FirstOrDefault(
				pair => pair.Key.NeutralCulturesMatch(cultureInfo)).Value;
		}

		return locale is not null;
	}
}
