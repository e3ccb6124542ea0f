/*
 * One multiple-choice option: title, explanation and a correct flag. A missing "correct" key
 * leaves the flag false, and missing strings stay empty.
 */
namespace ElbeLia.Ai.QuizMagicImport.Models
{
    using Newtonsoft.Json;

    internal sealed class QuizMagicImportAnswerOption
    {
        [JsonProperty("correct")]
        public bool Correct { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; } = string.Empty;

        [JsonProperty("explanation")]
        public string Explanation { get; set; } = string.Empty;
    }
}
