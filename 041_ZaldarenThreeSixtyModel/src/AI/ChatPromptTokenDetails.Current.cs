/*
 * Holds the count of cached prompt tokens, read from the cached_tokens JSON field.
 */
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed class ChatPromptTokenDetails
    {
        [JsonProperty("cached_tokens")]
        public int CachedTokens { get; set; }
    }
}
