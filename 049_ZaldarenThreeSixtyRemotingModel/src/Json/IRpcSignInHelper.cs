/*
 * Signs in through Tasks that return RpcSession values, and raises SessionChanged with one.
 * Besides sign-in by reason and by tokens, ExchangeCodeAsync takes a code, a code verifier and a
 * redirect URI, the inputs of an OAuth 2.0 authorization-code exchange with PKCE.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

public interface IRpcSignInHelper
{
    event EventHandler<EventArgs<RpcSession>> SessionChanged;

    Task<RpcSession> SignInAsync(string reason);
        
    Task<RpcSession> SignInAsync(string accessToken, string idToken, string refreshToken);

    Task<RpcSession> ExchangeCodeAsync(string code, string codeVerifier, string redirectUri);

    Task<RpcSession> SignOutAsync(RpcSession session);

    Task<Dictionary<string, object>> GetRefreshTokenDataAsync();

    Task<string> GetAccessTokenAsync();
}
