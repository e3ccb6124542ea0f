/*
 * Gives each client configuration its own channel, whose name and port are fresh GUIDs in "N"
 * format (32 hex digits, no hyphens), so two instances never share either value.
 */
using System;
using System.Runtime.Remoting;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    internal sealed class RemotingClientConfiguration : IRemotingClientConfiguration
    {
        private readonly IRemotingChannelConfiguration channel;

        public IRemotingChannelConfiguration Channel => channel;

        public RemotingClientConfiguration()
        {
            // Each channel name and port needs to be unique
            channel = new RemotingChannelConfiguration(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"));
        }
    }
}
