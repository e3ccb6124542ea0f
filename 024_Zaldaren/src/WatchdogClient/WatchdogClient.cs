using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Serilog;

namespace Zaldaren.WatchdogClient;

/// <summary>
/// Starts the bundled Watchdog with this process as its parent, sends it a heartbeat every
/// <see cref="WatchdogConstants.DefaultHeartbeatIntervalMs"/> through the synchronization context
/// that called <see cref="Start"/> (so a blocked UI thread stops the heartbeats), sends context
/// when asked, and on dispose tells the Watchdog to shut down and waits for it to exit.
/// </summary>
public sealed class WatchdogClient : IWatchdogClient
{
    private const uint GR_GDIOBJECTS = 0;
    private const uint GR_USEROBJECTS = 1;

    private readonly IWatchdogProcessRunner processRunner;
    private readonly IWatchdogChannel channel;
    private readonly string executablePath;
    private readonly ILogsDirectory logsDirectory;
    private readonly ILogger logger;
    private readonly SemaphoreSlim sendGate = new(1, 1);
    private SynchronizationContext? heartbeatContext;
    private Timer? heartbeatTimer;
    private long contextVersion;
    private bool isStarted;
    private bool isDisposed;

    public WatchdogClient(ILogsDirectory logsDirectory, ILogger logger)
        : this(
            new WatchdogProcessRunner(),
            new WatchdogPipeChannel(),
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WatchdogConstants.WatchdogExecutableName),
            logsDirectory,
            logger)
    {
    }

    internal WatchdogClient(
        IWatchdogProcessRunner processRunner,
        IWatchdogChannel channel,
        string executablePath,
        ILogsDirectory logsDirectory,
        ILogger logger)
    {
        this.processRunner = processRunner;
        this.channel = channel;
        this.executablePath = executablePath;
        this.logsDirectory = logsDirectory;
        this.logger = logger;
    }

    public event EventHandler? MonitoringStarted;

    public void Start()
    {
        if (isStarted)
        {
            return;
        }

        var pipeName = WatchdogConstants.PipeNamePrefix + Guid.NewGuid().ToString("N");
        var arguments = new List<string>
        {
            "--pipe", pipeName,
            "--parent-pid", Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture),
            "--logs-dir", logsDirectory.Path,
        };

        if (!processRunner.TryStart(executablePath, arguments))
        {
            throw new InvalidOperationException("The Watchdog process could not be started");
        }

        channel.Connect(pipeName, WatchdogConstants.ConnectTimeoutMs);
        isStarted = true;
        logger.Information("Watchdog {ProcessId} monitoring this process", processRunner.ProcessId);

        // The first heartbeat goes out at once: the Watchdog checks for hangs only after one.
        SendHeartbeat();
        heartbeatContext = SynchronizationContext.Current;
        heartbeatTimer = new Timer(
            _ => PostHeartbeat(),
            null,
            WatchdogConstants.DefaultHeartbeatIntervalMs,
            WatchdogConstants.DefaultHeartbeatIntervalMs);

        MonitoringStarted?.Invoke(this, EventArgs.Empty);
    }

    public void SendContext(
        ISubscriptionChannelInformation channelInfo,
        IIdentification identification,
        WatchdogUploadSettings uploadSettings)
    {
        if (!isStarted || isDisposed)
        {
            return;
        }

        // Each context carries a higher version, so the Watchdog drops one that arrives late.
        var context = new Dictionary<string, string>
        {
            ["channel"] = channelInfo.RawChannelId,
            ["installation-id"] = identification.InstallationId,
            ["user-id"] = identification.UserId,
            ["hardware-id"] = identification.HardwareId,
            ["subscription-id"] = identification.SubscriptionId,
            ["session-id"] = identification.SessionId,
            [WatchdogConstants.UseStageContextKey] = (uploadSettings?.UseStage ?? false).ToString(),
            [WatchdogConstants.UploadEnabledContextKey] = (uploadSettings?.IsEnabled ?? true).ToString(),
            [WatchdogConstants.ContextVersionKey] =
                Interlocked.Increment(ref contextVersion).ToString(CultureInfo.InvariantCulture),
        };

        Send(
            token => channel.Proxy.ReportContextAsync(context, token),
            WatchdogConstants.ContextSendTimeoutMs,
            "context");
    }

    /// <summary>
    /// Stops the heartbeats, asks the Watchdog to shut down after a clean exit, and waits for it to
    /// exit; a Watchdog that does not exit in time is killed.
    /// </summary>
    public void Dispose()
    {
        if (isDisposed)
        {
            return;
        }

        isDisposed = true;
        heartbeatTimer?.Dispose();
        if (isStarted)
        {
            Send(_ => channel.Proxy.ShutdownAsync(0), WatchdogConstants.ShutdownHandshakeTimeoutMs, "shutdown");
        }

        // Closing the pipe wakes the Watchdog's wait at once; it then finds the shutdown call
        // before it and exits, instead of at its next five-second check.
        channel.Dispose();
        if (isStarted && !processRunner.WaitForExit(WatchdogConstants.ProcessExitWaitMs))
        {
            logger.Warning("Watchdog did not exit after shutdown; killing it");
            processRunner.Kill();
        }

        processRunner.Dispose();
        sendGate.Dispose();
    }

    private void PostHeartbeat()
    {
        if (heartbeatContext is null)
        {
            SendHeartbeat();
        }
        else
        {
            heartbeatContext.Post(_ => SendHeartbeat(), null);
        }
    }

    private void SendHeartbeat()
    {
        if (isDisposed)
        {
            return;
        }

        WatchdogHeartbeatData data;
        using (var process = Process.GetCurrentProcess())
        {
            data = new WatchdogHeartbeatData
            {
                WorkingSetBytes = process.WorkingSet64,
                HandleCount = process.HandleCount,
                ThreadCount = process.Threads.Count,
                GdiObjectCount = GuiResourceCount(process, GR_GDIOBJECTS),
                UserObjectCount = GuiResourceCount(process, GR_USEROBJECTS),
                Gen0Collections = GC.CollectionCount(0),
                Gen1Collections = GC.CollectionCount(1),
                Gen2Collections = GC.CollectionCount(2),
            };
        }

        Send(_ => channel.Proxy.HeartbeatAsync(data), WatchdogConstants.DefaultHeartbeatIntervalMs, "heartbeat");
    }

    /// <summary>
    /// Sends one call, one at a time, and waits for it up to the timeout; a closed channel or a
    /// failed call is logged and dropped.
    /// </summary>
    private void Send(Func<CancellationToken, Task> call, int timeoutMs, string what)
    {
        if (channel.IsClosed)
        {
            logger.Debug("Watchdog channel closed; {What} not sent", what);
            return;
        }

        try
        {
            if (!sendGate.Wait(timeoutMs))
            {
                logger.Debug("Watchdog {What} not sent: an earlier call is still pending", what);
                return;
            }

            try
            {
                using var timeout = new CancellationTokenSource(timeoutMs);
                if (!call(timeout.Token).Wait(timeoutMs))
                {
                    logger.Warning("Watchdog {What} timed out", what);
                }
            }
            finally
            {
                sendGate.Release();
            }
        }
        catch (Exception exception)
        {
            logger.Warning(exception, "Failed to send {What} to the Watchdog", what);
        }
    }

    /// <summary>
    /// GDI and USER object counts exist on Windows only; elsewhere they are reported as 0.
    /// </summary>
    private static int GuiResourceCount(Process process, uint flags) =>
        Environment.OSVersion.Platform == PlatformID.Win32NT ? (int) GetGuiResources(process.Handle, flags) : 0;

    [DllImport("user32.dll")]
    private static extern uint GetGuiResources(IntPtr hProcess, uint uiFlags);
}
