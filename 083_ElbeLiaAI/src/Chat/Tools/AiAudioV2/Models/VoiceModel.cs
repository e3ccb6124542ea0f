using System;
using System.Globalization;
using ElbeLia.AI.Audio.AudioV2.Voices;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>
///     A structured view of one voice in the user's library (owned, project, recent, or favorite),
///     shaped for tool output. Sorts the source voice's value fields into nullable columns and turns
///     raw dates into plain strings: the expiration calendar date plus a day counter.
/// </summary>
internal sealed record VoiceModel(
    string Id,
    string Name,
    string Type,
    bool IsFavorite,
    bool IsRecent,
    bool IsInProject,
    bool NeverExpires,
    bool IsExpiring,
    bool IsExpired,
    string? ExpirationDate,
    int? DaysUntilExpiration,
    int? NoticePeriodDays,
    string? Category,
    SharedVoiceGender? Gender,
    SharedVoiceAge? Age,
    string? Language,
    string? Accent,
    SharedVoiceUseCase? UseCase,
    string? Descriptive,
    string? Description,
    string? PublicVoiceId,
    string? PublicVoiceName)
{
    /// <summary>
    ///     Builds the structured row for one account voice, deriving fields like
    ///     expiration and days-until-expiration from the source voice's value fields.
    /// </summary>
    /// <param name="voice">The source voice.</param>
    /// <param name="isRecent">Whether the voice appears because it was chosen before.</param>
    /// <param name="now">The current time, used to decide whether the voice is expiring or expired.</param>
    public static VoiceModel From(AccountVoice voice, bool isRecent, DateTimeOffset now)
    {
        // A null expiration leaves both expiring and expired false, so a voice with no date
        // reports neither; NeverExpires comes from VoiceExpiration and is not derived from this
        // null.
        var expiration = voice.ExpirationDate;
        // Strictly later than now counts as expiring; an expiration equal to now falls to expired
        // below, so the two flags are never both true.
        var expiring = expiration is { } moment && moment > now;
        var expired = expiration is { } past && past <= now;
        // The date is formatted with the invariant culture so the string reads the same, e.g.
        // "2030-01-05", whatever the user's locale; the day counter is filled only while expiring,
        // so an expired voice gets a date but a null count.
        return new VoiceModel(
            voice.Id,
            voice.Name,
            voice.Type.ToString(),
            voice.IsFavorite,
            isRecent,
            voice.IsInProject,
            VoiceExpiration.WillNeverExpire(voice),
            expiring,
            expired,
            expiration?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            expiration is { } date && expiring ? VoiceExpiration.GetDaysLeft(date, now) : null,
            voice.NoticePeriod,
            voice.Category,
            voice.GenderValue,
            voice.AgeValue,
            voice.LanguageValue,
            voice.AccentValue,
            voice.UseCaseValue,
            voice.Descriptive,
            voice.Description,
            voice.PublicVoiceId,
            voice.PublicVoiceName);
    }
}
