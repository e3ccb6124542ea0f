/*
 * Exception type thrown for an unexpected termination of the monitored process.
 */
namespace Zaldaren.Watchdog;

sealed class WatchdogCrashException : WatchdogDetectedException
{
    public WatchdogCrashException() : base("Storyline process terminated unexpectedly")
    {
    }
}
