using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect image caption.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImageCaption
    {
        [JsonProperty("caption"), Key("Caption")]
        public string Caption { get; set; }
    }
}
