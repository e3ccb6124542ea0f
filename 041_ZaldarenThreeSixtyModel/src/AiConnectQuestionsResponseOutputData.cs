using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect questions response output data.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectQuestionsResponseOutputData
    {
        [JsonProperty("type"), Key("Type")]
        public string Type { get; set; }

        [JsonProperty("topic"), Key("Topic")]
        public string Topic { get; set; }

        [JsonProperty("question"), Key("Question")]
        public string Question { get; set; }

        [JsonProperty("answers"), Key("Answers")]
        public AiConnectQuestionsResponseAnswer[] Answers { get; set; }

        [JsonProperty("feedbackCorrect"), Key("FeedbackCorrect")]
        public string FeedbackCorrect { get; set; }

        [JsonProperty("feedbackIncorrect"), Key("FeedbackIncorrect")]
        public string FeedbackIncorrect { get; set; }

        [JsonProperty("feedbackType"), Key("FeedbackType")]
        public string FeedbackType { get; set; }
    }
}
