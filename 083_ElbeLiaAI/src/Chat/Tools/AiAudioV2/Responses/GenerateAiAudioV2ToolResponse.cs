using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;

/// <summary>
/// Structured response payload returned by <see cref="GenerateAiAudioV2ToolArgsSchema" />.
/// Typically used to summarize which audio type was generated and the resulting iteration ID.
/// </summary>
/// <param name="IterationId">Newly generated iteration identifier.</param>
/// <param name="AudioType">Which audio type was generated (TTS or SFX).</param>
/// <param name="Label">Optional caller-supplied label that was echoed onto the
/// generated iteration's <see cref="AudioItemViewModel.AiLabel" /> so the AI
/// can correlate iterations it creates across tool calls.</param>
/// <param name="AiTts">AI TTS.</param>
/// <param name="AiSfx">AI SFX.</param>
[Description("Result of generating an AI audio v2 iteration (TTS or SFX).")]
[method: JsonConstructor]
internal sealed record GenerateAiAudioV2ToolResponse(
    [property: JsonPropertyName("iterationId"), Description("The new iteration's unique identifier.")]
    string IterationId,

    [property: JsonPropertyName("audioType"), Description("Which kind of audio was generated.")]
    AiAudioGenerationType AudioType,

    [property: JsonPropertyName("label"),
               Description("The short caller-supplied label echoed onto the generated iteration's AiLabel.")]
    string Label,

    [property: JsonPropertyName("aiTts"), Description("The language model used to generate TTS.")]
    AiTtsModel AiTts,

    [property: JsonPropertyName("aiSfx"), Description("The language model used to generate SFX.")]
    AiSfxModel AiSfx
);
