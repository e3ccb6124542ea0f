/*
 * Exposes current Watchdog upload settings and a nullable Changed event.
 */
using System;

namespace Zaldaren.WatchdogClient;

public interface IWatchdogUploadSettingsProvider
{
    WatchdogUploadSettings Settings { get; }
    event EventHandler? Changed;
}
