using System.Linq;
using Serilog.Events;

namespace Zaldaren.Diagnostics;

/// <summary>
/// Bounds the size of a forwarded event: at most MaxProperties properties, and string values cut
/// to MaxStringLength characters. The exception, template, level and trace ids are kept.
/// </summary>
internal static class TelemetryPayloadLimiter
{
    internal const int MaxProperties = 64;

    internal const int MaxStringLength = 4096;

    public static LogEvent CreateLimitedEvent(LogEvent logEvent)
    {
        var properties = logEvent.Properties
            .Take(MaxProperties)
            .Select(property => new LogEventProperty(property.Key, Limit(property.Value)));

        return new LogEvent(
            logEvent.Timestamp,
            logEvent.Level,
            logEvent.Exception,
            logEvent.MessageTemplate,
            properties,
            logEvent.TraceId ?? default,
            logEvent.SpanId ?? default);
    }

    private static LogEventPropertyValue Limit(LogEventPropertyValue value) =>
        value is ScalarValue { Value: string text } && text.Length > MaxStringLength
            ? new ScalarValue(text.Substring(0, MaxStringLength))
            : value;
}
