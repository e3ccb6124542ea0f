/*
 * Records which localization credit system applies and whether it was actually fetched.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.BillingDecision;

[MessagePackObject(true)]
public record TranslationBillingDecisionResult
{
    public Zaldaren.Configuration.Subscriptions.LocalizationCreditSystem CreditSystem { get; init; }
    public bool WasFetched { get; init; }

    /// <summary>
    /// Builds a new fallback on each access, with an Unknown credit system and WasFetched false.
    /// </summary>
    public static TranslationBillingDecisionResult Unknown => new TranslationBillingDecisionResult
    {
        CreditSystem = Configuration.Subscriptions.LocalizationCreditSystem.Unknown,
        WasFetched = false
    };
}
