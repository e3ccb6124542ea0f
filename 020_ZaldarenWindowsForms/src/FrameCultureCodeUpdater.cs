/*
 * Converts language codes from the older v1 scheme into the locale-style v2 codes.
 * V1StringToV2String parses a v1 string into FrameCultureCodesV1 with V1StringToEnum, then turns
 * the enum into the v2 string with GetV2Code. Both steps throw ArgumentOutOfRangeException for any
 * value they do not list. UpdateV2String rewrites three stored v2 codes into their current form by
 * routing through GetV2Code, so the enum-to-string switch remains the one place that defines the
 * new strings.
 */
namespace Zaldaren.Windows.Forms
{
  public static class FrameCultureCodeUpdater
  {
    /// <summary>
    /// Matches the v1 code exactly and case-sensitively: "EN" and "en-US" match nothing and reach
    /// the throw. So does null, since a switch on a null string matches no case. Several v1 codes
    /// differ from the standard codes they resemble, so read each entry as written.
    /// </summary>
    static FrameCultureCodesV1 V1StringToEnum(string v1LanguageCode)
    {
      switch (v1LanguageCode)
      {
        case "ar":
          return FrameCultureCodesV1.Arabic;
        // "cs" maps to ChineseSimplified and "cz" to Czech; swapping them would make stored "cs"
        // values resolve to a different language.
        case "cs":
          return FrameCultureCodesV1.ChineseSimplified;
        case "ct":
          return FrameCultureCodesV1.ChineseTraditional;
        case "cz":
          return FrameCultureCodesV1.Czech;
        case "da":
          return FrameCultureCodesV1.Danish;
        // "du" for Dutch, "ge" for German, "po" for Portuguese and "sp" for Spanish are v1
        // spellings; the standard codes "nl", "de", "pt" and "es" are not listed here and throw.
        case "du":
          return FrameCultureCodesV1.Dutch;
        case "en":
          return FrameCultureCodesV1.English;
        case "fi":
          return FrameCultureCodesV1.Finnish;
        case "fr":
          return FrameCultureCodesV1.French;
        // Some v1 codes carry a region, namely "fr-CA", "pt-PT", "fa-AF" and "es-MX", and they are
        // matched as whole strings.
        case "fr-CA":
          return FrameCultureCodesV1.FrenchCanadian;
        case "ge":
          return FrameCultureCodesV1.German;
        case "el":
          return FrameCultureCodesV1.Greek;
        case "he":
          return FrameCultureCodesV1.Hebrew;
        case "hi":
          return FrameCultureCodesV1.Hindi;
        case "hu":
          return FrameCultureCodesV1.Hungarian;
        case "id":
          return FrameCultureCodesV1.Indonesian;
        case "it":
          return FrameCultureCodesV1.Italian;
        case "ja":
          return FrameCultureCodesV1.Japanese;
        case "ko":
          return FrameCultureCodesV1.Korean;
        // "no" yields Norwegian, which GetV2Code turns into "nb-NO".
        case "no":
          return FrameCultureCodesV1.Norwegian;
        case "pl":
          return FrameCultureCodesV1.Polish;
        case "po":
          return FrameCultureCodesV1.Portuguese;
        case "pt-PT":
          return FrameCultureCodesV1.PortuguesePortugal;
        case "ro":
          return FrameCultureCodesV1.Romanian;
        case "ru":
          return FrameCultureCodesV1.Russian;
        case "sr":
          return FrameCultureCodesV1.Serbian;
        case "sp":
          return FrameCultureCodesV1.Spanish;
        case "sv":
          return FrameCultureCodesV1.Swedish;
        case "tr":
          return FrameCultureCodesV1.Turkish;
        case "vi":
          return FrameCultureCodesV1.Vietnamese;
        // From here on the v1 code mostly equals the v2 code, as in "af" to Afrikaans to "af". The
        // exceptions in this block are "ht", which becomes "fr-HT", and "nya", which becomes "ny".
        case "af":
          return FrameCultureCodesV1.Afrikaans;
        case "am":
          return FrameCultureCodesV1.Amharic;
        case "az":
          return FrameCultureCodesV1.Azerbaijani;
        case "bg":
          return FrameCultureCodesV1.Bulgarian;
        case "bn":
          return FrameCultureCodesV1.Bangla;
        case "bs":
          return FrameCultureCodesV1.Bosnian;
        case "ca":
          return FrameCultureCodesV1.Catalan;
        case "cy":
          return FrameCultureCodesV1.Welsh;
        case "fa-AF":
          return FrameCultureCodesV1.PersianAfghanistan;
        case "es-MX":
          return FrameCultureCodesV1.SpanishMexico;
        case "et":
          return FrameCultureCodesV1.Estonian;
        case "fa":
          return FrameCultureCodesV1.Persian;
        // Three-letter codes ("fil", "nya", "tet") are accepted alongside the two-letter ones.
        case "fil":
          return FrameCultureCodesV1.Filipino;
        case "ga":
          return FrameCultureCodesV1.Irish;
        case "gu":
          return FrameCultureCodesV1.Gujarati;
        case "ha":
          return FrameCultureCodesV1.Hausa;
        case "hr":
          return FrameCultureCodesV1.Croatian;
        case "ht":
          return FrameCultureCodesV1.HaitianCreole;
        case "hy":
          return FrameCultureCodesV1.Armenian;
        case "is":
          return FrameCultureCodesV1.Icelandic;
        case "ka":
          return FrameCultureCodesV1.Georgian;
        case "kk":
          return FrameCultureCodesV1.Kazakh;
        case "kn":
          return FrameCultureCodesV1.Kannada;
        case "lt":
          return FrameCultureCodesV1.Lithuanian;
        case "lv":
          return FrameCultureCodesV1.Latvian;
        case "mk":
          return FrameCultureCodesV1.Macedonian;
        case "ml":
          return FrameCultureCodesV1.Malayalam;
        case "mn":
          return FrameCultureCodesV1.Mongolian;
        case "mr":
          return FrameCultureCodesV1.Marathi;
        case "ms":
          return FrameCultureCodesV1.Malay;
        case "mt":
          return FrameCultureCodesV1.Maltese;
        case "pa":
          return FrameCultureCodesV1.Punjabi;
        case "ps":
          return FrameCultureCodesV1.Pashto;
        case "si":
          return FrameCultureCodesV1.Sinhala;
        case "sk":
          return FrameCultureCodesV1.Slovak;
        case "sl":
          return FrameCultureCodesV1.Slovenian;
        case "so":
          return FrameCultureCodesV1.Somali;
        case "sq":
          return FrameCultureCodesV1.Albanian;
        case "sw":
          return FrameCultureCodesV1.Kiswahili;
        case "ta":
          return FrameCultureCodesV1.Tamil;
        case "te":
          return FrameCultureCodesV1.Telugu;
        case "th":
          return FrameCultureCodesV1.Thai;
        case "uk":
          return FrameCultureCodesV1.Ukrainian;
        case "ur":
          return FrameCultureCodesV1.Urdu;
        case "uz":
          return FrameCultureCodesV1.Uzbek;
        case "km":
          return FrameCultureCodesV1.Khmer;
        case "lb":
          return FrameCultureCodesV1.Luxembourgish;
        case "lo":
          return FrameCultureCodesV1.Lao;
        case "mi":
          return FrameCultureCodesV1.Maori;
        case "my":
          return FrameCultureCodesV1.Burmese;
        case "ne":
          return FrameCultureCodesV1.Nepali;
        case "nya":
          return FrameCultureCodesV1.Nyanja;
        case "sm":
          return FrameCultureCodesV1.Samoan;
        case "tet":
          return FrameCultureCodesV1.Tetum;
        case "ti":
          return FrameCultureCodesV1.Tigrinya;
      }

      // Reached for any unlisted code; the exception carries the rejected string as its actual
      // value.
      throw new System.ArgumentOutOfRangeException(nameof(v1LanguageCode), v1LanguageCode, null);
    }

