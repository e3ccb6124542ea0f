/*
 * Team folder read from JSON; Json.NET rejects input where Id or Name is missing or null.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class TeamFolder : ITeamFolder
{
    [JsonProperty(Required = Required.Always)]
    public string Id { get; set; }

    [JsonProperty(Required = Required.Always)]
    public string Name { get; set; }
}
