using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect image status.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImageStatus
    {
        [JsonProperty("etaInSeconds"), Key("EtaInSeconds")]
        public int EtaInSeconds { get; set; }

        [JsonProperty("demand"), Key("Demand")]
        public string Demand { get; set; }
    }
}
