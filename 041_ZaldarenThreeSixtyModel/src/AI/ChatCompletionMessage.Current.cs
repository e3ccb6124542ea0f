/*
 * Holds a returned chat message; the refusal and tool calls map to snake_case JSON names.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed class ChatCompletionMessage
    {
        public string Content { get; set; }

        public ChatMessageRole Role { get; set; }
        
        [JsonProperty("refusal")]
        public string Refusal { get; set; }
        
        /// <summary>
        /// Defaults to an empty array when nothing assigns it.
        /// </summary>
        [JsonProperty("tool_calls")]
        public ChatToolCall[] ToolCalls { get; set; } = System.Array.Empty<ChatToolCall>();
    }
}
