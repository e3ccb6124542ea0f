/*
 * Flattens a voice from the shared library into an immutable record, noting whether the caller
 * already has it among their own voices.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

internal sealed record SharedVoiceLibraryModel(
    string PublicVoiceId,
    string PublicOwnerId,
    string Name,
    string? Description,
    string Category,
    string Gender,
    string Age,
    string Language,
    string Accent,
    string UseCase,
    string Descriptive,
    long UsageCharacterCountOneYear,
    long ClonedByCount,
    int? NoticePeriodDays,
    string? PreviewUrl,
    string? MyVoiceId,
    bool IsAlreadyInMyVoices)
{
    /// <summary>
    /// Looks up the library voice id as a key in the caller's map of added voices, whose values
    /// become MyVoiceId.
    /// </summary>
    public static SharedVoiceLibraryModel FromLibraryVoice(AiConnectLibraryVoice voice, IReadOnlyDictionary<string, string> myVoicesByPublicId)
    {
        // On a miss myVoiceId stays null, giving a null MyVoiceId and false IsAlreadyInMyVoices; a
        // hit sets both.
        _ = myVoicesByPublicId.TryGetValue(voice.VoiceId, out string? myVoiceId);
        return new SharedVoiceLibraryModel(
            voice.VoiceId,
            voice.PublicOwnerId,
            voice.Name,
            voice.Description,
            voice.Category,
            voice.Gender,
            voice.Age,
            voice.Language,
            voice.Accent,
            voice.UseCase,
            voice.Descriptive,
            voice.UsageCharacterCountOneYear,
            voice.ClonedByCount,
            voice.NoticePeriod,
            voice.PreviewUrl,
            myVoiceId,
            myVoiceId is not null);
    }
}
