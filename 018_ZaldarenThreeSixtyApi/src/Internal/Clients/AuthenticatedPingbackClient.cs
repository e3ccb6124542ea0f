/*
 * Sends an authenticated GET to the pingback URI with API version 1 applied and ignores the
 * returned string; DummySerializer handles the response, and CancellationToken.None means the
 * request cannot be cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class AuthenticatedPingbackClient : IAuthenticatedPingbackClient
{
    private const int PingbackApiVersion = 1;

    private readonly IAuthenticatedClient _authenticatedClient;
    private readonly ISerializer _serializer;

    public AuthenticatedPingbackClient(IAuthenticatedClient authenticatedClient)
    {
        _authenticatedClient = authenticatedClient;
        _serializer = new DummySerializer();
    }

    public Task PingbackAsync(Uri pingbackUri)
    {
        var versionedUri = pingbackUri.Version(PingbackApiVersion);
        return _authenticatedClient.GetAsync<string>(versionedUri, _serializer, CancellationToken.None);
    }
}
