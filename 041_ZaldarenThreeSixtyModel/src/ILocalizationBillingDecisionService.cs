using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


#nullable enable
namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Fetches localization related billing decisions from the remote service.
/// </summary>
public interface ILocalizationBillingDecisionService
{
    /// <summary>
    /// Gets the Translation (localization) billing decision
    /// </summary>
    Task<BillingDecision.TranslationBillingDecisionResult> GetTranslationDecisionAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the Publish (Reach) billing decision
    /// </summary>
    /// <param name="courseId">Course ID to check, optional</param>
    Task<BillingDecision.PublishBillingDecisionResult> GetPublishDecisionsAsync(string courseId, IReadOnlyList<BillingDecision.BillingDecisionLanguagePair> languages, CancellationToken cancellationToken = default);
}
