using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Signs the user in and out. Every successful call returns the resulting ISession.
  /// </summary>
  public interface ISignIn
  {
    event EventHandler<EventArgs<ISession>> SessionChanged;

    /// <summary>
    /// Kept for backward compatibility since U78 service release
    /// </summary>
    [Obsolete("Kept for backward compatibility since U78 service release")]
    Task<ISession> SignInAsync();

    /// <summary>
    /// The reason string is passed through to the sign-in flow. Prefer this overload over the
    /// parameterless one.
    /// </summary>
    Task<ISession> SignInAsync(string reason);

    /// <summary>
    /// Called by external oAuth authentication services to provide the token data
    /// </summary>
    Task<ISession> SignInAsync(string accessToken, string idToken, string refreshToken);

    /// <summary>
    /// Called to complete Auth Code + PKCE flow
    /// </summary>
    Task<ISession> ExchangeCodeAsync(string code, string codeVerifier, string redirectUri);

    Task<ISession> SignOutAsync(ISession session);
    
    /// <summary>
    /// Returns the refresh token data as a name-value dictionary.
    /// </summary>
    Task<Dictionary<string, object>> GetRefreshTokenData();

    Task<string> GetAccessTokenAsync();
  }
}
