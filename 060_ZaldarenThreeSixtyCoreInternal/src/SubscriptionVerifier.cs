/*
 * Decides whether a stored subscription may sign the given user in. The checks run in a fixed
 * order, and the first one that fails supplies the result and its reason. Structure, user, region
 * and state are checked first, then the offline validator's last-run record and clock, and last
 * the subscription's own offline permission, which is the only awaited step. Passing every check
 * yields SignedIn.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class SubscriptionVerifier : ISubscriptionVerifier
{
    private readonly IOfflineValidator _offlineValidator;

    public SubscriptionVerifier(IOfflineValidator offlineValidator)
    {
        _offlineValidator = offlineValidator;
    }

    public async Task<(SignInResult SignInResult, string Reason)> VerifyAsync(ISubscription subscription,
        string userId)
    {
        if (!subscription.IsWellFormed)
        {
            return (SignInResult.SignedOutInvalidSubscription, "Subscription is not well formed");
        }

        // This is an ordinal string comparison, so a null userId matches only a null UserId.
        if (subscription.UserId != userId)
        {
            return (SignInResult.SignedOutInvalidSubscription, $"User id does not match subscription");
        }

        if (subscription.Region == SubscriptionRegion.Unknown)
        {
            return (SignInResult.SignedOutInvalidSubscription, "Subscription is not associated with a valid region");
        }

        if (subscription.State == SubscriptionState.ExpiredTrial)
        {
            return (SignInResult.SignedOutTrialExpired, "Subscription is an expired trial");
        }

        if (subscription.State == SubscriptionState.Canceled)
        {
            return (SignInResult.SignedOutSubscriptionCanceled, "Subscription has been canceled");
        }

        // Tested before Validate, so a missing last-run record is reported as SignedOutError
        // rather than as a clock failure.
        if (!_offlineValidator.LastRunExists)
        {
            return (SignInResult.SignedOutError, "Last run file does not exist");
        }

        if (!_offlineValidator.Validate(subscription.OfflineFrom))
        {
            return (SignInResult.SignedOutInvalidClock, "Clock is not valid");
        }

        if (!await subscription.IsOfflineAllowedAsync().ConfigureAwait(false))
        {
            return (SignInResult.SignedOutOfflineUseNotAllowed, "Offline use not allowed");
        }

        return (SignInResult.SignedIn, "Success");
    }
}
