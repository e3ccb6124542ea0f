/*
 * Names a remoting channel and its port, with the port held as a string.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IRemotingChannelConfiguration
    {
        string Name { get; }
            
        string Port { get; }
    }
}
