/*
 * Sends one analytics event per gate evaluation. The event carries the gate decision, the credit
 * status, the credit system, and whether the status and the billing decision were fetched, each as
 * a snake_case property.
 */
using Zaldaren.Analytics;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;

namespace Zaldaren.Design.Localization.NovaCredits;

internal class NovaCreditGateAnalyticsReporter(IStandardAnalytics analytics) : INovaCreditGateAnalyticsReporter
{
    public void TrackGateEvaluated(NovaCreditGateResult gateResult)
    {
        var properties = AnalyticsHelper.EmptyProperties
            .SetItem("nova_credit_gate_decision", ToDecisionValue(gateResult.Decision))
            .SetItem("nova_credit_status", gateResult.Status.Status.GetApiString())
            .SetItem("nova_credit_status_was_fetched", gateResult.Status.WasFetched)
            .SetItem("nova_credit_system", gateResult.BillingDecision.CreditSystem.GetApiString())
            .SetItem("nova_billing_decision_was_fetched", gateResult.BillingDecision.WasFetched);

        analytics.Track("Nova Credit Gate Evaluated", properties);
    }

    /// <summary>
    /// Maps each decision to a lowercase analytics value. Any value outside the three known cases
    /// is reported as "unknown" instead of throwing.
    /// </summary>
    private static string ToDecisionValue(NovaCreditGateDecision decision) => decision switch
    {
        NovaCreditGateDecision.Proceed => "proceed",
        NovaCreditGateDecision.ProceedWithNotice => "proceed_with_notice",
        NovaCreditGateDecision.Blocked => "blocked",
        _ => "unknown"
    };
}
