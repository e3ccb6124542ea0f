/*
 * Abstract base for watchdog exceptions, each carrying a fixed message.
 */
namespace Zaldaren.Watchdog;

abstract class WatchdogDetectedException : Exception
{
    protected WatchdogDetectedException(string message) : base(message)
    {
    }
}
