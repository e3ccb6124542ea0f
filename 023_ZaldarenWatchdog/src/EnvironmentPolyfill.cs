using System.Diagnostics;

namespace Zaldaren.Watchdog;

/// <summary>
/// <c>Environment.TickCount64</c> of newer .NET, which net48 and the served polyfill packages lack:
/// milliseconds of a monotonic clock that does not wrap.
/// </summary>
internal static class EnvironmentPolyfill
{
    extension(Environment)
    {
        public static long TickCount64 => (long) (Stopwatch.GetTimestamp() * (1000.0 / Stopwatch.Frequency));
    }
}
