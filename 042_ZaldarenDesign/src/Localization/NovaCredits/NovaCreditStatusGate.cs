/*
 * Produces a credit gate result for localization by combining subscription metadata, a feature
 * flag, the translation billing decision and a refreshed credit status. EvaluateAsync and
 * PeekAsync share one path through EvaluateCoreAsync, and only EvaluateAsync reports the result to
 * analytics. The subscription and flag checks run first, so neither the billing service nor the
 * status service is called when they fail. The billing decision is awaited before any status
 * refresh, and every evaluation past those checks writes one log line.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.BillingDecision;
using Zaldaren.ThreeSixty.Model.NovaCredits;
using System.Collections.Generic;
using Serilog;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization.NovaCredits;

internal class NovaCreditStatusGate : INovaCreditStatusGate
{
    private readonly INovaCreditStatusService novaCreditStatusService;
    private readonly ILocalizationBillingDecisionService localizationBillingDecisionService;
    private readonly ISubscriptionFeatureService subscriptionFeatureService;
    private readonly IFeatureService featureService;
    private readonly INovaCreditGateAnalyticsReporter analyticsReporter;
    private readonly ILogger logger;

    public NovaCreditStatusGate(
        INovaCreditStatusService novaCreditStatusService,
        ILocalizationBillingDecisionService localizationBillingDecisionService,
        ISubscriptionFeatureService subscriptionFeatureService,
        IFeatureService featureService,
        INovaCreditGateAnalyticsReporter analyticsReporter,
        ILogger logger)
    {
        this.novaCreditStatusService = novaCreditStatusService;
        this.localizationBillingDecisionService = localizationBillingDecisionService;
        this.subscriptionFeatureService = subscriptionFeatureService;
        this.featureService = featureService;
        this.analyticsReporter = analyticsReporter;
        this.logger = logger;
    }

    // The subscription counts as known only once a non-empty feature-metadata map has been loaded.
    private bool IsSubscriptionKnown
    {
        get
        {
            var subscription = subscriptionFeatureService.GetSubscriptionMetadata();
            // A null metadata object, a null Features value or an empty map all give false, which
            // sends EvaluateCoreAsync straight to the NotApplicable result.
            return subscription?.Features is IDictionary<string, SubscriptionFeatureMetadata> features && features.Count > 0;
        }
    }

    /// <summary>
    /// Evaluates and also passes the result to the analytics reporter.
    /// </summary>
    public Task<NovaCreditGateResult> EvaluateAsync(CancellationToken cancellationToken = default)
        => EvaluateCoreAsync(recordDecision: true, cancellationToken);

    /// <summary>
    /// Runs the same evaluation as EvaluateAsync, including the status refresh and the log line,
    /// but sends nothing to analytics.
    /// </summary>
    public Task<NovaCreditGateResult> PeekAsync(CancellationToken cancellationToken = default)
        => EvaluateCoreAsync(recordDecision: false, cancellationToken);

    private async Task<NovaCreditGateResult> EvaluateCoreAsync(bool recordDecision, CancellationToken cancellationToken)
    {
        // Because of the short-circuit, the feature flag is checked only once the subscription is
        // known, and either check failing returns without calling the billing or status services.
        if (!IsSubscriptionKnown || !featureService.IsAvailable(Features.LocalizationConsumesNovaCredits))
        {
            // Neither service was asked, so the status and billing parts carry Offline and
            // Unknown, and this path is neither logged nor reported.
            return new NovaCreditGateResult(
                NovaCreditGateDecision.NotApplicable,
                NovaCreditStatusResult.Offline,
                TranslationBillingDecisionResult.Unknown);
        }

        // The billing decision is resolved before any enrollment call; subscription-included units skip the refresh.
        var billingDecision = await localizationBillingDecisionService.GetTranslationDecisionAsync(cancellationToken).ConfigureAwait(false);
        NovaCreditGateResult result;
        // Only a fetched decision naming SubscriptionIncludedUnits skips the refresh, while an
        // unfetched decision or any other credit system goes on to the status refresh.
        if (billingDecision is { WasFetched: true, CreditSystem: LocalizationCreditSystem.SubscriptionIncludedUnits })
        {
            // The fetched billing decision is kept, but the status is Offline because no refresh
            // ran.
            result = new NovaCreditGateResult(
                NovaCreditGateDecision.NotApplicable,
                NovaCreditStatusResult.Offline,
                billingDecision);
        }
        else
        {
            // Nova (or billing unresolved): refresh the enrollment status.
            var status = await novaCreditStatusService.RefreshAsync(cancellationToken).ConfigureAwait(false);
            // For example, a refreshed status of Low gives ProceedWithNotice, Depleted gives
            // Blocked and Ok gives Proceed.
            var decision = ToDecision(status.Status);

            result = new NovaCreditGateResult(decision, status, billingDecision);
        }

        // Keep the payload to the decision and the status -> no enrollment tokens, no PII.
        logger.Information(
            "Nova credit gate decided {Decision} from status {Status} fetched {WasFetched}",
            result.Decision,
            result.Status.Status,
            result.Status.WasFetched);

        if (recordDecision)
        {
            analyticsReporter.TrackGateEvaluated(result);
        }

        return result;
    }

    /// <summary>
    /// Any status not listed maps to Unknown rather than to Proceed or Blocked. Inactive (not enrolled) means
    /// the gate does not apply.
    /// </summary>
    private static NovaCreditGateDecision ToDecision(NovaCreditStatus status) => status switch
    {
        NovaCreditStatus.Ok => NovaCreditGateDecision.Proceed,
        NovaCreditStatus.Low => NovaCreditGateDecision.ProceedWithNotice,
        NovaCreditStatus.Depleted => NovaCreditGateDecision.Blocked,
        NovaCreditStatus.Inactive => NovaCreditGateDecision.NotApplicable,
        _ => NovaCreditGateDecision.Unknown
    };
}