    /// <summary>
    /// Extension method that maps each listed enum member to one v2 string. The earlier members
    /// mostly get a language-region form such as "fi-FI", while the later ones mostly get a bare
    /// language code.
    /// </summary>
    public static string GetV2Code(this FrameCultureCodesV1 cultureCodes)
    {
      switch (cultureCodes)
      {
        case FrameCultureCodesV1.Arabic:
          return "ar";
        // ChineseSimplified gives a region form, "zh-CN", while ChineseTraditional gives the
        // script form "zh-Hant".
        case FrameCultureCodesV1.ChineseSimplified:
          return "zh-CN";
        case FrameCultureCodesV1.ChineseTraditional:
          return "zh-Hant";
        // Czech becomes "cs-CZ", so V1StringToV2String("cz") returns "cs-CZ" while
        // V1StringToV2String("cs") returns "zh-CN".
        case FrameCultureCodesV1.Czech:
          return "cs-CZ";
        case FrameCultureCodesV1.Danish:
          return "da-DK";
        case FrameCultureCodesV1.Dutch:
          return "nl-NL";
        case FrameCultureCodesV1.English:
          return "en-US";
        case FrameCultureCodesV1.Finnish:
          return "fi-FI";
        case FrameCultureCodesV1.French:
          return "fr-FR";
        case FrameCultureCodesV1.FrenchCanadian:
          return "fr-CA";
        case FrameCultureCodesV1.German:
          return "de-DE";
        case FrameCultureCodesV1.Greek:
          return "el-GR";
        case FrameCultureCodesV1.Hebrew:
          return "he-IL";
        case FrameCultureCodesV1.Hindi:
          return "hi-IN";
        case FrameCultureCodesV1.Hungarian:
          return "hu-HU";
        case FrameCultureCodesV1.Indonesian:
          return "id-ID";
        case FrameCultureCodesV1.Italian:
          return "it-IT";
        case FrameCultureCodesV1.Japanese:
          return "ja-JP";
        case FrameCultureCodesV1.Korean:
          return "ko-KR";
        // Norwegian maps to "nb-NO"; UpdateV2String relies on this to rewrite a stored "nn-NO".
        case FrameCultureCodesV1.Norwegian:
          return "nb-NO";
        case FrameCultureCodesV1.Polish:
          return "pl-PL";
        // Portuguese maps to "pt-BR" and PortuguesePortugal to "pt-PT", so v1 "po" becomes "pt-BR"
        // and v1 "pt-PT" stays "pt-PT".
        case FrameCultureCodesV1.Portuguese:
          return "pt-BR";
        case FrameCultureCodesV1.PortuguesePortugal:
          return "pt-PT";
        case FrameCultureCodesV1.Romanian:
          return "ro-RO";
        case FrameCultureCodesV1.Russian:
          return "ru-RU";
        // Serbian gets the script form "sr-Cyrl" rather than a region.
        case FrameCultureCodesV1.Serbian:
          return "sr-Cyrl";
        // Spanish returns a bare "es" without a region, unlike most entries above it;
        // SpanishMexico has its own "es-MX".
        case FrameCultureCodesV1.Spanish:
          return "es";
        case FrameCultureCodesV1.Swedish:
          return "sv-SE";
        case FrameCultureCodesV1.Turkish:
          return "tr-TR";
        case FrameCultureCodesV1.Vietnamese:
          return "vi-VN";
        case FrameCultureCodesV1.Afrikaans:
          return "af";
        case FrameCultureCodesV1.Amharic:
          return "am";
        case FrameCultureCodesV1.Azerbaijani:
          return "az";
        case FrameCultureCodesV1.Bulgarian:
          return "bg";
        case FrameCultureCodesV1.Bangla:
          return "bn";
        case FrameCultureCodesV1.Bosnian:
          return "bs";
        case FrameCultureCodesV1.Catalan:
          return "ca";
        case FrameCultureCodesV1.Welsh:
          return "cy";
        case FrameCultureCodesV1.PersianAfghanistan:
          return "fa-AF";
        case FrameCultureCodesV1.SpanishMexico:
          return "es-MX";
        case FrameCultureCodesV1.Estonian:
          return "et";
        case FrameCultureCodesV1.Persian:
          return "fa";
        case FrameCultureCodesV1.Filipino:
          return "fil";
        case FrameCultureCodesV1.Irish:
          return "ga";
        case FrameCultureCodesV1.Gujarati:
          return "gu";
        case FrameCultureCodesV1.Hausa:
          return "ha";
        case FrameCultureCodesV1.Croatian:
          return "hr";
        // HaitianCreole maps to "fr-HT", not "ht"; UpdateV2String uses this to rewrite a stored
        // "ht".
        case FrameCultureCodesV1.HaitianCreole:
          return "fr-HT";
        case FrameCultureCodesV1.Armenian:
          return "hy";
        case FrameCultureCodesV1.Icelandic:
          return "is";
        case FrameCultureCodesV1.Georgian:
          return "ka";
        case FrameCultureCodesV1.Kazakh:
          return "kk";
        case FrameCultureCodesV1.Kannada:
          return "kn";
        case FrameCultureCodesV1.Lithuanian:
          return "lt";
        case FrameCultureCodesV1.Latvian:
          return "lv";
        case FrameCultureCodesV1.Macedonian:
          return "mk";
        case FrameCultureCodesV1.Malayalam:
          return "ml";
        case FrameCultureCodesV1.Mongolian:
          return "mn";
        case FrameCultureCodesV1.Marathi:
          return "mr";
        case FrameCultureCodesV1.Malay:
          return "ms";
        case FrameCultureCodesV1.Maltese:
          return "mt";
        case FrameCultureCodesV1.Punjabi:
          return "pa";
        case FrameCultureCodesV1.Pashto:
          return "ps";
        case FrameCultureCodesV1.Sinhala:
          return "si";
        case FrameCultureCodesV1.Slovak:
          return "sk";
        case FrameCultureCodesV1.Slovenian:
          return "sl";
        case FrameCultureCodesV1.Somali:
          return "so";
        case FrameCultureCodesV1.Albanian:
          return "sq";
        case FrameCultureCodesV1.Kiswahili:
          return "sw";
        case FrameCultureCodesV1.Tamil:
          return "ta";
        case FrameCultureCodesV1.Telugu:
          return "te";
        case FrameCultureCodesV1.Thai:
          return "th";
        case FrameCultureCodesV1.Ukrainian:
          return "uk";
        case FrameCultureCodesV1.Urdu:
          return "ur";
        case FrameCultureCodesV1.Uzbek:
          return "uz";
        case FrameCultureCodesV1.Khmer:
          return "km";
        case FrameCultureCodesV1.Luxembourgish:
          return "lb";
        case FrameCultureCodesV1.Lao:
          return "lo";
        case FrameCultureCodesV1.Maori:
          return "mi";
        case FrameCultureCodesV1.Burmese:
          return "my";
        case FrameCultureCodesV1.Nepali:
          return "ne";
        // Nyanja maps to "ny" although its v1 code is "nya"; UpdateV2String rewrites a stored
        // "nya" to match.
        case FrameCultureCodesV1.Nyanja:
          return "ny";
        case FrameCultureCodesV1.Samoan:
          return "sm";
        case FrameCultureCodesV1.Tetum:
          return "tet";
        case FrameCultureCodesV1.Tigrinya:
          return "ti";
      }

      // Reached by any value outside the listed members, for example an integer cast to the enum.
      throw new System.ArgumentOutOfRangeException(nameof(cultureCodes), cultureCodes, null);
    }

