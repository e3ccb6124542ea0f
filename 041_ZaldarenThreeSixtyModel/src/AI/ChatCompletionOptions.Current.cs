using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI
{
    [MessagePackObject(true)]
    public sealed class ChatCompletionOptions
    {
        /// <summary>
        /// Starts as an empty list so ToString can join the tools without a null check.
        /// </summary>
        public List<ChatTool> Tools { get; set; } = new List<ChatTool>();

        public string Model { get; set; }
        
        public string FallbackModel { get; set; }

        //OpenRouter only, allows us to explicitly choose who we send request to
        public string Provider { get; set; }

        public bool RequireToolCall { get; set; }

        /// <summary>
        /// The sampling temperature to use, in the range [0, 2]. Higher values
        /// (e.g. 0.8) make output more random; lower values (e.g. 0.2) make it
        /// more focused and deterministic. Default is 1.
        /// </summary>
        public float? Temperature { get; set; }
        
        /// <summary>
        /// A list of new tokens to use to increase the model's likelihood of talking about new topics. 
        /// </summary>
        public float? FrequencyPenalty { get; set; }
        
        /// <summary>
        /// A list of new tokens to use to limit prompt sentence repetition.
        /// </summary>
        public float? PresencePenalty { get; set; }

        /// <summary>
        /// Reasoning effort for thinking model. If specified, Temperature, FrequencyPenalty, PresencePenalty are ignored.
        /// Supported values: "minimal", "low", "medium", and "high".
        /// Note: gpt-5.1 (and some future models) additionally support "none" for deterministic
        /// reasoning-free behavior; "minimal" was retired for that family. Treat the option as a
        /// per-provider set rather than a global enum until we introduce a typed wrapper.
        /// </summary>
        public string ReasoningEffort { get; set; }

        /// <summary>
        /// Translate the caller-facing sampling options into the actual fields to send on
        /// <see cref="OpenAIChatRequest"/>. When a non-empty <paramref name="reasoningEffort"/> is
        /// supplied, Temperature / FrequencyPenalty / PresencePenalty must be omitted because the
        /// backend rejects them in combination with reasoning_effort. Centralized so Chat,
        /// ChatCompletion / TryChatCompletion / TryCreateStructuredOutputChatCompletion can't
        /// drift into different combos.
        /// </summary>
        public static ResolvedSampling ResolveSampling(string reasoningEffort, float? temperature, float? frequencyPenalty = null, float? presencePenalty = null)
        {
            // Whitespace-only effort counts as absent, and any value used is trimmed, so " high "
            // becomes "high".
            var tunedReasoning = string.IsNullOrWhiteSpace(reasoningEffort) ? null : reasoningEffort.Trim();
            // Once reasoning effort is set, temperature and both penalties are dropped entirely
            // rather than sent alongside it.
            if (tunedReasoning != null)
            {
                // Example: ("low", 0.7f, 0.5f, null) resolves to ReasoningEffort "low" with every
                // sampling value null.
                return new ResolvedSampling { ReasoningEffort = tunedReasoning };
            }
            // With no reasoning effort, the three sampling values pass through unchanged, nulls
            // included.
            return new ResolvedSampling
            {
                Temperature = temperature,
                FrequencyPenalty = frequencyPenalty,
                PresencePenalty = presencePenalty
            };
        }

        /// <summary>
        /// Null leaves the token limit unset, and ToString then omits it.
        /// </summary>
        public int? MaxTokens { get; set; }
        
        public bool Stream { get; set; }

        
        //Designed to support OpenRouter only
        public ChatPromptType PromptType { get; set; }
        
        public string AlternateEndpointBaseUrl { get; set; }
        
        public ChatStructuredResponseFormat StructuredResponseFormat { get; set; }

        public override string ToString()
        {
            // Optional settings are added to the text only when they are set, each on its own
            // line.
            var format = StructuredResponseFormat == null ? string.Empty : $"\nStructured Response Format: {StructuredResponseFormat}";
            var alternateEndpoint = string.IsNullOrWhiteSpace(AlternateEndpointBaseUrl) ? string.Empty : "\nAlternate Endpoint Base Url: " + AlternateEndpointBaseUrl;
            var maxTokens = MaxTokens == null ? string.Empty : $"\nMax Tokens: {MaxTokens.Value}";
            var reasoning = string.IsNullOrWhiteSpace(ReasoningEffort) ? string.Empty : "\nReasoning Effort: " + ReasoningEffort;
            // Temperature is already known to be non-null here, so the fallback of 1 never
            // applies.
            var temperature = Temperature == null ? string.Empty : $"\nTemperature: {Temperature ?? 1}";
            // Tools are joined with a newline plus tab, so every tool after the first is indented.
            return $"Model: {Model}\r\nTools: \r\n    {string.Join("\n\t", Tools.Select(t => t.ToString()))}\r\nRequire Tool Call: {RequireToolCall}\r\nPromptType: {PromptType}{alternateEndpoint}{maxTokens}{temperature}{reasoning}{format}";
        }
    }

    /// <summary>
    /// Already-validated composition of the caller's sampling inputs. Consumers should unpack
    /// these into <see cref="OpenAIChatRequest"/> rather than resolving again downstream, because
    /// resolution is a one-shot policy decision and re-running it would risk asymmetric behavior
    /// between the streaming and non-streaming code paths.
    /// </summary>
    public readonly struct ResolvedSampling
    {
        /// <summary>
        /// Init-only properties make a resolved value unchangeable once it is built.
        /// </summary>
        public string ReasoningEffort { get; init; }
        public float? Temperature { get; init; }
        public float? FrequencyPenalty { get; init; }
        public float? PresencePenalty { get; init; }
    }
}
