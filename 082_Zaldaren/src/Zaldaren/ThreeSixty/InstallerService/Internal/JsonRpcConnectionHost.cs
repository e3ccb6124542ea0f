namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.Doubles.Threading;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Serilog;
using StreamJsonRpc;
using ILogger = Serilog.ILogger;

/// <summary>
/// Serves the installer service application over the model's named pipe: one JSON-RPC connection
/// per client, a new pipe instance waiting for the next client while the others are served. The
/// requests run on the thread of the message loop (the caller's), where the exit request ends it.
/// </summary>
internal sealed class JsonRpcConnectionHost : IJsonRpcConnectionHost
{
    private static ILogger? logger;

    private readonly INamedPipeStreamFactory namedPipeStreamFactory;
    private readonly IFileSystem fileSystem;
    private readonly ILogsDirectory logsDirectory;

    private static ILogger Logger => logger ??= Log.ForContext<JsonRpcConnectionHost>();

    public JsonRpcConnectionHost(INamedPipeStreamFactory namedPipeStreamFactory, IFileSystem fileSystem, ILogsDirectory logsDirectory)
    {
        this.namedPipeStreamFactory = namedPipeStreamFactory;
        this.fileSystem = fileSystem;
        this.logsDirectory = logsDirectory;
    }

    /// <inheritdoc />
    public async Task StartAsync(IJsonRpcService service, IWaitHandle waitHandle, CancellationToken cancellationToken)
    {
        var isSignalled = false;
        // Made here, before the first await, so it posts to the calling thread.
        var messageLoopContext = new WindowsFormsSynchronizationContext();

        while (!cancellationToken.IsCancellationRequested)
        {
            NamedPipeServerStream stream = namedPipeStreamFactory.CreateServerStream();

            // The first pipe instance exists from here on, so a client that waited on the handle
            // can connect.
            if (!isSignalled)
            {
                waitHandle?.Set();
                isSignalled = true;
                Logger.Information("Installer Service JSON-RPC host is listening");
            }

            // Not every pipe implementation ends a pending wait when the token is cancelled (Mono's
            // does not), so the cancellation is watched beside it.
            Task connection = stream.WaitForConnectionAsync(cancellationToken);
            Task cancellation = Task.Delay(Timeout.Infinite, cancellationToken);
            if (await Task.WhenAny(connection, cancellation).ConfigureAwait(false) == cancellation)
            {
                connection.Forget();
                stream.Dispose();
                break;
            }

            try
            {
                await connection.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                stream.Dispose();
                break;
            }

            Logger.Information("Installer Service JSON-RPC client connected");
            JsonRpc jsonRpc = new(stream) { SynchronizationContext = messageLoopContext };
            jsonRpc.AddLocalRpcTarget(new InstallerServiceApplication(fileSystem, logsDirectory, service));
            jsonRpc.StartListening();
            jsonRpc.Completion.ContinueWith(
                _ =>
                {
                    Logger.Information("Installer Service JSON-RPC client disconnected");
                    jsonRpc.Dispose();
                    stream.Dispose();
                },
                TaskScheduler.Default).Forget();
        }
    }
}
