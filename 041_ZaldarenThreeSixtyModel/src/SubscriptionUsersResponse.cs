/*
 * Top-level subscription users response, pairing page metadata with that page's results, keyed by
 * property name.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public sealed record SubscriptionUsersResponse
{
    public SubscriptionUsersPageInfo PageInfo { get; init; }
    public SubscriptionUsersResults Results { get; init; }
}
