using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Autofac;
using Serilog;
using StreamJsonRpc;
using Zaldaren.Doubles.Threading;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren;

/// <summary>
/// The first process per user hosts a JSON-RPC pipe server. Every later process forwards its
/// arguments, signals activation and exits.
/// </summary>
public sealed class SingleInstance : ISingleInstance, IDisposable
{
    private readonly IWaitHandle firstInstanceWaitHandle;
    private readonly bool isFirstInstance;
    private readonly IWaitHandle activationWaitHandle;
    private readonly IWaitHandleFactory waitHandleFactory;
    private readonly CancellationTokenSource cancellation;

    // The timeout for the connection to the first instance.
    private const int RpcConnectionTimeoutMs = 5000;

    /// <summary>
    /// Fixed at construction by the first-instance handle, and decides server or client for the
    /// life of the process.
    /// </summary>
    public bool IsAlreadyRunning => !isFirstInstance;

    // Unique for each user/domain combination so multiple users each get the application started on the first instance
    // It doesn't matter how the application is installed with this set up
    // For example, it could be Program Files, LocalAppData or Program Files (x86) or CWD (for example, portable app)
    private static string PipeName => "7A28E975EBC7471FB50C9A7B2224BDF1" + Environment.UserDomainName + Environment.UserName;

    public SingleInstance(IWaitHandleFactory waitHandleFactory)
    {
        this.waitHandleFactory = waitHandleFactory;

        (firstInstanceWaitHandle, isFirstInstance) = waitHandleFactory.CreateFirstInstance();

        cancellation = new();
        activationWaitHandle = waitHandleFactory.CreateActivation();
    }

    /// <summary>
    /// Start the JsonRpc pipe server if this is the first instance of the application, otherwise the client.
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public async Task StartNamedPipeConnectionAsync(string[] args)
    {
        if (isFirstInstance)
        {
            await StartNamedPipeServerAsync().ConfigureAwait(false);
        }
        else
        {
            await StartNamedPipeClientAsync(args).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// A JSON RPC pipe server that can be connected to by another instance of the application using JSON RPC.
    /// It will setup the IOidcData singleton for JSON RPC if the second instance was an authentication request
    /// </summary>
    /// <returns></returns>
    private async Task StartNamedPipeServerAsync()
    {
        // MaxAllowedServerInstances lets a new stream wait for the next client while earlier ones
        // are still being served. The loop only ends through an exception from
        // WaitForConnectionAsync.
        while (true)
        {
            // Each connection gets its own server stream, which the request handler disposes
            NamedPipeServerStream npServer = new(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            // Under Mono the token does not end a pending wait; disposing the stream does, and takes
            // its socket away.
            using (cancellation.Token.Register(npServer.Dispose))
            {
                await npServer.WaitForConnectionAsync(cancellation.Token).ConfigureAwait(false);
            }

            // Not awaited, so the next client is accepted while this one is handled.
            RequestsHandlerAsync(npServer).Forget();
        }
    }

    private static async Task RequestsHandlerAsync(Stream stream)
    {
        try
        {
            IOidcData jsonRpcSingleton = ContainerFactoryBase.Container.Resolve<IOidcData>();
            using (JsonRpc jsonRpc = JsonRpc.Attach(stream, jsonRpcSingleton))
            {
                // Completion ends when the client disconnects, and DispatchCompletion then waits
                // for running calls before the stream is disposed.
                await jsonRpc.Completion.ConfigureAwait(false);
                await jsonRpc.DispatchCompletion.ConfigureAwait(false);
            }
        }
        catch (Exception exc)
        {
            // TryResolve keeps a missing logger from throwing out of a handler that nobody awaits.
            if (ContainerFactoryBase.Container.TryResolve(out ILogger? logger))
            {
                logger.Error(exc, "Error when handling JsonRpc data for OIDC request");
            }
        }
        finally
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// A JSON RPC pipe client.
    /// It will send arguments to the pipe server using JSON RPC and call the first instance of the application to the foreground
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    private async Task StartNamedPipeClientAsync(string[] args)
    {
        try
        {
            // With no arguments nothing is sent, and the first instance is only brought forward.
            if (args.Length > 0)
            {
                using NamedPipeClientStream npClient = new(".", PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                // Gives up after RpcConnectionTimeoutMs, and the resulting exception's HResult
                // becomes the exit code.
                await npClient.ConnectAsync(RpcConnectionTimeoutMs, cancellation.Token).ConfigureAwait(false);

                await JsonRpc.Attach<IOidcData>(npClient).CallbackDataAsync(args).ConfigureAwait(false);
            }

            Activate(args);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception exc)
        {
            Environment.ExitCode = exc.HResult;
        }
        finally
        {
            // Environment.Exit does not return, so a second instance always ends here, whether it
            // succeeded or not.
            Environment.Exit(Environment.ExitCode);
        }
    }

    public void Dispose()
    {
        cancellation.Cancel();
        cancellation.Dispose();
        firstInstanceWaitHandle.Dispose();
        activationWaitHandle.Dispose();
    }

    public void Activate(string[] args)
    {
        // Only a second instance signals.
        if (!IsAlreadyRunning)
        {
            return;
        }
        if (args.Length == 0)
        {
            // AlreadyRunning is reported only when no arguments were forwarded.
            Environment.ExitCode = (int)ExitCode.AlreadyRunning;
        }
        activationWaitHandle.Set();
    }

    public void ListenForActivationRequests(Action action)
    {
        // A second instance signals the first and exits, so action never runs in it.
        if (IsAlreadyRunning)
        {
            Activate(Array.Empty<string>());
            Environment.Exit(Environment.ExitCode);
        }

        using IWaitHandle initializationWaitHandle = waitHandleFactory.CreateInitialization();
        // The handle is disposed when this method returns, so the Wait after this task keeps it
        // alive until Set. action then runs on a pool thread once per activation signal, not on
        // the caller's thread.
        Task.Run(() =>
        {
            initializationWaitHandle?.Set();

            while (true)
            {
                activationWaitHandle.Wait();

                action();
            }
        }).Forget();

        // Block the caller until the background work is set up.
        initializationWaitHandle.Wait();
    }
}
