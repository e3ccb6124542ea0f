namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// The remoting configuration that the service and its clients share: the names here must be
    /// the same on both ends. Only the client channel is made unique for each client.
    /// </summary>
    public sealed class DefaultRemotingConfiguration : IRemotingConfiguration
    {
        private const string ServerWaitHandleName = "Zaldaren.ThreeSixty.Remoting.ServiceReady";
        private const string ServerChannelName = "Zaldaren.ThreeSixty.Remoting";
        private const string ServerChannelPort = "Zaldaren.ThreeSixty.Remoting.Service";
        private const string SecureChannelFactoryUri = "SecureChannelFactory";

        public IRemotingSettings Settings { get; } = new RemotingSettings();

        public IRemotingServerConfiguration Server { get; } = new RemotingServerConfiguration(ServerWaitHandleName, new RemotingChannelConfiguration(ServerChannelName, ServerChannelPort));

        public IRemotingClientConfiguration Client { get; } = new RemotingClientConfiguration();

        public ISecureChannelFactoryConfiguration SecureChannelFactory { get; } = new SecureChannelFactoryConfiguration(SecureChannelFactoryUri);
    }
}
