/*
 * Builds refresh-token delegating handlers from the current OIDC state and wires their refresh and
 * error events back to that state.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System.Net.Http;

    using Zaldaren.Configuration;

    using IdentityModel.Client;

    internal sealed class RefreshTokenHandlerFactory
    {
        private readonly IOidc oidc;
        private readonly IOidcConfig oidcConfig;
        private readonly IOidcTokenClientFactory tokenClientFactory;

        public RefreshTokenHandlerFactory(IOidc oidc, IOidcConfig oidcConfig, IOidcTokenClientFactory tokenClientFactory)
        {
            this.oidc = oidc;
            this.oidcConfig = oidcConfig;
            this.tokenClientFactory = tokenClientFactory;
        }

        public HttpMessageHandler Create(HttpMessageHandler innerHandler)
        {
            // The token endpoint falls back to the configured default when oidc has none. The
            // tokens are read now, so each handler starts from the tokens current at its creation.
            var handler = new RefreshTokenDelegatingHandler(
                this.tokenClientFactory.Create(
                    this.oidc.TokenEndpoint ?? this.oidcConfig.DefaultTokenEndpoint),
                this.oidc.RefreshToken,
                this.oidc.AccessToken,
                innerHandler);
            // Refreshed access, refresh and ID tokens are pushed back into oidc, and refresh
            // errors are forwarded to oidc.RefreshError.
            handler.TokenRefreshed += (accessToken, refreshToken, idToken) => this.oidc.TokensRefreshed(accessToken, refreshToken, idToken);
            handler.TokenRefreshError += this.oidc.RefreshError;
            return handler;
        }
    }
}
