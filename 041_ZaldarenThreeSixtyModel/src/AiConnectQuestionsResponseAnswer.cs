using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect questions response answer.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectQuestionsResponseAnswer
    {
        [JsonProperty("value"), Key("Value")]
        public string Value { get; set; }

        [JsonProperty("title"), Key("Title")]
        public string Title { get; set; }

        [JsonProperty("correct"), Key("Correct")]
        public bool Correct { get; set; }

        [JsonProperty("explanation"), Key("Explanation")]
        public string Explanation { get; set; }
    }
}
