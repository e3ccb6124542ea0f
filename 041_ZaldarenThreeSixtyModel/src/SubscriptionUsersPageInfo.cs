/*
 * Page metadata of a subscription users response, holding the total result count.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public sealed record SubscriptionUsersPageInfo
{
    public int TotalResults { get; init; }
}
