using Zaldaren.Diagnostics;

namespace Zaldaren.Watchdog;

/// <summary>
/// A synthetic Raygun exception for graphics-resource exhaustion observed by the parent process.
/// </summary>
internal sealed class WatchdogResourceExhaustionException : WatchdogDetectedException
{
    /// <summary>
    /// No data is carried by the exception; the warning text travels in the diagnostics.
    /// </summary>
    public WatchdogResourceExhaustionException()
        : base("Storyline resource exhaustion warning")
    {
    }
}
