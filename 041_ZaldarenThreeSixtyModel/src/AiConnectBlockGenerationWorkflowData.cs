using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow data.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowData
    {
        [JsonProperty("context"), Key("Context")]
        public AiConnectBlockGenerationWorkflowDataContext Context { get; set; }

        [JsonProperty("currentStep"), Key("CurrentStep")]
        public int? CurrentStep { get; set; }

        [JsonProperty("currentStepMessageIndex"), Key("CurrentStepMessageIndex")]
        public int? CurrentStepMessageIndex { get; set; }

        [JsonProperty("block"), Key("Block")]
        public string Block { get; set; }

        [JsonProperty("sourceBlockKey"), Key("SourceBlockKey")]
        public string SourceBlockKey { get; set; }

        [JsonProperty("toBlockKey"), Key("ToBlockKey")]
        public string ToBlockKey { get; set; }

        [JsonProperty("formData"), Key("FormData")]
        public object FormData { get; set; }

        [JsonProperty("userInput"), Key("UserInput")]
        public object UserInput { get; set; }

        [JsonProperty("metadata"), Key("Metadata")]
        public AiConnectMetadata Metadata { get; set; }
    }
}
