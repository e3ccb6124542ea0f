/*
 * Collects the settings for a chat completion request: the primary and fallback model, provider,
 * tools, sampling values, token cap, streaming and response shaping. Each property has a
 * snake_case JSON name for Newtonsoft.Json and a PascalCase MessagePack key, and several start
 * with non-null defaults.
 */
namespace Zaldaren.ThreeSixty.Model.AI;

using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Object representing the available options when using an instance of <see cref="ChatCompletionRequest"/>.
///
/// https://platform.openai.com/docs/guides/text-generation/chat-completions-api
/// </summary>
[MessagePack.MessagePackObject]
public class ChatCompletionOptions
{
    [JsonConstructor()]
    public ChatCompletionOptions()
    { }

    [JsonProperty("model")]
    [MessagePack.Key("Model")]
    public string? Model { get; set; }

    [JsonProperty("fallback_model")]
    [MessagePack.Key("FallbackModel")]
    public string? FallbackModel { get; set; }

    [JsonProperty("provider")]
    [MessagePack.Key(nameof(Provider))]
    public string? Provider { get; set; }

    [JsonProperty("tools")]
    [MessagePack.Key("Tools")]
    public List<ChatTool>? Tools { get; set; } = new();

    [JsonProperty("require_tool_call")]
    [MessagePack.Key("RequireToolCall")]
    public bool RequireToolCall { get; set; }

    [JsonProperty("temperature")]
    [MessagePack.Key("Temperature")]
    public float? Temperature { get; set; } = 0;

    [JsonProperty("frequency_penalty")]
    [MessagePack.Key(nameof(FrequencyPenalty))]
    public float? FrequencyPenalty { get; set; }

    [JsonProperty("presence_penalty")]
    [MessagePack.Key("PresencePenalty")]
    public float? PresencePenalty { get; set; }

    [JsonProperty("reasoning_effort")]
    [MessagePack.Key("ReasoningEffort")]
    public string? ReasoningEffort { get; set; } = "none";

    [JsonProperty("max_tokens")]
    [MessagePack.Key("MaxTokens")]
    public int? MaxTokens { get; set; } = 2_000;

    [JsonProperty("stream")]
    [MessagePack.Key("Stream")]
    public bool Stream { get; set; } = false;

    /// <summary>
    /// These Order values put the last three properties after all unordered ones in Newtonsoft.Json
    /// output, since unordered properties default to order -1.
    /// </summary>
    [JsonProperty("prompt_type", Order = 900)]
    [MessagePack.Key(nameof(PromptType))]
    public ChatPromptType PromptType { get; set; } = ChatPromptType.GenericPrompt;

    [JsonProperty("alternate_endpoint_base_url", Order = 940)]
    [MessagePack.Key(nameof(AlternateEndpointBaseUrl))]
    public string? AlternateEndpointBaseUrl { get; set; } = null;

    [JsonProperty("structured_response_format", Order = 960)]
    [MessagePack.Key(nameof(StructuredResponseFormat))]
    public ChatStructuredResponseFormat? StructuredResponseFormat { get; set; } = null;
}
