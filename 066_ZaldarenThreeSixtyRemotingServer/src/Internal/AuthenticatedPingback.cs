/*
 * Lets a caller in another domain trigger an authenticated pingback to a given URI by delegating
 * to the in-process model, with completion reported through a marshalable completion source.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class AuthenticatedPingback : MarshalByRefObject, IAuthenticatedPingback
    {
        private readonly ThreeSixty.Model.IAuthenticatedPingback authenticatedPingback;

        public AuthenticatedPingback(ThreeSixty.Model.IAuthenticatedPingback authenticatedPingback)
        {
            this.authenticatedPingback = authenticatedPingback;
        }

        public void Pingback(Uri pingbackUri, MarshalableCompletionSource marshalableCompletionSource)
        {
            // The last argument to RemoteWorker.Run is false here, while the configuration wrapper
            // passes true.
            RemoteWorker.Run(() => authenticatedPingback.PingbackAsync(pingbackUri), marshalableCompletionSource, false);
        }
    }
}
