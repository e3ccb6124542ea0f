using System;
namespace ElbeLia.AI.Audio.AudioV2.Voices;

/// <summary>
/// Expiry rules shared by account and community cards. All comparisons take the caller's now, so
/// results are repeatable in tests.
/// </summary>
internal static class VoiceExpiration
{
    public const int InfinityNoticePeriodDays = 4015;

    /// <summary>
    /// A voice counts as never expiring only with no expiration date at all, plus either the
    /// Zaldaren type or an infinite notice period. A dated Zaldaren voice still expires.
    /// </summary>
    public static bool WillNeverExpire(CardVoice voice) =>
        GetExpirationDate(voice) == null &&
        (voice.IsZaldaren || voice.HasInfinityNoticePeriod);

    /// <summary>
    /// Uses the same inclusive rule as LegacyVoices.IsExpired: expiry at exactly now counts as
    /// expired.
    /// </summary>
    public static bool IsExpiredAt(CardVoice voice, DateTimeOffset now)
        => (GetExpirationDate(voice) is { } exp && exp <= now);
    /// <summary>
    /// Partial days round up. 12 hours left gives 1, and 1.5 days gives 2. Past the date the result
    /// is zero or negative: 12 hours over gives 0, and 36 hours over gives -1.
    /// </summary>
    public static int GetDaysLeft(DateTimeOffset expirationDate, DateTimeOffset now)
        => (int)Math.Ceiling((expirationDate - now).TotalDays);

    /// <summary>
    /// A community voice uses the date of its linked account voice. Unlinked ones have no date.
    /// </summary>
    private static DateTimeOffset? GetExpirationDate(CardVoice voice) => voice switch
    {
        AccountVoice account => account.ExpirationDate,
        CommunityVoice { AccountVoice: { } account } => account.ExpirationDate,
        _ => null,
    };
}
