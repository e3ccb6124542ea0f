/*
 * Launch values that NewStream passes to the helper process, plus the handler that receives its
 * output lines.
 */
using System.Diagnostics;

namespace Zaldaren.Capture.Model
{
    public interface IConnectionArguments
    {
        ConnectionType Type { get; }

        string InstanceName { get; }

        string ChannelId { get; }

        bool AddEventLog { get; }

        DataReceivedEventHandler OnOutputDataReceived { get; }
    }
}
