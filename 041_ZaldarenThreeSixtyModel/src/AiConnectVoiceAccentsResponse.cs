using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The response model when retrieving an AI connect voices accents
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectVoiceAccentsResponse
    {
        /// <summary>
        /// A JSON that represents a list of voice accents
        /// </summary>
        [JsonProperty("accents"), Key("Accents")]
        public List<AiConnectVoiceAccent> Accents { get; set; }
    }
}
