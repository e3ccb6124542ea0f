/*
 * Holds what is known about the user's credit purchasing and derives from it whether self-service
 * checkout can be offered.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.Growth;

[MessagePackObject(true)]
public sealed record CreditPurchaserIdentity
{
    /// <summary>
    /// Builds a new instance on each read, with all flags false and no subscription, so CanCheckOut
    /// is false.
    /// </summary>
    public static CreditPurchaserIdentity Unknown => new();

    public bool IsPurchaser { get; init; }

    public bool PurchasedByReseller { get; init; }

    public bool SelfServiceCheckoutEnabled { get; init; }

    public string? SubscriptionId { get; init; }

    public bool WasFetched { get; init; }

    /// <summary>
    /// Computed, so not serialized; all five conditions must hold.
    /// </summary>
    [IgnoreMember]
    public bool CanCheckOut => WasFetched && IsPurchaser && !PurchasedByReseller && SelfServiceCheckoutEnabled && !string.IsNullOrEmpty(SubscriptionId);
}
