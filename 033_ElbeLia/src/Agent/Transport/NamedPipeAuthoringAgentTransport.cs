/*
 * Listens on a per-process named pipe and serves each connected client as its own JSON-RPC
 * session, using MessagePack with length-prefixed framing. TryStart launches a background accept
 * loop. The loop creates a pipe instance through AuthoringAgentPipeFactory, waits for a client,
 * hands the connected stream to HandleConnectionAsync on the thread pool, and repeats. Every
 * connection dispatches to the same shared IAuthoringAgentSession. Dispose, also reached through
 * Stop, cancels the loop's token so the pending wait ends. Connections already being served do not
 * use that token.
 */
using System.IO.Pipes;
using Zaldaren.Diagnostics;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Nerdbank.Streams;
using StreamJsonRpc;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace ElbeLia.Agent.Transport;

internal sealed class NamedPipeAuthoringAgentTransport : IAuthoringAgentTransport
{
    static readonly ILogger Logger = Loggers.AuthoringAgent;

    readonly JoinableTaskFactory joinableTaskFactory;
    readonly IAuthoringAgentSession rpcSession;
    readonly IErrorReporter errorReporter;

    /// <summary>
    /// Both are set by TryStart and cleared by Dispose, and a null listenerTask is what lets
    /// TryStart begin again.
    /// </summary>
    CancellationTokenSource? listenerCts;
    Task? listenerTask;
    volatile bool disposed;

    public NamedPipeAuthoringAgentTransport(
        JoinableTaskFactory joinableTaskFactory,
        IAuthoringAgentSession rpcSession,
        IErrorReporter errorReporter)
    {
        this.joinableTaskFactory = joinableTaskFactory;
        this.rpcSession = rpcSession;
        this.errorReporter = errorReporter;
    }

    public void TryStart()
    {
        // When the feature is unavailable nothing starts and listenerTask stays null, so a later
        // call checks the feature again.
        if (!Features.AuthoringAgentAutomation.IsAvailable())
        {
            Logger.LogInformation("Authoring agent named pipe transport skipped (feature unavailable).");
            return;
        }

        // A second call is ignored while a listener exists; after Dispose the task is cleared and
        // a new call starts listening again.
        if (listenerTask != null) return;
        // Resetting the flag lets a Dispose after this restart cancel the new listener instead of
        // returning early.
        disposed = false;

        var pipeName = AuthoringAgentPipeNaming.GetPipeNameForCurrentProcess();
        Logger.LogInformation("Authoring agent named pipe listening on {PipeName}", pipeName);

        listenerCts = new CancellationTokenSource();
        var token = listenerCts.Token;
        // The token also goes to Task.Run, so cancelling before the task is scheduled means the
        // loop never runs.
        listenerTask = Task.Run(() => AcceptLoopAsync(pipeName, token), token);
    }

    public void Stop()
    {
        Dispose();
    }

    public void Dispose()
    {
        if (disposed) return;
        disposed = true;
        listenerCts?.Cancel();
        listenerCts?.Dispose();
        listenerCts = null;
        // Clearing the reference does not wait for the loop; it stops once the cancelled token
        // interrupts WaitForConnectionAsync.
        listenerTask = null;
    }

    async Task AcceptLoopAsync(string pipeName, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            NamedPipeServerStream? stream = null;
            try
            {
                stream = AuthoringAgentPipeFactory.CreateServerStream(pipeName);
                await stream.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);
                // Ownership of the connected stream passes to HandleConnectionAsync, which
                // disposes it; nulling the local keeps the catch blocks from disposing a stream
                // already handed off.
                var localStream = stream;
                stream = null;
                // Not awaited, so the loop goes straight back to opening the next instance while
                // this client is served.
                Task.Run(() => HandleConnectionAsync(localStream)).Forget();
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                stream?.DisposeAsync();
                break;
            }
            catch (Exception ex)
            {
                stream?.DisposeAsync();
                Logger.LogError(ex, "Authoring agent named pipe accept loop error.");
                errorReporter.SendSilentlyAsync(ex).Forget();
                // The one-second pause keeps a repeating failure, such as pipe creation throwing
                // every time, from spinning; cancelling during the delay throws out of the loop.
                await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).ConfigureAwait(false);
            }
        }
    }

    async Task HandleConnectionAsync(NamedPipeServerStream stream)
    {
        // Paired with OnPipeClientDisconnected in finally, so each connect is matched even when
        // setup or the session throws.
        AuthoringAgentAutomationActivity.OnPipeClientConnected();
        try
        {
            using var serverFormatter = new MessagePackFormatter();
            serverFormatter.SetMessagePackSerializerOptions(AuthoringAgentMessagePackDefaults.SerializerOptions);
            await using var serverHandler =
                new LengthHeaderMessageHandler(stream.UsePipe(), serverFormatter);

            using var jsonRpc = new JsonRpc(serverHandler);
            jsonRpc.AllowModificationWhileListening = true;
            jsonRpc.JoinableTaskFactory = joinableTaskFactory;
            // Exceptions thrown by session methods are serialized for the client through
            // ISerializable.
            jsonRpc.ExceptionStrategy = ExceptionProcessing.ISerializable;
            // Wire names come from the contract-prefixed mapping in
            // AuthoringAgentJsonRpcWireOptions.
            jsonRpc.AddLocalRpcTarget<IAuthoringAgentSession>(
                rpcSession,
                AuthoringAgentJsonRpcWireOptions.ForSessionTarget);
            jsonRpc.StartListening();

            // Completion ends when the connection closes; awaiting DispatchCompletion next lets
            // in-flight requests finish before the RPC objects and the stream are disposed.
            await jsonRpc.Completion.ConfigureAwait(false);
            await jsonRpc.DispatchCompletion.ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "Authoring agent JSON-RPC session ended with an error.");
            errorReporter.SendSilentlyAsync(ex).Forget();
        }
        finally
        {
            AuthoringAgentAutomationActivity.OnPipeClientDisconnected();
            await stream.DisposeAsync().ConfigureAwait(false);
        }
    }
}
