/*
 * One matching pair: Value is the text paired with Choices[ChoiceIndex], and ChoiceIndex defaults
 * to 0.
 */
namespace ElbeLia.Ai.QuizMagicImport.Models
{
    using Newtonsoft.Json;

    internal sealed class QuizMagicImportMatchPair
    {
        [JsonProperty("choiceIndex")]
        public int ChoiceIndex { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; } = string.Empty;
    }
}
