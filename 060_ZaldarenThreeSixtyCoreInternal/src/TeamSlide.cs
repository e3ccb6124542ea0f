/*
 * Team slide read from JSON, where all five properties are required and non-null. Thumbnail is
 * deserialised as a concrete Package, and the explicit interface property exposes it to ITeamSlide
 * callers as an IApiAsset.
 */
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class TeamSlide : ITeamSlide
{
    [JsonProperty(Required = Required.Always)]
    public string Id { get; set; }

    [JsonProperty(Required = Required.Always)]
    public string SourceId { get; set; }

    [JsonProperty(Required = Required.Always)]
    public string Name { get; set; }

    [JsonProperty(Required = Required.Always)]
    public string SearchText { get; set; }

    [JsonProperty(Required = Required.Always)]
    public Package Thumbnail { get; set; }

    IApiAsset ITeamSlide.Thumbnail => Thumbnail;
}
