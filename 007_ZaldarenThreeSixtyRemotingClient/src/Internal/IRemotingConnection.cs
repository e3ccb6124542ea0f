/*
 * Declares a remoting connection contract: connection state, connect/reconnect/disconnect calls,
 * and the server's factory.
 */
namespace Zaldaren.ThreeSixty.Remoting.Client.Internal;

interface IRemotingConnection
{
    bool IsConnected { get; }

    Remoting.Model.IFactory ServerFactory { get; }
    bool Connect();
    bool Reconnect();
    void Disconnect();
}
