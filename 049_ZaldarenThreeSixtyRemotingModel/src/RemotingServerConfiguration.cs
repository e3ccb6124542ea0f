namespace Zaldaren.ThreeSixty.Remoting.Model
{
    internal sealed class RemotingServerConfiguration : IRemotingServerConfiguration
    {
        private readonly string waitHandleName;
        private readonly IRemotingChannelConfiguration channel;

        public string WaitHandleName => waitHandleName;
        public IRemotingChannelConfiguration Channel => channel;

        public RemotingServerConfiguration(string waitHandleName, IRemotingChannelConfiguration channel)
        {
            this.waitHandleName = waitHandleName;
            this.channel = channel;
        }
    }
}
