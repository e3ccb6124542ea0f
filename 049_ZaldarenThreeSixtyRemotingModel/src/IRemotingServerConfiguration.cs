/*
 * Pairs the server's channel settings with the name of a wait handle.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IRemotingServerConfiguration
    {
        string WaitHandleName { get; }

        IRemotingChannelConfiguration Channel { get; }
    }
}
