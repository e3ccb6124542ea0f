using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// One sign-in operation each: its outcome is the new session with what happened on the way.
    /// </summary>
    internal interface ISignIn
    {
        Task<SessionStateChange> SignInAsync();

        Task<SessionStateChange> SignInAsync(string accessToken, string idToken, string refreshToken);

        Task<SessionStateChange> ExchangeCodeAsync(string code, string codeVerifier, string redirectUri);

        Task<Dictionary<string, object>> GetRefreshTokenData();

        Task<string> GetAccessTokenAsync();
    }
}
