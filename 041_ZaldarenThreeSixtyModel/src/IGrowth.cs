using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model.Growth;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Both the obsolete GetIdentityAsync and GetEngagementPayloadAsync overloads must remain
    /// implemented for older callers.
    /// </summary>
    public interface IGrowth
    {
        /// <summary>
        /// Retrieves the engagement identity information based on the 'forceEngagement' flag.
        /// </summary>
        /// <param name="forceEngagement">If true, force the return of an engagement id even if false by default.</param>
        /// <returns>Return the corresponding identity object.</returns>
        [System.Obsolete("Used for backwards compatibility with 102 and older")]
        Task<GrowthIdentityResponse> GetIdentityAsync(bool forceEngagement, CancellationToken cancellationToken);

        /// <summary>
        /// A new method for Lifts that allows passing of contentType, and contentId.
        /// </summary>
        Task<Growth.GrowthIdentityResponse> GetIdentityAsync(
            EngagementIdentityParameters parameters,
            CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves the purchaser identity information needed by the back-end to
        /// identify and deduct credits for the user.
        /// </summary>
        /// <returns>Return the corresponding identity object.</returns>
        Task<CreditPurchaserIdentity> GetCreditPurchaserAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Creates a record for the Engagement that was provided.
        /// </summary>
        /// <param name="requestJson">Json request payload for engagement creation.</param>
        Task CreateEngagementAsync(string requestJson, CancellationToken cancellationToken);

        /// <summary>
        /// Update the usage information of an existing Engagement.
        /// </summary>
        /// <param name="requestJson">Json request payload for update engagement.</param>
        Task UpdateEngagementAsync(string requestJson, CancellationToken cancellationToken);

        /// <summary>
        /// Get back a seeded engagement payload to use for initial update/save.
        /// Use for backward compatibility, only for 102.
        /// </summary>
        [System.Obsolete("Used for backwards compatibility with 102 and older")]
        Task<StorylineEngagement> GetEngagementPayloadAsync(string action, string lang, CancellationToken cancellationToken);

        /// <summary>
        /// Get back a seeded engagement payload to use for initial update/save.
        /// </summary>
        Task<StorylineEngagement> GetEngagementPayloadAsync(EngagementPayloadParameters parameters,
            CancellationToken cancellationToken);
    }
}
