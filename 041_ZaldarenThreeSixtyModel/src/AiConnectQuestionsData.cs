using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect questions data.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectQuestionsData : AiConnectDataBase
    {
        [JsonProperty("supplementalPrompt"), Key("SupplementalPrompt")]
        public string SupplementalPrompt { get; set; }

        [JsonProperty("metadata"), Key("Metadata")]
        public AiConnectMetadata Metadata { get; set; }
    }
}
