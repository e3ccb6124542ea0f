using System;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.WatchdogClient;

/// <summary>
/// Zaldaren's side of the Watchdog: starts the Watchdog process, keeps it fed with heartbeats and
/// context, and shuts it down cleanly on dispose.
/// </summary>
public interface IWatchdogClient : IDisposable
{
    /// <summary>
    /// Raised once the Watchdog process runs and its pipe is connected.
    /// </summary>
    event EventHandler MonitoringStarted;

    /// <summary>
    /// Starts the Watchdog process and connects to it.
    /// </summary>
    void Start();

    /// <summary>
    /// Sends the process context that accompanies a Watchdog-detected failure.
    /// </summary>
    void SendContext(
        ISubscriptionChannelInformation channelInfo,
        IIdentification identification,
        WatchdogUploadSettings uploadSettings);
}
