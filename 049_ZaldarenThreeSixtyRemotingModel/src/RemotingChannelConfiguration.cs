/*
 * Holds one remoting channel's name and port as immutable strings set once by the constructor and
 * read through the matching properties.
 */
using System.Runtime.Remoting;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    internal sealed class RemotingChannelConfiguration : IRemotingChannelConfiguration
    {
        private readonly string name;
        private readonly string port;

        public string Name => name;
        public string Port => port;

        public RemotingChannelConfiguration(string name, string port)
        {
            this.name = name;
            this.port = port;
        }
    }
}
