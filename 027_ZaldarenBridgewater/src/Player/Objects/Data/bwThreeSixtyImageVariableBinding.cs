using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// The player variables a 360° image keeps its counts in: how many markers it has and how many
    /// of them the learner has visited (references of the form "_player.Name").
    /// </summary>
    public sealed class bwThreeSixtyImageVariableBinding : bwInfiniteLifetimeMarshalByRefObject
    {
        [JsonProperty(PropertyName = "total")]
        public string TotalVariableReference { get; set; }

        [JsonProperty(PropertyName = "visited")]
        public string VisitedVariableReference { get; set; }
    }
}
