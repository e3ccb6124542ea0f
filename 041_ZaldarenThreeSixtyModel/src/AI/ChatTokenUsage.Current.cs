using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    /// <summary>
    /// Counts are bound to snake_case JSON names; a missing field deserializes as 0.
    /// </summary>
    [MessagePackObject(true)]
    public sealed class ChatTokenUsage
    {
        /// <summary>
        /// Number of tokens in the prompt.
        /// </summary>
        [JsonProperty("prompt_tokens")]
        public int PromptTokens { get; set; }

        /// <summary>
        /// Number of tokens in the generated completion.
        /// </summary>
        [JsonProperty("completion_tokens")]
        public int CompletionTokens { get; set; }

        /// <summary>
        /// Total number of tokens used in the request (prompt + completion).
        /// </summary>
        [JsonProperty("total_tokens")]
        public int TotalTokens { get; set; }

        /// <summary>
        /// Can be null when the response carries no prompt detail block.
        /// </summary>
        [JsonProperty("prompt_tokens_details")]
        public ChatPromptTokenDetails PromptTokenDetails { get; set; }

        /// <summary>
        /// The cached token count is not included in this summary.
        /// </summary>
        public override string ToString()
        {
            return
                $"Prompt Tokens: {PromptTokens}, Completion Tokens: {CompletionTokens}, Total Tokens: {TotalTokens}";
        }
    }
}
