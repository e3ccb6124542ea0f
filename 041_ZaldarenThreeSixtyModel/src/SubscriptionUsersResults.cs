/*
 * Wraps the list of subscription users carried in one response page.
 */
using System.Collections.Generic;

using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public sealed record SubscriptionUsersResults
{
    public IReadOnlyList<SubscriptionUser> Users { get; init; }
}
