using System;
using System.Collections.Concurrent;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Services;

/// <summary>
/// Tracks which community voices have already been offered as favorite suggestions
/// in this session, so list/search past calls never offer the same voice twice.
/// </summary>
internal sealed class FavoriteOfferTracker
{
    /// <summary>
    /// Case-insensitive keys mean "Abc" and "abc" count as the same voice, so only the first casing
    /// is ever offered.
    /// </summary>
    private readonly ConcurrentDictionary<string, bool> offeredVoiceIds = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Marks a voice as already offered. Returns true only the first time per session.
    /// </summary>
    /// <param name="voiceId">The community voice id.</param>
    public bool TryMarkOffered(string voiceId)
    {
        // TryAdd makes the first-time check atomic: of concurrent callers with one id, exactly one
        // gets true. Null or empty ids always return false.
        return !string.IsNullOrEmpty(voiceId) && offeredVoiceIds.TryAdd(voiceId, true);
    }

    /// <summary>
    /// Clears the tracker (for testing; normally live for the whole session).
    /// </summary>
    public void Reset()
    {
        offeredVoiceIds.Clear();
    }
}
