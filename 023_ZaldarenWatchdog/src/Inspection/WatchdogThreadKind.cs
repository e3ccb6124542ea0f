namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// The role of an inspected thread in the watched process.
/// </summary>
internal enum WatchdogThreadKind
{
    Unknown,
    Main,
    Finalizer,
    GarbageCollector,
    ThreadPoolWorker,
    Background,
}
