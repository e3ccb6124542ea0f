/*
 * Turns stored text-to-speech generation data into an immutable snapshot. The generation settings
 * are copied as they are, and the voice found through the voices manager adds its name, type,
 * availability and favorite flag.
 */
using System;
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Audio.AudioV2.Voices;

/// <summary>
/// Snapshot of a text-to-speech generation's settings and the state of its voice.
/// </summary>
internal sealed record AiTtsModel(
    string Text,
    string VoiceId,
    string? VoiceName,
    string? VoiceType,
    bool IsVoiceAvailable,
    bool IsVoiceFavorite,
    string PublicVoiceId,
    string PublicVoiceName,
    string ModelId,
    double Stability,
    double Speed,
    double SimilarityBoost,
    double Style,
    bool SpeakerBoost,
    bool GenerateClosedCaptions)
{
    public static AiTtsModel? From(AiAudioTtsGenerationData? data, IAiVoicesManager voicesManager, DateTimeOffset now)
    {
        // Null data yields a null snapshot instead of throwing.
        if (data is null)
        {
            return null;
        }

        // A null manager or an unmatched voice leaves voice null, so the name and type become null
        // and both flags become false.
        var voice = voicesManager?.FindVoice(data);
        // The voice counts as available only when it was found, its Type is not the enum default,
        // and it has not expired at the given moment.
        return new(
            data.Text,
            data.VoiceId,
            voice?.Name,
            voice is not null
                ? voice.Type.ToString()
                : null,
            voice is not null && voice.Type != default && !VoiceExpiration.IsExpiredAt(voice, now),
            voice?.IsFavorite ?? false,
            data.PublicVoiceId,
            data.PublicVoiceName,
            data.ModelId,
            data.Stability,
            data.Speed,
            data.SimilarityBoost,
            data.Style,
            data.SpeakerBoost,
            data.GenerateClosedCaptions);
    }
}
