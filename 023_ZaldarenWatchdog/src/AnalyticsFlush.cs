using Serilog;

namespace Zaldaren.Watchdog;

/// <summary>
/// Runs the analytics shutdown flush on a worker and waits for it at most the given time, so a
/// stalled flush cannot keep the watchdog from exiting. Failures are logged, never thrown.
/// </summary>
internal static class AnalyticsFlush
{
    public static void RunWithTimeout(Action flush, TimeSpan timeout, ILogger logger)
    {
        try
        {
            var task = Task.Run(flush);
            if (!task.Wait(timeout))
            {
                logger.Warning("Analytics flush did not finish within {Timeout}; exiting without waiting for it", timeout);
            }
        }
        catch (Exception exception)
        {
            logger.Warning(exception, "Analytics flush failed");
        }
    }
}
