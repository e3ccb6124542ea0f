using ElbeLia.AI.Audio.AudioV2.Voices;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>
/// An ElevenLabs community voice as exposed to the agent — a voice published and
/// shared by another user.
/// </summary>
/// <remarks>
/// <see cref="AccountVoiceId"/> is the id of the account voice the community voice is
/// linked to, when there is one.
/// </remarks>
internal sealed record CommunityVoiceModel(
    string PublicVoiceId,
    string Name,
    string Description,
    string? Category,
    SharedVoiceGender? Gender,
    SharedVoiceAge? Age,
    string? Language,
    string? Accent,
    SharedVoiceUseCase? UseCase,
    string? Descriptive,
    long UsageCharacterCountOneYear,
    long ClonedByCount,
    int? NoticePeriodDays,
    bool NeverExpires,
    bool IsFavorite,
    string? AccountVoiceId)
{
    /// <summary>
    /// The agent-facing model for <paramref name="voice"/>: a straight passthrough of the
    /// library's own shape, with the expiry the library derives read off it.
    /// </summary>
    public static CommunityVoiceModel From(CommunityVoice voice) =>
        new(
            voice.PublicVoiceId,
            voice.Name,
            voice.Description,
            voice.Category,
            voice.GenderValue,
            voice.AgeValue,
            voice.LanguageValue,
            voice.AccentValue,
            voice.UseCaseValue,
            voice.Descriptive,
            voice.UsageCharacterCountOneYear,
            voice.ClonedByCount,
            voice.NoticePeriod,
            VoiceExpiration.WillNeverExpire(voice),
            voice.IsFavorite,
            voice.AccountVoice?.Id);
}
