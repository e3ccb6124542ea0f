/*
 * Bundles a review update: title, package, optional thumbnail and optional translation, with a
 * null Translation left out of the JSON.
 */
using System;
using Newtonsoft.Json;

#nullable enable

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record UpdateReviewArgs
{
    public string Title { get; set; } = default!;

    public ReviewPackage Package { get; set; } = default!;

    public ReviewPackage? Thumbnail { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public ReviewTranslation? Translation { get; set; }
}
