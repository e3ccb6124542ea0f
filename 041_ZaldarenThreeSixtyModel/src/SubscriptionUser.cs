/*
 * Immutable MessagePack record for one subscription user: identity, name, email, granted and
 * pending permissions, group ids and avatars, keyed by property name.
 */
using System.Collections.Generic;

using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public sealed record SubscriptionUser
{
    public string UserId { get; init; }

    public string Email { get; init; }

    public string FirstName { get; init; }

    public string LastName { get; init; }

    public IReadOnlyList<string> Permissions { get; init; }

    public IReadOnlyList<string> PendingPermissions { get; init; }

    public IReadOnlyList<string> GroupMembershipIds { get; init; }

    public SubscriptionUserAvatars Avatars { get; init; }
}
