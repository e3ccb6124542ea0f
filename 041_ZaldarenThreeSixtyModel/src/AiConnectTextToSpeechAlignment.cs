using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect text to speech alignment.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectTextToSpeechAlignment
    {
        [JsonProperty("subStrings"), Key("SubStrings")]
        public string[] SubStrings { get; set; }

        [JsonProperty("startTimes"), Key("StartTimes")]
        public double[] StartTimes { get; set; }

        [JsonProperty("endTimes"), Key("EndTimes")]
        public double[] EndTimes { get; set; }
    }
}
