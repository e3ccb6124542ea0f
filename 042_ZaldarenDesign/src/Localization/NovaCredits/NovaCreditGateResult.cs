/*
 * Bundles a credit gate decision with the enrollment status and billing decision it was based on.
 */
using Zaldaren.ThreeSixty.Model.BillingDecision;
using Zaldaren.ThreeSixty.Model.NovaCredits;

namespace Zaldaren.Design.Localization.NovaCredits;

public record NovaCreditGateResult(
    NovaCreditGateDecision Decision,
    NovaCreditStatusResult Status,
    TranslationBillingDecisionResult BillingDecision);
