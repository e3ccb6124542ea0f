/*
 * Holds the channel settings used on the client side.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IRemotingClientConfiguration
    {
        IRemotingChannelConfiguration Channel { get; }
    }
}
