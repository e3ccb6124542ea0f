using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class AuthenticatedPingback : IAuthenticatedPingback
    {
        private readonly IAuthenticatedPingbackClient client;

        public AuthenticatedPingback(IAuthenticatedPingbackClient client)
        {
            this.client = client;
        }

        public Task PingbackAsync(Uri pingbackUri) => client.PingbackAsync(pingbackUri);
    }
}
