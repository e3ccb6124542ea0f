using System;
using System.Collections.Concurrent;
using Serilog;
using Serilog.Events;

namespace Zaldaren.Diagnostics;

/// <summary>
/// Logging for code that runs on every paint or layout pass: a message under a throttle key
/// (the template itself when no key is given) is written at most once a minute; the repeats in
/// between are dropped.
/// </summary>
public static class LoggerThrottlingExtensions
{
    private static readonly TimeSpan Interval = TimeSpan.FromMinutes(1);

    private static readonly ConcurrentDictionary<string, DateTime> LastWritten = new();

    public static void LogWithThrottling(this ILogger logger, LogEventLevel level, string messageTemplate, string throttleKey = null)
    {
        throttleKey ??= messageTemplate;
        var now = DateTime.UtcNow;
        var last = LastWritten.GetOrAdd(throttleKey, DateTime.MinValue);
        if (now - last < Interval || !LastWritten.TryUpdate(throttleKey, now, last))
        {
            return;
        }

        logger.Write(level, messageTemplate);
    }
}
