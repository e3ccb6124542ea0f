using System.IO.Pipes;
using StreamJsonRpc;

namespace Zaldaren.WatchdogClient;

/// <summary>
/// The JSON-RPC channel to the Watchdog over its duplex named pipe.
/// </summary>
internal sealed class WatchdogPipeChannel : IWatchdogChannel
{
    private NamedPipeClientStream? pipe;
    private JsonRpc? rpc;

    public IWatchdogService Proxy { get; private set; } = null!;

    public bool IsClosed => rpc is null || rpc.IsDisposed || rpc.Completion.IsCompleted;

    public void Connect(string pipeName, int timeoutMs)
    {
        pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
        pipe.Connect(timeoutMs);
        // The same header-delimited framing the Watchdog's server uses.
        rpc = new JsonRpc(new HeaderDelimitedMessageHandler(pipe));
        Proxy = rpc.Attach<IWatchdogService>();
        rpc.StartListening();
    }

    public void Dispose()
    {
        rpc?.Dispose();
        pipe?.Dispose();
    }
}
