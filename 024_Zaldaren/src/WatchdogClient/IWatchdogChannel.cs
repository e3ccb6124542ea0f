using System;

namespace Zaldaren.WatchdogClient;

/// <summary>
/// Abstracts the Watchdog client's service channel so the protocol code can be unit tested.
/// </summary>
internal interface IWatchdogChannel : IDisposable
{
    /// <summary>
    /// Opens the channel, waiting up to <paramref name="timeoutMs"/> for the pipe server.
    /// </summary>
    void Connect(string pipeName, int timeoutMs);

    /// <summary>
    /// The generated proxy used to invoke the Watchdog service.
    /// </summary>
    IWatchdogService Proxy { get; }

    /// <summary>
    /// True when the underlying channel is closed or faulted.
    /// </summary>
    bool IsClosed { get; }
}
