using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.Client;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// A client of one OIDC token endpoint that owns its HTTP connection (the disposable token
    /// client the code was written against), over IdentityModel's token requests.
    /// </summary>
    public sealed class TokenClient : IDisposable
    {
        private readonly HttpClient httpClient;
        private readonly IdentityModel.Client.TokenClient tokenClient;

        public TokenClient(string address, string clientId, HttpMessageHandler innerHttpMessageHandler)
        {
            httpClient = new HttpClient(innerHttpMessageHandler);
            tokenClient = new IdentityModel.Client.TokenClient(httpClient, new TokenClientOptions
            {
                Address = address,
                ClientId = clientId,
                ClientCredentialStyle = ClientCredentialStyle.PostBody
            });
        }

        public Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken, string scope = null, CancellationToken cancellationToken = default)
        {
            return tokenClient.RequestRefreshTokenAsync(refreshToken, scope, cancellationToken: cancellationToken);
        }

        public Task<TokenResponse> RequestAuthorizationCodeTokenAsync(string code, string redirectUri, string codeVerifier = null, CancellationToken cancellationToken = default)
        {
            return tokenClient.RequestAuthorizationCodeTokenAsync(code, redirectUri, codeVerifier, cancellationToken: cancellationToken);
        }

        public void Dispose()
        {
            httpClient.Dispose();
        }
    }
}
