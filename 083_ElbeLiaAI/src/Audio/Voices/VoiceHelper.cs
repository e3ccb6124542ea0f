/*
 * Turns raw voice metadata strings (category, gender, age, accent, language, use case, descriptive
 * words) into display text, icons and search keywords. Most getters trim and lowercase the input,
 * map it through a switch to a resource name, and read that resource in the current UI culture or,
 * when localize is false, in en-US. Values the tables don't know fall back to an Other resource or
 * to a title-cased copy of the raw text. The Parse methods map the same strings onto the
 * SharedVoice enums instead, while keyword building and the description-label check share one
 * whitespace normalizer and one 80-character cap.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Audio.Voices
{
    internal static class VoiceHelper
    {
        /// <summary>
        /// Upper bound, in characters after trimming and whitespace collapsing, for text accepted
        /// as a descriptive keyword; shared by NormalizeDescriptiveKeyword and
        /// ShouldTreatDescriptionLabelAsDescriptive.
        /// </summary>
        private const int MaxDescriptiveKeywordLength = 80;

        private static readonly string[] TitleCaseSplits = { " ", "_", "-" };
        /// <summary>
        /// Culture used for resource lookups whenever a caller passes localize = false, so those
        /// results stay in English whatever the UI language is.
        /// </summary>
        private static readonly CultureInfo EnUs = CultureInfoFactory.GetCultureInfo("en-US", true);
        /// <summary>
        /// Matches any run of whitespace, including tabs and newlines, so NormalizeKeywordText can
        /// replace each run with a single space.
        /// </summary>
        private static readonly Regex WhitespaceCollapse = new Regex("\\s+", RegexOptions.Compiled);

        /// <summary>
        /// Builds a new comparer on each access, so it follows the current UI culture at the time
        /// of the call and ignores case.
        /// </summary>
        public static StringComparer FilterOptionComparer => StringComparer.Create(CultureInfo.CurrentUICulture, true);

        /// <summary>
        /// Sharing is checked after Category, so a premade voice that also has Sharing set reports
        /// the voice-library source; a voice with neither yields an empty string rather than null.
        /// </summary>
        public static string GetSource(AiConnectVoice aiConnectVoice, bool localize)
        {
            string resourceName = null;
            if (aiConnectVoice.Category == Category.Premade)
            {
                resourceName = "AiVoiceSourceBuiltIn";
            }

            if (aiConnectVoice.Sharing is not null)
            {
                resourceName = "AiVoiceSourceVoiceLibrary";
            }

            if (string.IsNullOrEmpty(resourceName))
            {
                return string.Empty;
            }

            return Resources.ResourceManager.GetString(resourceName, localize ? CultureInfo.CurrentUICulture : EnUs);
        }

        public static IconType? GetSourceIcon(AiConnectVoice aiConnectVoice)
        {
            if (aiConnectVoice.Sharing is not null)
            {
                return IconType.UserGroup;
            }

            return null;
        }

        /// <summary>
        /// Returns null, not an empty string, when there is no Sharing, so there is no tooltip text
        /// to show.
        /// </summary>
        public static string GetSourceToolTip(AiConnectVoice aiConnectVoice)
        {
            if (aiConnectVoice.Sharing is null)
            {
                return null;
            }

            return Resources.AiVoiceSourceToolTipVoiceLibrary;
        }

        public static string GetCategory(string category, bool localize)
        {
            if (string.IsNullOrWhiteSpace(category))
            {
                return null;
            }

            // Trimming and lowercasing first lets " Premade " match the lowercase Category
            // constants; high_quality deliberately shares the Professional resource, and anything
            // unrecognised gets the Other resource.
            var resourceName = category.ToLower().Trim() switch
            {
                Category.Premade => "AiVoiceCategoryPremade",
                Category.Generated => "AiVoiceCategoryGenerated",
                Category.Professional => "AiVoiceCategoryProfessional",
                Category.HighQuality => "AiVoiceCategoryProfessional",
                _ => GetUnknownCategoryResource(category),
            };

            return Resources.ResourceManager.GetString(resourceName, localize ? CultureInfo.CurrentUICulture : EnUs);
        }

        /// <summary>
        /// Compares the raw string exactly, without the trimming and lowercasing GetCategory
        /// applies, so only the exact lowercase constant returns true.
        /// </summary>
        public static bool GetIsPremade(string category)
        {
            return category == Category.Premade;
        }

        /// <summary>
        /// Premade and unknown categories get no icon; matching is exact, as in GetIsPremade.
        /// </summary>
        public static IconType? GetCategoryIcon(string category)
        {
            return category switch
            {
                Category.Generated => IconType.AiSparkle,
                Category.Professional => IconType.BadgeCheck,
                Category.HighQuality => IconType.BadgeCheck,
                _ => null,
            };
        }

        public static bool GetIsHighQuality(string category)
        {
            return category == Category.HighQuality;
        }

        /// <summary>
        /// Always looks up in the current UI culture because there is no localize flag; blank input
        /// gives null, while any other text ParseGender can't place gives the Other resource.
        /// </summary>
        public static string GetGender(string gender)
        {
            if (string.IsNullOrWhiteSpace(gender))
            {
                return null;
            }

            var resourceName = ParseGender(gender) switch
            {
                SharedVoiceGender.Male => "AiVoiceGenderMale",
                SharedVoiceGender.Female => "AiVoiceGenderFemale",
                SharedVoiceGender.Neutral => "AiVoiceGenderNeutral",
                _ => "AiVoiceGenderOther",
            };

            return Resources.ResourceManager.GetString(resourceName, CultureInfo.CurrentUICulture);
        }

        public static SharedVoiceGender? ParseGender(string gender)
        {
            // The null-conditional call means a null gender falls through to the default case and
            // returns null instead of throwing.
            switch (gender?.ToLower().Trim())
            {
                case "male":
                    return SharedVoiceGender.Male;
                case "female":
                    return SharedVoiceGender.Female;
                case "neutral":
                // Both spellings map to Neutral, so "Non-Binary" and "neutral" display the same
                // label.
                case "non-binary":
                    return SharedVoiceGender.Neutral;
                default:
                    return null;
            }
        }

        public static string GetAge(string age)
        {
            if (string.IsNullOrWhiteSpace(age))
            {
                return null;
            }

            // Same shape as GetGender: blank gives null and unparsed text gives the Other
            // resource, in the current UI culture only.
            var resourceName = ParseAge(age) switch
            {
                SharedVoiceAge.Young => "AiVoiceAgeYoung",
                SharedVoiceAge.MiddleAged => "AiVoiceAgeMiddleAged",
                SharedVoiceAge.Old => "AiVoiceAgeOld",
                _ => "AiVoiceAgeOther",
            };

            return Resources.ResourceManager.GetString(resourceName, CultureInfo.CurrentUICulture);
        }

        public static SharedVoiceAge? ParseAge(string age)
        {
            switch (age?.ToLower().Trim())
            {
                case "young":
                    return SharedVoiceAge.Young;
                // Four spellings of the middle band are accepted because they differ only in
                // separator, e.g. "Middle-Aged" lowercases to "middle-aged" and matches here.
                case "middle age":
                case "middle aged":
                case "middle-aged":
                case "middle_aged":
                    return SharedVoiceAge.MiddleAged;
                case "old":
                    return SharedVoiceAge.Old;
                default:
                    return null;
            }
        }

        public static SharedVoiceUseCase? ParseUseCase(string useCase)
        {
            // Accepts only the underscore forms, plus "social media" with a space; anything else,
            // such as "characters", returns null even though GetUseCase has a label for it.
            switch (useCase?.ToLower().Trim())
            {
                case "conversational":
                    return SharedVoiceUseCase.Conversational;
                case "characters_animation":
                    return SharedVoiceUseCase.CharactersAnimation;
                case "social_media":
                case "social media":
                    return SharedVoiceUseCase.SocialMedia;
                case "narrative_story":
                    return SharedVoiceUseCase.NarrativeStory;
                case "entertainment_tv":
                    return SharedVoiceUseCase.EntertainmentTv;
                case "advertisement":
                    return SharedVoiceUseCase.Advertisement;
                case "informative_educational":
                    return SharedVoiceUseCase.InformativeEducational;
                default:
                    return null;
            }
        }

        public static string GetAccent(string accent, bool localize)
        {
            if (string.IsNullOrWhiteSpace(accent))
            {
                return null;
            }

            // Several source spellings share a resource, e.g. "us-southern" and "american (south)"
            // both give AiVoiceAccentAmericanSouth; a null here means the accent has no
            // translation and is shown as typed.
            var resourceName = accent.ToLower().Trim() switch
            {
                "african" => "AiVoiceAccentAfrican",
                "american" or "en-american" => "AiVoiceAccentAmerican",
                "american (south)" => "AiVoiceAccentAmericanSouth",
                "australian" => "AiVoiceAccentAustralian",
                "british" or "en-british" => "AiVoiceAccentBritish",
                "indian" => "AiVoiceAccentIndian",
                "irish" => "AiVoiceAccentIrish",
                "italian" => "AiVoiceAccentItalian",
                "transatlantic" => "AiVoiceAccentTransatlantic",
                "swedish" => "AiVoiceAccentSwedish",
                "us-southern" => "AiVoiceAccentAmericanSouth",
                _ => null,
            };

            if (resourceName != null)
            {
                return Resources.ResourceManager.GetString(resourceName, localize ? CultureInfo.CurrentUICulture : EnUs);
            }

            // Unknown accents are shown as a title-cased copy of the original, untrimmed input,
            // not as an Other label.
            return GetUnknownProperty(accent);
        }

        public static string GetLanguage(string language, bool localize)
        {
            if (string.IsNullOrWhiteSpace(language))
            {
                return null;
            }

            // Any exception from the culture lookup is swallowed, so a tag that is not a valid
            // culture name is shown title-cased instead of failing.
            try
            {
                var culture = CultureInfoFactory.GetCultureInfo(language, true);
                // localize picks the culture's DisplayName; otherwise EnglishName keeps the label
                // in English.
                return localize ? culture.DisplayName : culture.EnglishName;
            }
            catch
            {
                return language.ToTitleCase(TitleCaseSplits);
            }
        }

        public static string GetLanguageCode(string language)
        {
            if (string.IsNullOrWhiteSpace(language))
            {
                return null;
            }

            // Keeps only the part before the first hyphen or underscore, e.g. " pt_BR " becomes
            // "pt" and "en-US" becomes "en".
            return language.Trim().ToLowerInvariant().Split('-', '_')[0];
        }

        public static string GetAccentValue(string accent)
        {
            // Produces the trimmed lowercase key that IsAccentMatch expects as its first argument;
            // blank input becomes null, which never matches.
            return string.IsNullOrWhiteSpace(accent) ? null : accent.Trim().ToLowerInvariant();
        }

        public static bool IsAccentMatch(string accentValue, AiConnectVoiceAccent accent)
        {
            if (accentValue == null)
            {
                return false;
            }

            // Matches either the accent code exactly or the accent name after hyphens and
            // underscores become spaces, e.g. "american_south" matches an Accent of "American
            // South"; both Code and Accent must be non-null.
            return accentValue == accent.Code.Trim().ToLowerInvariant()
                || accentValue.Replace('-', ' ').Replace('_', ' ') == accent.Accent.Trim().ToLowerInvariant();
        }

        public static string GetUseCase(string useCase)
        {
            if (string.IsNullOrWhiteSpace(useCase))
            {
                return null;
            }

            // Covers more values than ParseUseCase, including plain "animation", "asmr",
            // "narration" and "news"; unmatched input falls back to title-casing, as with accents.
            var resourceName = useCase.ToLower().Trim() switch
            {
                "animation" => "AiVoiceUseCaseAnimation",
                "asmr" => "AiVoiceUseCaseAsmr",
                "conversational" => "AiVoiceUseCaseConversational",
                "characters" => "AiVoiceUseCaseCharacters",
                "characters_animation" => "AiVoiceUseCaseCharactersAnimation",
                "social_media" or "social media" => "AiVoiceUseCaseSocialMedia",
                "meditation" => "AiVoiceUseCaseMeditation",
                "narration" => "AiVoiceUseCaseNarration",
                "narrative_story" => "AiVoiceUseCaseNarrativeStory",
                "news" => "AiVoiceUseCaseNews",
                "entertainment_tv" => "AiVoiceUseCaseEntertainmentTv",
                "advertisement" => "AiVoiceUseCaseAdvertisement",
                "informative_educational" => "AiVoiceUseCaseInformativeEducational",
                _ => null,
            };

            if (resourceName != null)
            {
                return Resources.ResourceManager.GetString(resourceName, CultureInfo.CurrentUICulture);
            }

            return GetUnknownProperty(useCase);
        }

        public static string GetDescriptive(string descriptive)
        {
            if (string.IsNullOrWhiteSpace(descriptive))
            {
                return null;
            }

            // Some words reuse a resource from another group, e.g. "great for character use-cases"
            // shows the Characters use-case label.
            var resourceName = descriptive.ToLower().Trim() switch
            {
                "anxious" => "AiVoiceDescriptiveWordAnxious",
                "zaldaren" => "AiVoiceDescriptiveWordZaldaren",
                "authoritative" => "AiVoiceDescriptiveWordAuthoritative",
                "calm" => "AiVoiceDescriptiveWordCalm",
                "casual" => "AiVoiceDescriptiveWordCasual",
                "classy" => "AiVoiceDescriptiveWordClassy",
                "childish" or "childlish" => "AiVoiceDescriptiveWordChildish",
                "chill" => "AiVoiceDescriptiveWordChill",
                "confident" => "AiVoiceDescriptiveWordConfident",
                "conversational" => "AiVoiceDescriptiveWordConversational",
                "crisp" => "AiVoiceDescriptiveWordCrisp",
                "cute" => "AiVoiceDescriptiveWordCute",
                "deep" => "AiVoiceDescriptiveWordDeep",
                "emotional" => "AiVoiceDescriptiveWordEmotional",
                "excited" => "AiVoiceDescriptiveWordExcited",
                "expressive" => "AiVoiceDescriptiveWordExpressive",
                "foreigner" => "AiVoiceDescriptiveWordForeigner",
                "formal" => "AiVoiceDescriptiveWordFormal",
                "friendly" => "AiVoiceDescriptiveWordFriendly",
                "great for character use-cases" => "AiVoiceUseCaseCharacters",
                "husky" => "AiVoiceDescriptiveWordHusky",
                "hyped" => "AiVoiceDescriptiveWordHyped",
                "intense" => "AiVoiceDescriptiveWordIntense",
                "mature" => "AiVoiceDescriptiveWordMature",
                "meditative" => "AiVoiceDescriptiveWordMeditative",
                "natural" => "AiVoiceDescriptiveWordNatural",
                "pleasant" => "AiVoiceDescriptiveWordPleasant",
                "professional" => "AiVoiceDescriptiveWordProfessional",
                "raspy" => "AiVoiceDescriptiveWordRaspy",
                "relaxed" => "AiVoiceDescriptiveWordRelaxed",
                "rough" => "AiVoiceDescriptiveWordRough",
                "sailor" => "AiVoiceDescriptiveWordSailor",
                "sassy" => "AiVoiceDescriptiveWordSassy",
                "seductive" => "AiVoiceDescriptiveWordSoothing",
                "shouty" => "AiVoiceDescriptiveWordShouty",
                "soft" => "AiVoiceDescriptiveWordSoft",
                "strong" => "AiVoiceDescriptiveWordStrong",
                "trustworthy" => "AiVoiceDescriptiveWordTrustworthy",
                "upbeat" => "AiVoiceDescriptiveWordUpbeat",
                "war veteran" => "AiVoiceDescriptiveWordWarVeteran",
                "warm" => "AiVoiceDescriptiveWordWarm",
                "well-rounded" => "AiVoiceDescriptiveWordWellRounded",
                "witch" => "AiVoiceDescriptiveWordWitch",
                _ => null,
            };

            if (resourceName != null)
            {
                return Resources.ResourceManager.GetString(resourceName, CultureInfo.CurrentUICulture);
            }

            return GetUnknownProperty(descriptive);
        }

        /// <summary>
        /// Picks the largest band the count strictly exceeds, so exactly 1000 stays in the plain
        /// "0" format and prints "1000". For 1,540,000 the millions branch divides to 1.54, and
        /// "#.#" inside the localized format rounds it to 1.5. Counts of 1000 or less, including
        /// negatives, print as whole numbers.
        /// </summary>
        public static string GetLargeNumberDisplay(long count)
        {
            double value = count;
            string format = "0";
            if (count > 1e9)
            {
                value = count / 1e9;
                // The resource string is a composite format that receives the numeric pattern
                // "#.#" as its argument, so the suffix and word order come from the resource while
                // the digits come from value.ToString.
                format = string.Format(Resources.AiVoiceCountBillionsFormat, "#.#");
            }
            else if (count > 1e6)
            {
                value = count / 1e6;
                format = string.Format(Resources.AiVoiceCountMillionsFormat, "#.#");
            }
            else if (count > 1000d)
            {
                value = count / 1000d;
                format = string.Format(Resources.AiVoiceCountThousandsFormat, "#.#");
            }

            return value.ToString(format, CultureInfo.CurrentUICulture);
        }

        public static string[] GetKeyWords(VoiceBase voice)
        {
            // Falls back to "{0}" when the resource is missing, so the accent keyword is then the
            // bare accent text.
            var accentFormat = Resources.ResourceManager.GetString("AiVoiceAccentFormat", CultureInfo.CurrentUICulture) ?? "{0}";
            // Keywords use the voice's raw metadata rather than the translated labels from the
            // getters above; only the accent is wrapped in the localized format. The order here is
            // the order of the returned array.
            var keyWords = new[]
            {
                NormalizeKeywordText(voice.Gender),
                NormalizeKeywordText(voice.Age),
                NormalizeKeywordText(voice.Language),
                string.IsNullOrWhiteSpace(voice.Accent) ? null : NormalizeKeywordText(string.Format(accentFormat, voice.Accent)),
                NormalizeKeywordText(voice.UseCase),
                NormalizeDescriptiveKeyword(voice.Descriptive),
            };

            // Drops the null entries left by blank fields and by over-long descriptive text, so
            // the array can be shorter than six, or empty.
            return keyWords.Where(w => !string.IsNullOrWhiteSpace(w)).ToArray();
        }

        /// <summary>
        /// The category argument is not used; every unknown category maps to the same Other
        /// resource.
        /// </summary>
        private static string GetUnknownCategoryResource(string category)
        {
            return "AiVoiceCategoryOther";
        }

        private static string GetUnknownProperty(string value)
        {
            return value.ToTitleCase(TitleCaseSplits);
        }

        /// <summary>
        /// Accepts a label only if it is non-blank, fits on one line, is at most 80 characters
        /// after trimming, and is not the same text as the voice description ignoring case. For
        /// example, a label equal to the description apart from case and surrounding spaces is
        /// rejected.
        /// </summary>
        internal static bool ShouldTreatDescriptionLabelAsDescriptive(string descriptionLabel, string voiceDescription)
        {
            if (string.IsNullOrWhiteSpace(descriptionLabel))
            {
                return false;
            }

            if (descriptionLabel.IndexOfAny(new[] { '\r', '\n' }) >= 0)
            {
                return false;
            }

            var label = descriptionLabel.Trim();
            if (label.Length > MaxDescriptiveKeywordLength)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(voiceDescription) && string.Equals(label, voiceDescription.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        private static string NormalizeDescriptiveKeyword(string descriptive)
        {
            var text = NormalizeKeywordText(descriptive);
            // The length cap is applied after whitespace collapsing, so a label with long internal
            // gaps can still fit within 80 characters.
            if (text == null || text.Length > MaxDescriptiveKeywordLength)
            {
                return null;
            }

            return text;
        }

        private static string NormalizeKeywordText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            // Trims first, then collapses each inner whitespace run, e.g. "  deep \t voice "
            // becomes "deep voice".
            return WhitespaceCollapse.Replace(text.Trim(), " ");
        }

        /// <summary>
        /// The values are lowercase because GetCategory lowercases its input before comparing
        /// against them.
        /// </summary>
        internal static class Category
        {
            internal const string Premade = "premade";
            internal const string Generated = "generated";
            internal const string Professional = "professional";
            internal const string HighQuality = "high_quality";
        }
    }
}
