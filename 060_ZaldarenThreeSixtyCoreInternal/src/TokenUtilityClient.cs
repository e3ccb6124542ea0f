using System.Net.Http;
using System.Threading.Tasks;
using IdentityModel.Client;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Revokes the signed-in user's tokens and asks the sign-in server about them (its
    /// revocation and introspection endpoints), for the service problem simulator.
    /// </summary>
    internal sealed class TokenUtilityClient
    {
        private readonly IOidc oidc;
        private readonly IOidcConfig oidcConfig;
        private readonly IProxyProvider proxyProvider;

        public TokenUtilityClient(IOidc oidc, IOidcConfig oidcConfig, IProxyProvider proxyProvider)
        {
            this.oidc = oidc;
            this.oidcConfig = oidcConfig;
            this.proxyProvider = proxyProvider;
        }

        public Task RevokeRefreshTokenAsync() => RevokeAsync(oidc.RefreshToken, "refresh_token");

        public Task RevokeAccessTokenAsync() => RevokeAsync(oidc.AccessToken, "access_token");

        public Task<string> GetRefreshTokenStatusAsync() => IntrospectAsync(oidc.RefreshToken, "refresh_token");

        public Task<string> GetAccessTokenStatusAsync() => IntrospectAsync(oidc.AccessToken, "access_token");

        private async Task RevokeAsync(string token, string tokenTypeHint)
        {
            using var httpClient = CreateHttpClient();
            var response = await httpClient.RevokeTokenAsync(new TokenRevocationRequest
            {
                Address = oidcConfig.RevokeEndpoint,
                ClientId = oidcConfig.ClientId,
                Token = token,
                TokenTypeHint = tokenTypeHint
            }).ConfigureAwait(false);
            if (response.IsError)
            {
                throw new OidcTokenClientProtocolException(response.Error);
            }
        }

        private async Task<string> IntrospectAsync(string token, string tokenTypeHint)
        {
            using var httpClient = CreateHttpClient();
            var response = await httpClient.IntrospectTokenAsync(new TokenIntrospectionRequest
            {
                Address = oidcConfig.IntrospectEndpoint,
                ClientId = oidcConfig.ClientId,
                Token = token,
                TokenTypeHint = tokenTypeHint
            }).ConfigureAwait(false);
            if (response.IsError)
            {
                throw new OidcTokenClientProtocolException(response.Error);
            }

            return response.Raw;
        }

        private HttpClient CreateHttpClient()
        {
            var proxy = proxyProvider.GetProxy();
            return new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = proxy != null });
        }
    }
}
