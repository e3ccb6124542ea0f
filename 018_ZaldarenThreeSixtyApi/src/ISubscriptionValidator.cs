/*
 * Validates a subscription token together with a nonce.
 */
namespace Zaldaren.ThreeSixty.Api
{
    public interface ISubscriptionValidator
    {
        void ValidateSubscription (string subscriptionToken, string nonce);
    }
}
