/*
 * Lists the subscription kinds, individual or team, with Unknown as the zero default.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum SubscriptionType
    {
        Unknown,
        Individual,
        Team
    }
}
