using System.Net.Http;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Api;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Makes token clients for the desktop's OIDC client id, through the configured proxy.
    /// </summary>
    internal sealed class OidcTokenClientFactory : IOidcTokenClientFactory
    {
        private readonly IOidcConfig oidcConfig;
        private readonly IProxyProvider proxyProvider;

        public OidcTokenClientFactory(IOidcConfig oidcConfig, IProxyProvider proxyProvider)
        {
            this.oidcConfig = oidcConfig;
            this.proxyProvider = proxyProvider;
        }

        public TokenClient Create(string tokenEndpoint)
        {
            return Create(tokenEndpoint, refreshTokensOnRequest: false);
        }

        /// <summary>
        /// Whether refresh tokens are rotated on each request is the token endpoint's choice; the
        /// client asks the same either way.
        /// </summary>
        public TokenClient Create(string tokenEndpoint, bool refreshTokensOnRequest)
        {
            var proxy = proxyProvider.GetProxy();
            return new TokenClient(tokenEndpoint, oidcConfig.ClientId, new HttpClientHandler { Proxy = proxy, UseProxy = proxy != null });
        }
    }
}
