/*
 * Requests billing decisions for localization: one for translation, and one for publishing a
 * course in a list of language pairs. The token defaults to CancellationToken.None, so callers may
 * leave it out.
 */
using Zaldaren.ThreeSixty.Model.BillingDecision;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ILocalizationBillingDecisionClient
    {
        Task<TranslationBillingDecisionResult> GetTranslationDecisionAsync(
            CancellationToken cancellationToken = default);
        
        Task<PublishBillingDecisionResult> GetPublishDecisionsAsync(
            string courseId,
            IReadOnlyList<BillingDecisionLanguagePair> languages,
            CancellationToken cancellationToken = default);
    }
}
