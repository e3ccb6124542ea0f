/*
 * Pairs a credit status with a flag for whether it was actually fetched. Offline builds a new,
 * unfetched result on each access.
 */
using Zaldaren.Configuration.Subscriptions;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.NovaCredits;

[MessagePackObject(keyAsPropertyName: true)]
public record NovaCreditStatusResult
{
    public NovaCreditStatus Status { get; init; }
    public bool WasFetched { get; init; }
    public static NovaCreditStatusResult Offline => new() { Status = NovaCreditStatus.Offline, WasFetched = false };
}
