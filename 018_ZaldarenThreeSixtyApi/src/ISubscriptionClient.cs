namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Client for subscription data, scoped by the settable ids below.
    /// </summary>
    public interface ISubscriptionClient : IJsonClient<string>
    {
        /// <summary>
        /// Settable. Change the ids before the next GetAsync so the request targets the right
        /// subscription and user.
        /// </summary>
        string SubscriptionId { get; set; }
        string UserId { get; set; }

        /// the auth id (auth0|ABC3455) of the currently authenticated, logged in user. For 3.0
        /// used primarily to turn on features for the Zaldaren.ly Preview team.
        string AuthenticatedUserId { get; set; }
    }
}
