/*
 * Acts as a watchdog for a parent process. Main parses the arguments, builds the Autofac
 * container, routes assertions to the configured logger and hands a resolved WatchdogService to
 * RunAsync. RunAsync serves that service over JSON-RPC on a one-client named pipe, and forwards
 * power and session events to it. Every 5 seconds it checks for a clean shutdown, parent exit,
 * pipe loss or a hang. Main's finally block then drains error reporting, flushes analytics,
 * disposes the container and closes the log, in that order.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using Zaldaren.Analytics;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Autofac;
using Microsoft.Win32;
using Serilog;
using StreamJsonRpc;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.WatchdogClient;

namespace Zaldaren.Watchdog;

static class Program
{
    /// <summary>
    /// The limit passed to AnalyticsFlush.RunWithTimeout for the analytics shutdown call in Main's
    /// finally block.
    /// </summary>
    static readonly TimeSpan AnalyticsFlushTimeout = TimeSpan.FromSeconds(15);

    /// <summary>
    /// Returns 1 for bad arguments or any exception escaping setup; otherwise returns whatever
    /// RunAsync returns.
    /// </summary>
    static async Task<int> Main(string[] args)
    {
        var config = ParseArgs(args);
        if (config is null)
        {
            await Console.Error.WriteLineAsync(
                "Zaldaren.Watchdog requires --pipe <name> and --parent-pid <pid>."
            ).ConfigureAwait(false);
            return 1;
        }

        AssemblyEx.SetEntryAssembly(typeof(Program).Assembly);

        // These are declared outside the try so the finally block can reach them. If container
        // creation throws they stay null, and that cleanup is skipped.
        ILifetimeScope? container = null;
        IErrorReportingClientTaskTrackingDecorator? errorReportingTaskTracker = null;
        try
        {
            // A --logs-dir value takes precedence; without it the default LogsDirectory path is
            // used.
            var logsDirectory = new WatchdogLogsDirectory(config.LogsDirectory ?? new LogsDirectory().Path);
            container = WatchdogContainerFactory.Create(config, logsDirectory);

            // Bridge the container's Serilog registration into Zaldaren.Diagnostics.Logging.LoggerFactory
            // so reporters that depend on a plain ILogger receive the configured logger with the configured sinks.
            var logger = container.Resolve<ILogger>().ForContext(typeof(Program));
            Logging.LoggerFactory.AddSerilog(logger, dispose: false);
            WatchdogAssertListener.Install(logger);

            // The `as` cast yields null when the resolved client is not the tracking decorator,
            // and the wait in finally is then skipped.
            errorReportingTaskTracker =
                container.Resolve<IErrorReportingClient>() as IErrorReportingClientTaskTrackingDecorator;
            var service = container.Resolve<WatchdogService>();
            return await RunAsync(config, service, logger).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            // Uses the static Serilog logger, because the resolved one may not exist if setup
            // failed early.
            Serilog.Log.Fatal(exception, "Watchdog terminated unexpectedly");
            return 1;
        }
        finally
        {
            // Reporters are fire-and-forget; await them before the container disposes the client and
            // the shutdown flush tears down the error tracking pipeline.
            if (errorReportingTaskTracker != null)
            {
                await errorReportingTaskTracker.WaitAllTasks().ConfigureAwait(false);
            }

            if (container is not null)
            {
                // The shutdown service is resolved only at flush time, from the still-live
                // container.
                AnalyticsFlush.RunWithTimeout(
                    () => container.Resolve<IAnalyticsShutdown>().Shutdown(),
                    AnalyticsFlushTimeout,
                    Serilog.Log.Logger);
            }

            container?.Dispose();
            // Runs last so the steps above can still write log entries.
            Serilog.Log.CloseAndFlush();
        }
    }

    /// <summary>
    /// Returns 0 after a clean shutdown or a reported crash. Returns 1 when the parent is missing,
    /// the connect times out, or the pipe loop throws.
    /// </summary>
    static async Task<int> RunAsync(WatchdogConfig config, WatchdogService service, ILogger logger)
    {
        logger.Information(
            "Watchdog starting for parent PID {ParentPid}, pipe {PipeName}",
            config.ParentPid, config.PipeName
        );

        Process parent;
        try
        {
            // GetProcessById throws ArgumentException when no process has this id.
            parent = Process.GetProcessById(config.ParentPid);
        }
        catch (ArgumentException)
        {
            logger.Error("Parent process {ParentPid} not found — exiting", config.ParentPid);
            return 1;
        }

        try
        {
            // Power events (sleep/resume) arrive on a message window maintained by Microsoft.Win32.SystemEvents.
            PowerModeChangedEventHandler onPowerModeChanged = (_, args) => OnPowerModeChanged(args, service);
            SessionEndingEventHandler onSessionEnding = (_, args) => service.MarkSessionEnding(args.Reason.ToString());
            SystemEvents.PowerModeChanged += onPowerModeChanged;
            SystemEvents.SessionEnding += onSessionEnding;

            try
            {
                try
                {
                    // A maximum of one server instance allows a single client on this pipe name.
                    // PipeOptions.Asynchronous backs the cancellable connect wait below.
                    using var pipeStream = new NamedPipeServerStream(
                        config.PipeName,
                        PipeDirection.InOut,
                        1,
                        PipeTransmissionMode.Byte,
                        PipeOptions.Asynchronous
                    );

                    logger.Information("Waiting for Storyline to connect...");

                    // The client has 120 seconds to connect before the watchdog gives up with exit
                    // code 1.
                    using var connectCts = new CancellationTokenSource(TimeSpan.FromSeconds(120));
                    try
                    {
                        await pipeStream.WaitForConnectionAsync(connectCts.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        logger.Error("Timed out waiting for Storyline to connect");
                        return 1;
                    }

                    logger.Information("Storyline connected");

                    // The client must use the same header-delimited framing for JSON-RPC messages.
                    using var jsonRpc = new JsonRpc(new HeaderDelimitedMessageHandler(pipeStream));
                    jsonRpc.AddLocalRpcTarget<IWatchdogService>(service, null);
                    // The semaphore, starting at 0, lets a disconnect end the loop's 5-second wait
                    // early. The int flag records that a disconnect happened so the next pass can
                    // see it.
                    var isPipeDisconnected = new SemaphoreSlim(0);
                    int isPipeDisconnectedSignal = 0;
                    jsonRpc.Disconnected += (_, _) =>
                    {
                        Volatile.Write(ref isPipeDisconnectedSignal, 1);
                        try
                        {
                            isPipeDisconnected.Release();
                        }
                        catch (SemaphoreFullException)
                        {
                            // Already signaled for this disconnect.
                        }
                    };
                    jsonRpc.StartListening();

                    // The service's hang-check interval and the loop's wait period use the same
                    // 5000 ms.
                    service.HangCheckIntervalMs = 5000;
                    var hangTimer = TimeSpan.FromMilliseconds(5000);
                    bool pipeDisconnected = false;

                    // Each pass checks, in order: clean shutdown, then parent exit or pipe loss,
                    // then a hang check, then waits up to 5 seconds.
                    while (true)
                    {
                        if (service.ShutdownReceived)
                        {
                            logger.Information(
                                "Clean shutdown received (exit code {ExitCode})",
                                service.ShutdownExitCode
                            );
                            break;
                        }

                        if (parent.HasExited || Volatile.Read(ref isPipeDisconnectedSignal) == 1)
                        {
                            // This 1.5-second pause lets a shutdown call that raced with the exit
                            // or disconnect arrive. In that case `continue` reaches the
                            // clean-shutdown branch and no crash is reported.
                            await Task.Delay(1500).ConfigureAwait(false);

                            if (service.ShutdownReceived)
                            {
                                continue;
                            }

                            // Parent exit takes priority over a pipe disconnect; both may be true
                            // at once.
                            if (parent.HasExited)
                            {
                                var exitCode = GetExitCodeSafe(parent);
                                logger.Warning("Parent process exited with code {ExitCode}", exitCode);
                                await service.NotifyCrashAsync(exitCode).ConfigureAwait(false);
                                break;
                            }

                            // The warning is logged only on the first disconnect, because
                            // pipeDisconnected stays true afterwards.
                            if (!pipeDisconnected)
                            {
                                logger.Warning(
                                    "Watchdog pipe disconnected while parent process {ParentPid} is still running; monitoring for exit only",
                                    config.ParentPid
                                );
                            }

                            // Clearing the flag means later passes enter this branch again only
                            // once the parent has exited.
                            Volatile.Write(ref isPipeDisconnectedSignal, 0);
                            pipeDisconnected = true;
                        }

                        // After the pipe is lost, hang checks stop and the loop only watches for
                        // parent exit.
                        if (!pipeDisconnected)
                        {
                            await service.CheckForHangAsync().ConfigureAwait(false);
                        }

                        // A timeout and a disconnect release are treated alike; the returned bool
                        // is ignored and the loop runs again.
                        await isPipeDisconnected.WaitAsync(hangTimer).ConfigureAwait(false);
                    }
                }
                catch (Exception exception)
                {
                    // This catches failures in pipe creation, RPC setup and service calls. The
                    // outer finally blocks still unsubscribe the events and dispose the parent
                    // handle.
                    logger.Error(exception, "Watchdog error");
                    return 1;
                }
            }
            finally
            {
                SystemEvents.PowerModeChanged -= onPowerModeChanged;
                SystemEvents.SessionEnding -= onSessionEnding;
            }

            logger.Information("Watchdog exiting");
            return 0;
        }
        finally
        {
            // Runs on every path after the parent was found, including the early returns above.
            parent.Dispose();
        }
    }

    /// <summary>
    /// Only Suspend and Resume are forwarded; other PowerModes values are ignored.
    /// </summary>
    static void OnPowerModeChanged(PowerModeChangedEventArgs args, WatchdogService service)
    {
        switch (args.Mode)
        {
            case PowerModes.Suspend:
                service.MarkSystemSuspending();
                break;
            case PowerModes.Resume:
                service.MarkSystemResumed();
                break;
        }
    }

    static int GetExitCodeSafe(Process process)
    {
        // Opens a new handle by process id with limited query access instead of going through the
        // Process object.
        using var handle = kernel32.OpenProcess(0x1000 /* PROCESS_QUERY_LIMITED_INFORMATION */, false, (uint) process.Id);
        if (handle.IsInvalid)
        {
            return -1;
        }

        // Returns -1 if the call fails. Exit codes above int.MaxValue wrap to negative numbers in
        // the unchecked cast; for example, 0x80000001 becomes -2147483647.
        return kernel32.GetExitCodeProcess(handle, out uint exitCode) ? (int) exitCode : -1;
    }

    /// <summary>
    /// Parses the watchdog's startup arguments. Returns <c>null</c> when the mandatory inputs
    /// (<c>--pipe</c> and a valid <c>--parent-pid</c>) are missing or malformed so <see cref="Main"/>
    /// can exit with a usage error instead of running a no-op watchdog.
    /// </summary>
    internal static WatchdogConfig? ParseArgs(string[] args)
    {
        var config = new WatchdogConfig();

        // Stopping at Length - 1 guarantees every recognised flag has a following value, so a
        // trailing flag with no value is ignored. Unknown tokens are skipped one at a time, and a
        // repeated flag overwrites the earlier value. For example,
        // ["--pipe","p","--parent-pid","42"] sets the pipe at i=0, skips to i=2, and sets
        // ParentPid to 42.
        for (var i = 0; i < args.Length - 1; i++)
        {
            switch (args[i])
            {
                case "--pipe":
                    config.PipeName = args[++i];
                    break;
                case "--parent-pid":
                    // The value is consumed even when it is not an integer. ParentPid then stays
                    // 0, which fails the check below.
                    if (int.TryParse(args[++i], NumberStyles.Integer, CultureInfo.InvariantCulture, out var pid))
                    {
                        config.ParentPid = pid;
                    }
                    break;
                case "--logs-dir":
                    // This is optional; a null value leads Main to the default logs directory.
                    config.LogsDirectory = args[++i];
                    break;
            }
        }

        // A watchdog with no pipe or no parent PID can do nothing useful — refuse to start rather than
        // silently spinning up a no-op watchdog.
        if (string.IsNullOrEmpty(config.PipeName) || config.ParentPid <= 0)
        {
            return null;
        }

        return config;
    }
}
