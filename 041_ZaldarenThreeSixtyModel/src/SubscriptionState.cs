/*
 * Lists the subscription states, starting with Unknown at zero and moving through trials and
 * cancellation to Active.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum SubscriptionState
    {
        Unknown,
        NoSubscription,
        ExpiredTrial,
        Canceled,
        ActiveTrial,
        Active
    }
}
