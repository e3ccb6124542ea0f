using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// The service's sign-in as its clients see it: the sign-in operations with the subscription
    /// state and type of the current session.
    /// </summary>
    internal interface IServiceSignIn : Zaldaren.ThreeSixty.Model.ISignIn, ISubscriptionStateProvider, ISubscriptionTypeProvider
    {
    }
}
