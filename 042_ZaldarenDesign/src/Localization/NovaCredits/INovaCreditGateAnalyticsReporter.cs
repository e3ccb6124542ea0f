/*
 * Records the result of each credit gate evaluation.
 */
namespace Zaldaren.Design.Localization.NovaCredits
{
    internal interface INovaCreditGateAnalyticsReporter
    {
        void TrackGateEvaluated(NovaCreditGateResult gateResult);
    }
}
