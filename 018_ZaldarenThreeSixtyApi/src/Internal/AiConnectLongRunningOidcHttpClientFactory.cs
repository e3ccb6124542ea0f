/*
 * Builds an OidcHttpClientFactory with a six-minute timeout (360,000 ms), passing the given
 * refresh-token handler factory through, and exposes it as Factory.
 */
using System;
using System.Net.Http;

namespace Zaldaren.ThreeSixty.Api.Internal;

internal sealed class AiConnectLongRunningOidcHttpClientFactory
{
    private const int TimeoutMilliseconds = 360_000;

    public OidcHttpClientFactory Factory { get; }

    public AiConnectLongRunningOidcHttpClientFactory(RefreshTokenHandlerFactory refreshTokenHandlerFactory)
    {
        Factory = new OidcHttpClientFactory(TimeSpan.FromMilliseconds(TimeoutMilliseconds), refreshTokenHandlerFactory);
    }
}
