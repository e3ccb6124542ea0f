/*
 * Team member name read from JSON; deserialisation fails unless FirstName and LastName are both
 * present and non-null.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class TeamProfile : ITeamProfile
{
    [JsonProperty(Required = Required.Always)]
    public string FirstName { get; set; }

    [JsonProperty(Required = Required.Always)]
    public string LastName { get; set; }
}
