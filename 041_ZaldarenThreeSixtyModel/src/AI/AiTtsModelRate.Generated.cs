/*
 * Holds a model's character cost multiplier, null when the JSON omits it.
 */
using Newtonsoft.Json;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed record AiTtsModelRate
{
    [JsonProperty("character_cost_multiplier")]
    public double? CharacterCostMultiplier { get; init; }
}
