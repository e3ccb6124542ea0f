/*
 * Gathers the remoting settings and the server, client and secure-channel-factory configuration
 * under one object.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IRemotingConfiguration
    {
        IRemotingSettings Settings { get; }

        IRemotingServerConfiguration Server { get; }

        IRemotingClientConfiguration Client { get; }

        ISecureChannelFactoryConfiguration SecureChannelFactory { get; }
    }
}
