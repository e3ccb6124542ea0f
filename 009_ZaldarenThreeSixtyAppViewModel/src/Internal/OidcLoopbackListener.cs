using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Oidc listener on a loopback address: the sign-in page posts its form to an HTTP listener of
/// this app on 127.0.0.1, at the first port from the configured base port that binds.
/// </summary>
internal sealed class OidcLoopbackListener : IOidcLoopbackListener
{
    private const int PortOffsetLimit = 170;

    private readonly IOidcConfig oidcConfig;
    private readonly IHttpPostListenerFactory postListenerFactory;
    private readonly ILogger logger;

    public OidcLoopbackListener(IOidcConfig oidcConfig, IHttpPostListenerFactory postListenerFactory, ILogger logger)
    {
        this.oidcConfig = oidcConfig;
        this.postListenerFactory = postListenerFactory;
        this.logger = logger;
    }

    public (string RedirectUri, Task<string> WaitForCallbackAsync) StartListening(CancellationToken cancellationToken)
    {
        // The form-post response mode goes with the loopback flow; UpdateConfig rebuilds the
        // client with it before the login is prepared.
        oidcConfig.ResponseMode = oidcConfig.HttpListenerResponseMode;
        oidcConfig.UpdateConfig();

        for (var offset = 0; ; offset++)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var port = GetNthPort(offset);
            var redirectUri = string.Format(oidcConfig.LoopbackRedirectUriFormat, port);
            var listener = postListenerFactory.Create();
            try
            {
                listener.StartListening(redirectUri);
            }
            catch (HttpListenerException) when (offset + 1 < PortOffsetLimit)
            {
                // The port is taken: the next one is tried.
                continue;
            }

            if (offset > 0)
            {
                logger.Warning("Listening for the sign-in callback on a port other than the base port: {Port}", port);
            }

            return (redirectUri, WaitWithTimeoutAsync(listener, cancellationToken));
        }
    }

    private async Task<string> WaitWithTimeoutAsync(IHttpPostListener listener, CancellationToken cancellationToken)
    {
        using var timeoutCts = new CancellationTokenSource(oidcConfig.TimeoutMs);
        using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);
        try
        {
            // The browser is sent on to the success page once the form has been posted.
            return await listener.WaitForCallbackAsync(oidcConfig.SuccessUri, linkedCts.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested)
        {
            throw new TimeoutException("Timeout while waiting for OIDC HTTP loopback callback");
        }
    }

    /// <summary>
    /// Ports go in blocks of ten, each block 1000 higher: with base 5000, offsets 0-9 give
    /// 5000-5009 and offset 10 gives 6000.
    /// </summary>
    private int GetNthPort(int offset) => oidcConfig.BasePort + 1000 * (offset / 10) + offset % 10;
}
