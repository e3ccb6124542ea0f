/*
 * Extends the review creation arguments with the fields a response adds: id, url, locale, user and
 * update time.
 */
using System;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewResponseArgs: CreateReviewArgs
{
    public string Id { get; set; }

    public string Url { get; set; }

    public string Locale { get; set; }

    public string UserId { get; set; }

    public DateTime UpdatedAt { get; set; }

    /// <summary>
    /// Nullable, so a missing version is left out of the JSON rather than written as null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? VersionId { get; set; }
}
