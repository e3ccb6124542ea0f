using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;

/// <summary>
/// Structured response payload returned by <see cref="GetVoicesV2ToolArgsSchema" />.
/// Includes the user's latest project voice (empty voice when none is recorded)
/// and the voices returned by the chosen <see cref="GetVoicesV2ToolArgs.Source" />.
/// </summary>
/// <param name="LatestProjectVoice">The voice the user last used in this project; empty when none is recorded.</param>
/// <param name="Voices">Voices for the requested source, capped to 15 entries.</param>
[Description(
    "User's voices the AI should choose from, selecting from LatestProjectVoice or Voices based on the Source argument.")]
[method: JsonConstructor]
internal sealed record GetVoicesV2ToolResponse(
    [property: JsonPropertyName("latestProjectVoice"),
               Description("The voice the user last used in this project; empty when none is recorded.")]
    LatestProjectVoiceModel LatestProjectVoice,

    [property: JsonPropertyName("voices"),
               Description("Voices for the requested source, capped to 15 entries, ordenered by .Name.")]
    IReadOnlyList<VoiceModel> Voices
);
