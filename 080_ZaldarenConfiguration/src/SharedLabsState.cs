using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Configuration;

/// <summary>
/// Represents one user's cached copy of the settings Labs shared experiments catalog.
/// </summary>
public sealed record SharedLabsState
{
    /// <summary>
    /// Gets an empty state.
    /// </summary>
    public static SharedLabsState Empty { get; } = new();

    /// <summary>
    /// Zaldaren cloud user ID that owns this catalog state.
    /// </summary>
    public string UserId { get; init; } = string.Empty;

    /// <summary>
    /// True when this state came from the stage Labs service.
    /// </summary>
    public bool IsStage { get; init; }

    /// <summary>
    /// Labs entries ordered exactly as returned by the backend.
    /// </summary>
    public IReadOnlyList<SharedLabsEntry> Entries { get; init; } = Array.Empty<SharedLabsEntry>();

    /// <summary>
    /// Labs keys that were enabled when the backend returned this state.
    /// </summary>
    public IReadOnlyList<string> EnabledKeys { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Revision identifier of this state.
    /// </summary>
    public Guid Revision { get; init; }

    /// <summary>
    /// Creates an empty state marker for the supplied user and environment.
    /// </summary>
    public static SharedLabsState CreateEmpty(string userId, bool isStage) => new()
    {
        UserId = userId,
        IsStage = isStage,
    };

    /// <summary>
    /// Determines whether this state belongs to the supplied user and environment.
    /// </summary>
    public bool BelongsTo(string userId, bool isStage) =>
        string.Equals(UserId, userId, StringComparison.Ordinal) && (IsStage == isStage);

    /// <summary>
    /// Determines whether the backend catalog still includes the supplied LaunchDarkly key.
    /// </summary>
    public bool IsListed(string labsKey) => FindEntry(labsKey) is not null;

    /// <summary>
    /// Determines whether the backend currently reports the supplied key as enabled.
    /// </summary>
    public bool IsEnabled(string labsKey) =>
        IsListed(labsKey) && EnabledKeys.Contains(labsKey, StringComparer.Ordinal);

    /// <summary>
    /// Determines whether this state has the same catalog entries and enabled keys as the supplied ones,
    /// regardless of order.
    /// </summary>
    public bool HasSameFeatures(IEnumerable<SharedLabsEntry> entries, IEnumerable<string> enabledKeys) =>
        new HashSet<SharedLabsEntry>(Entries).SetEquals(entries) &&
            new HashSet<string>(EnabledKeys, StringComparer.Ordinal).SetEquals(enabledKeys);

    /// <summary>
    /// Finds the entry for a canonical LaunchDarkly key.
    /// </summary>
    public SharedLabsEntry? FindEntry(string labsKey) =>
        Entries.FirstOrDefault(entry => string.Equals(entry.Key, labsKey, StringComparison.Ordinal));

    /// <summary>
    /// Returns a copy with one listed key's enabled state changed.
    /// </summary>
    public SharedLabsState WithEnabled(string labsKey, bool isEnabled)
    {
        // Removing every ordinal match first keeps the key at most once. Enabling an already
        // enabled key moves it to the end instead of adding a copy, and disabling removes all
        // copies. For example, EnabledKeys [a, b] with WithEnabled("a", true) gives [b, a].
        var withoutKey = EnabledKeys.Where(key => !string.Equals(key, labsKey, StringComparison.Ordinal));

        // The copy keeps UserId, IsStage, Entries and Revision as they are. The key is not checked
        // against Entries, so an unlisted key can be stored here while IsEnabled still reports
        // false for it.
        return this with
        {
            EnabledKeys = isEnabled
                ? withoutKey.Append(labsKey).ToArray()
                : withoutKey.ToArray(),
        };
    }
}
