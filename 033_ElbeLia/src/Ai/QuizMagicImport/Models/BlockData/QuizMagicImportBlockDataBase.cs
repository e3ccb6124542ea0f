/*
 * Shared JSON shape for one quiz block's data: the "type" value, the question text and four
 * feedback strings. Each one is an empty string when its key is absent, and the derived classes
 * add the answer fields for each type.
 */
namespace ElbeLia.Ai.QuizMagicImport.Models.BlockData
{
    using Newtonsoft.Json;

    internal abstract class QuizMagicImportBlockDataBase
    {
        [JsonProperty("type")]
        public string Type { get; set; } = string.Empty;

        [JsonProperty("question")]
        public string Question { get; set; } = string.Empty;

        [JsonProperty("feedback")]
        public string Feedback { get; set; } = string.Empty;

        [JsonProperty("feedbackType")]
        public string FeedbackType { get; set; } = string.Empty;

        [JsonProperty("feedbackCorrect")]
        public string FeedbackCorrect { get; set; } = string.Empty;

        [JsonProperty("feedbackIncorrect")]
        public string FeedbackIncorrect { get; set; } = string.Empty;
    }
}
