/*
 * Starts a local HTTP listener for the OIDC redirect, trying ports derived from a base port until
 * one binds or 170 attempts fail. It sets the shared config to the HTTP-listener response mode,
 * then returns the redirect URI and a task that waits for the callback posted to it, turning a
 * timeout into TimeoutException.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Serilog;

namespace ElbeLia.Internal.SignIn
{
    public sealed class StorylineOidcLoopbackListener : IStorylineOidcLoopbackListener
    {
        /// <summary>
        /// Number of port offsets tried, 0 through 169.
        /// </summary>
        private const int PortOffsetLimit = 170;

        private readonly IOidcConfig oidcConfig;
        private readonly IStorylineHttpPostListenerFactory postListenerFactory;
        private readonly ILogger logger;

        public StorylineOidcLoopbackListener(
            IOidcConfig oidcConfig,
            IStorylineHttpPostListenerFactory postListenerFactory,
            ILogger logger)
        {
            this.oidcConfig = oidcConfig;
            this.postListenerFactory = postListenerFactory;
            this.logger = logger;
        }

        public (string RedirectUri, Task<string> CallbackTask) StartListening(CancellationToken cancellationToken)
        {
            oidcConfig.ResponseMode = oidcConfig.HttpListenerResponseMode;

            for (var offset = 0; ; offset++)
            {
                // Checked before each bind attempt, so cancellation stops the port scan.
                cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    var portToListenOn = GetNthPort(offset);
                    var redirectUri = string.Format(oidcConfig.LoopbackRedirectUriFormat, portToListenOn);
                    var httpListener = postListenerFactory.Create();
                    httpListener.StartListening(redirectUri);

                    if (offset > 0)
                    {
                        logger.Warning(
                            "Storyline listening on port other than the base port: {portToListenOn}",
                            portToListenOn);
                    }

                    // The wait starts only after a successful bind; a bind failure moves on to the
                    // next offset.
                    return (redirectUri, WaitWithTimeoutAsync(httpListener, cancellationToken));
                }
                catch (HttpListenerException)
                {
                    // Rethrows the bind failure at offset 169, once all 170 ports have failed.
                    if (offset + 1 >= PortOffsetLimit)
                    {
                        throw;
                    }
                }
            }
        }

        private async Task<string> WaitWithTimeoutAsync(
            IStorylineHttpPostListener listener,
            CancellationToken cancellationToken)
        {
            using var timeoutCts = new CancellationTokenSource(oidcConfig.TimeoutMs);
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token);
            try
            {
                var redirectContent = await listener
                    .WaitForCallbackAsync(oidcConfig.SuccessUri, linkedCts.Token)
                    .ConfigureAwait(false);
                return redirectContent;
            }
            catch (OperationCanceledException) when (timeoutCts.IsCancellationRequested)
            {
                // Reached only when the timeout fired; caller cancellation passes through as
                // OperationCanceledException.
                throw new TimeoutException(
                    "Timeout while waiting for OIDC HTTP loopback callback");
            }
        }

        /// <summary>
        /// Maps an offset to a port in blocks of ten spaced 1000 apart: offset 23 gives BasePort +
        /// 2000 + 3, offsets 0 to 9 use BasePort to BasePort + 9, and offset 169 reaches BasePort +
        /// 16009.
        /// </summary>
        internal int GetNthPort(int offset)
        {
            return oidcConfig.BasePort
                   + 1000 * (int)Math.Floor(offset / 10.0f)
                   + (offset % 10);
        }
    }
}
