/*
 * Builds the query string for a shared voice search from filter parameters, which MessagePack
 * serializes keyed by property name. QueryString always starts with page_size and the sort value,
 * then adds each filter only when it differs from its default or empty value. It drops empty
 * entries before joining with '&'. The extension methods map each filter enum to its API value and
 * wrap it as name=value, giving an empty string for All so that filter is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public class SharedVoicesParameters
{
    /// <summary>
    /// Defaults to 30 results per page, and page_size is always sent.
    /// </summary>
    public int PageSize { get; set; } = 30;
    public SharedVoiceCategory Category { get; set; }
    public SharedVoiceGender Gender { get; set; }
    public SharedVoiceAge Age { get; set; }
    public string Accent { get; set; }
    public string Language { get; set; }
    public string Search { get; set; }
    public SharedVoiceUseCase UseCase { get; set; }
    public SharedVoiceNoticePeriod NoticePeriod { get; set; }
    public string Descriptive { get; set; }
    public bool Featured { get; set; }
    public bool ReaderAppEnabled { get; set; }
    public string OwnerId { get; set; }
    public SharedVoiceSort Sort { get; set; }

    // Pagination
    public int Page { get; set; }

    /// <summary>
    /// Kept out of MessagePack output because it is computed from the other members.
    /// </summary>
    [IgnoreMember]
    public string QueryString
    {
        get
        {
            // The sort value is added unconditionally; if it comes back empty, the RemoveAll step
            // drops it.
            var parameters = new List<string>
            {
                $"page_size={PageSize}",
                ApiStringEnumExtensions.GetApiString(Sort)
            };

            // Category goes through the shared API string helper, while the other enums use
            // GetQueryParameter.
            if (Category != default(SharedVoiceCategory))
            {
                parameters.Add(ApiStringEnumExtensions.GetApiString(Category));
            }

            if (Gender != default(SharedVoiceGender))
            {
                parameters.Add(Gender.GetQueryParameter());
            }

            if (Age != default(SharedVoiceAge))
            {
                parameters.Add(Age.GetQueryParameter());
            }

            // Text filters are skipped when null or whitespace and are URL-encoded otherwise, so
            // Search "deep voice" becomes search=deep+voice.
            if (!string.IsNullOrWhiteSpace(Search))
            {
                parameters.Add("search=" + WebUtility.UrlEncode(Search));
            }

            if (UseCase != default(SharedVoiceUseCase))
            {
                parameters.Add(UseCase.GetQueryParameter());
            }

            if (NoticePeriod != default(SharedVoiceNoticePeriod))
            {
                parameters.Add(NoticePeriod.GetQueryParameter());
            }

            if (!string.IsNullOrWhiteSpace(Language))
            {
                parameters.Add("language=" + WebUtility.UrlEncode(Language));
            }

            if (!string.IsNullOrWhiteSpace(Accent))
            {
                parameters.Add("accent=" + WebUtility.UrlEncode(Accent));
            }

            if (Featured)
            {
                parameters.Add("featured=true");
            }

            if (ReaderAppEnabled)
            {
                parameters.Add("reader_app_enabled=true");
            }

            // OwnerId is skipped only when null or empty and is appended as given, without URL
            // encoding.
            if (!string.IsNullOrEmpty(OwnerId))
            {
                parameters.Add("owner_id=" + OwnerId);
            }

            // Page 0 is omitted, so the parameter appears only from page 1 on.
            if (Page != 0)
            {
                parameters.Add($"page={Page}");
            }

            // An enum whose default is not All can still map to an empty string; removing those
            // entries keeps "&&" out of the result. With defaults plus Featured and Page 2, the
            // result reads page_size=30&<sort>&featured=true&page=2.
            parameters.RemoveAll(parameter => parameter == string.Empty);

            return string.Join("&", parameters);
        }
    }
}

/// <summary>
/// Maps shared voice filter enums to API values and name=value query parameters.
/// </summary>
public static class SharedVoiceQueryValues
{
    /// <summary>
    /// All maps to an empty string meaning no filter, and any value outside the listed cases throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static string GetQueryValue(this SharedVoiceGender gender)
    {
        switch (gender)
        {
            case SharedVoiceGender.All:
                return string.Empty;
            case SharedVoiceGender.Male:
                return "male";
            case SharedVoiceGender.Female:
                return "female";
            case SharedVoiceGender.Neutral:
                return "neutral";
            default:
                throw new ArgumentOutOfRangeException("gender");
        }
    }

    public static string GetQueryValue(this SharedVoiceAge age)
    {
        switch (age)
        {
            case SharedVoiceAge.All:
                return string.Empty;
            case SharedVoiceAge.Young:
                return "young";
            case SharedVoiceAge.MiddleAged:
                return "middle_aged";
            case SharedVoiceAge.Old:
                return "old";
            default:
                throw new ArgumentOutOfRangeException("age");
        }
    }

    public static string GetQueryValue(this SharedVoiceUseCase useCase)
    {
        switch (useCase)
        {
            case SharedVoiceUseCase.All:
                return string.Empty;
            case SharedVoiceUseCase.Conversational:
                return "conversational";
            case SharedVoiceUseCase.CharactersAnimation:
                return "characters_animation";
            case SharedVoiceUseCase.SocialMedia:
                return "social_media";
            case SharedVoiceUseCase.NarrativeStory:
                return "narrative_story";
            case SharedVoiceUseCase.EntertainmentTv:
                return "entertainment_tv";
            case SharedVoiceUseCase.Advertisement:
                return "advertisement";
            case SharedVoiceUseCase.InformativeEducational:
                return "informative_educational";
            default:
                throw new ArgumentOutOfRangeException("useCase");
        }
    }

    public static string GetQueryValue(this SharedVoiceNoticePeriod noticePeriod)
    {
        // Invariant culture keeps the digits culture-neutral, and All gives null, which becomes an
        // empty string.
        return noticePeriod.GetMinimumDays()?.ToString(System.Globalization.CultureInfo.InvariantCulture) ??
               string.Empty;
    }

    /// <summary>
    /// Returns minimum notice days, where TwoYears is 730 and Infinity is 365 * 11 = 4015. All
    /// gives null, and unlisted values throw.
    /// </summary>
    public static int? GetMinimumDays(this SharedVoiceNoticePeriod noticePeriod)
    {
        switch (noticePeriod)
        {
            case SharedVoiceNoticePeriod.All:
                return null;
            case SharedVoiceNoticePeriod.ThirtyDays:
                return 30;
            case SharedVoiceNoticePeriod.NinetyDays:
                return 90;
            case SharedVoiceNoticePeriod.OneYear:
                return 365;
            case SharedVoiceNoticePeriod.TwoYears:
                return 365 * 2;
            case SharedVoiceNoticePeriod.Infinity:
                return 365 * 11;
            default:
                throw new ArgumentOutOfRangeException("noticePeriod");
        }
    }

    public static string GetQueryParameter(this SharedVoiceGender gender)
    {
        return GetQueryParameter("gender", gender.GetQueryValue());
    }

    public static string GetQueryParameter(this SharedVoiceAge age)
    {
        return GetQueryParameter("age", age.GetQueryValue());
    }

    public static string GetQueryParameter(this SharedVoiceUseCase useCase)
    {
        // NinetyDays, for example, yields min_notice_period_days=90 through the notice-period
        // overload below.
        return GetQueryParameter("use_cases", useCase.GetQueryValue());
    }

    public static string GetQueryParameter(this SharedVoiceNoticePeriod noticePeriod)
    {
        return GetQueryParameter("min_notice_period_days", noticePeriod.GetQueryValue());
    }

    /// <summary>
    /// An empty value means the filter is unset, so this returns an empty string rather than
    /// "name=".
    /// </summary>
    private static string GetQueryParameter(string name, string value)
    {
        return value != string.Empty ? $"{name}={value}" : string.Empty;
    }
}