    /// <summary>
    /// Returns the v2 string based on the v1 string
    /// </summary>
    public static string V1StringToV2String(string v1LanguageCode)
    {
      // Examples: "du" becomes Dutch and then "nl-NL"; "fr-CA" becomes FrenchCanadian and then
      // "fr-CA"; "xx" throws inside V1StringToEnum before GetV2Code runs.
      return V1StringToEnum(v1LanguageCode).GetV2Code();
    }

    /// <summary>
    /// Returns a new string based on the old v2 string
    /// </summary>
    public static string UpdateV2String(string v2LanguageCode)
    {
      // Rewrites only three exact, case-sensitive values: "nn-NO" to "nb-NO", "ht" to "fr-HT" and
      // "nya" to "ny".
      switch (v2LanguageCode)
      {
        case "nn-NO":
          return FrameCultureCodesV1.Norwegian.GetV2Code();
        case "ht":
          return FrameCultureCodesV1.HaitianCreole.GetV2Code();
        case "nya":
          return FrameCultureCodesV1.Nyanja.GetV2Code();
      }

      // Every other input, including null, an empty string and codes unknown to this class, is
      // returned as given. Running the method on an already-updated value such as "nb-NO" returns
      // that same value, so repeated calls change nothing.
      return v2LanguageCode;
    }
  }
}
