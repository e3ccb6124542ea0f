using System.Diagnostics;
using Serilog;

namespace Zaldaren.Watchdog;

/// <summary>
/// Redirects <see cref="Debug.Assert(bool, string?)"/> / <see cref="Debug.Fail(string?)"/> output in
/// the out-of-process watchdog onto Serilog instead of the default <see cref="DefaultTraceListener"/>.
/// </summary>
internal sealed class WatchdogAssertListener : TraceListener
{
    /// <summary>
    /// Each part is capped separately. With the suffix, a truncated part is at most 415 characters.
    /// </summary>
    const int MaxAssertMessageLength = 400;

    readonly ILogger logger;

    WatchdogAssertListener(ILogger logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Logs the failed assertion with its message and detail, each truncated; never shows a dialog.
    /// </summary>
    public override void Fail(string? message, string? detailMessage)
    {
        logger.Error(
            "Debug assertion failed in the watchdog (this may be normal): {AssertMessage} {AssertDetail}",
            Truncate(message, MaxAssertMessageLength),
            Truncate(detailMessage, MaxAssertMessageLength));
    }

    // Required by the abstract TraceListener contract; other trace output is dropped.
    public override void Write(string? message)
    {
    }

    public override void WriteLine(string? message)
    {
    }

    /// <summary>
    /// Call once: each call adds another instance, and every assert would then be logged once per
    /// instance.
    /// </summary>
    public static void Install(ILogger logger)
    {
        // Remove every DefaultTraceListener by instance type.
        foreach (var listener in Trace.Listeners.OfType<DefaultTraceListener>().ToList())
        {
            Trace.Listeners.Remove(listener);
        }

        Trace.Listeners.Add(new WatchdogAssertListener(logger));
    }

    static string? Truncate(string? value, int maxLength)
    {
        if (string.IsNullOrEmpty(value) || value.Length <= maxLength)
        {
            return value;
        }

        // Example: a 500-character message keeps its first 400 characters followed by "...
        // (truncated)".
        return value[..maxLength] + "... (truncated)";
    }
}
