#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Immutable identity; every change returns a copy through a with-expression, so a held instance
/// never changes under its reader.
/// </summary>
internal sealed record LaunchDarklyIdentity
{
    /// <summary>
    /// Shared empty instance with no user and no opt-ins; IsSignedIn is false and LabsKeys is
    /// empty.
    /// </summary>
    public static LaunchDarklyIdentity SignedOut { get; } = new();

    /// <summary>
    /// User id resolved from the signed-in account session. Together with <see cref="SubscriptionId"/>
    /// and <see cref="Region"/> it forms the LaunchDarkly user context.
    /// </summary>
    public string? UserId { get; private init; }

    public string? SubscriptionId { get; private init; }

    public string? Region { get; private init; }

    public bool IsSignedIn => !string.IsNullOrEmpty(UserId);

    /// <summary>
    /// Labs keys (LaunchDarkly feature names) of the opt-ins made by the key owner. Filtered to the active
    /// user: only opt-ins made by <see cref="UserId"/> are reported, so opting in as one account and then
    /// switching to another cannot leak those targets into it.
    /// </summary>
    public IReadOnlyList<string> LabsKeys => IsSignedIn && OptInsByUserId.TryGetValue(UserId!, out var keys)
        ? keys
        : Array.Empty<string>();

    // Opt-ins are keyed by the user id that made them.
    private Dictionary<string, IReadOnlyList<string>> OptInsByUserId { get; init; } =
        new Dictionary<string, IReadOnlyList<string>>(StringComparer.Ordinal);

    /// <summary>
    /// A signed-out identity never matches, even when userId is null or empty.
    /// </summary>
    public bool IsSignedInAs(string? userId) => IsSignedIn && string.Equals(UserId, userId, StringComparison.Ordinal);

    public LaunchDarklyIdentity WithSession(string? userId, string? subscriptionId, string? region) =>
        this with { UserId = userId, SubscriptionId = subscriptionId, Region = region };

    /// <summary>
    /// Clears only the session; stored opt-ins stay, so signing back in as the same user restores
    /// that user's LabsKeys.
    /// </summary>
    public LaunchDarklyIdentity WithoutSession() => this with { UserId = null, SubscriptionId = null, Region = null };

    public LaunchDarklyIdentity WithSharedLabs(
        SharedLabsState state,
        IEnumerable<ISharedLabsFeatureFlag> sharedLabsFlags)
    {
        // The enabled labs keys, distinct and in ordinal order.
        var labsKeys = sharedLabsFlags
            .Select(flag => flag.LabsKey)
            .Where(state.IsEnabled)
            .Distinct(StringComparer.Ordinal)
            .OrderBy(key => key, StringComparer.Ordinal)
            .ToList();

        // Copies the dictionary rather than mutating it, since earlier record copies share the
        // same instance; replaces any earlier opt-ins for state.UserId.
        return this with
        {
            OptInsByUserId = new Dictionary<string, IReadOnlyList<string>>(OptInsByUserId, StringComparer.Ordinal)
            {
                [state.UserId] = labsKeys
            }
        };
    }
}
