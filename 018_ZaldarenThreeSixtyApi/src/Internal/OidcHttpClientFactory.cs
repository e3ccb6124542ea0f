/*
 * Creates HTTP clients whose message handler chain puts a refresh-token handler around the base
 * client handler.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Net.Http;

    internal sealed class OidcHttpClientFactory : HttpClientFactory
    {
        private readonly RefreshTokenHandlerFactory refreshTokenHandlerFactory;

        public OidcHttpClientFactory(TimeSpan? timeout, RefreshTokenHandlerFactory refreshTokenHandlerFactory)
            : base(timeout)
        {
            this.refreshTokenHandlerFactory = refreshTokenHandlerFactory;
        }

        protected override HttpMessageHandler CreateClientHandler(IRequestConfiguration requestConfiguration)
        {
            // The base handler is created first and then wrapped. The refresh-token handler
            // therefore runs outermost and passes each request inward to the base handler.
            return this.refreshTokenHandlerFactory.Create(base.CreateClientHandler(requestConfiguration));
        }
    }
}
