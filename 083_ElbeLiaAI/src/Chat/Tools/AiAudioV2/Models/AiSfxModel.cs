/*
 * Copies the five settings of an AiAudioSfxGenerationData into an immutable record, one field at a
 * time.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

using Zaldaren.Design.Ai.Audio;

internal sealed record AiSfxModel(string Prompt, bool AutoDuration, double Duration, double PromptInfluence,
    bool GenerateClosedCaptions)
{
    /// <summary>
    /// A null input yields null, so callers must check the result.
    /// </summary>
    public static AiSfxModel From(AiAudioSfxGenerationData? data) => data is null
        ? null
        : new(data.Prompt, data.AutoDuration, data.Duration, data.PromptInfluence, data.GenerateClosedCaptions);
}
