using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.WatchdogClient;

/// <summary>
/// Service contract implemented by the Watchdog process for the client pipe.
/// </summary>
public interface IWatchdogService
{
    /// <summary>
    /// Sends a process heartbeat and its current presentation state.
    /// </summary>
    Task HeartbeatAsync(WatchdogHeartbeatData data);

    /// <summary>
    /// Requests a graceful Watchdog shutdown after Zaldaren has exited.
    /// </summary>
    Task ShutdownAsync(int exitCode);

    /// <summary>
    /// Sends whole-process context metadata that should accompany a Watchdog-detected failure.
    /// </summary>
    Task ReportContextAsync(Dictionary<string, string> context, CancellationToken cancellationToken = default);
}
